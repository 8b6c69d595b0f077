/*
 * Builds and runs SQL text for land plot records in three parallel table families: BL_Land,
 * BLBH_Land and BLXZ_Land. Each family has a matching _Detail table of boundary points, and all
 * statements go through CurrencyFunction. Insert methods derive a row Id from the table's current
 * row count and return it, so callers can attach detail points to that parent. Get methods read
 * plots back by project data Id, and the Update, Add and Del methods then edit the detail points.
 * Text values pass through SqlText and most doubles through CurrencyFunction.SqlNumber before
 * being concatenated into a statement.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace BuildLandBusiness
{
    public class BL_Land_TableClass
    {

        /// <summary>
        /// Static, so a single value is shared by all instances and callers in the process.
        /// </summary>
        public static int piontNum = 0;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// it's becomes it''s. A null stays null, and concatenating null into the statement yields
        /// '', so a null argument is stored as an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Writes only the Id, district code, project data Id and plot name. The Id is
        /// projectId-districtCode-(current BL_Land row count + 1): with projectId P1, districtCode
        /// 420100 and 5 existing rows it is P1-420100-6. Unlike the overloads below, this one
        /// returns no Id.
        /// </summary>
        public void InsertData(string projectId, string proDataId, string districtCode, string landName) //新增地块记录
        {
            int count = CurrencyFunction.GetTableRowsCount("BL_Land") + 1;
            string id = projectId + "-" + districtCode + "-" + count.ToString();
            string sql = "insert into BL_Land (Id,Ctn_Code,Proj_Data_Id,Plot_Name)  values ('" + SqlText(id) + "','" + SqlText(districtCode) + "','" + SqlText(proDataId) + "','" + SqlText(landName) + "')";
            CurrencyFunction.RunSql(sql);
        }

        /// <summary>
        /// Full plot insert into BL_Land that returns the generated Id, built in the same
        /// projectId-districtCode-(row count + 1) form, so the caller can use it as the Pid of the
        /// plot's detail points.
        /// </summary>
        public string InsertData(string projectId, string proDataId, string districtCode, string Map_NO, string Plot_NO, string Plot_Name, string Class_Name, double Plot_Area, int ST_EP_NAME, string Complete_Status, string xzqdm, string xzqmc, string tdytdm, string tdytmc)
        {
            int count = CurrencyFunction.GetTableRowsCount("BL_Land") + 1;
            string Id = projectId + "-" + districtCode + "-" + count.ToString();
            // Strips every occurrence of xzqdm and of the 预审 marker, then adds each once as a
            // prefix, so re-saving a number does not stack prefixes: with xzqdm 4201, both 03 and
            // 4201预审03 become 4201预审03. xzqdm must be non-null and non-empty, because
            // String.Replace throws on a null or empty search string.
            string Plot_NO1 = xzqdm + "预审" + Plot_NO.Replace(xzqdm,"").Replace("预审","");
            // Applies the same normalisation to the name but adds no marker: with xzqdm 4201, both
            // Field1 and 4201Field1 become 4201Field1.
            string Plot_Name1 = xzqdm + Plot_Name.Replace(xzqdm, "");
			// Class_Name is filled from tdytmc, not from the Class_Name parameter; Plot_Area and
			// ST_EP_NAME are unquoted numbers, Plot_Area with a decimal point in any culture.
			string sql = "insert into BL_Land (Id,Ctn_Code,Proj_Data_Id,Map_NO,Plot_NO,Plot_Name,Class_Name,Plot_Area,ST_EP_NAME,Complete_Status, xzqdm,xzqmc,tdytdm,tdytmc)  values ('" + SqlText(Id) + "','" + SqlText(districtCode) + "','" + SqlText(proDataId) + "','" + SqlText(Map_NO) + "','" + SqlText(Plot_NO1) + "','" + SqlText(Plot_Name1) + "','" + SqlText(tdytmc) + "'," + CurrencyFunction.SqlNumber(Plot_Area) + "," + ST_EP_NAME + ",'" + SqlText(Complete_Status) + "','" + SqlText(xzqdm) + "','" + SqlText(xzqmc) + "','" + SqlText(tdytdm) + "','" + SqlText(tdytmc) + "')";
            CurrencyFunction.RunSql(sql);
            return Id;
        }
        /// <summary>
        /// Same as the full InsertData, but against BLBH_Land, using that table's own row count and
        /// the 补划 marker in Plot_NO.
        /// </summary>
        public string InsertBHData(string projectId, string proDataId, string districtCode, string Map_NO, string Plot_NO, string Plot_Name, string Class_Name, double Plot_Area, int ST_EP_NAME, string Complete_Status, string xzqdm, string xzqmc, string tdytdm, string tdytmc)
        {
            int count = CurrencyFunction.GetTableRowsCount("BLBH_Land") + 1;
            string Id = projectId + "-" + districtCode + "-" + count.ToString();
            string Plot_NO1 = xzqdm + "补划" + Plot_NO.Replace(xzqdm, "").Replace("补划", "");
            string Plot_Name1 = xzqdm + Plot_Name.Replace(xzqdm, "");
            string sql = "insert into BLBH_Land (Id,Ctn_Code,Proj_Data_Id,Map_NO,Plot_NO,Plot_Name,Class_Name,Plot_Area,ST_EP_NAME,Complete_Status, xzqdm,xzqmc,tdytdm,tdytmc)  values ('" + SqlText(Id) + "','" + SqlText(districtCode) + "','" + SqlText(proDataId) + "','" + SqlText(Map_NO) + "','" + SqlText(Plot_NO1) + "','" + SqlText(Plot_Name1) + "','" + SqlText(tdytmc) + "'," + CurrencyFunction.SqlNumber(Plot_Area) + "," + ST_EP_NAME + ",'" + SqlText(Complete_Status) + "','" + SqlText(xzqdm) + "','" + SqlText(xzqmc) + "','" + SqlText(tdytdm) + "','" + SqlText(tdytmc) + "')";
            CurrencyFunction.RunSql(sql);
            return Id;
        }
        /// <summary>
        /// Same pattern for BLXZ_Land, with the 选址 marker.
        /// </summary>
        public string InsertXZData(string projectId, string proDataId, string districtCode, string Map_NO, string Plot_NO, string Plot_Name, string Class_Name, double Plot_Area, int ST_EP_NAME, string Complete_Status, string xzqdm, string xzqmc, string tdytdm, string tdytmc)
        {
            int count = CurrencyFunction.GetTableRowsCount("BLXZ_Land") + 1;
            string Id = projectId + "-" + districtCode + "-" + count.ToString();
            string Plot_NO1 = xzqdm + "选址" + Plot_NO.Replace(xzqdm, "").Replace("选址", "");
            string Plot_Name1 = xzqdm + Plot_Name.Replace(xzqdm, "");
            string sql = "insert into BLXZ_Land (Id,Ctn_Code,Proj_Data_Id,Map_NO,Plot_NO,Plot_Name,Class_Name,Plot_Area,ST_EP_NAME,Complete_Status, xzqdm,xzqmc,tdytdm,tdytmc)  values ('" + SqlText(Id) + "','" + SqlText(districtCode) + "','" + SqlText(proDataId) + "','" + SqlText(Map_NO) + "','" + SqlText(Plot_NO1) + "','" + SqlText(Plot_Name1) + "','" + SqlText(tdytmc) + "'," + CurrencyFunction.SqlNumber(Plot_Area) + "," + ST_EP_NAME + ",'" + SqlText(Complete_Status) + "','" + SqlText(xzqdm) + "','" + SqlText(xzqmc) + "','" + SqlText(tdytdm) + "','" + SqlText(tdytmc) + "')";
            CurrencyFunction.RunSql(sql);
            return Id;
        }
        /// <summary>
        /// Returns all BL_Land columns for rows with this Proj_Data_Id; GetBHData and GetXZData
        /// below do the same for BLBH_Land and BLXZ_Land.
        /// </summary>
        static public DataTable GetData(string projDataId)//得到该涉农用地审核项目的用地表信息
        {
            string sql = "select * from BL_Land where Proj_Data_Id='" + SqlText(projDataId) + "'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            return dt;
        }
        static public DataTable GetBHData(string projDataId)//得到该涉农用地审核项目的用地表信息
        {
            string sql = "select * from BLBH_Land where Proj_Data_Id='" + SqlText(projDataId) + "'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            return dt;
        }
        static public DataTable GetXZData(string projDataId)//得到该涉农用地审核项目的用地表信息
        {
            string sql = "select * from BLXZ_Land where Proj_Data_Id='" + SqlText(projDataId) + "'";
            DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            return dt;
        }
        /// <summary>
        /// Updates the parent BL_Land row identified by rowId, then the first count detail points
        /// in BL_Land_Detail. newRowId, rowId1, pntNo, xCoord, yCoord, borderLength, material and
        /// remark are parallel arrays: element i of each describes the point whose detail Id is
        /// rowId1[i]. Each array must hold at least count elements, or indexing throws
        /// IndexOutOfRangeException.
        /// </summary>
        static public void UpdateData(int[] newRowId, string mapNo, string plotNo, string plotName, string className, double plotArea, int stEpName, string completeStatus, string rowId, string[] rowId1, string[] pntNo, double[] xCoord, double[] yCoord, double[] borderLength, int[] material, string[] remark, int count)
        {
            // Unlike the insert methods, this writes plotNo and plotName as given, without the
            // xzqdm prefix normalisation.
            string sql = "update BL_Land set  Map_NO='" + SqlText(mapNo) + "',Plot_NO='" + SqlText(plotNo) + "',Plot_Name='" + SqlText(plotName) + "',Class_Name='" + SqlText(className) + "',Plot_Area=" + CurrencyFunction.SqlNumber(plotArea) + ",ST_EP_NAME=" + stEpName + ",Complete_Status='" + SqlText(completeStatus) + "' where Id='" + SqlText(rowId) + "'";
            CurrencyFunction.RunSql(sql);

            for (int i = 0; i < count; i++)
            {
                // Each point row is matched by its own Id rather than by RowId, so RowId can be
                // renumbered freely here, for example to reorder points.
                sql = "update BL_Land_Detail set RowId=" + newRowId[i] + ", PNT_NO= '" + SqlText(pntNo[i]) + "',X_COORD=" + CurrencyFunction.SqlNumber(xCoord[i]) + ",Y_COORD=" + CurrencyFunction.SqlNumber(yCoord[i]) + ",BORDER_LENGTH=" + CurrencyFunction.SqlNumber(borderLength[i]) + ",MATERIAL=" + material[i] + ",REMARK='" + SqlText(remark[i]) + "' where Id='" + SqlText(rowId1[i]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }
        /// <summary>
        /// Same two-step update against BLBH_Land and BLBH_Land_Detail.
        /// </summary>
        static public void UpdateBHData(int[] newRowId, string mapNo, string plotNo, string plotName, string className, double plotArea, int stEpName, string completeStatus, string rowId, string[] rowId1, string[] pntNo, double[] xCoord, double[] yCoord, double[] borderLength, int[] material, string[] remark, int count)
        {
            string sql = "update BLBH_Land set  Map_NO='" + SqlText(mapNo) + "',Plot_NO='" + SqlText(plotNo) + "',Plot_Name='" + SqlText(plotName) + "',Class_Name='" + SqlText(className) + "',Plot_Area=" + CurrencyFunction.SqlNumber(plotArea) + ",ST_EP_NAME=" + stEpName + ",Complete_Status='" + SqlText(completeStatus) + "' where Id='" + SqlText(rowId) + "'";
            CurrencyFunction.RunSql(sql);

            for (int i = 0; i < count; i++)
            {
                sql = "update BLBH_Land_Detail set RowId=" + newRowId[i] + ", PNT_NO= '" + SqlText(pntNo[i]) + "',X_COORD=" + CurrencyFunction.SqlNumber(xCoord[i]) + ",Y_COORD=" + CurrencyFunction.SqlNumber(yCoord[i]) + ",BORDER_LENGTH=" + CurrencyFunction.SqlNumber(borderLength[i]) + ",MATERIAL=" + material[i] + ",REMARK='" + SqlText(remark[i]) + "' where Id='" + SqlText(rowId1[i]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }
        /// <summary>
        /// Same two-step update against BLXZ_Land and BLXZ_Land_Detail.
        /// </summary>
        static public void UpdateXZData(int[] newRowId, string mapNo, string plotNo, string plotName, string className, double plotArea, int stEpName, string completeStatus, string rowId, string[] rowId1, string[] pntNo, double[] xCoord, double[] yCoord, double[] borderLength, int[] material, string[] remark, int count)
        {
            string sql = "update BLXZ_Land set  Map_NO='" + SqlText(mapNo) + "',Plot_NO='" + SqlText(plotNo) + "',Plot_Name='" + SqlText(plotName) + "',Class_Name='" + SqlText(className) + "',Plot_Area=" + CurrencyFunction.SqlNumber(plotArea) + ",ST_EP_NAME=" + stEpName + ",Complete_Status='" + SqlText(completeStatus) + "' where Id='" + SqlText(rowId) + "'";
            CurrencyFunction.RunSql(sql);

            for (int i = 0; i < count; i++)
            {
                sql = "update BLXZ_Land_Detail set RowId=" + newRowId[i] + ", PNT_NO= '" + SqlText(pntNo[i]) + "',X_COORD=" + CurrencyFunction.SqlNumber(xCoord[i]) + ",Y_COORD=" + CurrencyFunction.SqlNumber(yCoord[i]) + ",BORDER_LENGTH=" + CurrencyFunction.SqlNumber(borderLength[i]) + ",MATERIAL=" + material[i] + ",REMARK='" + SqlText(remark[i]) + "' where Id='" + SqlText(rowId1[i]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }
        /// <summary>
        /// Renumbers BL_Land_Detail points 1..count in array order: rowId {a, b, c} gives a RowId
        /// 1, b RowId 2 and c RowId 3. count must not exceed rowId.Length.
        /// </summary>
        static public void UpdateData(int count, string[] rowId)
        {
            for (int i = 1; i <= count; i++)
            {
                string sql = "update BL_Land_Detail set RowId='" + i + "' where Id='" + SqlText(rowId[i - 1]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }
        /// <summary>
        /// Deletes one detail point by its own Id, not all points of a plot, and leaves the parent
        /// row untouched.
        /// </summary>
        static public void DelData(string id)
        {
            string sql = "delete from BL_Land_Detail where Id='" + SqlText(id) + "'";
            CurrencyFunction.RunSql(sql);
        }
        static public void DelBHData(string id)
        {
            string sql = "delete from BLBH_Land_Detail where Id='" + SqlText(id) + "'";
            CurrencyFunction.RunSql(sql);
        }
        static public void DelXZData(string id)
        {
            string sql = "delete from BLXZ_Land_Detail where Id='" + SqlText(id) + "'";
            CurrencyFunction.RunSql(sql);
        }

        /// <summary>
        /// Adds one BL_Land_Detail point and leaves BORDER_LENGTH and REMARK unset. Its Id is the
        /// first 43 characters of Pid, a dash, and the detail table's row count + 1. Pid must
        /// therefore be at least 43 characters long, or Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void AddData(string Pid, int RowId, string PNT_NO, double X_COORD, double Y_COORD, int MATERIAL)
        {
            int count = CurrencyFunction.GetTableRowsCount("BL_Land_Detail") + 1;
            string keyPrefix = Pid.Substring(0, 43);
            string id = keyPrefix + "-" + count.ToString();
            string sql = "insert into BL_Land_Detail (Id,Pid,RowId,PNT_NO,X_COORD,Y_COORD,MATERIAL) values ('" + SqlText(id) + "','" + SqlText(Pid) + "'," + RowId + ",'" + SqlText(PNT_NO) + "'," + CurrencyFunction.SqlNumber(X_COORD) + "," + CurrencyFunction.SqlNumber(Y_COORD) + "," + MATERIAL + ")";
            CurrencyFunction.RunSql(sql);
        }
        /// <summary>
        /// Inserts points index..count-1 of the parallel arrays under one parent Pid, using
        /// caller-supplied Ids from keyID. index lets a caller skip points already stored, and
        /// nothing is inserted when index &gt;= count; for example, index 2 with count 5 inserts
        /// elements 2, 3 and 4.
        /// </summary>
        static public void AddData(string[] keyID, string Pid, int[] RowId, string[] PNT_NO, double[] X_COORD, double[] Y_COORD, double[] borderLength, int[] MATERIAL, string[] remark, int count, int index)
        {
            for (int i = index; i < count; i++)
            {
                string sql = "insert into BL_Land_Detail (Id,Pid,RowId,PNT_NO,X_COORD,Y_COORD,BORDER_LENGTH,MATERIAL,REMARK) values ('" + SqlText(keyID[i]) + "','" + SqlText(Pid) + "'," + RowId[i] + ",'" + SqlText(PNT_NO[i]) + "'," + CurrencyFunction.SqlNumber(X_COORD[i]) + "," + CurrencyFunction.SqlNumber(Y_COORD[i]) + "," + CurrencyFunction.SqlNumber(borderLength[i]) + "," + MATERIAL[i] + ",'" + SqlText(remark[i]) + "')";
                CurrencyFunction.RunSql(sql);
            }
        }
        /// <summary>
        /// Same batch insert into BLBH_Land_Detail.
        /// </summary>
        static public void AddBHData(string[] keyID, string Pid, int[] RowId, string[] PNT_NO, double[] X_COORD, double[] Y_COORD, double[] borderLength, int[] MATERIAL, string[] remark, int count, int index)
        {
            for (int i = index; i < count; i++)
            {
                string sql = "insert into BLBH_Land_Detail (Id,Pid,RowId,PNT_NO,X_COORD,Y_COORD,BORDER_LENGTH,MATERIAL,REMARK) values ('" + SqlText(keyID[i]) + "','" + SqlText(Pid) + "'," + RowId[i] + ",'" + SqlText(PNT_NO[i]) + "'," + CurrencyFunction.SqlNumber(X_COORD[i]) + "," + CurrencyFunction.SqlNumber(Y_COORD[i]) + "," + CurrencyFunction.SqlNumber(borderLength[i]) + "," + MATERIAL[i] + ",'" + SqlText(remark[i]) + "')";
                CurrencyFunction.RunSql(sql);
            }
        }
        /// <summary>
        /// Same batch insert into BLXZ_Land_Detail.
        /// </summary>
        static public void AddXZData(string[] keyID, string Pid, int[] RowId, string[] PNT_NO, double[] X_COORD, double[] Y_COORD, double[] borderLength, int[] MATERIAL, string[] remark, int count, int index)
        {
            for (int i = index; i < count; i++)
            {
                string sql = "insert into BLXZ_Land_Detail (Id,Pid,RowId,PNT_NO,X_COORD,Y_COORD,BORDER_LENGTH,MATERIAL,REMARK) values ('" + SqlText(keyID[i]) + "','" + SqlText(Pid) + "'," + RowId[i] + ",'" + SqlText(PNT_NO[i]) + "'," + CurrencyFunction.SqlNumber(X_COORD[i]) + "," + CurrencyFunction.SqlNumber(Y_COORD[i]) + "," + CurrencyFunction.SqlNumber(borderLength[i]) + "," + MATERIAL[i] + ",'" + SqlText(remark[i]) + "')";
                CurrencyFunction.RunSql(sql);
            }
        }
        /// <summary>
        /// Writes material[i] into BORDER_LENGTH of the point with Id[i], but only when that row's
        /// MATERIAL equals quanHao; rows with any other MATERIAL are left unchanged.
        /// </summary>
        static public void SaveMaterial(double[] material, int quanHao, int count, string[] Id)
        {
            for (int i = 0; i < count; i++)
            {
                string sql = "update BL_Land_Detail set BORDER_LENGTH= '" + material[i] + "' where  Id ='" + SqlText(Id[i]) + "' and MATERIAL=" + quanHao + "";
                CurrencyFunction.RunSql(sql);
            }
        }
        /// <summary>
        /// Sets the same MATERIAL value on each of the first count points listed in Id; the BH and
        /// XZ variants below do the same for their detail tables.
        /// </summary>
        static public void UpdateMaterial(int maxMaterial, int count, string[] Id)
        {
            for (int i = 0; i < count; i++)
            {
                string sql = "update BL_Land_Detail set MATERIAL='" + maxMaterial + "' where Id='" + SqlText(Id[i]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }
        static public void UpdateBHMaterial(int maxMaterial, int count, string[] Id)
        {
            for (int i = 0; i < count; i++)
            {
                string sql = "update BLBH_Land_Detail set MATERIAL='" + maxMaterial + "' where Id='" + SqlText(Id[i]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }
        static public void UpdateXZMaterial(int maxMaterial, int count, string[] Id)
        {
            for (int i = 0; i < count; i++)
            {
                string sql = "update BLXZ_Land_Detail set MATERIAL='" + maxMaterial + "' where Id='" + SqlText(Id[i]) + "'";
                CurrencyFunction.RunSql(sql);
            }
        }
    }
}
