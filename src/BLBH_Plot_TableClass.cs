/*
 * Reads and writes plot records in BLBH_Plot and their boundary-point rows in BLBH_Plot_Detail by
 * building SQL text and running it through CurrencyFunction. Each key generated here comes from
 * CurrencyFunction.GetTableRowsCount plus one. That method returns the highest numeric suffix
 * already in a table, so these keys depend on the Id layout it parses. Detail rows point at their
 * plot through Pid and are ordered within it by RowId, which the two UpdateData overloads rewrite.
 * Text values pass through EscapeText, and the doubles written by the insert methods pass through
 * SqlNumber.
 */
using System.Data;

namespace BuildLandBusiness
{
    public class BLBH_Plot_TableClass
    {
        #region 修改
        /// <summary>
        /// Creates a plot row holding only the keys and Plot_Name, which is taken from tableName.
        /// Unlike the other overload, it does not return the generated Id.
        /// </summary>
        public void InsertData(string projectId, string proDataId,
          string districtCode, string tableName)
        {
            // GetTableRowsCount gives the largest existing suffix, not a row count. On an empty
            // table it is 0, so the first Id ends in -1; if the largest suffix is 7, the new Id is
            // projectId-districtCode-8.
            int rowsCount = CurrencyFunction.GetTableRowsCount("BLBH_Plot") + 1;
            string Id = projectId + "-" + districtCode + "-" + rowsCount.ToString();
            string strInsert = "insert into BLBH_Plot (Id,Ctn_Code,Proj_Data_Id,Plot_Name)  " +
                " values ('" + CurrencyFunction.EscapeText(Id) + "','" + CurrencyFunction.EscapeText(districtCode) + "','" + CurrencyFunction.EscapeText(proDataId) + "','" + CurrencyFunction.EscapeText(tableName) + "')";
            CurrencyFunction.RunSql(strInsert);
        }

        /// <summary>
        /// Plot_Area is written as a number with a decimal point, whatever the current culture.
        /// </summary>
        public string InsertData(string projectId, string proDataId,
            string districtCode, string Map_NO,string Plot_NO,string Plot_Name,string Class_Name,
            double Plot_Area,int ST_EP_NAME,string Complete_Status)
        {
            int rowsCount = CurrencyFunction.GetTableRowsCount("BLBH_Plot") + 1;
            string Id = projectId + "-" + districtCode + "-" + rowsCount.ToString();
            // ST_EP_NAME is an int and goes in unquoted; each text value is quoted after
            // EscapeText doubles its single quotes.
            string strInsert = "insert into BLBH_Plot (Id,Ctn_Code,Proj_Data_Id,Map_NO,Plot_NO,Plot_Name,Class_Name,Plot_Area,ST_EP_NAME,Complete_Status)  " +
            " values ('" + CurrencyFunction.EscapeText(Id) + "','" + CurrencyFunction.EscapeText(districtCode) + "','" + CurrencyFunction.EscapeText(proDataId) + "','" + CurrencyFunction.EscapeText(Map_NO) + "','" + CurrencyFunction.EscapeText(Plot_NO) + "','" + CurrencyFunction.EscapeText(Plot_Name) + "','" + CurrencyFunction.EscapeText(Class_Name) + "'," +
            CurrencyFunction.SqlNumber(Plot_Area) + "," + ST_EP_NAME + ",'" + CurrencyFunction.EscapeText(Complete_Status) + "')";
            CurrencyFunction.RunSql(strInsert);
            // Detail rows of this plot carry the returned value in Pid, and AddData cuts their key
            // prefix from its first 43 characters.
            return Id;
        }
        /// <summary>
        /// 根据Proj_Data_Id查询 Plot地块信息
        /// </summary>
        /// <param name="projDataId"></param>
        /// <returns></returns>
        public static DataTable GetData(string projDataId)
        {
            // Exact match on Proj_Data_Id; a project data id with no plots gives an empty table.
            string strQuery = "select * from BLBH_Plot where Proj_Data_Id='" + CurrencyFunction.EscapeText(projDataId) + "'";
            DataTable plotDt = CurrencyFunction.GetCurrentDataSql(strQuery);
            return plotDt;
        }
        
        /// <summary>
        /// Writes the plot row whose Id is rowId, then the first count detail rows. Entry i of each
        /// array belongs to the detail row whose Id is rowId1[i]. Because detail rows are matched
        /// by Id, their RowId can be changed here without losing track of them.
        /// </summary>
        public static void UpdateData(int[] newRowId, string mapNo, string plotNo, string plotName,
            string className, double plotArea, int stEpName, string completeStatus,
          string rowId, string[] rowId1,int[] pntNo, double[] xCoord, double[] yCoord, 
          double[] borderLength, int[] material, string[] remark, int count)
        {


            string strUpdate1 = "update BLBH_Plot set Map_NO='" + CurrencyFunction.EscapeText(mapNo) + "',Plot_NO='" + CurrencyFunction.EscapeText(plotNo) + "',Plot_Name='" + CurrencyFunction.EscapeText(plotName) + "',"
                + "Class_Name='" + CurrencyFunction.EscapeText(className) + "',Plot_Area='" + plotArea + "',"
                + "ST_EP_NAME='" + stEpName + "',Complete_Status='" + CurrencyFunction.EscapeText(completeStatus) + "' where Id='" + CurrencyFunction.EscapeText(rowId) + "'";

            CurrencyFunction.RunSql(strUpdate1);

            // The loop is bounded by count, not by the array lengths. An array shorter than count
            // throws IndexOutOfRangeException after the earlier statements have already run, and
            // nothing undoes them.
            for (int i = 0; i < count; i++)
            {
                string strUpdate = "update BLBH_Plot_Detail set RowId='"
                + newRowId[i] + "', PNT_NO= '" + pntNo[i] + "'," + "X_COORD='" + xCoord[i] + "',Y_COORD='" + yCoord[i]
                + "',BORDER_LENGTH='" + borderLength[i] + "',MATERIAL='" + material[i] + "',REMARK='" + CurrencyFunction.EscapeText(remark[i])
                + "' where Id='" + CurrencyFunction.EscapeText(rowId1[i]) + "'";
                CurrencyFunction.RunSql(strUpdate);
            }
           
        }


        /// <summary>
        /// Renumbers RowId from 1 in the order the Ids appear: rowId {"a","b","c"} with count 3
        /// gives a=1, b=2, c=3. Detail rows not listed keep their RowId.
        /// </summary>
        public static void UpdateData(int count, string[] rowId)
        {
            for (int i = 1; i <= count; i++)
            {
                string strUpdate = "update BLBH_Plot_Detail set RowId='" + i + "' where Id='" + CurrencyFunction.EscapeText(rowId[i - 1]) + "'";
                CurrencyFunction.RunSql(strUpdate);
            }
        }

        /// <summary>
        /// Removes one detail row. The other rows keep their RowId values, leaving a gap until
        /// UpdateData(int, string[]) renumbers them.
        /// </summary>
        public static void DelData(string id)
        {
            string strDel = "delete from BLBH_Plot_Detail where Id='" + CurrencyFunction.EscapeText(id) + "'";
            CurrencyFunction.RunSql(strDel);
        }


        /// <summary>
        /// Adds a detail row under plot rowId with only Id, RowId and Pid filled. A rowId shorter
        /// than 43 characters makes Substring throw ArgumentOutOfRangeException before anything is
        /// written.
        /// </summary>
        public static void AddData(string rowId, int newRowId)
        {

            int rowsId = CurrencyFunction.GetTableRowsCount("BLBH_Plot_Detail") + 1;
            // Takes the first 43 characters of the parent plot Id (project id and district) as the
            // prefix, the layout GetTableRowsCount reads. The inserted RowId is newRowId + 1.
            string keyPrefix = rowId.Substring(0, 43);
            // With a largest suffix of 12, the key is the 43-character prefix plus "-13", so the
            // number starts at character 45.
            string Id = keyPrefix + "-" + rowsId.ToString();

            string strInsert = "insert into BLBH_Plot_Detail (Id,RowId,Pid)  values ( '" + CurrencyFunction.EscapeText(Id) + "','"
                                                       + (newRowId + 1) + "','" + CurrencyFunction.EscapeText(rowId) + "')";
            CurrencyFunction.RunSql(strInsert);

        }


        /// <summary>
        /// Inserts one point with RowId and PNT_NO stored exactly as given, whereas the overload
        /// above stores one more than the row number it receives. BORDER_LENGTH and REMARK stay
        /// unset; the key is built the same way as there.
        /// </summary>
        public void AddData(string Pid, int RowId, int PNT_NO,
        double X_COORD, double Y_COORD, int MATERIAL)
        {
            int rowsId = CurrencyFunction.GetTableRowsCount("BLBH_Plot_Detail") + 1;
            string keyPrefix = Pid.Substring(0, 43);
            string Id = keyPrefix + "-" + rowsId.ToString();

            string strInsert = "insert into BLBH_Plot_Detail (Id,Pid,RowId,PNT_NO,X_COORD,Y_COORD,MATERIAL) values ('"
             + CurrencyFunction.EscapeText(Id) + "','" + CurrencyFunction.EscapeText(Pid) + "'," + RowId + "," + PNT_NO + "," + CurrencyFunction.SqlNumber(X_COORD)
             + "," + CurrencyFunction.SqlNumber(Y_COORD) + "," + MATERIAL + ")";
            CurrencyFunction.RunSql(strInsert);
        }

        /// <summary>
        /// Inserts entries index to count - 1 using the keys the caller passes in keyID instead of
        /// generating them. Entries below index are skipped, and when index is not less than count
        /// nothing is inserted.
        /// </summary>
        public static void AddData(string[] keyID, string Pid, int[] RowId, int[] PNT_NO,
     double[] X_COORD, double[] Y_COORD,double[] borderLength, int[] MATERIAL, string[] remark, int count,int index)
        {
            for (int i = index; i < count; i++)
            {
                string strInsert = "insert into BLBH_Plot_Detail (Id,Pid,RowId,PNT_NO,X_COORD,Y_COORD,BORDER_LENGTH,MATERIAL,REMARK) values ('"
                    + CurrencyFunction.EscapeText(keyID[i]) + "','" + CurrencyFunction.EscapeText(Pid) + "'," + RowId[i] + "," + PNT_NO[i] + "," + CurrencyFunction.SqlNumber(X_COORD[i])
                    + "," + CurrencyFunction.SqlNumber(Y_COORD[i]) + "," + CurrencyFunction.SqlNumber(borderLength[i]) + "," + MATERIAL[i] + ",'" + CurrencyFunction.EscapeText(remark[i]) + "')";
                CurrencyFunction.RunSql(strInsert);
            }
        }

        /// <summary>
        /// For each of the first count Ids, writes material[i] into BORDER_LENGTH, but only if that
        /// row's MATERIAL equals quanHao. With quanHao 2, a row whose MATERIAL is 3 is left as it
        /// is.
        /// </summary>
        public static void SaveMaterial(double[] material, int quanHao, int count, string[] Id)
        {
            for (int i = 0; i < count; i++)
            {
                string strUpdate = "update BLBH_Plot_Detail set BORDER_LENGTH= '"
                    + material[i] + "' where  Id ='" + CurrencyFunction.EscapeText(Id[i]) + "' and MATERIAL=" + quanHao;
                CurrencyFunction.RunSql(strUpdate);
            }
        }

        /// <summary>
        /// 更新剩余图斑的材质为最大材质
        /// </summary>
        /// <param name="maxMaterial"></param>
        /// <param name="count"></param>
        /// <param name="Id"></param>
        public static void UpdateMaterial(int maxMaterial, int count, string[] Id)
        {
            // Sets MATERIAL to maxMaterial on each of the first count rows whatever its current
            // value; an Id with no matching row changes nothing.
            for (int i = 0; i < count; i++)
            {
                string strUpdate = "update BLBH_Plot_Detail set MATERIAL='" + maxMaterial + "' where Id='" + CurrencyFunction.EscapeText(Id[i]) + "'";
                CurrencyFunction.RunSql(strUpdate);
            }
        }

        #endregion
    }
}
