/*
 * Lets Unity serialize a Dictionary by copying its pairs into two parallel arrays before
 * serialization and rebuilding the dictionary from them afterwards, with two concrete subclasses
 * for string-to-string and object-to-color maps.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Xml.Schema;
using UnityEngine;

[Serializable]
public class StringStringDictionary : SerializableDictionary<string, string>
{
}

[Serializable]
public class ObjectColorDictionary : SerializableDictionary<UnityEngine.Object, Color>
{
}


public class SerializableDictionary<TKey, TValue>
	: Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
	public SerializableDictionary() {
	}	

	public SerializableDictionary(IDictionary<TKey, TValue> dict)
		: base(dict.Count) {

		foreach (var pair in dict) {
			this[pair.Key] = pair.Value;
		}
	}

	public void CopyFrom(IDictionary<TKey, TValue> dict) {
		this.Clear();
		foreach (var pair in dict) {
			this[pair.Key] = pair.Value;
		}
	}

    [SerializeField]
    private TKey[] m_keys;
    [SerializeField]
    private TValue[] m_values;

    public void OnAfterDeserialize()
    {
        // Rebuilds only when both arrays exist and have equal lengths; otherwise the current
        // contents are kept. A repeated key keeps the last value, e.g. keys [a, a] with values [1,
        // 2] give a mapped to 2.
        if ((m_keys != null) && (m_values != null) && (m_keys.Length == m_values.Length))
        {
            this.Clear();
            int n = m_keys.Length;
            for (int i = 0; i < n; ++i)
            {
                this[m_keys[i]] = m_values[i];
            }

            // The arrays are dropped after loading; OnBeforeSerialize creates them again from the
            // dictionary.
            m_keys = null;
            m_values = null;
        }
    }

    public void OnBeforeSerialize()
    {
        int count = this.Count;
        m_keys = new TKey[count];
        m_values = new TValue[count];

        int j = 0;
        using (var enumerator = this.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var pair = enumerator.Current;
                m_keys[j] = pair.Key;
                m_values[j] = pair.Value;
                j++;
            }
        }
    }
}
