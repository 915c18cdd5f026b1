// Stand-in for Unity's UI, event system and immediate-mode GUI (UnityEngine.UI,
// UnityEngine.EventSystems, UnityEngine.Events, GUILayout): components that hold what the game's
// scripts set, a Button that invokes its listeners on a pointer click, and a GUILayout that records
// the labels drawn and answers the buttons the host presses. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }

        /// <summary>A copy whose listeners on objects in map call the mapped copies.</summary>
        internal UnityEvent Clone(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var l in listeners)
                copy.listeners.Add(l.Target is Object o && map.TryGetValue(o, out var t)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), t, l.Method) : l);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
            (handler, data) => handler.OnPointerClick((PointerEventData)data);

        /// <summary>Calls the function on every component of target that handles T; an exception is logged, as Unity does.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = target.GetComponents().OfType<T>().ToList();
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && gameObject.activeInHierarchy) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class Scrollbar : Selectable
    {
        public float size { get; set; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool vertical { get; set; } = true;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; }
    }
}

namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    /// <summary>
    /// Records the labels of each frame's GUI pass; Button answers true once on the pass after the
    /// host pressed it (Press).
    /// </summary>
    public static class GUILayout
    {
        static List<string> drawing = new List<string>();
        static readonly HashSet<string> pressed = new HashSet<string>();

        /// <summary>The labels of the last GUI pass, in drawing order.</summary>
        public static IReadOnlyList<string> Labels { get; private set; } = new List<string>();

        /// <summary>The host's call: the button with this text is pressed on the next pass.</summary>
        public static void Press(string text) { pressed.Add(text); }

        internal static void BeginPass() { drawing = new List<string>(); }
        internal static void EndPass() { if (drawing.Count > 0) Labels = drawing; }

        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) { drawing.Add(text); }
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static bool Button(string text, params GUILayoutOption[] options) => pressed.Remove(text);
    }
}
