/*
 * Manages project records in BL_PROJ_BUILD: listing and searching, creating a project with a
 * generated readable Id and a GUID, renaming, updating details, and reading the district code and
 * name tied to a project. Updates and single-project reads address rows by the GUID column, while
 * the Id column carries the readable number InsertData builds from GetMaxID. Statements go through
 * CurrencyFunction against the main database, except GetCtnCode, which reads an imported database
 * file. SearchKCDJData and GetCtn_Name query other tables: the land-parameter tables and
 * sysCanton_Code.
 */
using System;
using System.Data;
using Antu.SystemLayer;
using Antu.DataAccess;

namespace BuildLandBusiness
{
    public class BL_PROJ_BUILD_TableClass
    {
        SysTableClass sysTableClass = new SysTableClass();
        /// <summary>
        /// Shared instance created when the class is first used, for callers that do not build
        /// their own.
        /// </summary>
        public static BL_PROJ_BUILD_TableClass instance = new BL_PROJ_BUILD_TableClass();
        #region            
        /// <summary>
        /// 获得表中数据集
        /// </summary>
        /// <returns></returns>
        public DataTable GetData()
        {
            DataTable dt = CurrencyFunction.GetCurrentData("BL_PROJ_BUILD");
            return dt;
        }

        /// <summary>
        /// searchType 0 returns all rows, 1 matches Proj_Name containing searchValue, and 2 matches
        /// Id containing it. Any other value returns the new, empty table with no columns.
        /// </summary>
        public DataTable GetData(int searchType, string searchValue)
        {
            DataTable dt = new DataTable();
            string strSelect = "";
            if (searchType == 0)
            {
                dt = GetData();
            }
            else if (searchType == 1)
            {
                strSelect = "select * from BL_PROJ_BUILD where Proj_Name Like '%" + CurrencyFunction.EscapeText(searchValue) + "%'";
                dt = CurrencyFunction.GetCurrentDataSql(strSelect);
            }
            else if (searchType == 2)
            {
                strSelect = "select * from BL_PROJ_BUILD where Id Like '%" + CurrencyFunction.EscapeText(searchValue) + "%'";
                dt = CurrencyFunction.GetCurrentDataSql(strSelect);
            }
            return dt;
        }

        /// <summary>
        /// Reads from the database file at mdbPath, not the main one. It takes DistrictCode from
        /// the first row returned, with no ordering, or returns "" when the table has no rows.
        /// </summary>
        public string GetCtnCode(string mdbPath)
        {
            string ctnCode = "";
            string strSql = "select DistrictCode from BL_PROJ_BUILD";
            DataTable dt = CurrencyFunction.RunSqlByImportDB(strSql, mdbPath);
            if (dt.Rows.Count > 0)
            {
                ctnCode = dt.Rows[0]["DistrictCode"].ToString();
            }
            return ctnCode;
        }

        /// <summary>
        /// Replaces Owner with the literal text "Owner," followed by the district name looked up
        /// from importCtnCode, so the previous Owner value is lost. int.Parse throws
        /// FormatException when importCtnCode is not a whole number.
        /// </summary>
        public void UpdateCtnName(string proId, string importCtnCode)
        {
            SysTableClass sysTable = new SysTableClass();
            string ctnName = sysTable.Get_sysCtn_Name(int.Parse(importCtnCode));
            string strUpdate = "update BL_PROJ_BUILD set Owner='Owner," + CurrencyFunction.EscapeText(ctnName) + "' where GUID='" + CurrencyFunction.EscapeText(proId) + "'";
            CurrencyFunction.RunSql(strUpdate);
        }

        /// <summary>
        /// 根据GUID查找的数据
        /// </summary>
        /// <param name="proId"></param>
        /// <returns></returns>
        public DataTable GetData(string proId)
        {
            // All columns of the project whose GUID equals proId; empty when none matches.
            DataTable dt = CurrencyFunction.GetCurrentData(proId, "GUId", "BL_PROJ_BUILD");
            return dt;
        }


        /// <summary>
        /// 得到GUID为proId的id值
        /// </summary>
        /// <param name="proId"></param>
        /// <returns></returns>
        public string Get_CtnCode(string proId)
        {
            // Returns characters 3 to 8 of the readable Id, where InsertData put districtCode
            // after "YS". Any failure, such as no matching row, an Id shorter than 8 characters or
            // a null value, is caught and yields "000".
            try
            {

                DataTable dt = CurrencyFunction.GetCurrentData(proId, "GUID", "BL_PROJ_BUILD");
                return dt.Rows[0]["id"].ToString().Substring(2, 6);
            }
            catch
            {
                return "000";
            }
        }

        /// <summary>
        /// 重命名项目名称
        /// </summary>
        /// <param name="id"></param>
        /// <param name="projName"></param>
        /// <returns></returns>
        public bool Rename(string id, string projName)
        {

            // The name check is an exact match against every project. Renaming a project to the
            // name it already has therefore also returns false, and nothing is written.
            DataTable dt = SearchData(projName);
            if (dt.Rows.Count == 0)
            {
                string strupdate = "UPDATE BL_PROJ_BUILD SET Proj_Name='" + CurrencyFunction.EscapeText(projName) + "' where guid='" + CurrencyFunction.EscapeText(id) + "'";
                CurrencyFunction.RunSql(strupdate);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 得到当前编号的最大值
        /// </summary>
        /// <returns></returns>
        private int GetMaxID()
        {
            int id = 0;
            // An Id is "YS", six district characters, four year digits and a four-digit sequence;
            // Mid(Id,9,8) keeps the year and sequence. MAX compares this text, so the newest year
            // wins, and within it the highest sequence.
            string strSql = "select max(mid(Id,9,8)) AS MaxID from BL_PROJ_BUILD";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(strSql);
            string maxId = dt.Rows[0]["MaxID"].ToString();
            // With no rows MAX is NULL, which converts to "", so numbering starts at 1.
            if (maxId == "")
            {
                id = 1;
            }
            else
            {
                // Substring(4) drops the year digits and parses the sequence, so a maximum ending
                // in "0012" gives 13. Because the newest year's entries decide the maximum, the
                // sequence continues from that year's highest number.
                id = int.Parse(maxId.Substring(4)) + 1;
            }
            return id;
        }
        public string InsertData(string projectName, string districtCode)
        {
            int id = GetMaxID();
            // ToString("d4") pads to four digits, so 13 becomes "0013". Above 9999 it widens to
            // five digits, and the Id no longer has the layout GetMaxID reads.
            string Id = "YS" + districtCode + DateTime.Now.Year.ToString() + id.ToString("d4");
            string Tel = "";
            string Style = "建设用地预审项目";
            string Remark = "";
            // The GUID, not the readable Id, is the key UpdateData, Rename and GetData(string)
            // look up, and it is what this method returns.
            string GUID = System.Guid.NewGuid().ToString();
            string strInsert = "insert into BL_PROJ_BUILD ([GUID],Id,Proj_Name,DistrictCode,Tel,Style,Remark)  values ('" + GUID + "','" + CurrencyFunction.EscapeText(Id) + "','" + CurrencyFunction.EscapeText(projectName) + "','" + CurrencyFunction.EscapeText(districtCode) + "','" + Tel + "','" + Style + "','" + Remark + "')";
            CurrencyFunction.RunSql(strInsert);
            return GUID;
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="projName"></param>
        /// <param name="projPerson"></param>
        /// <param name="tel"></param>
        /// <param name="owner"></param>
        /// <param name="jsdw"></param>
        /// <param name="keyproject"></param>
        /// <param name="remark"></param>
        /// <param name="Id"></param>
        public static void UpdateData(string projName, string projPerson, string tel, string owner, string jsdw, string keyproject, string remark, string Id)
        {
            // projPerson is written to the username column; the other values go to the columns of
            // the same name, on the row whose guid equals Id.
            string sqlstr = "Update bl_proj_build set proj_name='" + CurrencyFunction.EscapeText(projName) + "',owner='" + CurrencyFunction.EscapeText(owner) + "',username='" + CurrencyFunction.EscapeText(projPerson) + "',tel='" + CurrencyFunction.EscapeText(tel) + "',remark='" + CurrencyFunction.EscapeText(remark) + "',jsdw='" + CurrencyFunction.EscapeText(jsdw) + "',keyproject='" + CurrencyFunction.EscapeText(keyproject) + "' where guid='" + CurrencyFunction.EscapeText(Id) + "'";
            CurrencyFunction.RunSql(sqlstr);
        }
        /// <summary>
        /// 根据项目名称查找
        /// </summary>
        /// <param name="projName"></param>
        /// <returns></returns>
        public DataTable SearchData(string projName)
        {
            DataTable dt = new DataTable();
            // Exact equality, the same test Rename uses to reject a duplicate name.
            string strSelect = "select * from BL_PROJ_BUILD where Proj_Name ='" + CurrencyFunction.EscapeText(projName) + "'";
            dt = CurrencyFunction.GetCurrentDataSql(strSelect);
            return dt;
        }

        /// <summary>
        /// 判断是否开始录入开发区相关数据
        /// </summary>
        /// <param name="projName"></param>
        /// <param name="projid"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public DataTable SearchKCDJData(string projName, string projid, string style)
        {
            DataTable dt = new DataTable();
            // The default table is BL_LandParamter; style "3" switches to BLBH_LandParamter and
            // "5" to BLXZ_LandParamter, and any other style keeps the default. projName is trimmed
            // before comparing, and projid must match the start of id.
            string strSql = "select * from BL_LandParamter where mt_name ='" + CurrencyFunction.EscapeText(projName.Trim()) + "' and id like '" + CurrencyFunction.EscapeText(projid) + "%'";

            if (style == "3")
            {
                strSql = "select * from BLBH_LandParamter where mt_name ='" + CurrencyFunction.EscapeText(projName.Trim()) + "' and id like '" + CurrencyFunction.EscapeText(projid) + "%'";
            }
            else if (style == "5")
            {
                strSql = "select * from BLXZ_LandParamter where mt_name ='" + CurrencyFunction.EscapeText(projName.Trim()) + "' and id like '" + CurrencyFunction.EscapeText(projid) + "%'";
            }
            dt = CurrencyFunction.GetCurrentDataSql(strSql);
            return dt;
        }
        /// <summary>
        /// 根据行政区代码查找行政区名称
        /// </summary>
        /// <param name="Ctn_code"></param>
        /// <returns></returns>
        public string GetCtn_Name(long Ctn_code)
        {
            string Ctn_Name = "";
            // The code goes in unquoted as a number. Rows[0] throws IndexOutOfRangeException when
            // no district has that code, and only the first column of the first row is used.
            string strSql = "select Ctn_Name from sysCanton_Code where Ctn_Code =" + Ctn_code;
            DataTable dt = CurrencyFunction.GetCurrentDataSql(strSql);
            Ctn_Name = dt.Rows[0][0].ToString();
            return Ctn_Name;
        }
        #endregion
    }
}
