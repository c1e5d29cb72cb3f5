using System.Collections.Generic;
using UnityEngine;

namespace XHFrameWork
{
    /// <summary>
    /// Opens each window from Resources/UIPrefab under the UI root, once per type. Closing a
    /// window destroys it, so its scripts wake anew the next time it opens.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private Dictionary<EnumUIType, GameObject> m_windows = new Dictionary<EnumUIType, GameObject>();

        public void OpenUI(params EnumUIType[] uiTypes)
        {
            foreach (EnumUIType uiType in uiTypes)
            {
                if (m_windows.ContainsKey(uiType) && m_windows[uiType] != null)
                {
                    continue;
                }
                GameObject window = Object.Instantiate(Resources.Load("UIPrefab/" + uiType) as GameObject);
                window.name = uiType.ToString();
                window.transform.SetParent(GameObject.Find("UI").transform, false);
                m_windows[uiType] = window;
            }
        }

        public void OpenUICloseOthers(EnumUIType uiType)
        {
            foreach (EnumUIType open in new List<EnumUIType>(m_windows.Keys))
            {
                if (open != uiType)
                {
                    Object.Destroy(m_windows[open]);
                    m_windows.Remove(open);
                }
            }
            OpenUI(uiType);
        }
    }
}
