using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BuildLandBusiness.Tests
{
    public class SettingsTests : TestDatabase
    {
        [Fact]
        public void SetConnectionIsReadBackAndReachesTheDatabase()
        {
            string path = "", password = "";
            SysParams.GetConnection(ref path, ref password);
            Assert.Equal(DbPath, path);
            Assert.Equal("", password);
            DataTable dt = new DataTable();
            SysParams.AccessConnection().RunSql("select count(*) as n from sysCanton_Code", ref dt);
            Assert.Equal("8", dt.Rows[0]["n"].ToString());
        }
    }
}
