/*
 * Produces increasing numbers, with a separate counter for each category string, formatted either
 * with a format string or after a prefix. The counters live only in this instance and start at
 * zero.
 */
namespace QUAVADOR.DotNetUtils.Data
{
    #region

    using System.Collections.Generic;

    #endregion

    /// <summary>
    ///     数字生成器
    /// </summary>
    public class NumberGenerater
    {
        /// <summary>
        /// Category key used by the overloads that take no category, so all of those calls share
        /// one counter.
        /// </summary>
        private const string DefaultCategory = "D39D59D2-A068-4366-B915-CA651698E30A";

        private Dictionary<string, int> m_Seeds;

        public NumberGenerater()
        {
            this.m_Seeds = new Dictionary<string, int>();
        }

        /// <summary>
        ///     获取数据时的Number
        /// </summary>
        /// <param name="category">类别</param>
        public string GetNumber(string category, string format)
        {
            int number;
            // A new category starts from 0, so the first number returned for it is 1.
            if (!this.m_Seeds.TryGetValue(category, out number))
            {
                this.m_Seeds[category] = number;
            }

            this.m_Seeds[category] = ++number;
            // The format receives the number as argument 0. For example, "{0:D4}" on the third
            // call for a category gives "0003".
            return string.Format(format, number);
        }

        public string GetNumber(string format)
        {
            return this.GetNumber(DefaultCategory, format);
        }

        /// <summary>
        ///     获取数据时的Number
        /// </summary>
        /// <param name="category">类别</param>
        public string GetNumberWithPrefix(string category, string prefix)
        {
            int number;
            if (!this.m_Seeds.TryGetValue(category, out number))
            {
                this.m_Seeds[category] = number;
            }

            this.m_Seeds[category] = ++number;
            // For example, prefix "No." gives "No.1" on the first call and "No.2" on the next.
            return string.Format("{0}{1}", prefix, number);
        }

        public string GetNumberWithPrefix(string prefix)
        {
            return this.GetNumberWithPrefix(DefaultCategory, prefix);
        }
    }
}
