/*
 * Builds SQL text for three tables with the same columns, BL_LandParamter, BLBH_LandParamter and
 * BLXZ_LandParamter, and passes it to CurrencyFunction to run or to query. Each table gets the
 * same five operations: a three-column insert, an insert that adds region and land-use fields, a
 * full insert of the projection and transform parameters, a select by Proj_Data_Id and an update
 * by Id. Every text value goes through Quote before it is placed between single quotes. Every
 * number except the integer projection type goes through CurrencyFunction.SqlNumber. The inserts
 * build the row Id themselves and do not return it, so an update needs that Id read back through a
 * select, whose select * includes the Id column.
 */
using System;
using System.Data;
using System.Linq;

namespace BuildLandBusiness
{
    /// <summary>
    /// 内容包 - 数学基础参数文件
    /// </summary>
    public class BL_LandParamter_TableClass
    {
        /// <summary>
        /// Escapes a value for a single-quoted SQL literal by doubling each apostrophe, so it's
        /// becomes it''s and the literal is not closed early. Null is returned as null, and C#
        /// string concatenation turns it into empty text, so a null argument is written as ''
        /// rather than as NULL.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Guards the date for the update methods, which wrap it in # delimiters. A value
        /// containing # would end that literal early, so it is rejected with an ArgumentException
        /// whose parameter name is makeDate. Any other text is returned unchanged and is not parsed
        /// as a date. A null or empty value therefore leaves ## with nothing between the
        /// delimiters.
        /// </summary>
        private static string DateText(string value)
        {
            if (value != null && value.IndexOf('#') >= 0)
            {
                throw new ArgumentException("日期格式不正确", "makeDate");
            }
            return value;
        }

        /// <summary>
        /// Adds a row that sets only Id, Ctn_Code and Proj_Data_Id. Every other column is left out
        /// of the statement.
        /// </summary>
        public void InsertData(string projectId, string proDataId, string districtCode)
        {
            // The suffix is one more than the value GetTableRowsCount returns for this same table,
            // and it is read before this insert runs.
            int rowCount = CurrencyFunction.GetTableRowsCount("BL_LandParamter") + 1;
            // Example: projectId P1, districtCode 4401 and a returned 7 give the Id P1-4401-8.
            string id = projectId + "-" + districtCode + "-" + rowCount;

            string strSql = "insert into BL_LandParamter (Id,Ctn_Code,Proj_Data_Id)  values " +
                "('" + Quote(id) + "','" + Quote(districtCode) + "','" + Quote(proDataId) + "')";

            CurrencyFunction.RunSql(strSql);
        }

        /// <summary>
        /// Same three-column insert as InsertData, but it targets BLBH_LandParamter and takes its
        /// Id suffix from the value returned for that table.
        /// </summary>
        public void InsertBHData(string projectId, string proDataId, string districtCode)
        {
            int rowCount = CurrencyFunction.GetTableRowsCount("BLBH_LandParamter") + 1;
            string id = projectId + "-" + districtCode + "-" + rowCount;

            string strSql = "insert into BLBH_LandParamter (Id,Ctn_Code,Proj_Data_Id)  values " +
                "('" + Quote(id) + "','" + Quote(districtCode) + "','" + Quote(proDataId) + "')";

            CurrencyFunction.RunSql(strSql);
        }

        /// <summary>
        /// Same three-column insert as InsertData, but it targets BLXZ_LandParamter and takes its
        /// Id suffix from the value returned for that table.
        /// </summary>
        public void InsertXZData(string projectId, string proDataId, string districtCode)
        {
            int rowCount = CurrencyFunction.GetTableRowsCount("BLXZ_LandParamter") + 1;
            string id = projectId + "-" + districtCode + "-" + rowCount;

            string strSql = "insert into BLXZ_LandParamter (Id,Ctn_Code,Proj_Data_Id)  values " +
                "('" + Quote(id) + "','" + Quote(districtCode) + "','" + Quote(proDataId) + "')";

            CurrencyFunction.RunSql(strSql);
        }

        /// <summary>
        /// Extends the three-column insert with xzqdm, xzqmc, tdytdm, tdytmc and the name column.
        /// The parameter mtname is stored in the column mt_name.
        /// </summary>
        public void InsertData(string projectId, string proDataId, string districtCode, string xzqdm, string xzqmc, string tdytdm, string tdytmc, string mtname)
        {
            int rowCount = CurrencyFunction.GetTableRowsCount("BL_LandParamter") + 1;
            string id = projectId + "-" + districtCode + "-" + rowCount;

            // Values follow the column list position by position, so adding or moving a column
            // means changing both lists in the same order.
            string strSql = "insert into BL_LandParamter (Id,Ctn_Code,Proj_Data_Id,xzqdm,xzqmc,tdytdm,tdytmc,mt_name)  values " +
                  "('" + Quote(id) + "','" + Quote(districtCode) + "','" + Quote(proDataId)
                  + "','" + Quote(xzqdm) + "','" + Quote(xzqmc) + "','" + Quote(tdytdm) + "','" + Quote(tdytmc) + "','" + Quote(mtname) + "')";

            CurrencyFunction.RunSql(strSql);
        }

        /// <summary>
        /// BLBH_LandParamter version of the eight-argument insert, with the same columns, value
        /// order and Id rule.
        /// </summary>
        public void InsertBHData(string projectId, string proDataId, string districtCode, string xzqdm, string xzqmc, string tdytdm, string tdytmc, string mtname)
        {
            int rowCount = CurrencyFunction.GetTableRowsCount("BLBH_LandParamter") + 1;
            string id = projectId + "-" + districtCode + "-" + rowCount;

            string strSql = "insert into BLBH_LandParamter (Id,Ctn_Code,Proj_Data_Id,xzqdm,xzqmc,tdytdm,tdytmc,mt_name)  values " +
                  "('" + Quote(id) + "','" + Quote(districtCode) + "','" + Quote(proDataId)
                  + "','" + Quote(xzqdm) + "','" + Quote(xzqmc) + "','" + Quote(tdytdm) + "','" + Quote(tdytmc) + "','" + Quote(mtname) + "')";

            CurrencyFunction.RunSql(strSql);
        }

        /// <summary>
        /// BLXZ_LandParamter version of the eight-argument insert, with the same columns, value
        /// order and Id rule.
        /// </summary>
        public void InsertXZData(string projectId, string proDataId, string districtCode, string xzqdm, string xzqmc, string tdytdm, string tdytmc, string mtname)
        {
            int rowCount = CurrencyFunction.GetTableRowsCount("BLXZ_LandParamter") + 1;
            string id = projectId + "-" + districtCode + "-" + rowCount;

            string strSql = "insert into BLXZ_LandParamter (Id,Ctn_Code,Proj_Data_Id,xzqdm,xzqmc,tdytdm,tdytmc,mt_name)  values " +
                  "('" + Quote(id) + "','" + Quote(districtCode) + "','" + Quote(proDataId)
                  + "','" + Quote(xzqdm) + "','" + Quote(xzqmc) + "','" + Quote(tdytdm) + "','" + Quote(tdytmc) + "','" + Quote(mtname) + "')";

            CurrencyFunction.RunSql(strSql);
        }

        /// <summary>
        /// Adds a full parameter row. Numbers are written unquoted, with a decimal point whatever
        /// the current culture. The insert quotes MAKE_DATE as text, while the update methods use
        /// # delimiters.
        /// </summary>
        public void InsertData(string projectId, string proDataId, string districtCode,
            string COMPUTATION_UNIT,
                double PRECISION,
                int PROJECTION_TYPE,
                float HOW_MANY_ANGLE,
                float TERRALN_NO,
                float X_MOVE,
                float Y_MOVE,
                float Z_MOVE,
                float X_ROTATE,
                float Y_ROTATE,
                float Z_ROTATE,
                float MEASURE,
                string COORD_SYS,
                string MAKE_UNIT,
                string MAKE_DATE)
        {
            // The Id is built exactly as in the shorter inserts, so all three insert overloads for
            // this table use one numbering scheme.
            int rowCount = CurrencyFunction.GetTableRowsCount("BL_LandParamter") + 1;
            string id = projectId + "-" + districtCode + "-" + rowCount;

            // The verbatim string keeps its line breaks and tabs inside the SQL, where they only
            // add whitespace between column names. The values must match the column list in order:
            // four quoted text values, then eleven unquoted numbers from PRECISION to MEASURE,
            // then three quoted text values. PROJECTION_TYPE is an int and is appended as it is,
            // without SqlNumber. MAKE_DATE passes only through Quote here, not DateText, so a # in
            // it is not rejected.
            string strSql = @"insert into BL_LandParamter ([Id],[Ctn_Code],[Proj_Data_Id],[COMPUTATION_UNIT],[PRECISION],
	[PROJECTION_TYPE],[HOW_MANY_ANGLE],[TERRALN_NO],[X_MOVE],[Y_MOVE],
	[Z_MOVE],[X_ROTATE],[Y_ROTATE],[Z_ROTATE],[MEASURE],[COORD_SYS],
	[MAKE_UNIT],[MAKE_DATE])  values " +
                "('" + Quote(id) + "','" + Quote(districtCode) + "','" + Quote(proDataId) + "','" + Quote(COMPUTATION_UNIT)
                      + "'," + CurrencyFunction.SqlNumber(PRECISION)
                      + "," + PROJECTION_TYPE
                      + "," + CurrencyFunction.SqlNumber(HOW_MANY_ANGLE)
                      + "," + CurrencyFunction.SqlNumber(TERRALN_NO)
                      + "," + CurrencyFunction.SqlNumber(X_MOVE)
                      + "," + CurrencyFunction.SqlNumber(Y_MOVE)
                      + "," + CurrencyFunction.SqlNumber(Z_MOVE)
                      + "," + CurrencyFunction.SqlNumber(X_ROTATE)
                      + "," + CurrencyFunction.SqlNumber(Y_ROTATE)
                      + "," + CurrencyFunction.SqlNumber(Z_ROTATE)
                      + "," + CurrencyFunction.SqlNumber(MEASURE)
                      + ",'" + Quote(COORD_SYS)
                      + "','" + Quote(MAKE_UNIT)
                      + "','" + Quote(MAKE_DATE) + "')";

            CurrencyFunction.RunSql(strSql);
        }

        /// <summary>
        /// Full insert for BLBH_LandParamter. The column list, value order and quoting match the
        /// full InsertData overload.
        /// </summary>
        public void BHInsertData(string projectId, string proDataId, string districtCode,
            string COMPUTATION_UNIT,
                double PRECISION,
                int PROJECTION_TYPE,
                float HOW_MANY_ANGLE,
                float TERRALN_NO,
                float X_MOVE,
                float Y_MOVE,
                float Z_MOVE,
                float X_ROTATE,
                float Y_ROTATE,
                float Z_ROTATE,
                float MEASURE,
                string COORD_SYS,
                string MAKE_UNIT,
                string MAKE_DATE)
        {
            int rowCount = CurrencyFunction.GetTableRowsCount("BLBH_LandParamter") + 1;
            string id = projectId + "-" + districtCode + "-" + rowCount;

            string strSql = @"insert into BLBH_LandParamter ([Id],[Ctn_Code],[Proj_Data_Id],[COMPUTATION_UNIT],[PRECISION],
	[PROJECTION_TYPE],[HOW_MANY_ANGLE],[TERRALN_NO],[X_MOVE],[Y_MOVE],
	[Z_MOVE],[X_ROTATE],[Y_ROTATE],[Z_ROTATE],[MEASURE],[COORD_SYS],
	[MAKE_UNIT],[MAKE_DATE])  values " +
                "('" + Quote(id) + "','" + Quote(districtCode) + "','" + Quote(proDataId) + "','" + Quote(COMPUTATION_UNIT)
                      + "'," + CurrencyFunction.SqlNumber(PRECISION)
                      + "," + PROJECTION_TYPE
                      + "," + CurrencyFunction.SqlNumber(HOW_MANY_ANGLE)
                      + "," + CurrencyFunction.SqlNumber(TERRALN_NO)
                      + "," + CurrencyFunction.SqlNumber(X_MOVE)
                      + "," + CurrencyFunction.SqlNumber(Y_MOVE)
                      + "," + CurrencyFunction.SqlNumber(Z_MOVE)
                      + "," + CurrencyFunction.SqlNumber(X_ROTATE)
                      + "," + CurrencyFunction.SqlNumber(Y_ROTATE)
                      + "," + CurrencyFunction.SqlNumber(Z_ROTATE)
                      + "," + CurrencyFunction.SqlNumber(MEASURE)
                      + ",'" + Quote(COORD_SYS)
                      + "','" + Quote(MAKE_UNIT)
                      + "','" + Quote(MAKE_DATE) + "')";

            CurrencyFunction.RunSql(strSql);
        }

        /// <summary>
        /// Full insert for BLXZ_LandParamter. The column list, value order and quoting match the
        /// full InsertData overload.
        /// </summary>
        public void XZInsertData(string projectId, string proDataId, string districtCode,
            string COMPUTATION_UNIT,
                double PRECISION,
                int PROJECTION_TYPE,
                float HOW_MANY_ANGLE,
                float TERRALN_NO,
                float X_MOVE,
                float Y_MOVE,
                float Z_MOVE,
                float X_ROTATE,
                float Y_ROTATE,
                float Z_ROTATE,
                float MEASURE,
                string COORD_SYS,
                string MAKE_UNIT,
                string MAKE_DATE)
        {
            int rowCount = CurrencyFunction.GetTableRowsCount("BLXZ_LandParamter") + 1;
            string id = projectId + "-" + districtCode + "-" + rowCount;

            string strSql = @"insert into BLXZ_LandParamter ([Id],[Ctn_Code],[Proj_Data_Id],[COMPUTATION_UNIT],[PRECISION],
	[PROJECTION_TYPE],[HOW_MANY_ANGLE],[TERRALN_NO],[X_MOVE],[Y_MOVE],
	[Z_MOVE],[X_ROTATE],[Y_ROTATE],[Z_ROTATE],[MEASURE],[COORD_SYS],
	[MAKE_UNIT],[MAKE_DATE])  values " +
                "('" + Quote(id) + "','" + Quote(districtCode) + "','" + Quote(proDataId) + "','" + Quote(COMPUTATION_UNIT)
                      + "'," + CurrencyFunction.SqlNumber(PRECISION)
                      + "," + PROJECTION_TYPE
                      + "," + CurrencyFunction.SqlNumber(HOW_MANY_ANGLE)
                      + "," + CurrencyFunction.SqlNumber(TERRALN_NO)
                      + "," + CurrencyFunction.SqlNumber(X_MOVE)
                      + "," + CurrencyFunction.SqlNumber(Y_MOVE)
                      + "," + CurrencyFunction.SqlNumber(Z_MOVE)
                      + "," + CurrencyFunction.SqlNumber(X_ROTATE)
                      + "," + CurrencyFunction.SqlNumber(Y_ROTATE)
                      + "," + CurrencyFunction.SqlNumber(Z_ROTATE)
                      + "," + CurrencyFunction.SqlNumber(MEASURE)
                      + ",'" + Quote(COORD_SYS)
                      + "','" + Quote(MAKE_UNIT)
                      + "','" + Quote(MAKE_DATE) + "')";

            CurrencyFunction.RunSql(strSql);
        }


        /// <summary>
        /// 获取
        /// </summary>
        public static DataTable GetData(string projDataId)
        {
            // Returns whatever GetCurrentDataSql yields for all columns of the rows whose
            // Proj_Data_Id equals the argument, compared as a quoted string. A null argument is
            // written as '', so it matches rows with an empty Proj_Data_Id, not rows where it is
            // NULL.
            string strSql = "select * from BL_LandParamter where Proj_Data_Id='" + Quote(projDataId) + "'";
            DataTable dtCurrent = CurrencyFunction.GetCurrentDataSql(strSql);
            return dtCurrent;
        }

        /// <summary>
        /// Same lookup as GetData, but it reads BLBH_LandParamter.
        /// </summary>
        public static DataTable GetBHData(string projDataId)
        {
            string strSql = "select * from BLBH_LandParamter where Proj_Data_Id='" + Quote(projDataId) + "'";
            DataTable dtCurrent = CurrencyFunction.GetCurrentDataSql(strSql);
            return dtCurrent;
        }

        /// <summary>
        /// Same lookup as GetData, but it reads BLXZ_LandParamter.
        /// </summary>
        public static DataTable GetXZData(string projDataId)
        {
            string strSql = "select * from BLXZ_LandParamter where Proj_Data_Id='" + Quote(projDataId) + "'";
            DataTable dtCurrent = CurrencyFunction.GetCurrentDataSql(strSql);
            return dtCurrent;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public static void UpdateData(
            double precision,
                int projectionType,
                float howManyAngle,
                float terralnNo,
                float xMove,
                float yMove,
                float zMove,
                float xRotate,
                float yRotate,
                float zRotate,
                float measure,
                string coordSys,
                string makeUnit,
            string danWei,
                string makeDate,
            string rowId)
        {
            // Overwrites every parameter column of the row whose Id equals rowId. If no Id
            // matches, the statement changes nothing. danWei is written to COMPUTATION_UNIT. The
            // inserts send MAKE_DATE as quoted text, but here it goes between # delimiters after
            // the DateText check. The numbers go through SqlNumber just as in the full insert. The
            // SET list names columns one by one, so its order does not need to match anything.
            string strSql = @"update BL_LandParamter set [PRECISION]=" + CurrencyFunction.SqlNumber(precision)
                + ",PROJECTION_TYPE=" + projectionType
                + ",HOW_MANY_ANGLE=" + CurrencyFunction.SqlNumber(howManyAngle)
                + ",TERRALN_NO=" + CurrencyFunction.SqlNumber(terralnNo)
                + ",X_MOVE=" + CurrencyFunction.SqlNumber(xMove)
                + ",Y_MOVE=" + CurrencyFunction.SqlNumber(yMove)
                + ",Z_MOVE=" + CurrencyFunction.SqlNumber(zMove)
                + ",X_ROTATE=" + CurrencyFunction.SqlNumber(xRotate)
                + ",Y_ROTATE=" + CurrencyFunction.SqlNumber(yRotate)
                + ",Z_ROTATE=" + CurrencyFunction.SqlNumber(zRotate)
                + ",MEASURE=" + CurrencyFunction.SqlNumber(measure)
                + ",COORD_SYS='" + Quote(coordSys) + "',MAKE_UNIT='" + Quote(makeUnit) + "',COMPUTATION_UNIT='" + Quote(danWei) +
                "',MAKE_DATE=#" + DateText(makeDate)
                + "# where Id='" + Quote(rowId) + "'";
            CurrencyFunction.RunSql(strSql);
        }

        public static void BHUpdateData(
            double precision,
                int projectionType,
                float howManyAngle,
                float terralnNo,
                float xMove,
                float yMove,
                float zMove,
                float xRotate,
                float yRotate,
                float zRotate,
                float measure,
                string coordSys,
                string makeUnit,
            string danWei,
                string makeDate,
            string rowId)
        {
            // BLBH_LandParamter version of UpdateData, with the same columns, date handling and
            // match on Id.
            string strSql = @"update BLBH_LandParamter set [PRECISION]=" + CurrencyFunction.SqlNumber(precision)
                + ",PROJECTION_TYPE=" + projectionType
                + ",HOW_MANY_ANGLE=" + CurrencyFunction.SqlNumber(howManyAngle)
                + ",TERRALN_NO=" + CurrencyFunction.SqlNumber(terralnNo)
                + ",X_MOVE=" + CurrencyFunction.SqlNumber(xMove)
                + ",Y_MOVE=" + CurrencyFunction.SqlNumber(yMove)
                + ",Z_MOVE=" + CurrencyFunction.SqlNumber(zMove)
                + ",X_ROTATE=" + CurrencyFunction.SqlNumber(xRotate)
                + ",Y_ROTATE=" + CurrencyFunction.SqlNumber(yRotate)
                + ",Z_ROTATE=" + CurrencyFunction.SqlNumber(zRotate)
                + ",MEASURE=" + CurrencyFunction.SqlNumber(measure)
                + ",COORD_SYS='" + Quote(coordSys) + "',MAKE_UNIT='" + Quote(makeUnit) + "',COMPUTATION_UNIT='" + Quote(danWei) +
                "',MAKE_DATE=#" + DateText(makeDate)
                + "# where Id='" + Quote(rowId) + "'";
            CurrencyFunction.RunSql(strSql);
        }

        public static void XZUpdateData(
            double precision,
                int projectionType,
                float howManyAngle,
                float terralnNo,
                float xMove,
                float yMove,
                float zMove,
                float xRotate,
                float yRotate,
                float zRotate,
                float measure,
                string coordSys,
                string makeUnit,
            string danWei,
                string makeDate,
            string rowId)
        {
            // BLXZ_LandParamter version of UpdateData, with the same columns, date handling and
            // match on Id.
            string strSql = @"update BLXZ_LandParamter set [PRECISION]=" + CurrencyFunction.SqlNumber(precision)
                + ",PROJECTION_TYPE=" + projectionType
                + ",HOW_MANY_ANGLE=" + CurrencyFunction.SqlNumber(howManyAngle)
                + ",TERRALN_NO=" + CurrencyFunction.SqlNumber(terralnNo)
                + ",X_MOVE=" + CurrencyFunction.SqlNumber(xMove)
                + ",Y_MOVE=" + CurrencyFunction.SqlNumber(yMove)
                + ",Z_MOVE=" + CurrencyFunction.SqlNumber(zMove)
                + ",X_ROTATE=" + CurrencyFunction.SqlNumber(xRotate)
                + ",Y_ROTATE=" + CurrencyFunction.SqlNumber(yRotate)
                + ",Z_ROTATE=" + CurrencyFunction.SqlNumber(zRotate)
                + ",MEASURE=" + CurrencyFunction.SqlNumber(measure)
                + ",COORD_SYS='" + Quote(coordSys) + "',MAKE_UNIT='" + Quote(makeUnit) + "',COMPUTATION_UNIT='" + Quote(danWei) +
                "',MAKE_DATE=#" + DateText(makeDate)
                + "# where Id='" + Quote(rowId) + "'";
            CurrencyFunction.RunSql(strSql);
        }
    }
}
