/*
 * Exports one project into a zip archive. StartExport clears the export folder at
 * SysParams.strMdbPath and calls CreateAccessMDB.CreateMDB. Through ExportMdbNewFun it hands the
 * project's rows of each table listed by BL_PROJ_DATA_TableClass.CreateDt to
 * SysParams.ConnectADODBOpea. It then copies the project's file folder and zips the export folder
 * to zipPath. Rows are picked by Id prefix, or by GUId prefix for BL_PROJ_BUILD. Progress goes out
 * through ExportProgress, which is invoked directly, so a handler must be attached first.
 * ExportMdbFun instead writes rows as INSERT statements through CurrencyFunction.RunSqlBy.
 */
using System;
using System.Data;
namespace BuildLandBusiness
{
    public class ExportMDB
    {
        /// <summary>
        /// Project id used as the row prefix for every exported table.
        /// </summary>
        string proId = "";
        /// <summary>
        /// Target path of the finished archive.
        /// </summary>
        string zipPath = "";

        public event ExportProgressDelegate ExportProgress;
        /// <summary>
        /// 项目数据类
        /// </summary>
        BL_PROJ_DATA_TableClass blProjDataClass = new BL_PROJ_DATA_TableClass();
        BL_PROJ_BUILD_TableClass blProjBuildClass = new BL_PROJ_BUILD_TableClass();

        public ExportMDB(string _proId, string _zipPath)
        {
            proId = _proId;
            zipPath = _zipPath;
        }

        private void DelFolder()
        {
            // The whole folder and its contents are removed, so nothing from an earlier export
            // ends up in the archive.
            if (System.IO.Directory.Exists(SysParams.strMdbPath))
                System.IO.Directory.Delete(SysParams.strMdbPath, true);

        }
        public void StartExport()
        {
            DelFolder();
            //创建源数据库
            CreateAccessMDB.CreateMDB();
            // Only the steps below are guarded. Failures in DelFolder or CreateMDB reach the
            // caller, while later ones are shown in a message box and end the export.
            try
            {
                ExportMdbNewFun(proId, blProjDataClass.CreateDt());

                //拷贝图件
                DataTable dt;
                // Rows[0] needs a BL_PROJ_BUILD row for the project; without one, the exception is
                // caught below and shown.
                dt = blProjBuildClass.GetData(proId);
                // The folder named after the GUID is copied only if it exists, so a project
                // without files still exports.
                if (System.IO.Directory.Exists(SysParams.strFileFolder + dt.Rows[0]["GUID"].ToString() + @"\"))
                    CopyDirClass.CopyDir(SysParams.strFileFolder + dt.Rows[0]["GUID"].ToString() + @"\", SysParams.strMdbPath + dt.Rows[0]["GUID"].ToString() + @"\");

                //压缩数据
                Antu.SystemLayer.Zip zip = new Antu.SystemLayer.Zip();
                zip.ZipProgress += new Antu.SystemLayer.ZipProgressDelegate(zip_ZipProgress);
                zip.ZipFileMain(SysParams.strMdbPath, zipPath);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        void zip_ZipProgress(long progress, long count, int fileProgress, int fileCount, string currFile)
        {
            // Passes the zip counters on but replaces the current file name with a fixed message.
            ExportProgress(progress, count, fileProgress, fileCount, "正在压缩数据...");
        }


        public void ExportMdbFun(string proID, System.Data.DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // dtValue holds one prepared VALUES list per source row.
                DataTable dtValue = new DataTable();
                dtValue.Columns.Add("RowValue");
                string sql = "";
                //读取数据
                if (dt.Rows[i]["tableName"].ToString() == "BL_PROJ_BUILD")
                {
                    sql = "select * from " + dt.Rows[i]["tableName"].ToString() + " where GUId like '" + EscapeSql(proID) + "%'";
                }
                else
                {
                    sql = "select * from " + dt.Rows[i]["tableName"].ToString() + " where Id like '" + EscapeSql(proID) + "%'";
                }
                DataTable dtTest = CurrencyFunction.GetCurrentDataSql(sql);
                int colCount = dtTest.Columns.Count;
                //获取数据
                string tableName = dt.Rows[i]["tableName"].ToString();
                for (int j = 0; j < dtTest.Rows.Count; j++)
                {
                    string Value = "";
                    for (int m = 0; m < colCount; m++)
                    {
                        string cell = dtTest.Rows[j][m].ToString();
                        string literal;
                        // ToString gives "" for DBNull and for empty text alike, so both become
                        // null. A row of "a", DBNull and True becomes 'a',null,True.
                        if (cell == "")
                        {
                            literal = "null";
                        }
                        else if (cell == "True" || cell == "False")
                        {
                            literal = cell;
                        }
                        else
                        {
                            literal = "'" + EscapeSql(cell) + "'";
                        }
                        if (Value == "")
                        {
                            Value = literal;
                        }
                        else
                        {
                            Value = Value + "," + literal;
                        }
                    }
                    DataRow dr = dtValue.NewRow();
                    dr["RowValue"] = Value;
                    dtValue.Rows.Add(dr);
                }
                //组织字段
                string zd = "";
                for (int n = 0; n < dtTest.Columns.Count; n++)
                {
                    if (zd == "")
                    {
                        // The brackets allow column names that contain spaces or are reserved
                        // words.
                        zd = "[" + dtTest.Columns[n].ColumnName + "]";
                    }
                    else
                    {
                        zd = zd + ",[" + dtTest.Columns[n].ColumnName + "]";
                    }
                }
                //插入数据
                for (int m = 0; m < dtValue.Rows.Count; m++)
                {
                    sql = "insert into " + tableName + " (" + zd + ") values (" + dtValue.Rows[m]["RowValue"].ToString() + ")";
                    CurrencyFunction.RunSqlBy(sql);
                    // Reports row m of the current table and table i of the list.
                    ExportProgress(m, dtValue.Rows.Count, i, dt.Rows.Count, "正在整理数据...");
                }
            }
            // A final 1 of 1 report marks the end.
            ExportProgress(1, 1, 1, 1, "正在整理数据...");
        }

        public void ExportMdbNewFun(string proID, System.Data.DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string sql = "";
                //读取数据
                if (dt.Rows[i]["tableName"].ToString() == "BL_PROJ_BUILD")
                {
                    sql = "select * from " + dt.Rows[i]["tableName"].ToString() + " where GUId like '" + EscapeSql(proID) + "%'";
                }
                else
                {
                    sql = "select * from " + dt.Rows[i]["tableName"].ToString() + " where Id like '" + EscapeSql(proID) + "%'";
                }
                DataTable dtTest = CurrencyFunction.GetCurrentDataSql(sql);
                // Empty tables skip ConnectADODBOpea but still report progress, so the counter
                // moves for every listed table.
                if (dtTest.Rows.Count > 0)
                {
                    //获取数据
                    string tableName = dt.Rows[i]["tableName"].ToString();
                    SysParams.ConnectADODBOpea(tableName, dtTest, "1");
                    // The first value is always 1 here; only the table index advances.
                    ExportProgress(1, dtTest.Rows.Count, i, dt.Rows.Count, "正在导出数据...");
                }
                else
                    ExportProgress(1, 1, i, dt.Rows.Count, "正在导出数据...");
            }
            ExportProgress(1, 1, 1, 1, "正在整理数据...");
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
