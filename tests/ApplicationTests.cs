/*
 * xUnit tests that run the building-land business classes against the database TestDatabase
 * provides, each test setting up its own project, district and nodes through ProjectBuilder. The
 * application tests check application rows, their links to a land survey table and the figures
 * summed into them. The class statistics tests check land and plot class tables, their default
 * column settings, indented detail and totals across districts, and the file list tests check
 * attachment rows and the stored files behind them. Results are read back through the same classes
 * or by raw SQL through CurrencyFunction.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace BuildLandBusiness.Tests
{
    public class ApplicationTests : TestDatabase
    {
        /// <summary>
        /// xUnit makes a new test class object for each test, so this instance is not shared
        /// between tests.
        /// </summary>
        private readonly BL_PROJ_APP_TableClass app = new BL_PROJ_APP_TableClass();

        [Fact]
        public void ApplicationIsInsertedFoundAndUpdated()
        {
            ProjectBuilder p = new ProjectBuilder("京石高速", "110101", "东城区");
            DataRow row = BL_PROJ_APP_TableClass.GetData(p.App121).Rows[0];
            // Keys are expected as project guid, district code and a running number, here 1 for
            // the first row of 110101.
            Assert.Equal(p.Guid + "-110101-1", row["Id"]);
            Assert.Equal("京石高速", row["Proj_Name"]);
            Assert.Equal("否", row["SFGKJXM"]);
            Assert.Equal(p.AppId, BL_PROJ_APP_TableClass.GetData2(p.Node124).Rows[0]["Id"]);
            Assert.Equal(p.AppId, app.GetAppId(p.District12));
            // A node with no application gives an empty string, not null.
            Assert.Equal("", app.GetAppId(p.Root1));
            Assert.Equal(p.AppId, CurrencyFunction.GetApplyDate(p.Guid).Rows[0]["Id"]);

            DataTable figures = new DataTable();
            foreach (string c in new[] { "a", "b", "c", "d", "e", "f", "g" })
                figures.Columns.Add(c);
            // Figures go in as text in columns a to g and come back as numbers, but not in column
            // order: AppFigures lists a, b, e, f, c, d, g, so 5 and 1.5 come third and fourth.
            figures.Rows.Add("10.5", "4", "3", "2", "5", "1.5", "0.25");
            app.updateData(p.App121, figures);
            Assert.Equal(new object[] { 10.5, 4.0, 5.0, 1.5, 3.0, 2.0, 0.25 }, p.AppFigures());
        }

        [Fact]
        public void TotalDataSumsTheLeafRowsOfTheConnectedLandClassTable()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            // Row 001 is the parent of the district rows 001001 and 001002; its 100s must not
            // count, so each expected figure is the sum of the two leaf rows, for example 10 + 20
            // = 30 and 0.5 + 1 = 1.5.
            p.AddLandClassRow(p.LandClassId, "110100", "市辖区", "001", 100, 100, 100, 100, 100, 100, 100, 100);
            p.AddLandClassRow(p.LandClassId, "110101", "东城区", "001001", 10, 6, 3, 1, 2, 4, 5, 0.5);
            p.AddLandClassRow(p.LandClassId, "110102", "西城区", "001002", 20, 12, 6, 2, 4, 8, 10, 1);
            app.TotalData(p.AppId);
            // Before InsertConnect links a table of style 1, the total is 0.0, not the figures of
            // the unlinked table.
            Assert.Equal(0.0, BL_PROJ_APP_TableClass.GetData(p.App121).Rows[0]["LandSize"]);

            app.InsertConnect(p.AppId, "1", "勘测定界一", p.Land22, p.Guid, p.District);
            Assert.Equal("勘测定界一", app.GetConnect(p.AppId, "1"));
            InCommaCulture(() => app.TotalData(p.AppId));
            // Seven figures are expected from eight values per row: the sum of the fifth values, 2
            // + 4 = 6, appears nowhere in the result. The call runs inside InCommaCulture and must
            // still give these numbers.
            Assert.Equal(new object[] { 30.0, 18.0, 9.0, 3.0, 12.0, 15.0, 1.5 }, p.AppFigures());
        }

        [Fact]
        public void ConnectionKeepsOneLinkPerStyle()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            app.InsertConnect(p.AppId, "1", "勘测定界一", "t1", p.Guid, p.District);
            // A second link of style 1 replaces the first rather than adding one, while style 2
            // keeps its own.
            app.InsertConnect(p.AppId, "1", "勘测定界二", "t2", p.Guid, p.District);
            app.InsertConnect(p.AppId, "2", "图斑一", "t3", p.Guid, p.District);
            Assert.Equal("勘测定界二", app.GetConnect(p.AppId, "1"));
            app.DeleteConnect(p.AppId, "1");
            Assert.Equal("", app.GetConnect(p.AppId, "1"));
            Assert.Equal("图斑一", app.GetConnect(p.AppId, "2"));
            // A style that is not a number must fail with FormatException, so text such as 1 or
            // 1=1 never widens the lookup.
            Assert.Throws<System.FormatException>(() => app.GetConnect(p.AppId, "1 or 1=1"));
        }

        [Fact]
        public void TotalSumDataGivesAnUpperApplicationTheSumOfItsDistricts()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110100", "市辖区");
            BL_PROJ_DATA_TableClass data = new BL_PROJ_DATA_TableClass();
            // A lower district, 110101, is added under the upper 110100 with its own application
            // row.
            string lowerDistrict = data.InsertData(p.Guid, 12, "110101", p.District12, "东城区", "0");
            string lower = data.InsertData(p.Guid, 121, "110101", lowerDistrict, "用地预审申请表", "0");
            app.InsertData(p.Guid, lower, "110101", "否");
            CurrencyFunction.RunSql("update BL_PROJ_APP set LandSize=3, Farm=1 where Proj_Data_Id='" + p.App121 + "'");
            CurrencyFunction.RunSql("update BL_PROJ_APP set LandSize=5, Farm=2 where Proj_Data_Id='" + lower + "'");
            // The upper row's own 3 and 1 are replaced, not added to: it ends with 5 and 2, the
            // lower district's figures, while the lower row keeps 5.
            app.TotalSumData(p.Guid);
            Assert.Equal(5.0, BL_PROJ_APP_TableClass.GetData(p.App121).Rows[0]["LandSize"]);
            Assert.Equal(2.0, BL_PROJ_APP_TableClass.GetData(p.App121).Rows[0]["Farm"]);
            Assert.Equal(5.0, BL_PROJ_APP_TableClass.GetData(lower).Rows[0]["LandSize"]);
        }

        /// <summary>
        /// APPLYTYPEXZ and APPLYTYPEYS choose the file group: both set gives 0103, XZ alone 0102,
        /// YS alone 0101, neither 0104.
        /// </summary>
        [Theory]
        [InlineData(1, 1, "0103")]
        [InlineData(1, 0, "0102")]
        [InlineData(0, 1, "0101")]
        [InlineData(0, 0, "0104")]
        public void FileListFollowsTheApplicationType(int xz, int ys, string group)
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            // With no where clause, every application row gets the two flags.
            CurrencyFunction.RunSql("update BL_PROJ_APP set APPLYTYPEXZ=" + xz + ", APPLYTYPEYS=" + ys);
            DataTable files = new SysTableClass().Get_sysFileDict(p.Guid);
            Assert.NotEmpty(files.Rows);
            Assert.All(files.Rows.Cast<DataRow>(), r => Assert.StartsWith(group, r["File_No"].ToString()));
            // File code 010410 is named 其他材料, and an unknown code gives an empty string.
            Assert.Equal("其他材料", SysTableClass.GetFileDictName("010410"));
            Assert.Equal("", SysTableClass.GetFileDictName("x"));
        }
    }

    public class ClassStatisticsTests : TestDatabase
    {
        [Fact]
        public void DefaultLandSettingsAreLaidOutAsATree()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            BL_Land_Class_TableClass.Instance.InsertDefaultData(p.LandClassId, p.Guid, p.District);
            DataTable settings = BL_Land_Class_TableClass.Instance.GetSettings(p.LandClassId);
            // The eight default settings come in layout order, not field number order: F5 and F6
            // sit between F2 and F3.
            Assert.Equal(new[] { "F1", "F2", "F5", "F6", "F3", "F4", "F89", "F92" },
                settings.Rows.Cast<DataRow>().Select(r => r["FieldName"].ToString()).ToArray());
            DataRow total = settings.Rows[0], farm = settings.Rows[1], baseFarm = settings.Rows[3], build = settings.Rows[4];
            // IsChild, Columns and Rows lay the settings out as a tree: F1 spans five columns, F2
            // is a top cell of one, F6 is a child cell and F3 a child spanning three rows.
            Assert.Equal(new object[] { false, 5, 1 }, new[] { total["IsChild"], total["Columns"], total["Rows"] });
            Assert.Equal(new object[] { false, 1, 1 }, new[] { farm["IsChild"], farm["Columns"], farm["Rows"] });
            Assert.Equal(new object[] { true, 1, 1 }, new[] { baseFarm["IsChild"], baseFarm["Columns"], baseFarm["Rows"] });
            Assert.Equal(new object[] { true, 1, 3 }, new[] { build["IsChild"], build["Columns"], build["Rows"] });
        }

        [Fact]
        public void LandClassDetailIsIndentedByLevel()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            p.AddLandClassRow(p.LandClassId, "110100", "市辖区", "001", 30);
            p.AddLandClassRow(p.LandClassId, "110101", "东城区", "001001", 10);
            int maxLength;
            DataTable dt = BL_Land_Class_TableClass.Instance.GetLandClassDetail(p.LandClassId, out maxLength);
            Assert.Equal("市辖区", dt.Rows[0]["Ctn_Name"]);
            // Each level below the first is indented by three spaces; the expected maxLength of 9
            // is not the six-character length of the indented name.
            Assert.Equal("   东城区", dt.Rows[1]["Ctn_Name"]);
            Assert.Equal(9, maxLength);
            BL_Land_Class_TableClass.Instance.DeleteDetail(p.LandClassId);
            Assert.Empty(BL_Land_Class_TableClass.Instance.GetLandClassDetail(p.LandClassId, out maxLength).Rows);
        }

        [Fact]
        public void TotalDataSumsTheDistrictTablesIntoOne()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            BL_Land_Class_TableClass classes = BL_Land_Class_TableClass.Instance;
            classes.InsertDefaultData(p.LandClassId, p.Guid, p.District);
            // Each district table repeats the parent row 001 with zero, and only the leaf rows
            // carry figures.
            p.AddLandClassRow(p.LandClassId, "110100", "市辖区", "001", 0);
            p.AddLandClassRow(p.LandClassId, "110101", "东城区", "001001", 10, 6, 3, 1, 2, 4, 5, 0.5);
            string west = classes.InsertData(p.Guid, p.Class221, "110102");
            p.AddLandClassRow(west, "110100", "市辖区", "001", 0);
            p.AddLandClassRow(west, "110102", "西城区", "001002", 20, 12, 6, 2, 4, 8, 10, 1);
            // The total table is keyed on code 110100 and hangs off its own node under the land
            // node.
            string totalNode = p.Node(221, p.Land22, "汇总表");
            string total = classes.InsertData(p.Guid, totalNode, "110100");

            List<int> progress = new List<int>();
            classes.Progress += (value, max, title) => progress.Add(value);
            int maxLength = 0;
            DataTable columns;
            DataTable dt = classes.GetTotalData(totalNode, total, "110100", ref maxLength, out columns);
            Assert.Equal(8, columns.Rows.Count);
            // The two tables merge into three rows in Sort_Order, one 001 and each district's
            // leaf, and the parent is summed: F1 is 10 + 20 = 30 and F89 is 5 + 10 = 15.
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal(new[] { "001", "001001", "001002" }, dt.Rows.Cast<DataRow>().Select(r => r["Sort_Order"].ToString()).ToArray());
            Assert.Equal(30.0, dt.Rows[0]["F1"]);
            Assert.Equal(15.0, dt.Rows[0]["F89"]);
            Assert.Equal("   西城区", dt.Rows[2]["Ctn_Name"]);
            // Progress ends at 100, and the total table takes over all eight settings.
            Assert.Equal(100, progress.Last());
            Assert.Equal(8, classes.GetSettings(total).Rows.Count);

            new BL_PROJ_APP_TableClass().InsertConnect(p.AppId, "1", "勘测定界一", p.Land22, p.Guid, p.District);
            classes.DeleteDetail(p.LandClassId);
            classes.DeleteDetail(west);
            // Both district details are deleted first, yet the same figures as the leaf sums in
            // ApplicationTests are expected.
            InCommaCulture(() => classes.TotalLandDataToAppData(p.Guid));
            Assert.Equal(new object[] { 30.0, 18.0, 9.0, 3.0, 12.0, 15.0, 1.5 }, p.AppFigures());
        }

        [Fact]
        public void ATableOfASingleSettingIsSummedWithProgress()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            BL_Land_Class_TableClass classes = BL_Land_Class_TableClass.Instance;
            classes.InsertLandSetting("1", p.Guid, p.District, p.LandClassId);
            string total = classes.InsertData(p.Guid, p.Class221, "110100");
            classes.Progress += (value, max, title) => { };
            int maxLength = 0;
            DataTable columns;
            classes.GetTotalData(p.Class221, total, "110100", ref maxLength, out columns);
            // With only setting 1 chosen, the total's single column is a child cell one column
            // wide, for land and plot tables alike.
            Assert.Equal(new object[] { true, 1 }, new[] { columns.Rows[0]["IsChild"], columns.Rows[0]["Columns"] });

            BL_Plot_Class_TableClass plots = new BL_Plot_Class_TableClass();
            plots.Progress += (value, max, title) => { };
            string fid = plots.InsertData(p.Guid, p.Class221, p.District);
            plots.InsertPlotSetting("1", p.Guid, p.District, fid);
            string plotTotal = plots.InsertData(p.Guid, p.Class221, "110100");
            plots.GetTotalData(p.Class221, plotTotal, "110100", ref maxLength, out columns);
            Assert.Equal(new object[] { true, 1 }, new[] { columns.Rows[0]["IsChild"], columns.Rows[0]["Columns"] });
        }

        [Fact]
        public void PlotClassStatisticsFollowTheSameSteps()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            BL_Plot_Class_TableClass plots = new BL_Plot_Class_TableClass();
            string classNode = p.Node(321, p.Root3, "图斑归类表");
            string fid = plots.InsertData(p.Guid, classNode, p.District);
            // The first plot class table of a district gets the same guid-code-1 key as
            // applications.
            Assert.Equal(p.Guid + "-110101-1", fid);
            plots.InsertDefaultData(fid, p.Guid, p.District);
            DataTable settings = plots.GetSettings(fid);
            Assert.Equal(8, settings.Rows.Count);
            // Setting ChildId 18 names field F2.
            Assert.Equal("F2", settings.Select("ChildId=18")[0]["FieldName"]);

            string west = plots.InsertData(p.Guid, classNode, "110102");
            // Two rows per district table: the parent 001 with F1 null and the leaf with 7 or 8.
            foreach (object[] r in new[] { new object[] { fid, "110100", "市辖区", "001", null }, new object[] { fid, "110101", "东城区", "001001", "7" }, new object[] { west, "110100", "市辖区", "001", null }, new object[] { west, "110102", "西城区", "001002", "8" } })
                CurrencyFunction.RunSql("insert into BL_Plot_Class_Detail (Id,Fid,Ctn_Code,Ctn_Name,Sort_Order,F1) values ('"
                    + CurrencyFunction.GetTableKeyID(p.Guid, p.District, "BL_Plot_Class_Detail") + "','" + r[0] + "','" + r[1] + "','" + r[2] + "','" + r[3] + "'," + (r[4] ?? "null") + ")");
            int maxLength;
            DataTable detail = plots.GetPlotClassDetail(fid, out maxLength);
            Assert.Equal("   东城区", detail.Rows[1]["Ctn_Name"]);

            string totalNode = p.Node(321, p.Root3, "汇总");
            string total = plots.InsertData(p.Guid, totalNode, "110100");
            List<string> titles = new List<string>();
            plots.Progress += (value, max, title) => titles.Add(title);
            int length = 0;
            DataTable columns;
            DataTable dt = plots.GetTotalData(totalNode, total, "110100", ref length, out columns);
            Assert.Equal(new[] { "001", "001001", "001002" }, dt.Rows.Cast<DataRow>().Select(r => r["Sort_Order"].ToString()).ToArray());
            // The parent's F1 is 7 + 8 = 15, although both stored parent rows hold null.
            Assert.Equal(15.0, dt.Rows[0]["F1"]);
            // Progress reports titles as well as values; this title marks the summing step.
            Assert.Contains("正在将整理后的数据汇总，请稍候", titles);
            plots.DeleteDetail(total);
            Assert.Empty(plots.GetPlotClassDetail(total, out maxLength).Rows);
        }
    }

    public class FileListTests : TestDatabase
    {
        [Fact]
        public void AttachmentsAreStoredLookedUpAndUpdated()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            string id = BL_File_List_TableClass.InsertData(p.District, p.Files42, 42, "f1.pdf", "申请表.pdf", "D:\\材料", 1024, "pdf", "1", 0, "原件", "2024-05-06 10:11:12", "010410");
            // Attachments take the same guid-code-1 key.
            Assert.Equal(p.Guid + "-110101-1", id);
            DataRow row = BL_File_List_TableClass.GetData(p.Files42).Rows[0];
            // File_Name comes back as the name of file code 010410, 其他材料, not as the 申请表.pdf
            // passed in.
            Assert.Equal("其他材料", row["File_Name"]);
            // The date given as text is read back as a DateTime.
            Assert.Equal(new System.DateTime(2024, 5, 6, 10, 11, 12), row["Modify_Date"]);
            Assert.Single(BL_File_List_TableClass.GetDataByCurrFileName("f1.pdf").Rows);
            Assert.Single(BL_File_List_TableClass.GetDataByFileName("申请表.pdf", p.Guid).Rows);
            // Lookup by original name is limited to one project: another guid finds nothing.
            Assert.Empty(BL_File_List_TableClass.GetDataByFileName("申请表.pdf", "x").Rows);

            // Updates and deletion are keyed by the stored file name f1.pdf.
            BL_File_List_TableClass.UpdateFileNo("f1.pdf", "010110");
            BL_File_List_TableClass.UpdateFilePath("E:\\新", "f1.pdf");
            row = BL_File_List_TableClass.GetDataByCurrFileName("f1.pdf").Rows[0];
            Assert.Equal("010110", row["File_No"]);
            Assert.Equal("E:\\新", row["Source_File_Path"]);
            BL_File_List_TableClass.DeleteData("f1.pdf");
            Assert.Empty(BL_File_List_TableClass.GetData(p.Files42).Rows);
        }

        [Fact]
        public void SummaryReferencesAreClearedOnlyForStyle41()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            string sum = BL_File_List_TableClass.InsertData(p.District, p.Files42, 41, "sum.pdf", "汇总.pdf", "", 1, "pdf", "", 0, "", "2024-05-06", "");
            BL_File_List_TableClass.InsertData(p.District, p.Files42, 42, "a.pdf", "a.pdf", "", 1, "pdf", "", 0, "", "2024-05-06", "");
            // a.pdf now points at the summary row sum.pdf.
            BL_File_List_TableClass.UpdateIsSum("a.pdf", sum);
            // Clearing through a style 42 file leaves the reference; clearing through the style 41
            // summary sets the reference to it to null.
            BL_File_List_TableClass.UpdateIsSumNull("a.pdf");
            Assert.Equal(sum, BL_File_List_TableClass.GetDataByCurrFileName("a.pdf").Rows[0]["IsSum"]);
            BL_File_List_TableClass.UpdateIsSumNull("sum.pdf");
            Assert.Equal(System.DBNull.Value, BL_File_List_TableClass.GetDataByCurrFileName("a.pdf").Rows[0]["IsSum"]);
        }

        [Fact]
        public void DeletingAFileNodeRemovesItsStoredFiles()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            string other = p.Node(2223, p.Root2, "地块坐标表");
            BL_File_List_TableClass.InsertData(p.District, p.Files42, 42, "f1.pdf", "申请表.pdf", "", 3, "pdf", "", 0, "", "2024-05-06", "");
            BL_File_List_TableClass.InsertData(p.District, other, 2223, "f2.pdf", "坐标.pdf", "", 3, "pdf", "", 0, "", "2024-05-06", "");
            BL_File_List_TableClass.InsertData(p.District, p.Files42, 42, "f3.pdf", "附图.pdf", "", 3, "pdf", "", 0, "", "2024-05-06", "");
            // Stored files live in a folder per project under SysParams.strFileFolder.
            string folder = SysParams.strFileFolder + p.Guid + "\\";
            Directory.CreateDirectory(folder);
            foreach (string name in new[] { "f1.pdf", "f2.pdf", "f3.pdf" })
                File.WriteAllText(folder + name, "pdf");
            // Deleting node Files42 of style 42 removes its two files from disk and their rows;
            // the other node's file and row stay.
            new BL_PROJ_DATA_TableClass().DeleteForeach(p.Files42, 42);
            Assert.False(File.Exists(folder + "f1.pdf") || File.Exists(folder + "f3.pdf"));
            Assert.True(File.Exists(folder + "f2.pdf"));
            Assert.Single(CurrencyFunction.GetCurrentData("BL_File_List").Rows);
            // The folder is removed so later tests start without these files.
            Directory.Delete(folder, true);
        }
    }
}
