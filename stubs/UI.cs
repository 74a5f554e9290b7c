// Stand-in for the engine's UI (Text, InputField, Button), events and event system: they keep their
// values and call their listeners; nothing is drawn. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = string.Empty; }

    public class InputField : Behaviour { public string text = string.Empty; }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    // The event system delivers the UI clicks that the host queues during its Update, as the
    // engine's does.
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        // The host says whether the pointer is over a UI element.
        public bool pointerOverGameObject;
        public readonly Queue<Action> clicks = new Queue<Action>();

        public EventSystem() { current = this; }
        public bool IsPointerOverGameObject() { return pointerOverGameObject; }
        void Update() { while (clicks.Count > 0) clicks.Dequeue()(); }
    }
}
