/*
 * Writes, reads and updates rows of the BL_PlotParamter table by building SQL text and passing it
 * to CurrencyFunction, which runs it or returns a DataTable. Both InsertData overloads build a row
 * Id from the project id, the district code and the table's current row count. Rows are then found
 * again by Proj_Data_Id in GetData and changed by Id in UpdateData. Every string value goes
 * through EscapeSql before it is placed between quotes.
 */
using System;
using System.Data;
using Antu.SystemLayer;
using ADODB;

namespace BuildLandBusiness
{


    public class BL_PlotParamter_TableClass
    {
        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="projectId">项目名</param>
        /// <param name="proDataId">任务日期</param>
        /// <param name="districtCode">区县行政编号</param>
        public void InsertData(string projectId, string proDataId, string districtCode)
        {
            // The table's row count plus one is used as the row's sequence number.
            int count = CurrencyFunction.GetTableRowsCount("BL_PlotParamter") + 1;
            // Example: projectId "P1", districtCode "110101" and 4 existing rows give Id
            // "P1-110101-5".
            string Id = projectId + "-" + districtCode + "-" + count;
            // Only the Id, district code and project data id are set here; the other parameter
            // columns are left to the database defaults or to a later UpdateData call.
            string query = "insert into BL_PlotParamter (Id,Ctn_Code,Proj_Data_Id)  values ('" + EscapeSql(Id) + "','" + EscapeSql(districtCode) + "','" + EscapeSql(proDataId) + "')";
            CurrencyFunction.RunSql(query);
        }
        public void InsertData(string projectId, string proDataId, string districtCode, string COMPUTATION_UNIT, double PRECISION, double PROJECTION_TYPE, double HOW_MANY_ANGLE, double TERRALN_NO, double X_MOVE, double Y_MOVE, double Z_MOVE, double X_ROTATE, double Y_ROTATE, double Z_ROTATE, double MEASURE, string COORD_SYS, string MAKE_UNIT, string MAKE_DATE)
        {
            int count = CurrencyFunction.GetTableRowsCount("BL_PlotParamter") + 1;
            string Id = projectId + "-" + districtCode + "-" + count;
            // The column names are bracketed so that names such as PRECISION are read as
            // identifiers; string columns are quoted and escaped, and the numeric ones are
            // formatted by CurrencyFunction.SqlNumber and written without quotes.
            string query = "insert into BL_PlotParamter ([Id],[Ctn_Code],[Proj_Data_Id],[COMPUTATION_UNIT],[PRECISION],[PROJECTION_TYPE],[HOW_MANY_ANGLE],[TERRALN_NO],[X_MOVE],[Y_MOVE],[Z_MOVE],[X_ROTATE],[Y_ROTATE],[Z_ROTATE],[MEASURE],[COORD_SYS],[MAKE_UNIT],[MAKE_DATE])  values ('" + EscapeSql(Id) + "','" + EscapeSql(districtCode) + "','" + EscapeSql(proDataId) + "','" + EscapeSql(COMPUTATION_UNIT) + "'," + CurrencyFunction.SqlNumber(PRECISION) + "," + CurrencyFunction.SqlNumber(PROJECTION_TYPE) + "," + CurrencyFunction.SqlNumber(HOW_MANY_ANGLE) + "," + CurrencyFunction.SqlNumber(TERRALN_NO) + "," + CurrencyFunction.SqlNumber(X_MOVE) + "," + CurrencyFunction.SqlNumber(Y_MOVE) + "," + CurrencyFunction.SqlNumber(Z_MOVE) + "," + CurrencyFunction.SqlNumber(X_ROTATE) + "," + CurrencyFunction.SqlNumber(Y_ROTATE) + "," + CurrencyFunction.SqlNumber(Z_ROTATE) + "," + CurrencyFunction.SqlNumber(MEASURE) + ",'" + EscapeSql(COORD_SYS) + "','" + EscapeSql(MAKE_UNIT) + "','" + EscapeSql(MAKE_DATE) + "')";
            CurrencyFunction.RunSql(query);
        }
        /// <summary>
        /// 按projDataId读取此参数表的数据
        /// </summary>
        /// <param name="projDataId"></param>
        /// <returns></returns>
        public static DataTable GetData(string projDataId)
        {
            // Returns every row whose Proj_Data_Id equals the argument; no match gives whatever
            // empty result GetCurrentDataSql returns.
            string sql = "select * from BL_PlotParamter where Proj_Data_Id='" + EscapeSql(projDataId) + "'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            return dt;
        }


        public static void UpdateData(double precision, int projectionType, float howManyAngle, float terralnNo, float xMove, float yMove, float zMove, float xRotate, float yRotate, float zRotate, float measure, string coordSys, string makeUnit, string danWei, string makeDate, string rowId)
        {
            // projectionType is an int and is concatenated directly; danWei is stored in
            // COMPUTATION_UNIT; makeDate is wrapped in # delimiters, the Access date-literal form,
            // so it must be a date text that the database can parse; rowId selects the row by Id.
            string sql = "update BL_PlotParamter set [PRECISION]=" + CurrencyFunction.SqlNumber(precision) + ",PROJECTION_TYPE=" + projectionType +
                ",HOW_MANY_ANGLE=" + CurrencyFunction.SqlNumber(howManyAngle) + ",TERRALN_NO=" + CurrencyFunction.SqlNumber(terralnNo) + ",X_MOVE=" + CurrencyFunction.SqlNumber(xMove) + ",Y_MOVE=" + CurrencyFunction.SqlNumber(yMove) + ",Z_MOVE=" + CurrencyFunction.SqlNumber(zMove) +
                ",X_ROTATE=" + CurrencyFunction.SqlNumber(xRotate) + ",Y_ROTATE=" + CurrencyFunction.SqlNumber(yRotate) + ",Z_ROTATE=" + CurrencyFunction.SqlNumber(zRotate) +
                ",MEASURE=" + CurrencyFunction.SqlNumber(measure) + ",COORD_SYS='" + EscapeSql(coordSys) + "',MAKE_UNIT='" + EscapeSql(makeUnit) + "',COMPUTATION_UNIT='" + EscapeSql(danWei) + "',MAKE_DATE=#" + EscapeSql(makeDate) + "# where Id='" + EscapeSql(rowId) + "'";
            CurrencyFunction.RunSql(sql);
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside its SQL literal, so "O'Neil"
            // becomes 'O''Neil'. A null value stays null, and because C# concatenates null as an
            // empty string, it ends up as ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
