using System;

namespace frame8.Logic.Misc.Visual.UI
{
	/// <summary>
	/// Implement this interface to support <see cref="F:frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ScrollRectItemsAdapter8.scrollRectProxy" />
	/// </summary>
	public interface IScrollRectProxy
	{
		event Action<float> ScrollPositionChanged;

		void SetNormalizedPosition(float normalizedPosition);

		float GetNormalizedPosition();

		float GetContentSize();
	}
}
