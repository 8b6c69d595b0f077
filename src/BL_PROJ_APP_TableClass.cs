/*
 * Keeps BL_PROJ_APP rows and their BL_PROJ_Connect links by building SQL text and running it
 * through CurrencyFunction or an IDataAccess from SysParams. Text values pass through SafeSql and
 * style numbers through SqlInt before they are joined into statements. TotalData and updateData
 * write area totals onto one application row. TotalSumData walks the BL_Proj_data tree down from a
 * project's style-1 node and rewrites each style-121 node's totals from the nodes around it. The
 * instance fields are scratch totals shared by ForeachNodes and GetSumDataForeach, so two such
 * walks must not run at once on one instance.
 */
namespace BuildLandBusiness
{
    using Antu.DataAccess;
    using Antu.SystemLayer;
    using ADODB;
    using System;
    using System.Data;
    using System.Globalization;
    using System.Windows.Forms;

    public class BL_PROJ_APP_TableClass
    {
        /// <summary>
        /// Running totals that GetSumDataForeach adds into and ForeachNodes resets before each
        /// style-121 node; base_Farm collects the Base_Farm column while baseFarm collects
        /// BaseFarm.
        /// </summary>
        private double base_Farm;
        /// <summary>
        /// Used only by InsertData, to look up the project name.
        /// </summary>
        private BL_PROJ_BUILD_TableClass blProjBuildClass = new BL_PROJ_BUILD_TableClass();
        private double build_Land;
        private double farm;
        private double landSize;
        private double untapped;
        private double baseFarm;

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SafeSql(string value)
        {
            // Doubling each quote keeps the value inside its SQL literal, e.g. a'b becomes a''b;
            // null stays null, which string concatenation then joins in as an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将整数字符串规范化为SQL数值文本
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlInt(string value)
        {
            // NumberStyles.Integer allows surrounding spaces and a leading sign, so " +07 "
            // becomes 7; any other text, or a value outside int range, throws before any SQL runs,
            // so only a plain integer reaches a statement.
            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="proDataId"></param>
        /// <param name="districtCode"></param>
        /// <param name="sfgkj"></param>
        public void InsertData(string projectId, string proDataId, string districtCode, string sfgkj)
        {
            // Stays empty when GetData finds no build row for the project, and the insert still
            // goes ahead with an empty Proj_Name.
            string projectName = "";
            //插入信息，将投资项目关联到相应的投资项目中
            DataTable dtProj = blProjBuildClass.GetData(projectId);
            if (dtProj.Rows.Count > 0)
            {
                projectName = dtProj.Rows[0]["Proj_Name"].ToString();
            }
            // The key joins the project id, the district code and one more than the count
            // CurrencyFunction.GetTableRowsCount gives, e.g. P1, 3301 and a count of 4 give
            // P1-3301-5.
            int appRows = CurrencyFunction.GetTableRowsCount("BL_PROJ_APP") + 1;
            string appId = projectId + "-" + districtCode + "-" + appRows;
            string appSql = "insert into BL_PROJ_APP (Id,Proj_Id,Proj_Data_Id,DistrictCode,Proj_Name,SFGKJXM)  values ('" +
                                  SafeSql(appId) + "','" + SafeSql(projectId) + "','" + SafeSql(proDataId) + "','" + SafeSql(districtCode) + "','" + SafeSql(projectName) + "','" + SafeSql(sfgkj) + "')";
            CurrencyFunction.RunSql(appSql);
        }

        /// <summary>
        /// 获取数据，项目ID
        /// </summary>
        /// <param name="projDataId"></param>
        /// <returns></returns>
        public static DataTable GetData(string projDataId)
        {
            // Every row with this Proj_Data_Id comes back, possibly none.
            string appSql = "select * from BL_PROJ_APP where Proj_Data_Id='" + SafeSql(projDataId) + "'";
            DataTable dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);
            return dtSrc;
        }

        public static DataTable GetData2(string projDataId)
        {
            // The BL_PROJ_DATA row whose Id is projDataId supplies TableReId, and the BL_PROJ_APP
            // row with that Id is returned; with no such data row the subquery yields NULL, = NULL
            // matches nothing and the table is empty.
            string appSql = "select * from BL_PROJ_APP where Id=(select TableReId from BL_PROJ_DATA where Id='" + SafeSql(projDataId) + "')";
            DataTable dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);
            return dtSrc;
        }

        //统计数据
        public void TotalData(string appId)
        {
            IDataAccess Connection = SysParams.AccessConnection();

            // Follows a chain of links: this application's style-1 connection gives a BL_PROJ_DATA
            // id, that node's style-221 child gives the Proj_Data_Id of a BL_Land_Class, and that
            // class's detail rows are summed.
            string appSql = "SELECT TableId FROM BL_PROJ_Connect WHERE AppId='" + SafeSql(appId) + "' AND Style=1";
            string classId = Connection.GetValue(appSql);

            // An empty result at either of the first two links ends the method without an update.
            if (!string.IsNullOrEmpty(classId))
            {
                appSql = "SELECT id FROM BL_PROJ_DATA WHERE ParentId in(SELECT id FROM BL_PROJ_DATA WHERE id='" + SafeSql(classId) + "' ) AND Style=221 ";
                classId = Connection.GetValue(appSql);

                if (!string.IsNullOrEmpty(classId))
                {
                    appSql = "SELECT id FROM BL_Land_Class WHERE Proj_Data_Id='" + SafeSql(classId) + "'";
                    string landClassId = Connection.GetValue(appSql);

                    appSql = "SELECT * FROM BL_Land_Class_Detail WHERE Fid='" + SafeSql(landClassId) + "'";
                    DataTable dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);

                    double vLandSize = 0;
                    double vFarm = 0;
                    double vBuildLand = 0;
                    double vUntapped = 0;
                    double vBaseFarm = 0;
                    double vBase_Farm = 0;
                    double vFillSea = 0;

                    // Only rows whose Sort_Order no other row extends are added, so group rows are
                    // left out; every summed column must hold text double.Parse accepts in the
                    // current culture, and a null cell reads as empty and throws, leaving the
                    // application row unchanged.
                    for (int i = 0; i < dtSrc.Rows.Count; i++)
                    {
                        DataRow TmpRow = dtSrc.Rows[i];
                        if (!HasChild(dtSrc, TmpRow["Sort_Order"].ToString()))
                        {
                            vLandSize += double.Parse(TmpRow["F1"].ToString());
                            vFarm += double.Parse(TmpRow["F2"].ToString());
                            vBuildLand += double.Parse(TmpRow["F3"].ToString());
                            vUntapped += double.Parse(TmpRow["F4"].ToString());
                            vBaseFarm += double.Parse(TmpRow["F6"].ToString());
                            vBase_Farm += double.Parse(TmpRow["F89"].ToString());
                            vFillSea += double.Parse(TmpRow["F92"].ToString());
                        }
                    }

                    // The doubles are joined in with a decimal point whatever the culture. Note that
                    // F89 goes into Base_Farm while F6 goes into BaseFarm.
                    appSql = "UPDATE BL_PROJ_APP SET LandSize=" + CurrencyFunction.SqlNumber(vLandSize) + ",Farm=" + CurrencyFunction.SqlNumber(vFarm)
                        + ",BaseFarm=" + CurrencyFunction.SqlNumber(vBaseFarm) + ",Build_Land=" + CurrencyFunction.SqlNumber(vBuildLand) + ",Untapped="
                        + CurrencyFunction.SqlNumber(vUntapped) + ",Base_Farm=" + CurrencyFunction.SqlNumber(vBase_Farm) + ",FILL_SEA=" + CurrencyFunction.SqlNumber(vFillSea) + " WHERE id='" + SafeSql(appId) + "'";
                    Connection.RunSql(appSql);
                }
            }
        }

        //取得appId
        public string GetAppId(string nodeId)
        {
            string appSql = "SELECT Id FROM BL_PROJ_DATA WHERE (ParentId='" + SafeSql(nodeId) + "' OR Id='" + SafeSql(nodeId) + "') AND (Style=121 or Style=111)";
            DataTable dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);
            if (dtSrc.Rows.Count > 0)
            {
                string proDataId = dtSrc.Rows[0]["Id"].ToString();
                appSql = "SELECT ID FROM BL_PROJ_APP WHERE Proj_Data_Id='" + SafeSql(proDataId) + "'";
                dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);

                if (dtSrc.Rows.Count > 0)
                {
                    return dtSrc.Rows[0]["id"].ToString();
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Writes the seven values of dt's first row by position: columns 0 to 6 go to LandSize,
        /// Farm, BaseFarm, Base_Farm, Build_Land, Untapped and fill_sea, an order unlike
        /// TotalData's. The row is matched on Proj_Data_Id, so appId must hold a data node id, and
        /// dt needs at least one row and seven columns.
        /// </summary>
        public void updateData(string appId, DataTable dt)
        {
            IDataAccess Connection = SysParams.AccessConnection();

            string appSql = "UPDATE BL_PROJ_APP SET LandSize=" + CurrencyFunction.SqlNumber(double.Parse(dt.Rows[0][0].ToString()))
                + ",Farm=" + CurrencyFunction.SqlNumber(double.Parse(dt.Rows[0][1].ToString())) + ",BaseFarm=" + CurrencyFunction.SqlNumber(double.Parse(dt.Rows[0][2].ToString()))
                + ",Base_Farm=" + CurrencyFunction.SqlNumber(double.Parse(dt.Rows[0][3].ToString())) + ",Build_Land=" + CurrencyFunction.SqlNumber(double.Parse(dt.Rows[0][4].ToString()))
                + ",Untapped=" + CurrencyFunction.SqlNumber(double.Parse(dt.Rows[0][5].ToString())) + ",fill_sea= " + CurrencyFunction.SqlNumber(double.Parse(dt.Rows[0][6].ToString()))
                + " WHERE Proj_Data_Id='" + SafeSql(appId) + "'";
            Connection.RunSql(appSql);
        }

        //统计数据，从留白区到节点
        public void TotalSumData(string projectId)
        {
            // Only the first style-1 node of the project is used as the root; with none, nothing
            // changes.
            string appSql = "select * from BL_Proj_data where Style=1 AND Proj_Id='" + SafeSql(projectId) + "'";
            DataTable dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);

            if (dtSrc.Rows.Count > 0)
            {
                ForeachNodes(dtSrc.Rows[0]["Id"].ToString());
            }
        }

        /// <summary>
        /// 遍历节点
        /// </summary>
        /// <param name="parentId"></param>
        private void ForeachNodes(string parentId)
        {
            // Children are visited in descending Id order; each update changes values that a later
            // sibling's sum reads, so this order affects the results.
            string appSql = "select * from BL_Proj_data where ParentId='" + SafeSql(parentId) + "' order by Id DESC";
            DataTable dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);

            for (int i = 0; i < dtSrc.Rows.Count; i++)
            {
                // A style-121 node gets the totals of every style-121 node under its parent, at
                // any depth and the node itself included, minus its own current value, computed in
                // SQL from the column; siblings with LandSize 10, 20 and 30 give the first one 60
                // - 10 = 50.
                if (int.Parse(dtSrc.Rows[i]["Style"].ToString()) == 121)
                {
                    // Reset here because GetSumDataForeach only adds to these shared fields.
                    landSize = 0;
                    farm = 0;
                    baseFarm = 0;
                    base_Farm = 0;
                    build_Land = 0;
                    untapped = 0;

                    //先统计
                    if (HasChildNode(dtSrc.Rows[i]["ParentId"].ToString()))
                    {
                        GetSumDataForeach(dtSrc.Rows[i]["ParentId"].ToString());
                        appSql = "UPDATE BL_PROJ_APP SET LandSize=" + landSize + "-LandSize,Farm=" + farm + "-Farm,BaseFarm=" + baseFarm
                            + "-BaseFarm,Build_Land=" + build_Land + "-Build_Land,Untapped=" + untapped 
                            + "-Untapped,Base_Farm=" + base_Farm + "-Base_Farm" + " WHERE Proj_Data_Id='" + SafeSql(dtSrc.Rows[i]["Id"].ToString()) + "'";
                        CurrencyFunction.RunSql(appSql);
                    }
                }
                //无论叶不叶子节点都要继续遍历下去
                ForeachNodes(dtSrc.Rows[i]["Id"].ToString());
            }
        }

        /// <summary>
        /// 判断节点是不是有子节点
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        private bool HasChildNode(string nodeId)
        {
            bool tag = false;

            // Called with the parent of a style-121 node, so true means that parent has at least
            // two children, the node included.
            string appSql = "select count(*) As rowCount from BL_Proj_data where ParentId='" + SafeSql(nodeId) + "'";
            DataTable dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);

            //包含留白区先不算在里面，所以大于1
            if (int.Parse(dtSrc.Rows[0]["rowCount"].ToString()) > 1)
            {
                tag = true;
            }
            return tag;
        }

        /// <summary>
        /// Adds the first BL_PROJ_APP row of each style-121 node below parentId, at any depth, into
        /// the shared fields; nodes without an application row add nothing.
        /// </summary>
        private void GetSumDataForeach(string parentId)
        {
            string appSql = "select * from BL_Proj_data where ParentId='" + SafeSql(parentId) + "'";
            DataTable dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);

            for (int i = 0; i < dtSrc.Rows.Count; i++)
            {
                if (int.Parse(dtSrc.Rows[i]["Style"].ToString()) == 121)
                {
                    appSql = "select * from BL_PROJ_APP where Proj_Data_Id='" + SafeSql(dtSrc.Rows[i]["Id"].ToString()) + "'";
                    DataTable dtApp = CurrencyFunction.GetCurrentDataSql(appSql);

                    if (dtApp.Rows.Count > 0)
                    {
                        landSize += double.Parse(dtApp.Rows[0]["LandSize"].ToString());
                        farm += double.Parse(dtApp.Rows[0]["Farm"].ToString());
                        baseFarm += double.Parse(dtApp.Rows[0]["BaseFarm"].ToString());
                        build_Land += double.Parse(dtApp.Rows[0]["Build_Land"].ToString());
                        untapped += double.Parse(dtApp.Rows[0]["Untapped"].ToString());
                        base_Farm += double.Parse(dtApp.Rows[0]["Base_Farm"].ToString());
                    }
                }
                //无论叶不叶子节点都要继续遍历下去
                GetSumDataForeach(dtSrc.Rows[i]["Id"].ToString());
            }
        }

        private bool HasChild(DataTable dt, string sortOrder)
        {
            // The pattern matches the row's own Sort_Order and every one that begins with it, so
            // more than one match means another row extends it: with 01 and 0101, 01 counts 2 and
            // is a parent while 0101 counts 1 and is a leaf; a duplicate Sort_Order also counts as
            // a child.
            DataRow[] drTmps = dt.Select("Sort_Order like '" + SafeSql(sortOrder) + "%'");
            if (drTmps.Length > 1)
            {
                return true;
            }
            else
                return false;
        }

        #region 连线

        public string GetConnect(string appId, string style)
        {
            // Only the first matching ShowName is returned, or an empty string when the
            // application has no link of this style.
            string appSql = "SELECT ShowName FROM BL_PROJ_Connect WHERE AppId='" + SafeSql(appId) + "' AND Style=" + SqlInt(style);
            DataTable dtSrc = CurrencyFunction.GetCurrentDataSql(appSql);
            if (dtSrc.Rows.Count > 0)
            {
                return dtSrc.Rows[0]["ShowName"].ToString();
            }
            else
            {
                return "";
            }
        }

        public void InsertConnect(string appId, string style, string showName, string tableId, string projectId, string districtCode)
        {
            string styleValue = SqlInt(style);
            // Deleting first leaves exactly one row for this application and style after the call;
            // the count is taken after the delete, so the key suffix follows the reduced table.
            CurrencyFunction.RunSql("DELETE FROM BL_PROJ_Connect WHERE AppId='" + SafeSql(appId) + "' AND Style=" + styleValue);
            int AppRows = CurrencyFunction.GetTableRowsCount("BL_PROJ_Connect") + 1;
            string keyId = projectId + "-" + districtCode + "-" + AppRows;
            string appSql = "insert into BL_PROJ_Connect(Id,AppId,Style,ShowName,[TableId])  values('" +
                SafeSql(keyId) + "','" + SafeSql(appId) + "'," + styleValue + ",'" + SafeSql(showName) + "','" + SafeSql(tableId) + "')";
            CurrencyFunction.RunSql(appSql);
        }

        public void DeleteConnect(string appId, string style)
        {
            // Removes every link of this style for the application; a non-integer style throws in
            // SqlInt before the delete runs.
            string appSql = "DELETE FROM BL_PROJ_Connect WHERE appId='" + SafeSql(appId) + "' AND style=" + SqlInt(style);
            CurrencyFunction.RunSql(appSql);
        }

        #endregion
    }
}
