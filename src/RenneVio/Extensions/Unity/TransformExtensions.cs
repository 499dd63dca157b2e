/*
 * Sets only a transform's local y, keeping its local x and z.
 */
using UnityEngine;

namespace RenneVio.Extensions.Unity
{
	public static class TransformExtensions
	{
		public static void SetY(this Transform trs, float y)
		{
			Vector3 pos = trs.localPosition;
			pos.y = y;
			trs.localPosition = pos;
		}
	}
}
