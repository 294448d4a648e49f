/*
 * Static helpers that validate, convert and format strings, with no instance state. The validators
 * return bool, usually by rejecting early. Several of them share fixed sets of forbidden
 * characters. The length checks go through GetStringLength, which counts encoded bytes rather than
 * characters. Chinese numerals convert both ways: ChineseToInt walks characters from the right,
 * and IntToChinese recurses over 亿 and 万 groups down to OneIntToChinese. Encrypt and Decrypt are a
 * matched pair bound by the DesKey and DesIV fields, so text round-trips only between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Text.RegularExpressions;

namespace QUAVADOR.DotNetUtils
{
    /// <summary> 
    /// 字符串处理类
    /// </summary>
    public class StringOperate
    {
        /// <summary>
        /// Key bytes shared by Encrypt and Decrypt; changing them means Decrypt can no longer read
        /// strings produced earlier by Encrypt.
        /// </summary>
        private static readonly byte[] DesKey = Encoding.ASCII.GetBytes("<DESKEY>");
        /// <summary>
        /// Initialization vector used with DesKey in both directions; it must stay identical
        /// between Encrypt and Decrypt for a round trip to succeed.
        /// </summary>
        private static readonly byte[] DesIV = Encoding.ASCII.GetBytes("<DES_IV>");

        /// <summary>
        /// 验证时间字符串的格式是否有效
        /// </summary>
        /// <param name="strValue">待验证的值</param>
        /// <returns>如果有效则返回True,否则返回False</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static bool CheckDateValidity(string strValue)
        {
            // Only a 10-character string can pass, so the accepted shape is four-digit year,
            // two-digit month and two-digit day joined by hyphens; a null argument throws here
            // rather than returning false.
            if (strValue.Length != 10)
            {
                return false;
            }
            else
            {
                // Requiring exactly three hyphen-separated parts rejects slash or dot separated
                // dates that Convert.ToDateTime would otherwise accept.
                if (strValue.Split('-').Length != 3)
                {
                    return false;
                }
                //判断是否为日期类型
                try
                {
                    // The parse result is discarded; only whether the conversion throws matters,
                    // so impossible days such as a 31st in a 30-day month return false.
                    Convert.ToDateTime(strValue);
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 验证目录名称是否有效(非空时"/\:*?%"<>|"不能包含任何一个，如果包"."，则不能作为前缀)
        /// "*?/<>\|:%"<null>
        /// </summary>
        /// <param name="strValue">名称</param>
        /// <returns>如果有效则返回True，否则返回False</returns>
        /// <version version=“0.1” date=“5/18/2007”>
        public static bool CheckDirectoryNameValidity(string strValue)
        {
            // Null, empty and whitespace-only names skip every check and fall through to true.
            if ((strValue != null) && (strValue.Trim() != string.Empty))
            {
                // A leading dot is rejected even when the rest of the name is fine, e.g. ".cache".
                if (strValue.StartsWith("."))
                {
                    return false;
                }
                // Unlike CheckFileNameValidity, this set also forbids '%'.
                char[] c = { '\\', '/', ':', '*', '?', '%', '"', '<', '>', '|' };
                for (int i = 0; i < c.Length; i++)
                {
                    if (strValue.IndexOf(c[i]) != -1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 验证输入是否合乎电子邮箱地址格式
        /// </summary>
        /// <param name="strValue">电子邮箱地址</param>
        /// <returns>如果符合则返回True，否则返回False</returns>
        /// <version version=“0.1” date=“5/18/2007”>
        public static bool CheckEMailValidity(string Value)
        {
            // The local part may hold word characters, '-' and '.'. The domain is either dotted
            // labels or a bracketed start of three numeric octets, and it ends in 2–4 letters or
            // 1–3 digits, with an optional closing ']'. A null argument makes Regex.IsMatch throw.
            return Regex.IsMatch(Value, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }
        /// <summary>
        /// 验证文件名称是否有效(非空时"*?/\:|<>"不能包含任何一个，如果包"."，则不能作为前缀)
        /// '\'、':'、'*'、'?'、'"'、'<'、'>'、'|'、'/'
        /// </summary>
        /// <param name="strValue">文件名称</param>
        /// <returns>如果有效则返回True，否则返回False</returns>
        /// <version version=“0.1” date=“5/19/2007”>
        public static bool CheckFileNameValidity(string strValue)
        {
            // Null, empty and whitespace-only names are treated as valid, the same as
            // CheckDirectoryNameValidity.
            if ((strValue != null) && (strValue.Trim() != string.Empty))
            {
                if (strValue.StartsWith("."))
                {
                    return false;
                }
                // Same set as the directory check minus '%', so "50%.txt" passes here but would
                // fail as a directory name.
                char[] c = { '\\', '/',':', '*', '?', '"', '<', '>', '|'};
                for (int i = 0; i < c.Length; i++)
                {
                    if (strValue.IndexOf(c[i]) != -1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 验证输入是否合乎身份证格式
        /// </summary>
        /// <param name="strValue">身份证</param>
        /// <returns>如果符合则返回True，否则返回False</returns>
        /// <version version=“0.1” date=“5/20/2007”>
        public static bool CheckIDCardValidity(string Value)
        {
            // Every length other than 15 takes the 18-character path, and the regex on the next
            // lines then rejects anything not exactly 18 long.
            if (Value.Length != 15)//18位身份证验证
            {
                int i;
                double m = 0;
                Regex reg = new Regex(@"^\d{17}(\d|x|X)$");
                if (reg.Match(Value).Success == false)
                {
                    return false;
                }
                // After lowercasing, the check character 'x' becomes 'a', so the hex parse in the
                // checksum loop reads it as 10.
                Value = Value.ToLower();
                Value = Value.Replace("x", "a");
                try
                {
                    // Characters 6–13 are read as the birth date (year, month, day); a date that
                    // cannot be parsed rejects the whole value.
                    DateTime testDt = DateTime.Parse(Value.Substring(6, 4) + "-" + Value.Substring(10, 2) + "-" + Value.Substring(12, 2));
                }
                catch
                {
                    return false;
                }
                // Each character is weighted by 2^i mod 11, with i counting down from 17 for the
                // first character to 0 for the last. For example, the first weight is 2^17 mod 11
                // = 7 and the last is 1, so a trailing 'x' contributes 10.
                for (i = 17; i >= 0; --i)
                {
                    char c = Value[17 - i];
                    m += Math.Pow(2, i) % 11 * (int.Parse(c.ToString().Trim(), System.Globalization.NumberStyles.HexNumber));
                }
                // The weighted sum must leave remainder 1 modulo 11; any single wrong digit
                // changes the remainder and fails here.
                if ((m % 11) != 1)
                {
                    return false;
                }

            }
            else//15位身份证验证
            {
                // The pattern has no end anchor, but reaching this branch already means the length
                // is exactly 15.
                Regex reg = new Regex(@"^\d{15}");
                if (reg.Match(Value).Success == false)
                {
                    return false;
                }
                else
                {
                    string strRegEx;
                    // The two digits at position 6 are the birth year after 1900, e.g. 84 gives
                    // 1984. A year divisible by 4 selects the pattern that allows February 29;
                    // otherwise February stops at 28.
                    if ((Convert.ToInt32(Value.Substring(6, 2)) + 1900) % 4 == 0 || ((Convert.ToInt32(Value.Substring(6, 2)) + 1900) % 100 == 0 && (Convert.ToInt32(Value.Substring(6, 2)) + 1900) % 4 == 0))
                    {
                        // Beyond the date, the pattern also requires a first digit of 1–9, then
                        // six area digits, two year digits, a month/day pair valid for that month,
                        // and three trailing digits.
                        strRegEx = @"^[1-9][0-9]{5}[0-9]{2}((01|03|05|07|08|10|12)(0[1-9]|[1-2][0-9]|3[0-1])|(04|06|09|11)(0[1-9]|[1-2][0-9]|30)|02(0[1-9]|[1-2][0-9]))[0-9]{3}$";//测试出生日期的合法性
                    }
                    else
                    {
                        strRegEx = @"^[1-9][0-9]{5}[0-9]{2}((01|03|05|07|08|10|12)(0[1-9]|[1-2][0-9]|3[0-1])|(04|06|09|11)(0[1-9]|[1-2][0-9]|30)|02(0[1-9]|1[0-9]|2[0-8]))[0-9]{3}$";//测试出生日期的合法性
                    }
                    return Regex.IsMatch(Value, strRegEx);
                }
            }
            return true;
        }

        /// <summary>
        /// 验证输入是否合乎IP地址格式
        /// </summary>
        /// <param name="strValue">IP地址</param>
        /// <returns>如果符合则返回True，否则返回False</returns>
        /// <version version=“0.1” date=“5/18/2007”>
        public static bool CheckIP(string strValue)
        {
            bool boolValue = false;
            // Only counts the dot-separated parts and caps the length at 16. Any four-part string
            // such as "a.b.c.d" passes, while CheckIPValidity is the variant that checks each
            // part's numeric range.
            if (strValue.Length > 16)
            {
                return false;
            }
            else
            {
                if (strValue.Split('.').Length == 4)
                {
                    boolValue = true;
                }
            }
            return boolValue;
        }

        /// <summary>
        /// 验证IP地址或机器名是否有效
        /// </summary>
        /// <param name="strValue">IP地址或机器名</param>
        /// <returns>如果有效则返回True，否则返回False</returns>
        /// <version version=“0.1” date=“5/18/2007”>
        public static bool CheckIPValidity(string strValue)
        {

            bool boolValue = false;
            // A string with no dot is treated as a machine name and is accepted only when
            // PubMethod.GetMachineIP returns a non-empty string for it.
            if (strValue.IndexOf('.') == -1)
            {
                if (PubMethod.GetMachineIP(strValue) == string.Empty)
                {
                    return boolValue;
                }           
            }
            else
            {
                string[] item = strValue.Split('.');
                if (item.Length != 4)
                {
                    return boolValue;
                }
                else
                {
                    if (!CheckNumber(item[0], 1, 255))
                    {
                        return boolValue;
                    }
                    for (int i = 1; i < 4; i++)
                    {
                        if (!CheckNumber(item[i], 0, 255))
                        {
                            return boolValue;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 检查句子的编号是否存在
        /// </summary>
        /// <param name="strData">句子</param>
        /// <returns>句子开头的编号，不存在则返回空字符串</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static string CheckItemNumber(string strData)
        {
            // The prefix must sit at the start and be followed by one space, which is captured
            // too. It may be letters plus '.', digits plus '.', Chinese numerals plus '、', or the
            // string ComMethod.GetUnicodeString returns for 9679 followed by an unescaped '.' that
            // matches any one character. For example, "12. Title" yields "12. ".
            Regex reg = new Regex(@"^(?<start>([a-z]+\.|" + ComMethod.GetUnicodeString(9679) + @".|[A-Z]+\.|[0-9]+\.|[零一二三四五六七八九十百千万亿]+、) )");
            string strMatch = @"${start}";
            if (reg.IsMatch(strData))
            {
                // Result expands the named group of the first match, returning just the numbering
                // prefix with its trailing space.
                return reg.Match(strData).Result(strMatch);
            }
            return "";
        }

        /// <summary>
        /// 验证输入是否合乎手机号码格式(11位数字，且以1开头)
        /// </summary>
        /// <param name="strValue">手机号码</param>
        /// <returns>如果符合则返回True，否则返回False</returns>
        /// <version version=“0.1” date=“5/18/2007”>
        public static bool CheckMobileValidity(string Value)
        {
            // Exactly 11 digits with nothing before or after, so spaces, '+' prefixes and
            // separators are rejected.
            Regex reg = new Regex(@"^\d{11}$");
            if (reg.Match(Value).Success == false)
            {
                return false;
            }
            if (Value.Substring(0, 1) != "1")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断当前字符串是否为有效的数字
        /// </summary>
        /// <param name="strValue">字符串</param>
        /// <returns>返回逻辑值</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        private static bool CheckNumber(string strValue, int intMin, int intMax)
        {
            // The regex runs before int.TryParse, so only plain decimal text reaches the range
            // check; a part like "1a" fails immediately.
            bool rtn = CheckNumericValidity(strValue);
            if (!rtn)
            {
                return rtn;
            }
            else
            {
                int temp;
                if (!int.TryParse(strValue, out temp))
                {
                    return false;
                }
                // Bounds are inclusive, e.g. with 1 and 255 both "1" and "255" pass while "0"
                // fails.
                if ((temp > intMax) || (temp < intMin))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 验证输入是否合乎数字格式
        /// </summary>
        /// <param name="strValue">数字</param>
        /// <returns>如果符合则返回True，否则返回False</returns>
        /// <version version=“0.1” date=“5/18/2007”>
        public static bool CheckNumericValidity(string strValue)
        {
            bool boolFlag = false;
            // Accepts an optional leading '-' then either digits with an optional '.' and
            // fraction, or a '.' followed by digits. So "-12", "3." and ".5" pass, while "+1",
            // "1e3" and "" fail.
            string str = @"^[\-]?([0-9]+[\.]?[0-9]*|[\.][0-9]+)$";
            //验证数字是否合法
            Regex reg = new Regex(str);
            if (reg.IsMatch(strValue))
            {
                boolFlag = true;
            }

            return boolFlag;
        }

        /// <summary>
        /// 判断输入的是否是固定电话
        /// </summary>
        /// <param name="strValue">输入的电话号码</param>
        /// <returns>返回判断结果</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static bool CheckOfficePhoneValidity(string strValue)
        {
            //验证固定电话格式
            Regex reg = new Regex(@"(^0\d{2,3}-\d{7,8}$)|(^0\d{2,3}-\d{7,8}-(\d{2,3}|\d{3,4})$)|(^\d{4}-\d{7,8}-\d{3,4}$)");
            // The three alternatives are: a 0-led area code of 3–4 digits with a 7–8 digit number;
            // the same plus a 2–4 digit extension; or any 4 digits, a 7–8 digit number and a 3–4
            // digit extension.
            if (reg.Match(strValue).Success == false)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// 当前字符串是否为Int32类型
        /// </summary>
        /// <param name="Value">字符串</param>
        /// <returns>能够成功转换则返回真，否则返回假</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static bool CheckStringInt32(string Value)
        {
            try
            {
                // Convert.ToInt32 turns null into 0, so null returns true, while out-of-range text
                // such as "2147483648" throws an overflow and returns false.
                Convert.ToInt32(Value);
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 校验此字符串是否超过指定指定长度
        /// </summary>
        /// <param name="Value">字符串</param>
        /// <param name="Length">超过此长度</param>
        /// <returns>超过指定长度则返回真，否则返回假</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static bool CheckStringLength(string Value, int Length)
        {
            // The comparison uses byte length from GetStringLength, not character count, so
            // multibyte characters push a string over the limit sooner.
            return GetStringLength(Value) > Length;
        }

        /// <summary>
        /// 校验此字符串是否在指定的范围之间
        /// </summary>
        /// <param name="Value">字符串</param>
        /// <param name="MinLength">最小的字符串长度</param>
        /// <param name="MaxLength">最大的字符串长度</param>
        /// <returns>成功则返回真，否则返回假</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static bool CheckStringLength(string Value, int MinLength, int MaxLength)
        {
            // Both bounds are inclusive and measured in bytes of the default encoding.
            int Temp = GetStringLength(Value);
            //判断字符串的长度是否合法
            if ((Temp > MaxLength) || (Temp < MinLength))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证此字符串是否有效(是否包含非法字符)
        /// </summary>
        /// <param name="Value">字符串</param>
        /// <returns>如果有效则返回True</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static bool CheckStringValidity(string Value)
        {
            // The set includes the full-width colon "：" but not the ASCII ':', unlike the file and
            // directory name checks.
            string[] Char = { "<", ">", "?", "/", "\"", "：", "*", "\\", "|" };
            int Length = Char.Length;
            for (int i = 0; i < Length; i++)
            {
                if (Value.IndexOf(Char[i]) != -1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 将中文汉字数字转换成整数
        /// </summary>
        /// <param name="strChineseNumber">中文汉字数字（零一二三四五六七八九十百千万亿）</param>
        /// <returns>整数值</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static long ChineseToInt(string strChineseNumber)
        {
            // A single character goes straight to ChineseToOneInt, so "零" yields 0 here, whereas a
            // longer string that sums to 0 yields -1 below.
            if (strChineseNumber.Length == 1)
            {
                return ChineseToOneInt(strChineseNumber[0]);
            }
            else
            {
                long Number = 0;
                long temp = 1, temp1 = 1, temp2 = 1;
                // A leading unit such as "十五" gets an implied "一" so the right-to-left walk has a
                // digit to multiply, giving "一十五".
                if (strChineseNumber.StartsWith("十") || strChineseNumber.StartsWith("百") || strChineseNumber.StartsWith("千")
                    || strChineseNumber.StartsWith("万") || strChineseNumber.StartsWith("亿"))
                {
                    strChineseNumber = "一" + strChineseNumber;
                }

                // Scanning from the right, 十/百/千 set the current multiplier, 万 resets it and sets
                // the ten-thousand factor, and 亿 resets both lower factors. Each digit adds digit
                // × temp × temp1 × temp2. For example, "三万二千" gives 2×1000 + 3×10000 = 32000.
                for (int i = strChineseNumber.Length - 1; i >= 0; i--)
                {
                    switch (strChineseNumber[i])
                    {
                        case '十':
                            temp = 10;
                            break;
                        case '百':
                            temp = 100;
                            break;
                        case '千':
                            temp = 1000;
                            break;
                        case '万':
                            temp = 1;
                            temp1 = 10000;
                            break;
                        case '亿':
                            temp = 1;
                            temp1 = 1;
                            temp2 = 100000000;
                            break;
                        // '零' and any character outside the digit list fall through without adding
                        // anything, so they only serve as separators.
                        default: if ("一二三四五六七八九".IndexOf(strChineseNumber[i]) > -1)
                            {
                                Number += (ChineseToOneInt(strChineseNumber[i]) * temp * temp1 * temp2);
                            }
                            break;
                    }
                }
                // A total of zero is reported as -1, so "零零" and a string with no recognised
                // digits both return -1.
                if (Number != 0)
                {
                    return Number;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// 将单个中文汉字数字转换成整数
        /// </summary>
        /// <param name="charNumber">中文汉字数字（零一二三四五六七八九十百千万亿）</param>
        /// <returns>整数值</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static int ChineseToOneInt(char charNumber)
        {
            switch (charNumber)
            {
                case '万': return 10000;
                case '三': return 3;
                case '七': return 7;
                case '一': return 1;
                case '九': return 9;
                case '二': return 2;
                case '五': return 5;
                case '八': return 8;
                case '六': return 6;
                case '亿': return 100000000;
                case '十': return 10;
                case '千': return 1000;
                case '四': return 4;
                case '百': return 100;
                case '零': return 0;
                // Any character not in the table, including Arabic digits, maps to -1.
                default: return -1;
            }
        }

        /// <summary>
        /// 判断当前字符串含有中文
        /// </summary>
        /// <param name="strValue">字符串</param>
        /// <returns>含有返回真，否则返回假</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static bool ContainCHS(string strValue)
        {
            bool rtn = false;
            for (int i = 0; i < strValue.Length; i++)
            {
                // A character counts as Chinese when its default-encoding byte length exceeds 1,
                // so any multibyte non-ASCII character sets the flag. Trimming first keeps
                // whitespace characters from counting.
                if (GetStringLength(strValue[i].ToString().Trim()) > 1)
                {
                    rtn = true;
                }
            }
            return rtn;
        }

        /// <summary>
        /// 将以字节为单位的长整型文件尺寸转换成带单位的字符串格式(将描述文件尺寸的Long类型数据转换格式为度量单位格式字符串)
        /// </summary>
        /// <param name="strSize">以字节为单位的长整型文件尺寸</param>
        /// <returns>带单位的文件尺寸</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static string ConvertSizeFromLong(string strSize)
        {
            // An empty input returns an empty string before double.Parse, which would otherwise
            // throw on it.
            if (strSize.Length == 0)
            {
                return "";
            }
            else
            {
                string strValue = string.Empty;
                string strType = string.Empty;
                double l = double.Parse(strSize);
                double dblNum = 0;
                // The largest unit whose integer part is non-zero wins, e.g. "1536" gives
                // 1536/1024 = 1.5 in K, since 1536/1024/1024 truncates to 0.
                if ((int)l != 0)
                {
                    strType = "B";
                    dblNum = l;
                    if ((int)(l / 1024) != 0)
                    {
                        strType = "K";
                        dblNum = l / 1024;
                        if ((int)(l / 1024 / 1024) != 0)
                        {
                            strType = "M";
                            dblNum = l / 1024 / 1024;
                            if ((int)(l / 1024 / 1024 / 1024) != 0)
                            {
                                strType = "G";
                                dblNum = l / 1024 / 1024 / 1024;
                            }
                        }
                    }
                }
                // If the integer part of the byte count is 0, as with "0" or "0.5", no unit is
                // chosen and the default branch below returns just "0".
                strValue = Math.Round(dblNum, 2).ToString().Trim();
                // Whole-number results in K, M or G get ".00" appended, so "2048" becomes "2.00
                // KB", while bytes stay bare, e.g. "512 字节".
                if ((strType != "B") && (strValue.IndexOf(".") == -1))
                {
                    strValue += ".00";
                }
                switch (strType)
                {
                    case "B":
                        return strValue + " 字节";
                    case "K":
                        return strValue + " KB";
                    case "M":
                        return strValue + " MB";
                    case "G":
                        return strValue + " GB";
                    default:
                        return strValue;
                }
            }
        }

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="strInput">解密的字符串</param>
        /// <returns>解密后的字符串</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static string Decrypt(string strInput)
        {
            // Input must be Base64 from Encrypt; invalid Base64 throws a FormatException before
            // any decryption starts.
            byte[] inputByteArray = Convert.FromBase64String(strInput);
            MemoryStream ms = new MemoryStream();
            // Uses the same key and IV as Encrypt with the provider's default mode and padding, so
            // ciphertext from anything else usually fails the padding check and throws.
            ICryptoTransform decrypt = new DESCryptoServiceProvider().CreateDecryptor(DesKey, DesIV);
            CryptoStream cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock processes the last block and strips padding; without it the final
            // plaintext bytes would not reach the MemoryStream.
            cs.FlushFinalBlock();
            cs.Close();
            ms.Close();
            // MemoryStream.ToArray still returns the buffer after Close, which is why the streams
            // can be closed before the bytes are read.
            return new UTF8Encoding().GetString(ms.ToArray());
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="strInput">被加密的字符串</param>
        /// <returns>加密后的结果</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static string Encrypt(string strInput)
        {
            MemoryStream ms = new MemoryStream();
            // The text is encoded as UTF-8, which Decrypt mirrors when turning bytes back into a
            // string.
            byte[] inputByteArray = new UTF8Encoding().GetBytes(strInput);
            ICryptoTransform encrypt = new DESCryptoServiceProvider().CreateEncryptor(DesKey, DesIV);
            CryptoStream cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // Writes the final padded block; skipping it would truncate the ciphertext and make
            // Decrypt fail.
            cs.FlushFinalBlock();
            cs.Close();
            ms.Close();
            // Base64 makes the binary ciphertext storable as text; output length grows in 8-byte
            // blocks before encoding.
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// 取得字符串的长度
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>字符串的长度</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static int GetStringLength(string str)
        {
            // Returns bytes, not characters. Under a double-byte default code page "ab中" counts as
            // 4, and the result depends on the machine's default encoding.
            return System.Text.Encoding.Default.GetByteCount(str);
        }

        /// <summary>
        /// 截取字符串(当字符串长度大于设定的长度的时候截取,否者不截取)
        /// </summary>
        /// <param name="strValue">字符串</param>
        /// <param name="intLength">字符串长度</param>
        /// <returns>截取的字符串</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static string InterceptString(string strValue, int intLength)
        {
            // Null passes through unchanged rather than throwing.
            if (strValue == null)
            {
                return null;
            }
            else if (strValue.Length > intLength)
            {
                // Truncates by UTF-16 character count, unlike the byte-based length checks; a
                // negative intLength throws from Substring.
                return strValue.Substring(0, intLength);
            }
            else
            {
                return strValue;
            }
        }

        /// <summary>
        /// 将整数转化为中文汉字数字（零十百千，一二三四五六七八九十）
        /// </summary>
        /// <param name="iNUmber">整数值</param>
        /// <returns>中文汉字数字（一二三四五六七八九十百千万亿）</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static string IntToChinese(long iNUmber)
        {
            string strChinese = "";

            // The sign becomes a "负" prefix and the rest works on the absolute value; the
            // recursive calls always receive non-negative parts.
            if (iNUmber < 0)
            {
                iNUmber = -iNUmber;
                strChinese = "负";
            }

            //1234亿
            if (iNUmber >= 100000000)
            {
                long temp = iNUmber % 100000000;

                string strTemp = "";
                // A zero is inserted when the lower eight digits are non-zero but lack a
                // ten-millions digit, so 100000005 becomes "一亿零五".
                if (temp >= 10000000 || temp == 0)
                {
                    strTemp = "亿";
                }
                else
                {
                    strTemp = "亿零";
                }
                // The recursive call turns 10–19 into "十…" without a leading "一", so "一" is put
                // back after a higher group, e.g. 100000015 becomes "一亿零一十五".
                if (temp >= 10 && temp <= 19)
                {
                    strChinese = strChinese + IntToChinese(iNUmber / 100000000) + strTemp + @"一" + IntToChinese(temp);
                }
                else
                {
                    strChinese = strChinese + IntToChinese(iNUmber / 100000000) + strTemp + IntToChinese(temp);
                }
            }
            else if (iNUmber >= 10000)
            {//1234万
                long temp = iNUmber % 10000;

                string strTemp = "";
                // The same zero rule at the 万 level, so 10005 becomes "一万零五" while 12000 becomes
                // "一万二千".
                if (temp >= 1000 || temp == 0)
                {
                    strTemp = "万";
                }
                else
                {
                    strTemp = "万零";
                }
                if (temp >= 10 && temp <= 19)
                {
                    strChinese = strChinese + IntToChinese(iNUmber / 10000) + strTemp + @"一" + IntToChinese(temp);
                }
                else
                {
                    strChinese = strChinese + IntToChinese(iNUmber / 10000) + strTemp + IntToChinese(temp);
                }
            }
            else
            {
                long[] INumber = { 1000, 100, 10 };
                string[] strChineseNumber = { "千", "百", "十" };

                long tempINumber = 0;
                int i;
                // Each place from 千 to 十 either emits digit plus unit, or a single "零" when
                // something is already written and the text does not already end in "零". The check
                // on "负" stops the sign alone from counting as output. For example, 1005 gives
                // "一千零五".
                for (i = 0; i < INumber.Length; i++)
                {
                    if (iNUmber >= INumber[i])
                    {
                        tempINumber = iNUmber / INumber[i];
                        strChinese = strChinese + OneIntToChinese(tempINumber) + strChineseNumber[i];
                    }
                    else
                    {
                        if ((strChinese.StartsWith("负") && strChinese.Length > 1 && !strChinese.EndsWith("零")) || (!strChinese.StartsWith("负") && strChinese.Length > 0 && !strChinese.EndsWith("零")))
                        {
                            strChinese = strChinese + "零";
                        }
                    }
                    iNUmber = iNUmber % INumber[i];
                }

                // A zero remainder drops a trailing "零" added for skipped places, so 1200 gives
                // "一千二百", not "一千二百零". An input of 0 yields an empty string, which lets the group
                // branches append nothing for a zero remainder.
                if (iNUmber != 0)
                    strChinese = strChinese + OneIntToChinese(iNUmber);
                else
                {
                    if (strChinese.EndsWith("零") && strChinese.Length > 1)
                    {
                        strChinese = strChinese.Remove(strChinese.Length - 1);
                    }
                }
                // Stripping "一" from a leading "一十" makes 15 read "十五"; the group branches above
                // re-add it where it is needed.
                if (strChinese.StartsWith("一十"))
                {
                    strChinese = strChinese.Remove(0, 1);
                }
                return strChinese;
            }
            // Reached only from the 亿 and 万 branches, whose result already includes any "负"
            // prefix.
            return strChinese;
        }

        /// <summary>
        /// 将单个整数转化为中文汉字数字（零，一，二，三，四，五，六，七，八，九）
        /// </summary>
        /// <param name="iNumber">整数值</param>
        /// <returns>中文汉字数字（零一二三四五六七八九）</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static string OneIntToChinese(long iNumber)
        {
            // Only the last digit is used, so 23 gives "三". A negative value leaves a negative
            // remainder, which matches no case and returns "".
            iNumber = iNumber % 10;
            switch (iNumber)
            {
                case 0: return "零";
                case 1: return "一";
                case 2: return "二";
                case 3: return "三";
                case 4: return "四";
                case 5: return "五";
                case 6: return "六";
                case 7: return "七";
                case 8: return "八";
                case 9: return "九";
                default: return "";
            }
        }

        /// <summary>
        /// 从输入的字符串中移除非法的字符("/\：*?"<>|")
        /// </summary>
        /// <param name="strValue">字符串</param>
        /// <returns>移除非法字符后的字符串</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static string RemoveInvalidationChar(string strValue)
        {
            string tempValue = strValue;
            // The same set that CheckStringValidity rejects, so a value cleaned here passes that
            // check; a null argument throws on Replace.
            string[] c = { "<", ">", "?", "/", "\"", "：", "*", "\\", "|" };
            int length = c.Length;
            for (int i = 0; i < length; i++)
            {
                tempValue = tempValue.Replace(c[i], string.Empty);
            }
            return tempValue;
        }

        /// <summary>
        /// 格式化字符串
        /// </summary>
        /// <param name="OriginString">原始字符串</param>
        /// <returns>格式化后的字符串</returns>
        /// <version version=“0.1” date=“5/10/2007”>
        public static string StringFormat(string OriginString)
        {
            // Each single quote is doubled, e.g. "it's" becomes "it''s", the form a quote takes
            // inside a single-quoted SQL literal; a null argument throws.
            return OriginString.Replace("'", "''");
        }
    }
}
