-- Schema of the database template Data\Bl_Model.MDB: every table and column that the library's
-- SQL names, and the reference rows that the library reads and no code writes. The build turns
-- it into Data/Bl_Model.MDB with sqlite3. Yes/No columns default to False, as Access's do.

-- 项目
CREATE TABLE BL_PROJ_BUILD ([GUID] TEXT, Id TEXT, Proj_Name TEXT, DistrictCode TEXT, Tel TEXT, Style TEXT,
  Remark TEXT, Owner TEXT, UserName TEXT, JSDW TEXT, KeyProject TEXT);
CREATE TABLE BL_PROJ_DATA (Id TEXT, Proj_Id TEXT, ParentId TEXT, DistrictCode TEXT, Style INT, ShowName TEXT,
  TableReId TEXT, Type INT);
-- 申请表: the figures start at 0; version 6 is the current layout (older packages are upgraded on import)
CREATE TABLE BL_PROJ_APP (Id TEXT, Proj_Id TEXT, Proj_Data_Id TEXT, DistrictCode TEXT, Proj_Name TEXT, SFGKJXM TEXT,
  APPLYTYPEXZ INT, APPLYTYPEYS INT, LandSize DOUBLE DEFAULT 0, Farm DOUBLE DEFAULT 0, BaseFarm DOUBLE DEFAULT 0,
  Base_Farm DOUBLE DEFAULT 0, Build_Land DOUBLE DEFAULT 0, Untapped DOUBLE DEFAULT 0, Fill_Sea DOUBLE DEFAULT 0,
  HD DOUBLE DEFAULT 0, SJD DOUBLE DEFAULT 0, BHYJJBNT DOUBLE DEFAULT 0, Version INT DEFAULT 6);
CREATE TABLE BL_PROJ_Connect (Id TEXT, AppId TEXT, Style INT, ShowName TEXT, TableID TEXT);
CREATE TABLE BL_PROJ_GNFQ (Id TEXT, Pid TEXT, RowId INT, CtnCode TEXT);
CREATE TABLE BL_PROJ_CTNAREA (Id TEXT, Pid TEXT, RowId INT, CTNCODE TEXT, CTNNAME TEXT, YDMJ DOUBLE, ZYNYDMJ DOUBLE,
  ZYGDMJ DOUBLE, ZYSTMJ DOUBLE, ZYYNTMJ DOUBLE, ZYJSYDMJ DOUBLE, ZYWLYDMJ DOUBLE, SJSTBHHXMJ DOUBLE,
  SJDMJ TEXT, HDMJ TEXT, BHYNTMJ TEXT);
CREATE TABLE BL_PROJ_GTDCXZ (Id TEXT, Pid TEXT, RowId INT, XZQDM TEXT);

-- 地块与界址点
CREATE TABLE BL_Land (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, Map_NO TEXT, Plot_NO TEXT, Plot_Name TEXT,
  Class_Name TEXT, Plot_Area DOUBLE, ST_EP_NAME INT, Complete_Status TEXT, xzqdm TEXT, xzqmc TEXT, tdytdm TEXT, tdytmc TEXT);
CREATE TABLE BLBH_Land (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, Map_NO TEXT, Plot_NO TEXT, Plot_Name TEXT,
  Class_Name TEXT, Plot_Area DOUBLE, ST_EP_NAME INT, Complete_Status TEXT, xzqdm TEXT, xzqmc TEXT, tdytdm TEXT, tdytmc TEXT);
CREATE TABLE BLXZ_Land (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, Map_NO TEXT, Plot_NO TEXT, Plot_Name TEXT,
  Class_Name TEXT, Plot_Area DOUBLE, ST_EP_NAME INT, Complete_Status TEXT, xzqdm TEXT, xzqmc TEXT, tdytdm TEXT, tdytmc TEXT);
CREATE TABLE BL_Land_Detail (Id TEXT, Pid TEXT, RowId INT, PNT_NO TEXT, X_COORD DOUBLE, Y_COORD DOUBLE,
  BORDER_LENGTH DOUBLE, MATERIAL INT, REMARK TEXT);
CREATE TABLE BLBH_Land_Detail (Id TEXT, Pid TEXT, RowId INT, PNT_NO TEXT, X_COORD DOUBLE, Y_COORD DOUBLE,
  BORDER_LENGTH DOUBLE, MATERIAL INT, REMARK TEXT);
CREATE TABLE BLXZ_Land_Detail (Id TEXT, Pid TEXT, RowId INT, PNT_NO TEXT, X_COORD DOUBLE, Y_COORD DOUBLE,
  BORDER_LENGTH DOUBLE, MATERIAL INT, REMARK TEXT);

-- 图斑与界址点
CREATE TABLE BL_PLOT (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, Map_NO TEXT, Plot_NO TEXT, Plot_Name TEXT,
  Class_Name TEXT, Plot_Area DOUBLE, ST_EP_NAME INT, Complete_Status TEXT);
CREATE TABLE BLBH_PLOT (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, Map_NO TEXT, Plot_NO TEXT, Plot_Name TEXT,
  Class_Name TEXT, Plot_Area DOUBLE, ST_EP_NAME INT, Complete_Status TEXT);
CREATE TABLE BL_Plot_Detail (Id TEXT, Pid TEXT, RowId INT, PNT_NO INT, X_COORD DOUBLE, Y_COORD DOUBLE,
  BORDER_LENGTH DOUBLE, MATERIAL INT, REMARK TEXT);
CREATE TABLE BLBH_Plot_Detail (Id TEXT, Pid TEXT, RowId INT, PNT_NO INT, X_COORD DOUBLE, Y_COORD DOUBLE,
  BORDER_LENGTH DOUBLE, MATERIAL INT, REMARK TEXT);

-- 数学基础参数
CREATE TABLE BL_LandParamter (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, xzqdm TEXT, xzqmc TEXT, tdytdm TEXT, tdytmc TEXT,
  mt_name TEXT, COMPUTATION_UNIT TEXT, [PRECISION] DOUBLE, PROJECTION_TYPE INT, HOW_MANY_ANGLE DOUBLE, TERRALN_NO DOUBLE,
  X_MOVE DOUBLE, Y_MOVE DOUBLE, Z_MOVE DOUBLE, X_ROTATE DOUBLE, Y_ROTATE DOUBLE, Z_ROTATE DOUBLE, MEASURE DOUBLE,
  COORD_SYS TEXT, MAKE_UNIT TEXT, MAKE_DATE DATETIME);
CREATE TABLE BLBH_LandParamter (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, xzqdm TEXT, xzqmc TEXT, tdytdm TEXT, tdytmc TEXT,
  mt_name TEXT, COMPUTATION_UNIT TEXT, [PRECISION] DOUBLE, PROJECTION_TYPE INT, HOW_MANY_ANGLE DOUBLE, TERRALN_NO DOUBLE,
  X_MOVE DOUBLE, Y_MOVE DOUBLE, Z_MOVE DOUBLE, X_ROTATE DOUBLE, Y_ROTATE DOUBLE, Z_ROTATE DOUBLE, MEASURE DOUBLE,
  COORD_SYS TEXT, MAKE_UNIT TEXT, MAKE_DATE DATETIME);
CREATE TABLE BLXZ_LandParamter (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, xzqdm TEXT, xzqmc TEXT, tdytdm TEXT, tdytmc TEXT,
  mt_name TEXT, COMPUTATION_UNIT TEXT, [PRECISION] DOUBLE, PROJECTION_TYPE INT, HOW_MANY_ANGLE DOUBLE, TERRALN_NO DOUBLE,
  X_MOVE DOUBLE, Y_MOVE DOUBLE, Z_MOVE DOUBLE, X_ROTATE DOUBLE, Y_ROTATE DOUBLE, Z_ROTATE DOUBLE, MEASURE DOUBLE,
  COORD_SYS TEXT, MAKE_UNIT TEXT, MAKE_DATE DATETIME);
CREATE TABLE BL_PlotParamter (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, COMPUTATION_UNIT TEXT, [PRECISION] DOUBLE,
  PROJECTION_TYPE INT, HOW_MANY_ANGLE DOUBLE, TERRALN_NO DOUBLE, X_MOVE DOUBLE, Y_MOVE DOUBLE, Z_MOVE DOUBLE,
  X_ROTATE DOUBLE, Y_ROTATE DOUBLE, Z_ROTATE DOUBLE, MEASURE DOUBLE, COORD_SYS TEXT, MAKE_UNIT TEXT, MAKE_DATE DATETIME);

-- 地类统计表与图斑归类表: one F column per sysLandType id
CREATE TABLE BL_Land_Class (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT);
CREATE TABLE BL_Land_Class_Detail (Id TEXT, Fid TEXT, Ctn_Code TEXT, Ctn_Name TEXT, Town TEXT, Sort_Order TEXT,
  F1 DOUBLE, F2 DOUBLE, F3 DOUBLE, F4 DOUBLE, F5 DOUBLE, F6 DOUBLE, F89 DOUBLE, F92 DOUBLE);
CREATE TABLE BL_LandTableSetting (Id TEXT, Lid TEXT, FieldName TEXT, ChildId INT, ParentId INT, Layer INT, ShowName TEXT,
  Visible BOOLEAN DEFAULT 0, Site TEXT, IsChild BOOLEAN DEFAULT 0, [Columns] INT, [Rows] INT);
CREATE TABLE BL_Plot_Class (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT);
CREATE TABLE BL_Plot_Class_Detail (Id TEXT, Fid TEXT, Ctn_Code TEXT, Ctn_Name TEXT, Town TEXT, Sort_Order TEXT,
  F1 DOUBLE, F2 DOUBLE, F3 DOUBLE, F4 DOUBLE, F5 DOUBLE, F6 DOUBLE, F18 DOUBLE, F89 DOUBLE);
CREATE TABLE BL_PlotTableSetting (Id TEXT, Lid TEXT, FieldName TEXT, ChildId INT, ParentId INT, Layer INT, ShowName TEXT,
  Visible BOOLEAN DEFAULT 0, Site TEXT, IsChild BOOLEAN DEFAULT 0, [Columns] INT, [Rows] INT);

-- 附件
CREATE TABLE BL_File_List (Id TEXT, Ctn_Code TEXT, Proj_Data_Id TEXT, Style INT, Current_File_Name TEXT,
  Source_File_Name TEXT, Source_File_Path TEXT, File_Size INT, File_Type TEXT, File_Style TEXT, Page_No INT,
  Remark TEXT, Modify_Date DATETIME, Add_Date DATETIME, File_No TEXT, IsSum TEXT);

-- 系统表
CREATE TABLE sysCanton_Code (Ctn_Code INT, Ctn_Name TEXT, Parent_Code INT, Site TEXT, Status TEXT);
CREATE TABLE sysCtn_Paramter (CTN_CODE INT, CTN_NAME TEXT, CTN_ABB TEXT);
CREATE TABLE sysUser (Name TEXT, [Key] TEXT);
CREATE TABLE sysParameters ([Key] TEXT, [Value] TEXT, IsVisible BOOLEAN DEFAULT 0, SXH INT);
CREATE TABLE sysLogs (Id INTEGER PRIMARY KEY AUTOINCREMENT, LogType TEXT, LogTitle TEXT, LogDetail TEXT, User TEXT);
CREATE TABLE sysFile_Dict (File_No TEXT, File_Name TEXT);
CREATE TABLE sysLandType (Id INT, Name TEXT, ParentId INT, Layer INT, Site TEXT);
CREATE TABLE bl_industry_type (ID_INDUSTRY INT);

-- 行政区: Site holds three characters a level
INSERT INTO sysCanton_Code VALUES (100000, '全国', 0, '001', '0');
INSERT INTO sysCanton_Code VALUES (110000, '北京市', 100000, '001001', '0');
INSERT INTO sysCanton_Code VALUES (110100, '市辖区', 110000, '001001001', '0');
INSERT INTO sysCanton_Code VALUES (110101, '东城区', 110100, '001001001001', '0');
INSERT INTO sysCanton_Code VALUES (110102, '西城区', 110100, '001001001002', '0');
INSERT INTO sysCanton_Code VALUES (130000, '河北省', 100000, '001002', '0');
INSERT INTO sysCanton_Code VALUES (130100, '石家庄市', 130000, '001002001', '0');
INSERT INTO sysCanton_Code VALUES (130102, '长安区', 130100, '001002001001', '0');

-- 系统管理员: no password is set until Update_sysUser stores one
INSERT INTO sysUser VALUES ('admin', '');

-- 申报材料: 0101 预审, 0102 选址, 0103 预审和选址, 0104 其他; items count from 10, so no code holds another group's four digits
INSERT INTO sysFile_Dict VALUES ('010110', '建设项目用地预审申请表');
INSERT INTO sysFile_Dict VALUES ('010111', '建设项目用地预审申请报告');
INSERT INTO sysFile_Dict VALUES ('010210', '建设项目选址意见书');
INSERT INTO sysFile_Dict VALUES ('010310', '建设项目用地预审与选址申请表');
INSERT INTO sysFile_Dict VALUES ('010311', '建设项目用地预审与选址申请报告');
INSERT INTO sysFile_Dict VALUES ('010410', '其他材料');

-- 地类: the ids that the statistics tables name, 合计 standing for its parent's column
INSERT INTO sysLandType VALUES (1, '用地总面积', 0, 1, '001');
INSERT INTO sysLandType VALUES (2, '农用地', 1, 2, '001001');
INSERT INTO sysLandType VALUES (5, '耕地', 2, 3, '001001001');
INSERT INTO sysLandType VALUES (6, '基本农田', 5, 4, '001001001001');
INSERT INTO sysLandType VALUES (18, '合计', 2, 3, '001001002');
INSERT INTO sysLandType VALUES (3, '建设用地', 1, 2, '001002');
INSERT INTO sysLandType VALUES (4, '未利用地', 1, 2, '001003');
INSERT INTO sysLandType VALUES (89, '永久基本农田', 1, 2, '001004');
INSERT INTO sysLandType VALUES (92, '填海', 1, 2, '001005');
