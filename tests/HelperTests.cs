using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BuildLandBusiness.Tests
{
    public class FunctionTests
    {
        [Fact]
        public void TextChecksAndDigests()
        {
            Assert.True(Function.IsNumeric("-12.5"));
            Assert.False(Function.IsNumeric("12a"));
            Assert.False(Function.IsNumeric(""));
            Assert.True(Function.CheckStr("东城区"));
            Assert.False(Function.CheckStr("O'Brien"));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Function.ComputeMD5("abc"));
            Assert.Equal(32, Function.GetRandomStr().Length);
            Assert.True(Function.StringExistStr(new[] { "a", "b" }, "b"));
            Assert.False(Function.StringExistStr(new[] { "a", "b" }, "c"));

            DataTable years = Function.GetYearData(2020, 2022);
            Assert.Equal(3, years.Rows.Count);
            Assert.Equal("2022", years.Rows[2]["val"]);
            Assert.True(Function.DtExistStr(years, "dis", "2021"));
            Assert.False(Function.DtExistStr(years, "dis", "2023"));
            Assert.Equal("ab", AES.OutputAES(AES.InputAES("ab")));
        }

        [Fact]
        public void SqlIsBuiltFromARow()
        {
            DataTable dt = new DataTable("BL_Land");
            dt.Columns.Add("Id");
            dt.Columns.Add("Plot_Name");
            dt.Rows.Add("1", "O'Brien");
            dt.Rows.Add("2", "");
            Assert.Equal("INSERT INTO BL_Land(Id,Plot_Name) VALUES('1','O''Brien') ", DataFun.GetInsertSql(dt, dt.Rows[0]));
            Assert.Equal("INSERT INTO BL_Land(Ctn_Code,Id,Plot_Name) VALUES('110101','2',null) ", DataFun.GetInsertSql(new[] { "Ctn_Code" }, new[] { "110101" }, dt, dt.Rows[1]));
            Assert.Equal("INSERT INTO T(a) VALUES('x') ", DataFun.GetInsertSql("T", new[] { "a" }, new[] { "x" }));
            Assert.Throws<Exception>(() => DataFun.GetInsertSql("T", new[] { "a", "b" }, new[] { "x" }));
            Assert.Throws<Exception>(() => DataFun.GetInsertSql("", null, null));
            Assert.Equal("UPDATE BL_Land SET Id='1',Plot_Name='O''Brien' where Id='1'", DataFun.GetUpdateSql(dt, dt.Rows[0], "where Id='1'"));
            Assert.Equal("UPDATE BL_Land SET a='x',Id='2',Plot_Name='' w", DataFun.GetUpdateSql(new[] { "a" }, new[] { "x" }, dt, dt.Rows[1], "w"));
            Assert.Equal("UPDATE T SET a='x' w", DataFun.GetUpdateSql("T", new[] { "a" }, new[] { "x" }, "w"));
            Assert.Equal("UpDate T Set a =1,b ='x' Where c=2", DataFun.GetDataUpStr("T", new[] { "a", "b" }, new object[] { 1, "'x'" }, "c=2"));
            Assert.Equal("CREATE TABLE BL_Land(Serial int,Id Varchar(255),Plot_Name Varchar(255))", DataFun.GetCreateTabletSql(dt));
        }

        [Fact]
        public void CopyFieldsFillsMatchingColumns()
        {
            DataTable from = new DataTable();
            from.Columns.Add("a");
            from.Columns.Add("b");
            from.Columns.Add("c", typeof(byte[]));
            from.Rows.Add("1", "2", null);
            from.Rows.Add("3", "4", new byte[] { 7, 8 });
            DataTable to = new DataTable();
            to.Columns.Add("b");
            to.Columns.Add("x");
            to.Columns.Add("c", typeof(byte[]));
            DataFun.CopyFields(ref from, ref to);
            Assert.Equal(2, to.Rows.Count);
            Assert.Equal("2", to.Rows[0]["b"]);
            Assert.Equal(DBNull.Value, to.Rows[0]["x"]);
            Assert.Single((byte[])to.Rows[0]["c"]);
            Assert.Equal(new byte[] { 7, 8 }, to.Rows[1]["c"]);
        }

        [Fact]
        public void CopyDirCopiesAFolderTree()
        {
            string src = Application.StartupPath + "\\copysrc\\";
            string aim = Application.StartupPath + "\\copyaim";
            Directory.CreateDirectory(src + "sub");
            File.WriteAllText(src + "sub\\a.txt", "a");
            File.WriteAllText(src + "b.txt", "b");
            CopyDirClass.CopyDir(src, aim);
            CopyDirClass.CopyDir(src + "none", aim + "2");
            Assert.Equal("a", File.ReadAllText(aim + "\\sub\\a.txt"));
            Assert.Equal("b", File.ReadAllText(aim + "\\b.txt"));
            Assert.False(Directory.Exists(aim + "2"));
            Directory.Delete(src, true);
            Directory.Delete(aim, true);
        }
    }

    public class CurrencyFunctionTests : TestDatabase
    {
        [Fact]
        public void TablesColumnsAndKeys()
        {
            Assert.True(CurrencyFunction.HasTable("BL_PROJ_DATA"));
            Assert.False(CurrencyFunction.HasTable("BL_None"));
            Assert.True(CurrencyFunction.HasColumn("Proj_Id", "BL_PROJ_DATA"));
            Assert.False(CurrencyFunction.HasColumn("None", "BL_PROJ_DATA"));

            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            Assert.Equal(8, CurrencyFunction.GetTableRowsCount("BL_PROJ_DATA"));
            Assert.Equal(8, CurrencyFunction.GetMaxRow("BL_PROJ_DATA"));
            Assert.Equal(0, CurrencyFunction.GetTableRowsCount("BL_Land"));
            Assert.Equal(p.Guid + "-110102-9", CurrencyFunction.GetTableKeyID(p.Guid, "110102", "BL_PROJ_DATA"));
            Assert.Equal(p.Guid, CurrencyFunction.GetProjectId(p.App121));
            Assert.Equal("", CurrencyFunction.GetProjectId("none"));
            Assert.Equal("110101", CurrencyFunction.GetCurrentCtn(p.District12));

            CurrencyFunction.RunSql("insert into BL_Land (Id) values ('" + p.Guid + "-110101-x')");
            Assert.Contains("CLng", Assert.ThrowsAny<Exception>(() => CurrencyFunction.GetTableRowsCount("BL_Land")).Message);
        }

        [Fact]
        public void GetCurrentDataOverloads()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            Assert.Equal(8, CurrencyFunction.GetCurrentData("BL_PROJ_DATA").Rows.Count);
            Assert.Single(CurrencyFunction.GetCurrentData(110101, "Ctn_Code", "sysCanton_Code").Rows);
            Assert.Single(CurrencyFunction.GetCurrentData(p.Root1, "ParentId", "BL_PROJ_DATA").Rows);
            Assert.Single(CurrencyFunction.GetCurrentData("BL_PROJ_DATA", "DistrictCode", "Proj_Id", p.Guid).Rows);
            Assert.Single(CurrencyFunction.GetCurrentData("BL_PROJ_DATA", "Style", "ShowName", 42, "东城区").Rows);
            Assert.Single(CurrencyFunction.GetCurrentData("BL_PROJ_DATA", "ShowName", "Style", "Proj_Id", "ParentId", "东城区", 12, p.Guid, p.Root1).Rows);
            Assert.Equal(124, CurrencyFunction.GetCurrentData("BL_PROJ_DATA", "Style"));
            Assert.Single(CurrencyFunction.GetCurrentDataByImport(p.Guid, "GUID", "BL_PROJ_BUILD", DbPath).Rows);
            Assert.Equal(p.Guid, CurrencyFunction.RunSqlByImportDB("select GUID from BL_PROJ_BUILD", DbPath).Rows[0][0]);
        }

        [Fact]
        public void DistrictRowsOfAnApplication()
        {
            ProjectBuilder p = new ProjectBuilder("甲", "110101", "东城区");
            CurrencyFunction.RunSql("insert into BL_PROJ_GNFQ (Id,Pid,RowId,CtnCode) values ('g1','" + p.AppId + "',3,'110101')");
            CurrencyFunction.RunSql("insert into BL_PROJ_CTNAREA (Id,Pid,RowId,CTNCODE,CTNNAME,YDMJ) values ('c2','" + p.AppId + "',2,'110102','西城区',2),('c1','" + p.AppId + "',1,'110101','东城区',1)");
            CurrencyFunction.RunSql("insert into BL_PROJ_GTDCXZ (Id,Pid,RowId,XZQDM) values ('x1','" + p.AppId + "',7,'110101')");
            Assert.Equal(3, CurrencyFunction.GeXMMaxRowid(p.AppId));
            Assert.Equal(2, CurrencyFunction.GetAREAMaxRowid(p.AppId));
            Assert.Equal(7, CurrencyFunction.GetGTDCXZMaxRowid(p.AppId));
            Assert.Equal(0, CurrencyFunction.GetGTDCXZMaxRowid("none"));
            Assert.True(CurrencyFunction.IshaveCtn("110101", "BL_PROJ_GNFQ", p.AppId));
            Assert.False(CurrencyFunction.IshaveCtn("110102", "BL_PROJ_GNFQ", p.AppId));
            Assert.True(CurrencyFunction.IshaveCtn("110101", "BL_PROJ_GTDCXZ", p.AppId));
            DataTable area = CurrencyFunction.GetCtnArea(p.AppId, "Pid");
            Assert.Equal("东城区", area.Rows[0]["CTNNAME"]);
            Assert.Equal(13, area.Columns.Count);
        }

        [Fact]
        public void ParentTotalsAreRebuiltFromLeafRows()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Sort_Order");
            dt.Columns.Add("F1", typeof(double));
            dt.Columns.Add("F89", typeof(double));
            dt.Rows.Add("001", 99, 99);
            dt.Rows.Add("001001", 5, 1);
            dt.Rows.Add("001001001", 2, null);
            dt.Rows.Add("001002", 3, 4);
            Assert.Equal("Sum(F1) AS F1,Sum(F89) AS F89", CurrencyFunction.GetSumFields(dt));
            CurrencyFunction cf = new CurrencyFunction();
            Assert.True(cf.HasChild(dt, "001001"));
            Assert.False(cf.HasChild(dt, "001002"));
            cf.CaleCtnAll(ref dt, "001");
            Assert.Equal(5.0, dt.Rows[0]["F1"]);
            Assert.Equal(4.0, dt.Rows[0]["F89"]);
            Assert.Equal(0.0, dt.Rows[2]["F89"]);
        }

        [Fact]
        public void ExportDatabaseIsReachedByRunSqlBy()
        {
            Directory.CreateDirectory(SysParams.strMdbPath);
            File.Copy(SysParams.DataPath, SysParams.strExportConnection, true);
            CurrencyFunction.RunSqlBy("insert into sysLogs (LogType) values ('导出')");
            Assert.Equal("导出", CurrencyFunction.RunSqlByImportDB("select LogType from sysLogs", SysParams.strExportConnection).Rows[0][0]);
            Directory.Delete(SysParams.strMdbPath, true);
        }
    }
}
