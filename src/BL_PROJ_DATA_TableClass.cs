/*
 * Maintains a tree of project nodes in BL_PROJ_DATA, where each row points to its parent through
 * ParentId and its Style code decides which detail tables belong to it. Every method builds SQL
 * text with single-quote-escaped literals and passes it to CurrencyFunction, which either returns
 * a DataTable or runs the statement. Several getters also store their result in the shared dt
 * field. Deletion comes in four forms: DeleteForeach walks a subtree recursively, DeleteAll and
 * DeleteKCDJ delete sets of rows by style, and DeleteAllData clears every table listed by CreateDt
 * by key prefix. Throughout, dependent rows are deleted before the rows that their subqueries
 * read.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BuildLandBusiness
{
    public class BL_PROJ_DATA_TableClass
    {
        /// <summary>
        /// Holds the table from the most recent query made by the getters that assign it, and each
        /// such call overwrites it. Some query methods, such as the district lookup and the connect
        /// queries, use local tables and leave this field as it was.
        /// </summary>
        private DataTable dt;

        /// <summary>
        /// Doubles every single quote so that the value can sit inside a quoted literal, for
        /// example O'Brien becomes O''Brien. A null input stays null, and C# concatenation turns
        /// null into nothing, so a null argument ends up as an empty literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 取[BL_PROJ_DATA]表的所有记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetData()
        {
            // Stores the whole-table result in dt before returning it, so a caller may receive the
            // same table object that dt now refers to.
            this.dt = CurrencyFunction.GetCurrentData("BL_PROJ_DATA");
            return this.dt;
        }
        /// <summary>
        /// 取[BL_PROJ_DATA]表的所有记录(通过项目编号)
        /// </summary>
        /// <returns></returns>
        public DataTable GetData(string projId)
        {
            string selString;
            // The ORDER BY takes Id from its 45th character to the end and converts that text to
            // an integer, so the sort is numeric rather than textual: a suffix of 9 sorts before
            // 10. Rows with equal numbers are then ordered by Style.
            selString = "select * from BL_PROJ_DATA where Proj_Id='" + EscapeSql(projId) + "' Order By cInt(mid(Id,45, Len(Id)-44)),Style";
            this.dt = CurrencyFunction.GetCurrentDataSql(selString);
            return this.dt;
        }
        /// <summary>
        /// 取[BL_PROJ_DATA]表的记录数(通过不同类型、父节点ID)
        /// </summary>
        /// <returns></returns>
        public DataTable GetData(int style, string parentId)
        {
            string selString;
            // Style is an int and is appended without quotes. The result is always a single row
            // with one colCount column, not the matching records themselves.
            selString = "select count(*) as colCount from BL_PROJ_DATA where Style=" + style + " and ParentId='" + EscapeSql(parentId) + "'";
            this.dt = CurrencyFunction.GetCurrentDataSql(selString);
            return this.dt;
        }
        /// <summary>
        /// 取[BL_PROJ_DATA]表的所有记录(通过不同类型、父节点ID)
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataAll(int style, string parentId)
        {
            string selString;
            // Same filter as the count overload above, but returns the full rows, so callers can
            // choose between counting children and loading them.
            selString = "select * from BL_PROJ_DATA where Style=" + style + " and ParentId='" + EscapeSql(parentId) + "'";
            this.dt = CurrencyFunction.GetCurrentDataSql(selString);
            return this.dt;
        }
        /// <summary>
        /// 取[BL_PROJ_DATA]表的所有记录(通过行政编码、类型)
        /// </summary>
        /// <returns></returns>
        public DataTable GetData(string projectId, string ctnCode, int style)
        {
            // Unlike the other getters, this one keeps its result local and does not touch dt.
            // ExistCtnData relies on it.
            string selString = "select * from BL_PROJ_DATA where [Proj_Id]= '" + EscapeSql(projectId) + "' AND [Style]=" + style;
            // A null or empty ctnCode drops the district filter, so every node of this style in
            // the project matches.
            if (!string.IsNullOrEmpty(ctnCode)) selString += " AND [DistrictCode]='" + EscapeSql(ctnCode) + "'";
            DataTable selDt = CurrencyFunction.GetCurrentDataSql(selString);
            return selDt;
        }
        /// <summary>
        /// 删除[BL_PROJ_DATA]表某一条记录
        /// </summary>
        /// <param name="Id"></param>
        public void DelData(string Id)
        {
            string delString;
            delString = "delete from BL_PROJ_DATA where Id='" + EscapeSql(Id) + "'";
            CurrencyFunction.RunSql(delString);
        }

        /// <summary>
        /// 删除[BL_PROJ_DATA]表某一项目的所有记录
        /// </summary>
        /// <param name="projId"></param>
        public void DeleteAllData(string projId)
        {
            // Deletes a whole project by looping over the fixed table list from CreateDt and
            // removing every row whose key starts with projId. The rows are processed in the order
            // CreateDt adds them.
            DataTable tableDt = this.CreateDt();
            BL_PROJ_BUILD_TableClass buildData = new BL_PROJ_BUILD_TableClass();
            for (int i = 0; i < tableDt.Rows.Count; i++)
            {
                string delString = "";
                // BL_PROJ_BUILD stores its key in a GUId column, while every other listed table
                // uses Id, so the LIKE filter targets a different column here.
                if (tableDt.Rows[i]["tableName"].ToString() == "BL_PROJ_BUILD")
                {
                    delString = "delete from " + tableDt.Rows[i]["tableName"].ToString() + " where GUId Like '" + EscapeSql(projId) + "%'";
                }
                else
                {
                    delString = "delete from " + tableDt.Rows[i]["tableName"].ToString() + " where Id Like '" + EscapeSql(projId) + "%'";
                }
                CurrencyFunction.RunSql(delString);
            }

            // Removes the project's folder through SysTableClass only after all the database
            // deletes have run.
            SysTableClass.DelFolder(projId);
        }
        /// <summary>
        /// Builds a one-column DataTable named tableName with 28 rows, one per table that
        /// DeleteAllData clears. The rows are added in the order listed, so that order is also the
        /// deletion order.
        /// </summary>
        public DataTable CreateDt()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("tableName");

            DataRow dr = dt.NewRow();
            dr["tableName"] = "BL_File_List";
            DataRow dr2 = dt.NewRow();
            dr2["tableName"] = "BL_Land";
            DataRow dr3 = dt.NewRow();
            dr3["tableName"] = "BL_Land_Class";
            DataRow dr4 = dt.NewRow();
            dr4["tableName"] = "BL_Land_Class_Detail";
            DataRow dr5 = dt.NewRow();
            dr5["tableName"] = "BL_Land_Detail";
            DataRow dr6 = dt.NewRow();
            dr6["tableName"] = "BL_LandParamter";
            DataRow dr7 = dt.NewRow();
            dr7["tableName"] = "BL_LandTableSetting";
            DataRow dr8 = dt.NewRow();
            dr8["tableName"] = "BL_PLOT";
            DataRow dr9 = dt.NewRow();
            dr9["tableName"] = "BL_Plot_Detail";
            DataRow dr10 = dt.NewRow();
            dr10["tableName"] = "BL_PlotParamter";
            DataRow dr11 = dt.NewRow();
            dr11["tableName"] = "BL_PROJ_APP";
            DataRow dr12 = dt.NewRow();
            dr12["tableName"] = "BL_PROJ_BUILD";
            DataRow dr13 = dt.NewRow();
            dr13["tableName"] = "BL_PROJ_DATA";
            DataRow dr14 = dt.NewRow();
            dr14["tableName"] = "BL_PROJ_Connect";
            DataRow dr15 = dt.NewRow();
            dr15["tableName"] = "BLBH_PLOT";
            DataRow dr16 = dt.NewRow();
            dr16["tableName"] = "BLBH_Plot_Detail";
            DataRow dr17 = dt.NewRow();
            dr17["tableName"] = "BLBH_Land";
            DataRow dr18 = dt.NewRow();
            dr18["tableName"] = "BLBH_Land_Detail";
            DataRow dr19 = dt.NewRow();
            dr19["tableName"] = "BLBH_LandParamter";
            DataRow dr20 = dt.NewRow();
            dr20["tableName"] = "BL_PROJ_GNFQ";
            DataRow dr21 = dt.NewRow();
            dr21["tableName"] = "BLXZ_Land";
            DataRow dr22 = dt.NewRow();
            dr22["tableName"] = "BLXZ_Land_Detail";
            DataRow dr23 = dt.NewRow();
            dr23["tableName"] = "BLXZ_LandParamter";
            DataRow dr24 = dt.NewRow();
            dr24["tableName"] = "BL_PROJ_CTNAREA";
            DataRow dr25 = dt.NewRow();
            dr25["tableName"] = "BL_PROJ_GTDCXZ";
            DataRow dr26 = dt.NewRow();
            dr26["tableName"] = "BL_Plot_Class";
            DataRow dr27 = dt.NewRow();
            dr27["tableName"] = "BL_Plot_Class_Detail";
            DataRow dr28 = dt.NewRow();
            dr28["tableName"] = "BL_PlotTableSetting";

            dt.Rows.Add(dr);
            dt.Rows.Add(dr2);
            dt.Rows.Add(dr3);
            dt.Rows.Add(dr4);
            dt.Rows.Add(dr5);
            dt.Rows.Add(dr6);
            dt.Rows.Add(dr7);
            dt.Rows.Add(dr8);
            dt.Rows.Add(dr9);
            dt.Rows.Add(dr10);
            dt.Rows.Add(dr11);
            dt.Rows.Add(dr12);
            dt.Rows.Add(dr13);
            dt.Rows.Add(dr14);
            dt.Rows.Add(dr15);
            dt.Rows.Add(dr16);
            dt.Rows.Add(dr17);
            dt.Rows.Add(dr18);
            dt.Rows.Add(dr19);
            dt.Rows.Add(dr20);
            dt.Rows.Add(dr21);
            dt.Rows.Add(dr22);
            dt.Rows.Add(dr23);
            dt.Rows.Add(dr24);
            dt.Rows.Add(dr25);
            dt.Rows.Add(dr26);
            dt.Rows.Add(dr27);
            dt.Rows.Add(dr28);

            return dt;
        }
        /// <summary>
        /// 删除[BL_PROJ_DATA]表某一节点的所有记录(循环删除)
        /// </summary>
        /// <param name="Id"></param>
        public void DeleteForeach(string Id, int style)
        {
            string delString;
            // Deletes the node's own row first. Its children are still found at the end because
            // that query matches on their ParentId value, not on the parent's row.
            delString = "delete from BL_PROJ_DATA where Id='" + EscapeSql(Id) + "'";
            CurrencyFunction.RunSql(delString);
            DataTable newDt;
            DataTable dt;
            switch (style)
            {
                // Application-style nodes: child rows in GNFQ, CTNAREA and GTDCXZ are found
                // through BL_PROJ_APP rows tied to this node, so those three deletes must run
                // while the APP rows still exist.
                case 11:
                case 111:
                case 121:
                case 124:
                    delString = "delete from BL_PROJ_GNFQ where pid in(select id from BL_PROJ_APP where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_PROJ_CTNAREA where pid in(select id from BL_PROJ_APP where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_PROJ_GTDCXZ where pid in(select id from BL_PROJ_APP where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    // The link lookup runs before the BL_PROJ_APP delete below, for the same
                    // reason.
                    if (style == 121)
                    {
                        // Reads the link kind and its table id from BL_PROJ_Connect through the
                        // node's application. Only the first returned row decides which class
                        // tables get cleared.
                        delString = "select Style,TableID from BL_PROJ_Connect where AppId=(select Id from BL_PROJ_APP where Proj_Data_Id='" + EscapeSql(Id) + "')";
                        newDt = CurrencyFunction.GetCurrentDataSql(delString);
                        if (newDt.Rows.Count > 0)
                        {
                            // Style is compared as text. A link style of 1 clears the land-class
                            // tables, and any other value clears the plot-class tables.
                            if (newDt.Rows[0]["Style"].ToString() == "1")
                            {
                                delString = "delete from BL_Land_Class_Detail where Fid='" + EscapeSql(newDt.Rows[0]["TableID"].ToString()) + "'";
                                CurrencyFunction.RunSql(delString);
                                delString = "delete from BL_LandTableSetting where Lid='" + EscapeSql(newDt.Rows[0]["TableID"].ToString()) + "'";
                                CurrencyFunction.RunSql(delString);
                                delString = "delete from BL_Land_Class where Id='" + EscapeSql(newDt.Rows[0]["TableID"].ToString()) + "'";
                                CurrencyFunction.RunSql(delString);
                            }
                            else
                            {
                                delString = "delete from BL_Plot_Class_Detail where Fid='" + EscapeSql(newDt.Rows[0]["TableID"].ToString()) + "'";
                                CurrencyFunction.RunSql(delString);
                                delString = "delete from BL_PlotTableSetting where Lid='" + EscapeSql(newDt.Rows[0]["TableID"].ToString()) + "'";
                                CurrencyFunction.RunSql(delString);
                                delString = "delete from BL_Plot_Class where Id='" + EscapeSql(newDt.Rows[0]["TableID"].ToString()) + "'";
                                CurrencyFunction.RunSql(delString);
                            }
                            // Every link of the application goes, whatever its style.
                            delString = "delete from BL_PROJ_Connect where AppId=(select Id from BL_PROJ_APP where Proj_Data_Id='" + EscapeSql(Id) + "')";
                            CurrencyFunction.RunSql(delString);
                        }

                    }
                    // Deleted last in this branch, because every statement above finds its rows
                    // through a subquery on BL_PROJ_APP.
                    delString = "delete from BL_PROJ_APP where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 221:

                    // Detail rows and setting rows are located through the BL_Land_Class row, so
                    // both deletes come before the class row is removed.
                    delString = "delete from BL_Land_Class_Detail where Fid=(select Id from BL_Land_Class where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_LandTableSetting where Lid=(select Id from BL_Land_Class where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_Land_Class where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 222:
                    // Same two-step pattern as the other land cases: BL_Land_Detail rows are found
                    // through their BL_Land parent, so the parent row is deleted second.
                    delString = "delete from BL_Land_Detail where Pid=(select Id from BL_Land where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_Land where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 321:

                    // Parameter nodes have no detail table, so a single delete clears their rows.
                    delString = "delete from BLBH_LandParamter where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 322:

                    delString = "delete from BLBH_Land_Detail where Pid=(select Id from BLBH_Land where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLBH_Land where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 2221:
                    delString = "delete from BL_LandParamter where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 2222:
                    delString = "delete from BL_Land_Detail where Pid=(select Id from BL_Land where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_Land where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 3221:

                    delString = "delete from BLBH_Land_Detail where Pid=(select Id from BLBH_Land where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLBH_Land where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 42:
                    // File nodes first remove their stored file through SysTableClass.DelFile,
                    // keyed by node Id, and then delete their BL_File_List rows.
                    SysTableClass.DelFile(Id);
                    delString = "delete from BL_File_List where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 2223:
                    SysTableClass.DelFile(Id);
                    delString = "delete from BL_File_List where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 3223:
                    SysTableClass.DelFile(Id);
                    delString = "delete from BL_File_List where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 521:
                    delString = "delete from BLXZ_LandParamter where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 522:
                    // Same detail-then-master order for the BLXZ land tables as for BL_Land and
                    // BLBH_Land.
                    delString = "delete from BLXZ_Land_Detail where Pid=(select Id from BLXZ_Land where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLXZ_Land where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 5221:
                    delString = "delete from BLXZ_Land_Detail where Pid=(select Id from BLXZ_Land where Proj_Data_Id='" + EscapeSql(Id) + "')";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLXZ_Land where Proj_Data_Id='" + EscapeSql(Id) + "'";
                    CurrencyFunction.RunSql(delString);
                    break;
            }
            // Any style not listed above only loses its own node row before the recursion. The
            // walk then goes one level down: each child is passed with its own Style, so its
            // dependent tables are cleared in turn. Recursion depth equals the depth of the
            // subtree.
            delString = "select * from BL_PROJ_DATA where ParentId='" + EscapeSql(Id) + "'";
            dt = CurrencyFunction.GetCurrentDataSql(delString);
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // int.Parse needs Style to hold integer text, and a row with anything else
                    // throws here partway through the walk.
                    DeleteForeach(dt.Rows[i]["Id"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()));
                }
            }
        }

        /// <summary>
        /// Deletes every node of three styles in a project, together with the matching detail and
        /// master land rows by Id prefix. For example, style 22 removes nodes of styles 222, 2222
        /// and 2223 plus BL_Land_Detail and BL_Land. Any style other than 22, 32 or 52 does
        /// nothing.
        /// </summary>
        public void DeleteAll(string projid, int style)
        {
            string delString = "";
            switch (style)
            {
                case 22:
                    delString = "delete from BL_PROJ_DATA where style=222 and proj_id = '" + EscapeSql(projid) + "'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_PROJ_DATA where style=2222 and proj_id = '" + EscapeSql(projid) + "'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_PROJ_DATA where style=2223 and proj_id = '" + EscapeSql(projid) + "'";
                    CurrencyFunction.RunSql(delString);
                    // Detail rows go before their master rows, which matches the order used in
                    // DeleteForeach.
                    delString = "delete from BL_Land_Detail where id like '" + EscapeSql(projid) + "%'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_Land where id like '" + EscapeSql(projid) + "%'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 32:
                    delString = "delete from BL_PROJ_DATA where style=322 and proj_id = '" + EscapeSql(projid) + "'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_PROJ_DATA where style=3221 and proj_id = '" + EscapeSql(projid) + "'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_PROJ_DATA where style=3222 and proj_id = '" + EscapeSql(projid) + "'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLBH_Land_Detail where id like '" + EscapeSql(projid) + "%'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLBH_Land  where id like '" + EscapeSql(projid) + "%'";
                    CurrencyFunction.RunSql(delString);
                    break;
                case 52:
                    delString = "delete from BL_PROJ_DATA where style=522 and proj_id = '" + EscapeSql(projid) + "'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_PROJ_DATA where style=5221 and proj_id = '" + EscapeSql(projid) + "'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_PROJ_DATA where style=5222 and proj_id = '" + EscapeSql(projid) + "'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLXZ_Land_Detail where id like '" + EscapeSql(projid) + "%'";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLXZ_Land  where id like '" + EscapeSql(projid) + "%'";
                    CurrencyFunction.RunSql(delString);
                    break;
            }

        }
        public void DeleteKCDJ(string kcdjid, int style, int type)
        {
            // Escaped once here, so the statements below concatenate kcdjid directly.
            kcdjid = EscapeSql(kcdjid);
            string delString = "";
            switch (style)
            {
                case 22:
                    // Works two levels below kcdjid: it first finds the style-222 children, then
                    // their children, and deletes those grandchildren's BL_Land_Detail and BL_Land
                    // rows. These run first because their subqueries read the BL_PROJ_DATA rows
                    // removed further down.
                    delString = "delete from BL_Land_Detail where pid in(select id from BL_Land where Proj_Data_Id in(select id from BL_PROJ_DATA where parentid in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=222)))";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BL_Land where Proj_Data_Id in(select id from BL_PROJ_DATA where parentid in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=222))";
                    CurrencyFunction.RunSql(delString);
                    if (type == 1)
                    {
                        // With type 1 the parameter rows under the style-2221 children are also
                        // removed. Any other type leaves them in place.
                        delString = "delete from BL_LandParamter where Proj_Data_Id in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=2221)";
                        CurrencyFunction.RunSql(delString);
                    }
                    // Removes the grandchildren nodes whose land rows were just cleared. This must
                    // come before the children are deleted, because the subquery finds
                    // grandchildren through their style-222 parents.
                    delString = "delete from BL_PROJ_DATA where id in(select id from BL_PROJ_DATA where parentid in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=222))";
                    CurrencyFunction.RunSql(delString);
                    // Type 1 removes every child of kcdjid, and any other type removes only the
                    // style-222 children, so the parameter child survives.
                    if (type == 1)
                        delString = "delete from BL_PROJ_DATA where id in(select id from BL_PROJ_DATA where parentid ='" + kcdjid + "')";
                    else
                        delString = "delete from BL_PROJ_DATA where id in(select id from BL_PROJ_DATA where parentid ='" + kcdjid + "') and style=222";
                    CurrencyFunction.RunSql(delString);
                    if (type == 1)
                    {
                        // Only type 1 removes the kcdjid node itself, which completes a full
                        // removal. Any other type keeps the node and its parameter data.
                        delString = "delete from BL_PROJ_DATA where id = '" + kcdjid + "'";
                        CurrencyFunction.RunSql(delString);
                    }
                    break;
                case 32:
                    // Same sequence as the style-22 case, applied to BLBH_Land tables, with 322 as
                    // the child style and 321 as the parameter style.
                    delString = "delete from BLBH_Land_Detail where pid in(select id from BLBH_Land where Proj_Data_Id in(select id from BL_PROJ_DATA where parentid in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=322)))";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLBH_Land where Proj_Data_Id in(select id from BL_PROJ_DATA where parentid in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=322))";
                    CurrencyFunction.RunSql(delString);
                    if (type == 1)
                    {
                        delString = "delete from BLBH_LandParamter where Proj_Data_Id in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=321)";
                        CurrencyFunction.RunSql(delString);
                    }
                    delString = "delete from BL_PROJ_DATA where id in(select id from BL_PROJ_DATA where parentid in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=322))";
                    CurrencyFunction.RunSql(delString);
                    if (type == 1)
                        delString = "delete from BL_PROJ_DATA where id in(select id from BL_PROJ_DATA where parentid ='" + kcdjid + "')";
                    else
                        delString = "delete from BL_PROJ_DATA where id in(select id from BL_PROJ_DATA where parentid ='" + kcdjid + "') and style=322";
                    CurrencyFunction.RunSql(delString);
                    if (type == 1)
                    {
                        delString = "delete from BL_PROJ_DATA where id = '" + kcdjid + "'";
                        CurrencyFunction.RunSql(delString);
                    }
                    break;
                case 52:
                    // Same sequence for the BLXZ_Land tables, with 522 as the child style and 521
                    // as the parameter style.
                    delString = "delete from BLXZ_Land_Detail where pid in(select id from BLXZ_Land where Proj_Data_Id in(select id from BL_PROJ_DATA where parentid in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=522)))";
                    CurrencyFunction.RunSql(delString);
                    delString = "delete from BLXZ_Land where Proj_Data_Id in(select id from BL_PROJ_DATA where parentid in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=522))";
                    CurrencyFunction.RunSql(delString);
                    if (type == 1)
                    {
                        delString = "delete from BLXZ_LandParamter where Proj_Data_Id in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=521)";
                        CurrencyFunction.RunSql(delString);
                    }
                    delString = "delete from BL_PROJ_DATA where id in(select id from BL_PROJ_DATA where parentid in(select id from BL_PROJ_DATA where parentid='" + kcdjid + "' and style=522))";
                    CurrencyFunction.RunSql(delString);
                    if (type == 1)
                        delString = "delete from BL_PROJ_DATA where id in(select id from BL_PROJ_DATA where parentid ='" + kcdjid + "')";
                    else
                        delString = "delete from BL_PROJ_DATA where id in(select id from BL_PROJ_DATA where parentid ='" + kcdjid + "') and style=522";
                    CurrencyFunction.RunSql(delString);
                    if (type == 1)
                    {
                        delString = "delete from BL_PROJ_DATA where id = '" + kcdjid + "'";
                        CurrencyFunction.RunSql(delString);
                    }
                    break;
            }

        }
        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="id"></param>
        public void Rename(string id, string showName)
        {
            string upString;
            // showName must not be null, because Replace is called on it directly instead of
            // through EscapeSql. Only ShowName changes; linked land or plot rows are not updated.
            upString = "UPDATE BL_PROJ_DATA SET ShowName='" + showName.Replace("'", "''") + "' where Id='" + EscapeSql(id) + "'";
            CurrencyFunction.RunSql(upString);
        }
        /// <summary>
        /// 取[BL_PROJ_DATA]表的所有记录(通过项目编号，类型标识)
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataByStyle(string proId, int style)
        {
            string selString;
            // Returns every node of one style in a project and stores the result in dt.
            selString = "select * from BL_PROJ_DATA where Style=" + style + " and Proj_Id='" + EscapeSql(proId) + "'";
            this.dt = CurrencyFunction.GetCurrentDataSql(selString);
            return this.dt;
        }
        /// <summary>
        /// 取[BL_PROJ_DATA]表的记录(通过关键ID)
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataByKeyID(string keyID)
        {
            // Delegates the key lookup to CurrencyFunction, passing the key value, the Id column
            // name and the table name, and stores the result in dt.
            this.dt = CurrencyFunction.GetCurrentData(keyID, "Id", "BL_PROJ_DATA");
            return this.dt;
        }
        /// <summary>
        /// 判断项目节点是否存在
        /// </summary>
        /// <param name="style"></param>
        /// <param name="ProjID"></param>
        /// <returns></returns>
        public bool ExistRecord(int style, string ProjID)
        {
            bool state = false;
            string selString;
            // count(*) always yields exactly one row, so reading Rows[0] below cannot miss.
            selString = "select count(*) As RowCount from BL_PROJ_DATA where Style=" + style + " and Proj_Id='" + EscapeSql(ProjID) + "'";
            this.dt = CurrencyFunction.GetCurrentDataSql(selString);
            if (int.Parse(this.dt.Rows[0]["RowCount"].ToString()) > 0)
            {
                state = true;
            }
            return state;
        }
        /// <summary>
        /// 判断项目节点是否存在（非查询数据库）
        /// </summary>
        /// <param name="style"></param>
        /// <param name="ProjID"></param>
        /// <returns></returns>
        public bool ExistRecord(int style, string ProjID, DataTable dt)
        {
            // Checks an already loaded table in memory with DataTable.Select. DataTable filter
            // expressions also escape quotes by doubling, so EscapeSql fits here as well. The
            // table must have Style and Proj_Id columns.
            DataRow[] dr = dt.Select("Style=" + style + " and Proj_Id='" + EscapeSql(ProjID) + "'");
            if (dr.Length > 0) return true;
            else return false;
        }
        /// <summary>
        /// 插入记录
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="parentId"></param>
        /// <param name="districtCode"></param>
        /// <param name="projectStyle"></param>
        /// <param name="showName"></param>
        /// <param name="tableId"></param>
        public string InsertData(string projectId, int projectStyle, string districtCode, string parentId, string showName, string tableId)
        {
            // The new Id is the project id, the district code and the table's row count plus one,
            // joined by hyphens. For example, project P, district 110000 and 41 existing rows give
            // P-110000-42. The Id is returned so that callers can use it as a ParentId.
            int rowNum = CurrencyFunction.GetTableRowsCount("BL_PROJ_DATA") + 1;
            string id = projectId + "-" + districtCode + "-" + rowNum.ToString();
            string sqlStr;
            sqlStr = "insert into BL_PROJ_DATA (Id,Proj_Id ,ParentId,DistrictCode,Style,ShowName,TableReId)  values ('" + EscapeSql(id) + "','" + EscapeSql(projectId) + "','" + EscapeSql(parentId) + "','" + EscapeSql(districtCode) + "'," + projectStyle + ",'" + EscapeSql(showName) + "','" + EscapeSql(tableId) + "')";
            CurrencyFunction.RunSql(sqlStr);
            return id;
        }
        /// <summary>
        /// 插入记录，Type用于页面显示（当行政区划在2级节点下时）
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="parentId"></param>
        /// <param name="districtCode"></param>
        /// <param name="projectStyle"></param>
        /// <param name="showName"></param>
        /// <param name="tableId"></param>
        public string InsertData(string projectId, int projectStyle, string districtCode, string parentId, string showName, string tableId, int type)
        {
            // Same Id scheme as the overload above. The extra type value is written to the Type
            // column without quotes.
            int rowNum = CurrencyFunction.GetTableRowsCount("BL_PROJ_DATA") + 1;
            string id = projectId + "-" + districtCode + "-" + rowNum.ToString();
            string sqlStr;
            sqlStr = "insert into BL_PROJ_DATA (Id,Proj_Id ,ParentId,DistrictCode,Style,ShowName,TableReId,Type)  values ('" + EscapeSql(id) + "','" + EscapeSql(projectId) + "','" + EscapeSql(parentId) + "','" + EscapeSql(districtCode) + "'," + projectStyle + ",'" + EscapeSql(showName) + "','" + EscapeSql(tableId) + "'," + type + ")";
            CurrencyFunction.RunSql(sqlStr);
            return id;
        }
        public DataTable GetKCDJXX(string rowid, int style)
        {
            string selstr = "select xzqdm,xzqmc,tdytmc,tdytdm from BL_LandParamter where id='" + EscapeSql(rowid) + "'";
            // Selects the parameter table by style: 32 reads BLBH_LandParamter, 52 reads
            // BLXZ_LandParamter, and any other style, such as 22, reads BL_LandParamter. All three
            // return the same four columns.
            if (style == 32) selstr = "select xzqdm,xzqmc,tdytmc,tdytdm from BLBH_LandParamter where id='" + EscapeSql(rowid) + "'";
            else if (style == 52) selstr = "select xzqdm,xzqmc,tdytmc,tdytdm from BLXZ_LandParamter where id='" + EscapeSql(rowid) + "'";
            DataTable dtable = CurrencyFunction.GetCurrentDataSql(selstr);
            return dtable;
        }
        public void InsertData(string Id, string projectId, string parentId, string districtCode, int projectStyle, string showName, string tableId)
        {
            string sqlStr;
            // Unlike the other insert overloads, the caller supplies the Id, so no row count is
            // read and no Id is returned.
            sqlStr = "insert into BL_PROJ_DATA (Id,Proj_Id ,ParentId,DistrictCode,Style,ShowName,TableReId)  values ('" + EscapeSql(Id) + "','" + EscapeSql(projectId) + "','" + EscapeSql(parentId) + "','" + EscapeSql(districtCode) + "'," + projectStyle + ",'" + EscapeSql(showName) + "','" + EscapeSql(tableId) + "')";
            CurrencyFunction.RunSql(sqlStr);

        }
        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="id"></param>
        public bool Rename(string id, string showName, int style, string projId, string childId)
        {
            // The node must exist, because Rows[0] is read without a check. Its parentId limits
            // the duplicate check to sibling nodes.
            DataTable dtid = CurrencyFunction.GetCurrentData(id, "Id", "BL_PROJ_DATA");
            string parentId = dtid.Rows[0]["parentId"].ToString();
            DataTable dtexist = CurrencyFunction.GetCurrentData("BL_PROJ_DATA", "ShowName", "Style", "Proj_Id", "parentId", showName, style, projId, parentId);//（判断名称是否已存在）
            // The rename happens only when no sibling of the same style in the same project
            // already has the new name. Otherwise nothing is written and false is returned.
            if (dtexist.Rows.Count == 0)//不存在
            {
                string[] idAr;
                string upString;
                // A style-12 node is renamed together with a style-42 node that carries its old
                // name, so both have the same ShowName afterwards. dtMur must contain at least one
                // row, and only its first row is updated.
                if (style == 12)
                {
                    idAr = new string[2];
                    string oldShowName = CurrencyFunction.GetCurrentData(id, "Id", "BL_PROJ_DATA").Rows[0]["showName"].ToString();
                    // Matches by name and style within this project.
                    DataRow[] dtMur = CurrencyFunction.GetCurrentData("BL_PROJ_DATA", "style", "showName", 42, oldShowName).Select("Proj_Id='" + EscapeSql(projId) + "'");
                    string yId = dtMur[0]["Id"].ToString();
                    idAr[0] = id;
                    idAr[1] = yId;

                    // Runs the same update for both ids collected in idAr: the node itself and its
                    // style-42 counterpart.
                    for (int i = 0; i < 2; i++)
                    {
                        upString = "UPDATE BL_PROJ_DATA SET ShowName='" + EscapeSql(showName) + "' where Id='" + EscapeSql(idAr[i]) + "'";
                        CurrencyFunction.RunSql(upString);
                    }
                }
                else
                {
                    upString = "UPDATE BL_PROJ_DATA SET ShowName='" + EscapeSql(showName) + "' where Id='" + EscapeSql(id) + "'";
                    CurrencyFunction.RunSql(upString);
                    // For any style other than 222 or 322, upString still holds the node update,
                    // and the RunSql below runs it a second time.
                    if (style == 222)
                    {
                        // For land or plot nodes the name is also copied into Plot_Name of the row
                        // linked to childId. Style 222 writes to BL_Land and style 322 writes to
                        // BL_PLOT.
                        upString = "update BL_Land set Plot_Name='" + EscapeSql(showName) + "' where Proj_Data_Id='" + EscapeSql(childId) + "'";
                    }
                    else if (style == 322)
                    {
                        upString = "update BL_PLOT set Plot_Name='" + EscapeSql(showName) + "' where Proj_Data_Id='" + EscapeSql(childId) + "'";
                    }
                    CurrencyFunction.RunSql(upString);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否存在级别的行政区划
        /// </summary>
        /// <param name="Id"></param>
        public bool ExistCtnData(string projectId, string ctnCode, int style, out string Id)
        {
            bool res = false;
            Id = "";
            // Reuses the district-filtered GetData, so an empty ctnCode matches any node of that
            // style. When nothing matches, Id stays empty and the method returns false.
            DataTable dt = GetData(projectId, ctnCode, style);
            if (dt.Rows.Count > 0)
            {
                res = true;
                Id = dt.Rows[0]["Id"].ToString();
            }
            return res;
        }
        /// <summary>
        /// 获取项目中未连接的地块数据（Style=22）
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public DataTable GetLandConnect(string projectId)
        {
            // Lists the style-22 nodes whose Id starts with projectId and that no BL_PROJ_Connect
            // row points to through TableID.
            string sql = "SELECT id,ShowName FROM  BL_PROJ_DATA WHERE id LIKE '" + EscapeSql(projectId) + "%' AND Style=22 AND id not in (select TableID from BL_PROJ_Connect)";
            return CurrencyFunction.GetCurrentDataSql(sql);
        }
        /// <summary>
        /// 获取项目中未连接的图幅数据（Style=32）
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public DataTable GetPlotConnect(string projectId)
        {
            // Same query as GetLandConnect, but for style-32 nodes.
            string sql = "SELECT id,ShowName FROM  BL_PROJ_DATA WHERE id LIKE '" + EscapeSql(projectId) + "%' AND Style=32 AND id not in (select TableID from BL_PROJ_Connect)";
            return CurrencyFunction.GetCurrentDataSql(sql);
        }
        /// <summary>
        /// 判断是否存在相同名称的数据
        /// </summary>
        /// <param name="showName"></param>
        public bool ExistEquallyData(string projId, string parentId, int style, string showName)
        {
            bool state = false;
            // Returns true when the name is still free among siblings of that style in the
            // project, and false when a row already has it.
            DataTable dt = CurrencyFunction.GetCurrentData("BL_PROJ_DATA", "ShowName", "Style", "Proj_Id", "parentId", showName, style, projId, parentId);//（判断名称是否已存在）
            if (dt.Rows.Count == 0)//不存在
            {
                state = true;
            }
            else
            {
                state = false;
            }
            return state;
        }
        /// <summary>
        /// 判断是否存在相同名称的数据
        /// </summary>
        /// <param name="showName"></param>
        public bool ExistEquallyData(string projId, string parentId, int style, string showName, DataTable dt)
        {
            // In-memory version of the same check: true when no row in dt matches all four fields.
            // dt must contain ShowName, Style, Proj_Id and parentId columns.
            DataRow[] dr = dt.Select("ShowName='" + EscapeSql(showName) + "' AND Style=" + style + " AND Proj_Id='" + EscapeSql(projId) + "' AND parentId='" + EscapeSql(parentId) + "'");
            if (dr.Length == 0) return true;
            else return false;
        }
        /// <summary>
        /// Looks for project nodes of the given style whose district code is this code, one of its
        /// descendants, or one of its ancestors. Codes are related through the Site column, where
        /// each level adds three characters. On a hit it returns the node id, with state 1 for
        /// itself or a descendant and state 0 for an ancestor.
        /// </summary>
        public bool ExistParentOrChildCtn(int ctnCode, string proId, int style, out string id, out int state)
        {
            id = "";
            state = 0;
            bool res = false;
            string selString = "";
            string oSite = "";
            string whereString = "";
            DataTable dt = new DataTable();
            // Selects every code whose Site starts with this code's Site, which covers the code
            // itself and all of its descendants.
            selString = "select Ctn_Code from sysCanton_Code where Site Like (select Site+'%' from sysCanton_Code where Ctn_Code=" + ctnCode + ")";
            DataTable dt1 = GetBlProjData(selString, proId, style);
            selString = "select Site from sysCanton_Code where Ctn_Code=" + ctnCode;
            dt = CurrencyFunction.GetCurrentDataSql(selString);
            if (dt.Rows.Count > 0)
                oSite = dt.Rows[0]["Site"].ToString();
            // Removes the last three characters so that only ancestor levels remain. For example,
            // Site 001002003 becomes 001002.
            oSite = oSite.Substring(0, oSite.Length - 3);
            // Builds a quoted list of ancestor prefixes. For 001002 the loop runs twice: i=0 adds
            // '001002' and i=1 adds '001'. A three-character Site leaves nothing, so the fallback
            // query below is used instead.
            for (int i = 0; i < oSite.Length / 3; i++)
            {
                if (i == 0) whereString = "'" + oSite + "'";
                else whereString = whereString + ",'" + oSite.Substring(0, 3 * i) + "'";
            }
            if (whereString != "") selString = "select Ctn_Code from sysCanton_Code where Site in (" + whereString + ")";
            else selString = "select Ctn_Code from sysCanton_Code where Ctn_Code=100000";
            DataTable dt2 = GetBlProjData(selString, proId, style);
            if (dt1.Rows.Count > 0)
            {
                res = true;
                id = dt1.Rows[0]["Id"].ToString();
                state = 1;
            }
            // Checked after the descendant match, so an ancestor hit overrides it: id and state
            // then describe the ancestor. Each list is ordered by Id descending, so the first row
            // has the highest Id in text order.
            if (dt2.Rows.Count > 0)
            {
                res = true;
                id = dt2.Rows[0]["Id"].ToString();
                state = 0;
            }
            return res;
        }
        /// <summary>
        /// Turns a query returning Ctn_Code values into a BL_PROJ_DATA query for nodes with those
        /// district codes in the given project and style.
        /// </summary>
        private DataTable GetBlProjData(string sql, string proId, int style)
        {
            DataTable dt1 = CurrencyFunction.GetCurrentDataSql(sql);
            if (dt1.Rows.Count > 0)
            {
                sql = "";
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    // Each code is quoted and comma-joined for the IN list. For codes 110000 and
                    // 110100 the list is '110000','110100'.
                    if (sql == "") sql = "'" + dt1.Rows[i]["Ctn_Code"].ToString() + "'";
                    else sql = sql + ",'" + dt1.Rows[i]["Ctn_Code"].ToString() + "'";
                }
                sql = "select * from BL_PROJ_DATA where DistrictCode in (" + sql + ") And Proj_Id='" + EscapeSql(proId) + "' And Style=" + style + " order by Id desc";
            }
            // When the code query returns no rows, sql is left unchanged, so this line runs the
            // code query again and the caller gets its empty result instead of node rows.
            dt1 = CurrencyFunction.GetCurrentDataSql(sql);
            return dt1;
        }
        /// <summary>
        /// 判断上级数据是否为文件夹
        /// </summary>
        public bool ExistParentFile(string id)
        {
            // True only when the node's parent exists and has style 42. A node without a parent,
            // or an unknown id, gives a count of 0 and so false.
            string sql = "select count(*) As rowCount from BL_PROJ_DATA Where Id=(select ParentId from BL_PROJ_DATA Where Id='" + EscapeSql(id) + "') And Style=42";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            return dt.Rows[0]["rowCount"].ToString() != "0";
        }
        /// <summary>
        /// 删除操作
        /// </summary>
        /// <param name="showName"></param>
        public string Delete_Tran(string projectId, string showName)
        {
            try
            {
                // BL_Land rows are matched by Id prefix on the project id, while the nodes below
                // are matched on exact Proj_Id and ShowName.
                string sql = "delete  from BL_Land where Id like '" + EscapeSql(projectId) + "%'";
                CurrencyFunction.RunSql(sql);
                sql = "delete  from BL_PROJ_DATA where showname='地块坐标表' and Proj_Id='" + EscapeSql(projectId) + "'";
                CurrencyFunction.RunSql(sql);
                sql = "delete  from BL_PROJ_DATA where showname='坐标位置图' and Proj_Id='" + EscapeSql(projectId) + "'";
                CurrencyFunction.RunSql(sql);
                // Removes the nodes that carry the caller's name, in addition to the two fixed
                // names deleted just above.
                sql = "delete  from BL_PROJ_DATA where showname='" + EscapeSql(showName) + "' and Proj_Id='" + EscapeSql(projectId) + "'";
                CurrencyFunction.RunSql(sql);

                return "";
            }
            catch (Exception e)
            {
                // Any exception ends the sequence and is returned as its message instead of being
                // thrown. On success an empty string is returned, so callers check the returned
                // text.
                return e.Message;
            }
        }

    }
}
