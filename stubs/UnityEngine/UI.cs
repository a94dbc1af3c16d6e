// Stand-in for Unity's UI (UnityEngine.UI): the text, input field and button states that the scripts
// read and write; the host's user types into the fields and presses the buttons.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
        public bool interactable = true;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
