using System.Data;

namespace BuildLandBusiness.Tests
{
    /// <summary>
    /// Builds a project the way the program's forms do: the project row, the four root nodes, a
    /// district with its application, and a survey registration with its land nodes.
    /// </summary>
    internal class ProjectBuilder
    {
        public readonly string Guid;
        public readonly string District;
        public string Root1, Root2, Root3, Root4, District12, App121, Node124, Land22, Class221, Folder222, Param2221, Land2222, Files42;
        public string AppId, LandClassId, LandId, Class321, PlotClassId;
        private readonly BL_PROJ_DATA_TableClass data = new BL_PROJ_DATA_TableClass();

        public ProjectBuilder(string name, string district, string districtName)
        {
            District = district;
            Guid = BL_PROJ_BUILD_TableClass.instance.InsertData(name, district);
            Root1 = Node(1, "", "用地项目审查表");
            Root2 = Node(2, "", "勘测定界");
            Root3 = Node(3, "", "图斑");
            Root4 = Node(4, "", "附件");
            AddDistrict(district, districtName, Root1, Root4);
        }

        public string Node(int style, string parentId, string showName, string tableId = "0")
        {
            return data.InsertData(Guid, style, District, parentId, showName, tableId);
        }

        /// <summary>
        /// A district under the application root, with its application form, and its file folder.
        /// </summary>
        public void AddDistrict(string district, string districtName, string root1, string root4)
        {
            District12 = data.InsertData(Guid, 12, district, root1, districtName, "0");
            App121 = data.InsertData(Guid, 121, district, District12, "用地预审申请表", "0");
            new BL_PROJ_APP_TableClass().InsertData(Guid, App121, district, "否");
            AppId = new BL_PROJ_APP_TableClass().GetAppId(App121);
            Node124 = data.InsertData(Guid, 124, district, District12, "国土现状调查", AppId);
            Files42 = data.InsertData(Guid, 42, district, root4, districtName, "0");
        }

        /// <summary>
        /// A survey registration with its land class table, parameters and one land plot.
        /// </summary>
        public ProjectBuilder WithLand()
        {
            Land22 = Node(22, Root2, "勘测定界一");
            Class221 = Node(221, Land22, "地类统计表");
            LandClassId = BL_Land_Class_TableClass.Instance.InsertData(Guid, Class221, District);
            Folder222 = Node(222, Land22, "地块");
            Param2221 = Node(2221, Land22, "数学基础");
            new BL_LandParamter_TableClass().InsertData(Guid, Param2221, District, District, "东城区", "061", "交通运输用地", "勘测定界一");
            Land2222 = Node(2222, Folder222, "地块一");
            LandId = new BL_Land_TableClass().InsertData(Guid, Land2222, District, "J50", "1", "地块一", "", 1.5, 4, "完整", District, "东城区", "061", "交通运输用地");
            BL_Land_TableClass land = new BL_Land_TableClass();
            land.AddData(LandId, 1, "J1", 0, 0, 1);
            land.AddData(LandId, 2, "J2", 0, 100, 1);
            land.AddData(LandId, 3, "J3", 100, 100, 1);
            return this;
        }

        /// <summary>
        /// A plot class table with its default settings, under a plot node.
        /// </summary>
        public ProjectBuilder WithPlotClass()
        {
            Class321 = Node(321, Node(32, Root3, "图斑一"), "图斑归类表");
            BL_Plot_Class_TableClass plots = new BL_Plot_Class_TableClass();
            PlotClassId = plots.InsertData(Guid, Class321, District);
            plots.InsertDefaultData(PlotClassId, Guid, District);
            return this;
        }

        /// <summary>
        /// The application's figures: LandSize, Farm, Build_Land, Untapped, BaseFarm, Base_Farm,
        /// Fill_Sea.
        /// </summary>
        public object[] AppFigures()
        {
            DataRow row = BL_PROJ_APP_TableClass.GetData(App121).Rows[0];
            string[] columns = { "LandSize", "Farm", "Build_Land", "Untapped", "BaseFarm", "Base_Farm", "Fill_Sea" };
            return System.Array.ConvertAll(columns, c => row[c]);
        }

        /// <summary>
        /// A land class detail row written as the statistics form writes it.
        /// </summary>
        public void AddLandClassRow(string fid, string ctnCode, string ctnName, string sortOrder, params double[] f1to6)
        {
            DataTable dt = CurrencyFunction.GetCurrentDataSql("SELECT * FROM BL_Land_Class_Detail WHERE 1=2");
            dt.TableName = "BL_Land_Class_Detail";
            DataRow row = dt.NewRow();
            row["Id"] = CurrencyFunction.GetTableKeyID(Guid, District, "BL_Land_Class_Detail");
            row["Fid"] = fid;
            row["Ctn_Code"] = ctnCode;
            row["Ctn_Name"] = ctnName;
            row["Sort_Order"] = sortOrder;
            string[] fields = { "F1", "F2", "F3", "F4", "F5", "F6", "F89", "F92" };
            for (int i = 0; i < f1to6.Length; i++)
                row[fields[i]] = f1to6[i];
            CurrencyFunction.RunSql(DataFun.GetInsertSql(dt, row));
        }
    }
}
