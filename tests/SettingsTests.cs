/*
 * Exercises the library's settings helpers and system tables against a fresh copy of the template
 * database. Each test class inherits TestDatabase, whose constructor copies the template, deletes
 * config.ini, sysParameters.ini, copy.txt and sysPar.ini beside the program, and points the
 * connection at the copy. Every test therefore starts with no settings files. SettingsTests covers
 * the connection, path, remote-site, copy-list and ini-section helpers. SystemTableTests covers
 * users, region codes, parameters, window state and logs, relying on region rows the template
 * already holds.
 */
using System.Data;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BuildLandBusiness.Tests
{
    public class SettingsTests : TestDatabase
    {
        [Fact]
        public void ConnectionSettingsAreSavedAndReachTheDatabase()
        {
            // The password contains a semicolon, which separates connection-string parts, so the
            // round trip must return it intact. The saved path must also still reach the database,
            // whose region 100000 is named 全国.
            SysParams.SetConnection(DbPath, "pw;1");
            string path = "", password = "";
            SysParams.GetConnection(ref path, ref password);
            Assert.Equal(DbPath, path);
            Assert.Equal("pw;1", password);
            Assert.Equal("全国", new SysTableClass().Get_sysCtn_Name(100000));
        }

        [Fact]
        public void WithoutConfigTheDefaultDatabaseIsUsed()
        {
            // Deleting the config.ini saved by the base constructor's SetConnection makes
            // GetConnection fall back to the model database in Data. DataPath and strFileFolder
            // are expected to agree with that default.
            File.Delete(Application.StartupPath + "\\config.ini");
            string path = "", password = "";
            SysParams.GetConnection(ref path, ref password);
            Assert.Equal(Application.StartupPath + "\\Data\\Bl_Model.MDB", path);
            Assert.Equal(SysParams.DataPath, path);
            Assert.Equal(Application.StartupPath + "\\Data\\File\\", SysParams.strFileFolder);
        }

        [Fact]
        public void PathPropertiesSitBesideTheProgram()
        {
            string start = Application.StartupPath;
            Assert.Equal(start + "\\ExportMdb\\Model.mdb", SysParams.strExportConnection);
            Assert.Equal(start + "\\ExportMdb\\", SysParams.strMdbPath);
            Assert.Equal(start + "\\ZipFile\\", SysParams.zipFileFolder);
            Assert.EndsWith("\\Doc\\建设用地预审报盘软件操作手册.doc", SysParams.strHelpFolder);
            Assert.Equal(start + "\\Data\\File\\", SysParams.strFileFolder);
        }

        [Fact]
        public void FirstRunWritesTheDefaultRemoteSite()
        {
            // The base constructor deleted sysParameters.ini, so this read is a first run. It must
            // create the file and place the default remote site in the first slot.
            string[][] sites = new string[9][];
            SysParams.GetConnection(ref sites);
            Assert.Equal(new[] { "远程网站地址", "http://yushen.mlr.gov.cn" }, sites[0]);
            Assert.True(File.Exists(Application.StartupPath + "\\sysParameters.ini"));

            // After saving one entry, GetSysParams returns it, while a key never written comes
            // back as an empty string.
            SysParams.SetConnection(new[] { new[] { "远程网站地址", "http://localhost/ys" } });
            Assert.Equal("http://localhost/ys", SysTableClass.GetSysParams("远程网站地址"));
            Assert.Equal("", SysTableClass.GetSysParams("FTP服务器地址"));
        }

        [Fact]
        public void CopyListIsWrittenAndReadBack()
        {
            // With copy.txt removed, Getcopy yields one empty string. The leading "2" given to
            // writecopy matches the number of names after it and is not read back.
            Assert.Equal(new[] { "" }, SysParams.Getcopy());
            SysParams.writecopy(new[] { "2", "面积", "地类" });
            Assert.Equal(new[] { "面积", "地类" }, SysParams.Getcopy());
        }

        [Fact]
        public void SysParReadsOneSectionOfAnIniFile()
        {
            string ini = Application.StartupPath + "\\sysPar.ini";
            // A section runs from its bracketed header to the next header, so [单位] yields two
            // lines and stops before [其他]. An empty path reads the sysPar.ini beside the program,
            // which is the file written here. A missing section yields one empty string.
            File.WriteAllLines(ini, new[] { "[版本]", "6.0", "[单位]", "国土局", "规划科", "[其他]", "x" });
            Assert.Equal(new[] { "国土局", "规划科" }, SysParams.GetSysPar("[单位]", ""));
            Assert.Equal(new[] { "6.0" }, SysParams.GetSysPar("[版本]", ini));
            Assert.Equal(new[] { "" }, SysParams.GetSysPar("[缺少]", ini));
        }
    }

    public class SystemTableTests : TestDatabase
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each test, so each test gets its own
        /// SysTableClass.
        /// </summary>
        private readonly SysTableClass sys = new SysTableClass();

        [Fact]
        public void AdministratorLogsInOnlyWithTheStoredPassword()
        {
            // After the update the table holds a single user, 管理员, and admin no longer logs in
            // even with the new password. The stored Key is the MD5 of the password, not the
            // password itself.
            Assert.False(sys.CheckUser("admin", ""));
            sys.Update_sysUser("管理员", "s3cret");
            Assert.True(sys.CheckUser("管理员", "s3cret"));
            Assert.False(sys.CheckUser("管理员", "wrong"));
            Assert.False(sys.CheckUser("admin", "s3cret"));
            DataTable users = sys.Get_sysUser();
            Assert.Single(users.Rows);
            Assert.Equal(Function.ComputeMD5("s3cret"), users.Rows[0]["Key"]);
        }

        [Fact]
        public void RegionCodesGiveNamesSitesAndParents()
        {
            // Two inserts leave a single parameter row holding the later abbreviation 冀.
            sys.Insert_sysCtn_Paramter(110000, "北京市", "京");
            sys.Insert_sysCtn_Paramter(130000, "河北省", "冀");
            DataTable param = sys.Get_sysCtn_Paramter();
            Assert.Single(param.Rows);
            Assert.Equal("冀", param.Rows[0]["CTN_ABB"]);

            Assert.Equal("东城区", sys.Get_sysCtnDt(110101).Rows[0]["Ctn_Name"]);
            Assert.Equal("东城区", sys.Get_sysCtn_Name(110101));
            // Unknown codes give an empty string rather than an error.
            Assert.Equal("", sys.Get_sysCtn_Name(999999));
            Assert.Equal("001002001", sys.Get_sysCtn_Site(130100));
            // Ancestors come back as quoted, comma-separated codes, nearest parent first: for
            // 110101, '110100' then '110000'.
            Assert.Equal("'110100','110000'", sys.GetCtnCode(110101));
            Assert.Equal("", sys.GetCtnCode(999999));
            Assert.Equal("石家庄市", new BL_PROJ_BUILD_TableClass().GetCtn_Name(130100));
        }

        [Fact]
        public void ImportedRegionIsComparedWithTheCurrentOne()
        {
            // The result is 1 for equal codes, 2 when the first lies under the second, 3 when the
            // second lies under the first, and 4 when neither contains the other.
            Assert.Equal(1, SysTableClass.CheckImportCtnCode("110101", "110101"));
            Assert.Equal(2, SysTableClass.CheckImportCtnCode("110101", "110000"));
            Assert.Equal(3, SysTableClass.CheckImportCtnCode("110000", "110101"));
            Assert.Equal(4, SysTableClass.CheckImportCtnCode("130102", "110101"));
        }

        [Fact]
        public void RegionTreeListsARegionAndEverythingUnderIt()
        {
            DataTable all = TreeViewDataPack.GetTreeData();
            Assert.Equal(8, all.Rows.Count);
            // The region comes first and its descendants follow in code order.
            DataTable beijing = new TreeViewDataPack().GetTreeData(110000, 0);
            Assert.Equal(new[] { "110000", "110100", "110101", "110102" },
                new[] { 0, 1, 2, 3 }.Select(i => beijing.Rows[i]["CTN_CODE"].ToString()).ToArray());
            Assert.True(TreeViewDataPack.HasChildNode(110100, all));
            Assert.False(TreeViewDataPack.HasChildNode(110101, all));
            // 100000 has two direct children. The last check shows the lookup leaves the table's
            // default view unfiltered.
            DataView children = TreeViewDataPack.GetChileNode(100000, all);
            Assert.Equal(2, children.Count);
            Assert.Equal("", all.DefaultView.RowFilter);
        }

        [Fact]
        public void SystemParametersAreInsertedThenUpdated()
        {
            // The first call inserts and the second updates the same key, leaving one row with the
            // later value. The true flag returns none of these rows.
            sys.UpdateSysParameters("单位甲", "单位名称");
            sys.UpdateSysParameters("单位乙", "单位名称");
            DataTable dt = sys.Get_sysParameters(false);
            Assert.Single(dt.Rows);
            Assert.Equal("单位乙", dt.Rows[0]["Value"]);
            Assert.Empty(sys.Get_sysParameters(true).Rows);
        }

        [Fact]
        public void WindowStateIsSavedAndLoaded()
        {
            FrmState state = new FrmState();
            // Two saves of seven values leave seven rows, each key holding the later value as a
            // string.
            state.InsertFrmState(2, 10, 20, 800, 600, 150, 300);
            state.InsertFrmState(0, 11, 21, 1024, 768, 200, 350);
            DataTable dt = state.LoadFrmState();
            Assert.Equal(7, dt.Rows.Count);
            Assert.Equal("1024", dt.Select("[Key]='窗体的宽度'")[0]["Value"]);
            Assert.Equal("350", dt.Select("[Key]='拆分栏纵向位置'")[0]["Value"]);
        }

        [Fact]
        public void LogsAreCreatedListedCountedAndDeleted()
        {
            sysLog log = new sysLog();
            // The single quote in the detail text must survive insert and read. 报盘系统日志 lists every
            // log, with the first one created in the first row. Deleting the only 导入 entry also
            // removes that type.
            sysLog.CreateLog("导入", "导入项目", "项目'甲'已导入", "admin");
            sysLog.CreateLog("导出", "导出项目", "乙", "admin");
            sysLog.CreateLog("导出", "导出项目", "丙", "admin");
            Assert.Equal(2, log.GetLogType().Rows.Count);
            Assert.True(log.HasLog("导出"));
            Assert.False(log.HasLog("删除"));
            Assert.Equal(2, log.GetLogInfo("导出").Rows.Count);
            DataTable all = log.GetLogInfo("报盘系统日志");
            Assert.Equal(3, all.Rows.Count);
            Assert.Equal("项目'甲'已导入", all.Rows[0]["LogDetail"]);
            log.DelLog(int.Parse(all.Rows[0]["Id"].ToString()));
            Assert.False(log.HasLog("导入"));
            Assert.Equal(2, log.GetLogInfo("报盘系统日志").Rows.Count);
        }
    }
}
