/*
 * Checks that a project survives the trip out to a zip package and back in. ProjectBuilder seeds
 * the database, `ExportMDB` writes the project's rows into an Access file with its attachments and
 * compresses them to one fixed zip path, and `ImportMDB` unpacks that zip and writes the rows
 * back, either as a whole project or added into another one. Progress texts are collected from the
 * events. Each `DialogAnswer` scope answers the message boxes raised inside it and records their
 * captions, so the tests can tell which prompts appeared. `Dispose` removes every working folder
 * so the next test starts from nothing.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BuildLandBusiness.Tests
{
    public class PackageTests : TestDatabase
    {
        /// <summary>
        /// Every test exports to and imports from this same path; the constructor creates its
        /// folder, because the export writes the zip there.
        /// </summary>
        private readonly string zipPath = Application.StartupPath + "\\ZipOut\\甲.zip";
        /// <summary>
        /// Receives the text argument of each export progress event raised through `Export`; xUnit
        /// makes a new instance per test, so the list starts empty each time.
        /// </summary>
        private readonly List<string> steps = new List<string>();

        public PackageTests()
        {
            Directory.CreateDirectory(Application.StartupPath + "\\ZipOut");
        }

        public override void Dispose()
        {
            // Deletes the export, unzip and attachment folders recursively before the base class
            // tears down the database, so leftover files cannot satisfy a later test's assertions.
            foreach (string dir in new[] { "ZipOut", "ExportMdb", "ZipFile", "Data\\File" })
                if (Directory.Exists(Application.StartupPath + "\\" + dir))
                    Directory.Delete(Application.StartupPath + "\\" + dir, true);
            base.Dispose();
        }

        /// <summary>
        /// Returns one pipe-joined string per row whose key starts with the project GUID, ordered
        /// by that key, so whole tables compare with one `Assert.Equal`. `BL_PROJ_BUILD` is keyed
        /// by `GUID`; every other table is keyed by `Id`, which begins with the project GUID, hence
        /// the `like 'guid%'` match.
        /// </summary>
        private static string[] Rows(string table, string projectId)
        {
            string key = table == "BL_PROJ_BUILD" ? "GUID" : "Id";
            DataTable dt = CurrencyFunction.GetCurrentDataSql("select * from " + table + " where " + key + " like '" + projectId + "%' order by " + key);
            // `ToString` on each cell turns a database null into an empty string, so null and
            // empty compare equal here.
            return dt.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v => v.ToString()))).ToArray();
        }

        /// <summary>
        /// Builds the full project used by several tests: land, a plot class, the application
        /// connected to the survey registration, one land class row, and one file list entry whose
        /// attachment `f1.pdf` exists on disk with the text "pdf".
        /// </summary>
        private ProjectBuilder BuildProject()
        {
            ProjectBuilder p = new ProjectBuilder("京石高速", "110101", "东城区").WithLand().WithPlotClass();
            new BL_PROJ_APP_TableClass().InsertConnect(p.AppId, "1", "勘测定界一", p.Land22, p.Guid, p.District);
            // The eight numbers fill F1 to F6, F89 and F92 in that order.
            p.AddLandClassRow(p.LandClassId, "110101", "东城区", "001", 10, 6, 3, 1, 2, 4, 5, 0.5);
            BL_File_List_TableClass.InsertData(p.District, p.Files42, 42, "f1.pdf", "申请表.pdf", "D:\\材料", 3, "pdf", "1", 0, "", "2024-05-06 10:11:12", "010410");
            Directory.CreateDirectory(SysParams.strFileFolder + p.Guid);
            File.WriteAllText(SysParams.strFileFolder + p.Guid + "\\f1.pdf", "pdf");
            return p;
        }

        /// <summary>
        /// Runs the whole export with every dialog answered OK, then asserts that no message box
        /// was shown while exporting.
        /// </summary>
        private void Export(string guid)
        {
            ExportMDB export = new ExportMDB(guid, zipPath);
            export.ExportProgress += (progress, count, file, files, text) => steps.Add(text);
            using (DialogAnswer answer = new DialogAnswer(DialogResult.OK))
            {
                export.StartExport();
                Assert.Empty(answer.Captions);
            }
        }

        [Fact]
        public void ExportedProjectComesBackWhenImported()
        {
            ProjectBuilder p = BuildProject();
            // The table names listed by `CreateDt` are the tables a project's data spans; they
            // drive the snapshot, the export check and the comparison after import.
            string[] tables = new BL_PROJ_DATA_TableClass().CreateDt().Rows.Cast<DataRow>().Select(r => r["tableName"].ToString()).ToArray();
            // Snapshot of each table taken before export, compared row by row after the import.
            Dictionary<string, string[]> before = tables.ToDictionary(t => t, t => Rows(t, p.Guid));
            Export(p.Guid);

            Assert.Contains("正在导出数据...", steps);
            Assert.Contains("正在压缩数据...", steps);
            using (ZipArchive zip = ZipFile.OpenRead(zipPath))
                Assert.Equal(new[] { "ExportMdb/" + p.Guid + "/f1.pdf", "ExportMdb/Model.mdb" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n).ToArray());
            // In an Access database, `MSysObjects` rows with Type 1 are the local tables, so this
            // lists the tables created in the export file.
            DataTable exported = CurrencyFunction.RunSqlByImportDB("select Name from MSysObjects where Type=1", SysParams.strExportConnection);
            Assert.Equal(tables.OrderBy(t => t.ToUpper()), exported.Rows.Cast<DataRow>().Select(r => r[0].ToString()).OrderBy(t => t.ToUpper()));
            // Three detail rows come from the three boundary points that `WithLand` adds.
            Assert.Equal(3, CurrencyFunction.RunSqlByImportDB("select * from BL_Land_Detail", SysParams.strExportConnection).Rows.Count);

            // The project is deleted before importing, so every row found afterwards must come
            // from the package; `BL_PlotTableSetting` is checked separately because it is not in
            // the table list.
            new BL_PROJ_DATA_TableClass().DeleteAllData(p.Guid);
            Assert.All(tables, t => Assert.Empty(Rows(t, p.Guid)));
            Assert.Empty(Rows("BL_PlotTableSetting", p.Guid));

            ImportMDB import = new ImportMDB(zipPath);
            List<string> importSteps = new List<string>();
            import.ImportProgress += (progress, count, file, files, text) => importSteps.Add(text);
            string projectId;
            using (DialogAnswer answer = new DialogAnswer(DialogResult.OK))
            {
                import.ImportMdbFun(out projectId);
                // A successful import shows exactly one message box, with this caption.
                Assert.Equal(new[] { "数据导入成功进行" }, answer.Captions);
            }
            Assert.Equal(p.Guid, projectId);
            Assert.Equal(8, new BL_Plot_Class_TableClass().GetSettings(p.PlotClassId).Rows.Count);
            Assert.Contains("正在解压数据...", importSteps);
            // The import adds one tree node of style 127 that did not exist before export, so
            // those rows are filtered out of `BL_PROJ_DATA`; every other table must match its
            // snapshot exactly.
            foreach (string table in tables)
                Assert.Equal(before[table], table == "BL_PROJ_DATA" ? Rows(table, p.Guid).Where(r => !r.Contains("|127|")).ToArray() : Rows(table, p.Guid));
            // The added style-127 node hangs under the district node and refers to the
            // application's Id.
            DataRow survey = new BL_PROJ_DATA_TableClass().GetDataByStyle(p.Guid, 127).Rows[0];
            Assert.Equal(p.District12, survey["ParentId"]);
            Assert.Equal(p.AppId, survey["TableReId"]);
            Assert.Equal("pdf", File.ReadAllText(SysParams.strFileFolder + p.Guid + "\\f1.pdf"));
            // The unzip folder must be removed once the import finishes.
            Assert.False(Directory.Exists(SysParams.zipFileFolder));
        }

        [Fact]
        public void SqlExportCopiesTheProjectRows()
        {
            ProjectBuilder p = BuildProject();
            // A second project in the database shows that only the first project's rows are
            // copied.
            new ProjectBuilder("乙", "110102", "西城区");
            // `ExportMdbFun` is called directly here, so the Access file is created first and no
            // zip is made. The export file's rows are read without any project filter and still
            // must equal the first project's rows.
            CreateAccessMDB.CreateMDB();
            ExportMDB export = new ExportMDB(p.Guid, zipPath);
            export.ExportProgress += (progress, count, file, files, text) => steps.Add(text);
            export.ExportMdbFun(p.Guid, new BL_PROJ_DATA_TableClass().CreateDt());
            Assert.Contains("正在整理数据...", steps);
            foreach (string table in new[] { "BL_PROJ_BUILD", "BL_PROJ_DATA", "BL_Land_Detail", "BL_File_List", "BL_LandTableSetting" })
            {
                DataTable dt = CurrencyFunction.RunSqlByImportDB("select * from " + table + " order by " + (table == "BL_PROJ_BUILD" ? "GUID" : "Id"), SysParams.strExportConnection);
                Assert.Equal(Rows(table, p.Guid), dt.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(v => v.ToString()))).ToArray());
            }
        }

        /// <summary>
        /// After exporting, the project name and the attachment are changed, so the test can tell
        /// whether an import overwrote them.
        /// </summary>
        [Fact]
        public void ImportingAProjectThatExistsAsksBeforeOverwriting()
        {
            ProjectBuilder p = BuildProject();
            Export(p.Guid);
            BL_PROJ_BUILD_TableClass.instance.Rename(p.Guid, "改名");
            string attachment = SysParams.strFileFolder + p.Guid + "\\f1.pdf";
            File.WriteAllText(attachment, "changed");
            string projectId;
            // Answering No to the overwrite prompt must leave both the new name and the changed
            // file, and no success message follows.
            using (DialogAnswer answer = new DialogAnswer(DialogResult.No, "覆盖"))
            {
                ImportMDB refused = new ImportMDB(zipPath);
                refused.ImportProgress += (progress, count, file, files, text) => { };
                refused.ImportMdbFun(out projectId);
                Assert.Equal(new[] { "覆盖" }, answer.Captions);
            }
            Assert.Equal("改名", BL_PROJ_BUILD_TableClass.instance.GetData(p.Guid).Rows[0]["Proj_Name"]);
            Assert.Equal("changed", File.ReadAllText(attachment));

            // Answering Yes restores the exported name and attachment and then reports success;
            // the single land row shows the import replaced the data rather than adding a copy.
            using (DialogAnswer answer = new DialogAnswer(DialogResult.Yes, "覆盖"))
            {
                ImportMDB import = new ImportMDB(zipPath);
                import.ImportProgress += (progress, count, file, files, text) => { };
                import.ImportMdbFun(out projectId);
                Assert.Equal(new[] { "覆盖", "数据导入成功进行" }, answer.Captions);
            }
            Assert.Equal("京石高速", BL_PROJ_BUILD_TableClass.instance.GetData(p.Guid).Rows[0]["Proj_Name"]);
            Assert.Single(BL_Land_TableClass.GetData(p.Land2222).Rows);
            Assert.Equal("pdf", File.ReadAllText(attachment));
        }

        /// <summary>
        /// A western district's project is exported and deleted, then its package is added into an
        /// eastern project with `ImportMdbFunAdd`. The district node goes under the target's first
        /// root, the plot number becomes "110102预审1", and the application points at the target
        /// project. The plot class keeps its 8 settings, the attachment lands in the target's
        /// folder, and the existing district keeps its name.
        /// </summary>
        [Fact]
        public void AnotherDistrictsPackageIsAddedToAProject()
        {
            ProjectBuilder west = new ProjectBuilder("西城段", "110102", "西城区").WithLand().WithPlotClass();
            BL_File_List_TableClass.InsertData(west.District, west.Files42, 42, "w.pdf", "西城.pdf", "", 3, "pdf", "1", 0, "", "2024-05-06", "010410");
            Directory.CreateDirectory(SysParams.strFileFolder + west.Guid);
            File.WriteAllText(SysParams.strFileFolder + west.Guid + "\\w.pdf", "west");
            Export(west.Guid);
            new BL_PROJ_DATA_TableClass().DeleteAllData(west.Guid);

            ProjectBuilder p = new ProjectBuilder("京石高速", "110101", "东城区");
            ImportMDB import = new ImportMDB(zipPath);
            List<string> importSteps = new List<string>();
            import.ImportProgress += (progress, count, file, files, text) => importSteps.Add(text);
            using (DialogAnswer answer = new DialogAnswer(DialogResult.OK))
            {
                import.ImportMdbFunAdd(p.Guid);
                Assert.Equal(new[] { "数据导入成功进行" }, answer.Captions);
            }
            Assert.Contains("正在导入数据...", importSteps);
            BL_PROJ_DATA_TableClass data = new BL_PROJ_DATA_TableClass();
            string districtId;
            Assert.True(data.ExistCtnData(p.Guid, "110102", 12, out districtId));
            Assert.Equal(p.Root1, data.GetDataByKeyID(districtId).Rows[0]["ParentId"]);
            string plotNode = data.GetData(p.Guid, "110102", 2222).Rows[0]["Id"].ToString();
            Assert.Equal("110102预审1", BL_Land_TableClass.GetData(plotNode).Rows[0]["Plot_NO"]);
            Assert.Equal(3, new SysTableClass().Get_BL_Land_Detail(plotNode).Rows.Count);
            string appNode = data.GetData(p.Guid, "110102", 121).Rows[0]["Id"].ToString();
            Assert.Equal(p.Guid, BL_PROJ_APP_TableClass.GetData(appNode).Rows[0]["Proj_Id"]);
            string classNode = data.GetData(p.Guid, "110102", 321).Rows[0]["Id"].ToString();
            string plotClass = CurrencyFunction.GetCurrentData(classNode, "Proj_Data_Id", "BL_Plot_Class").Rows[0]["Id"].ToString();
            Assert.Equal(8, new BL_Plot_Class_TableClass().GetSettings(plotClass).Rows.Count);
            Assert.Equal("west", File.ReadAllText(SysParams.strFileFolder + p.Guid + "\\w.pdf"));
            Assert.Equal("东城区", data.GetDataByKeyID(p.District12).Rows[0]["ShowName"]);
        }

        /// <summary>
        /// A package whose district is already in the target project is refused: only the failure
        /// caption is shown, and the node count stays unchanged.
        /// </summary>
        [Fact]
        public void TheSameDistrictIsNotAddedToAProject()
        {
            ProjectBuilder other = new ProjectBuilder("东城另一段", "110101", "东城区").WithLand();
            Export(other.Guid);
            ProjectBuilder p = new ProjectBuilder("京石高速", "110101", "东城区");
            int before = new BL_PROJ_DATA_TableClass().GetData(p.Guid).Rows.Count;
            ImportMDB import = new ImportMDB(zipPath);
            import.ImportProgress += (progress, count, file, files, text) => { };
            using (DialogAnswer answer = new DialogAnswer(DialogResult.OK))
            {
                import.ImportMdbFunAdd(p.Guid);
                Assert.Equal(new[] { "导入失败？" }, answer.Captions);
            }
            Assert.Equal(before, new BL_PROJ_DATA_TableClass().GetData(p.Guid).Rows.Count);
        }
    }
}
