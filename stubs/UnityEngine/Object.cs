// Stand-in for the Unity engine (UnityEngine.dll): only the members the project calls.
// Nothing here renders; the host's part is played by stubs/UnityPlayer.
namespace UnityEngine
{
    public class Object
    {
        public string name;

        public bool destroyed_;

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                obj.destroyed_ = true;
            }
        }
    }

    public class MonoBehaviour : Object
    {
    }
}
