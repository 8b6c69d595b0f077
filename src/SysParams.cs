/*
 * Keeps the database path and password, plus one remote-server setting, in static fields. It
 * stores them as lines passed through AES.InputAES in files under the startup folder and reads
 * them back through AES.OutputAES. The connection methods build Jet OLE DB strings from those
 * fields and return IDataAccess objects from DataFactory, so GetConnection or SetConnection has to
 * run before AccessConnection or ConnectADODBOpea. It also reads sections of a plain INI file,
 * supplies fixed paths under the startup folder, lists the tables of an Access file, and appends
 * DataTable rows to an Access table through ADODB.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NPOI.POIFS;
using Antu.DataAccess;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using ADODB;

namespace BuildLandBusiness
{
    public class SysParams
    {
        //系统初始化参数
        #region 参数
        //数据库连接的静态参数变量
        private static string accessPath = "";
        /// <summary>
        /// Path and password start empty, so a connection built before GetConnection or
        /// SetConnection has no data source.
        /// </summary>
        private static string accessPassword = "";
        /// <summary>
        /// Nine slots, of which the server methods use only slot 0; SetConnection(string[][])
        /// replaces the whole array with the caller's.
        /// </summary>
        private static string[][] sysdt = new string[9][];
        #endregion

        #region   数据库连接方法
        //访问Access数据库的方法

        public static IDataAccess AccessConnection()
        {
            // While accessPath is still empty, FileInfo throws ArgumentException here. The
            // read-only flag is cleared so the database file can be written.
            FileInfo fi = new FileInfo(accessPath);
            if (fi.Exists && fi.IsReadOnly)
                fi.IsReadOnly = false;
            string connstr =
                    "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + accessPath + ";Jet OLEDB:Database Password=" + accessPassword;
            return DataFactory.GetInstance(false, DatabaseType.ACCESS, connstr);

        }
        /// <summary>
        /// Same as AccessConnection, except that isTran is passed to DataFactory.GetInstance
        /// instead of false.
        /// </summary>
        public static IDataAccess AccessConnection(bool isTran)
        {
            FileInfo fi = new FileInfo(accessPath);
            if (fi.Exists && fi.IsReadOnly)
                fi.IsReadOnly = false;
            string connstr =
                    "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + accessPath + ";Jet OLEDB:Database Password=" + accessPassword;
            return DataFactory.GetInstance(isTran, DatabaseType.ACCESS, connstr);
        }
        //设置数据库连接参数
        public static void SetConnection(string path, string password)
        {
            string StartPath = Application.StartupPath + "\\config.ini";
            // Overwrites config.ini with the path on the first line and the password on the
            // second, the order GetConnection reads back. The static fields change only after the
            // file is written.
            StreamWriter sw = new StreamWriter(StartPath, false);
            sw.WriteLine(AES.InputAES(path));
            sw.WriteLine(AES.InputAES(password));
            sw.Close();

            accessPath = path;
            accessPassword = password;
        }

        //获得数据库连接参数
        public static void GetConnection(ref string path, ref string password)
        {
            string StartPath = Application.StartupPath + "\\config.ini";
            FileInfo startUpInfo = new FileInfo(StartPath);
            StreamReader sr = null;
            if (startUpInfo.Exists)
            {
                sr = startUpInfo.OpenText();
            }
            else
            {
                //采用默认连接数据库参数
                path = accessPath = DataPath;
                return;
            }
            path = accessPath = AES.OutputAES(sr.ReadLine());
            password = accessPassword = AES.OutputAES(sr.ReadLine());
            sr.Close();
        }

        //设置服务器连接的方法
        public static void SetConnection(string[][] dt)
        {
            string StartPath = Application.StartupPath + "\\sysParameters.ini";
            StreamWriter sw = new StreamWriter(StartPath, false);
            // Only dt[0][0] and dt[0][1] are written, two lines in all.
            for (int i = 0; i < 1; i++)


                for (int j = 0; j < 2; j++)
                    sw.WriteLine(AES.InputAES(dt[i][j]));
            sw.Close();
            // The field now refers to the caller's array itself, not a copy.
            sysdt = dt;
        }

        //用于获得系统服务器连接参数
        public static void GetConnection(ref string[][] dt)
        {
            // dt must be non-null with at least one slot. Slot 0 of dt and of sysdt is reset to
            // two empty strings before reading.
            for (int i = 0; i < 1; i++)
            {
                dt[i] = new string[] { "", "" };
                sysdt[i] = new string[] { "", "" };
            }
            string StartPath = Application.StartupPath + "\\sysParameters.ini";
            FileInfo startUpInfo = new FileInfo(StartPath);
            StreamReader sr = null;
            if (startUpInfo.Exists)
            {
                sr = startUpInfo.OpenText();
            }
            else
            {
                string[][] dtDefault = new string[1][];
                dtDefault[0] = new string[2] { "远程网站地址", "http://yushen.mlr.gov.cn" };          
                // When the file does not exist, a default pair is written first, which also makes
                // sysdt the default array. The new file is then read like any other.
                SetConnection(dtDefault);
                sr = startUpInfo.OpenText();
            }
            for (int i = 0; i < 1; i++)
                for (int j = 0; j < 2; j++)
                    dt[i][j] = sysdt[i][j] = AES.OutputAES(sr.ReadLine());
            sr.Close();
        }
        //设置用户复制指标
        public static void writecopy(string[] str)
        {
            // Each element becomes one line. Getcopy reads the first line as the count of the
            // lines after it, so str[0] must hold that count: {"2", "a", "b"} comes back as {"a",
            // "b"}.
            string StartPath = Application.StartupPath + "\\copy.txt";
            StreamWriter sw = new StreamWriter(StartPath, false);
            for (int i = 0; i < str.Length; i++)
            {
                sw.WriteLine(AES.InputAES(str[i]));
            }
            sw.Close();
        }

        //获得用户复制指标
        public static string[] Getcopy()
        {

            string[] canshu;
            int length = 0;
            string StartPath = Application.StartupPath + "\\copy.txt";
            FileInfo startUpInfo = new FileInfo(StartPath);
            StreamReader sr = null;
            if (startUpInfo.Exists)
            {
                sr = startUpInfo.OpenText();
                // A first line that is not an integer makes int.Parse throw FormatException.
                length = int.Parse(AES.OutputAES(sr.ReadLine()).ToString());
                canshu = new string[length];
                for (int i = 0; i < length; i++)
                {
                    canshu[i] = AES.OutputAES(sr.ReadLine());
                }
                sr.Close();
            }
            else
            {
                // When the file does not exist, the result is a single empty string, not an empty
                // array.
                canshu = new string[1];
                for (int i = 0; i < canshu.Length; i++)
                {
                    canshu[i] = "";
                }

            }
            return canshu;
        }

        //读取本地INI文件的基础属性值
        public static string[] GetSysPar(string sysParName, string sysIniName)
        {
            string sysPar = "";
            string sysIni = "";
            // Only the empty string selects sysPar.ini; null goes on to FileInfo, which throws
            // ArgumentNullException.
            if (sysIniName != "")
                sysIni = sysIniName;
            else
                sysIni = Application.StartupPath + "\\sysPar.ini";
            FileInfo startUpInfo = new FileInfo(sysIni);
            StreamReader sr = null;
            if (startUpInfo.Exists)
            {
                sr = startUpInfo.OpenText();
                string strLineValue = "";
                bool isStop = false;
                while ((strLineValue = sr.ReadLine()) != null)
                {
                    // The header line must match sysParName exactly, and any later line containing
                    // "[" ends the section. For example, lines "[A]", "x", "y", "[B]" with
                    // sysParName "[A]" give {"x", "y"}.
                    if (strLineValue == sysParName)
                    {
                        isStop = true;
                    }
                    else if (strLineValue.Contains("["))
                    {
                        isStop = false;
                    }
                    if (isStop)
                    {
                        // The first value comes from an extra ReadLine, which skips the line after
                        // the header; a header on the last line gives no value. Later values are
                        // the lines the loop reads, joined with the "♂" separator and split apart
                        // again at the end.
                        if (sysPar == "")
                            sysPar = sr.ReadLine() ?? "";
                        else
                            sysPar = sysPar + "♂" + strLineValue;
                    }
                }
                sr.Close();
                sr.Dispose();
            }
            // When the file does not exist or has no matching header, the result is a single empty
            // string.
            return sysPar.Split('♂');
        }
        #endregion
        #region 路径属性设置
        /// <summary>
        /// 导出路径
        /// </summary>
        public static string strExportConnection
        {
            get
            {
                return Application.StartupPath + "\\ExportMdb\\Model.mdb";
            }
        }
        /// <summary>
        /// 导入导出文件文件夹路径
        /// </summary>
        public static string strMdbPath
        {
            get
            {
                return Application.StartupPath + "\\ExportMdb\\";
            }
        }

        //获得数据库连接参数
        /// <summary>
        /// 文件文件夹路径（文件存放地址）
        /// </summary>
        public static string strFileFolder
        {
            get
            {
                string path = "", password = "";
                // Each read calls GetConnection, which rereads config.ini and resets accessPath
                // and accessPassword. A path without a backslash makes Substring throw
                // ArgumentOutOfRangeException.
                GetConnection(ref path, ref password);
                return path.Substring(0, path.LastIndexOf("\\")) + "\\File\\";
            }
        }
        /// <summary>
        /// 帮助文档路径
        /// </summary>
        public static string strHelpFolder
        {
            get
            {
                return Application.StartupPath + "\\Doc\\建设用地预审报盘软件操作手册.doc";
            }
        }
        /// <summary>
        /// 压缩解压缩文件夹
        /// </summary>
        public static string zipFileFolder
        {
            get
            {
                return Application.StartupPath + "\\ZipFile\\";
            }
        }
        /// <summary>
        /// 默认数据库文件位置路径
        /// </summary>
        public static string DataPath
        {
            get
            {
                return System.Windows.Forms.Application.StartupPath + "\\Data\\Bl_Model.MDB";
            }
        }
        #endregion
        #region  数据库连接方法
        /// <summary>
        /// 访问Export.mdb数据库的方法
        /// </summary>
        public static IDataAccess ExportConnection()
        {
            // No password is set for the export or import files.
            string connstr=
                  "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strExportConnection;
            return DataFactory.GetInstance(false, DatabaseType.ACCESS, connstr);
        }
        public static IDataAccess ImportConnection(string mdbPath)
        {
            string connstr =
                   "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdbPath;
            return DataFactory.GetInstance(false, DatabaseType.ACCESS, connstr);
        }
        /// <summary>
        /// 读取数据库中所有的表名
        /// </summary>
        /// <param name="MdbPath">数据库路径</param>
        /// <returns>数据表</returns>
        public static DataTable GetDataTable(string MdbPath)
        {
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + MdbPath;
            OleDbConnection conn = new OleDbConnection(connectionString);
            // Open sits outside the try, so a failed open never reaches Close. The schema table is
            // produced before Close runs in the finally block, and the "TABLE" restriction keeps
            // user tables while leaving out views and system tables.
            conn.Open();
            try
            {
                return conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" }); //获得accessmdb中表的相关信息
            }
            finally
            {
                conn.Close();
            }
           
        }
        /// <summary>
        /// 利用ADODB组件插入数据
        /// </summary>
        /// <param name="tablename">插入数据的表名</param>
        /// <param name="dt">插入数据</param>
        /// <param name="accesstype">access类型</param>
        public static void ConnectADODBOpea(string tablename, DataTable dt, string accesstype)
        {
            //连接ado对象
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + accessPath + ";Jet OLEDB:Database Password=" + accessPassword;
            // accesstype "1" targets the export Model.mdb, which has no password; any other value,
            // null included, targets the configured database with its password.
            if (!string.IsNullOrEmpty(accesstype) && accesstype == "1")
            { strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strExportConnection + ";Jet OLEDB:"; }
            ADODB.Connection adoCon = new ADODB.ConnectionClass();
            //Record对象用于设置字段和值
            ADODB.Recordset adoRs = new ADODB.RecordsetClass();
            try
            {
                adoCon.ConnectionString = strConn;
                try
                {
                    adoCon.Open(strConn, "", "", -1); //连接数据库
                }
                catch (Exception ex)
                {
                    // Open failures are rethrown as a plain Exception with the same message, and
                    // the outer catch wraps them once more in the same way.
                    throw new Exception(ex.Message);
                }
                finally
                {
                    // The state is written to the console whether or not Open succeeds.
                    Console.WriteLine(adoCon.State);
                }

                // The table name is bracketed with any closing brackets doubled, so it is read as
                // one identifier; null becomes an empty name.
                string adoCmd = "select * from [" + (tablename ?? "").Replace("]", "]]") + "]";
                adoRs.Open(adoCmd, adoCon, ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockOptimistic, 1);
                //最后记录位置
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    // An empty recordset has BOF and EOF both true and is not moved; otherwise the
                    // cursor goes to the last record before each AddNew.
                    if (adoRs.BOF && adoRs.EOF) { }
                    else
                    { adoRs.MoveLast(); }

                    int cou = dt.Columns.Count;
                    //依次插入dt的每一行数据
                    object[] obj = new object[cou];
                    object[] objvalue = new object[cou];
                    for (int n = 0; n < cou; n++)
                    {
                        // The column names of dt serve as field names, so every column must match
                        // a field of the target table.
                        string fields = dt.Columns[n].ToString();  //列名
                        obj[n] = fields;
                        objvalue[n] = dt.Rows[j][fields];  //列值
                    }
                    // AddNew receives the names and the values as two parallel arrays of equal
                    // length.
                    adoRs.AddNew(obj, objvalue);    //插入一行数据
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Closes the recordset before the connection, each only if it was opened, so a
                // failure to open is not hidden by a second error here.
                if (adoRs.State == 1) adoRs.Close();
                if (adoCon.State == 1) adoCon.Close();
            }
        }
        #endregion

    }
}
