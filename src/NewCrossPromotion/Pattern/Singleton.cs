using UnityEngine;

namespace NewCrossPromotion.Pattern
{
    /// <summary>
    /// The promotion package's name for RenneVio's scene singleton: Instance is the scene's
    /// existing object of type T.
    /// </summary>
    public class Singleton<T> : RenneVio.Patterns.Singleton<T> where T : MonoBehaviour
    {
    }
}
