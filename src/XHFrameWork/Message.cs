using System.Collections.Generic;

namespace XHFrameWork
{
    /// <summary>
    /// A named message with its sender and its values by key. A missing key reads as null.
    /// </summary>
    public class Message
    {
        private Dictionary<string, object> m_values = new Dictionary<string, object>();

        public string Name { get; private set; }
        public object Sender { get; private set; }

        public Message(string name, object sender)
        {
            Name = name;
            Sender = sender;
        }

        public Message(MessageType type, object sender) : this(type.ToString(), sender)
        {
        }

        public object this[string key]
        {
            get
            {
                object value;
                m_values.TryGetValue(key, out value);
                return value;
            }
            set
            {
                m_values[key] = value;
            }
        }

        public void Send()
        {
            MessageCenter.Instance.SendMessage(this);
        }
    }
}
