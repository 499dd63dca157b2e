namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
	/// <summary>
	/// When calling <see cref="M:frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ScrollRectItemsAdapter8.ChangeItemCountTo(frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ItemCountChangeMode,System.Int32,System.Int32,System.Boolean)" />, you can decide how existing items are affected:
	/// <list type="">
	/// <item>
	/// <description><see cref="F:frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ItemCountChangeMode.RESET" />: Reset items from index 0 to newCount</description>
	/// </item>
	/// <item>
	/// <description><see cref="F:frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ItemCountChangeMode.INSERT" />: The new items are inserted at index 0</description>
	/// </item>
	/// <item>
	/// <description><see cref="F:frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ItemCountChangeMode.REMOVE" />: Remove the first items</description>
	/// </item>
	/// </list>
	/// </summary>
	public enum ItemCountChangeMode
	{
		RESET,
		INSERT,
		REMOVE
	}
}
