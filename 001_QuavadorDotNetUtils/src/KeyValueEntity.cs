/*
 * Holds a string key and value plus an untyped Tag, with value-based equality over Key and Value
 * only; Tag takes no part in Equals or GetHashCode.
 */
using System;
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils
{
    [Serializable]
    public class KeyValueEntity : ICloneable
    {
        string _Key;
        string _Value;
        public KeyValueEntity() : this(null, null) { }

        public KeyValueEntity(string key, string value)
        {
            _Key = key;
            _Value = value;
            Tag = null;
        }
        public string Key
        {
            get
            {
                return _Key;
            }
            set
            {
                _Key = value;
            }
        }
        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }
        public object Tag { get; set; }
        /// <summary>
        /// 重写Equals,只要当前Key和Value与被比较的对象Key和Value相等，则视此两个对象Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            KeyValueEntity item = obj as KeyValueEntity;
            if (item == null)
            {
                return false;
            }
            // Uses string equality, so two entries with null Key and null Value are equal.
            return item.Key == this.Key && item.Value == this.Value;
        }

        public static KeyValueEntity From<TKey, TValue>(KeyValuePair<TKey, TValue> item)
        {
            // Key and Value are converted with ToString, so both must be non-null; e.g. a pair (1,
            // true) becomes Key "1" and Value "True".
            return new KeyValueEntity(item.Key.ToString(), item.Value.ToString());
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the same two fields Equals compares, so equal entries hash alike; with
                // both null the result is 17 * 31 * 31 = 16337.
                int hash = 17;
                hash = hash * 31 + (_Key == null ? 0 : _Key.GetHashCode());
                hash = hash * 31 + (_Value == null ? 0 : _Value.GetHashCode());
                return hash;
            }
        }
        public override string ToString()
        {
            // Shows only the Value, so the key does not appear in the text, and a null Value gives
            // an empty string.
            if (Value != null)
            {
                return Value;
            }
            else
            {
                return string.Empty;
            }
        }
        #region ICloneable 成员

        public object Clone()
        {
            // Shallow copy: the Tag reference is shared with the original.
            return new KeyValueEntity()
            {
                Key = this.Key,
                Value = this.Value,
                Tag = this.Tag
            };
        }

        #endregion
    }
}
