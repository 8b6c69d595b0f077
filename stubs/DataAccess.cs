// Stand-in for the maker's Antu.DataAccess library (IDataAccess, DataFactory, DatabaseType),
// which is not published. Its Access connection replaces the Jet engine with SQLite through
// Mono.Data.Sqlite: the database is the file named by "Data Source=", and the few parts of Access
// SQL that the library's callers use and SQLite lacks are given to it here.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Antu.DataAccess
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DatabaseType
    {
        ACCESS
    }

    /// <summary>
    /// 数据库通用访问接口
    /// </summary>
    public interface IDataAccess
    {
        void RunSql(string sql);
        void RunSql(string sql, ref DataTable dt);
        string GetValue(string sql);
    }

    /// <summary>
    /// 数据访问对象工厂
    /// </summary>
    public class DataFactory
    {
        public static IDataAccess GetInstance(bool isTran, DatabaseType type, string connectionString)
        {
            return new AccessDataAccess(connectionString);
        }
    }

    /// <summary>
    /// An Access database file served by SQLite. Each call opens and closes its own connection.
    /// </summary>
    internal class AccessDataAccess : IDataAccess
    {
        private readonly string path;

        static AccessDataAccess()
        {
            SqliteFunction.RegisterFunction(typeof(LenFunction));
            SqliteFunction.RegisterFunction(typeof(MidFunction));
            SqliteFunction.RegisterFunction(typeof(CLngFunction));
            SqliteFunction.RegisterFunction(typeof(CIntFunction));
        }

        public AccessDataAccess(string connectionString)
        {
            path = DataSource(connectionString);
        }

        /// <summary>
        /// The file named by "Data Source=", with backslashes turned into '/'; the rest of the Jet
        /// connection string is accepted and not enforced.
        /// </summary>
        internal static string DataSource(string connectionString)
        {
            foreach (string part in (connectionString ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    return part.Substring(eq + 1).Trim().Replace('\\', '/');
            }
            return "";
        }

        internal static SqliteConnection Open(string path, string sql)
        {
            if (path == "" || !File.Exists(path))
                throw new Exception("找不到文件 '" + path + "'。");
            SqliteConnection conn = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True");
            conn.Open();
            if (sql.IndexOf("MSysObjects", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "CREATE TEMP VIEW MSysObjects AS SELECT name AS Name, 0 AS Flags, 1 AS Type " +
                        "FROM main.sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%'";
                    cmd.ExecuteNonQuery();
                }
            }
            return conn;
        }

        public void RunSql(string sql)
        {
            using (SqliteConnection conn = Open(path, sql))
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = ToSqlite(sql);
                Run(() => cmd.ExecuteNonQuery());
            }
        }

        public void RunSql(string sql, ref DataTable dt)
        {
            using (SqliteConnection conn = Open(path, sql))
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = ToSqlite(sql);
                DataTable filled = dt ?? new DataTable();
                Run(() => Fill(cmd, filled));
                dt = filled;
            }
        }

        /// <summary>
        /// Fills dt as a data adapter does; a date column holding text, as Jet takes it from a
        /// quoted value, is read as a date.
        /// </summary>
        private static void Fill(SqliteCommand cmd, DataTable dt)
        {
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                int n = reader.FieldCount;
                DataColumn[] columns = new DataColumn[n];
                for (int i = 0; i < n; i++)
                {
                    string name = reader.GetName(i);
                    for (int k = 1; dt.Columns.Contains(name); k++)
                        name = reader.GetName(i) + k;
                    columns[i] = dt.Columns.Add(name, reader.GetFieldType(i));
                }
                while (reader.Read())
                {
                    DataRow row = dt.NewRow();
                    for (int i = 0; i < n; i++)
                    {
                        if (reader.IsDBNull(i))
                            continue;
                        if (columns[i].DataType == typeof(DateTime))
                            row[columns[i]] = DateTime.Parse(reader.GetString(i), CultureInfo.InvariantCulture);
                        else
                            row[columns[i]] = reader.GetValue(i);
                    }
                    dt.Rows.Add(row);
                }
                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// Runs a statement; an error raised by a VBA function is reported with its own message.
        /// </summary>
        private static void Run(Action action)
        {
            AccessFunction.LastError = null;
            try
            {
                action();
            }
            catch (SqliteException ex) when (AccessFunction.LastError != null)
            {
                throw new Exception(AccessFunction.LastError, ex);
            }
        }

        public string GetValue(string sql)
        {
            DataTable dt = new DataTable();
            RunSql(sql, ref dt);
            if (dt.Rows.Count == 0 || dt.Columns.Count == 0)
                return "";
            return dt.Rows[0][0].ToString();
        }

        private static readonly Regex JetDate = new Regex(@"#([^#']*)#");
        private static readonly Regex PlusBeforeString = new Regex(@"\+(\s*)$");
        private static readonly Regex PlusAfterString = new Regex(@"^(\s*)\+");
        private static readonly Regex NumberIntoKeyword = new Regex(@"(?<![\w.])(\d+(\.\d+)?)(?=(and|or|order|group)\b)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gives SQLite what Access SQL has and SQLite lacks, outside quoted text: #date# literals,
        /// '+' beside a string, and a number run into a keyword.
        /// </summary>
        internal static string ToSqlite(string sql)
        {
            string[] parts = sql.Split('\'');
            // Even parts lie outside quotes, odd parts are quoted text.
            for (int i = 0; i < parts.Length; i += 2)
            {
                string p = parts[i];
                p = JetDate.Replace(p, m => "'" + JetDateText(m.Groups[1].Value) + "'");
                p = NumberIntoKeyword.Replace(p, "$1 ");
                if (i > 0)
                    p = PlusAfterString.Replace(p, "$1||");
                if (i < parts.Length - 1)
                    p = PlusBeforeString.Replace(p, "||$1");
                parts[i] = p;
            }
            return string.Join("'", parts);
        }

        private static string JetDateText(string text)
        {
            DateTime d;
            if (!DateTime.TryParse(text.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                throw new Exception("日期表达式语法错误: #" + text + "#");
            return d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// VBA's conversion of a value to a number: an error on text that is not a number.
        /// </summary>
        internal static double ToNumber(object value, string name)
        {
            if (value is long || value is double)
                return Convert.ToDouble(value);
            double d;
            string s = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                throw new Exception(name + ": 类型不匹配 '" + s + "'");
            return d;
        }

        /// <summary>
        /// VBA rounds half to even when converting to an integer.
        /// </summary>
        internal static long ToInteger(object value, string name, long min, long max)
        {
            if (value == null || value is DBNull)
                throw new Exception(name + ": 无效使用 Null");
            double r = Math.Round(ToNumber(value, name), MidpointRounding.ToEven);
            if (r < min || r > max)
                throw new Exception(name + ": 溢出");
            return (long)r;
        }
    }

    /// <summary>
    /// A VBA function for SQLite: an error is handed to SQLite as the statement's error.
    /// </summary>
    internal abstract class AccessFunction : SqliteFunction
    {
        [ThreadStatic]
        internal static string LastError;

        private static readonly FieldInfo Context = typeof(SqliteFunction).GetField("_context", BindingFlags.Instance | BindingFlags.NonPublic);

        [DllImport("sqlite3")]
        private static extern void sqlite3_result_error(IntPtr context, byte[] message, int length);

        public override object Invoke(object[] args)
        {
            try
            {
                return Call(args);
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                byte[] message = Encoding.UTF8.GetBytes(ex.Message);
                sqlite3_result_error((IntPtr)Context.GetValue(this), message, message.Length);
                return null;
            }
        }

        protected abstract object Call(object[] args);
    }

    [SqliteFunction(Name = "Len", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class LenFunction : AccessFunction
    {
        protected override object Call(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
                return DBNull.Value;
            return (long)Convert.ToString(args[0], CultureInfo.InvariantCulture).Length;
        }
    }

    [SqliteFunction(Name = "Mid", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal class MidFunction : AccessFunction
    {
        protected override object Call(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
                return DBNull.Value;
            string s = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            long start = AccessDataAccess.ToInteger(args[1], "Mid", 1, int.MaxValue);
            long length = args.Length > 2 ? AccessDataAccess.ToInteger(args[2], "Mid", 0, int.MaxValue) : s.Length;
            if (start > s.Length)
                return "";
            return s.Substring((int)start - 1, (int)Math.Min(length, s.Length - start + 1));
        }
    }

    [SqliteFunction(Name = "CLng", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class CLngFunction : AccessFunction
    {
        protected override object Call(object[] args)
        {
            return AccessDataAccess.ToInteger(args[0], "CLng", int.MinValue, int.MaxValue);
        }
    }

    [SqliteFunction(Name = "CInt", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class CIntFunction : AccessFunction
    {
        protected override object Call(object[] args)
        {
            return AccessDataAccess.ToInteger(args[0], "CInt", short.MinValue, short.MaxValue);
        }
    }
}
