using UnityEngine;

namespace RenneVio.Patterns
{
	/// <summary>
	/// Instance is the scene's existing object of type T, inactive ones included. It is looked up
	/// when first asked and again once that object is destroyed. No Unity messages are declared
	/// here, so derived classes keep their own.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
					instance = FindObjectOfType<T>(true);
				return instance;
			}
		}
	}
}
