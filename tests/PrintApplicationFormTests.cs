/*
 * Checks the application-form, notice and preliminary-design printers against data read back
 * through MainLogic, the way the program itself obtains it. Each test resets the database and logs
 * in as admin. It saves projects with NewProject and builds the print DataSet with Data, using the
 * table list that each PreparePrint_ method returns. It then hands that DataSet to the matching
 * Print_ method inside Printed.Run and checks the expected document name and HTML fragments.
 * Counting how often a name is printed shows when a form's row limit brings in a continuation
 * table.
 */
using System;
using System.Data;
using CenSorPrintDocument;
using ELLALIX.OperationLogic;
using Xunit;
using static Program.Tests.MainLogicTests;

namespace Program.Tests
{
    /// <summary>
    /// 打印库的报审表（工程勘察、市政工程设计、房屋建筑工程设计及哈尔滨的三种申请表）、受理和补图通知单、初步设计申报单：数据像程序那样取自 MainLogic
    /// </summary>
    [Collection("ELLALIX")]
    public class PrintApplicationFormTests
    {
        /// <summary>
        /// Shared by every test in the class; Login resets the database beneath it rather than
        /// creating a new instance.
        /// </summary>
        private static readonly MainLogic Logic = MainLogic.CreateInstance();
        private static readonly CensorProjectPrintDocument Doc = new CensorProjectPrintDocument();
        /// <summary>
        /// Computed once when the class is initialised and appended in yyyyMMdd form to the
        /// expected file names; only the acceptance notices use a dashed date instead.
        /// </summary>
        private static readonly string Today = DateTime.Now.ToString("yyyyMMdd");
        /// <summary>
        /// Receives the error text from each logic call and is passed as the assertion message, so
        /// a failed login or save reports its reason.
        /// </summary>
        private string m_Err;

        /// <summary>恢复新库并以 admin 登录</summary>
        private void Login()
        {
            // Starts each test from a fresh database, so numbering such as the Harbin form's
            // NUMBER depends only on projects saved within that test.
            Database.Reset();
            Assert.True(Logic.ValidityUser("admin", "123456", out m_Err), m_Err);
        }

        /// <summary>像项目编辑界面那样保存一个报审项目：nSub 个子项（1号楼…）、nUser 个人员（张工1…）、两份 strDocType 类材料（2 份和 3 份），返回项目编号</summary>
        private string NewProject(string strType, int nSub, int nUser, string strDocType)
        {
            // Picks the reader by censor type (001, 002, otherwise 003) and asks for project -1,
            // giving the tables that the rows below are added to.
            DataSet ds = strType == "001" ? Logic.ReadCensorPrjInfo001(strType, "-1", "", out m_Err)
                : strType == "002" ? Logic.ReadCensorPrjInfo002(strType, "-1", "", out m_Err) : Logic.ReadCensorPrjInfo003(strType, "-1", "", out m_Err);
            // These code values drive the tick boxes checked later: PrjEconTypeNum 002 makes
            // PRJECONTYPENUM_2 print √ and PRJECONTYPENUM_1 print □, and PrjFunctionNum 003 ticks
            // PRJFUNCTIONNUM_3. AllArea carries seven decimals so the Harbin house form can show
            // whether the conversion keeps them.
            DataRow dr = Add(ds.Tables["tbCensorPrjInfo"], "PrjNum", -1, "PrjName", "松北大楼", "CensorTypeNum", strType, "RecStateNum", "001", "ProvinceNum", 23, "CityNum", 2301,
                "PrjCode", "CS-2024-018", "BuildCorpName", "哈尔滨城投", "StructureTypeNum", "002", "PrjLevelNum", "122", "CheckResultNum", "001", "PrjEconTypeNum", "002",
                "PrjTypeNum", "002", "PrjPropertyNum", "002", "PrjFunctionNum", "003", "PrjTradeTypeNum", "005", "IsSuperHighBuilding", 1, "IsLimited", 1, "HasLeeStep", 1, "AllArea", 2.3456789);
            // Sub-project names run 1号楼, 2号楼 and so on, so counting one name in the output reveals
            // whether a continuation table was printed.
            for (int i = 1; i <= nSub; i++)
                Add(ds.Tables["tbCensorSubPrjInfo"], "SubPrjName", i + "号楼", "StructureTypeNum", "004", "PrjLevelNum", "121", "FireproofLevelNum", "002", "Memo", "住宅");
            for (int i = 1; i <= nUser; i++)
                Add(ds.Tables["tbPrjDesignEconUserInfo"], "UserName", "张工" + i, "RegEngineerTypeNum", "002");
            // The two documents total 2 + 3 = 5 copies, the SumDocCount expected for the chosen
            // type; only this one has a WenNo, printed after its copy count on the Harbin form.
            Add(ds.Tables["tbCensorPrjDocInfoDetail"], "PrjDocTypeNum", strDocType, "DocName", "合同", "DocCount", 2, "WenNo", "哈建2024-7");
            Add(ds.Tables["tbCensorPrjDocInfoDetail"], "PrjDocTypeNum", strDocType, "DocName", "图纸", "DocCount", 3);
            Assert.True(Logic.SaveCensorPrjInfo(dr, ds, out m_Err), m_Err);
            // PrjNum was -1 before saving, so the value returned is the number the save wrote back
            // into the row.
            return dr["PrjNum"].ToString();
        }

        /// <summary>打印数据集：项目、子项、人员、材料，加上 strDiscTableNames 中的字典表</summary>
        private DataSet Data(string strPrjNum, string strDiscTableNames)
        {
            // strDiscTableNames comes from the form's PreparePrint_ method, or is empty for the
            // notices, which ask for no dictionary tables.
            DataSet ds = Logic.GetCensorProjectPrintDataSet(strPrjNum, strDiscTableNames, out m_Err);
            Assert.True(ds != null, m_Err);
            return ds;
        }

        /// <summary>
        /// Row limits differ by form: four for the survey form, three for municipal design, and for
        /// house design only personnel are limited. At the limit the continuation table stays
        /// hidden; beyond it the first table shows the first rows and the continuation repeats all
        /// of them.
        /// </summary>
        [Fact]
        public void ApplicationFormsFillProjectLoopsTickBoxesAndOverflowTablesPastTheirLimit()
        {
            Login();
            // 工程勘察：子项和人员正好 4 个，都印在第一张表中，续表隐藏
            string strPrj = NewProject("001", 4, 4, "101");
            Printed p = Printed.Run(() => Doc.Print_Econ(Data(strPrj, Doc.PreparePrint_Econ()), "松北大楼", "Print_Econ.htm"))
                .Check("松北大楼_项目报审表_工程勘察（" + Today + "）.doc", "PRJECONTYPENUM_2</td><td>√", "PRJECONTYPENUM_1</td><td>□", "PRJFUNCTIONNUM_3</td><td>√",
                    "ISLIMITED_1</td><td>√", "STRUCTURETYPENAME</td><td>框架结构，剪力墙结构", "PRJDOCTYPENUM_101</td><td>√", "SumDocCount_101</td><td>5", "PRJDOCTYPENUM_102</td><td>□",
                    "<td>2</td><td>图纸</td><td>勘察合同</td><td>3</td>", "<td>张工4</td>");
            // Exactly four of each means every name appears once, so there is no continuation
            // table.
            Assert.Equal("1|1|1", Printed.Count(p.Text, "<td>1号楼</td>") + "|" + Printed.Count(p.Text, "<td>4号楼</td>") + "|" + Printed.Count(p.Text, "<td>张工1</td>"));
            // 5 个时第一张表印前 4 个，续表显示全部 5 个
            strPrj = NewProject("001", 5, 5, "101");
            p = Printed.Run(() => Doc.Print_Econ(Data(strPrj, Doc.PreparePrint_Econ()), "松北大楼", "Print_Econ.htm")).Check("松北大楼_项目报审表_工程勘察（" + Today + "）.doc");
            // With five, 4号楼 appears twice (first table and continuation) while 5号楼 appears only
            // in the continuation; 张工4 and 张工5 behave the same way.
            Assert.Equal("2|1|2|1", Printed.Count(p.Text, "<td>4号楼</td>") + "|" + Printed.Count(p.Text, "<td>5号楼</td>") + "|" + Printed.Count(p.Text, "<td>张工4</td>") + "|" + Printed.Count(p.Text, "<td>张工5</td>"));

            // 市政工程设计：限 3 行，4 个子项显示续表，3 个人员不显示
            strPrj = NewProject("002", 4, 3, "301");
            p = Printed.Run(() => Doc.Print_Design(Data(strPrj, Doc.PreparePrint_Design()), "松北大楼", "Print_Design.htm"))
                .Check("松北大楼_项目报审表_市政工程设计（" + Today + "）.doc", "PRJTRADETYPENUM_5</td><td>√", "CHECKRESULTNUM</td><td>通过", "SumDocCount_301</td><td>5",
                    "PRJDOCTYPENUM_304</td><td></td>", "<td>4</td><td>4号楼</td>", "<td>一类</td><td>&nbsp;</td><td>二级</td>", "<td>3</td><td>张工3</td>");
            // Four sub-projects over a three-row limit put 3号楼 in both tables; three users fit, so
            // 张工3 appears once.
            Assert.Equal("2|1", Printed.Count(p.Text, "<td>3号楼</td>") + "|" + Printed.Count(p.Text, "<td>张工3</td>"));

            // 房屋建筑工程设计：子项不限，5 个人员显示续表
            strPrj = NewProject("003", 2, 5, "201");
            p = Printed.Run(() => Doc.Print_HouseDesign(Data(strPrj, Doc.PreparePrint_HouseDesign()), "松北大楼", "Print_HouseDesign.htm"))
                .Check("松北大楼_项目报审表_房屋建筑工程设计（" + Today + "）.doc", "ALLAREA</td><td>2.3456789</td>", "HASLEESTEP_1</td><td>√", "ISDIVIDEDHEATING_0</td><td>√",
                    "PRJFUNCTIONNUM_9</td><td>□", "SumDocCount_201</td><td>5", "<td>2</td><td>2号楼</td>", "<td>5</td><td>张工5</td>", "<td>1</td><td>合同</td><td>施工图设计文件</td>");
            // Five users exceed the limit, so 张工1 prints in the first table and again in the
            // continuation.
            Assert.Equal(2, Printed.Count(p.Text, "<td>张工1</td>"));

            // 哈尔滨的申请表：材料加序号和份数（不足 5 行补空行），字典表逐项打勾，编号按年递增
            strPrj = NewProject("001", 1, 1, "101");
            // NUMBER 000005 matches this being the fifth project saved since Login reset the
            // database.
            p = Printed.Run(() => Doc.Print_Econ_haerbin(Data(strPrj, Doc.PreparePrint_Econ_haerbin()), "松北大楼", "Print_Econ_haerbin.htm"))
                .Check("松北大楼_行政性审查申请表_工程勘察（" + Today + "）.doc", "NUMBER</td><td>000005", "PRJECONTYPE2</td><td>√", "PRJTYPE3</td><td>□", "PRJFUNCTION3</td><td>√",
                    "subprjinfocount</td><td>10", "<td>1号楼</td>", "<td>1、合同</td><td><u>&nbsp;2&nbsp;</u>份&nbsp;&nbsp;哈建2024-7</td>", "<td>2、图纸</td>");
            // Two documents padded out to five rows leave three blank rows.
            Assert.Equal(3, Printed.Count(p.Text, "<tr><td>&nbsp;</td><td>&nbsp;</td></tr>"));
            // The same survey-type project is printed on the municipal and house Harbin forms,
            // with the dataset rebuilt each time from that form's own dictionary tables.
            Printed.Run(() => Doc.Print_Design_haerbin(Data(strPrj, Doc.PreparePrint_Design_haerbin()), "松北大楼", "Print_Design_haerbin.htm"))
                .Check("松北大楼_行政性审查申请表_市政工程设计（" + Today + "）.doc", "NUMBER</td><td>000005", "PRJTRADETYPENUM5</td><td>√", "PRJPROPERTYNUM2</td><td>√",
                    "CHECKRESULTNAME</td><td>通过", "<td>1号楼</td><td>&nbsp;</td><td>住宅</td><td>一类</td>", "tbCensorPrjDocInfoDetailCount</td><td>9");
            // 总面积（万平方米）按 double 换算为平方米：2.3456789 印作 23456.789（按 float 换算时是 23456.79）
            Printed.Run(() => Doc.Print_HouseDesign_haerbin(Data(strPrj, Doc.PreparePrint_HouseDesign_haerbin()), "松北大楼", "Print_HouseDesign_haerbin.htm"))
                .Check("松北大楼_行政性审查申请表_房屋建筑设计（" + Today + "）.doc", "ALLAREA</td><td>23456.789</td>", "ISSUPERHIGHBUILDING1</td><td>√", "PRJFUNCTIONNUM3</td><td>√",
                    "<td>1号楼</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>剪力墙结构</td><td>&nbsp;</td><td>住宅</td><td>一类</td>");

            // 项目没有省份时三种报审表照样打印，材料类型不按省份筛选
            Action<DataSet, string, string>[] prints = { Doc.Print_Econ, Doc.Print_Design, Doc.Print_HouseDesign };
            // strTables, strForms and prints are parallel arrays indexed by i; each strForms entry
            // holds the template suffix, the form's Chinese name and the document type code.
            string[] strTables = { Doc.PreparePrint_Econ(), Doc.PreparePrint_Design(), Doc.PreparePrint_HouseDesign() };
            string[] strForms = { "Econ|工程勘察|101", "Design|市政工程设计|301", "HouseDesign|房屋建筑工程设计|201" };
            for (int i = 0; i < 3; i++)
            {
                string[] form = strForms[i].Split('|');
                // "00" + (i + 1) yields censor types 001 to 003 in the same order as the forms.
                DataSet ds = Data(NewProject("00" + (i + 1), 1, 1, form[2]), strTables[i]);
                // The province is cleared only in the fetched dataset after saving, so the printer
                // meets a null ProvinceNum while the stored project keeps 23.
                ds.Tables["tbCensorPrjInfo"].Rows[0]["ProvinceNum"] = DBNull.Value;
                Printed.Run(() => prints[i](ds, "松北大楼", "Print_" + form[0] + ".htm"))
                    .Check("松北大楼_项目报审表_" + form[1] + "（" + Today + "）.doc", "PRJDOCTYPENUM_" + form[2] + "</td><td>√", "SumDocCount_" + form[2] + "</td><td>5");
            }
        }

        /// <summary>受理通知单和补图通知单：受理部门是项目的主管部门</summary>
        [Fact]
        public void AcceptanceNoticesNameTheManagingDepartment()
        {
            Login();
            string strPrj = NewProject("003", 1, 1, "201");
            Assert.True(Logic.SaveCensorProjectManageDepartInfo(strPrj, "230100001", "哈尔滨市住房和城乡建设局", out m_Err), m_Err);
            // The acceptance notice's file name uses yyyy-MM-dd, unlike the yyyyMMdd of the forms.
            string strFile = "松北大楼_受理通知单（" + DateTime.Now.ToString("yyyy-MM-dd") + "）.doc";
            // No dictionary tables are requested, yet the managing department saved above must
            // still appear in the notice.
            Printed.Run(() => Doc.Print_Accept(Data(strPrj, ""), "松北大楼", "Print_Accept.htm")).Check(strFile, "哈尔滨市住房和城乡建设局", "房屋建筑工程设计");
            DataSet ds = Data(strPrj, "");
            // The opinion is set only in memory and must appear on the supplementary-drawings
            // notice, which is checked under the same file name as the acceptance notice.
            ds.Tables["tbCensorPrjInfo"].Rows[0]["AcceptOpinion"] = "补交节能计算书";
            Printed.Run(() => Doc.Print_NoAccept(ds, "松北大楼", "Print_NoAccept.htm")).Check(strFile, "哈尔滨市住房和城乡建设局", "补交节能计算书");
        }

        /// <summary>打印库的示例程序：新库中没有工程勘察项目时录入示例项目，写出它的报审表</summary>
        [Fact]
        public void ExampleEntersSampleProjectAndWritesItsApplicationForm()
        {
            // Runs without Login; a reset database holds no survey project, so the example enters
            // its sample project before printing.
            Database.Reset();
            Printed.Run(PrintExample.Program.Main).Check("松北区商业广场_项目报审表_工程勘察（" + Today + "）.doc", "黑龙江省工程勘察院", "<td>1号商业楼</td>", "岩土工程勘察报告");
        }

        /// <summary>
        /// Saves a preliminary-design record and prints it, then checks that an emptied record
        /// table is refused with a message.
        /// </summary>
        [Fact]
        public void FirstCensorFormFillsSavedRecordAndRefusesEmptyData()
        {
            Login();
            DataSet ds = Logic.ReadFirstCensorInfo("", out m_Err);
            // Row_GUID starts empty and is read back from the row after saving, so the save must
            // assign it. TZLYNum 001 and XMXZNum 002 are expected to print as 政府投资 and 扩建, and
            // GCAwardDate, never set, prints empty.
            DataRow dr = Add(ds.Tables["tbFirstCensor"], "Row_GUID", "", "PrjCode", "CS-2024-001", "PrjName", "哈尔滨市第三医院", "TZLYNum", "001", "XMLBNum", "001",
                "XMXZNum", "002", "SHZTNum", 0, "YDAwardDate", new DateTime(2024, 3, 1), "DesignCorpName", "哈尔滨建筑设计院", "AllPersonInfo", "王工、李工");
            Assert.True(Logic.SaveFirstCensorInfo(dr, null, out m_Err), m_Err);
            ds = Logic.GetFirstCensorPrintDataSet(dr["Row_GUID"].ToString(), out m_Err);
            Printed.Run(() => Doc.Print_FirstCensor(ds, "哈尔滨市第三医院", "Print_FirstCensor.htm")).Check("哈尔滨市第三医院_初步设计文件审查申报单（" + Today + "）.doc",
                "PrjCode</td><td>CS-2024-001", "TZLYName</td><td>政府投资", "XMXZName</td><td>扩建", "DesignCorpName</td><td>哈尔滨建筑设计院", "AllPersonInfo</td><td>王工、李工",
                "GCAwardDate</td><td></td>");

            // Clearing the rows of the dataset that was already printed models the record going
            // missing between reading and printing.
            ds.Tables["tbFirstCensor"].Rows.Clear();
            Printed.Refused(() => Doc.Print_FirstCensor(ds, "哈尔滨市第三医院", "Print_FirstCensor.htm"), "初步设计基本信息意外丢失！");
        }
    }
}
