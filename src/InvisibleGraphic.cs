/*
 * A UI Graphic that draws nothing: its mesh is always emptied.
 */
using UnityEngine.UI;

public class InvisibleGraphic : Graphic
{
	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}
}
