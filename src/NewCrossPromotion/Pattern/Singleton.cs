using UnityEngine;

namespace NewCrossPromotion.Pattern
{
    /// <summary>
    /// Instance is the scene's existing object of type T, inactive ones included, looked up when
    /// first asked and again once that object is destroyed.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance {
            get {
                if(instance == null)
                    instance = FindObjectOfType<T>(true);
                return instance;
            }
        }
    }
}
