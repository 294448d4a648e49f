using System;

namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// <para>描述:配置实体类</para>
    /// </summary>
    [Serializable]
    public class TConfigEntity
    {
        #region Publics

        /// <summary>
        /// 用整Double数值型创建配置实体的构造函数
        /// </summary>
        /// <param name="value">值</param>
        public TConfigEntity(double value) : this(value.ToString(), TStoreTypes.Double) { }

        /// <summary>
        /// 用Int整数型创建配置实体的构造函数
        /// </summary>
        /// <param name="value">值</param>
        public TConfigEntity(int value) : this(value.ToString(), TStoreTypes.Integer) { }

        /// <summary>
        /// 用字符串创建配置实体的构造函数
        /// </summary>
        /// <param name="value">值</param>
        public TConfigEntity(string value) : this(value, TStoreTypes.String) { }

        #endregion

        #region Privates

        /// <summary>
        /// 用值和存储类型创建配置实体的构造函数
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="storeType">数据类型</param>
        private TConfigEntity(string value, TStoreTypes storeType)
        {
            // Value always holds a string, because every public constructor converts first. Equals
            // and GetHashCode therefore compare text and type.
            this.Value = value;
            this.StoreType = storeType;
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// 确定指定的 Object 是否等于当前的 Object。
        /// </summary>
        /// <param name="obj">与当前 Object 进行比较的 Object。</param>
        /// <returns>如果指定的 Object 等于当前的 Object，则为 true；否则为 false。</returns>
        public override bool Equals(object obj)
        {
            var config = obj as TConfigEntity;
            if (config == null) return false;
            return object.Equals(config.Value, this.Value) && config.StoreType == this.StoreType;
        }

        /// <summary>
        /// 从字符串中解析出配置实体实例
        /// </summary>
        public TConfigEntity FromString(string value)
        {
            // Does not use this instance; it behaves the same as the static Parse.
            return Parse(value);
        }

        /// <summary>
        /// 用作特定类型的哈希函数。
        /// </summary>
        /// <returns>当前 Object 的哈希代码。</returns>
        public override int GetHashCode()
        {
            return (this.Value == null ? 0 : this.Value.GetHashCode()) ^ this.StoreType.GetHashCode();
        }

        /// <summary>
        /// 从字符串中解析出配置实体实例
        /// </summary>
        public static TConfigEntity Parse(string value)
        {
            if (value == null) return null;
            // The format is one type digit, a separator, then the value: "2|3.5" gives type code 2
            // and value "3.5". Only the first character is read as the code, so a code above 9
            // cannot be parsed back. A text shorter than 2 gives null; a digit and "|" alone gives
            // an empty value.
            if (value.Length < 2) return null;
            try
            {
                var type = (TStoreTypes)Convert.ToInt32(value.Substring(0, 1));
                var val = value.Substring(2);
                switch (type)
                {
                    case TStoreTypes.Integer: return new TConfigEntity(Convert.ToInt32(val));
                    case TStoreTypes.Double: return new TConfigEntity(Convert.ToDouble(val));
                    case TStoreTypes.String: return new TConfigEntity(Convert.ToString(val));
                    // Unknown type codes and values that fail to convert give null instead of
                    // throwing.
                    default: return null;
                }
            }
            catch { return null; }
        }

        /// <summary>
        /// 返回本配置实体类型的字符串表达式
        /// </summary>
        /// <returns>本配置实体类型的字符串表达式</returns>
        public override string ToString()
        {
            // Produces the format that Parse reads back.
            return (((int)StoreType).ToString() + "|" + Value.ToString());
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// 返回存储的类型
        /// </summary>
        public TStoreTypes StoreType { get; private set; }

        /// <summary>
        /// 返回存储值
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// 返回整Double数值型的值，非的话返回空
        /// </summary>
        public double? ValueDouble
        {
            get
            {
                // The text is parsed again on each read; this parse and the constructor's ToString
                // both use the current culture.
                if (this.StoreType == TStoreTypes.Double) return Convert.ToDouble(this.Value.ToString());
                else return null;
            }
        }

        /// <summary>
        /// 返回Int整数型的值，非的话返回空
        /// </summary>
        public int? ValueInteger
        {
            get
            {
                if (this.StoreType == TStoreTypes.Integer) return Convert.ToInt32(this.Value.ToString());
                else return null;
            }
        }

        /// <summary>
        /// 返回字符串的值，非的话返回空
        /// </summary>
        public string ValueString
        {
            get
            {
                if (this.StoreType == TStoreTypes.String) return this.Value.ToString();
                else return null;
            }
        }
        #endregion
    }
}
