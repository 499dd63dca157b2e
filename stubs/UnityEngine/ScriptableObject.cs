// Stand-in for UnityEngine.ScriptableObject (engine not available here): a data asset, loaded from
// JSON by Resources.Load.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
