/*
 * Writes and edits plots in BL_Plot and their boundary points in BL_Plot_Detail, building each SQL
 * statement as text and running it through CurrencyFunction. A plot key is project id, district
 * code and the BL_Plot row count plus one. A point row refers to its plot through Pid; its own key
 * is the first 43 characters of the plot key plus the BL_Plot_Detail row count plus one. RowId
 * orders the points of a plot: AddData inserts one point after a given position, and the
 * two-argument UpdateData renumbers points 1 to count. Methods taking arrays walk them in
 * parallel, so each array needs at least count elements.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace BuildLandBusiness
{
    /// <summary>
    /// BL_Plot_TableClass 的摘要说明。
    /// </summary>
    public class BL_Plot_TableClass
    {
        /// <summary>
        /// 插入图斑数据
        /// </summary>
        public void InsertData(string projectId, string proDataId, string districtCode,string tableName)
        {
            // Stores only the plot name for a new plot; the key is built but not returned.
            int rowID = CurrencyFunction.GetTableRowsCount("BL_Plot") + 1;
            string keyId;
            keyId = projectId + "-" + districtCode + "-" + rowID;

            string sql;
            sql = "insert into BL_Plot (Id,Ctn_Code,Proj_Data_Id,Plot_Name)  values ('" + EscapeSql(keyId) + "','" + EscapeSql(districtCode) + "','" + EscapeSql(proDataId) + "','" + EscapeSql(tableName) + "')";
            CurrencyFunction.RunSql(sql);
        }
        public string InsertData(string projectId, string proDataId, string districtCode, string Map_NO, string Plot_NO, string Plot_Name, string Class_Name, double Plot_Area, int ST_EP_NAME, string Complete_Status)
        {
            int rowID = CurrencyFunction.GetTableRowsCount("BL_Plot") + 1;
            string keyId;
            // With 9 plot rows, projectId P and districtCode D, the key is "P-D-10". It is
            // returned so that points can use it as Pid.
            keyId = projectId + "-" + districtCode + "-" + rowID;

            string sql;
            // Plot_Area and ST_EP_NAME are added unquoted; Plot_Area keeps a decimal point whatever
            // the current culture.
            sql = "insert into BL_Plot (Id,Ctn_Code,Proj_Data_Id,Map_NO,Plot_NO,Plot_Name,Class_Name,Plot_Area,ST_EP_NAME,Complete_Status)  values ('" + EscapeSql(keyId) + "','" + EscapeSql(districtCode) + "','" + EscapeSql(proDataId) + "','" + EscapeSql(Map_NO) + "','" + EscapeSql(Plot_NO) + "','" + EscapeSql(Plot_Name) + "','" + EscapeSql(Class_Name) + "'," + CurrencyFunction.SqlNumber(Plot_Area) + "," + ST_EP_NAME + ",'" + EscapeSql(Complete_Status) + "')";
            CurrencyFunction.RunSql(sql);
            return keyId;
        }

        /// <summary>
        /// 根据主键获取图斑数据
        /// </summary>
        /// <param name="projDataId">主键</param>
        /// <returns>返回值</returns>
        public static DataTable GetData(string projDataId)
        {
            // Returns every plot whose Proj_Data_Id equals projDataId exactly.
            string sql = "select * from BL_Plot where Proj_Data_Id='" + EscapeSql(projDataId) + "'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            return dt;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="newRowId">新号</param>
        /// <param name="mapNo">图号</param>
        /// <param name="plotNo">图斑号</param>
        /// <param name="plotName">图斑名称</param>
        /// <param name="className">地类</param>
        /// <param name="plotArea">图斑面积</param>
        /// <param name="stEpName">左邻右舍</param>
        /// <param name="completeStatus">界线完整性</param>
        /// <param name="rowId">值新id</param>
        /// <param name="rowId1">值详细id</param>
        /// <param name="pntNo">点号</param>
        /// <param name="xCoord">坐标</param>
        /// <param name="yCoord">坐标</param>
        /// <param name="borderLength">边长</param>
        /// <param name="material">界址点性质</param>
        /// <param name="remark">备注</param>
        /// <param name="count">长度</param>
        public static void UpdateData(int[] newRowId, string mapNo, string plotNo, string plotName, string className, double plotArea, int stEpName, string completeStatus, string rowId, string[] rowId1, int[] pntNo, double[] xCoord, double[] yCoord, double[] borderLength, int[] material, string[] remark, int count)
        {
            string sql;
            // Here plotArea and stEpName are placed inside quotes. The double becomes text by
            // plain concatenation, so its form follows the current culture.
            sql = "update BL_Plot set Map_NO='" + EscapeSql(mapNo) + "',Plot_NO='" + EscapeSql(plotNo) + "',Plot_Name='" + EscapeSql(plotName) + "',Class_Name='" + EscapeSql(className) + "',Plot_Area='" + plotArea + "',ST_EP_NAME='" + stEpName + "',Complete_Status='" + EscapeSql(completeStatus) + "' where Id='" + EscapeSql(rowId) + "'";
            CurrencyFunction.RunSql(sql);

            // Element i of each array updates the point whose Id is rowId1[i] and sets its RowId
            // to newRowId[i]. count must not exceed any array's length.
            for (int i = 0; i < count; i++)
            {
                sql = "update BL_Plot_Detail set RowId='" + newRowId[i] + "', PNT_NO= '" + pntNo[i] + "',X_COORD='" + xCoord[i] + "',Y_COORD='" + yCoord[i] + "',BORDER_LENGTH='" + borderLength[i] + "',MATERIAL='" + material[i] + "',REMARK='" + EscapeSql(remark[i]) + "' where Id='" + EscapeSql(rowId1[i]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }

        /// <summary>
        /// 重新赋值为默认值
        /// </summary>
        /// <param name="count">长度</param>
        /// <param name="rowId">id</param>
        public static void UpdateData(int count, string[] rowId)
        {
            // Numbers the points in rowId array order from 1 to count: {a, b, c} get RowId 1, 2
            // and 3.
            for (int i = 1; i <= count; i++)
            {
                string sql;
                sql = "update BL_Plot_Detail set RowId='" + i + "' where Id='" + EscapeSql(rowId[i - 1]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }

        /// <summary>
        /// 删除图斑数据
        /// </summary>
        /// <param name="id">图斑主键</param>
        public static void DelData(string id)
        {
            // Deletes one boundary point from BL_Plot_Detail by its Id; the plot row in BL_Plot
            // stays.
            string sql = "delete from BL_Plot_Detail where Id='" + EscapeSql(id) + "'";
            CurrencyFunction.RunSql(sql);
        }

        /// <summary>
        /// 添加界线点数据
        /// </summary>
        /// <param name="rowId">添加主键</param>
        /// <param name="newRowId">新增ID</param>
        public static void AddData(string rowId, int newRowId)
        {
            int rowID = CurrencyFunction.GetTableRowsCount("BL_Plot_Detail") + 1;
            // The first 43 characters of the parent id (project id and district) become the prefix
            // of the new point key, the layout GetTableRowsCount reads. A shorter Pid throws.
            string keyPrefix = rowId.Substring(0,43);
            string keyId = keyPrefix + "-" + rowID;
            string sql;
            // The new point takes position newRowId + 1, for example 5 when inserted after point
            // 4. The other points keep their RowId; the two-argument UpdateData can renumber them.
            // Pid holds the full plot key.
            sql = "insert into BL_Plot_Detail (Id,RowId,Pid)  values ( '" + EscapeSql(keyId) + "','" + (newRowId + 1) + "','" + EscapeSql(rowId) + "')";
            CurrencyFunction.RunSql(sql);
        }

        public void AddData(string Pid, int RowId, int PNT_NO, double X_COORD, double Y_COORD, int MATERIAL)
        {
            int rowID = CurrencyFunction.GetTableRowsCount("BL_Plot_Detail") + 1;
            // Uses the same key layout as the other AddData; a Pid shorter than 43 characters
            // throws.
            string keyPrefix = Pid.Substring(0,43);
            string keyId = keyPrefix + "-" + rowID;
            string sql;
            // Coordinates go through SqlNumber as Plot_Area does, and the integers are appended
            // unquoted.
            sql = "insert into BL_Plot_Detail (Id,Pid,RowId,PNT_NO,X_COORD,Y_COORD,MATERIAL) values ('" + EscapeSql(keyId) + "','" + EscapeSql(Pid) + "'," + RowId + "," + PNT_NO + "," + CurrencyFunction.SqlNumber(X_COORD) + "," + CurrencyFunction.SqlNumber(Y_COORD) + "," + MATERIAL + ")";
            CurrencyFunction.RunSql(sql);
        }

        public static void AddData(string[] keyID, string Pid, int[] RowId, int[] PNT_NO, double[] X_COORD, double[] Y_COORD, double[] borderLength, int[] MATERIAL, string[] remark, int count, int index)
        {
            // Keys come from the caller, and only elements index to count - 1 are written: index 2
            // with count 5 inserts elements 2, 3 and 4.
            for (int i = index; i < count; i++)
            {
                string sql;
                sql = "insert into BL_Plot_Detail (Id,Pid,RowId,PNT_NO,X_COORD,Y_COORD,BORDER_LENGTH,MATERIAL,REMARK) values ('" + EscapeSql(keyID[i]) + "','" + EscapeSql(Pid) + "'," + RowId[i] + "," + PNT_NO[i] + "," + CurrencyFunction.SqlNumber(X_COORD[i]) + "," + CurrencyFunction.SqlNumber(Y_COORD[i]) + "," + CurrencyFunction.SqlNumber(borderLength[i]) + "," + MATERIAL[i] + ",'" + EscapeSql(remark[i]) + "')";
                CurrencyFunction.RunSql(sql);
            }
        }

        public static void SaveMaterial(double[] material, int quanHao, int count, string[] Id)
        {
            for (int i = 0; i < count; i++)
            {
                string sql;
                // Writes material[i] into BORDER_LENGTH, but only for rows whose MATERIAL equals
                // quanHao. A listed Id with another MATERIAL is left as it is.
                sql = "update BL_Plot_Detail set BORDER_LENGTH= '" + material[i] + "' where  Id ='" + EscapeSql(Id[i]) + "' and MATERIAL=" + quanHao;
                CurrencyFunction.RunSql(sql);
            }
        }

        public static void UpdateMaterial(int maxMaterial, int count, string[] Id)
        {
            for (int i = 0; i < count; i++)
            {
                string sql;
                // Every listed point gets the same MATERIAL value, maxMaterial.
                sql = "update BL_Plot_Detail set MATERIAL='" + maxMaterial + "' where Id='" + EscapeSql(Id[i]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
