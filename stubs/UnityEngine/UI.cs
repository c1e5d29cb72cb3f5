// Stand-in for Unity's UI: UnityEvent (the prefab's listeners run before those that code adds),
// the pointer and drag interfaces, Button, Toggle with its group, images and ScrollRect.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private List<KeyValuePair<Object, string>> m_persistent = new List<KeyValuePair<Object, string>>();

        internal void AddPersistent(Object target, string method) { m_persistent.Add(new KeyValuePair<Object, string>(target, method)); }

        internal UnityEventBase CloneFor(Func<object, object> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (KeyValuePair<Object, string> call in m_persistent)
            {
                copy.AddPersistent((Object)remap(call.Key), call.Value);
            }
            return copy;
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (KeyValuePair<Object, string> call in m_persistent.ToArray())
            {
                MethodInfo m = call.Key.GetType().GetMethod(call.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                try
                {
                    m.Invoke(call.Key, m.GetParameters().Length == args.Length ? args : null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_calls.Remove(call); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_calls.Remove(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in m_calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        [SerializeField] private bool m_isOn = true;

        /// <summary>Turning a grouped toggle on turns the others off first. The last toggle on in
        /// a group that allows no switch-off stays on.</summary>
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (group != null && !value && !group.allowSwitchOff && !group.m_toggles.Exists(t => t != this && t.m_isOn))
                {
                    return;
                }
                if (m_isOn == value)
                {
                    return;
                }
                m_isOn = value;
                if (value && group != null)
                {
                    foreach (Toggle t in group.m_toggles.ToArray())
                    {
                        if (t != this)
                        {
                            t.isOn = false;
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }

        private void OnEnable()
        {
            if (group != null)
            {
                group.m_toggles.Add(this);
            }
        }

        private void OnDisable()
        {
            if (group != null)
            {
                group.m_toggles.Remove(this);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                isOn = !isOn;
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        [NonSerialized] internal readonly List<Toggle> m_toggles = new List<Toggle>();
    }

    public class ScrollRect : MonoBehaviour
    {
        public float horizontalNormalizedPosition;
    }

    public class GridLayoutGroup : MonoBehaviour { }
}
