// Stand-in for Unity's UI, events and event system. It is not Unity: the components keep the state
// the game's scripts set and read; the host delivers clicks and drags by calling them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in _listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>The object under the pointer.</summary>
        public GameObject pointerEnter;
        /// <summary>The pointer's position on the screen.</summary>
        public Vector2 position;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public bool raycastTarget = true;
    }

    public class Slider : Behaviour
    {
        [SerializeField] private float m_MinValue, m_MaxValue = 1, m_Value;

        // The value stays within minValue..maxValue, as in Unity.
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get => m_Value; set => m_Value = System.Math.Clamp(value, m_MinValue, System.Math.Max(m_MinValue, m_MaxValue)); }
    }

    public class Button : Behaviour
    {
        private readonly UnityEvent _onClick = new UnityEvent();
        public UnityEvent onClick => _onClick;
    }
}
