/*
 * Tests the project table (numbering, lookup, rename and update), the project tree of
 * `BL_PROJ_DATA` nodes (insert, lookup, district matching and rename), and the delete routines
 * that cascade through the linked tables. Each class starts from the database that `TestDatabase`
 * prepares; most tests build their data with ProjectBuilder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace BuildLandBusiness.Tests
{
    public class ProjectTests : TestDatabase
    {
        private readonly BL_PROJ_BUILD_TableClass build = BL_PROJ_BUILD_TableClass.instance;

        [Fact]
        public void ProjectsAreNumberedByDistrictAndYearAndFound()
        {
            // Ids are "YS", then the district code, the current year and a four-digit sequence.
            // The sequence runs across districts (0001, then 0002 for another district), and the
            // returned GUID is the 36-character hyphenated form.
            string first = build.InsertData("京石高速扩建", "110101");
            string second = build.InsertData("西城学校", "110102");
            string year = DateTime.Now.Year.ToString();
            Assert.Equal("YS110101" + year + "0001", build.GetData(first).Rows[0]["Id"]);
            Assert.Equal("YS110102" + year + "0002", build.GetData(second).Rows[0]["Id"]);
            Assert.Equal(36, first.Length);

            Assert.Equal(2, build.GetData().Rows.Count);
            // The first argument picks the search: 0 returns all projects, 1 searches by name, 2
            // by Id prefix. The value 3 returns a table with no columns.
            Assert.Equal(2, build.GetData(0, "").Rows.Count);
            Assert.Equal(second, build.GetData(1, "学校").Rows[0]["GUID"]);
            Assert.Equal(first, build.GetData(2, "YS110101").Rows[0]["GUID"]);
            Assert.Equal(0, build.GetData(3, "x").Columns.Count);
            Assert.Single(build.SearchData("京石高速扩建").Rows);
            Assert.Equal("110102", build.Get_CtnCode(second));
            // An unknown GUID gives "000" rather than an error.
            Assert.Equal("000", build.Get_CtnCode("none"));
            // The district code read from the database file at `DbPath` is expected to be the
            // first project's, 110101.
            Assert.Equal("110101", build.GetCtnCode(DbPath));
        }

        [Fact]
        public void RenameIsRefusedForANameInUse()
        {
            string first = build.InsertData("甲", "110101");
            build.InsertData("乙", "110101");
            // Renaming to another project's name is refused; a name containing an apostrophe is
            // accepted and stored unchanged.
            Assert.False(build.Rename(first, "乙"));
            Assert.True(build.Rename(first, "O'Brien路"));
            Assert.Equal("O'Brien路", build.GetData(first).Rows[0]["Proj_Name"]);
        }

        [Fact]
        public void ProjectDetailsAndOwnerAreUpdated()
        {
            string guid = build.InsertData("甲", "110101");
            // The arguments are name, user name, phone, owner, construction unit, a yes/no flag,
            // remark and GUID; the assertions check the first, second and fifth.
            BL_PROJ_BUILD_TableClass.UpdateData("甲二期", "张三", "010-1234", "业主", "建设单位", "是", "备注", guid);
            DataRow row = build.GetData(guid).Rows[0];
            Assert.Equal("甲二期", row["Proj_Name"]);
            Assert.Equal("张三", row["UserName"]);
            Assert.Equal("建设单位", row["JSDW"]);
            // Changing the district code to 130102 sets Owner to "Owner,长安区".
            build.UpdateCtnName(guid, "130102");
            Assert.Equal("Owner,长安区", build.GetData(guid).Rows[0]["Owner"]);
        }

        [Fact]
        public void SurveyRegistrationIsFoundByNamePerKind()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            // The kind argument selects the registration type: "2" finds the survey registration
            // even with surrounding spaces in the name, "3" finds only the supplementary
            // registration by its name, and "5" finds neither.
            new BL_LandParamter_TableClass().InsertBHData(p.Guid, p.Param2221, p.District, "110101", "东城区", "", "", "补划一");
            Assert.Single(build.SearchKCDJData(" 勘测定界一 ", p.Guid, "2").Rows);
            Assert.Empty(build.SearchKCDJData("勘测定界一", p.Guid, "3").Rows);
            Assert.Single(build.SearchKCDJData("补划一", p.Guid, "3").Rows);
            Assert.Empty(build.SearchKCDJData("补划一", p.Guid, "5").Rows);
        }
    }

    public class ProjectTreeTests : TestDatabase
    {
        private readonly BL_PROJ_DATA_TableClass data = new BL_PROJ_DATA_TableClass();

        [Fact]
        public void NodesAreInsertedAndLookedUp()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            // The builder already made eight nodes (four roots, district, application, survey
            // node, file folder), so this ninth node gets the id GUID-110101-9; the trailing 2 is
            // stored as Type.
            string typed = data.InsertData(p.Guid, 22, "110101", p.Root2, "勘测定界一", "0", 2);
            // This overload takes an explicit Id, giving a tenth node that sorts last as "-99".
            data.InsertData(p.Guid + "-110101-99", p.Guid, p.Root2, "110101", 22, "勘测定界二", "0");
            Assert.Equal(p.Guid + "-110101-" + 9, typed);

            DataTable all = data.GetData(p.Guid);
            Assert.Equal(10, all.Rows.Count);
            Assert.Equal(p.Root1, all.Rows[0]["Id"]);
            Assert.Equal(p.Guid + "-110101-99", all.Rows[9]["Id"]);
            Assert.Equal("2", data.GetDataByKeyID(typed).Rows[0]["Type"].ToString());
            Assert.Equal(10, data.GetData().Rows.Count);
            // `colCount` counts the style-22 children under the root, here 2.
            Assert.Equal("2", data.GetData(22, p.Root2).Rows[0]["colCount"].ToString());
            Assert.Equal(2, data.GetDataAll(22, p.Root2).Rows.Count);
            Assert.Equal(2, data.GetData(p.Guid, "110101", 22).Rows.Count);
            Assert.Empty(data.GetData(p.Guid, "110102", 22).Rows);
            Assert.Equal(2, data.GetDataByStyle(p.Guid, 22).Rows.Count);
            Assert.True(data.ExistRecord(121, p.Guid));
            Assert.False(data.ExistRecord(127, p.Guid));
            // The overloads taking `all` search that already loaded table instead of querying.
            Assert.True(data.ExistRecord(12, p.Guid, all));
            Assert.False(data.ExistRecord(32, p.Guid, all));

            string id;
            // The out parameter is the district node's Id when found, and an empty string when
            // not.
            Assert.True(data.ExistCtnData(p.Guid, "110101", 12, out id));
            Assert.Equal(p.District12, id);
            Assert.False(data.ExistCtnData(p.Guid, "110102", 12, out id));
            Assert.Equal("", id);
            // Returns false when the name is already used by a node of that style under that
            // parent, and true when the name is free; "勘测定界二" is taken under Root2 but free under
            // Root1.
            Assert.False(data.ExistEquallyData(p.Guid, p.Root2, 22, "勘测定界一"));
            Assert.True(data.ExistEquallyData(p.Guid, p.Root2, 22, "勘测定界三"));
            Assert.False(data.ExistEquallyData(p.Guid, p.Root2, 22, "勘测定界二", all));
            Assert.True(data.ExistEquallyData(p.Guid, p.Root1, 22, "勘测定界二", all));
        }

        [Fact]
        public void DistrictIsFoundBelowOrAboveARegion()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            string id;
            int state;
            // Region 110100 finds the district 110101 below it with state 1. The sibling 110102
            // and the other province 130000 find nothing. Once a 110100 node exists, 110102 finds
            // it above with state 0.
            Assert.True(data.ExistParentOrChildCtn(110100, p.Guid, 12, out id, out state));
            Assert.Equal(p.District12, id);
            Assert.Equal(1, state);
            Assert.False(data.ExistParentOrChildCtn(110102, p.Guid, 12, out id, out state));
            Assert.False(data.ExistParentOrChildCtn(130000, p.Guid, 12, out id, out state));

            string city = data.InsertData(p.Guid, 12, "110100", p.Root1, "市辖区", "0");
            Assert.True(data.ExistParentOrChildCtn(110102, p.Guid, 12, out id, out state));
            Assert.Equal(city, id);
            Assert.Equal(0, state);
        }

        [Fact]
        public void RenamingADistrictRenamesItsFileFolder()
        {
            ProjectBuilder first = new ProjectBuilder("乙", "110101", "东城区");
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            // Renaming a district node also renames this project's file folder node of the same
            // name, but not another project's.
            Assert.True(data.Rename(p.District12, "东城", 12, p.Guid, ""));
            Assert.Equal("东城", data.GetDataByKeyID(p.District12).Rows[0]["ShowName"]);
            Assert.Equal("东城", data.GetDataByKeyID(p.Files42).Rows[0]["ShowName"]);
            Assert.Equal("东城区", data.GetDataByKeyID(first.Files42).Rows[0]["ShowName"]);

            string other = p.Node(2222, p.Folder222, "地块二");
            // A name already used by a sibling of the same style is refused. Renaming a land
            // folder with the land node's Id also updates `Plot_Name` in `BL_Land`.
            Assert.False(data.Rename(other, "地块一", 2222, p.Guid, ""));
            Assert.True(data.Rename(p.Folder222, "地块组", 222, p.Guid, p.Land2222));
            Assert.Equal("地块组", BL_Land_TableClass.GetData(p.Land2222).Rows[0]["Plot_Name"]);
            // The two-argument overload renames without the duplicate check and keeps the
            // apostrophe.
            data.Rename(other, "地块'三");
            Assert.Equal("地块'三", data.GetDataByKeyID(other).Rows[0]["ShowName"]);
        }

        [Fact]
        public void UnconnectedNodesFileParentsAndRegistrationDetails()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            string plot = p.Node(32, p.Root3, "图斑一");
            string file = p.Node(421, p.Files42, "文件");
            // Lists survey registrations and plots not yet connected to an application; connecting
            // the registration removes it from the list.
            Assert.Equal(p.Land22, data.GetLandConnect(p.Guid).Rows[0]["id"]);
            Assert.Equal(plot, data.GetPlotConnect(p.Guid).Rows[0]["id"]);
            new BL_PROJ_APP_TableClass().InsertConnect(p.AppId, "1", "勘测定界一", p.Land22, p.Guid, p.District);
            Assert.Empty(data.GetLandConnect(p.Guid).Rows);
            // True only for a node whose parent is a file folder node.
            Assert.True(data.ExistParentFile(file));
            Assert.False(data.ExistParentFile(p.Land22));

            string paramId = BL_LandParamter_TableClass.GetData(p.Param2221).Rows[0]["Id"].ToString();
            // Looks up the survey parameters by parameter Id and style 22; style 32 returns no
            // rows.
            DataTable kcdj = data.GetKCDJXX(paramId, 22);
            Assert.Equal("061", kcdj.Rows[0]["tdytdm"]);
            Assert.Empty(data.GetKCDJXX(paramId, 32).Rows);
        }
    }

    public class DeleteTests : TestDatabase
    {
        private readonly BL_PROJ_DATA_TableClass data = new BL_PROJ_DATA_TableClass();

        /// <summary>
        /// Runs `count(*)` with the given where clause and parses the single result.
        /// </summary>
        private static int Count(string table, string where)
        {
            return int.Parse(CurrencyFunction.GetCurrentDataSql("select count(*) as n from " + table + " where " + where).Rows[0]["n"].ToString());
        }

        [Fact]
        public void DeleteForeachRemovesANodeItsRowsAndItsChildren()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            // `DelData` removes only the node itself; the application row it refers to stays.
            data.DelData(p.Node124);
            Assert.Equal(0, Count("BL_PROJ_DATA", "Id='" + p.Node124 + "'"));
            Assert.Equal(1, Count("BL_PROJ_APP", "1=1"));

            // Deleting a survey registration removes its whole subtree and its land, detail,
            // parameter and land class rows.
            data.DeleteForeach(p.Land22, 22);
            Assert.Equal(0, Count("BL_PROJ_DATA", "Style in (22,221,222,2221,2222)"));
            Assert.Equal(0, Count("BL_Land", "1=1"));
            Assert.Equal(0, Count("BL_Land_Detail", "1=1"));
            Assert.Equal(0, Count("BL_LandParamter", "1=1"));
            Assert.Equal(0, Count("BL_Land_Class", "1=1"));

            // Deleting the district removes its application; the 5 nodes left are the four roots
            // and the file folder.
            data.DeleteForeach(p.District12, 12);
            Assert.Equal(0, Count("BL_PROJ_APP", "1=1"));
            Assert.Equal(5, Count("BL_PROJ_DATA", "1=1"));
        }

        /// <summary>
        /// Deleting an application removes its row, its connections and the GNFQ, CTNAREA and
        /// GTDCXZ rows whose Pid is the application Id. The connected registration and plot become
        /// unconnected again, and the land class row remains.
        /// </summary>
        [Fact]
        public void DeleteForeachOfAnApplicationRemovesItsLinkedTables()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            CurrencyFunction.RunSql("insert into BL_PROJ_GNFQ (Id,Pid,RowId,CtnCode) values ('g','" + p.AppId + "',1,'110101')");
            CurrencyFunction.RunSql("insert into BL_PROJ_CTNAREA (Id,Pid,RowId,CTNCODE) values ('c','" + p.AppId + "',1,'110101')");
            CurrencyFunction.RunSql("insert into BL_PROJ_GTDCXZ (Id,Pid,RowId,XZQDM) values ('x','" + p.AppId + "',1,'110101')");
            string plot = p.Node(32, p.Root3, "图斑一");
            new BL_PROJ_APP_TableClass().InsertConnect(p.AppId, "1", "勘测定界一", p.Land22, p.Guid, p.District);
            new BL_PROJ_APP_TableClass().InsertConnect(p.AppId, "2", "图斑一", plot, p.Guid, p.District);
            data.DeleteForeach(p.App121, 121);
            Assert.Equal(0, Count("BL_PROJ_APP", "1=1") + Count("BL_PROJ_Connect", "1=1"));
            Assert.Equal(p.Land22, data.GetLandConnect(p.Guid).Rows[0]["id"]);
            Assert.Equal(plot, data.GetPlotConnect(p.Guid).Rows[0]["id"]);
            Assert.Equal(0, Count("BL_PROJ_GNFQ", "1=1") + Count("BL_PROJ_CTNAREA", "1=1") + Count("BL_PROJ_GTDCXZ", "1=1"));
            Assert.Equal(1, Count("BL_Land_Class", "1=1"));
        }

        [Fact]
        public void DeleteAllClearsOneSurveyKind()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            // Style 32 has no land rows here, so nothing is removed. Style 22 removes land rows,
            // details and plot nodes, but keeps the registration node.
            data.DeleteAll(p.Guid, 32);
            Assert.Equal(1, Count("BL_Land", "1=1"));
            data.DeleteAll(p.Guid, 22);
            Assert.Equal(0, Count("BL_Land", "1=1") + Count("BL_Land_Detail", "1=1"));
            Assert.Equal(0, Count("BL_PROJ_DATA", "Style=2222"));
            Assert.Equal(1, Count("BL_PROJ_DATA", "Style=22"));
        }

        [Fact]
        public void DeleteKCDJKeepsTheRegistrationUnlessTypeIsOne()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            // Type 0 clears land rows and land folder nodes but keeps the registration and its
            // parameters; type 1 also removes the registration, parameter and class nodes and the
            // parameter rows.
            data.DeleteKCDJ(p.Land22, 22, 0);
            Assert.Equal(0, Count("BL_Land", "1=1") + Count("BL_Land_Detail", "1=1"));
            Assert.Equal(0, Count("BL_PROJ_DATA", "Style=222 or Style=2222"));
            Assert.Equal(1, Count("BL_PROJ_DATA", "Id='" + p.Land22 + "'"));
            Assert.Equal(1, Count("BL_LandParamter", "1=1"));

            data.DeleteKCDJ(p.Land22, 22, 1);
            Assert.Equal(0, Count("BL_PROJ_DATA", "Style=22 or Style=2221 or Style=221"));
            Assert.Equal(0, Count("BL_LandParamter", "1=1"));
        }

        /// <summary>
        /// Removes the attachment folder and every row of the project in each listed table. The
        /// other project's 8 nodes remain: four roots, district, application, survey node and file
        /// folder.
        /// </summary>
        [Fact]
        public void DeleteAllDataRemovesTheProjectAndItsFileFolder()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            ProjectBuilder other = new ProjectBuilder("乙", "110102", "西城区");
            string folder = SysParams.strFileFolder + p.Guid + "\\";
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "a.txt", "a");
            data.DeleteAllData(p.Guid);
            Assert.False(Directory.Exists(folder));
            foreach (DataRow table in data.CreateDt().Rows)
                Assert.Equal(0, Count(table["tableName"].ToString(), table["tableName"].ToString() == "BL_PROJ_BUILD" ? "GUID='" + p.Guid + "'" : "Id like '" + p.Guid + "%'"));
            Assert.Single(BL_PROJ_BUILD_TableClass.instance.GetData(other.Guid).Rows);
            Assert.Equal(8, Count("BL_PROJ_DATA", "1=1"));
        }

        /// <summary>
        /// Returns an empty string and removes this project's land rows and the nodes with these
        /// two names. The other project keeps its 2 named nodes and its land row.
        /// </summary>
        [Fact]
        public void DeleteTranRemovesPlotsAndNamedNodes()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区").WithLand();
            p.Node(2223, p.Land22, "地块坐标表");
            ProjectBuilder other = new ProjectBuilder("乙", "110102", "西城区").WithLand();
            other.Node(2223, other.Land22, "地块坐标表");
            Assert.Equal("", data.Delete_Tran(p.Guid, "地块一"));
            Assert.Equal(0, Count("BL_Land", "Id like '" + p.Guid + "%'"));
            Assert.Equal(0, Count("BL_PROJ_DATA", "Proj_Id='" + p.Guid + "' and ShowName in ('地块坐标表','地块一')"));
            Assert.Equal(1, Count("BL_Land", "1=1"));
            Assert.Equal(2, Count("BL_PROJ_DATA", "ShowName in ('地块坐标表','地块一')"));
        }
    }
}
