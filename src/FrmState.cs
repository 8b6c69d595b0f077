/*
 * Saves and loads form layout settings (state, position, size and splitter positions) as system
 * parameters through SysTableClass.
 */
using System.Windows.Forms;
using System.Data;
using Antu.DataAccess;//数据库通用处理类
using Antu.SystemLayer;
using ADODB;


namespace BuildLandBusiness
{
    public class FrmState
    {
        private SysTableClass sysTableClass = new SysTableClass();
        /// <summary>
        /// 窗体大小
        /// </summary>
        /// <param name="frmState"></param>
        /// <param name="frmWidth"></param>
        /// <param name="frmHeigh"></param>
        public void InsertFrmState(int frmState, int frmX, int frmY, int frmWidth, int frmHeigh,int Hlocation,int Vlocation)
        {
            // The two arrays are parallel: each value is stored under the description at the same
            // index, so their order must stay aligned.
            string[] strSql = new string[] { frmState.ToString(), frmX.ToString(),frmY.ToString(), frmWidth.ToString(), frmHeigh.ToString(),Hlocation.ToString(),Vlocation.ToString()};
            string[] descri = new string[] { "窗体状态", "窗体在屏幕中的X坐标","窗体在屏幕中的Y坐标", "窗体的宽度", "窗体的高度", "拆分栏横向位置", "拆分栏纵向位置" };
            for (int i = 0; i < descri.Length; i++)
            {
               // Each setting is written by its own UpdateSysParameters call.
               sysTableClass.UpdateSysParameters(strSql[i], descri[i]);
            }
        }
        /// <summary>
        /// 读取窗体大小参数
        /// </summary>
        public DataTable LoadFrmState()
        {
            DataTable dTable=sysTableClass.Get_sysParameters(false);
            return dTable;
        }
    }
}
