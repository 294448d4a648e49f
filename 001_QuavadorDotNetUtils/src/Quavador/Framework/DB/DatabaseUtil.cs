/*
 * Static helpers shared by the data classes. They screen input text against a cached keyword
 * regex, map a CLR Type to a DbType by name, and check that a transaction is still usable before a
 * command is built on it.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;


namespace Quavador.Framework.DB
{
    /// <summary>
    /// 数据辅助类，提供注入检测、类型转换和事务验证。
    /// </summary>
    public static class DatabaseUtil
    {
        /// <summary>
        /// 注入检测正则表达式
        /// </summary>
        private static string InjectionMatch { get; set; }

        /// <summary>
        /// 获取SQL注入的匹配模式
        /// </summary>
        /// <returns></returns>
        private static string GetInjectionMatch()
        {
            // The pattern is built once and kept in InjectionMatch, so later calls reuse the same
            // string.
            if (string.IsNullOrWhiteSpace(InjectionMatch))
            {
                string[] keywords = new string[]{
                    "insert\\s" ,
                    "delete\\s",
                    "update\\s" ,
                    "drop\\s",
                    "truncate\\s",
                    "exec\\s",
                    "count\\(",
                    "declare\\s",
                    "asc\\(",
                    "mid\\(",
                    "char\\(",
                    "net user",
                    "xp_cmdshell",
                    "/add\\s",
                    "exec master.dbo.xp_cmdshell",
                    "net localgroup administrators"
                };
                // The keywords are joined with "|" inside one group wrapped in ".*(" and ").*".
                // For the keywords a, b and c, this gives ".*(a|b|c).*", so a keyword anywhere in
                // the input makes a match.
                string sqlmatch = @".*(";

                for (int i = 0; i < keywords.Length - 1; i++)
                {
                    sqlmatch += keywords[i] + "|";
                }

                InjectionMatch = sqlmatch + keywords[keywords.Length - 1] + ").*";
            }
            return InjectionMatch;
        }


        /// <summary>
        /// 检测输入是否存在注入
        /// </summary>
        /// <param name="inputStr"></param>
        /// <returns></returns>
        public static bool HasInjection(string inputStr)
        {
            // Null and empty input is treated as having no injection.
            if (string.IsNullOrEmpty(inputStr))
            {
                return false;
            }
            // The input is lowercased first, so keywords match regardless of case. For example,
            // "DROP TABLE" becomes "drop table" and matches "drop\s".
            return Regex.IsMatch(inputStr.ToLower(), GetInjectionMatch());
        }



        /// <summary>
        /// 根据类型Type返回相应的DbType类型
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public static DbType ConvertToDbType(Type type)
        {
            DbType result;
            try
            {
                // Type.Name of a byte array is "Byte[]", which is not a DbType member, so it is
                // special-cased to Binary before the enum parse.
                if (type.Name.ToLower() == "byte[]")
                {
                    result = DbType.Binary;
                }
                else
                {
                    // Works when the type's name equals a DbType member. For example, Int32 maps
                    // to DbType.Int32 and Guid maps to DbType.Guid.
                    result = (DbType)Enum.Parse(typeof(DbType), type.Name);
                }
            }
            catch
            {
                // Any name that fails to parse, such as "Nullable`1", and also a null type, falls
                // back to DbType.String.
                result = DbType.String;
            }
            return result;
        }


        /// <summary>
        /// 验证事务对象并抛出异常
        /// </summary>
        /// <param name="trans">事务对象</param>
        /// <returns>bool</returns>
        public static bool ValidateTransaction(IDbTransaction trans)
        {
            // Used by Database.CommonExecute before it creates a command on trans.Connection.
            if (trans == null)
                throw new ArgumentNullException("transaction");
            if (trans.Connection == null)
                throw new ArgumentException("The transaction was rolled back or committed, please provide an open transaction.", "transaction");
            return true;
        }

    }
}
