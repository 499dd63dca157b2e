using UnityEngine;

namespace RenneVio.Sdb
{
	/// <summary>
	/// Each Sdb asset lives in Resources under its type name; Resources keeps the one loaded
	/// instance, so every caller shares it.
	/// </summary>
	public static class SdbManager
	{
		public static T GetSdbOrNull<T>() where T : ScriptableObject
		{
			return Resources.Load<T>(typeof(T).Name);
		}
	}
}
