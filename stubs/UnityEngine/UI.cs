// Stand-in of the Unity engine's UI and events (the engine can't be had here).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>Calls that the scene wires: a target, a public method's name and its argument.</summary>
    public class UnityEvent
    {
        readonly List<(Object target, string method, object argument)> calls = new List<(Object, string, object)>();

        public void AddListener(Object target, string method, object argument = null) => calls.Add((target, method, argument));

        public void Invoke()
        {
            foreach (var call in calls) call.target.GetType().GetMethod(call.method).Invoke(call.target, call.argument == null ? null : new[] { call.argument });
        }

        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            var copy = new UnityEvent();
            foreach (var call in calls) copy.calls.Add((map.GetValueOrDefault(call.target, call.target), call.method, call.argument));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour { public string text = ""; }

    public class Image : MonoBehaviour { public Color color = new Color(1, 1, 1); }

    public class RawImage : MonoBehaviour { public Texture texture; }

    public class Slider : MonoBehaviour
    {
        public float value;
        public float maxValue = 1;
    }

    public class InputField : MonoBehaviour { public string text = ""; }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData { public string text; }

        public List<OptionData> options = new List<OptionData>();
        public int value;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>The host's click; it does nothing while the button is not interactable.</summary>
        public void Click()
        {
            if (interactable) Engine.Safe(onClick.Invoke);
        }
    }
}
