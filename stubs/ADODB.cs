// Stand-in for the ADODB COM library (ADO), which has no COM to run on here: a Connection and a
// Recordset over the same SQLite engine as the Antu.DataAccess stand-in, with the members the
// library calls. AddNew with field and value arrays writes its row at once, as ADO does.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Antu.DataAccess;
using Mono.Data.Sqlite;

namespace ADODB
{
    public enum CursorTypeEnum
    {
        adOpenKeyset = 1
    }

    public enum LockTypeEnum
    {
        adLockOptimistic = 3
    }

    public interface Connection
    {
        string ConnectionString { get; set; }
        int State { get; }
        void Open(string ConnectionString, string UserID, string Password, int Options);
        void Close();
    }

    public class ConnectionClass : Connection
    {
        internal string path;

        public string ConnectionString { get; set; }

        /// <summary>
        /// 0 closed, 1 open (adStateClosed, adStateOpen).
        /// </summary>
        public int State { get; private set; }

        /// <summary>
        /// UserID, Password and Options are ignored in this stub, unlike ADO, which hands the user
        /// and password to the provider; the file is opened once only to check it, and no
        /// connection is held.
        /// </summary>
        public void Open(string ConnectionString, string UserID, string Password, int Options)
        {
            if (!string.IsNullOrEmpty(ConnectionString))
                this.ConnectionString = ConnectionString;
            string file = AccessDataAccess.DataSource(this.ConnectionString);
            AccessDataAccess.Open(file, "").Dispose();
            path = file;
            State = 1;
        }

        public void Close()
        {
            if (State == 0)
                throw new InvalidOperationException("对象关闭时，不允许操作。");
            State = 0;
        }
    }

    public interface Recordset
    {
        int State { get; }
        bool BOF { get; }
        bool EOF { get; }
        void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options);
        void MoveLast();
        void AddNew(object FieldList, object Values);
        void Close();
    }

    public class RecordsetClass : Recordset
    {
        private static readonly Regex TableOfSelect = new Regex(@"^\s*select\s+\*\s+from\s+(\[(?:[^\]]|\]\])*\]|\w+)\s*$", RegexOptions.IgnoreCase);
        private string path;
        private string table;
        private long count;
        private long position;

        /// <summary>
        /// 0 closed, 1 open (adStateClosed, adStateOpen).
        /// </summary>
        public int State { get { return path == null ? 0 : 1; } }

        public bool BOF { get { return count == 0 || position < 0; } }

        public bool EOF { get { return count == 0 || position >= count; } }

        /// <summary>
        /// CursorType, LockType and Options are ignored, and Source must select every column of one
        /// table, unlike ADO, which opens any command text with the cursor and lock asked for; only
        /// the row count is read, not the rows.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            ConnectionClass conn = ActiveConnection as ConnectionClass;
            if (conn == null || conn.State != 1)
                throw new InvalidOperationException("连接无法用于执行此操作。");
            Match m = TableOfSelect.Match(Convert.ToString(Source));
            if (!m.Success)
                throw new NotSupportedException("只能打开整张表: " + Source);
            table = m.Groups[1].Value;
            path = conn.path;
            using (SqliteConnection c = AccessDataAccess.Open(path, ""))
            using (SqliteCommand cmd = c.CreateCommand())
            {
                cmd.CommandText = "SELECT count(*) FROM " + table;
                count = Convert.ToInt64(cmd.ExecuteScalar());
            }
            position = 0;
        }

        public void MoveLast()
        {
            if (path == null)
                throw new InvalidOperationException("对象关闭时，不允许操作。");
            if (count == 0)
                throw new InvalidOperationException("BOF 或 EOF 中有一个是“真”，或者当前记录已被删除。");
            position = count - 1;
        }

        public void AddNew(object FieldList, object Values)
        {
            if (path == null)
                throw new InvalidOperationException("对象关闭时，不允许操作。");
            object[] fields = (object[])FieldList;
            object[] values = (object[])Values;
            List<string> names = new List<string>();
            List<string> marks = new List<string>();
            using (SqliteConnection c = AccessDataAccess.Open(path, ""))
            using (SqliteCommand cmd = c.CreateCommand())
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    names.Add("[" + Convert.ToString(fields[i]).Replace("]", "]]") + "]");
                    marks.Add("@p" + i);
                    cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
                }
                cmd.CommandText = "INSERT INTO " + table + " (" + string.Join(",", names.ToArray()) + ") VALUES (" + string.Join(",", marks.ToArray()) + ")";
                cmd.ExecuteNonQuery();
            }
            count++;
            position = count - 1;
        }

        public void Close()
        {
            if (path == null)
                throw new InvalidOperationException("对象关闭时，不允许操作。");
            path = null;
        }
    }
}
