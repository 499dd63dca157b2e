using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
	/// <summary>
	/// An intermediary, infrastructural interface that is supposed to be implemented by BaseInput inheritants that want to work with SRIA and be able to accurately detect if the pointer is currently dragging.<para/>
	/// Note that drags can be conditioned by key/button states - this depends on the implementation<para/>
	/// This interface currently contains only one method: <see cref="M:frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.ISRIAPointerInputModule.GetPointerEventData" />
	/// </summary>
	public interface ISRIAPointerInputModule
	{
		/// <summary>
		/// Keyed by pointer id, as in Unity's PointerInputModule.
		/// </summary>
		Dictionary<int, PointerEventData> GetPointerEventData();
	}
}
