// Stand-in for the Unity engine: the UI components that the game's scripts use, and the event
// system.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Image image;
    }

    public class InputField : Behaviour
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public string text = "";
        public OnValidateInput onValidateInput;
        public UIEvent onEndEdit = new UIEvent();

        /// <summary>
        /// Replaces the text by typing one character at a time; a character that onValidateInput
        /// turns into '\0' is dropped. Then the edit ends.
        /// </summary>
        public void Type(string typed)
        {
            text = "";
            foreach (char c in typed)
            {
                char added = onValidateInput == null ? c : onValidateInput(text, text.Length, c);
                if (added != '\0')
                {
                    text += added;
                }
            }
            onEndEdit.Invoke();
        }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
        public UIEvent onValueChanged = new UIEvent();

        public void Flip()
        {
            isOn = !isOn;
            onValueChanged.Invoke();
        }
    }

    /// <summary>
    /// The listeners that a prefab wires to a UI event: a parameterless method on an object.
    /// Instantiate points them into the copy.
    /// </summary>
    [Serializable]
    public class UIEvent
    {
        public Component[] Targets = new Component[0];
        public string[] Methods = new string[0];

        public void AddListener(Component target, string method)
        {
            Array.Resize(ref Targets, Targets.Length + 1);
            Array.Resize(ref Methods, Methods.Length + 1);
            Targets[Targets.Length - 1] = target;
            Methods[Methods.Length - 1] = method;
        }
        public void Invoke()
        {
            for (int i = 0; i < Targets.Length; i++)
            {
                Engine.Call(Targets[i], Methods[i]);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>
        /// The host's pointer is over the grid, never over the UI.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}
