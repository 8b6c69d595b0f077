/*
 * Converts between comma-separated records and clipboard text lines in both directions.
 * ChangeDataStr takes four fields from each record and passes the joined text to CopyToClip.
 * ReadFromClip takes the clipboard text and hands it to ChangClipToData, which rebuilds each line
 * into a nine-field record that ChangeDataStr can read again. The class keeps no state, and every
 * failure leaves as a plain Exception carrying one of its fixed messages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.POIFS;
using System.Windows.Forms;
using Antu.SystemLayer;
using System.Data;
using NPOI.HSSF.Util;

namespace BuildLandBusiness
{
    /// <summary>
    /// 剪贴板扩展
    /// </summary>
    public class CopyPlan
    {
        /// <summary>
        /// Shared instance; the class has no fields, so every instance behaves the same.
        /// </summary>
        public static CopyPlan instance = new CopyPlan();
        //用于改变数据格式
        public void ChangeDataStr(string[] strCopy)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Walks from the last element down to index 1, so element 0 is never copied and
                // the lines come out in reverse order. For example, "a,b,c,d,e,f,g,h" becomes
                // "d,h,e,f".
                for (int i = strCopy.Length - 1; i >= 1; i--)
                {
                    string strValue = strCopy[i];
                    string[] strTwoValue = strValue.Split(',');
                    sb.Append(strTwoValue[3] + "," + strTwoValue[7] + "," + strTwoValue[4] + "," + strTwoValue[5]);
                    // Line breaks go only between lines, so the text has no trailing break.
                    if (i != 1)
                        sb.Append("\r\n");
                }
                CopyToClip(sb.ToString());
            }
            catch
            {
                // Any failure ends here, including a record with fewer than eight fields.
                // CopyToClip catches its own empty-data error first, so an input of one element or
                // none also reaches callers only as this message.
                throw new Exception("复制数据失败！");
            }
        }
        //复制数据到剪贴板
        public void CopyToClip(string strCopy)
        {
            try
            {
                if (string.IsNullOrEmpty(strCopy))
                    throw new Exception("没有可复制的数据！");
                // Passing true keeps the text on the clipboard after the application exits.
                Clipboard.SetDataObject(strCopy, true);
            }
            catch
            {
                throw new Exception("复制数据失败！");
            }
        }

        //从剪贴板中读取
        public string[] ReadFromClip()
        {
            IDataObject data = Clipboard.GetDataObject();
            try
            {
                if (!data.GetDataPresent(DataFormats.Text))
                    throw new Exception("没有从剪切板中接收到数据！");
                if (string.IsNullOrEmpty((string)data.GetData(DataFormats.Text.Trim())))
                    throw new Exception("数据为空！");
            }
            catch(Exception ex)
            {
                // Any exception from the two checks is rethrown as a plain Exception with the same
                // message.
                throw new Exception(ex.Message);
            }
            return ChangClipToData((string)data.GetData(DataFormats.Text));
        }
        //把剪贴板数据转换为复制的数据格式
        public string[] ChangClipToData(string strClip)
        {
            try
            {
                string strNewClip = strClip.Replace("\r\n", "|");
                string[] strTwo = strNewClip.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                List<string> strList = new List<string>();
                for (int i = 0; i < strTwo.Length; i++)
                {
                    string strValue = strTwo[i];
                    string[] strF = strValue.Split(',');
                    // Each line needs at least four comma fields and is rebuilt into the
                    // nine-field layout: fields 0 to 3 go to positions 3, 7, 4 and 5, and the rest
                    // are filled with zeros and blanks. Empty lines, such as the one after a
                    // trailing line break, are skipped.
                    strList.Add(",," + "0," + strF[0] + "," + strF[2] + "," + strF[3] + ",0," + strF[1] + "," + "");
                }
                // For example, the line "d,h,e,f" becomes ",,0,d,e,f,0,h,". Fields 3, 7, 4 and 5
                // of that record give back "d,h,e,f" through ChangeDataStr.
                return strList.ToArray();
            }
            catch
            {
                throw new Exception("数据格式不合法！");
            }
        }
    }
}
