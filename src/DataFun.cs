/*
 * Helpers that copy data between DataTables and build SQL text (CREATE TABLE, INSERT and UPDATE)
 * from table names, parallel field/value arrays or a DataTable schema with one of its rows. The
 * INSERT and UPDATE overloads each delegate to a single full version; an empty table name there
 * means dt.TableName is used instead. The full versions add explicit field/value pairs first and
 * then one entry for each column of dt, read from dr. Insert values go through ToSqlValue, so
 * empty values become SQL null. Update values are always quoted and escaped. GetDataUpStr writes
 * its values without any quoting.
 */
using System;
using System.Data;
using System.Data.OleDb;
using ADODB;
using Antu.DataAccess;

namespace BuildLandBusiness
{
    /// <summary>
    /// 数据操作通用函数类
    /// </summary>
    public class DataFun
    {
        private const string PARAPRE="P";

        public DataFun()
        {
        }

        /// <summary>
        /// 用一个DataSet（其架构应与dt1的架构相同）来填充另外一个DataSet（可以是满足条件的任意DataSet）。
        /// </summary>
        /// <param name="dt1">经过排序或筛选的 DataTable 副本</param>
        /// <param name="dt2">未修改的数据和架构</param>
        public static void CopyFields(ref DataTable dt1, ref DataTable dt2)
        {
            // Copies dt1 into dt2 row by row by index: existing dt2 rows are overwritten and
            // missing ones are appended. Columns are matched by name, and dt1 columns with no
            // matching dt2 column are skipped.
            try
            {
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    DataRow _toRow;
                    // When dt2 has exactly i rows, a new row is added at the end, so dt2 grows in
                    // step with dt1. Example: with 3 dt1 rows and 1 dt2 row, rows 1 and 2 are
                    // appended.
                    if (dt2.Rows.Count == i)
                    {
                        _toRow = dt2.NewRow();
                        dt2.Rows.Add(_toRow);
                    }
                    else
                        _toRow = dt2.Rows[i];

                    for (int y = 0; y < dt1.Columns.Count; y++)
                    {
                        // Fast path: the column at the same position in dt2 has the same name.
                        if (dt2.Columns.Count > y && dt1.Columns.Count > y && dt2.Columns[y].ColumnName == dt1.Columns[y].ColumnName)
                        {
                            // DBNull and empty values give "" from ToString and are skipped,
                            // leaving the target cell as it was. Other non-binary values are
                            // written as their string form, which dt2's column type must accept.
                            if (dt1.Rows[i][y].ToString() != "")
                                _toRow[dt1.Columns[y].ColumnName] = dt1.Rows[i][y] is byte[] ? dt1.Rows[i][y] : dt1.Rows[i][y].ToString();
                            else if (dt1.Columns[y].DataType == typeof(byte[]))
                            {
                                // An empty value in a binary column is replaced by a one-byte
                                // array instead of being left untouched.
                                _toRow[dt1.Columns[y].ColumnName] = new byte[1];
                            }
                        }
                        else
                        {
                            // Fallback when positions differ: every dt2 column is searched for the
                            // same name.
                            for (int z = 0; z < dt2.Columns.Count; z++)
                            {
                                if (dt2.Columns[z].ColumnName == dt1.Columns[y].ColumnName)
                                {
                                    if (dt1.Rows[i][y].ToString() != "")
                                        _toRow[dt1.Columns[y].ColumnName] = dt1.Rows[i][y] is byte[] ? dt1.Rows[i][y] : dt1.Rows[i][y].ToString();
                                    else if (dt1.Columns[y].DataType == typeof(byte[]))
                                    {
                                        _toRow[dt1.Columns[y].ColumnName] = new byte[1];
                                    }

                                }
                            }
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 用传递的数据来创建建立表结构的SQL字符串
        /// </summary>
        /// <param name="dt">传递的DataTable</param>
        /// <returns></returns>
        public static string GetCreateTabletSql(DataTable dt)
        { string sql = "CREATE TABLE " + dt.TableName + "(Serial int,";

        // Every column of dt becomes Varchar(255), after an extra leading Serial int column.
        // Example: table T with columns A and B gives "CREATE TABLE T(Serial int,A Varchar(255),B
        // Varchar(255))".
        for (int i = 0; i < dt.Columns.Count; i++)
        {
            sql += dt.Columns[i].ColumnName + " Varchar(255),";
        }

        // Removes the trailing comma; with no columns the result is "CREATE TABLE T(Serial int)".
        sql = sql.TrimEnd(',') + ")";

        return sql;
        }

        /// <summary>
        /// 通过数据行取得数据转置的插入SQL语句（从指定日期表中取数据）
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static string GetInsertSql(DataTable dt, DataRow dr)
        {
            // An empty table name makes the full overload take dt.TableName.
            return GetInsertSql("", null, null, dt, dr);
        }

        /// <summary>
        /// 通过数据行取得数据转置的插入SQL语句（从指定日期表中取数据）
        /// </summary>
        /// <param name="fieldName">指定插入数据的字段名</param>
        /// <param name="fieldValue">指定插入数据的字段值</param>
        /// <param name="dt"></param>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static string GetInsertSql(string[] fieldName, string[] fieldValue, DataTable dt, DataRow dr)
        {
            return GetInsertSql("", fieldName, fieldValue, dt, dr);
        }

        /// <summary>
        /// 通过指定的数据生成插入SQL（不从日期表中取数据）
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        public static string GetInsertSql(string tableName, string[] fieldName, string[] fieldValue)
        {
            // With dt and dr null, only the explicit field/value pairs are written.
            return GetInsertSql(tableName, fieldName, fieldValue, null, null);
        }

        /// <summary>
        /// 通过数据行取得数据转置的插入SQL语句（从指定日期表中取数据）
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <param name="dt"></param>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static string GetInsertSql(string tableName, string[] fieldName, string[] fieldValue, DataTable dt, DataRow dr)
        {
            // An empty tableName with a null dt cannot name a table, so an exception is thrown.
            if (tableName == string.Empty && dt != null)
                tableName = dt.TableName;
            else if (tableName == string.Empty && dt == null)
                throw new Exception("无法取得表名，tableName及dt不能同时为空！");

            string sql1 = "INSERT INTO " + tableName + "(";
            string sql2 = " VALUES(";

            #region 使用编号的字段和数值，指定要插入的数据

            // The explicit pairs are used only when both arrays are non-null and non-empty; if
            // their lengths differ, an exception is thrown.
            if (fieldName != null && fieldValue != null && fieldName.Length > 0 && fieldValue.Length > 0)
            {
                if (fieldName.Length == fieldValue.Length)
                {
                    for (int i = 0; i < fieldName.Length; i++)
                    {
                        sql1 += fieldName[i] + ",";
                        // ToSqlValue turns null or "" into an unquoted null, and anything else
                        // into an escaped, quoted literal.
                        sql2 += ToSqlValue(fieldValue[i]) + ",";
                    }
                }
                else
                    throw new Exception("参数fieldName与fieldValue的长度不一致！");
            }
            #endregion

            #region 遍历日期参数表的字段名，构造sql语句

            if (dt != null)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    sql1 += dt.Columns[i].ColumnName + ",";
                    // dr is read by dt's column names, so dr must contain every column of dt.
                    sql2 += ToSqlValue(dr[dt.Columns[i].ColumnName].ToString()) + ",";
                }
            }

            #endregion

            // Example: table T, fields {"A","B"} and values {"x",""} give "INSERT INTO T(A,B)
            // VALUES('x',null) ".
            sql1 = sql1.TrimEnd(',') + ")";
            sql2 = sql2.TrimEnd(',') + ") ";

            return sql1 + sql2;
        }

        /// <summary>
        /// 生成插入语句中的字段值，空值写为null
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlValue(string value)
        {
            return string.IsNullOrEmpty(value) ? "null" : "'" + EscapeSql(value) + "'";
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


        /// <summary>
        /// 通过数据行取得数据转置的更新SQL语句（从指定日期表中取数据）
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dr"></param>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        public static string GetUpdateSql(DataTable dt, DataRow dr, string whereStr)
        {
            // An empty table name makes the full overload take dt.TableName.
            return GetUpdateSql("", null, null, dt, dr, whereStr);
        }

        /// <summary>
        /// 通过数据行取得数据转置的更新SQL语句（从指定日期表中取数据）
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <param name="dt"></param>
        /// <param name="dr"></param>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        public static string GetUpdateSql(string[] fieldName, string[] fieldValue, DataTable dt, DataRow dr, string whereStr)
        {
            return GetUpdateSql("", fieldName, fieldValue, dt, dr, whereStr);
        }

        /// <summary>
        /// 通过指定的数据生成更新SQL（不从日期表中取数据）
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        public static string GetUpdateSql(string tableName, string[] fieldName, string[] fieldValue, string whereStr)
        {
            return GetUpdateSql(tableName, fieldName, fieldValue, null, null, whereStr);
        }

        /// <summary>
        /// 通过数据行取得数据转置的更新SQL语句（从指定日期表中取数据）
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <param name="dt"></param>
        /// <param name="dr"></param>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        public static string GetUpdateSql(string tableName, string[] fieldName, string[] fieldValue, DataTable dt, DataRow dr, string whereStr)
        {
            // Same table-name rule as in GetInsertSql.
            if (tableName == string.Empty && dt != null)
                tableName = dt.TableName;
            else if (tableName == string.Empty && dt == null)
                throw new Exception("无法取得表名，tableName及dt不能同时为空！");


            string sql = "UPDATE " + tableName + " SET ";

            #region 使用编号的字段和数值，指定要插入的数据

            if (fieldName != null && fieldValue != null && fieldName.Length > 0 && fieldValue.Length > 0)
            {
                if (fieldName.Length == fieldValue.Length)
                {
                    for (int i = 0; i < fieldName.Length; i++)
                    {
                        // Unlike the insert path, every value is quoted, so an empty value is
                        // written as '' and not as null.
                        sql += fieldName[i] + "='" + EscapeSql(fieldValue[i]) + "',";
                    }
                }
                else
                    throw new Exception("参数fieldName与fieldValue的长度不一致！");
            }
            #endregion

            #region 遍历日期参数表的字段名，构造sql语句

            if (dt != null)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // dr is read by position through ItemArray, so dr's column order must match
                    // dt's column order.
                    sql += dt.Columns[i].ColumnName + "='" + EscapeSql(dr.ItemArray[i].ToString()) + "',";
                }
            }

            #endregion

            // whereStr is appended after one space and must carry its own WHERE keyword. Example:
            // GetUpdateSql("T", {"A"}, {"1"}, "where Id=2") gives "UPDATE T SET A='1' where Id=2".
            sql = sql.TrimEnd(',') + " ";

            return sql + whereStr;
        }


        /// <summary>
        /// 通过传递的参数，取得更新数据的SQL语句
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="FieldName">字段名</param>
        /// <param name="FieldValue">字段值</param>
        /// <returns>SQL更新语句</returns>
        public static string GetDataUpStr(string TableName, string[] FieldName, object[] FieldValue, string WhereStr)
        {
            // Each value is written with its ToString form and no quotes, so string values must
            // already contain their SQL quotes. FieldValue must be at least as long as FieldName.
            // Example: {"A"}, {5}, "Id=1" gives "UpDate T Set A =5 Where Id=1".
            string DataUpStr = "UpDate " + TableName + " Set ";
            for (int i = 0; i < FieldName.Length; i++)
            {
                DataUpStr = DataUpStr + FieldName[i] + " =" + FieldValue[i] + ",";
            }
            DataUpStr = DataUpStr.TrimEnd(',');
            DataUpStr = DataUpStr + " Where " + WhereStr;
            return DataUpStr;
        }
       
    }
}
