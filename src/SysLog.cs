/*
 * Reads, counts, deletes and writes rows of the sysLogs table by building SQL text and running it
 * through CurrencyFunction. String inputs are escaped with EscapeSql before they are quoted.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using ADODB;
using NPOI.SS.Formula.Functions;
using NPOI.HSSF;
using NPOI.HSSF.Util;//HSSFDataFormat
using NPOI.HPSF;
using NPOI.SS;
using NPOI.POIFS;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace BuildLandBusiness
{
    /// <summary>
    /// 系统日志处理方法
    /// </summary>
    public class sysLog
    {
        /// <summary>
        /// 取得已有日志分类
        /// </summary>
        /// <returns></returns>
        public DataTable GetLogType()
        {
            DataTable tble = new DataTable();
            string sql = "select distinct LogType from sysLogs";
            tble = CurrencyFunction.GetCurrentDataSql(sql);
            return tble;
        }
        /// <summary>
        /// 判断是否有这个分类
        /// </summary>
        /// <param name="logType"></param>
        /// <returns></returns>
        public Boolean HasLog(String logType)
        {
            DataTable tble = new DataTable();
            string sql = "";
            Boolean rtBoolean = false;
            // The count is aliased rowCount so that it can be read by that name below.
            sql = "select count(*) As rowCount from sysLogs where LogType='" + EscapeSql(logType) + "'";
            tble = CurrencyFunction.GetCurrentDataSql(sql);
            // A type is present when at least one row has it.
            if (int.Parse(tble.Rows[0]["rowCount"].ToString()) > 0)
            {
                rtBoolean = true;
            }
            return rtBoolean;
        }
        /// <summary>
        /// 取得制定类型的日志
        /// </summary>
        /// <param name="logType"></param>
        /// <returns></returns>
        public DataTable GetLogInfo(string logType)
        {
            string sql = "";
            DataTable tble = new DataTable();
            // This log type name returns all logs of every type instead of filtering.
            if (logType == "报盘系统日志")
            {
                sql = "select * from sysLogs";
            }
            else
            {
                sql = "select * from sysLogs where LogType='" + EscapeSql(logType) + "'";
            }
            tble = (CurrencyFunction.GetCurrentDataSql(sql));
            return tble;
        }
        /// <summary>
        /// 删除日志
        /// </summary>
        /// <param name="Id"></param>
        public void DelLog(int Id)
        {
            // Id is an int, so it is placed in the SQL without quotes.
            string sql = "delete from sysLogs where Id=" + Id;
            CurrencyFunction.RunSql(sql);

        }
        public static void CreateLog(string logType, string logTitle, string logDetail,string user)
        {
            //建立表
            string strTab = "insert into sysLogs (LogType,LogTitle,LogDetail,User) values ('" + EscapeSql(logType) + "','" + EscapeSql(logTitle) + "','" + EscapeSql(logDetail) + "','" + EscapeSql(user) + "')";
            CurrencyFunction.RunSql(strTab);

        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside its literal. Null stays null and
            // is concatenated as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
