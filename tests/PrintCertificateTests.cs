/*
 * Tests the certificate, filing, review-report and Harbin administrative-opinion printers with
 * DataSets built in memory, so no database or login is involved. Censor assembles the shared
 * project, conclusion and specialty tables, and Backup and Idea extend it with personnel tables.
 * Each test passes a fresh set to a Print_ method through Printed.Run and checks the document name
 * and fragments, or uses Printed.Refused to check the refusal message. Censor type, state and
 * cleared conclusion rows produce the refusal cases.
 */
using System;
using System.Data;
using CenSorPrintDocument;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 打印库的合格书、备案书、审查报告书和哈尔滨行政性审查意见表：按调用方给的数据集填写各自的模板
    /// </summary>
    [Collection("ELLALIX")]
    public class PrintCertificateTests
    {
        /// <summary>
        /// Fixed when the class is initialised and used in every expected file name.
        /// </summary>
        private static readonly string Today = DateTime.Now.ToString("yyyyMMdd");

        /// <summary>审查数据：项目表（各方法所读列的并集，审查类型和状态由参数给出）、审查结论、各专业及其审查人</summary>
        private static DataSet Censor(string strType, string strState)
        {
            DataSet ds = new DataSet();
            // Date columns hold real DateTime values, so the printers can take month and day from
            // them: for example BMM 05 comes from the May DepCensorDate, and the Harbin MM1 03
            // comes from the March ReceiveCrePrjDate.
            DataTable dt = Printed.Table(ds, "tbCensorPrjInfo", "DepCensorDate,ReceiveCrePrjDate,CensorEDate,CensorTypeNum,CensorStateNum",
                new object[] { new DateTime(2024, 5, 6), new DateTime(2024, 3, 1), new DateTime(2024, 4, 2), strType, strState });
            // Each name=value pair becomes a string column set on the single row, so values such
            // as AllArea=3.5 and DepCensorResult=1 arrive as text. No value may contain a comma or
            // an equals sign, or the splits would misalign.
            foreach (string s in ("PrjName=松北大楼,Address=松北区世纪大道1号,BuildCorpName=松北城投,CoprCMan=王建,OfficePhone=0451-1234,"
                + "BargainNum=HT-01,AllArea=3.5,AllInvest=1200,BuildHeight=54,FloorCount=18,BottomFloorCount=2,BaseTypeName=筏板基础,"
                + "StructureTypeName=框架剪力墙,EconCorpName=龙江勘察院,EconCorpTitleLevel=甲级勘察,EconCorpCertCode=K-100,"
                + "DesignCorpName=冰城设计院,DesignCorpTitleLevel=甲级设计,DesignCorpCertCode=S-200,PrjPropertyName=新建,"
                + "PrjFunctionName=办公,PrjTypeName=公共建筑,CenSorShipName=松北审图中心,MisManageMan=赵法人,CensorShipOrgTypeName=一类机构,"
                + "CensorShipTitleLevelName=一级,CensorCertNum=SC-300,CensorRange=建筑结构,CensorTypeName=房屋建筑工程设计,"
                + "PrjLevelName=一级项目,PrjCode=P2024-01,PrjFullCode=230100-P01,CityPrjSize=大型,ManageDepartName=市建委,"
                + "DepartName=备案科,DepCensorTransactMan=钱经办,DepCensorCheckMan=孙审核,DepCensorResult=1,PrjDefenceLevelName=六级,"
                + "PrjPropertyNum=2,IsSuperHighBuilding=1,IsLimited=0,Number=HRB-0007").Split(','))
            {
                string[] kv = s.Split('=');
                dt.Columns.Add(kv[0]);
                dt.Rows[0][kv[0]] = kv[1];
            }
            // tbCensorInfo holds the conclusion, and clearing its rows is how later tests simulate
            // a missing review report; its CensorEDate of 7 June gives CDD 07 on the certificate.
            Printed.Table(ds, "tbCensorInfo", "CensorResultNum,CensorEDate", new object[] { "001", new DateTime(2024, 6, 7) });
            Printed.Table(ds, "tbCensorInfo1", "CensorResultNum", new object[] { "001" });
            // There are only two specialties, so a third slot prints as a placeholder: specname_3
            // as _______ and ExamUserName_3 as a space.
            Printed.Table(ds, "tbspeccensorinfo", "SpecName,SUserName,ExamUserName",
                new object[] { "建筑", "周审查", "吴审定" }, new object[] { "结构", "郑审查", "冯审定" });
            // Exam dates of 10 and 11 April give MM_1 04 and DD_2 11 on the review report;
            // ExamUserName supplies the Harbin report's UserName1, and its third slot prints
            // &nbsp;.
            Printed.Table(ds, "tbspeccensorinfo2", "SpecName,ExamDate,ExamResultNum,ExamUserName",
                new object[] { "建筑", new DateTime(2024, 4, 10), "001", "李审" }, new object[] { "结构", new DateTime(2024, 4, 11), "002", "陈审" });
            return ds;
        }

        /// <summary>合格书和备案书的数据：再加上勘察、设计单位人员名录</summary>
        private static DataSet Backup(string strType)
        {
            // State 006 is one of the two ended states the report printers accept; the certificate
            // tests keep it fixed and vary only the censor type.
            DataSet ds = Censor(strType, "006");
            // Survey personnel use K-prefixed column names, in a table separate from the design
            // personnel; the filing lists both, followed by blank padding rows.
            Printed.Table(ds, "tbPrjDesignEconUserInfo1", "KUserName,KIDCard,KSpecialityName,KREGENGINEERTYPENAME,KRegSealNum",
                new object[] { "勘一", "230101", "岩土", "注册土木工程师", "K001" });
            Printed.Table(ds, "tbPrjDesignEconUserInfo2", "UserName,IDCard,SpecialityName,REGENGINEERTYPENAME,RegSealNum",
                new object[] { "设一", "230102", "结构", "一级注册结构工程师", "S001" });
            return ds;
        }

        /// <summary>行政性审查意见表的数据：项目表、各文件的审查结果、综合意见和 n 名设计人员</summary>
        private static DataSet Idea(int n)
        {
            // Always uses the house design type and an ended state; the same shape of set feeds
            // all three Harbin opinion printers.
            DataSet ds = Censor("003", "006");
            Printed.Table(ds, "tbPrjXingZhengDocCensorInfoDetail", "DocName,DocCensorResultNum",
                new object[] { "勘察设计招投标文件", "001" }, new object[] { "项目立项批复文件", "002" }, new object[] { "初步设计批复文件", "001" });
            Printed.Table(ds, "tbPrjXingZhengDocCensorInfo", "ExamResultNum", new object[] { "101" });
            // Created with no rows and upper-case column names, unlike the Backup personnel
            // tables.
            DataTable dt = Printed.Table(ds, "tbPrjDesignEconUserInfo", "USERNAME,IDCARD,SPECIALITYNAME,REGENGINEERTYPENAME,REGSEALNUM");
            // Person i gets seal number R + i. A printed row of R1 followed by 设计3 therefore shows
            // the list folded into two columns: with three people, the left column holds 1–2 and
            // the right holds 3, leaving R2's right half blank.
            for (int i = 1; i <= n; i++)
                dt.Rows.Add("设计" + i, "2301" + i, "专业" + i, "注册" + i, "R" + i);
            return ds;
        }

        /// <summary>
        /// Matches the print methods' signature, so the loops below can treat several printers
        /// alike.
        /// </summary>
        private delegate void Print(DataSet ds, string strPrjName, string strTemplateName);
        private static readonly CensorProjectPrintDocument Doc = new CensorProjectPrintDocument();

        /// <summary>合格书、备案书和浙江合格书：项目信息、审查日期、专业、人员名录和勾选框都填进文档</summary>
        [Fact]
        public void CertificateAndFiling()
        {
            // The grade certificate and the Zhejiang variant are written under this same file
            // name.
            string strGrade = "松北大楼_技术性审查_审查合格书（" + Today + "）.doc";
            // specname_2 comes from the second tbspeccensorinfo row, and 备案科 comes from
            // DepartName.
            Printed.Run(() => Doc.Print_CensorGrade(Backup("003"), "松北大楼", "Print_CensorGrade.htm"))
                .Check(strGrade, "松北区世纪大道1号", "PrjLevel</td><td>一级项目", "BMM</td><td>05", "CDD</td><td>07", "specname_2</td><td>结构", "备案科");
            Printed.Run(() => Doc.Print_CensorBackup(Backup("003"), "松北大楼", "Print_CensorBackup.htm"))
                .Check("松北大楼_技术性审查_审查备案书（" + Today + "）.doc", "LegalMan</td><td>赵法人", "PrjEconLevelName</td><td></td>",
                    "PRJLEVELNAME</td><td>一级项目", "DEPCENSORRESULT_1</td><td>√", "OneCENSORRESULT_1</td><td>√",
                    "<td>勘一</td><td>230101</td><td>岩土</td><td>注册土木工程师</td><td>K001</td>", "<td>S001</td>", "<tr><td>&nbsp;</td><td>&nbsp;</td>",
                    "SUserName_2</td><td>郑审查", "ExamUserName_3</td><td> </td>");
            Printed.Run(() => Doc.Print_CensorGrade_ZJ(Backup("003"), "松北大楼", "Print_CensorGrade_ZJ.htm"))
                .Check(strGrade, "地上：18<br>地下：2", "1200万元", "54米", "3.5万平米", "K-100", "S-200");
        }

        /// <summary>勘察类型不能打印合格书（备案书照打，级别改填勘察项目级别）；没有审查报告时三者都拒绝打印</summary>
        [Fact]
        public void SurveyTypeAndMissingReport()
        {
            // Backup("001") is the survey type: the certificate is refused, while the filing puts
            // the level in PrjEconLevelName and leaves PRJLEVELNAME empty, the reverse of the 003
            // case above.
            Printed.Refused(() => Doc.Print_CensorGrade(Backup("001"), "松北大楼", "Print_CensorGrade.htm"), "工程勘察类型不能打印审查合格书");
            Printed.Run(() => Doc.Print_CensorBackup(Backup("001"), "松北大楼", "Print_CensorBackup.htm"))
                .Check("松北大楼_技术性审查_审查备案书（" + Today + "）.doc", "PrjEconLevelName</td><td>一级项目", "PRJLEVELNAME</td><td></td>");
            foreach (Print print in new Print[] { Doc.Print_CensorGrade, Doc.Print_CensorBackup, Doc.Print_CensorGrade_ZJ })
            {
                DataSet ds = Backup("003");
                ds.Tables["tbCensorInfo"].Rows.Clear();
                // All three printers, the filing included, use the certificate's refusal message.
                Printed.Refused(() => print(ds, "松北大楼", "Print_CensorGrade.htm"), "尚未生成审查报告，无法打印审查合格书！");
            }
        }

        /// <summary>审查报告书和哈尔滨审查报告书：各专业的审查日期和结论、审查人、面积和勾选框</summary>
        [Fact]
        public void ReviewReports()
        {
            string strName = "松北大楼_技术性审查_审查报告书（" + Today + "）.doc";
            // State 006 passes the report check; the Harbin report below is given 008, the other
            // accepted state.
            Printed.Run(() => Doc.Print_CensorReport(Censor("003", "006"), "松北大楼", "Print_CensorReport.htm"))
                .Check(strName, "HT-01", "PRJPROPERTYNUM_2</td><td>√", "ISLIMITED_0</td><td>√", "MM_1</td><td>04", "DD_2</td><td>11",
                    "CensorResultNum_11</td><td>√", "CensorResultNum_02</td><td>√", "specname_3</td><td>_______", "CResultNum_1</td><td>√", "CYYYY</td><td>2024");
            Printed.Run(() => Doc.Print_CensorReport_haerbin(Censor("003", "008"), "松北大楼", "Print_CensorReport_haerbin.htm"))
                .Check(strName, "HRB-0007", "MM1</td><td>03", "dd2</td><td>02", "1200万元", "3.5万平米", "F1</td><td>18", "is1</td><td>√",
                    "result1</td><td>√", "spacname2</td><td>结构", "UserName1</td><td>李审", "UserName3</td><td>&nbsp;", "Result1</td><td>√");
        }

        /// <summary>审查状态不是 006、008 或技术性审查还没有结论时，两种报告书都拒绝打印</summary>
        [Fact]
        public void ReportsRefusedBeforeReviewEnds()
        {
            foreach (Print print in new Print[] { Doc.Print_CensorReport, Doc.Print_CensorReport_haerbin })
            {
                // State 005 is refused even though conclusion rows exist; with state 006 but an
                // empty tbCensorInfo, a different message is expected.
                Printed.Refused(() => print(Censor("003", "005"), "松北大楼", "Print_CensorReport.htm"), "尚未生成审查报告，无法打印审查报告书！");
                DataSet ds = Censor("003", "006");
                ds.Tables["tbCensorInfo"].Rows.Clear();
                Printed.Refused(() => print(ds, "松北大楼", "Print_CensorReport.htm"), "技术性审查还未结束！");
            }
        }

        /// <summary>哈尔滨行政性审查意见表：各文件的合格/不合格框、综合意见；市政和房屋设计把人员名录折成两栏</summary>
        [Fact]
        public void AdministrativeOpinions()
        {
            // Each document's DocCensorResultNum ticks its box in the form's numbered layout, and
            // the single ExamResultNum row ticks censorresult1.
            Printed.Run(() => Doc.Print_Econ_CenSorIdea_haerbin(Idea(3), "松北大楼", "Print_Econ_CenSorIdea_haerbin.htm"))
                .Check("松北大楼_行政性审查意见表_工程勘察（" + Today + "）.doc", "甲级勘察", "<td>1</td><td>√", "<td>2-1</td><td>√",
                    "<td>3</td><td>□", "censorresult1</td><td>√");
            // With only two folded rows, count takes the form's own fixed value: 9 here and 10 on
            // the house form.
            Printed.Run(() => Doc.Print_Design_CenSorIdea_haerbin(Idea(3), "松北大楼", "Print_Design_CenSorIdea_haerbin.htm"))
                .Check("松北大楼_行政性审查意见表_市政工程设计（" + Today + "）.doc", "<td>3</td><td>√", "<td>4-1</td><td>√", "<td>7</td><td>□",
                    "count</td><td>9", "<td>R1</td><td>设计3</td><td>专业3</td><td>注册3</td><td>R3</td>", "<td>R2</td><td>&nbsp;</td>", "<tr><td>&nbsp;</td>");
            Printed.Run(() => Doc.Print_HouseDesign_CenSorIdea_haerbin(Idea(3), "松北大楼", "Print_HouseDesign_CenSorIdea_haerbin.htm"))
                .Check("松北大楼_行政性审查意见表_房屋建筑设计（" + Today + "）.doc", "<td>1-1</td><td>√", "<td>3</td><td>√", "<td>10</td><td>□",
                    "count</td><td>10", "<td>R1</td><td>设计3</td>", "<td>R2</td><td>&nbsp;</td>");
        }

        /// <summary>人员折成两栏后超过补足行数时，%count% 取行数加一，所有行都打印</summary>
        [Fact]
        public void LongEngineerListRaisesCount()
        {
            // Twenty people fold into ten rows, pairing 设计10 (R10) with 设计20; ten rows exceed the
            // padding, so count becomes 10 + 1 = 11 on both forms.
            Printed.Run(() => Doc.Print_Design_CenSorIdea_haerbin(Idea(20), "松北大楼", "Print_Design_CenSorIdea_haerbin.htm"))
                .Check("松北大楼_行政性审查意见表_市政工程设计（" + Today + "）.doc", "count</td><td>11", "<td>R10</td><td>设计20</td>");
            Printed.Run(() => Doc.Print_HouseDesign_CenSorIdea_haerbin(Idea(20), "松北大楼", "Print_HouseDesign_CenSorIdea_haerbin.htm"))
                .Check("松北大楼_行政性审查意见表_房屋建筑设计（" + Today + "）.doc", "count</td><td>11", "<td>R10</td><td>设计20</td>");
        }
    }
}
