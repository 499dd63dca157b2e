using System;
using UnityEngine;

namespace RenneVio.Util
{
	public static class DeviceUtil
	{
		/// <summary>
		/// Canvas size of a CanvasScaler that scales with the screen from reference, blending width
		/// (match 0) and height (match 1); a negative match uses GameUtil.GetScaleMatch.
		/// </summary>
		public static Vector2 GetResolutionCanvasSize(Vector2 reference, float match)
		{
			if (match < 0)
				match = GameUtil.GetScaleMatch();
			float scale = (float)(Math.Pow(Screen.width / reference.x, 1 - match) * Math.Pow(Screen.height / reference.y, match));
			return new Vector2(Screen.width / scale, Screen.height / scale);
		}

		/// <summary>
		/// Half the canvas height in units of 100 pixels, so the reference layout fills the camera.
		/// </summary>
		public static float GetOrthgraphicSize(Vector2 reference)
		{
			return GetResolutionCanvasSize(reference, -1f).y / 200f;
		}
	}
}
