/*
 * Builds and fills three plot classification tables: BL_Plot_Class records, BL_PlotTableSetting
 * rows linked through Lid, and BL_Plot_Class_Detail rows linked through Fid. Each
 * BL_PlotTableSetting row picks one sysLandType column for a table. InsertDefaultData writes a
 * fixed set of settings and then calls SysTableClass.CaluPlotTable for the table. GetTotalData
 * rebuilds one table: it gathers every column chosen anywhere in the project, then deletes and
 * re-creates that table's settings and details. It then sums the details of the whole project and
 * writes the summed rows back under the table's Fid. Progress from this class and from
 * SysTableClass goes out through the Progress event, which is invoked directly, so a handler must
 * be attached before GetTotalData runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace BuildLandBusiness
{
    /// <summary>
    /// BL_Plot_Class_TableClass 的摘要说明。
    /// </summary>
    public class BL_Plot_Class_TableClass
    {
        /// <summary>
        /// 插入图斑归类数据
        /// </summary>
        public string InsertData(string projectId, string proDataId, string districtCode)
        {
            // The key is project id, district code and the table's row count plus one: with 5
            // rows, projectId P and districtCode D give "P-D-6".
            int rowID = CurrencyFunction.GetTableRowsCount("BL_Plot_Class") + 1;
            string keyId;
            keyId = projectId + "-" + districtCode + "-" + rowID;

            string sql;
            sql = "insert into BL_Plot_Class (Id,Ctn_Code,Proj_Data_Id)  values ('" + EscapeSql(keyId) + "','" + EscapeSql(districtCode) + "','" + EscapeSql(proDataId) + "')";
            CurrencyFunction.RunSql(sql);
            return keyId;
        }

        /// <summary>
        /// 取图斑归类中明细数据及用户的设置结构
        /// </summary>
        /// <param name="nodeId"主键></param>
        /// <param name="maxLength返回最大字符长度"></param>
        /// <returns></returns>
        public DataTable GetPlotClassDetail(string nodeId, out int maxLength)
        {
            // Rows come ordered by Sort_Order. maxLength is whatever SysTableClass.TabSpace
            // returns; TabSpace receives the table by reference, so the table returned is the one
            // TabSpace leaves there.
            string sql = "SELECT * FROM BL_Plot_Class_Detail WHERE FId='" + EscapeSql(nodeId) + "' ORDER BY Sort_Order";
            DataTable data = CurrencyFunction.GetCurrentDataSql(sql);
            data.TableName = "BL_Plot_Class_Detail";
            SysTableClass tableClass = new SysTableClass();
            maxLength = tableClass.TabSpace(ref data);
            return data;
        }

        /// <summary>
        /// 插入默认数据
        /// </summary>
        /// <param name="fid"></param>
        /// <param name="projectId"></param>
        /// <param name="districtCode"></param>
        public void InsertDefaultData(string fid, string projectId, string districtCode)
        {
            // Each call adds a setting only if sysLandType has that id. The order of the calls
            // does not fix column order, because readers sort by the Site value copied from
            // sysLandType. CaluPlotTable runs only after all eight settings are written.
            InsertPlotSetting("1", projectId, districtCode, fid);
            InsertPlotSetting("5", projectId, districtCode, fid);
            InsertPlotSetting("6", projectId, districtCode, fid);
            InsertPlotSetting("2", projectId, districtCode, fid);
            InsertPlotSetting("3", projectId, districtCode, fid);
            InsertPlotSetting("4", projectId, districtCode, fid);
            InsertPlotSetting("18", projectId, districtCode, fid);
            InsertPlotSetting("89", projectId, districtCode, fid);

            SysTableClass tableClass = new SysTableClass();
            tableClass.CaluPlotTable(fid);
        }

        /// <summary>
        /// 插入表格字段设置
        /// </summary>
        /// <param name="projId"></param>
        /// <param name="districtCode"></param>
        /// <param name="fid"></param>
        public void InsertPlotSetting(string id, string projId, string districtCode, string fid)
        {
            // id is appended without quotes, so it must be numeric text.
            string sql = "SELECT * FROM sysLandType WHERE id=" + id;
            DataTable data = CurrencyFunction.GetCurrentDataSql(sql);
            if (data.Rows.Count > 0)
            {
                DataRow dr = data.Rows[0];
                // The table is recounted on every call, so settings written one after another get
                // consecutive numbers.
                int rowID = CurrencyFunction.GetTableRowsCount("BL_PlotTableSetting") + 1;
                string keyId;
                keyId = projId + "-" + districtCode + "-" + rowID;
                // A sysLandType row named 合计 takes its parent's field name: Id 7 with ParentId 2
                // gives "F2" instead of "F7".
                string fieldName = "F" + dr["Id"].ToString();
                if (dr["NAME"].ToString() == "合计")
                {
                    fieldName = "F" + dr["ParentId"].ToString();
                }
                // Lid holds fid, tying the setting to one table. Every setting is written with
                // Visible set to True.
                sql = "INSERT INTO BL_PlotTableSetting(Id,Lid,FieldName,ChildId,ParentId,Layer,ShowName,Visible,Site) Values('" +
                    EscapeSql(keyId) + "','" + EscapeSql(fid) + "','" + EscapeSql(fieldName) + "'," + dr["id"].ToString() + "," + dr["ParentId"].ToString() + "," + dr["Layer"].ToString() + ",'" + EscapeSql(dr["Name"].ToString()) + "',True,'" + EscapeSql(dr["site"].ToString()) + "')";
                CurrencyFunction.RunSql(sql);
            }
        }

        /// <summary>
        /// 获得统计结果
        /// </summary>
        /// <param name="nodeId">节点ID</param>
        /// <param name="districtCode">行政区代码</param>
        /// <param name="maxLength">报表的最大字符长度</param>
        /// <param name="ColumnsData">返回选择的列,不含基础结构中的必选列</param>
        /// <returns></returns>
        public DataTable GetTotalData(string nodeId, string fid, string districtCode, ref int maxLength, out DataTable ColumnsData)
        {
            // The final query at the end always replaces this value, whichever branch runs.
            DataTable DtReturn = null;
            //项目ID
            string projId = CurrencyFunction.GetProjectId(nodeId);
            
            //删除BL_PlotTableSetting,BL_Plot_Class_Detail表数据
            string sql = "SELECT Distinct ChildId FROM  BL_PlotTableSetting Where id like '" + EscapeSql(projId) + "%' ";
            // The Id prefix match collects the ChildId of every setting in the project, including
            // this fid's own settings before they are deleted below. ColumnsData is later replaced
            // with full setting rows.
            ColumnsData = CurrencyFunction.GetCurrentDataSql(sql);

            // Reading before deleting lets this table's own columns survive the rebuild; the loop
            // then re-creates one setting per collected ChildId.
            sql = "DELETE FROM BL_PlotTableSetting WHERE lid='" + EscapeSql(fid) + "'";
            CurrencyFunction.RunSql(sql);
            sql = "DELETE FROM BL_Plot_Class_Detail WHERE Fid='" + EscapeSql(fid) + "'";
            CurrencyFunction.RunSql(sql);

            int i;
            float f;            
            for (i = 0; i < ColumnsData.Rows.Count; i++)
            {
                // This is the fraction of columns done: at i = 1 of 4 columns, f is 0.25 and 25 is
                // reported. The loop never reports 100.
                f = Convert.ToSingle(i) / Convert.ToSingle(ColumnsData.Rows.Count);
                this.Progress(Convert.ToInt32(f * 100), 100, "正在整理数据，请稍候");
                InsertPlotSetting(ColumnsData.Rows[i]["ChildId"].ToString(), projId, districtCode, fid);
            }

            SysTableClass tableClass = new SysTableClass();
            // Forwards SysTableClass progress to this object's Progress event.
            tableClass.Progress += new ProgressDelegate(tableClass_Progress);
            // With no columns, no calculation or summing runs. ColumnsData becomes an empty table
            // with the setting columns, and the final query finds no details for fid because they
            // were deleted above.
            if (ColumnsData.Rows.Count > 0)
            {
                tableClass.CaluPlotTable(fid);

                sql = "SELECT * FROM  BL_PlotTableSetting Where Lid='" + EscapeSql(fid) + "' ORDER BY SITE";
                ColumnsData = CurrencyFunction.GetCurrentDataSql(sql);

                // WHERE 1=2 returns no rows, only the column layout that GetSumFields turns into
                // the SUM list.
                sql = "SELECT * FROM BL_Plot_Class_Detail WHERE 1=2 ";
                DtReturn = CurrencyFunction.GetCurrentDataSql(sql);
                // The SUM runs over all detail rows of the project, matched by id prefix, and is
                // grouped by table, district and town. SelectDistinct below then keeps one row per
                // district, town and Sort_Order, as the land summary does.
                sql = "SELECT Fid,Ctn_Code,Ctn_Name,Town,Sort_Order," + CurrencyFunction.GetSumFields(DtReturn) + " FROM BL_Plot_Class_Detail WHERE id like '" + EscapeSql(projId) + "%' Group by Fid,Ctn_Code,Ctn_Name,Town,Sort_Order ORDER BY Sort_Order";
                DtReturn = CurrencyFunction.GetCurrentDataSql(sql);
                DtReturn.TableName = "BL_Plot_Class_Detail";
                DtReturn = BL_Land_Class_TableClass.SelectDistinct(DtReturn, new string[] { "Ctn_Code", "Ctn_Name", "Town", "Sort_Order" });
                // A new id column receives each row's key below. DataTable column lookup ignores
                // case, so the "Id" index reaches it.
                DtReturn.Columns.Add(new DataColumn("id"));
                CurrencyFunction currencyFunction = new CurrencyFunction();
                for (i = 0; i < DtReturn.Rows.Count; i++)
                {
                    f = Convert.ToSingle(i) / Convert.ToSingle(DtReturn.Rows.Count);
                    this.Progress(Convert.ToInt32(f * 100), 100, "正在将整理后的数据汇总，请稍候");

                    // CaleCtnAll receives the whole table by reference plus the current row's
                    // Sort_Order.
                    currencyFunction.CaleCtnAll(ref DtReturn, DtReturn.Rows[i]["Sort_Order"].ToString());
                    // Recounted on every pass because each insert adds a row: with 40 detail rows
                    // the keys end in -41, then -42.
                    int rowID = CurrencyFunction.GetTableRowsCount("BL_Plot_Class_Detail") + 1;
                    string keyId = projId + "-" + districtCode + "-" + rowID;
                    DtReturn.Rows[i]["Id"] = keyId;
                    DtReturn.Rows[i]["fid"] = fid;
                    // Id and fid are set before DataFun.GetInsertSql turns the row into an INSERT.
                    sql = DataFun.GetInsertSql(DtReturn, DtReturn.Rows[i]);
                    CurrencyFunction.RunSql(sql);
                }
            }
            else
            {
                sql = "SELECT * FROM  BL_PlotTableSetting Where 1=2 ORDER BY SITE";
                ColumnsData = CurrencyFunction.GetCurrentDataSql(sql);
            }

            //取得系统默认数据
            sql = "SELECT * FROM BL_Plot_Class_Detail  WHERE fid='" + EscapeSql(fid) + "' ORDER BY Sort_Order";
            DtReturn = CurrencyFunction.GetCurrentDataSql(sql);
            DtReturn.TableName = "BL_Plot_Class_Detail";
            maxLength = tableClass.TabSpace(ref DtReturn);
                        
            return DtReturn;
        }

        /// <summary>
        /// 汇总进度条
        /// </summary>
        /// <param name="value"></param>
        /// <param name="max"></param>
        /// <param name="title"></param>
        private void tableClass_Progress(int value, int max, string title)
        {
            // Passes SysTableClass progress on unchanged.
            this.Progress(value, max, title);
        }

        /// <summary>
        /// 删除归类表数据
        /// </summary>
        /// <param name="nodeId"></param>
        public void DeleteDetail(string nodeId)
        {
            // Removes only detail rows; the settings in BL_PlotTableSetting remain.
            string sql = "DELETE FROM BL_Plot_Class_Detail where Fid='" + EscapeSql(nodeId) + "'";
            CurrencyFunction.RunSql(sql);
        }

        /// <summary>
        /// 取得索引结构
        /// </summary>
        /// <param name="fid"></param>
        /// <returns></returns>
        public DataTable GetSettings(string fid)
        {
            // Settings come sorted by Site, the same order GetTotalData returns.
            string sql = "SELECT * FROM  BL_PlotTableSetting Where Lid='" + EscapeSql(fid) + "' ORDER BY SITE";
            return CurrencyFunction.GetCurrentDataSql(sql);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes. Null stays null and adds nothing when concatenated.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 进度条委托
        /// </summary>
        public event ProgressDelegate Progress;
    }
}
