namespace XHFrameWork
{
    /// <summary>
    /// A part of the game outside the windows. A module that sets AutoRegister is made and loaded
    /// by ModuleManager.
    /// </summary>
    public abstract class BaseModule
    {
        public bool AutoRegister { get; protected set; }

        public void Load()
        {
            OnLoad();
        }

        protected virtual void OnLoad()
        {
        }

        protected virtual void OnRelease()
        {
        }
    }
}
