/*
 * Tests for the notice and form printers of CensorProjectPrintDocument. Each test builds a DataSet
 * with Printed.Table and calls one print method through the PrintMethod delegate. It then passes
 * either the expected output file name and text fragments to Check, or the expected message to
 * Refused. Every call goes through the one static Doc instance. Expected file names embed the date
 * read when the class loads, in the two formats held in D8 and D10, so a run that crosses midnight
 * would expect the earlier date.
 */
using System;
using System.Data;
using CenSorPrintDocument;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 打印库的节能表、程序性审查意见书和通知书、哈尔滨的受理通知书：用调用方给出的数据集和同名模板写出文档
    /// </summary>
    [Collection("ELLALIX")]
    public class PrintNoticeTests
    {
        /// <summary>
        /// Matches the signature the print methods share. A method group can then be passed
        /// directly, and its Method.Name reused to build the default template name.
        /// </summary>
        private delegate void PrintMethod(DataSet ds, string strPrjName, string strTemplateName);
        private static readonly CensorProjectPrintDocument Doc = new CensorProjectPrintDocument();
        /// <summary>
        /// D8 is the compact date used by most file names. D10 is the dashed form used by the
        /// program-review opinion and its receipt.
        /// </summary>
        private static readonly string D8 = DateTime.Now.ToString("yyyyMMdd"), D10 = DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>运行打印方法，模板默认为与方法同名的 .htm</summary>
        private static Printed Run(PrintMethod print, DataSet ds, string strTemplate = null)
        {
            // A null template falls back to the method name plus .htm, so Doc.Print_ProgramCensor
            // reads Print_ProgramCensor.htm. The project name is fixed, so every expected file
            // name starts with it.
            return Printed.Run(() => print(ds, "松北大楼", strTemplate ?? print.Method.Name + ".htm"));
        }

        /// <summary>只给出提示，不写文件</summary>
        private static void Refused(PrintMethod print, DataSet ds, string strMessage, string strTemplate = null)
        {
            // Uses the same template fallback and fixed project name as Run, so the refusal is
            // reached with the same template a successful print would use.
            Printed.Refused(() => print(ds, "松北大楼", strTemplate ?? print.Method.Name + ".htm"), strMessage);
        }

        /// <summary>一行项目信息 tbCensorPrjInfo：审查类别、程序性审查结果和审查编号按参数</summary>
        private static DataSet Prj(string strType, string strResult, string strPrjCode)
        {
            DataSet ds = new DataSet();
            // The object array follows this column order: strType lands in CensorTypeNum,
            // strPrjCode in PrjCode and strResult in ProgramCenSorResultNum.
            Printed.Table(ds, "tbCensorPrjInfo", "CensorTypeNum,PrjName,BuildCorpName,EconCorpName,DesignCorpName,PrjCode,CenSorShipName,ProgramCenSorResultNum",
                new object[] { strType, "松北大楼", "松北建设", "龙江勘察", "北方设计", strPrjCode, "哈审图", strResult });
            return ds;
        }

        /// <summary>程序性审查意见书的数据：项目信息、审查意见（一行）和一份文件</summary>
        private static DataSet ProgramData(string strType)
        {
            // Result 102 is the value the receipt accepts and the two Harbin notices treat
            // differently (see RefusalsWriteNoFile).
            DataSet ds = Prj(strType, "102", "HB-7");
            // CensorUserName1 is empty while ExamUserName1 is set. The expected output holds the
            // CensorUserName value and the ExamUserName1 value. CENSORRESULTNUM is 101 and
            // EXAMRESULTNUM is 102, so the two check-box groups can be told apart.
            Printed.Table(ds, "tbPrjDocCensorInfo", "ExamDate,CensorDate,CensorUserName1,CensorUserName,ExamUserName1,ExamUserName,CensorIdea,ExamIdea,CENSORRESULTNUM,EXAMRESULTNUM",
                new object[] { new DateTime(2024, 5, 6), new DateTime(2024, 5, 3), "", "张审", "李核", "王核", "资料齐全", "同意", "101", "102" });
            // A single detail row; the expected table numbers it 1 and follows it with blank
            // padding rows of four &nbsp; cells.
            Printed.Table(ds, "tbPrjDocCensorInfoDetail", "DOCNAME,PRJDOCTYPENAME,DocCensorResultName", new object[] { "施工图", "图纸", "合格" });
            return ds;
        }

        /// <summary>节能报审表（没有项目行时字段到 62）和节能审查表（nMax=138，100 起为勾选框组）</summary>
        [Fact]
        public void EnergyForms()
        {
            DataSet ds = new DataSet();
            // The project table is declared with only an nMax column and no rows, so the house
            // form runs without an nMax value.
            Printed.Table(ds, "tbCensorPrjInfo", "nMax");
            // Each row maps a field name to a value. On check-box fields the value picks the
            // ticked option: field60 = 1 ticks field60_1, while field61 = 0 ticks field61_2.
            // field62 has no row and shows an empty box.
            Printed.Table(ds, "tbJieNengCensor", "FieldName,FieldValue", new object[] { "field5", "外墙保温" }, new object[] { "field60", "1" },
                new object[] { "field61", "0" }, new object[] { "field99", "屋面" }, new object[] { "field100", "3" }, new object[] { "field113", "6" },
                new object[] { "field116", "5" }, new object[] { "field120", "0" }, new object[] { "field133", "2" });
            Run(Doc.Print_JieNengCenSor_House, ds).Check("松北大楼_节能报审表（" + D8 + "）.doc",
                "<td>field5</td><td>外墙保温</td>", "<td>field60_1</td><td>√", "<td>field61_2</td><td>√", "<td>field62_1</td><td>□");
            // Adds the nMax row of 138 for the public form, reusing the same field table.
            ds.Tables["tbCensorPrjInfo"].Rows.Add("138");
            // field120 = 0 ticks option 2, as field61 did above. field138 has no row, so its
            // option 3 shows an empty box.
            Run(Doc.Print_JieNengCenSor_Public, ds).Check("松北大楼_节能审查表（" + D8 + "）.doc", "<td>field99</td><td>屋面</td>",
                "<td>field100_3</td><td>√", "<td>field113_6</td><td>√", "<td>field116_5</td><td>√", "<td>field120_2</td><td>√",
                "<td>field133_2</td><td>√", "<td>field138_3</td><td>□");
        }

        /// <summary>程序性审查意见书（房屋建筑，含设计单位）、回执、技术性审查通知书和一次性审查告知书</summary>
        [Fact]
        public void ProceduralNotices()
        {
            // Type 003 gives the building-design title and keeps the design company. The Month
            // cell takes the exam date's month with a leading zero. Result 101 ticks
            // CENSORRESULTNUM_101, while EXAMRESULTNUM, being 102, leaves its 101 box empty.
            Run(Doc.Print_ProgramCensor, ProgramData("003")).Check("松北大楼_程序性审查意见书（房屋建筑工程设计）(" + D10 + ").doc",
                "房屋建筑工程设计", "北方设计", "<td>张审</td>", "<td>李核</td>", "<td>2024-05-06</td>", "<td>Month</td><td>05</td>",
                "<td>CENSORRESULTNUM_101</td><td>√", "<td>EXAMRESULTNUM_101</td><td>□", "<td>1</td><td>施工图</td><td>图纸</td><td>合格</td>",
                "<tr><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td></tr>");
            // Result 102 lets the receipt print, addressed to the building company with the review
            // code.
            Run(Doc.Print_ProgramCensorNotify, Prj("003", "102", "HB-7")).Check("松北大楼_程序性审查回执（" + D10 + "）.doc", "松北建设：", "HB-7");
            // The Harbin technical notice needs result 101; with 102 it refuses.
            Run(Doc.Print_TechnologyCensor_Notify_haerbin, Prj("003", "101", "HB-7")).Check("松北大楼_技术性审查通知书（" + D8 + "）.doc", "松北建设", "HB-7", "哈审图");
            // The one-time notice needs a result other than 101. Its yyyy cell shows the current
            // year, not a year from the data.
            Run(Doc.Print_ExecutiveCenSor_Notify_haerbin, Prj("003", "102", "HB-7")).Check("松北大楼_一次性审查告知书（" + D8 + "）.doc", "松北建设",
                "<td>yyyy</td><td>" + DateTime.Now.Year + "</td>");
        }

        /// <summary>工程勘察的意见书隐去设计单位一块</summary>
        [Fact]
        public void ProgramCensorForSurveyHidesDesignCorp()
        {
            // Type 001 switches the title to the survey form. Check returns the Printed result,
            // whose Text is then searched for what must be absent.
            Printed p = Run(Doc.Print_ProgramCensor, ProgramData("001")).Check("松北大楼_程序性审查意见书（工程勘察）(" + D10 + ").doc", "工程勘察", "龙江勘察");
            // Both the marker text and the design company's value must be gone, so the whole block
            // is removed rather than left unfilled.
            Assert.DoesNotContain("DesignCorpname", p.Text);
            Assert.DoesNotContain("北方设计", p.Text);
        }

        /// <summary>不能打印时只提示、不写文件："101" 在回执中是未通过，在哈尔滨的两种通知书中是通过；缺审查编号；未开始程序性审查</summary>
        [Fact]
        public void RefusalsWriteNoFile()
        {
            Refused(Doc.Print_ProgramCensorNotify, Prj("003", "101", "HB-7"), "程序性审查未通过，不能打印！");
            Refused(Doc.Print_TechnologyCensor_Notify_haerbin, Prj("003", "102", "HB-7"), "为“未通过”，不能打印技术性审查通知书！");
            Refused(Doc.Print_TechnologyCensor_Notify_haerbin, Prj("003", "101", ""), "还未生成审查编号");
            Refused(Doc.Print_ExecutiveCenSor_Notify_haerbin, Prj("003", "101", "HB-7"), "为“通过”，不能打印一次性审查告知书！");
            DataSet ds = Prj("003", "102", "HB-7");
            // A tbPrjDocCensorInfo table with columns but no rows is what the printer reports as
            // review not yet started.
            Printed.Table(ds, "tbPrjDocCensorInfo", "ExamDate");
            Refused(Doc.Print_ProgramCensor, ds, "还未开始程序性审查！");
        }

        /// <summary>模板不存在时提示，不写文件</summary>
        [Fact]
        public void MissingTemplate()
        {
            // The fourth argument overrides the default template name, and the refusal message
            // names the missing file.
            Refused(Doc.Print_ExecutiveCenSor_Notify_haerbin, Prj("003", "102", "HB-7"), "模版文件：NoSuch.htm 不存在！", "NoSuch.htm");
        }

        /// <summary>哈尔滨建设行政许可受理通知书</summary>
        [Fact]
        public void HaerbinAcceptanceNotice()
        {
            DataSet ds = new DataSet();
            // ReceiveCrePrjDate supplies the year and the two-digit month cells in the expected
            // output.
            Printed.Table(ds, "tbCensorPrjInfo", "PrjName,BuildCorpName,ReceiveCrePrjDate", new object[] { "松北大楼", "松北建设", new DateTime(2024, 3, 5) });
            // In the expected output, options 4 and 15 are ticked. The first row's number and its
            // count of 2 sit against option 4, and option 1, which matches no row, shows an empty
            // box.
            Printed.Table(ds, "tbCensorPrjDocInfoDetail", "DocName,WENNO,DocCount",
                new object[] { "建设工程规划许可证", "哈规-12", 2 }, new object[] { "其他资料", "", 1 });
            Run(Doc.Template_AcceptanceNotify_haerbin, ds).Check("松北大楼_建设行政许可受理通知书（" + D8 + "）.doc", "松北建设",
                "<td>year</td><td>2024</td>", "<td>MM</td><td>03</td>", "<td>n4</td><td>√</td>", "<td>wenno4</td><td>哈规-12</td>",
                "<td>4</td><td>2</td>", "<td>n15</td><td>√</td>", "<td>n1</td><td>□</td>");
        }
    }
}
