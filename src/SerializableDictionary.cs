/*
 * Lets save data be written and read by BinaryFormatter. The type is marked Serializable, and the
 * protected constructor passes the stored entries back to Dictionary's own deserialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Serialization
{
    /// <summary>
    /// 可序列化字典，存档通过BinaryFormatter保存
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary() : base()
        {
        }

        // BinaryFormatter反序列化时调用
        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
