/*
 * Tests for Print_CensorSurvey, which builds a survey form from one tbCensorSurvey_ table per
 * specialty. Survey creates the project row, the list of specialty names and every section table.
 * Section fills each table with one row: the first column carries a marker text and every other
 * column is "1", so a ticked option shows up as its column name plus 1. Which sections appear
 * depends on the specialty names, CensorTypeNum and PrjFunctionNum. Print runs a fresh document
 * instance with a fixed template, and the expected file name uses the date read when the class
 * loads.
 */
using System;
using System.Data;
using CenSorPrintDocument;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 审查概况表 Print_CensorSurvey：按专业名称、审查类别和项目功能接上各专业的勘察栏
    /// </summary>
    [Collection("ELLALIX")]
    public class PrintSurveyTests
    {
        private static readonly string Doc = "松北大楼_审查概况表（" + DateTime.Now.ToString("yyyyMMdd") + "）.doc";

        /// <summary>加一张勘察表（一行）：第一列为给出的文字，其余各列为 "1"</summary>
        private static void Section(DataSet ds, string strName, string strText, string strColumns)
        {
            // Every column starts as the string "1", then the first is replaced by the marker. For
            // Elec this gives ElseContent set to the electrical marker and the other fifteen
            // columns set to 1.
            object[] row = Array.ConvertAll(strColumns.Split(','), c => (object)"1");
            row[0] = strText;
            // The table name is tbCensorSurvey_ plus the short section name, for example
            // tbCensorSurvey_Elec.
            Printed.Table(ds, "tbCensorSurvey_" + strName, strColumns, row);
        }

        /// <summary>概况表的数据集：审查类别、项目功能和各专业名称，各勘察表含三类施工图共用的各列</summary>
        private static DataSet Survey(string strCensorType, string strPrjType, params string[] strSpecs)
        {
            DataSet ds = new DataSet();
            // Area 1.2, 18 floors above ground, 2 below and the structure name are joined by the
            // architecture section into one summary text. StructureTypeNum 17 shows up as a ticked
            // option 17 under function 003.
            Printed.Table(ds, "tbCensorPrjInfo", "BuildProjectName,PrjName,CENSORSHIPNAME,CensorTypeNum,PrjFunctionNum,AllArea,FloorCount,BottomFloorCount,BuildHeight,StructureTypeNum,StructureTypeName,BaseTypeName,PrjPropertyNum",
                new object[] { "松北新区工程", "松北大楼", "哈尔滨审图中心", strCensorType, strPrjType, "1.2", "18", "2", "60", "17", "框架", "桩基", "1" });
            // One row per specialty name, in the order given. The printer matches these names to
            // sections, and a name it does not know adds no section.
            Printed.Table(ds, "tbSpecCensorInfo", "SpecName", Array.ConvertAll(strSpecs, s => new object[] { s }));
            Section(ds, "Elec", "电气其他", "ElseContent,FuHeJiBie,GongDianDY,DianYuanHL,PeiDianFS,XiaoFangBJKZ,DianNengBiaoSZ,DNBChaoBiaoFS,ZongHeBuXian,DianXin,DianShi,AnQuanFangFan,JZFangLeiFL,RDXXFangLeiCS,DDianWeiLianJie,JieDi");
            Section(ds, "Water", "给排水其他", "ElseContent,ProjectKindNum,GeiShuiNR,GongShuiFS,FenQuFS,GongShuiXS,GuanDaoZYS,ReYuan,ReShuiXHFS,PaiShuiXiTong,PaiShuiChuLi,GuanDaoSZ,XiaoFangXT,XiaoFangJBZC1,XiaoFangJBZC2,XiaoFangJBZC3,XiaoHuoShuanXT,ZDPSMHXT1,ZDPSMHXT2,SPWMieHuoXT,QitiMieHuoXT,JZMieHuoQiPZ,RenFang,"
                + "GSCJQJianSheGM,GSCYQJianSheGM,WSCJQJianSheGM,WSCYQJianSheGM,SPSGWJianSheGM,SPSGWGuanJing,PSGWJianSheGM,PSGWGuanJing,LJCLRChuLiLiang,GSCShuiYuan,GSCJinShuiFS,WSCChuLiFS,SPSGWLeiXing,SPSGWFuShuSS,SPSGWFuSheFS,PSGWLeiXing,PSGWPaiShuiFS,PSGWFuSheFS,LJCLLeiXing,LJCLLeiXing2");
            Section(ds, "Hvac", "暖通其他", "ElseContent,GongChengCeShu,ReFuHeGongJian,ReFuHeZhuZhai,LengFuHeZhiBiao,ReFuHeZhiBiao,SheJiNeiRong,NTReYuan,ReMei,CaiNuanXiTong,CaiNuanXingShi,TongFeng,RenFangTongFeng,QiCheKuTongFeng,FangPaiYan,KongTiaoSheJi1,KongTiaoSheJi2,IsXinFengXiTong,XinNengYuan,"
                + "GLFGuiMo,ReLiWangGuanJin,ReLiWangChangDu,RLZZongShuLiang,RLZXinJianShuLiang,RLZLiYongYYJZ,GLFXingZhi,GLFRanLiao,GLFJieZhi,RLWFuSheFS");
            Section(ds, "Struct", "结构其他", "ElseContent,SheJiShiYongNX,JieGouAnQuanDJ,RenFangSJBiaoZhun,ZuiDaKuaDu,ZYZhuWangChiCun,ZYKaiJianChiCun,ZhuYaoCengGao,JiChuChiLiCeng,ZDuanChiLiCeng,DiJiChuLiFangShi,DiJiSheJiDengJi,JZKZSheFangLB,SheFangLieDu,ChangDiLeiBie,JieGouKangZhenDJ1,JieGouKangZhenDJ2,JieGouKangZhenDJ3,JieGouKangZhenDJ4,JieGouFenXiCX,ZYJieGouCaiLiao,"
                + "ZhuTiJieGouXS,ChangDiDiDuanHF,IsKZXNMuBiaoSheJi,IsKZSFZhuanXShenCha,ZongKuaShu,DiaoCheDunWei,WuMianBanLX,ZhuJianZhiCheng,WuGaiZhiCheng,GZWPianMianChiCun,GuanDaoZongChang,GuanDaoDengJi,GuanCJieKouXS,LaJiBaXingShi,ProjectKindNum,BuildingType,GuanJiXingShi");
            Section(ds, "Architect", "建筑其他", "ElseContent,DSAllArea,DXAllArea,GMTZ,CommeArea,HouseArea,CommeFloorCount,HouseFloorCount,BanGongArea,BanGongFloorCount,ShangYeArea,ShangYeFloorCount,ZhuZhaiArea,ZhuZhaiFloorCount,CanYinArea,CanYinFloorCount,UseYear,PreFireType,RefractoryLevel,WMWaterproofLevel,DXWaterproofLevel,RFGCArea,BuildTypeNum,"
                + "IsCommeBuiding,IsSyntheticBuiding,IsBanGongBuiding,IsShangYeBuiding,IsZhuZhaiBuiding,IsCanYinBuiding,IsQitaBuiding,CommercialArea,SunStandard,HousePropertyNum,IsFloor1Commercial,IsFloor2Commercial,MaxSpan,TotalSpan,GYJZFFDJ,HZWXXLB,CraneTonnageNum");
            Section(ds, "Bridge", "道桥其他", "ElseContent,QiQiDian,DaoLuXingZhi,DaoLuDengJi,DaoLuChangDu,HongXianKuanDu,XingCheSuDu,DuanMianHuaFen,QiaoLKuaYueLX,QiaoLDaoLuDengJi,QiaoLKuaJing,QiaoLChangDu,QiaoLKuanDu,QiaoLHeZaiDengJi,QiaoLZhiZuoLX,QiaoLJieGou,QiaoLDuanMHuaFen,QiaoLFangHBiaoZhun,QiaoLTongHYaoQiu,QiaoLJiChuXingShi,KangZhenSheFangLB,JieGouKangZhenDJ,"
                + "ProjectKindNum,IsQiaoHanSheZhi,LuMianXingShi,ChangDiDiDuanHF,IsKZXNMuBiaoSheJi,IsKZSFZhuanXShenCha,DiJiChuLiFangShi,SheFangLieDu,ChangDiLeiBie,JieGouFenXiCX,ZYJieGouCaiLiao");
            // The rock table has only its content column, so its row holds just the marker text.
            Section(ds, "Rock", "岩土内容", "PrjContent");
            return ds;
        }

        private static Printed Print(DataSet ds)
        {
            // Creates a new document instance for each call, so no state carries over between the
            // prints within one test.
            return Printed.Run(() => new CensorProjectPrintDocument().Print_CensorSurvey(ds, "松北大楼", "Print_CensorSurvey.htm"));
        }

        /// <summary>四份概况表用到全部 13 个专业栏：房建施工图（功能 002）、市政（类别 002）、功能 003 与 001</summary>
        [Fact]
        public void CensorSurvey()
        {
            // Type 003 with function 002 and seven names yields seven sections. The date cell uses
            // the Chinese year-month-day form. A value of 1 ticks option 1 and leaves option 2
            // empty for FuHeJiBie. For IsQiaoHanSheZhi, box 1 is ticked and box 0 is empty.
            Print(Survey("003", "002", "电气", "结构", "给排水", "建筑", "暖通", "道路", "岩土")).Check(Doc, "松北新区工程", DateTime.Today.ToString("yyyy年MM月dd日"),
                "电气其他", "FuHeJiBie1</td><td>√", "FuHeJiBie2</td><td>□", "结构其他", "ZhuTiJieGouXS1</td><td>√", "给排水其他", "GeiShuiNR1</td><td>√",
                "建筑其他", "1.2万平米、地上：18、地下：2、框架", "IsCommeBuiding</td><td>√", "暖通其他", "IsXinFengXiTong</td><td>√",
                "道桥其他", "IsQiaoHanSheZhi0</td><td>□", "IsQiaoHanSheZhi1</td><td>√", "岩土内容");
            // Under type 002, the structure, water and heating names bring in the municipal
            // columns such as BuildingType, GSCShuiYuan and GLFXingZhi. The heating name prints
            // under the HVAC marker.
            Print(Survey("002", "001", "结构", "给排水", "热力")).Check(Doc, "结构其他", "BuildingType1</td><td>√", "给排水其他", "GSCShuiYuan1</td><td>√", "暖通其他", "GLFXingZhi1</td><td>√");
            // Under function 003, the structure section ticks the project's own StructureTypeNum
            // as option 17, together with the roof column WuMianBanLX. The architecture section
            // shows CraneTonnageNum.
            Print(Survey("003", "003", "结构", "建筑")).Check(Doc, "结构其他", "StructureTypeNum17</td><td>√", "WuMianBanLX1</td><td>√", "建筑其他", "CraneTonnageNum1</td><td>√");
            // Function 001 brings in HousePropertyNum in the architecture section.
            Print(Survey("003", "001", "建筑")).Check(Doc, "建筑其他", "HousePropertyNum1</td><td>√");
        }

        /// <summary>空的勘察表、市政类别的建筑、未知专业不出专业栏；选项值不是整数时什么也不写，提示打印错误</summary>
        [Fact]
        public void CensorSurveySkipsAndFails()
        {
            // No ElseContent marker may remain after the next step. The electrical table is
            // emptied, architecture under type 002 prints no section, and the third name matches
            // no section.
            DataSet ds = Survey("002", "001", "电气", "建筑", "消防");
            ds.Tables["tbCensorSurvey_Elec"].Rows.Clear();
            Assert.DoesNotContain("ElseContent", Print(ds).Check(Doc, "松北新区工程").Text);
            ds = Survey("003", "002", "电气");
            // A non-integer in an option column makes the whole print fail. No file name is
            // returned and the error message is reported instead of a partial document.
            ds.Tables["tbCensorSurvey_Elec"].Rows[0]["JieDi"] = "一";
            Printed p = Print(ds);
            Assert.Null(p.FileName);
            Assert.Contains("打印文档处理错误！", p.Messages);
        }
    }
}
