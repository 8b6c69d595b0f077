/*
 * Wraps SQL reads and writes, sent through CurrencyFunction, for a land project database. It
 * covers region codes, project detail tables, the admin user, system parameters and file
 * dictionaries, and it lays out land and plot type header trees. SysTableClass keeps a dt field
 * that every getter overwrites, plus a Progress event that its long loops report to.
 * BL_Land_Class_TableClass rebuilds one statistics table: it re-inserts setting rows for a fid,
 * runs CaluLandTable on them, then writes summed region rows and indents their names with
 * TabSpace. FolderDialog reuses one folder picker across calls.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Net;

namespace BuildLandBusiness
{
    /// <summary>
    /// 系统表与系统函数类
    /// </summary>
    public class SysTableClass
    {
        /// <summary>
        /// Holds the last SQL text built by an instance method. CaluLandTable and CaluPlotTable
        /// declare a local of the same name and leave this field untouched.
        /// </summary>
        private string sqlStr = "";
        /// <summary>
        /// Shared instance for callers. Other code here also creates its own SysTableClass objects,
        /// so dt, sqlStr and Progress handlers belong to each object separately.
        /// </summary>
        public static SysTableClass instance = new SysTableClass();
        /// <summary>
        /// Every getter stores its result here before returning it, so the field always points at
        /// the most recent query's table. Get_sysCtn_Name and Get_sysCtn_Site overwrite it through
        /// Get_sysCtnDt.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// Backing delegate for Progress. CaluLandTable, CaluPlotTable and TabSpace invoke it only
        /// when it is non-null, passing (value, max, title).
        /// </summary>
        private event ProgressDelegate pgDelegate;
        /// <summary>
        /// Explicit accessors combine handlers into and remove them from pgDelegate, so several
        /// subscribers can receive the same progress calls.
        /// </summary>
        public event ProgressDelegate Progress
        {
            add
            {
                pgDelegate = (ProgressDelegate)System.Delegate.Combine(pgDelegate, value);
            }
            remove
            {
                pgDelegate = (ProgressDelegate)System.Delegate.Remove(pgDelegate, value);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal; for
            // example it's becomes it''s. A null input is returned as null, and string
            // concatenation then turns it into empty text.
            return value == null ? value : value.Replace("'", "''");
        }

        #region 建立项目库时处理
        /// <summary>
        /// 取得服务器端的参数表
        /// </summary>
        /// <returns></returns>
        public DataTable Get_sysCtn_Paramter() {
            // Reads the whole sysCtn_Paramter table through CurrencyFunction.GetCurrentData and
            // keeps it in dt.
            dt = CurrencyFunction.GetCurrentData("sysCtn_Paramter");
            return dt;
        }
        
        /// <summary>
        /// 根据地区代码编码取得相应的表
        /// </summary>
        /// <returns></returns>
        public DataTable Get_sysCtnDt(int ctnCode) {
            // Passes the code, the Ctn_Code column name and the sysCanton_Code table to
            // CurrencyFunction.GetCurrentData. Get_sysCtn_Name and Get_sysCtn_Site read only the
            // first row of the result.
            dt = CurrencyFunction.GetCurrentData(ctnCode, "Ctn_Code", "sysCanton_Code");
            return dt;
        }

        /// <summary>
        /// 取得土地基本统计表的详细数据
        /// </summary>
        /// <param name="BL_Land_Proj_Data_Id"></param>
        /// <returns></returns>
        public DataTable Get_BL_Land_Detail(string BL_Land_Proj_Data_Id)
        {
            // The scalar subquery picks the BL_Land Id for this project data id. If no BL_Land row
            // matches, Pid = NULL matches nothing and the table comes back empty. Rows are
            // returned in rowid order.
            sqlStr = "select * from BL_Land_Detail where Pid=(select Id from BL_Land where Proj_Data_Id='"+EscapeSql(BL_Land_Proj_Data_Id)+"') order by rowid" ;
            dt = CurrencyFunction.GetCurrentDataSql(sqlStr);
            return dt;
        }

        /// <summary>
        /// 报建区范围内分土地面积汇总统计表
        /// </summary>
        /// <param name="BL_Land_Proj_Data_Id"></param>
        /// <returns></returns>
        public DataTable Get_BLBH_Land_Detail(string BL_Land_Proj_Data_Id)
        {
            // Same pattern as Get_BL_Land_Detail, but the parent table is BLBH_Land and the child
            // table is BLBH_Land_Detail.
            sqlStr = "select * from BLBH_Land_Detail where Pid=(select Id from BLBH_Land where Proj_Data_Id='" + EscapeSql(BL_Land_Proj_Data_Id) + "') order by rowid";
            dt = CurrencyFunction.GetCurrentDataSql(sqlStr);
            return dt;
        }

        /// <summary>
        /// 取得规划指标统计表
        /// </summary>
        /// <param name="BL_Plot_Proj_Data_Id"></param>
        /// <returns></returns>
        public DataTable Get_BL_Plot_Detail(string BL_Plot_Proj_Data_Id)
        {
            // Unlike the land detail getters, this query has no ORDER BY, so row order is whatever
            // the database returns.
            sqlStr = "select * from BL_Plot_Detail where Pid=(select Id from BL_Plot where Proj_Data_Id='" + EscapeSql(BL_Plot_Proj_Data_Id) + "')";
            dt = CurrencyFunction.GetCurrentDataSql(sqlStr);
            return dt;
        }

        /// <summary>
        /// 新报建范围内分土地面积汇总统计表
        /// </summary>
        /// <param name="BL_Land_Proj_Data_Id"></param>
        /// <returns></returns>
        public DataTable Get_BLXZ_Land_Detail(string BL_Land_Proj_Data_Id)
        {
            // Same pattern again, for the BLXZ_Land parent and BLXZ_Land_Detail child tables,
            // ordered by rowid.
            sqlStr = "select * from BLXZ_Land_Detail where Pid=(select Id from BLXZ_Land where Proj_Data_Id='" + EscapeSql(BL_Land_Proj_Data_Id) + "') order by rowid";
            dt = CurrencyFunction.GetCurrentDataSql(sqlStr);
            return dt;
        }
        /// <summary>
        /// 取得地区名称
        /// </summary>
        /// <param name="ctnCode"></param>
        /// <returns></returns>
        public string Get_sysCtn_Name(int ctnCode)
        {
            // Stays empty when the code has no sysCanton_Code row, so callers get "" rather than
            // an exception.
            string stName=""; 
            dt = Get_sysCtnDt(ctnCode);
            if (dt.Rows.Count > 0)
            {
                stName = dt.Rows[0]["Ctn_Name"].ToString();
            }
            return stName;
        }

        /// <summary>
        /// 取得地区站点
        /// </summary>
        /// <param name="ctnCode"></param>
        /// <returns></returns>
        public string Get_sysCtn_Site(int ctnCode)
        {
            // Empty when no region row is found; otherwise it holds the first row's Site text.
            string stSite = "";
            dt = Get_sysCtnDt(ctnCode);
            if (dt.Rows.Count > 0)
            {
                stSite = dt.Rows[0]["Site"].ToString();
            }
            return stSite;
        }
        /// <summary>
        /// 将服务器端的参数表写入本地服务器库中
        /// </summary>
        /// <param name="ctnCode"></param>
        /// <param name="ctnName"></param>
        /// <param name="ctnAbb"></param>
        public void Insert_sysCtn_Paramter(int ctnCode,string ctnName,string ctnAbb) {
            // Clears every row first, so after the insert the table holds exactly the one region
            // parameter row. ctnCode goes into the SQL unquoted as a number.
            sqlStr = "DELETE FROM sysCtn_Paramter";
            CurrencyFunction.RunSql(sqlStr);
            sqlStr = "insert into sysCtn_Paramter(CTN_CODE,CTN_NAME,CTN_ABB) values (" + ctnCode + ",'" + EscapeSql(ctnName) + "','" + EscapeSql(ctnAbb) + "')";
            CurrencyFunction.RunSql(sqlStr);
        }
        #endregion

        /// <summary>
        /// 取得系统管理员的信息
        /// </summary>
        /// <returns></returns>
        public DataTable Get_sysUser() {
            dt = CurrencyFunction.GetCurrentData("sysUser");
            return dt;
        }
        /// <summary>
        /// 更新系统管理员表
        /// </summary>
        /// <param name="name">用户名</param>
        /// <param name="password">密码</param>
        public void Update_sysUser(string name, string password)
        {
            // The UPDATE has no WHERE clause, so it rewrites Name and [Key] on every sysUser row.
            // [Key] is bracketed because Key is a reserved word. It stores the Function.ComputeMD5
            // result for the password, which is the same transform CheckUser compares against.
            sqlStr = "update sysUser set Name='" + EscapeSql(name) + "',[Key]='" + Function.ComputeMD5(password) + "'";
            CurrencyFunction.RunSql(sqlStr);
        }
        /// <summary>
        /// 检查是否有合法的用户登录使用程序
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="userPassword"></param>
        /// <returns></returns>
        public bool CheckUser(string userName,string userPassword) {
            bool cBl = false;
            // Only the first row with this Name is checked. No matching row, or a [Key] that
            // differs from ComputeMD5(userPassword), returns false.
            DataTable userDt = CurrencyFunction.GetCurrentData(userName, "Name", "sysUser");
            if (userDt.Rows.Count > 0)
            {
                if (userDt.Rows[0]["Key"].ToString() == Function.ComputeMD5(userPassword))
                {
                    cBl = true;
                }
            }
            return cBl;
        }
        #region 土地类型级次设置表
        /// <summary>
        /// 用来处理将土地类别的设置子项全独立开，便于统计数据时方便处理
        /// 如下：   第一层（总计或者粗颗粒度） isChild=false
        ///          第二层   isChild=false
        ///          第三层   isChild=true    Layer=3  child=3 Rows=2
        ///          第四层   isChild=true    Layer=3  child=4 Rows=1
        ///          第五层   isChild=false    
        /// </summary>
        public void CaluLandTable(string landClassId)
        {
            // Fills the layout columns of BL_LandTableSetting for one Lid. Leaf rows get IsChild;
            // Columns gets the number of leaf rows under each row; [Rows] gets the number of
            // header rows the row spans. The Site prefixes are used to find descendants, with each
            // three characters of Site treated as one level.
            string sqlStr = "";

            // Flags leaves: rows whose ChildId is not any row's ParentId within this Lid.
            // true.ToString() puts the literal True into the SQL. Rows that are not leaves are
            // left as they are; nothing sets them back to false here.
            sqlStr = "update BL_LandTableSetting set IsChild=" + true.ToString()
           + " where ChildId not in (select ParentId from BL_LandTableSetting where lid='" + EscapeSql(landClassId) + "') and Lid='" + EscapeSql(landClassId) + "'";
            CurrencyFunction.RunSql(sqlStr);//检查

            int maxItemCount = 0;
            // maxItemCount is the deepest Layer for this Lid and is used below to size leaf cells.
            // With no rows, MAX returns NULL, its text is empty and int.Parse throws. The method
            // therefore expects at least one setting row.
            sqlStr = "select max(Layer) as MaxLayer from BL_LandTableSetting where Lid='" + EscapeSql(landClassId) + "' ";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sqlStr);

            if (dt.Rows.Count > 0)
            {
                maxItemCount = int.Parse(dt.Rows[0]["MaxLayer"].ToString());
            }

            sqlStr = "select * from BL_LandTableSetting where Lid='" + EscapeSql(landClassId) + "'";
            dt = CurrencyFunction.GetCurrentDataSql(sqlStr);
            DataTable dt1;
            DataTable dt2;
            DataTable dt3;
            int parLayer = 0;
            for (int k = 0; k < dt.Rows.Count; k++)
            {
                if (pgDelegate != null)
                {
                    // Progress runs from 0 to 100 inclusive: with 5 rows, k = 4 gives 4/4 = 1,
                    // which reports 100. Math.Max keeps a single row from dividing by zero.
                    float vl = Convert.ToSingle(k) / Convert.ToSingle(Math.Max(dt.Rows.Count - 1, 1));
                    pgDelegate(Convert.ToInt32(vl * 100), 100, "正在处理土地类别的设置信息，请稍候");
                }
                // Re-reads the current row to get the length of its Site and its ChildId.
                sqlStr = "select len(Site) as strLen,ChildId from BL_LandTableSetting where Id='" + EscapeSql(dt.Rows[k]["Id"].ToString()) + "' ";//得到该行的站点和父结点
                dt1 = CurrencyFunction.GetCurrentDataSql(sqlStr);
                parLayer = 0;

                // Counts the rows whose ParentId equals this row's ChildId, meaning its direct
                // children. ChildId is inserted unquoted as a number.
                sqlStr = "select count(*) as subNodeCout from BL_LandTableSetting where parentid=" + dt1.Rows[0]["ChildId"].ToString() + " and Lid='" + EscapeSql(landClassId) + "'";
                dt2 = CurrencyFunction.GetCurrentDataSql(sqlStr);
                // A row with children spans 1 header row. A leaf spans the remaining levels down
                // to the deepest one. For example, with maxItemCount 5 and a leaf Site 9
                // characters long (depth 3), [Rows] = 5 - (3 - 1) = 3. A top-level leaf (Site
                // length 3) gets 5.
                if (int.Parse(dt2.Rows[0]["subNodeCout"].ToString()) > 0)
                {
                    parLayer = 1;
                }
                else {
                    parLayer = maxItemCount - (int.Parse(dt1.Rows[0]["strLen"].ToString()) / 3 - 1);
                }
                // Counts the leaves whose Site starts with this row's Site; that count becomes
                // Columns. A parent with Site 001 and leaves 001001 and 001002 gets 2. A leaf
                // matches only itself and gets 1.
                sqlStr = "select count(*) as rowCount from BL_LandTableSetting WHERE Lid='" + EscapeSql(landClassId) + "' AND "
                + " Site in (select Site from BL_LandTableSetting where Lid='" + EscapeSql(landClassId) + "' AND "
                + " ChildId not in  (select ParentId from BL_LandTableSetting WHERE Lid='" + EscapeSql(landClassId) + "')) and Site like '" + EscapeSql(dt.Rows[k]["Site"].ToString()) + "%'";
                dt3 = CurrencyFunction.GetCurrentDataSql(sqlStr);
                //整理是否为子栏、处于的层级，子栏的行数列数
                sqlStr = "update BL_LandTableSetting set Columns=" + int.Parse(dt3.Rows[0]["rowCount"].ToString()) + ",[Rows]=" + parLayer + "  where Id='" + EscapeSql(dt.Rows[k]["Id"].ToString()) + "'";
                CurrencyFunction.RunSql(sqlStr);
            }
        }
        /// <summary>
        /// 计算抄表内容的模版
        /// </summary>
        /// <param name="landClassId"></param>
        public void CaluPlotTable(string landClassId)
        {
            // Same algorithm as CaluLandTable, applied to BL_PlotTableSetting. The progress text
            // is the same as well.
            string sqlStr = "";

            // Marks as IsChild the plot setting rows whose ChildId is not the ParentId of any row
            // in this Lid. Other rows are left unchanged.
            sqlStr = "update BL_PlotTableSetting set IsChild=" + true.ToString()
           + " where ChildId not in (select ParentId from BL_PlotTableSetting where lid='" + EscapeSql(landClassId) + "') and Lid='" + EscapeSql(landClassId) + "'";
            CurrencyFunction.RunSql(sqlStr);//检查

            int maxItemCount = 0;
            // Deepest Layer for this Lid. With no rows, int.Parse of the NULL result's empty text
            // throws.
            sqlStr = "select max(Layer) as MaxLayer from BL_PlotTableSetting where Lid='" + EscapeSql(landClassId) + "' ";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sqlStr);

            if (dt.Rows.Count > 0)
            {
                maxItemCount = int.Parse(dt.Rows[0]["MaxLayer"].ToString());
            }

            sqlStr = "select * from BL_PlotTableSetting where Lid='" + EscapeSql(landClassId) + "'";
            dt = CurrencyFunction.GetCurrentDataSql(sqlStr);
            DataTable dt1;
            DataTable dt2;
            DataTable dt3;
            int parLayer = 0;
            for (int k = 0; k < dt.Rows.Count; k++)
            {
                if (pgDelegate != null)
                {
                    // Same 0–100 progress scale as CaluLandTable, where the last row reports 100.
                    float vl = Convert.ToSingle(k) / Convert.ToSingle(Math.Max(dt.Rows.Count - 1, 1));
                    pgDelegate(Convert.ToInt32(vl * 100), 100, "正在处理土地类别的设置信息，请稍候");
                }
                sqlStr = "select len(Site) as strLen,ChildId from BL_PlotTableSetting where Id='" + EscapeSql(dt.Rows[k]["Id"].ToString()) + "' ";//得到该行的站点和父结点
                dt1 = CurrencyFunction.GetCurrentDataSql(sqlStr);
                parLayer = 0;

                // Counts the direct children of the current row, using its ChildId unquoted.
                sqlStr = "select count(*) as subNodeCout from BL_PlotTableSetting where parentid=" + dt1.Rows[0]["ChildId"].ToString() + " and Lid='" + EscapeSql(landClassId) + "'";
                dt2 = CurrencyFunction.GetCurrentDataSql(sqlStr);
                // Parents span one row. Leaves span maxItemCount minus their depth plus one, with
                // depth computed as Site length divided by 3.
                if (int.Parse(dt2.Rows[0]["subNodeCout"].ToString()) > 0)
                {
                    parLayer = 1;
                }
                else {
                    parLayer = maxItemCount - (int.Parse(dt1.Rows[0]["strLen"].ToString()) / 3 - 1);
                }
                // Counts the leaf rows under this row's Site prefix, including the row itself when
                // it is a leaf.
                sqlStr = "select count(*) as rowCount from BL_PlotTableSetting WHERE Lid='" + EscapeSql(landClassId) + "' AND "
                + " Site in (select Site from BL_PlotTableSetting where Lid='" + EscapeSql(landClassId) + "' AND "
                + " ChildId not in  (select ParentId from BL_PlotTableSetting WHERE Lid='" + EscapeSql(landClassId) + "')) and Site like '" + EscapeSql(dt.Rows[k]["Site"].ToString()) + "%'";
                dt3 = CurrencyFunction.GetCurrentDataSql(sqlStr);
                //整理是否为子栏、处于的层级，子栏的行数列数
                sqlStr = "update BL_PlotTableSetting set Columns=" + int.Parse(dt3.Rows[0]["rowCount"].ToString()) + ",[Rows]=" + parLayer + "  where Id='" + EscapeSql(dt.Rows[k]["Id"].ToString()) + "'";
                CurrencyFunction.RunSql(sqlStr);
            }
        }
        #endregion
        /// <summary>
        /// 获得转为树表数据时站位的空格数
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int TabSpace(ref DataTable dt) {
            // Indents each row's display text by its Sort_Order depth so the table reads as a
            // tree, and returns the widest measured length. Rows are edited in place and then
            // accepted. The dt parameter hides the field of the same name.
            int levelLength =0;
            int maxLength = 0;//初始时的空格数
            int maxDepth = 0;//初始深度为0
            for (int i = 0; i < dt.Rows.Count; i++) {
                DataRow dw = dt.Rows[i];
                // The test amounts to "length differs from the previous one", so levelLength is
                // recomputed only when Sort_Order length changes. The root test looks at row 0's
                // Ctn_Code for every row. For a Sort_Order of length 6 on a non-root table,
                // levelLength = 3.
                if (dw["Sort_Order"].ToString().Length > maxDepth || dw["Sort_Order"].ToString().Length < maxDepth)
                {
                    maxDepth = dw["Sort_Order"].ToString().Length;
                    if(dt.Rows[0]["Ctn_Code"].ToString()=="100000")//如果数据主表是项目代码则根目录中的结点左边不需要加空格数
                        levelLength = maxDepth;
                    else
                        levelLength = maxDepth - 3;//除根节点外,无空格的结点占一个站位符
                }
                // Rows without a Town are indented on Ctn_Name; rows with a Town are indented on
                // Town. For example, "ABC" with levelLength 3 becomes "   ABC".
                if(string.IsNullOrEmpty(dw["Town"].ToString()))
                    dw["Ctn_Name"] = dw["Ctn_Name"].ToString().PadLeft(dw["Ctn_Name"].ToString().Length + levelLength, ' ');
                else
                    dw["Town"] = dw["Town"].ToString().PadLeft(dw["Town"].ToString().Length + levelLength, ' ');
                // Measures the text after it has been padded and adds levelLength again. "   ABC"
                // with levelLength 3 therefore counts as 9 toward maxLength.
                int strLength = 0;
                if(string.IsNullOrEmpty(dw["Town"].ToString()))
                    strLength = dw["Ctn_Name"].ToString().Length + levelLength;
                else
                    strLength = dw["Town"].ToString().Length + levelLength;
                if (maxLength < strLength)
                    maxLength = strLength;
                if (pgDelegate != null) {
                    // Divides by the row count, so the last row reports just under 100.
                    float vl = Convert.ToSingle(i) / Convert.ToSingle(dt.Rows.Count);
                    pgDelegate(Convert.ToInt32(vl * 100), 100, "正在处理行政区的层级组织数据，请稍候");
                }
            }
            // Marks the padding edits as unchanged, so the rows no longer carry a Modified state
            // for later update code.
            dt.AcceptChanges();
            return maxLength;
        }

        /// <summary>
        /// 取得文件字典表数据
        /// </summary>
        /// <returns></returns>
        public DataTable Get_sysFileDict(string proId)
        {
            // Reads the first row of the apply data table for the project, so at least one row
            // must exist. APPLYTYPEXZ and APPLYTYPEYS pick the file set: 1/1 → %0103%, 1/0 →
            // %0102%, 0/1 → %0101%. Any other pair, including values other than 0 and 1, falls to
            // %0104%. Each pattern matches the code anywhere inside file_no.
            DataTable sDt = CurrencyFunction.GetApplyDate(proId);
            string strXg = sDt.Rows[0]["APPLYTYPEXZ"].ToString();
            string strYs = sDt.Rows[0]["APPLYTYPEYS"].ToString();
            string strSql;
            strSql = "select * from sysFile_Dict ";
            if (strXg == "1" && strYs == "1")
                strSql += " where file_no like '%0103%'";
            else if (strXg == "1" && strYs == "0")
                strSql += " where file_no like '%0102%'";
            else if (strXg == "0" && strYs == "1")
                strSql += " where file_no like '%0101%'";
            else
                strSql += " where file_no like '%0104%'";
            strSql += "  order by file_no";
            dt = CurrencyFunction.GetCurrentDataSql(strSql);
            return dt;
        }
        /// <summary>
        /// 获取系统参数
        /// </summary>
        /// <param name="type">True  获取单位部份的参数，否则为系统参数</param>
        /// <returns></returns>
        public DataTable Get_sysParameters(bool type)
        {
            // The bool is concatenated as True or False into the SQL. Rows come back ordered by
            // sxh.
            string strSql = "select * from sysParameters where IsVisible=" + type + " order by sxh ";
            dt = CurrencyFunction.GetCurrentDataSql(strSql);
            return dt;
        }
        /// <summary>
        /// Inserts the key if no row has it; otherwise it updates the value of every row with that
        /// key. The existence check and the write are two separate statements.
        /// </summary>
        public void UpdateSysParameters(string value, string key)
        {
            string strSql = "";
            if (CurrencyFunction.GetCurrentDataSql("SELECT * FROM sysParameters WHERE [Key]='" + EscapeSql(key) + "'").Rows.Count == 0)
            {
                strSql = "INSERT INTO sysParameters([Key],[Value]) VALUES('" + EscapeSql(key) + "','" + EscapeSql(value) + "')";
            }
            else
            {
                strSql = "update sysParameters set [Value]='" + EscapeSql(value) + "' where [Key] = '" + EscapeSql(key) + "'";
            }
            CurrencyFunction.RunSql(strSql);
        }
        /// <summary>
        /// 根据地区代码取得其上两级的地区代码
        /// </summary>
        /// <param name="ctnCode"></param>
        /// <returns></returns>
        public string GetCtnCode(int ctnCode)
        {
            // Returns the parent and grandparent codes as a quoted pair, for example "'P','G'" for
            // a code whose parent is P and whose grandparent is G. The result is "" when the code
            // has no row. The parent code must parse as an int and must itself have a row, since
            // Rows[0] is read without a count check.
            string strResult = "";
            string strSql;
            DataTable xDt = new DataTable();
            strSql = "select Parent_Code from sysCanton_Code where Ctn_Code=" + ctnCode;
            xDt = CurrencyFunction.GetCurrentDataSql(strSql);
            if (xDt.Rows.Count > 0)
            {
                strResult = xDt.Rows[0]["Parent_Code"].ToString();
                strSql = "select Parent_Code from sysCanton_Code where Ctn_Code=" + int.Parse(strResult);
                xDt = CurrencyFunction.GetCurrentDataSql(strSql);
                strResult = "'" + strResult + "','" + xDt.Rows[0]["Parent_Code"].ToString() + "'";
            }

            return strResult;
        }
        #region GetSysParams取得对应参数表的参数配置
        /// <summary>
        /// 根据传入的参数名查询获得参数值
        /// </summary>
        /// <param name="parName">参数名称</param>
        /// <returns></returns>
        public static string GetSysParams(string parName)
        {
            string stRet = "";
            // The array has 9 slots filled by SysParams.GetConnection. The loop stops at the first
            // null slot, returns the value of the first name that matches, and returns "" when
            // none does.
            string[][] sysParams = new string[9][];
            SysParams.GetConnection(ref sysParams);//获取系统参数表中的数据
            for (int i = 0; i < sysParams.Length && sysParams[i] != null; i++)
            {
                if (parName == sysParams[i][0].ToString())
                {
                    stRet = sysParams[i][1].ToString();

                    //判断如果FTP地址是Localhost，则将该地址修改为本机的IP地址
                    if ((parName == "FTP服务器地址" || parName == "远程更新FTP地址") && stRet.ToLower() == "localhost")
                    {
                        IPHostEntry ip = System.Net.Dns.Resolve(System.Environment.MachineName);
                        if (ip.AddressList.Length > 0)
                            stRet = ip.AddressList[0].ToString();
                    }
                    break;
                }
            }
            return stRet;
        }
        #endregion
        /// <summary>
        /// 删除文件夹和文件夹里的内容
        /// </summary>
        public static void DelFolder(string proId)
        {
            // The path is formed by plain concatenation of SysParams.strFileFolder, the project id
            // and a backslash. Passing true removes the folder with all its contents.
            if (System.IO.Directory.Exists(SysParams.strFileFolder + proId + "\\"))
            {
                System.IO.Directory.Delete(SysParams.strFileFolder + proId + "\\",true);
            }
        }
        /// <summary>
        /// Deletes from disk each file listed in BL_File_List for this project data id. The folder
        /// name is the first 36 characters of Id, so a shorter Id throws once any row exists. The
        /// list rows themselves stay in the database.
        /// </summary>
        public static void DelFile(string Id)
        {
            string strSql = "select * from BL_File_List where Proj_Data_Id='"+EscapeSql(Id)+"'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(strSql);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string strFolderName = Id.Substring(0, 36);
                    string strName = dt.Rows[i]["Current_File_Name"].ToString();
                    if (File.Exists(SysParams.strFileFolder + strFolderName + "\\" + strName)) 
                        File.Delete(SysParams.strFileFolder + strFolderName + "\\" + strName);
                }
            }
        }
        /// <summary>
        /// 检查导入的行政区是否在现行的权限中
        /// </summary>
        /// <param name="importCtnCode">导入的行政区</param>
        /// <param name="currenyCtnCode">现行行政区代码</param>
        /// <returns>1 相同  2 导入的是下级  3 导入的是上级  4 不在权限范围</returns>
        public static int CheckImportCtnCode(string importCtnCode, string currenyCtnCode)
        {
            // Returns 1 when the codes are identical, and does so without touching the database.
            // Otherwise it compares Site prefixes: if the current code is among the rows under the
            // import Site, it returns 3; if the import code is among the rows under the current
            // Site, it returns 2; if neither, it returns 4. Both codes must parse as int.
            int strResult = 0;
            string strSql = "";
            DataTable xDt = new DataTable();

            string strImportSite = "";
            string strCurrenySite = "";
            if (importCtnCode == currenyCtnCode)
            {
                strResult = 1;
            }
            else
            {
                strSql = "select Site from sysCanton_Code where Ctn_Code=" + int.Parse(importCtnCode);
                xDt = CurrencyFunction.GetCurrentDataSql(strSql);
                if (xDt.Rows.Count > 0)
                {
                    strImportSite = xDt.Rows[0]["Site"].ToString();
                }
                strSql = "select Site from sysCanton_Code where Ctn_Code=" + int.Parse(currenyCtnCode);
                xDt = CurrencyFunction.GetCurrentDataSql(strSql);
                if (xDt.Rows.Count > 0)
                {
                    strCurrenySite = xDt.Rows[0]["Site"].ToString();
                }
                // A code with no sysCanton_Code row leaves its Site empty, and LIKE '%' then
                // matches every region. For example, an unknown import code finds the current code
                // among all rows and yields 3.
                strSql = "select * from sysCanton_Code where Site like '" + EscapeSql(strImportSite) + "%'";
                xDt = CurrencyFunction.GetCurrentDataSql(strSql);
                if (Function.DtExistStr(xDt, "Ctn_Code", currenyCtnCode))
                {
                    strResult = 3; //Parent=true "导入的是现行行政区上级的数据"
                }
                else
                {
                    strSql = "select * from sysCanton_Code where Site like '" + EscapeSql(strCurrenySite) + "%'";
                    xDt = CurrencyFunction.GetCurrentDataSql(strSql);
                    if (Function.DtExistStr(xDt, "Ctn_Code", importCtnCode))
                    {
                        strResult = 2; // Child=true "导入的是现行行政区下的数据"
                    }
                    else
                    {
                        strResult = 4; // False "导入的是现行行政区不是下级数据"
                    }
                }
            }
            return strResult;
        }

        /// <summary>
        /// Returns the File_Name of the first sysFile_Dict row with this File_No, or "" when none
        /// exists.
        /// </summary>
        public static string GetFileDictName(string fileDictNo)
        {
            string strResult = "";
            string strSql = "select File_Name from sysFile_Dict where File_No='"+EscapeSql(fileDictNo)+"'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(strSql);
            if (dt.Rows.Count > 0)
            {
                strResult = dt.Rows[0]["File_Name"].ToString();
            }
            return strResult;
        }
    }

    /// <summary>
    /// Wraps a single FolderBrowserDialog. Because the same instance is reused across DisplayDialog
    /// calls, Path keeps the last selection.
    /// </summary>
    public class FolderDialog : FolderNameEditor
    {
        FolderBrowserDialog fDialog = new FolderBrowserDialog();
           
        public FolderDialog() { }
        public DialogResult DisplayDialog()
        {
            // Opens the picker with the default Chinese prompt text.
            return this.DisplayDialog("请选择存放MDB文件的路径");
        }

        public DialogResult DisplayDialog(string description)
        {
            fDialog.Description=description;
            // Blocks until the user closes the dialog. Path is readable whatever result comes
            // back, so callers check the DialogResult before trusting Path.
            return fDialog.ShowDialog();
        }

        public string   Path
        {
            get
            {
                return this.fDialog.SelectedPath;
            }
        }

        /// <summary>
        /// The finalizer disposes the dialog when the wrapper is collected; there is no Dispose
        /// method on the wrapper.
        /// </summary>
        ~FolderDialog()
        {
            fDialog.Dispose();
        }
    }

    #region 地区土地统计表统计表
    /// <summary>
    /// Builds and reads the land statistics tables: BL_Land_Class rows, their BL_LandTableSetting
    /// column settings and their BL_Land_Class_Detail rows. It can also copy a project's totals
    /// back into bl_proj_app.
    /// </summary>
    public class BL_Land_Class_TableClass {
        public static BL_Land_Class_TableClass Instance = new BL_Land_Class_TableClass();
        #region 进度条
        /// <summary>
        /// Backing delegate for Progress. GetTotalData calls it directly throughout its run.
        /// </summary>
        private event ProgressDelegate pgDelegate;
        public event ProgressDelegate Progress
        {
            add
            {
                pgDelegate = (ProgressDelegate)Delegate.Combine(pgDelegate, value);
            }
            remove
            {
                pgDelegate = (ProgressDelegate)Delegate.Remove(pgDelegate, value);
            }
        }
        #endregion

        #region 插入新数据
        /// <summary>
        /// 初始化今年土地统计表
        /// </summary>
        /// <param name="projectId">项目Id</param>
        /// <param name="proDataId">项目数据Id</param>
        /// <param name="districtCode">行政区代码</param>
        /// <returns>该行政区的Id</returns>
        public string InsertData(string projectId, string proDataId, string districtCode)
        {
            int tableRowsCount = CurrencyFunction.GetTableRowsCount("BL_Land_Class");
            // The new Id is the project id, the district code and the table's row count plus one,
            // joined by dashes. For example, with project P, district 440000 and 7 existing rows,
            // the Id is P-440000-8.
            string id = projectId + "-" + districtCode + "-" + (tableRowsCount + 1).ToString();

            string strSql = "insert into BL_Land_Class (Id,Ctn_Code,Proj_Data_Id)  values ('" + SysTableClass.EscapeSql(id) + "','" + SysTableClass.EscapeSql(districtCode) + "','" + SysTableClass.EscapeSql(proDataId) + "')";
            CurrencyFunction.RunSql(strSql);
            return id;
        }
        #endregion

        #region 得到统计表信息
        /// <summary>
        /// 获取土地统计表结果集
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public DataTable GetLandClassDetail(string nodeId, out int maxLength)
        {
            // Returns all detail rows for one BL_Land_Class node, ordered by region code then
            // Sort_Order. The rows are indented by TabSpace, and the widest text length is
            // returned through maxLength.
            string strSql = "SELECT * FROM BL_Land_Class_Detail WHERE FId='" + SysTableClass.EscapeSql(nodeId) + "' ORDER BY Ctn_Code,Sort_Order";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(strSql);//该区县下的所有土地统计表 行政区是所有地类统计表换转之后得到的数值
            dt.TableName = "BL_Land_Class_Detail";
            // A fresh SysTableClass with no Progress handlers, so TabSpace reports nothing here.
            SysTableClass stClass = new SysTableClass();
            maxLength = stClass.TabSpace(ref dt);  //所有的行政区都退格形成树表结构
            return dt;
        }
        #endregion

        #region 删除统计表
        /// <summary>
        /// Removes the detail rows of one node, leaving its BL_LandTableSetting rows in place.
        /// </summary>
        public void DeleteDetail(string nodeId)
        {
            string strSql = "delete from bl_land_class_detail where fid='" + SysTableClass.EscapeSql(nodeId) + "'";
            CurrencyFunction.RunSql(strSql);
        }

        public DataTable GetSettings(string fid)
        {
            // Ordering by SITE places each parent before its descendants, because a prefix sorts
            // ahead of the longer codes that extend it.
            string strSql = "SELECT * FROM  BL_LandTableSetting Where Lid='" + SysTableClass.EscapeSql(fid) + "' ORDER BY SITE";
            return CurrencyFunction.GetCurrentDataSql(strSql);
        }

        /// <summary>
        /// Inserts settings for sysLandType ids 1, 5, 6, 2, 3, 4, 89 and 92, in that order. It then
        /// computes their IsChild, Columns and [Rows] layout with CaluLandTable. The layout step
        /// must come last because it reads the rows just inserted.
        /// </summary>
        public void InsertDefaultData(string fid, string projectId, string districtCode)
        {
            InsertLandSetting("1", projectId, districtCode, fid);
            InsertLandSetting("5", projectId, districtCode, fid);
            InsertLandSetting("6", projectId, districtCode, fid);
            InsertLandSetting("2", projectId, districtCode, fid);
            InsertLandSetting("3", projectId, districtCode, fid);
            InsertLandSetting("4", projectId, districtCode, fid);
            InsertLandSetting("89",projectId,districtCode, fid);
            InsertLandSetting("92",projectId,districtCode, fid);
            SysTableClass stc = new SysTableClass();
            stc.CaluLandTable(fid);
        }

        public void InsertLandSetting(string id, string projId, string districtCode, string fid)
        {
            // id is placed unquoted as a number. If sysLandType has no such row, nothing is
            // inserted.
            string strSql = "SELECT * FROM sysLandType WHERE id=" + id;
            DataTable dt = CurrencyFunction.GetCurrentDataSql(strSql);
            if (dt.Rows.Count > 0)
            {
                DataRow dw = dt.Rows[0];
                int tableRowsCount = CurrencyFunction.GetTableRowsCount("BL_LandTableSetting");
                // Uses the same count-plus-one Id scheme as InsertData, applied to
                // BL_LandTableSetting.
                string Id = projId + "-" + districtCode + "-" + (tableRowsCount + 1).ToString();
                string FieldName = "F" + dw["Id"].ToString();
                string ShowName = dw["Name"].ToString();
                // A row named 合计 takes its parent's field name, F plus ParentId, so the total
                // shares the parent's field rather than getting its own.
                if (dw["NAME"].ToString() == "合计")
                {
                    FieldName = "F" + dw["ParentId"].ToString();
                }
                // Copies the type's id, ParentId, Layer, name and site into the setting, with
                // Visible set to True and Lid set to fid.
                strSql = "INSERT INTO BL_LandTableSetting(Id,Lid,FieldName,ChildId,ParentId,Layer,ShowName,Visible,Site) " +
                     "Values('" + SysTableClass.EscapeSql(Id) + "','" + SysTableClass.EscapeSql(fid) + "','" + SysTableClass.EscapeSql(FieldName) + "'," + dw["id"].ToString() + "," + dw["ParentId"].ToString() + "," + dw["Layer"].ToString() + ",'" + SysTableClass.EscapeSql(ShowName) + "',True,'" + SysTableClass.EscapeSql(dw["site"].ToString()) + "')";
                CurrencyFunction.RunSql(strSql);
            }
        }
        #endregion

        #region 生成地类统计表
        /// <summary>
        /// 获取土地统计表的统计结果
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="fid"></param>
        /// <param name="ColumnsData">地类表</param>
        /// <returns></returns>
        public DataTable GetTotalData(string nodeId, string fid, string districtCode, ref int maxLength, out DataTable ColumnsData)
        {
            // Rebuilds the statistics for one fid. It re-creates the settings from every ChildId
            // used in the project, lays them out, sums the project's detail rows per region and
            // inserts them under fid. It then returns the fid's rows indented, with the settings
            // in ColumnsData. Progress runs 0–40 for settings and 40–100 for the summary rows.
            pgDelegate(0, 100, "正在整理数据，请稍候");
            DataTable dt = null;
            string projId = CurrencyFunction.GetProjectId(nodeId);
            // Setting Ids begin with the project id, so this collects the distinct ChildIds of
            // every table in the project. It runs before the deletes below, so this fid's old
            // ChildIds are included.
            string strSql = "SELECT Distinct ChildId FROM  BL_LandTableSetting Where id like '" + SysTableClass.EscapeSql(projId) + "%' ";
            ColumnsData = CurrencyFunction.GetCurrentDataSql(strSql); //取得所有区以上的地类表

            //清除上一次统计的结果
            strSql = "DELETE FROM BL_LandTableSetting WHERE lid='" + SysTableClass.EscapeSql(fid) + "'";
            CurrencyFunction.RunSql(strSql);

            strSql = "DELETE FROM BL_Land_Class_Detail WHERE Fid='" + SysTableClass.EscapeSql(fid) + "'";
            CurrencyFunction.RunSql(strSql);

            int i = 0;
            float v;

            for (; i < ColumnsData.Rows.Count; i++)
            {
                v = Convert.ToSingle(i) / Convert.ToSingle(ColumnsData.Rows.Count);
                pgDelegate(Convert.ToInt32(v * 40), 40, "正在整理数据，请稍候");
                InsertLandSetting(ColumnsData.Rows[i]["ChildId"].ToString(), projId, districtCode, fid);
            }

            SysTableClass stc = new SysTableClass();
            // Attaches an empty handler, which discards the progress reported by CaluLandTable and
            // TabSpace.
            stc.Progress += new ProgressDelegate(stc_Progress);
            if (ColumnsData.Rows.Count > 0)
            {
                stc.CaluLandTable(fid);//对统计表设置进行处理
                strSql = "SELECT * FROM  BL_LandTableSetting Where Lid='" + SysTableClass.EscapeSql(fid) + "' ORDER BY SITE";
                ColumnsData = CurrencyFunction.GetCurrentDataSql(strSql);//为所有地类
                // WHERE 1=2 returns no rows, only the detail table's columns, which GetSumFields
                // uses to build the summed field list.
                strSql = "SELECT * FROM BL_Land_Class_Detail WHERE 1=2 ";
                dt = CurrencyFunction.GetCurrentDataSql(strSql);
                //字段列表
                strSql = "SELECT Fid,Ctn_Code,Ctn_Name,Town,Sort_Order," + CurrencyFunction.GetSumFields(dt) + " FROM BL_Land_Class_Detail WHERE id like '" + SysTableClass.EscapeSql(projId) + "%' Group by Fid,Ctn_Code,Ctn_Name,Town,Sort_Order ORDER BY Sort_Order";//各行政区所有地类统计表相加取和
                dt = CurrencyFunction.GetCurrentDataSql(strSql);//循环完成后得到结果
                dt.TableName = "BL_Land_Class_Detail";
                string[] stFileName = { "Ctn_Code", "Ctn_Name", "Town", "Sort_Order" };
                // SelectDistinct keeps only the first row of each Ctn_Code, Ctn_Name, Town,
                // Sort_Order combination, so one row per region remains after this step.
                dt = SelectDistinct(dt, stFileName);//备明细的城镇分开相加（不同的相加）
                // Adds an id column so each summary row can receive its new Id before the insert
                // statement is built.
                dt.Columns.Add(new DataColumn("id"));
                CurrencyFunction cF = new CurrencyFunction();
                for (i = 0; i < dt.Rows.Count; i++)
                {
                    v = Convert.ToSingle(i) / Convert.ToSingle(dt.Rows.Count);
                    // Maps the summary loop onto 40–100 of the overall progress.
                    pgDelegate(Convert.ToInt32(v * 60) + 40, 100, "正在将整理后的数据汇总，请稍候");
                    cF.CaleCtnAll(ref dt, dt.Rows[i]["Sort_Order"].ToString());//抽取该行政区的所有地类统计表
                    int tableRowsCount = CurrencyFunction.GetTableRowsCount("BL_Land_Class_Detail");
                    // Uses the same count-plus-one Id scheme as the other inserts. The count is
                    // re-read for every row, so each inserted row raises it by one.
                    string id = projId + "-" + districtCode + "-" + (tableRowsCount + 1).ToString();
                    dt.Rows[i]["Id"] = id;
                    dt.Rows[i]["fid"] = fid;
                    strSql = DataFun.GetInsertSql(dt, dt.Rows[i]);
                    CurrencyFunction.RunSql(strSql);
                }
            }
            else
            {
                // With no settings, WHERE 1=2 returns the settings schema with no rows, and
                // ColumnsData is that empty table.
                strSql = "SELECT * FROM  BL_LandTableSetting Where 1=2 ORDER BY SITE";
                ColumnsData = CurrencyFunction.GetCurrentDataSql(strSql);
            }

            // Reloads only this fid's detail rows, which are the ones just inserted, ordered by
            // Sort_Order, before indenting them.
            strSql = "SELECT * FROM BL_Land_Class_Detail  WHERE fid='" + SysTableClass.EscapeSql(fid) + "' ORDER BY Sort_Order";
            dt = CurrencyFunction.GetCurrentDataSql(strSql);
            dt.TableName = "BL_Land_Class_Detail";
            maxLength = stc.TabSpace(ref dt); //所有的行政区都退格形成树表结构
            pgDelegate(100, 100, "完成");
            return dt;
        }

        /// <summary>
        /// Handler attached in GetTotalData; it intentionally does nothing.
        /// </summary>
        private void stc_Progress(int value, int max, string title)
        {
        }

  
        /// <summary>
        /// Returns a new table with the same schema, holding one row per distinct combination of
        /// FieldNames. Rows are sorted on those fields, and only a row that differs from the last
        /// kept one is copied. Sorting makes equal rows adjacent, so the first row of each group is
        /// kept.
        /// </summary>
        static internal DataTable SelectDistinct(DataTable SourceTable, string[] FieldNames)
        {
            object[] lastValues;
            DataTable newTable;
            DataRow[] orderedRows;

            // Starts with all nulls, which fieldValuesAreEqual treats as not equal, so the first
            // sorted row is always kept.
            lastValues = new object[FieldNames.Length];
            newTable = SourceTable.Clone();
            // An empty filter selects every row, and the joined field names give the sort order,
            // for example "Ctn_Code, Ctn_Name, Town, Sort_Order".
            orderedRows = SourceTable.Select("", string.Join(", ", FieldNames));

            foreach (DataRow row in orderedRows)
            {
                if (!fieldValuesAreEqual(lastValues, row, FieldNames))
                {
                    newTable.Rows.Add(createRowClone(row, newTable.NewRow()));

                    setLastValues(lastValues, row, FieldNames);
                }
            }
            return newTable;
        }
        /// <summary>
        ///   判定是否相等 true 相等
        /// </summary>
        /// <param name="lastValues"></param>
        /// <param name="currentRow"></param>
        /// <param name="fieldNames"></param>
        /// <returns></returns>
        static private bool fieldValuesAreEqual(object[] lastValues, DataRow currentRow, string[] fieldNames)
        {
            // Any null slot or mismatching value makes the rows differ. Values are compared with
            // object.Equals, so two DBNull values count as equal.
            bool areEqual = true;

            for (int i = 0; i < fieldNames.Length; i++)
            {
                if (lastValues[i] == null || !lastValues[i].Equals(currentRow[fieldNames[i]]))
                {
                    areEqual = false;
                    break;
                }
            }
            return areEqual;
        }

        static private DataRow createRowClone(DataRow sourceRow, DataRow newRow)
        {
            // Copies all column values positionally, which relies on newRow coming from a clone of
            // the source table.
            newRow.ItemArray = sourceRow.ItemArray;
            return newRow;
        }

        static private void setLastValues(object[] lastValues,
            DataRow sourceRow, string[] fieldNames)
        {
            // Records the key values of the row just kept, for comparison with the following
            // sorted rows.
            for (int i = 0; i < fieldNames.Length; i++)
                lastValues[i] = sourceRow[fieldNames[i]];
        }
        #endregion

        #region 由新数据退回去更新项目业务数据表
        /// <summary>
        /// 将汇总表的项目总用地数额更新到业务数据表中
        /// </summary>
        /// <param name="projectId"></param>
        public void TotalLandDataToAppData(string projectId)
        {
            // For each bl_proj_app row of the project, follows bl_proj_connect to bl_proj_data
            // rows with style 221, then to their BL_Land_Class rows, and reads those rows' details
            // ordered by sort_order.
            DataTable dt=CurrencyFunction.GetCurrentDataSql("select id from bl_proj_app where proj_id='"+SysTableClass.EscapeSql(projectId)+"'");
            for(int i=0;i<dt.Rows.Count;i++){
                string strSql="select * from bl_land_class_detail where fid in (select id from bl_land_class where proj_data_id in (select id from bl_proj_data where parentid in (select tableid from bl_proj_connect where appid='"+SysTableClass.EscapeSql(dt.Rows[i]["id"].ToString())+"') and style=221)) order by sort_order";
                DataTable dt1=CurrencyFunction.GetCurrentDataSql(strSql);
                // Only the first detail row by sort_order is used. Its f1, f2, f6, f89, f3, f92
                // and f4 values go into landsize, farm, basefarm, base_farm, build_land, fill_sea
                // and untapped. double.Parse throws if any of these fields is empty. Apps with no
                // detail rows are left unchanged.
                if(dt1.Rows.Count>0){
                    //更新相关的业务数据
                    CurrencyFunction.RunSql(
                        "Update bl_proj_app set "+
                        "landsize="+CurrencyFunction.SqlNumber(double.Parse(dt1.Rows[0]["f1"].ToString()))+","+
                        "farm="+CurrencyFunction.SqlNumber(double.Parse(dt1.Rows[0]["f2"].ToString()))+","+
                        "basefarm="+CurrencyFunction.SqlNumber(double.Parse(dt1.Rows[0]["f6"].ToString()))+","+
                        "base_farm="+CurrencyFunction.SqlNumber(double.Parse(dt1.Rows[0]["f89"].ToString()))+","+
                        "build_land="+CurrencyFunction.SqlNumber(double.Parse(dt1.Rows[0]["f3"].ToString()))+","+
                        "fill_sea="+CurrencyFunction.SqlNumber(double.Parse(dt1.Rows[0]["f92"].ToString()))+","+
                        "untapped="+CurrencyFunction.SqlNumber(double.Parse(dt1.Rows[0]["f4"].ToString())) + " where id='"+SysTableClass.EscapeSql(dt.Rows[i]["id"].ToString())+"'");
                }
            }
        }
        #endregion
    }
    #endregion
}
