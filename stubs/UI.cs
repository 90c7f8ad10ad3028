// Stand-in for the Unity engine's UI packages (UnityEngine.UI and TextMeshPro), not those packages:
// only the members that the scripts, the example and the tests call.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A button that the player can press only while it is interactable.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace TMPro
{
    /// <summary>
    /// A text field; setting a new text fires onValueChanged, as typing does.
    /// </summary>
    public class TMP_InputField : MonoBehaviour
    {
        private string m_Text = "";

        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();

        public string text
        {
            get
            {
                return m_Text;
            }
            set
            {
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                onValueChanged.Invoke(m_Text);
            }
        }
    }
}
