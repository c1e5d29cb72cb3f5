using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace DataTable
{
    /// <summary>
    /// A table read once from the Resources text asset that TableName names, its rows keyed by MakeKey.
    /// </summary>
    public abstract class TableManager<T>
    {
        private Dictionary<int, T> m_items;

        public abstract string TableName();

        public abstract int MakeKey(T obj);

        public T[] GetAllItem()
        {
            if (m_items == null)
            {
                m_items = new Dictionary<int, T>();
                TextAsset table = Resources.Load(TableName()) as TextAsset;
                foreach (T item in JsonMapper.ToObject<T[]>(table.text))
                {
                    m_items[MakeKey(item)] = item;
                }
            }
            return new List<T>(m_items.Values).ToArray();
        }
    }
}
