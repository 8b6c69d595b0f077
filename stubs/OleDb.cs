// Stand-in for System.Data.OleDb, which Mono does not implement ("OleDb is not implemented"):
// the connection and schema table that SysParams.GetDataTable calls, listing the user tables of an
// Access file through the Antu.DataAccess stand-in. The library compiles this file itself, so
// these types take the place of Mono's (warning CS0436).
using System;
using System.Data;
using Antu.DataAccess;

namespace System.Data.OleDb
{
    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection
    {
        private readonly string connectionString;
        private IDataAccess access;

        public OleDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void Open()
        {
            IDataAccess opened = DataFactory.GetInstance(false, DatabaseType.ACCESS, connectionString);
            opened.GetValue("SELECT count(*) FROM MSysObjects");
            access = opened;
        }

        /// <summary>
        /// Tables with the restriction {null, null, null, "TABLE"} gives one TABLE_NAME row per
        /// user table.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (access == null)
                throw new InvalidOperationException("连接未打开。");
            if (schema != OleDbSchemaGuid.Tables)
                throw new NotSupportedException(schema.ToString());
            DataTable names = new DataTable();
            access.RunSql("SELECT Name FROM MSysObjects WHERE Type=1 ORDER BY Name", ref names);
            DataTable dt = new DataTable("Tables");
            dt.Columns.Add("TABLE_CATALOG");
            dt.Columns.Add("TABLE_SCHEMA");
            dt.Columns.Add("TABLE_NAME");
            dt.Columns.Add("TABLE_TYPE");
            foreach (DataRow row in names.Rows)
                dt.Rows.Add(null, null, row["Name"].ToString(), "TABLE");
            return dt;
        }

        public void Close()
        {
            access = null;
        }
    }
}
