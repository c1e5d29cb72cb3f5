using UnityEngine;

namespace XHFrameWork
{
    /// <summary>
    /// A window's script: OnAwake runs when the window opens, and OnRelease when it closes.
    /// </summary>
    public abstract class BaseUI : MonoBehaviour
    {
        public abstract EnumUIType GetUIType();

        void Awake()
        {
            OnAwake();
        }

        void OnDestroy()
        {
            OnRelease();
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnRelease()
        {
        }
    }
}
