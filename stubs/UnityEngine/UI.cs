// Stand-in for the Unity engine, written for this project: the UI components (UnityEngine.UI),
// UnityEvent (UnityEngine.Events), and the empty UnityEngine.Audio namespace that scripts import.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : UnityEvent { }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void Invoke()
        {
            foreach (var call in _calls.ToArray()) call();
        }

        // Instantiate copies the listeners as the engine copies an event's persistent calls: a
        // method of an object inside the copied hierarchy is bound to that object's copy.
        internal UnityEvent Copy(Func<object, object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var call in _calls)
            {
                var target = map(call.Target);
                copy._calls.Add(target == call.Target ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
            }
            return copy;
        }
    }
}

namespace UnityEngine.Audio
{
    // Scripts import this namespace and use nothing from it; a type must exist for it to exist.
    internal static class Namespace { }
}
