/*
 * Runs the library end to end on a copy of the database at SysParams.DataPath. It points the
 * connection at the copy, adds a project and builds a chain of data-tree nodes down to one plot.
 * It then stores that plot with a square of boundary points, checks the outline for crossing lines
 * and exports the project to a zip, printing each result. Ids returned by one step key the next:
 * the project guid for the nodes, the plot node for the land row, the land id for its points.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BuildLandBusiness;

namespace Example
{
    /// <summary>
    /// A caller's part: a project with one district and one land plot, its outline checked and the
    /// project exported to a zip package.
    /// </summary>
    internal class Program
    {
        private static void Main()
        {
            string db = Application.StartupPath + "\\Data\\Example.mdb";
            // Overwriting lets a rerun start again from an unchanged copy.
            File.Copy(SysParams.DataPath, db, true);
            SysParams.SetConnection(db, "");
            Console.WriteLine("数据库: " + db);

            string guid = BL_PROJ_BUILD_TableClass.instance.InsertData("京石高速扩建", "110101");
            Console.WriteLine("项目: " + guid + " 编号 " + BL_PROJ_BUILD_TableClass.instance.GetData(guid).Rows[0]["Id"]);

            BL_PROJ_DATA_TableClass data = new BL_PROJ_DATA_TableClass();
            // Each node's parent is the id returned for the node above, the root's parent being
            // empty, and each style adds a digit to its parent's: 2, 22, 222, 2222.
            string root = data.InsertData(guid, 2, "110101", "", "勘测定界", "0");
            string district = data.InsertData(guid, 22, "110101", root, "东城区", "0");
            string folder = data.InsertData(guid, 222, "110101", district, "地块", "0");
            string plotNode = data.InsertData(guid, 2222, "110101", folder, "地块一", "0");
            Console.WriteLine("行政区节点: " + district);

            string landId = new BL_Land_TableClass().InsertData(guid, plotNode, "110101", "J50", "1", "地块一", "", 1.0, 4, "完整", "110101", "东城区", "061", "交通运输用地");
            // Five points, the last repeating the first, close a 100 by 100 square; they are
            // stored with numbers 1 to 5 and names J1 to J5.
            int[][] points = { new[] { 0, 0 }, new[] { 0, 100 }, new[] { 100, 100 }, new[] { 100, 0 }, new[] { 0, 0 } };
            for (int i = 0; i < points.Length; i++)
                new BL_Land_TableClass().AddData(landId, i + 1, "J" + (i + 1), points[i][0], points[i][1], 1);
            DataTable land = BL_Land_TableClass.GetData(plotNode);
            Console.WriteLine("地块: " + land.Rows[0]["Plot_NO"] + " 界址点 " + new SysTableClass().Get_BL_Land_Detail(plotNode).Rows.Count + " 个");

            List<Point[]> outline = new List<Point[]>();
            outline.Add(Array.ConvertAll(points, p => new Point(p[0], p[1])));
            Console.WriteLine("界线检查: " + LineIntersects.Instance.CheckLineIntersects(outline));

            string zip = Application.StartupPath + "\\京石高速扩建.zip";
            ExportMDB export = new ExportMDB(guid, zip);
            string step = "";
            export.ExportProgress += (progress, count, file, files, text) =>
            {
                // Only a change of step text is printed, so a step reported several times in a row
                // shows once.
                if (text != step)
                    Console.WriteLine("  " + (step = text));
            };
            export.StartExport();
            Console.WriteLine("导出: " + zip + " " + new FileInfo(zip).Length + " 字节");
        }
    }
}
