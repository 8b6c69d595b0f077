/*
 * Central helper for database access. Most methods build SQL text, obtain an IDataAccess from
 * SysParams (the main connection, the export connection, or a connection to an imported database
 * file), then either run the statement or fill a DataTable from it. Values are escaped with
 * EscapeText, while table and column names are joined into the text as given; SqlNumber formats
 * numbers for the other classes. Key generation across the business classes rests on
 * GetTableRowsCount and GetTableKeyID, which read and extend the numeric suffix of Id values. The
 * instance methods CaleCtnAll and HasChild instead work on an in-memory DataTable, rolling leaf
 * values up a Sort_Order hierarchy.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Antu.DataAccess;

namespace BuildLandBusiness
{
    public class CurrencyFunction
    {
        #region 执行sql语句
        /// <summary>
        /// 导入的数据库（用于关联，统计时拆分压上级行政区等）
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="MdbPath"></param>
        /// <returns></returns>
        public static DataTable RunSqlByImportDB(string strSql, string MdbPath)
        {
            // Runs a query against the database file at MdbPath; the table takes its columns from
            // the query's result.
            DataTable dt = new DataTable();
            IDataAccess access = SysParams.ImportConnection(MdbPath);
            access.RunSql(strSql, ref dt);
            return dt;
        }
        
        
        /// <summary>
        /// 附件数据库操作
        /// </summary>
        /// <param name="strSql"></param>
        public static void RunSqlBy(string strSql)
        {
            // Runs a statement on the export connection; nothing is returned.
            IDataAccess access = SysParams.ExportConnection();
            access.RunSql(strSql);
           
        }
       
        /// <summary>
        /// 判断表是否存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static bool HasTable(string tableName)
        {
            // Existence is judged by whether the query throws. Any error, including a connection
            // failure, counts as the table being missing.
            bool exist = true;
            try
            {
                RunSql("select * from " + tableName);
            }
            catch
            {
                exist = false;
            }
            return exist;
        }
        /// <summary>
        /// 判断字段是否存在
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static bool HasColumn(string columnName, string tableName)
        {
            // Same test as HasTable. columnName is placed in the select list as given, so a
            // comma-separated list checks every listed column at once.
            bool exist = true;
            try
            {
                RunSql("select " + columnName + " from " + tableName);
            }
            catch
            {
                exist = false;
            }
            return exist;
        }

        

        public static void RunSql(string strSql)
        {
            // Errors from the main connection propagate to the caller, which HasTable and
            // HasColumn depend on.
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql);
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string EscapeText(string value)
        {
            // Doubles each single quote so the value stays one literal inside quotes: a'b becomes
            // a''b. A null stays null, and concatenating it into SQL text adds nothing, giving ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 写入sql语句的数值，小数点不随区域设置变化
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string SqlNumber(IFormattable value)
        {
            // The invariant culture writes '.' as the decimal separator with no group separators,
            // so 1234.5 gives "1234.5" even where the current culture would write "1234,5"; a null
            // format means the general format.
            return value.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 查询数据表相对应的数据集
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public static DataTable GetCurrentDataSql(string strSql)
        {
            // Fills a table from any query on the main connection; no matching rows gives an empty
            // table with the query's columns.
            DataTable dt = new DataTable();
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);
            return dt;
        }

        /// <summary>
        /// 查询数据表列值所对应的数据集
        /// </summary>
        /// <param name="columnValue"></param>
        /// <param name="columnName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static DataTable GetCurrentData(int columnValue, string columnName, string tableName)
        {
            DataTable dt = new DataTable();

            // The int value goes in unquoted.
            string strSql = "select * from " + tableName + " where " + columnName + " = " + columnValue;
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);
            return dt;
        }

        /// <summary>
        /// 根据筛选条件获取导入库数据信息
        /// </summary>
        /// <param name="columnValue"></param>
        /// <param name="columnName"></param>
        /// <param name="tableName"></param>
        /// <param name="MdbPath"></param>
        /// <returns></returns>
        public static DataTable GetCurrentDataByImport(string columnValue, string columnName,
            string tableName, string MdbPath)
        {
            DataTable dt = new DataTable();

            // Like GetCurrentData(string, string, string) but reads the imported database at
            // MdbPath and adds no ordering.
            string strSql = "select * from " + tableName + " where " + columnName + " = '" + EscapeText(columnValue) + "'";
            IDataAccess access = SysParams.ImportConnection(MdbPath);
            access.RunSql(strSql, ref dt);
            return dt;
        }
        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="columnValue"></param>
        /// <param name="columnName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static DataTable GetCurrentData(string columnValue, string columnName, string tableName)
        {
            DataTable dt = new DataTable();
            string strSql = "";
            // These tables come back sorted by RowId. Four names must match with exact case, while
            // the three compared after ToUpper match in any case; other tables come back unsorted.
            if (tableName == "BL_Land_Detail" || tableName == "BL_Plot_Detail" || tableName.ToUpper() == "BL_PROJ_GNFQ" || tableName == "BLBH_Land_Detail" ||
                tableName == "BLXZ_Land_Detail" || tableName.ToUpper() == "BL_PROJ_CTNAREA" || tableName.ToUpper() == "BL_PROJ_GTDCXZ"
                )
            {
                strSql = "select * from " + tableName + " where " + columnName + " = '" + EscapeText(columnValue) + "' order by RowId";
            }
            else
            {
                strSql = "select * from " + tableName + " where " + columnName + " = '" + EscapeText(columnValue) + "'";
            }
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);
            return dt;
        }

        /// <summary>
        /// 获取数据表中的全部数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static DataTable GetCurrentData(string tableName)
        {
            DataTable dt = new DataTable();

            string strSql = "select * from " + tableName;
            // Only the exact name bl_industry_type is sorted, by ID_INDUSTRY.
            if (tableName == "bl_industry_type")
                strSql += " order by ID_INDUSTRY";
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);
            return dt;
        }

        public static DataTable GetApplyDate(string proId)
        {
            DataTable dt = new DataTable();
            // Rows of BL_PROJ_APP whose proj_id equals proId.
            string strSql = "select * from BL_PROJ_APP where proj_id='" + EscapeText(proId) + "'";
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);
            return dt;
        }


        /// <summary>
        /// 查询得到列表集
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <param name="columnName1"></param>
        /// <param name="columnValue"></param>
        /// <returns></returns>
        public static DataTable GetCurrentData(string tableName, string columnName, 
            string columnName1, string columnValue)
        {
            DataTable dt = new DataTable();
            // Distinct values of columnName among rows where columnName1 equals columnValue.
            string strSql = "select distinct " + columnName + " from " + tableName +
            " where " + columnName1 + "='" + EscapeText(columnValue) + "'";
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);
            return dt;
            
        }


        /// <summary>
        /// 根据pdbid获得数据集
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName1"></param>
        /// <param name="columnName2"></param>
        /// <param name="columnValue1"></param>
        /// <param name="columnValue2"></param>
        /// <returns></returns>
        public static DataTable GetCurrentData(string tableName, string columnName1,
            string columnName2, int columnValue1, string columnValue2)
        {
            DataTable dt = new DataTable();
            // Rows matching both conditions, sorted by rowid; columnValue1 is numeric and
            // unquoted.
            string strSql = "select *  from " + tableName + " where " + columnName1 + "=" + columnValue1 + "and "
                + columnName2 + "='" + EscapeText(columnValue2) + "' order by rowid";
            
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);
            return dt;
        }


        /// <summary>
        /// 根据名称行为初始化名称控件
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName1"></param>
        /// <param name="columnName2"></param>
        /// <param name="columnName3"></param>
        /// <param name="columnName4"></param>
        /// <param name="columnValue1"></param>
        /// <param name="columnValue2"></param>
        /// <param name="columnValue3"></param>
        /// <param name="columnValue4"></param>
        /// <returns></returns>
        public static DataTable GetCurrentData(string tableName, string columnName1,
            string columnName2, string columnName3, string columnName4,
            string columnValue1, int columnValue2,
            string columnValue3, string columnValue4)
        {
            DataTable dt = new DataTable();
            // All four conditions must hold; the second value is numeric and unquoted.
            string strSql = "select *  from " + tableName + " where "
                + columnName1 + "='" + EscapeText(columnValue1) + "'and "
                + columnName2 + "=" + columnValue2 + " and "
                + columnName3 + "='" + EscapeText(columnValue3) + "' and "
                + columnName4 + "='" + EscapeText(columnValue4) + "'";

            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);
            return dt;
        }

        #endregion


        /// <summary>
        /// 得到最大RowID
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static int GetCurrentData(string tableName, string columnName)
        {
            // Returns the largest value of columnName across the whole table.
            DataTable dt = new DataTable();

            string strSql = "select max(" + columnName + ") as maxValue " + "from " + tableName;
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);

            // MAX over an empty table is NULL, which converts to "", so the result is 0. A
            // non-integer maximum makes int.Parse throw.
            if (!string.IsNullOrEmpty(dt.Rows[0]["maxValue"].ToString().Trim()))
                return int.Parse(dt.Rows[0]["maxValue"].ToString());
            else
                return 0;
        }

        /// <summary>
        /// 根据proj_data_id获得proj_id
        /// </summary>
        /// <param name="proj_Data_Id"></param>
        /// <returns></returns>
        public static string GetProjectId(string proj_Data_Id)
        {
            string strSql = "SELECT Proj_Id FROM  BL_PROJ_DATA WHERE id='" + EscapeText(proj_Data_Id) + "'";
            IDataAccess access = SysParams.AccessConnection();
            // Single value from the Proj_Id column of the BL_PROJ_DATA row whose id matches.
            return access.GetValue(strSql);
        }

        /// <summary>
        /// 根据parentid(考核区的父类ID 查询考核区的行政代码用于对比判断时使用)
        /// </summary>
        /// <param name="parentid"></param>
        /// <returns></returns>
        public static string GetCurrentCtn(string parentid)
        {
            string strSql = "SELECT DistrictCode FROM  BL_PROJ_DATA WHERE id='" + EscapeText(parentid) + "'";
            IDataAccess access = SysParams.AccessConnection();
            // DistrictCode of the BL_PROJ_DATA row whose id equals parentid.
            return access.GetValue(strSql);
        }

        /// <summary>
        /// 获得当前表中当前记录数量
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static int GetTableRowsCount(string tableName)
        {
            int rowsId = 0;
            DataTable dt = new DataTable();
            // Reads each Id from character 45 to the end, converts it to a number and takes the
            // maximum. For a 43-character prefix followed by "-12", Mid returns "12". The query
            // counts on every Id in the table keeping its numeric suffix from character 45 on.
            string strSql = "SELECT MAX(clng(Mid (Id,45, len(Id)-44))) AS maxID " + " FROM " + tableName;
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);

            // An empty table makes MAX NULL, read as "", so the result is 0 and the first key ends
            // in 1.
            if (dt.Rows[0]["maxID"].ToString() == "")
            {
                rowsId = 0;
            }
            else
            {
                rowsId = int.Parse(dt.Rows[0]["maxID"].ToString());
            }
            return rowsId;
        }
       

        public static int GeXMMaxRowid(string pid)
        {
            // Largest RowId among BL_PROJ_GNFQ rows under pid, or 0 when the parent has none.
            int rowsId = 0;
            DataTable dt = new DataTable();
            string strSql = "SELECT MAX(RowId) AS maxID " + " FROM BL_PROJ_GNFQ where Pid='"+EscapeText(pid)+"'";
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);

            if (dt.Rows[0]["maxID"].ToString() == "")
            {
                rowsId = 0;
            }
            else
            {
                rowsId = int.Parse(dt.Rows[0]["maxID"].ToString());
            }
            return rowsId;
        }


        public static int GetAREAMaxRowid(string pid)
        {
            // Largest RowId among BL_PROJ_CTNAREA rows under pid, or 0 when the parent has none.
            int rowsId = 0;
            DataTable dt = new DataTable();
            string strSql = "SELECT MAX(RowId) AS maxID " + " FROM BL_PROJ_CTNAREA where Pid='" + EscapeText(pid) + "'";
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);

            if (dt.Rows[0]["maxID"].ToString() == "")
            {
                rowsId = 0;
            }
            else
            {
                rowsId = int.Parse(dt.Rows[0]["maxID"].ToString());
            }
            return rowsId;
        }

        public static int GetGTDCXZMaxRowid(string pid)
        {
            // Largest RowId among BL_PROJ_GTDCXZ rows under pid, or 0 when the parent has none.
            int rowsId = 0;
            DataTable dt = new DataTable();
            string strSql = "SELECT MAX(RowId) AS maxID " + " FROM BL_PROJ_GTDCXZ where Pid='" + EscapeText(pid) + "'";
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);

            if (dt.Rows[0]["maxID"].ToString() == "")
            {
                rowsId = 0;
            }
            else
            {
                rowsId = int.Parse(dt.Rows[0]["maxID"].ToString());
            }
            return rowsId;
        }


        //是否存在行政区
        public static bool IshaveCtn(string ctncode, string tableName, string pid)
        {
            DataTable dt = new DataTable();
            // BL_PROJ_GTDCXZ keeps the district code in XZQDM and the other tables in ctncode. The
            // result is true when any row under pid has the code.
            string strSql = "SELECT *  FROM " + tableName + " where Pid='" + EscapeText(pid) + "' and ctncode='" + EscapeText(ctncode) + "'";
            if (tableName == "BL_PROJ_GTDCXZ")
                strSql = "SELECT *  FROM " + tableName + " where Pid='" + EscapeText(pid) + "' and XZQDM='" + EscapeText(ctncode) + "'";
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);

            if (dt.Rows.Count > 0)
                return true;
            else
                return false;
        }
        public static int GetMaxRow(string tableName)
        {
            DataTable dt = new DataTable();

            // Counts rows whose id is not null; an empty table gives 0.
            string strSql = "select count(id) as maxValue " + "from " + tableName;
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);

            if (string.IsNullOrEmpty(dt.Rows[0]["maxValue"].ToString()))
                return 0;
            else
                return int.Parse(dt.Rows[0]["maxValue"].ToString());
        }
        /// <summary>
        /// 获得表主键 
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="districtCode"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static string GetTableKeyID(string projectId, string districtCode, string tableName)
        {
            // If the largest suffix in tableName is 4, this returns projectId-districtCode-5. Only
            // the suffix is tested for uniqueness, and only through that maximum.
            int rowsId = GetTableRowsCount(tableName) + 1;
            string Id = projectId + "-" + districtCode + "-" + rowsId.ToString();
            return Id;
        }

        /// <summary>
        /// 得到指标合计
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string GetSumFields(DataTable dt)
        {
            // Builds a select list such as "Sum(F1) AS F1,Sum(F2) AS F2" from columns whose name
            // starts with F or f followed by a digit. A column name shorter than two characters
            // makes Substring throw. If no column qualifies, sumFields is "" and the final
            // Substring(0, -1) throws ArgumentOutOfRangeException.
            string sumFields = "";
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string colName = dt.Columns[i].ColumnName;
                string ch_colName = colName.Substring(0, 1).ToUpper();
                string num_colName = colName.Substring(1, 1);
                if (ch_colName == "F" && "1234567890".IndexOf(num_colName) >= 0)
                {
                    sumFields += "Sum(" + colName + ") AS " + colName + ",";
                }
            }
            return sumFields.Substring(0, sumFields.Length - 1);
        }

        /// <summary>
        /// 计算行政区合计值
        /// </summary>
        public void CaleCtnAll(ref DataTable dt, string site)
        {
            // Finds the first row whose Sort_Order equals site, or the row with a null Sort_Order
            // when site is empty and nothing matches. Each F-digit column of that row becomes the
            // sum over its leaf descendants. With site "01" and rows "01", "0101", "0102" and
            // "010201", the total is 0101 + 010201; "0102" has a child, so it is skipped. When
            // site is empty, every row with a Sort_Order longer than two characters counts as a
            // descendant.
            DataRow[] drs = dt.Select("Sort_Order='" + site + "'");
            if (string.IsNullOrEmpty(site) && drs.Length == 0)
                drs = dt.Select("Sort_Order is null");
            if (drs.Length > 0)
            {
                DataRow dr = drs[0];
                DataRow[] childDr = dt.Select("Sort_Order LIKE '" + site + "%' AND Sort_Order<>'" + site + "'");
                if (string.IsNullOrEmpty(site))
                    childDr = dt.Select("len(Sort_Order)>2");
                if (childDr.Length > 0)
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        string colName = dt.Columns[i].ColumnName.ToUpper();
                        string ch_colName = colName.Substring(0, 1).ToUpper();
                        string num_colName = colName.Substring(1, 1);
                        if (ch_colName == "F" && "1234567890".IndexOf(num_colName) >= 0)
                        {
                            // Resetting to 0 first makes a repeated call produce the same total
                            // instead of adding onto the old one.
                            dr[colName] = 0;
                            for (int j = 0; j <childDr.Length; j++)
                            {
                                // Only leaves are added, so an intermediate row holding its own
                                // subtotal is not counted twice alongside its children.
                                if (!HasChild(dt, childDr[j]["Sort_Order"].ToString()))
                                {
                                    if (string.IsNullOrEmpty(childDr[j][colName].ToString()))
                                        childDr[j][colName] = 0;
                                    dr[colName] = Convert.ToDouble(dr[colName]) + Convert.ToDouble(childDr[j][colName]);
                                }
                            }

                        }
                    }
                }
            }
        }

        public bool HasChild(DataTable dt,string sortOrder)
        {
            // The LIKE prefix also matches the row itself, so more than one match means another
            // row begins with the same Sort_Order. For example, "0102" matches "0102" and
            // "010201". A duplicated Sort_Order also counts as a child.
            DataRow[] drs = dt.Select("Sort_Order like '" + sortOrder + "%'");
            if (drs.Length > 1)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// 获得dt数据集
        /// </summary>
        /// <param name="columnValue"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static DataTable GetCtnArea(string columnValue, string columnName)
        {
            DataTable dt = new DataTable();
         // Fixed column list of BL_PROJ_CTNAREA rows where columnName equals columnValue, sorted
         // by RowId.
         string strSql = "select Id,Pid,RowId,CTNCODE,CTNNAME,YDMJ,ZYNYDMJ,ZYGDMJ,ZYSTMJ,ZYYNTMJ,ZYJSYDMJ,ZYWLYDMJ,SJSTBHHXMJ from BL_PROJ_CTNAREA where "+columnName + " = '"+EscapeText(columnValue)+"' order by RowId";
            
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSql, ref dt);
            return dt;
        }
    }
}
