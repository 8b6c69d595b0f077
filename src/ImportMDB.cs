/*
 * Unpacks a zipped export package into SysParams.zipFileFolder and copies the rows of the
 * Model.mdb database inside it into the application's current database. ImportMdbFun loads a
 * package as a whole project, and ImportMdbFunAdd attaches one district's data tree to an existing
 * project. Both call UnZip first, which sets importMdb, the path that isOldData, AddImportDt,
 * InsertForeach and InsertData read from, so nothing else may run before it. The attach path walks
 * the package's BL_PROJ_DATA tree depth-first in InsertForeach, gives each node a new key and
 * copies its detail rows through InsertData. Progress goes out through the ImportProgress event,
 * and the temporary folder is removed at the end of a successful run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ADODB;
using Antu.SystemLayer;
using Antu.DataAccess;

namespace BuildLandBusiness
{
    /// <summary>
    /// Holds the package path given at construction and the extracted database path set by UnZip.
    /// Every import extracts into the shared SysParams.zipFileFolder, so two imports must not run
    /// at the same time.
    /// </summary>
    public class ImportMDB
    {
        /// <summary>
        /// Forwards subscriptions to the private importProgress delegate. The calls in this class
        /// pass the inner step and its total, then the outer step and its total, then a status
        /// text.
        /// </summary>
        public event ImportProgressDelegate ImportProgress
        {
            add { importProgress += value; }
            remove { importProgress -= value; }
        }
        /// <summary>
        /// A handler must be attached before any import starts, because every progress report
        /// invokes this delegate directly.
        /// </summary>
        private ImportProgressDelegate importProgress;
        /// <summary>
        /// Table helpers for the current database, used for lookups, deletes and the node inserts
        /// during an attach.
        /// </summary>
        private BL_PROJ_BUILD_TableClass blProjBuildClass = new BL_PROJ_BUILD_TableClass();
        private BL_PROJ_DATA_TableClass blProjDataClass = new BL_PROJ_DATA_TableClass();
        private SysTableClass sysTableClass = new SysTableClass();
        /// <summary>
        /// Full path of ExportMdb\Model.mdb inside the extracted folder. UnZip assigns it; if
        /// extraction throws before that point, it keeps its earlier value.
        /// </summary>
        private string importMdb;
        private string zipFilePath;
        /// <summary>
        /// Set by ImportMdbFunAdd from isOldData and read by InsertData. ImportMdbFun keeps its own
        /// local flag instead.
        /// </summary>
        private bool IsOld = false;
        /// <summary>
        /// Only stores the archive path; nothing is opened or extracted until an import method is
        /// called.
        /// </summary>
        public ImportMDB(string _zipFilePath)
        {
            zipFilePath = _zipFilePath;
        }

        /// <summary>
        /// 附加数据包到项目
        /// 1、工程综合信息
        /// 2、土地征收补偿方案
        /// 3、规划条件和地价
        /// 4、用地预审预报信息
        /// </summary>
        /// <param name="proId"></param>
        public void ImportMdbFunAdd(string proId)
        {
            // Read first so that the target project's GUID can later name the folder that receives
            // the package's attachments.
            DataTable dtPro = blProjBuildClass.GetData(proId);
            // The four top-level node styles, processed in this order. AddImportDt maps them to
            // parent styles 1, 2, 3 and 4. Style 12 must come first, because it copies the
            // BL_PROJ_Connect rows that the later styles rewrite.
            int[] Style = new int[4] { 12, 22, 32,42 };
            //判断当前项目的code
            string projectCtnCode = blProjBuildClass.Get_CtnCode(proId);

            //解压文件
            UnZip(1);
            // Must follow UnZip, because the probe query runs against importMdb.
            IsOld = isOldData();//老的PHD数据
            //单个mdb的行政区代码
            string ctnCode = blProjBuildClass.GetCtnCode(importMdb);


            // Counts the rows this project already holds for the package's district, for example
            // Proj_Id 'ABC' with DistrictCode '510100'. SqlText doubles any quote inside either
            // value.
            string sql = "select count(*) As RowCount from BL_PROJ_DATA where Proj_Id='" + SqlText(proId) + "' and DistrictCode='" + SqlText(ctnCode) + "'";
            DataTable dtProData = CurrencyFunction.GetCurrentDataSql(sql);
            // CheckImportCtnCode is compared against three results here: 1 refuses the import, 3
            // refuses it after the overwrite prompt, and 4 renames the project's district after
            // the copy. Any other result imports without renaming.
            if (SysTableClass.CheckImportCtnCode(ctnCode, projectCtnCode) ==1)//1表示相同行政区
            {
                MessageBox.Show("导入行政区与当前行政区为同一行政区,不允许导入!", "导入失败？", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else
            {
                // When the district is already present, the user chooses between deleting its data
                // and stopping. The delete key is proId + "-" + ctnCode, so 'ABC' and '510100'
                // give 'ABC-510100'.
                if (int.Parse(dtProData.Rows[0]["RowCount"].ToString()) > 0)
                {
                    if (MessageBox.Show("当前项目已包含该行政区,确定覆盖吗？", "覆盖", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        blProjDataClass.DeleteAllData(proId + "-" + ctnCode);
                    }
                    else
                    {
                        return;
                    }
                }
                if (SysTableClass.CheckImportCtnCode(ctnCode, projectCtnCode) == 3)
                {
                    MessageBox.Show("导入行政区包含当前行政区,不允许导入!", "导入行政区包含当前行政区,不允许导入!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else
                {

                    // Each pass clears old nodes if needed, copies one top-level branch and
                    // reports progress.
                    for (int i = 0; i < Style.Length; i++)

                    {
                        // Only styles 12 and 42 remove an existing node of the same district
                        // first. ExistCtnData returns that node's Id through newtablekeyid, and
                        // DeleteForeach removes it by that Id.
                        if (Style[i] == 12 || (Style[i] == 42))
                        {
                            string newtablekeyid = "";//Proj_Data_Id

                            if (blProjDataClass.ExistCtnData(proId, ctnCode, Style[i], out newtablekeyid))
                            {
                                blProjDataClass.DeleteForeach(newtablekeyid, Style[i]);
                            }
                        }
                        // The 2 selects attach mode, which lets AddImportDt reuse an existing
                        // style-12 or style-42 node of a related district as the parent.
                        AddImportDt(proId, ctnCode, Style[i], 2);
                        // i runs from 0 to 3 against a total of 4, so the loop itself reports at
                        // most 3 of 4; the completion call below reports 1 of 1.
                        importProgress(1, 1, i, Style.Length, "正在导入数据...");
                    }

                    // For result 4, the project's district name is updated after all branches are
                    // copied.
                    if (SysTableClass.CheckImportCtnCode(ctnCode, projectCtnCode) == 4)
                    {
                        blProjBuildClass.UpdateCtnName(proId, ctnCode);
                    }
                    #region

                    //导入工程附件
                    sql = "select [GUID] from BL_PROJ_BUILD";
                    // Attachments sit in the package under ExportMdb\<package GUID>\ and are
                    // copied under the target project's GUID from dtPro, so they join the existing
                    // project. This read needs at least one BL_PROJ_BUILD row in the package.
                    DataTable dt1 = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
                    string gUID = dt1.Rows[0]["GUID"].ToString();
                    if (System.IO.Directory.Exists(SysParams.zipFileFolder + @"ExportMdb\" + gUID + @"\"))
                        CopyDirClass.CopyDir(SysParams.zipFileFolder + @"ExportMdb\" + gUID + @"\", SysParams.strFileFolder + dtPro.Rows[0]["GUID"].ToString() + @"\");
                    #endregion 
                    importProgress(1, 1, 1, 1, "完成");
                    // Removing the extracted folder means the next UnZip starts from an empty
                    // location.
                    if (Directory.Exists(SysParams.zipFileFolder))
                        Directory.Delete(SysParams.zipFileFolder, true);
                    MessageBox.Show("数据导入成功进行", "数据导入成功进行", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        /// <summary>
        /// 导入插入conncet表
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="ctnCode"></param>
        /// <param name="style"></param>
        /// <param name="importType">2:附加到项目</param>
        private void AddImportDt(string projectId, string ctnCode, int style, int importType)
        {
            // Copies one top-level branch of the package under the project. First it picks the
            // node in the current database that becomes the parent, then it copies connect rows
            // for style 12, then it recurses from the package's root node of the mapped parent
            // style.
            DataTable dt = new DataTable();
            string sql = "";
            string parentId = "";
            int parentStyle = 0;
            // Maps 12 to 1, 22 to 2, 32 to 3 and 42 to 4. Any other style leaves parentStyle at 0.
            switch (style)
            {
                case 12:
                    parentStyle = 1;
                    break;
                case 22:
                    parentStyle = 2;
                    break;
                case 32:
                    parentStyle = 3;
                    break;
                case 42:
                    parentStyle = 4;
                    break;
            }
            // For styles 12 and 42 in attach mode, an existing node of the same style in any
            // district returned by GetCtnCode becomes the parent. That value goes straight inside
            // IN (...), so it must already be a SQL list, and ctnCode must parse as an int.
            if ((style == 12 || style == 42) && importType == 2)
            {
                string belongCtnCode = sysTableClass.GetCtnCode(int.Parse(ctnCode));
                sql = "select * from BL_PROJ_DATA where [Proj_Id]= '" + SqlText(projectId) + "' AND [Style]=" + style + " AND [DistrictCode] in (" + belongCtnCode + ") ";
                dt = CurrencyFunction.GetCurrentDataSql(sql);
                if (dt.Rows.Count > 0)
                {
                    parentId = dt.Rows[0]["Id"].ToString();
                }
                else
                {
                    // When no matching node exists, the project's own node of the parent style is
                    // used. Rows[0] throws if the project has none.
                    dt = blProjDataClass.GetDataByStyle(projectId, parentStyle);
                    parentId = dt.Rows[0]["Id"].ToString();
                }
            }
            else
            {
                dt = blProjDataClass.GetDataByStyle(projectId, parentStyle);
                parentId = dt.Rows[0]["Id"].ToString();
            }

            // Every package BL_PROJ_Connect row is copied with a new Id, while AppId and TableID
            // keep their package values. InsertForeach later repoints them with updates for styles
            // 121/111, 22 and 32, which is why these rows must exist before those branches run.
            if (style == 12)
            {
                sql = "select * from BL_PROJ_Connect";
                dt = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string cid = CurrencyFunction.GetTableKeyID(projectId, ctnCode, "BL_PROJ_Connect");
                        sql = "insert into BL_PROJ_Connect([Id],[AppId],[Style],[ShowName],[TableID]) values ('" + SqlText(cid) + "','" + SqlText(dt.Rows[i]["AppId"].ToString()) + "'," +
                            int.Parse(dt.Rows[i]["Style"].ToString()) + ",'" + SqlText(dt.Rows[i]["ShowName"].ToString()) + "','" + SqlText(dt.Rows[i]["TableID"].ToString()) + "')";
                        CurrencyFunction.RunSql(sql);
                    }
                }
            }
            //导入地块数据属性表
            sql = "select Id from BL_PROJ_DATA where Style=" + parentStyle;
            dt = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
            InsertForeach(dt.Rows[0]["Id"].ToString(), parentId, projectId, parentStyle);
        }
        /// <summary>
        /// 清空导入的mdb临时表
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="ProId"></param>
        private void ClearMDBOther(DataTable dt, string ProId)
        {
            string sql = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i]["tableName"].ToString() != "BL_PROJ_BUILD")     //  为避免异步加载地块时误删工程基本信息表 检测                  
                {                                                            //                           
                    if (dt.Rows[i]["tableName"].ToString() == "BL_PROJ_DATA")
                    {
                        sql = "delete from " + dt.Rows[i]["tableName"].ToString() + " where [Id] like '" + SqlText(ProId) + "%' and Style<>1 and Style<>2 and Style<>3 and Style<>4 and Style<>31 and Style<>41";
                        CurrencyFunction.RunSql(sql);
                    }
                    else
                    {
                        sql = "delete from " + dt.Rows[i]["tableName"].ToString() + " where [Id] like '" + SqlText(ProId) + "%'";
                        CurrencyFunction.RunSql(sql);
                    }
                }
            }
        }
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="parentIdByImport"></param>
        /// <param name="parentId"></param>
        private void InsertForeach(string parentIdByImport, string parentId, string projectId, int parentStyle)
        {
            // Reads the package children of one node, sorted by the number that follows the first
            // 44 characters of Id. cInt makes a suffix of 10 sort after 9, where text order would
            // put it before.
            string sql = "select * from BL_PROJ_DATA where ParentId='" + SqlText(parentIdByImport) + "' order by cInt(mid(Id,45, Len(Id)-44))";
            DataTable dt = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each child gets a new BL_PROJ_DATA key from GetTableKeyID for the child's own
                // district.
                string tableKeyId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_PROJ_DATA");


                // Pure grouping nodes (12, 22, 222, 32, 322) are inserted with TableReId "0".
                // Nodes backed by a detail table first copy their detail rows through InsertData
                // and then insert the node carrying the new detail key.
                if (dt.Rows[i]["Style"].ToString() == "12")
                {
                    blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), "0");
                }
                else
                {
                    // Copies the BL_PROJ_APP rows with a new Id, projectId and the new node key in
                    // their first three columns. The package's old app Id is then looked up, and
                    // connect rows of this project that point to it are moved to the new Id.
                    if (dt.Rows[i]["Style"].ToString() == "121" || dt.Rows[i]["Style"].ToString() == "111")
                    {
                        string strimportId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_PROJ_APP");//插入的app表的Id
                        string[] dtcolname = new string[] { strimportId, projectId, tableKeyId };
                        InsertData("BL_PROJ_APP", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strimportId);

                        string appId = CurrencyFunction.GetCurrentDataByImport(dt.Rows[i]["Id"].ToString(), "Proj_Data_Id", "BL_PROJ_APP", importMdb).Rows[0]["Id"].ToString();
                        sql = "update BL_PROJ_Connect set AppId='" + SqlText(strimportId) + "' where AppId='" + SqlText(appId) + "' And Id like '" + SqlText(projectId) + "%'";
                        CurrencyFunction.RunSql(sql);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "22")
                    {
                        // Connect rows whose TableID held the package node Id are moved to the new
                        // key. Only Ids starting with projectId are touched, so other projects'
                        // rows stay as they are.
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), "0");

                        sql = "update BL_PROJ_Connect set [TableID]='" + SqlText(tableKeyId) + "' where [TableID]='" + SqlText(dt.Rows[i]["Id"].ToString()) + "'And Id like '" + SqlText(projectId) + "%'";
                        CurrencyFunction.RunSql(sql);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "221")
                    {
                        // The class row is copied first. Its detail and table-setting rows are
                        // copied only when the class row now exists under the new key. They are
                        // found through the package class Id and get the new class key as their
                        // second column.
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_Land_Class");//插入的221表的Id
                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };
                        InsertData("BL_Land_Class", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);
                        if (CurrencyFunction.GetCurrentData(tableKeyId, "Proj_Data_Id", "BL_Land_Class").Rows.Count > 0)
                        {
                            string strfloorcId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_Land_Class_Detail");//层Id
                            string classId = CurrencyFunction.GetCurrentDataByImport(dt.Rows[i]["Id"].ToString(), "Proj_Data_Id", "BL_Land_Class", importMdb).Rows[0]["Id"].ToString();
                            string[] dtfloor = new string[] { strfloorcId, strappId };
                            InsertData("BL_Land_Class_Detail", "Fid", classId, dtfloor);

                            string strtablesetcId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_LandTableSetting");//层Id
                            string[] dttableset = new string[] { strtablesetcId, strappId };
                            InsertData("BL_LandTableSetting", "Lid", classId, dttableset);
                        }
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "222")//征地补偿  目录节点
                    {
                        // A grouping node with no detail table.
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), "0");
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "2221")
                    {
                        // Copies the parameter rows linked to the package node, giving them the
                        // new key, the row's district and the new node key.
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_LandParamter");//插入的2221表的Id


                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };

                        InsertData("BL_LandParamter", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);

                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "2222")
                    {
                        // Copies the BL_Land rows, then the BL_Land_Detail rows found through the
                        // package's BL_Land Id. The detail rows take strfloor as their key and
                        // strappId as their link.
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_Land");//插入的2222表的Id
                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };

                        InsertData("BL_Land", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);


                        string strfloor = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_Land_Detail");//层Id

                        if (CurrencyFunction.GetCurrentData(tableKeyId, "Proj_Data_Id", "BL_Land").Rows.Count > 0)
                        {
                            string parentID_ = CurrencyFunction.GetCurrentDataByImport(dt.Rows[i]["Id"].ToString(), "Proj_Data_Id", "BL_Land", importMdb).Rows[0]["Id"].ToString();
                            string[] dtfloor = new string[] { strfloor, strappId };
                            InsertData("BL_Land_Detail", "Pid", parentID_, dtfloor);
                        }
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "2223")
                    {
                        // Copies the file-list rows of the package node under the new node key.
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_File_List");//插入的queding
                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };
                        InsertData("BL_File_List", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "32")
                    {

                        // Same TableID rewrite as for style 22, applied to this branch's grouping
                        // node.
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), "0");

                        sql = "update BL_PROJ_Connect set [TableID]='" + SqlText(tableKeyId) + "' where [TableID]='" + SqlText(dt.Rows[i]["Id"].ToString()) + "'And Id like '" + SqlText(projectId) + "%'";
                        CurrencyFunction.RunSql(sql);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "321")
                    {
                        // Mirrors the style 221 case for the BL_Plot_Class tables, which link by
                        // Fid and Lid.
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_Plot_Class");//插入的321表的Id
                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };
                        InsertData("BL_Plot_Class", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);
                        if (CurrencyFunction.GetCurrentData(tableKeyId, "Proj_Data_Id", "BL_Plot_Class").Rows.Count > 0)
                        {
                            string strfloorcId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_Plot_Class_Detail");//层Id
                            string classId = CurrencyFunction.GetCurrentDataByImport(dt.Rows[i]["Id"].ToString(), "Proj_Data_Id", "BL_Plot_Class", importMdb).Rows[0]["Id"].ToString();
                            string[] dtfloor = new string[] { strfloorcId, strappId };
                            InsertData("BL_Plot_Class_Detail", "Fid", classId, dtfloor);

                            string strtablesetcId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_PlotTableSetting");//层Id
                            string[] dttableset = new string[] { strtablesetcId, strappId };
                            InsertData("BL_PlotTableSetting", "Lid", classId, dttableset);


                        }
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "322")//征地补偿  目录节点
                    {
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), "0");
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "3221")
                    {
                        // Mirrors the style 2221 case for BL_PlotParamter.
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_PlotParamter");//插入的3221表的Id


                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };

                        InsertData("BL_PlotParamter", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);

                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "3222")
                    {
                        // Mirrors the style 2222 case for BL_Plot and BL_Plot_Detail.
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_Plot");//插入的3222表的Id
                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };
                        InsertData("BL_Plot", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);

                        string strfloor = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_Plot_Detail");//层Id

                        if (CurrencyFunction.GetCurrentData(tableKeyId, "Proj_Data_Id", "BL_Plot").Rows.Count > 0)
                        {
                            string parentID_ = CurrencyFunction.GetCurrentDataByImport(dt.Rows[i]["Id"].ToString(), "Proj_Data_Id", "BL_Plot", importMdb).Rows[0]["Id"].ToString();
                            string[] dtfloor = new string[] { strfloor, strappId };
                            InsertData("BL_Plot_Detail", "Pid", parentID_, dtfloor);
                        }

                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "3223")
                    {
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_File_List");//插入的queding
                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };
                        InsertData("BL_File_List", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "42")//用地预审预报
                    {
                        // A style-42 node is inserted with its file-list rows copied under the new
                        // key.
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_File_List");//插入的queding
                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };
                        InsertData("BL_File_List", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);
                        blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                    }
                    else if (dt.Rows[i]["Style"].ToString() == "41")//用地预审预报
                    {
                        // A project keeps one style-41 node. If none exists, the file rows point
                        // at the new key and the node is inserted. Otherwise the file rows join
                        // the existing node and no node is inserted. Nothing inserts a style-41
                        // node between the two ExistRecord calls, so both give the same answer.
                        string imporGuId = "";
                        if (!blProjDataClass.ExistRecord(41, projectId))
                        {
                            imporGuId = tableKeyId;
                        }
                        else
                        {
                            imporGuId = blProjDataClass.GetDataByStyle(projectId, 41).Rows[0]["Id"].ToString();
                        }
                        string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_File_List");//插入的queding
                        string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), imporGuId };
                        InsertData("BL_File_List", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);
                        if (!blProjDataClass.ExistRecord(41, projectId))
                        {
                            blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                        }

                    }
                    else if (dt.Rows[i]["Style"].ToString() == "21" || dt.Rows[i]["Style"].ToString() == "31")//征地拆迁和拆迁补偿
                    {
                        // Styles 21 and 31 are copied only when the project has no node of that
                        // style yet. Their detail rows go to BL_Land_Class.
                        if (!blProjDataClass.ExistRecord(int.Parse(dt.Rows[i]["Style"].ToString()), projectId))
                        {
                            string strappId = CurrencyFunction.GetTableKeyID(projectId, dt.Rows[i]["DistrictCode"].ToString(), "BL_Land_Class");//插入的221表的Id
                            string[] dtcolname = new string[] { strappId, dt.Rows[i]["DistrictCode"].ToString(), tableKeyId };
                            InsertData("BL_Land_Class", "Proj_Data_Id", dt.Rows[i]["Id"].ToString(), dtcolname);
                            blProjDataClass.InsertData(tableKeyId, projectId, parentId, dt.Rows[i]["DistrictCode"].ToString(), int.Parse(dt.Rows[i]["Style"].ToString()), dt.Rows[i]["ShowName"].ToString(), strappId);
                        }
                    }
                }
                // Depth-first recursion with the new key as the parent. It stops at nodes that
                // have no children in the package. A style matched by no branch above inserts
                // nothing, yet its children are still visited.
                InsertForeach(dt.Rows[i]["Id"].ToString(), tableKeyId, projectId, parentStyle);
            }
        }
        private void InsertData(string tableName, string colName, string colValue, string[] colValues)
        {
            // Copies every package row of tableName whose colName equals colValue into the same
            // table of the current database. The column list comes from the package schema, so
            // both tables need the same column names. The first colValues.Length columns are
            // replaced by position, and the remaining columns are copied.
            List<string> volume = new List<string>();
            string sql = "select * from " + tableName + " where " + colName + "='" + SqlText(colValue) + "'";
            DataTable dt = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
            // n is the column count of the package table and is used for every row.
            int n = dt.Columns.Count;
            string colname = "";
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                if (colname == "")
                {
                    colname = "[" + dt.Columns[j].ColumnName + "]";
                }
                else
                {
                    colname += ",[" + dt.Columns[j].ColumnName + "]";
                }
            }
            // Counter for keys derived for rows after the first, shared across all rows of this
            // call.
            int sequence = 0;
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                string values = "";
                for (int k = 0; k < n; k++)
                {
                    if (k < colValues.Length)
                    {
                        if (values == "")
                        {
                            // Only the first column takes this branch, because SqlValue never
                            // returns an empty string. The first row uses colValues[0] as given.
                            if (j == 0)
                            {
                                values = SqlValue(colValues[k]);
                            }
                            else
                            {
                                // Later rows get a derived key. The text after character 37 is
                                // split on '-', so "…-510100-7" gives parts 510100 and 7, and the
                                // rows get suffixes 7, 8, 9 and so on. Replaced columns other than
                                // the first repeat the same value in every row.
                                string[] notestr = colValues[k].Substring(37).Split('-');
                                if (sequence == 0)
                                {
                                    sequence = (int.Parse(notestr[1]) + 1);
                                }
                                else
                                    sequence += 1;
                                values = SqlValue(colValues[k].Substring(0, 36) + "-" + notestr[0] + "-" + sequence);
                            }
                        }
                        else
                        {
                            values += "," + SqlValue(colValues[k]);
                        }
                    }
                    else
                    {
                        if (values == "")
                        {
                            // Proj_Money is written as null unless Function.IsNumeric accepts its
                            // text.
                            if (dt.Columns[k].ColumnName == "Proj_Money")
                            {
                                if (Function.IsNumeric(dt.Rows[j][k].ToString()))
                                {
                                    values = SqlValue(dt.Rows[j][k].ToString());
                                }
                                else
                                {
                                    values = "null";
                                }
                            }
                            else
                            {
                                // In old packages each According_As value is also kept in volume,
                                // so it can be written a second time into PRO_BUILD_REV.
                                if (IsOld)
                                {
                                    if (dt.Columns[k].ColumnName == "According_As")
                                    {
                                        values = SqlValue(dt.Rows[j][k].ToString());
                                        volume.Add(values);
                                    }
                                    else
                                    {
                                        values = SqlValue(dt.Rows[j][k].ToString());
                                    }
                                }
                                else
                                {
                                    values = SqlValue(dt.Rows[j][k].ToString());
                                }
                            }
                        }
                        else
                        {
                            if (dt.Columns[k].ColumnName == "Proj_Money")
                            {
                                if (Function.IsNumeric(dt.Rows[j][k].ToString()))
                                {
                                    values += "," + SqlValue(dt.Rows[j][k].ToString());
                                }
                                else
                                {
                                    values += ",null";
                                }
                            }
                            else
                            {
                                if (IsOld)
                                {
                                    if (dt.Columns[k].ColumnName == "According_As")
                                    {
                                        string notes = SqlValue(dt.Rows[j][k].ToString());
                                        values += "," + notes;
                                        volume.Add(notes);
                                    }
                                    else
                                    {
                                        values += "," + SqlValue(dt.Rows[j][k].ToString());
                                    }
                                }
                                else
                                {
                                    values += "," + SqlValue(dt.Rows[j][k].ToString());
                                }
                            }
                        }
                    }
                }
                // The extra column name is added once, while the first row is built, and the
                // header is reused for every later row.
                if (volume.Count != 0 && j == 0)
                {
                    colname += ",[PRO_BUILD_REV]";
                }
                // Each row contributes one According_As value in order, so volume[j] belongs to
                // row j.
                if (volume.Count != 0)
                {
                    values = values + "," + volume[j];
                }
                sql = "insert into " + tableName + " (" + colname + ") values (" + values + ")";
                CurrencyFunction.RunSql(sql);
            }
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes so the text can sit inside a quoted SQL literal: O'Neil
            // becomes O''Neil.
            return value.Replace("'", "''");
        }

        private static string SqlValue(string value)
        {
            // An empty string becomes the literal null, "True" or "False" is written unquoted, and
            // anything else is quoted: "3.5" becomes '3.5'.
            if (value == "")
                return "null";
            if (value == "True" || value == "False")
                return value;
            return "'" + SqlText(value) + "'";
        }
        /// <summary>
        /// 判断是否是老数据
        /// </summary>
        public bool isOldData()
        {
            // Treats the package as old when querying column fill_sea of bl_proj_app throws. Any
            // exception counts, including a missing or unreadable importMdb.
            bool isOld = false;
            string sql = "select fill_sea from bl_proj_app";
            try
            {
                CurrencyFunction.RunSqlByImportDB(sql, importMdb);
                isOld = false;
            }
            catch
            {
                isOld = true;
            }
            return isOld;
        }
        /// <summary>
        /// 从Mdb文件中导入到私有的Mdb数据库文件中
        /// </summary>
        public void ImportMdbFun(out string proId)
        {
            // Each row of dt names one table under "tableName"; the list sets which tables are
            // copied and in what order.
            DataTable dt = blProjDataClass.CreateDt();
            UnZip(1);
            string sql = "select GUId from BL_PROJ_BUILD";
            DataTable importdt = CurrencyFunction.RunSqlByImportDB(sql, importMdb);


            // A local flag; the IsOld field read by InsertData is not set on this path.
            bool isOld = isOldData();//老的PHD数据

            // The out value is the first column of the package's first BL_PROJ_BUILD row. It is
            // set before the overwrite prompt, so the caller receives it even when the user
            // declines.
            proId = importdt.Rows[0][0].ToString();//记录项目Id
            sql = "select count(*) As RowCount from BL_PROJ_BUILD where [GUId]='" + SqlText(proId) + "'";
            DataTable seldt = CurrencyFunction.GetCurrentDataSql(sql);
            // When the project already exists, the user either deletes all of its data and
            // continues, or stops.
            if (int.Parse(seldt.Rows[0]["RowCount"].ToString()) > 0)
            {
                if (MessageBox.Show("当前项目系统已存在,确定覆盖吗？", "覆盖", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    //清空数据
                    blProjDataClass.DeleteAllData(proId);

                }
                else
                {
                    return;
                }

            }
            //转移附件数据
            if (System.IO.Directory.Exists(SysParams.zipFileFolder + @"ExportMdb\" + proId + @"\"))
                CopyDirClass.CopyDir(SysParams.zipFileFolder + @"ExportMdb\" + proId + @"\", SysParams.strFileFolder + proId + @"\");

            // Lists the package's tables; a table named in dt but missing from the package is
            // skipped.
            DataTable dtImportTable = SysParams.GetDataTable(importMdb);//请导入数据库的所有的表


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string tablename = dt.Rows[i]["tableName"].ToString();
                if (dtImportTable.Select("table_name='" + tablename + "'").Length > 0)
                {
                    List<string> volume = new List<string>();
                    DataTable dtValue = new DataTable();
                    dtValue.Columns.Add("RowValue");


                    sql = "select * from " + dt.Rows[i]["tableName"].ToString() + " Order By Id";
                    DataTable dtTemp = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
                    int n = dtTemp.Columns.Count;

                    // The six long tables, compared case-insensitively, are loaded in one call
                    // through ConnectADODBOpea. All other tables are copied row by row with INSERT
                    // statements.
                    if (tablename.ToUpper() != "BL_LAND_DETAIL" && tablename.ToUpper() != "BLXZ_LAND_DETAIL" && tablename.ToUpper() != "BLBH_LAND_DETAIL" && tablename.ToUpper() != "BL_LAND" && tablename.ToUpper() != "BLXZ_LAND" && tablename.ToUpper() != "BLBH_LAND")  //非长表表
                    {
                        // Builds one values string per package row and keeps them in dtValue, so
                        // the column header can be built once afterwards.
                        for (int j = 0; j < dtTemp.Rows.Count; j++)
                        {
                            string values = "";
                            for (int k = 0; k < n; k++)
                            {
                                if (values == "")
                                {
                                    if (dtTemp.Columns[k].ColumnName == "Proj_Money")
                                    {
                                        if (Function.IsNumeric(dtTemp.Rows[j][k].ToString()))
                                        {
                                            values = SqlValue(dtTemp.Rows[j][k].ToString());
                                        }
                                        else
                                        {
                                            values = "null";
                                        }
                                    }
                                    else
                                    {
                                        if (isOld)
                                        {
                                            if (dtTemp.Columns[k].ColumnName == "According_As")
                                            {
                                                values = SqlValue(dtTemp.Rows[j][k].ToString());
                                                volume.Add(values);
                                            }
                                            else
                                            {
                                                values = SqlValue(dtTemp.Rows[j][k].ToString());
                                            }
                                        }
                                        else
                                        {
                                            values = SqlValue(dtTemp.Rows[j][k].ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    if (dtTemp.Columns[k].ColumnName == "Proj_Money")
                                    {
                                        if (Function.IsNumeric(dtTemp.Rows[j][k].ToString()))
                                        {
                                            values += "," + SqlValue(dtTemp.Rows[j][k].ToString());
                                        }
                                        else
                                        {
                                            values += ",null";
                                        }
                                    }
                                    else
                                    {
                                        if (isOld)
                                        {
                                            if (dtTemp.Columns[k].ColumnName == "According_As")
                                            {
                                                string notes = SqlValue(dtTemp.Rows[j][k].ToString());
                                                values += "," + notes;
                                                volume.Add(notes);
                                            }
                                            else
                                            {
                                                values += "," + SqlValue(dtTemp.Rows[j][k].ToString());
                                            }
                                        }
                                        else
                                        {
                                            values += "," + SqlValue(dtTemp.Rows[j][k].ToString());
                                        }
                                    }
                                }
                            }
                            DataRow dr = dtValue.NewRow();
                            dr["RowValue"] = values;
                            dtValue.Rows.Add(dr);
                        }

                        string field = "";

                        for (int k = 0; k < dtTemp.Columns.Count; k++)
                        {
                            if (field == "")
                            {
                                field = "[" + dtTemp.Columns[k].ColumnName + "]";
                            }
                            else
                            {
                                field += ",[" + dtTemp.Columns[k].ColumnName + "]";
                            }
                        }
                        // In an old package with an According_As column, every row adds one value
                        // to volume. The counts then match, and volume[k] is the value for row k.
                        if (volume.Count != 0)
                        {
                            field += ",[PRO_BUILD_REV]";
                        }
                        for (int k = 0; k < dtValue.Rows.Count; k++)
                        {
                            string values = dtValue.Rows[k]["RowValue"].ToString();
                            if (dtValue.Rows.Count == volume.Count)
                            {
                                values = values + "," + volume[k];
                            }
                            sql = "insert into " + dt.Rows[i]["tableName"].ToString() + " (" + field + ") values (" + values + ")";
                            CurrencyFunction.RunSql(sql);
                            // Reports the row index against the row count as the inner step, and
                            // the table index against the table count as the outer step.
                            importProgress(k, dtValue.Rows.Count, i, dt.Rows.Count, "正在导入数据...");
                        }
                    }
                    else  //长表 一次性解决 
                    {
                        // An empty long table is skipped, and only a progress report is made.
                        if (dtTemp.Rows.Count > 0)//几率长表无数据时会
                        {
                            SysParams.ConnectADODBOpea(tablename, dtTemp, "");
                            importProgress(1, dtTemp.Rows.Count, i, dt.Rows.Count, "正在导入数据...");
                        }
                        else importProgress(1, 1, i, dt.Rows.Count, "正在导入数据...");
                    }
                }
            }


            // When the package project has no style-127 node, one is added to the current
            // database. Its Id is proId-district-(largest numeric suffix + 1), so a maximum of 57
            // gives …-58. District, ParentId and TableReId come from the style-124 node, which
            // must exist.
            sql = "select * from BL_PROJ_DATA where proj_id='" + SqlText(proId) + "' and Style=127";
            DataTable dt_ = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
            if (dt_.Rows.Count == 0)
            {
                sql = "select MAX(clng(Mid (Id,45, len(Id)-44))) AS maxID from BL_PROJ_DATA where proj_id='" + SqlText(proId) + "'";
                // The maximum is read from the package, which matches the rows just copied, so the
                // new Id does not collide with them.
                DataTable maxID = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
                int rowNum = int.Parse(maxID.Rows[0][0].ToString()) + 1;

                sql = "select * from BL_PROJ_DATA where proj_id='" + SqlText(proId) + "'  and Style=124";
                DataTable dt1 = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
                string ctnCode = dt1.Rows[0]["DistrictCode"].ToString();
                

                string ParentId = dt1.Rows[0]["ParentId"].ToString();
                string OfficeId = dt1.Rows[0]["TableReId"].ToString();


                string newProj_Data_Id = proId + "-" + ctnCode + "-" + rowNum.ToString();
                sql = "insert into BL_PROJ_DATA (Id,Proj_Id ,ParentId,DistrictCode,Style,ShowName,TableReId)  values ('" + SqlText(newProj_Data_Id) + "','" + SqlText(proId) + "','" + SqlText(ParentId) + "','" +
                   SqlText(ctnCode) + "',127,'国土现状调查详情','" + SqlText(OfficeId) + "')";
                CurrencyFunction.RunSql(sql);
            }

            sql = "select * from BL_PROJ_APP where proj_id='" + SqlText(proId) + "'";
            DataTable datt = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
            // The version is read from the package's first BL_PROJ_APP row. Below 6, the copied
            // project has file numbers cleared, is moved to version 6 with HD, SJD and BHYJJBNT
            // set to 0, and has three area fields blanked.
            if (int.Parse(datt.Rows[0]["version"].ToString()) < 6)//处理老项目版本
            {
                sql = "update bl_file_list set file_no='' where Proj_Data_Id like '" + SqlText(proId) + "%' ";
                CurrencyFunction.RunSql(sql);
                sql = "update BL_PROJ_APP set version=6,HD=0,SJD=0,BHYJJBNT=0 where Proj_Id='" + SqlText(proId) + "'";
                CurrencyFunction.RunSql(sql);
                sql = "update BL_PROJ_CTNAREA set SJDMJ='',HDMJ='',BHYNTMJ='' where Pid like'" + SqlText(proId) + "%'";
                CurrencyFunction.RunSql(sql);
            }
            // Final report, 1 of 1 for both steps.
            importProgress(1, 1, 1, 1, "");
            if (Directory.Exists(SysParams.zipFileFolder))
                Directory.Delete(SysParams.zipFileFolder, true);
            MessageBox.Show("数据导入成功进行", "数据导入成功进行", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 清空导入的mdb临时表
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="ProId"></param>
        private void ClearMDB(DataTable dt, string ProId)
        {
            // Deletes from each listed table every row whose Id starts with ProId; 'ABC%' matches
            // 'ABC-510100-3'.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string sql = "delete from " + dt.Rows[i]["tableName"].ToString() + " where [Id] like '" + SqlText(ProId) + "%'";
                CurrencyFunction.RunSql(sql);
            }
        }
        /// <summary>
        /// 解压
        /// </summary>
        private void UnZip(int style)
        {
            // An existing folder is deleted and recreated so that no file from an earlier package
            // remains. A missing folder is not created here.
            if (Directory.Exists(SysParams.zipFileFolder))
            {
                Directory.Delete(SysParams.zipFileFolder, true);
                Directory.CreateDirectory(SysParams.zipFileFolder);
            }
            try
            {
                // Extraction progress reaches the same event through zip_ZipProgress.
                Zip zip = new Zip();
                zip.ZipProgress += new ZipProgressDelegate(zip_ZipProgress);
                zip.UnZip(zipFilePath, SysParams.zipFileFolder);
                // The database is expected at ExportMdb\Model.mdb inside the archive.
                importMdb = SysParams.zipFileFolder + @"ExportMdb\Model.mdb";


                // The package GUID is read only so that attachments can be copied when style is 0.
                // Both callers in this class pass 1 and copy attachments themselves.
                string sql = "select [GUID] from BL_PROJ_BUILD";
                DataTable dt1 = CurrencyFunction.RunSqlByImportDB(sql, importMdb);
                string gUID = dt1.Rows[0]["GUID"].ToString();
                if (style == 0)
                {
                    //加载工程信息
                    //转移附件数据
                    if (System.IO.Directory.Exists(SysParams.zipFileFolder + @"ExportMdb\" + gUID + @"\"))
                        CopyDirClass.CopyDir(SysParams.zipFileFolder + @"ExportMdb\" + gUID + @"\", SysParams.strFileFolder + gUID + @"\");
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad archive, a missing database or an empty
                // BL_PROJ_BUILD, is shown in a message box and swallowed. Callers are not told and
                // continue with whatever importMdb holds.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Relays extraction progress with the status text replaced, so handlers see which phase is
        /// running.
        /// </summary>
        private void zip_ZipProgress(long progress, long count, int fileProgress, int fileCount, string currFile)
        {
            importProgress(progress, count, fileProgress, fileCount, "正在解压数据...");
        }

    }
}
