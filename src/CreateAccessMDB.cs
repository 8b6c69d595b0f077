/*
 * Rebuilds an export database. It ensures the SysParams.strMdbPath directory exists and replaces
 * the export file with a fresh copy of SysParams.DataPath. It then lists table names from the
 * Access catalog table MSysObjects and drops each table not named in the tableName column of
 * BL_PROJ_DATA_TableClass.CreateDt. Finally, it deletes all rows from the tables that are named.
 */
namespace BuildLandBusiness
{
    public class CreateAccessMDB
    {
        static public void CreateMDB()
        {
            if (!System.IO.Directory.Exists(SysParams.strMdbPath))
                System.IO.Directory.CreateDirectory(SysParams.strMdbPath);
            
            // The existing file must be deleted first, because File.Copy without overwrite throws
            // IOException when the target already exists.
            if (System.IO.File.Exists(SysParams.strExportConnection))
                System.IO.File.Delete(SysParams.strExportConnection);
            System.IO.File.Copy(SysParams.DataPath, SysParams.strExportConnection);

            string sql = "SELECT   Name   FROM   MSysObjects   WHERE   ((Flags=0)   AND   (Type=1))";
            System.Data.DataTable dt = CurrencyFunction.GetCurrentDataSql(sql);
            
            BL_PROJ_DATA_TableClass projDataClass = new BL_PROJ_DATA_TableClass();
            System.Data.DataTable dt1 = projDataClass.CreateDt();
            for(int i=0;i<dt.Rows.Count;i++)
            {
                if (!Function.DtExistStr(dt1, "tableName", dt.Rows[i]["Name"].ToString()))
                { 
                    sql = "DROP TABLE " + dt.Rows[i]["Name"].ToString();
                    CurrencyFunction.RunSqlBy(sql);
                }
            }
            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                sql = "delete from " + dt1.Rows[i]["tableName"].ToString();
                CurrencyFunction.RunSqlBy(sql); 
            }
        }

    }
}
