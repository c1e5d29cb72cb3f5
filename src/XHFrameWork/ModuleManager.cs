/*
 * RegisterAllModules scans the assembly that holds BaseModule for concrete subclasses. It creates
 * each one with its parameterless constructor, then keeps and loads only those that set
 * AutoRegister.
 */
using System;
using System.Collections.Generic;

namespace XHFrameWork
{
    public class ModuleManager : Singleton<ModuleManager>
    {
        private Dictionary<Type, BaseModule> m_modules = new Dictionary<Type, BaseModule>();

        /// <summary>
        /// Makes and loads, once, each module that registers itself.
        /// </summary>
        public void RegisterAllModules()
        {
            foreach (Type type in typeof(BaseModule).Assembly.GetTypes())
            {
                // Types already kept are skipped, so a second call loads no module twice. A module
                // without AutoRegister is created again on each call and then dropped.
                if (!type.IsSubclassOf(typeof(BaseModule)) || type.IsAbstract || m_modules.ContainsKey(type))
                {
                    continue;
                }
                BaseModule module = (BaseModule)Activator.CreateInstance(type);
                if (module.AutoRegister)
                {
                    m_modules.Add(type, module);
                    module.Load();
                }
            }
        }
    }
}
