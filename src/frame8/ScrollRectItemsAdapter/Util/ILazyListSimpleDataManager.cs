/*
 * Exposes a LazyList of TItem as Data, along with a Refresh method.
 */
namespace frame8.ScrollRectItemsAdapter.Util
{
	public interface ILazyListSimpleDataManager<TItem>
	{
		LazyList<TItem> Data { get; }

		void Refresh();
	}
}
