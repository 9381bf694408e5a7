// Stand-in for the Unity engine's UI module (UnityEngine.UI): the members the scripts name.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Image : MonoBehaviour { }
}
