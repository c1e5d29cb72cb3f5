/*
 * Listeners are kept in lists keyed by message name. A MessageType becomes its name through
 * ToString, so an enum listener and a string listener with the same text share one list.
 * SendMessage calls the listeners in the order they were added.
 */
using System.Collections.Generic;

namespace XHFrameWork
{
    public enum MessageType
    {
        Net_MessageIdentifyWin
    }

    public delegate void MessageEvent(Message message);

    /// <summary>
    /// Hands each message to the listeners of its name. A MessageType listens under the type's name.
    /// </summary>
    public class MessageCenter : Singleton<MessageCenter>
    {
        private Dictionary<string, List<MessageEvent>> m_listeners = new Dictionary<string, List<MessageEvent>>();

        public void AddListener(string messageName, MessageEvent messageEvent)
        {
            // A name gets its list on first use, and the list stays even after its last listener
            // is removed.
            if (!m_listeners.ContainsKey(messageName))
            {
                m_listeners.Add(messageName, new List<MessageEvent>());
            }
            m_listeners[messageName].Add(messageEvent);
        }

        public void AddListener(MessageType messageType, MessageEvent messageEvent)
        {
            AddListener(messageType.ToString(), messageEvent);
        }

        public void RemoveListener(string messageName, MessageEvent messageEvent)
        {
            if (m_listeners.ContainsKey(messageName))
            {
                // Remove takes out only the first matching delegate, so a listener added twice
                // still gets each message once after one removal.
                m_listeners[messageName].Remove(messageEvent);
            }
        }

        public void RemoveListener(MessageType messageType, MessageEvent messageEvent)
        {
            RemoveListener(messageType.ToString(), messageEvent);
        }

        public void SendMessage(Message message)
        {
            if (m_listeners.ContainsKey(message.Name))
            {
                // Looping over a copy lets a listener add or remove listeners while a message is
                // being sent.
                foreach (MessageEvent messageEvent in m_listeners[message.Name].ToArray())
                {
                    messageEvent(message);
                }
            }
        }
    }
}
