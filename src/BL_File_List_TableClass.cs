/*
 * Reads and writes rows of BL_File_List, the per-project file records. Each method builds SQL text
 * and passes it to CurrencyFunction.GetCurrentDataSql for queries or CurrencyFunction.RunSql for
 * changes. Every string value goes through EscapeSql, which doubles single quotes, before it is
 * placed inside quotes; numbers are appended unquoted. The delete and update methods match on
 * Current_File_Name, so each call affects every row carrying that name. InsertData builds a
 * composite Id from the node, the district code and a row count, and returns it so the caller can
 * store it, for example through UpdateIsSum.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace BuildLandBusiness
{
    /// <summary>
    /// BL_File_List_TableClass 的摘要说明。
    /// </summary>
    public class BL_File_List_TableClass
    {
        /// <summary>
        /// 获取文件列表
        /// </summary>
        /// <param name="projDataId">条件</param>
        /// <returns></returns>
        public static DataTable GetData(string projDataId)
        {
            // The left join keeps every file row of the project even when its File_No has no entry
            // in sysFile_Dict; d.File_Name is then DBNull in the result.
            string sql = "select Current_File_Name,Source_File_Path,Source_File_Name,File_Size,Modify_Date,Add_Date,File_Type,File_Style,Page_No,Remark,d.File_Name from BL_File_List as b left join sysFile_Dict as d  on  b.File_No =d.File_No where Proj_Data_Id='" + EscapeSql(projDataId) + "'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            return dt;
        }

        /// <summary>
        /// 根据文件名检测文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static DataTable GetDataByCurrFileName(string fileName)
        {
            string sql = "select * from BL_File_List where Current_File_Name='" + EscapeSql(fileName) + "'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            return dt;
        }

        /// <summary>
        /// 根据ID查询当前需要的文件名
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="id">文件Id</param>
        /// <returns></returns>
        public static DataTable GetDataByFileName(string fileName, string id)
        {
            // Source_File_Name must match exactly, but Proj_Data_Id only has to begin with id, so
            // one call finds the file under every Proj_Data_Id sharing that prefix.
            string sql = "select * from BL_File_List where Source_File_Name='" + EscapeSql(fileName) + "' and Proj_Data_Id like '" + EscapeSql(id) + "%'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            return dt;
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="nodeId">项目GUID</param>
        /// <param name="currentFileName">当前文件系统存储名</param>
        /// <param name="sourceFileName">原始文件名</param>
        /// <param name="filePath">原始文件路径</param>
        /// <param name="fileSize">文件大小</param>
        /// <param name="fileType">原始文件类型</param>
        /// <param name="file_Style">file_Style文件类别</param>
        /// <param name="pageNo">图集时，所属图框序号</param>
        /// <param name="remark">文件备注</param>
        /// <param name="dateTime">修改日期</param>
        /// <param name="fileNo">文件编号</param>
        public static string InsertData(string ctnCode, string nodeId, int fileStyle, string currentFileName, string sourceFileName, string filePath, int fileSize, string fileType, string file_Style, int pageNo, string remark, string dateTime, string fileNo)
        {
            // The next number is the current row count plus one: a table holding 12 rows yields
            // 13.
            int rowID = CurrencyFunction.GetTableRowsCount("BL_File_List") + 1;
            string keyId;

            // Substring(0,36) throws ArgumentOutOfRangeException when nodeId has fewer than 36
            // characters. With ctnCode "X" and rowID 13, the key is the first 36 characters of
            // nodeId followed by "-X-13".
            keyId = nodeId.Substring(0,36) + "-" + ctnCode + "-" + rowID;
           
            string sql;
            // fileStyle, fileSize and pageNo are appended unquoted. dateTime is wrapped in # signs
            // instead of quotes, so it must already be text the database accepts as a date literal
            // in that form. Add_Date is not written here.
            sql = "insert into BL_File_List (Id,Ctn_Code,Proj_Data_Id,Style,Current_File_Name,Source_File_Name,Source_File_Path,File_Size,File_Type,File_Style,Page_No,Remark,Modify_Date,File_No) values ('" + EscapeSql(keyId) + "','" + EscapeSql(ctnCode) + "','" + EscapeSql(nodeId) + "'," + fileStyle.ToString() + ",'" + EscapeSql(currentFileName) + "','" + EscapeSql(sourceFileName) + "','" + EscapeSql(filePath) + "'," + fileSize.ToString() + ",'" + EscapeSql(fileType) + "','" + EscapeSql(file_Style) + "'," + pageNo.ToString() + ",'" + EscapeSql(remark) + "',#" + EscapeSql(dateTime) + "#,'" + EscapeSql(fileNo) + "')";
            CurrencyFunction.RunSql(sql);
            return keyId;
        }

        /// <summary>
        /// 根据主键删除文件
        /// </summary>
        /// <param name="currentFileName">删除的主键文件名</param>
        public static void DeleteData(string currentFileName)
        {
            // Removes every row with that stored name; when none matches, the statement changes
            // nothing.
            string sql = "delete from BL_File_List where Current_File_Name='" + EscapeSql(currentFileName) + "'";
            CurrencyFunction.RunSql(sql);
        }

        /// <summary>
        /// 根据主键更新文件编号
        /// </summary>
        /// <param name="currentFileName">更新的主键</param>
        /// <param name="fileNo">新的文件编号</param>
        public static void UpdateFileNo(string currentFileName, string fileNo)
        {
            string sql;
            // Matches on Current_File_Name, so all rows sharing that stored name receive the new
            // number.
            sql = "update BL_File_List set File_No='" + EscapeSql(fileNo) + "' where Current_File_Name='" + EscapeSql(currentFileName) + "'";
            CurrencyFunction.RunSql(sql);
        }

        /// <summary>
        /// 根据主键更新存储地址
        /// </summary>
        /// <param name="newPath">新的地址</param>
        /// <param name="currentFileName">文件主键</param>
        public static void UpdateFilePath(string newPath, string currentFileName)
        {
            string sql;
            sql = "update BL_File_List set Source_File_Path='" + EscapeSql(newPath) + "' where Current_File_Name='" + EscapeSql(currentFileName) + "'";
            CurrencyFunction.RunSql(sql);
        }
        /// <summary>
        /// Writes keyId into IsSum of the rows with that stored name; UpdateIsSumNull later clears
        /// rows whose IsSum equals a given record's Id.
        /// </summary>
        public static void UpdateIsSum(string currentFileName, string keyId)
        {
            string sql;
            sql = "update BL_File_List set IsSum='" + EscapeSql(keyId) + "' where Current_File_Name='" + EscapeSql(currentFileName) + "'";
            CurrencyFunction.RunSql(sql);
        }
        //删除某个文件的IsSum引用关系时，将引用该文件的记录的IsSum置Null
        public static void UpdateIsSumNull(string currentFileName)
        {
            string sql;
            sql = "select * from BL_File_List where Current_File_Name='" + EscapeSql(currentFileName) + "'";
            // Nothing happens when no row has that name, and only the first row returned is
            // checked.
            DataTable dtExist = CurrencyFunction.GetCurrentDataSql(sql);
            if (dtExist.Rows.Count > 0)
            {
                // References are cleared only for records whose Style reads "41"; any other Style
                // leaves IsSum untouched.
                if (dtExist.Rows[0]["Style"].ToString() == "41")
                {
                    string ID = dtExist.Rows[0]["Id"].ToString();
                    // Keeps the Id text before the first hyphen: "abc-7-3" gives "abc". An Id
                    // without a hyphen is used whole.
                    string stripZY = ID.Split('-').GetValue(0).ToString();
                    // The = comparison needs the subquery to yield a single Id. If it yields none,
                    // IsSum = NULL is never true and no row changes.
                    sql = "update BL_File_List set IsSum=null where IsSum=(select Id from BL_File_List where Current_File_Name='" + EscapeSql(currentFileName) + "' and Id Like '" + EscapeSql(stripZY) + "%')";
                    CurrencyFunction.RunSql(sql);
                }
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // A null input stays null, and concatenating null into a C# string adds nothing, so
            // the SQL receives ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
