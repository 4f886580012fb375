-- ellalix.mdb 的表结构与初始数据（SQLite）。构建时执行：sqlite3 out/ellalix.mdb < ellalix.sql
-- 首次登录时 MainLogic.ValidityUser 会建 tbDBUpdateLog 并给 tbCensorSubPrjInfo/tbCensorPrjInfo 加列，这里不含这些。
-- 编号主键用 int（读出为 Int32）；ProvinceNum、CityNum 等不加引号比较的编码为数值，'001' 这类编码为文本。
PRAGMA encoding='UTF-8';
BEGIN;

-- 登录、单位注册、服务器地址
CREATE TABLE tbUserInfo(ID int PRIMARY KEY, UserName varchar(50), UserPwd varchar(50));
CREATE TABLE tbBuildCorpBasicInfo(ID integer PRIMARY KEY AUTOINCREMENT, CorpName varchar(100), CorpCode varchar(50), LegalMan varchar(20), LinkMan varchar(20), LinkPhone varchar(50), SerialNumber varchar(50), RecStateNum varchar(3), ProvinceNum int, CityNum int);
CREATE TABLE tbServerUrlManage(ID int PRIMARY KEY, ProvinceNum int, ServerUrl varchar(200));
CREATE TABLE tbRegisterManage(ProvinceNum int PRIMARY KEY, IsRegister bit, RecStateNum varchar(3));
CREATE TABLE tbProductManage(ProductID int PRIMARY KEY, ProductName varchar(100), ProductVersion varchar(20));
CREATE TABLE tbDataBaseManage(ID integer PRIMARY KEY AUTOINCREMENT, SqlFileName varchar(200));

-- 字典
CREATE TABLE tbProvinceDic(ProvinceNum int PRIMARY KEY, ProvinceName varchar(50));
CREATE TABLE tbCityDic(CityNum int PRIMARY KEY, CityName varchar(50), ProvinceNum int);
CREATE TABLE tbCountyDic(CountyNum int PRIMARY KEY, CountyName varchar(50), CityNum int);
CREATE TABLE tbRecStateDic(RecStateNum varchar(3) PRIMARY KEY, RecStateName varchar(50));
CREATE TABLE tbCensorTypeDic(CensorTypeNum varchar(3) PRIMARY KEY, CensorTypeName varchar(50));
CREATE TABLE tbCensorStateDic(CensorStateNum varchar(3) PRIMARY KEY, CensorStateName varchar(50));
CREATE TABLE tbCertTitleLevelDic(TITLELEVEL varchar(3) PRIMARY KEY, TITLELEVELNAME varchar(50));
CREATE TABLE tbCensorShipTitleLevelDic(CensorShipTitleLevelNum varchar(3) PRIMARY KEY, CensorShipTitleLevelName varchar(50));
CREATE TABLE tbPrjEconTypeDic(PrjEconTypeNum varchar(3) PRIMARY KEY, PrjEconTypeName varchar(50));
CREATE TABLE tbPrjTypeDic(PrjTypeNum varchar(3) PRIMARY KEY, PrjTypeName varchar(50));
CREATE TABLE tbPrjPropertyDic(PrjPropertyNum varchar(3) PRIMARY KEY, PrjPropertyName varchar(50));
CREATE TABLE tbPrjFunctionDic(PrjFunctionNum varchar(3) PRIMARY KEY, PrjFunctionName varchar(50));
CREATE TABLE tbPrjTradeTypeDic(PrjTradeTypeNum varchar(3) PRIMARY KEY, PrjTradeTypeName varchar(50));
CREATE TABLE tbPrjStructureTypeDic(StructureTypeNum varchar(3) PRIMARY KEY, StructureTypeName varchar(50));
CREATE TABLE tbPrjLevelDic(PrjLevelNum varchar(3) PRIMARY KEY, PrjLevelName varchar(50));
CREATE TABLE tbPrjDefenceLevelDic(PrjDefenceLevelNum varchar(3) PRIMARY KEY, PrjDefenceLevelName varchar(50));
CREATE TABLE tbPrjBaseTypeDic(BaseTypeNum varchar(3) PRIMARY KEY, BaseTypeName varchar(50));
CREATE TABLE tbPrjSafeLevelDic(SafeLevelNum varchar(3) PRIMARY KEY, SafeLevelName varchar(50));
CREATE TABLE tbPrjFunkholeLevelDic(FunkholeLevelNum varchar(3) PRIMARY KEY, FunkholeLevelName varchar(50));
CREATE TABLE tbFireproofLevelDic(FireproofLevelNum varchar(3) PRIMARY KEY, FireproofLevelName varchar(50));
CREATE TABLE HeatingSystemTypeDic(HeatingSystemTypeNum int PRIMARY KEY, HeatingSystemTypeName varchar(50));
CREATE TABLE tbCheckResultDic(CheckResultNum varchar(3) PRIMARY KEY, CheckResultName varchar(50));
CREATE TABLE tbRegEngineerTypeDic(RegEngineerTypeNum varchar(3) PRIMARY KEY, RegEngineerTypeName varchar(50));
CREATE TABLE tbSexDic(SexNum varchar(3) PRIMARY KEY, SexName varchar(10));
CREATE TABLE tbIDTypeDic(IDTypeNum varchar(3) PRIMARY KEY, IDTypeName varchar(50));
CREATE TABLE tbProfessionalPositionDic(ProfessionalPositionNum varchar(3) PRIMARY KEY, ProfessionalPositionName varchar(50), leveldesc varchar(20));
CREATE TABLE tbInvestNatureDic(InvestNatureNum varchar(3) PRIMARY KEY, InvestNatureName varchar(50));
CREATE TABLE tbTheProjectFileDic(TheProjectFileNum varchar(3) PRIMARY KEY, TheProjectFileName varchar(100));
CREATE TABLE tbTZLYDic(TZLYNum varchar(3) PRIMARY KEY, TZLYName varchar(50));
CREATE TABLE tbXMLBDic(XMLBNum varchar(3) PRIMARY KEY, XMLBName varchar(50));
CREATE TABLE tbXMXZDic(XMXZNum varchar(3) PRIMARY KEY, XMXZName varchar(50));
CREATE TABLE tbSHZTDic(SHZTNum int PRIMARY KEY, SHZTName varchar(50));
CREATE TABLE tbDataUpdateTypeDic(UpdateTypeNum varchar(3) PRIMARY KEY, UpdateTypeName varchar(50));
CREATE TABLE tbDataUpdateTableList(UpdateTypeNum varchar(3), TableListNum int, TableName varchar(50), TableDesc varchar(100));
CREATE TABLE tbCensorSpecialtyDic(spenum int PRIMARY KEY, spename varchar(50), serverspenum int, isdeleted int);
CREATE TABLE tbRegionPubDocTypeDic(RegionPubDocTypeNum varchar(3) PRIMARY KEY, RegionPubDocTypeName varchar(50), ParentNum int);
-- 报审材料字典（下载时整表清空后按本单位省份重填，故只放本省 23 的数据）
CREATE TABLE tbPrjDocTypeDic(PrjDocTypeNum varchar(3), PrjDocTypeName varchar(100), CensorTypeNum varchar(3), ProvinceNum int);
CREATE TABLE tbPrjDocSubTypeDic(PrjDocSubTypeNum varchar(6), PrjDocSubTypeName varchar(100), PrjDocTypeNum varchar(3), ProvinceNum int);
CREATE TABLE tbPrjDocDic(DocNum int PRIMARY KEY, PrjDocTypeNum varchar(3), PrjDocSubTypeName varchar(100), DocName varchar(200), CensorTypeNum varchar(3), ProvinceNum int);

-- 单位、审查机构
CREATE TABLE tbCorpBasicInfo(FullCorpCode varchar(50) PRIMARY KEY, CorpName varchar(100), TITLELEVEL varchar(3), CertTypeNum varchar(3), CertCode varchar(50), LinkMan varchar(20), LinkPhone varchar(50), ProvinceNum int, CityNum int);
CREATE TABLE tbCensorDepartInfo(FullCorpCode varchar(50) PRIMARY KEY, DepartName varchar(100), CensorShipTitleLevelNum varchar(3), CensorCertCode varchar(50), LinkMan varchar(20), LinkPhone varchar(50), ProvinceNum int, CityNum int);
CREATE TABLE tbCensorShipDepart(DepartNum int PRIMARY KEY, DepartName varchar(100), PreDepartNum int, SortNum int);

-- 报审项目
CREATE TABLE tbCensorPrjInfo(PrjNum int PRIMARY KEY, ServerPrjNum int, SingleKey varchar(50), PrjCode varchar(50), PrjName varchar(200), CensorTypeNum varchar(3), CensorStateNum varchar(3), RecStateNum varchar(3),
 ProvinceNum int, CityNum int, Address varchar(200), BargainNum varchar(50),
 BuildCorpName varchar(100), BuildCorpFullCorpCode varchar(50), LegalMan varchar(20), CorpCode varchar(50), CoprCMan varchar(20), OfficePhone varchar(50),
 EconCorpName varchar(100), EconCorpTitleLevel varchar(20), EconCorpCertCode varchar(50), DesignCorpName varchar(100), DesignCorpTitleLevel varchar(20), DesignCorpCertCode varchar(50),
 CensorDepartFullcorpCode varchar(50), FullCorpCode varchar(50), ManageDepartName varchar(100), ReportDepFullCorpCode varchar(50), CenSorShipName varchar(100),
 PrjEconTypeNum varchar(3), PrjTypeNum varchar(3), PrjPropertyNum varchar(3), PrjFunctionNum varchar(3), PrjTradeTypeNum varchar(3), StructureTypeNum varchar(3), BaseTypeName varchar(100),
 PrjDefenceLevelNum varchar(3), PrjLevelNum varchar(3), CheckResultNum varchar(3), HeatingSystemTypeNum int,
 FloorCount int, BottomFloorCount int, BuildHeight decimal(18,2), AllArea decimal(18,2), AllInvest decimal(18,2), CityPrjSize varchar(50), IsSuperHighBuilding int, IsLimited int,
 FireRiskType varchar(50), ModulusCoefficient decimal(18,2), HotRate decimal(18,2), DiathermancyWall decimal(18,2), DiathermancyDoor decimal(18,2), DiathermancyHouse decimal(18,2),
 HouseMaterial varchar(60), HousePly decimal(18,2), WallMaterial varchar(60), WallPly decimal(18,2), FloorMaterial varchar(60), FloorPly decimal(18,2), WallMaterialName varchar(60), WallMaterialPly decimal(18,2),
 DoorWindowTypeName varchar(100), HasLeeStep int, IsDividedHeating int, HasHeatingGage int,
 ReceiveCrePrjDate datetime, AcceptDate datetime, AcceptOpinion varchar(500), ProgramCenSorResultNum varchar(3), CensorEDate datetime,
 DepCensorResult int, DepCensorDate datetime, DepCensorTransactMan varchar(20), DepCensorCheckMan varchar(20),
 BuildProjectName varchar(200), PrjFullCode varchar(50), MisManageMan varchar(20), CensorShipOrgTypeName varchar(50), CensorShipTitleLevelName varchar(50), CensorCertNum varchar(50), CensorRange varchar(200), JieNeng varchar(50), nMax int);
CREATE TABLE tbCensorSubPrjInfo(SubPrjNum int PRIMARY KEY, PrjNum int, ServerSubPrjNum int, SubPrjName varchar(200), FloorCount int, BottomFloorCount int, BuildHeight decimal(18,2), Area decimal(18,2), PJRSIZE varchar(50),
 BaseTypeNum varchar(3), BaseTypeName varchar(100), StructureTypeNum varchar(3), PrjLevelNum varchar(3), SafeLevelNum varchar(3), FunkholeLevelNum varchar(3), FireproofLevelNum varchar(3),
 Invest decimal(18,2), IsSuperHighBuilding int, Memo varchar(500), RecStateNum varchar(3));
CREATE TABLE tbPrjDesignEconUserInfo(PrjUserNum int PRIMARY KEY, PrjNum int, ServerPrjUserNum int, UserName varchar(20), SexNum varchar(3), IDTypeNum varchar(3), IDCard varchar(30), SpecialityName varchar(50),
 ProfessionalPositionNum varchar(3), RegEngineerTypeNum varchar(3), RegSealNum varchar(50), PrjDuty varchar(50), RecStateNum varchar(3));
CREATE TABLE tbCensorPrjDocInfoDetail(DocNum int PRIMARY KEY, PrjNum int, ServerDocNum int, PrjDocTypeNum varchar(3), PrjDocSubTypeName varchar(100), DocName varchar(200), WenNo varchar(100), DocCount int, Remark varchar(200), RecStateNum varchar(3));
CREATE TABLE tbDesignCorpHead(PrjUserNum int PRIMARY KEY, PrjNum int, CorpName varchar(100), UserName varchar(20), IDCard varchar(30), PrjDuty varchar(50), LinkPhone varchar(50), Memo varchar(500), RecStateNum varchar(3));
CREATE TABLE tbProjectPrintNumberManage(PrjNum int, PrintYear int, PrintNumber varchar(6), Number int);

-- 初步设计审查
CREATE TABLE tbFirstCensor(Row_GUID varchar(36) PRIMARY KEY, PrjCode varchar(50), PrjName varchar(200), Address varchar(200), BuildCorpName varchar(100), CoprCMan varchar(20), OfficePhone varchar(50),
 TZLYNum varchar(3), XMLBNum varchar(3), XMXZNum varchar(3), AllInvest decimal(18,2), PrjModule varchar(200),
 LXDepartName varchar(100), LXFileNum varchar(50), LXModule varchar(200), YDDepartName varchar(100), YDFileNum varchar(50), YDAwardDate datetime,
 GCDepartName varchar(100), GCFileNum varchar(50), GCAwardDate datetime, KZDepartName varchar(100), KZFileNum varchar(50), KZAwardDate datetime,
 EconCorpName varchar(100), EconCorpCertCode varchar(50), EconCorpAptitude varchar(50), EconSignDate datetime, EconMan varchar(20), EconManTitle varchar(50),
 DesignCorpName varchar(100), DesignCorpCertCode varchar(50), DesignCorpAptitude varchar(50), DesignSignDate datetime, DesignMan varchar(20), DesignManTitle varchar(50),
 AllPersonInfo text, OutProvinceCaseNum varchar(50), OutProvinceCaseDate datetime,
 SHZTNum int, ReportDate datetime, SHYJ text, SHDate datetime, FCDepartName varchar(100), FCFileNum varchar(50));

-- 政策发文/地方规定/标准规范、消息、防伪签章补报
CREATE TABLE tbRegionPubDoc(RegionPubDocNum int PRIMARY KEY, ParentNum int, RegionPubDocName varchar(200), RegionPubDocTypeName varchar(50), KeyWords varchar(200), PubDate datetime, ProvinceNum int, DocDesc text, LinkDocFile varchar(200), FullCorpCode varchar(50));
CREATE TABLE tbMessage(MESSAGENUM int PRIMARY KEY, SENDDATETIME datetime, ISSEE bit, MSGCONTENT text, SENDTYPE bit, MANAGEDEPARTNAME varchar(100), fujianname varchar(200), fujian blob);
CREATE TABLE tbNoRegSigPic(sigpicnum varchar(50) PRIMARY KEY, personname varchar(20), personcard varchar(30), corpname varchar(100), SigPic blob, isreported int, LearnSpeciality varchar(50),
 specialityname varchar(50), specialityname2 varchar(50), specialityname3 varchar(50), nowspecialitybdate varchar(20), TechTitleName varchar(50), statenum int, fullcorpcode varchar(50), ownercity varchar(50),
 DeclareInfoNum varchar(50), reportdate datetime);

-- 初始数据
INSERT INTO tbUserInfo VALUES(1,'admin','123456');
INSERT INTO tbProvinceDic VALUES(11,'北京市'),(23,'黑龙江省'),(33,'浙江省');
INSERT INTO tbCityDic VALUES(1101,'北京市',11),(2301,'哈尔滨市',23),(2302,'齐齐哈尔市',23),(2306,'大庆市',23),(3301,'杭州市',33),(3302,'宁波市',33);
INSERT INTO tbCountyDic VALUES(110101,'东城区',1101),(230102,'道里区',2301),(230103,'南岗区',2301),(330106,'西湖区',3301);
INSERT INTO tbBuildCorpBasicInfo(CorpName,CorpCode,LegalMan,LinkMan,LinkPhone,SerialNumber,RecStateNum,ProvinceNum,CityNum) VALUES('哈尔滨市建设工程施工图审查中心','','王建国','李明','0451-86201234','','001',23,2301);
INSERT INTO tbServerUrlManage VALUES(1,23,'http://localhost:1269/'),(2,11,'http://localhost:1269/'),(3,33,'http://localhost:1269/');
INSERT INTO tbRegisterManage VALUES(23,1,'001'),(11,0,'001'),(33,0,'001');
INSERT INTO tbProductManage VALUES(1,'施工图审查机构客户端','1.0.0.0');
INSERT INTO tbRecStateDic VALUES('001','未上报'),('002','已上报'),('101','已删除');
INSERT INTO tbCensorTypeDic VALUES('001','工程勘察'),('002','市政工程设计'),('003','房屋建筑工程设计');
INSERT INTO tbCensorStateDic VALUES('001','待受理'),('002','已受理'),('003','审查中'),('004','审查合格'),('005','退回修改');
INSERT INTO tbCertTitleLevelDic VALUES('001','甲级'),('002','乙级'),('003','丙级');
INSERT INTO tbCensorShipTitleLevelDic VALUES('001','一类'),('002','二类'),('003','三类');
INSERT INTO tbPrjEconTypeDic VALUES('001','岩土工程勘察'),('002','水文地质勘察'),('003','工程测量');
INSERT INTO tbPrjTypeDic VALUES('001','房屋建筑工程'),('002','市政基础设施工程'),('003','其他工程');
INSERT INTO tbPrjPropertyDic VALUES('001','新建'),('002','扩建'),('003','改建');
INSERT INTO tbPrjFunctionDic VALUES('001','住宅'),('002','公共建筑'),('003','工业建筑'),('004','其他');
INSERT INTO tbPrjTradeTypeDic VALUES('001','给水'),('002','排水'),('003','燃气'),('004','热力'),('005','道路'),('006','桥梁');
INSERT INTO tbPrjStructureTypeDic VALUES('001','砖混结构'),('002','框架结构'),('003','框架剪力墙结构'),('004','剪力墙结构'),('005','钢结构');
INSERT INTO tbPrjLevelDic VALUES('101','甲级'),('102','乙级'),('103','丙级'),('121','一类'),('122','二类'),('123','三类');
INSERT INTO tbPrjDefenceLevelDic VALUES('001','6度'),('002','7度'),('003','8度');
INSERT INTO tbPrjBaseTypeDic VALUES('001','独立基础'),('002','条形基础'),('003','筏板基础'),('004','桩基础');
INSERT INTO tbPrjSafeLevelDic VALUES('001','一级'),('002','二级'),('003','三级');
INSERT INTO tbPrjFunkholeLevelDic VALUES('001','甲类'),('002','乙类');
INSERT INTO tbFireproofLevelDic VALUES('001','一级'),('002','二级'),('003','三级'),('004','四级');
INSERT INTO HeatingSystemTypeDic VALUES(1,'集中供暖'),(2,'分户供暖');
INSERT INTO tbCheckResultDic VALUES('001','通过'),('002','不通过');
INSERT INTO tbRegEngineerTypeDic VALUES('001','一级注册建筑师'),('002','一级注册结构工程师'),('003','注册土木工程师（岩土）');
INSERT INTO tbSexDic VALUES('1','男'),('2','女');
INSERT INTO tbIDTypeDic VALUES('1','身份证'),('2','护照'),('3','军官证');
INSERT INTO tbProfessionalPositionDic VALUES('001','教授级高级工程师','正高级'),('002','高级工程师','高级'),('003','工程师','中级'),('004','助理工程师','初级');
INSERT INTO tbInvestNatureDic VALUES('001','政府投资'),('002','企业投资'),('003','外商投资');
INSERT INTO tbTheProjectFileDic VALUES('001','立项批准文件'),('002','建设用地规划许可证'),('003','建设工程规划许可证');
INSERT INTO tbTZLYDic VALUES('001','政府投资'),('002','企业自筹'),('003','外商投资');
INSERT INTO tbXMLBDic VALUES('001','房屋建筑工程'),('002','市政基础设施工程');
INSERT INTO tbXMXZDic VALUES('001','新建'),('002','扩建'),('003','改建');
INSERT INTO tbSHZTDic VALUES(0,'未上报'),(1,'已上报'),(2,'审查通过'),(3,'审查未通过');
INSERT INTO tbDataUpdateTypeDic VALUES('001','基础字典'),('002','报审材料'),('003','政策法规');
INSERT INTO tbDataUpdateTableList VALUES('001',1,'tbCorpBasicInfo','勘察设计单位'),('001',2,'tbCensorDepartInfo','审查机构'),('002',1,'tbPrjDocDic','报审材料'),('003',1,'tbRegionPubDoc','政策发文');
INSERT INTO tbCensorSpecialtyDic VALUES(1,'建筑',1,0),(2,'结构',2,0),(3,'给排水',3,0),(4,'暖通',4,0),(5,'电气',5,0);
INSERT INTO tbRegionPubDocTypeDic VALUES('001','通知',1),('002','管理办法',1),('003','地方规定',2),('004','实施细则',2),('005','国家标准',3),('006','行业标准',3),('007','地方标准',3);
INSERT INTO tbPrjDocTypeDic VALUES('101','勘察合同','001',23),('102','勘察成果报告','001',23),('103','立项批准文件','001',23),('199','其他材料','001',23),
 ('201','施工图设计文件','003',23),('202','岩土工程勘察报告','003',23),('203','设计合同','003',23),('299','其他材料','003',23),
 ('301','施工图设计文件','002',23),('302','岩土工程勘察报告','002',23),('303','设计合同','002',23),('399','其他材料','002',23);
INSERT INTO tbPrjDocSubTypeDic VALUES('20101','建筑专业图纸','201',23),('20102','结构专业图纸','201',23),('20103','设备专业图纸','201',23),('30101','道路专业图纸','301',23),('30102','桥梁专业图纸','301',23);
INSERT INTO tbPrjDocDic VALUES(1,'101','','勘察合同','001',23),(2,'102','','岩土工程勘察报告','001',23),(3,'103','','立项批准文件','001',23),
 (4,'201','建筑专业图纸','建筑施工图','003',23),(5,'201','结构专业图纸','结构施工图及计算书','003',23),(6,'202','','岩土工程勘察报告','003',23),(7,'203','','设计合同','003',23),
 (8,'301','道路专业图纸','道路施工图','002',23),(9,'302','','岩土工程勘察报告','002',23),(10,'303','','设计合同','002',23);
INSERT INTO tbCensorShipDepart VALUES(1,'审查中心',NULL,1),(2,'建筑专业室',1,1),(3,'结构专业室',1,2),(4,'设备专业室',1,3),(5,'给排水组',4,1),(6,'综合办公室',NULL,2);
INSERT INTO tbRegionPubDoc VALUES
 (1,1,'关于进一步加强施工图设计文件审查工作的通知','通知','施工图审查,质量管理','2023-03-15 09:00:00',23,'要求各审查机构严格执行审查要点，规范审查程序。','hlj_2023_015.doc','230000001'),
 (2,1,'黑龙江省施工图审查机构管理办法','管理办法','审查机构,管理办法','2022-11-02 10:30:00',23,'规定审查机构的认定条件、审查范围与监督管理。','hlj_2022_108.doc','230000001'),
 (3,2,'黑龙江省建设工程勘察设计管理条例','地方规定','勘察设计,条例','2021-06-18 08:00:00',23,'规范本省行政区域内建设工程勘察设计活动。','hlj_tl_2021.doc','230000001'),
 (4,2,'哈尔滨市施工图审查实施细则','实施细则','哈尔滨,实施细则','2023-08-01 14:00:00',23,'明确哈尔滨市施工图审查的受理、审查与备案流程。','hrb_xz_2023.doc','230000001'),
 (5,3,'建筑工程施工图设计文件技术审查要点','国家标准','审查要点,技术审查','2020-05-20 09:00:00',23,'施工图技术性审查的依据和要点。','jsyd_2020.pdf','230000001'),
 (6,3,'严寒和寒冷地区居住建筑节能设计标准','行业标准','节能,居住建筑,JGJ26','2019-08-01 09:00:00',23,'JGJ 26 居住建筑节能设计要求。','jgj26_2018.pdf','230000001');
COMMIT;
