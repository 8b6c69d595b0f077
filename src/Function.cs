/*
 * Static helpers for checks and small conversions. They test numeric text, build a table of years,
 * search a DataTable column or a string array, test for apostrophes, and make a 32-character hex
 * string from the clock through ComputeMD5.
 */
using System;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;
using System.Security.Cryptography;


namespace BuildLandBusiness
{
    public class Function
    {
        #region 验证数字是否合法
        /// <summary>
        /// Accepts an optional sign, digits, at most one point, then digits. "-3.5" and ".5" match,
        /// but "1e5" and "1,000" do not. Both digit runs may be empty, so a lone "+" or "." also
        /// matches.
        /// </summary>
        public static bool IsNumeric(string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;
            return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }
        #endregion

        #region 得到从 某一年到某一年的列表
        /// <summary>
        /// 得到从某一年到某一年的列表
        /// </summary>
        /// <param name="starty">起始年</param>
        /// <param name="endy">结束年</param>
        public static DataTable GetYearData(int starty, int endy)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("dis");
            dt.Columns.Add("val");
            // Both ends are included, so 2000 to 2002 gives three rows. When starty is greater
            // than endy, the table has columns but no rows.
            for (int i = starty; i <= endy; i++)
            {
                DataRow dr = dt.NewRow();
                dr["dis"] = i;
                dr["val"] = i;
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion

        #region 判断DataTable列 值
        /// <summary>
        /// 判断表中某列是否存在某值
        /// </summary>
        public static bool DtExistStr(DataTable dt, string colName, string colValue)
        {
            bool exist = false;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Compares the cell's text. A DBNull cell becomes empty text, so an empty colValue
                // matches it.
                if (dt.Rows[i][colName].ToString() == colValue)
                {
                    exist = true;
                    break;
                }
            }
            return exist;

        }
        #endregion

        /// <summary>
        /// 判断一个字符串是否存在于字符串数组
        /// </summary>
        public static bool StringExistStr(string[] str, string checkStr)
        {
            bool exist = false;
            for (int i = 0; i < str.Length; i++)
            {
                // This is ordinal equality, so a null entry matches a null checkStr.
                if (str[i] == checkStr)
                {
                    exist = true; break;
                }
            }
            return exist;
        }

        #region 获取随机个32位字符串
        /// <summary>
        /// 获取随机个32位字符串
        /// </summary>
        public static string GetRandomStr()
        {
            DateTime dt = DateTime.Now;
            // The fields are joined without padding, so different times can give the same text.
            // For example, month 1 with day 12 and month 11 with day 2 both give "112". Two calls
            // within the same millisecond return the same result.
            string str = dt.Year.ToString() + dt.Month + dt.Day + dt.Hour + dt.Minute +
                                dt.Second + dt.Millisecond;


            return ComputeMD5(str);
        }

        /// <summary>
        /// 转换成md5加密字符串
        /// </summary>
        public static string ComputeMD5(string data)
        {
            StringBuilder sb = new StringBuilder();
            //将字符编码为一个字节序列    
            ASCIIEncoding enc = new ASCIIEncoding();
            // ASCIIEncoding turns each non-ASCII character into '?', so inputs that differ only in
            // those characters hash the same.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            try
            {
                //将变量（字符串）转换为与字符规定的编码相匹配的字节数组 
                byte[] enData = md5.ComputeHash(enc.GetBytes(data));
                for (int i = 0; i < enData.Length; i++)
                {
                    // Each of the 16 hash bytes becomes two lowercase hex digits, which gives 32
                    // characters.
                    sb.AppendFormat("{0:x2}", enData[i]);
                }

                return sb.ToString();
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                // Releases the hash object whether hashing succeeded or threw.
                md5.Clear();
            }
        }
        #endregion   

        #region 检查字符串内是否有单引号
        /// <summary>
        /// 检查字符串内是否有单引号
        /// </summary>
        public static bool CheckStr(string str)
        {
            // Returns false as soon as an apostrophe is found, and true otherwise, including for
            // empty text. A null str throws on its Length.
            bool result = true;
            char[] ch = new char[str.Length];
            ch = str.ToCharArray();
            if (str.Length > 0)
            {
                for (int i = 0; i < str.Length; i++)
                {
                    if (ch[i].ToString().Equals("'"))
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                result = true;
            }
            return result;
        }
        #endregion
    }
}
