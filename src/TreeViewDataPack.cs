/*
 * Supplies district rows from sysCanton_Code for building a tree, either the whole active list or
 * the subtree under one code. In-memory filters find a node's children by PARENT_CODE. Only rows
 * with status '0' are returned or counted as children.
 */
using System.Data;
using Antu.SystemLayer;
using System.Windows.Forms;
using Antu.DataAccess;

namespace BuildLandBusiness
{
    /// <summary>
    /// 构造树形结构的所需的数据
    /// </summary>
    public class TreeViewDataPack
    {
        public static DataTable GetTreeData()
        {
            DataTable dt = new DataTable();

            string strSelect = "select PARENT_CODE,CTN_NAME,CTN_CODE,status from sysCanton_Code where status='0' " +
    	        " order by CTN_CODE";
            IDataAccess access = SysParams.AccessConnection();
            access.RunSql(strSelect, ref dt);

            return dt;
        }


        /// <summary>
        /// 获得树型结构存储的数据
        /// </summary>
        /// <param name="nodeStyle"></param>
        /// <param name="ctnCode"></param>
        /// <returns></returns>
        public DataTable GetTreeData(int ctnCode, int nodeStyle)
        {
            DataTable dt = new DataTable();

            // Appends '%' to the Site of ctnCode and keeps rows whose Site starts with it, the
            // node itself included. Site "0102" matches "0102" and "010203". nodeStyle is not part
            // of the query.
            string strSelect = "select CTN_CODE,CTN_NAME,PARENT_CODE,status" +
                " from sysCanton_Code where Site  Like (select Site+'%' from sysCanton_Code where Ctn_Code=" + ctnCode + ") " +
                " and status='0' order by CTN_CODE";
            dt = CurrencyFunction.GetCurrentDataSql(strSelect);
            return dt;
        }

        /// <summary>
        /// 判断是否有
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="nodeDt"></param>
        /// <returns></returns>
        public static bool HasChildNode(int nodeId, DataTable nodeDt)
        {
            // Filtering a copy leaves the RowFilter of nodeDt's own DefaultView untouched.
            DataView dv = nodeDt.Copy().DefaultView;
            dv.RowFilter = "PARENT_CODE = " + nodeId + "  and status='0'";
            return dv.Count != 0;
        }

        /// <summary>
        /// 根据父节点获得父节点的子节点集合
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="nodeDt"></param>
        /// <returns></returns>
        public static DataView GetChileNode(int nodeId, DataTable nodeDt)
        {
            // The view is over a copy, so edits made through it do not reach nodeDt.
            DataView dv = nodeDt.Copy().DefaultView;
            dv.RowFilter = "PARENT_CODE = " + nodeId + " and status='0'";
            return dv;
        }
    }
}
