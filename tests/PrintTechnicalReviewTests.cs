/*
 * Tests for the technical-review printers: opinion letters paged per specialty, the summary sheet
 * and the bad-behaviour record. Opinion, JieNeng and Bad each build the DataSet one printer family
 * reads. The tests check fragments in the result and use Printed.Count on repeated fragments to
 * prove paging and row padding. Refusal cases remove rows from one data set step by step, so the
 * message reached depends on which earlier rows are still present.
 */
using System;
using System.Data;
using CenSorPrintDocument;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 打印库的技术性审查文书：审查意见书（按专业分页）、审查汇总表、不良行为记录单
    /// </summary>
    [Collection("ELLALIX")]
    public class PrintTechnicalReviewTests
    {
        /// <summary>
        /// Today matches the date in the expected file names. Day is the fixed review date whose
        /// year and day appear in the output cells.
        /// </summary>
        private static readonly string Today = DateTime.Now.ToString("yyyyMMdd");
        private static readonly DateTime Day = new DateTime(2024, 5, 6);

        /// <summary>审查意见书的数据：两个专业，结构专业两条意见、给排水专业没有意见</summary>
        private static DataSet Opinion()
        {
            DataSet ds = new DataSet();
            Printed.Table(ds, "tbCensorPrjInfo", "PrjName,BuildCorpname,EconCorpname,DesignCorpName,Prjcode,CenSorShipName", new object[] { "松北大楼", "松北建设", "龙江勘察", "北方设计", "SB-001", "哈审图" });
            // IsCensorReport 0 lets printing go ahead; setting it to 1 gives the choose-stage
            // refusal. Result 002 ticks BCRNum_2 and leaves BCRNum_1 empty.
            Printed.Table(ds, "tbCensorInfo", "IsCensorReport,CensorName,CensorEDate,CensorResultNum", new object[] { "0", "施工图审查", Day, "002" });
            // The structural row has its own result 003 (ticking CensorResultNum_3) and a date.
            // The water row has null result and date. SpecCensorInfoNum links each opinion in
            // tbCensorIdea to its specialty.
            Printed.Table(ds, "tbSpecCensorInfo", "Specname,CensorIdea,ExamUserName2,UserName2,censorResultNum,CensorDate,SpecCensorInfoNum",
                new object[] { "结构", "补强梁", "王审", "李查", "003", Day, 1 },
                new object[] { "给排水", "合格", "赵审", "钱查", null, null, 2 });
            // Both opinions carry SpecCensorInfoNum 1, so the water page has none. The second
            // opinion's empty rule detail is printed as &nbsp;.
            Printed.Table(ds, "tbCensorIdea", "SpecCensorInfoNum,PlotNo,RuleBreakDesc,RegionRuleDetail,RuleBreakTypeName,CensorResultName,RuleBreakTypeNum",
                new object[] { 1, "结施-3", "梁配筋不足", "GB50010 9.2.1", "强条", "需修改", "002" },
                new object[] { 1, "结施-5", "板厚不足", "", "一般", "需修改", "099" });
            return ds;
        }

        /// <summary>节能审查意见书的数据：同一审查、专业、审查人的意见合为一页</summary>
        private static DataSet JieNeng()
        {
            DataSet ds = new DataSet();
            Printed.Table(ds, "tbCensorPrjInfo", "JieNeng,PrjName,PrjCode,Address,BuildCorpname,EconCorpname,DesignCorpName,COPRCMAN,OFFICEPHONE,EconCorpTitleLevel,EconCorpCertCode,DesignCorpTitleLevel,DesignCorpCertCode,CenSorShipName",
                new object[] { "节能", "松北大楼", "SB-001", "松北区", "松北建设", "龙江勘察", "北方设计", "张总", "0451-1", "甲级", "K-1", "乙级", "D-1", "哈审图" });
            // The first two rows share review, specialty and reviewer, so they form one page. The
            // third row differs in specialty and reviewer and has a null date, so it forms a
            // second page. PageCount is therefore 2 on both pages.
            Printed.Table(ds, "tbCensorInfo", "CensorName,SpecName,UserName,CensorDate,PlotNo,RuleBreakDesc,RegionRuleDetail,RuleBreakTypeName,CensorResultName",
                new object[] { "节能审查", "建筑", "张三", Day, "建施-1", "外墙保温不足", "GB50189", "强条", "需修改" },
                new object[] { "节能审查", "建筑", "张三", Day, "建施-2", "窗墙比超限", "", "一般", "需修改" },
                new object[] { "节能审查", "暖通", "李四", null, "暖施-1", "热计量缺失", "", "一般", "需修改" });
            return ds;
        }

        /// <summary>汇总表和不良行为记录单的数据：给出的不良行为记录（责任单位类别、类别编号、名称、说明）</summary>
        private static DataSet Bad(params object[][] badRows)
        {
            DataSet ds = new DataSet();
            Printed.Table(ds, "tbCensorPrjInfo", "PrjName,CensorShipName,PrjCode,EconCorpName,BuildCorpName,DesignCorpName,CensorTypeNum", new object[] { "松北大楼", "哈审图", "SB-001", "龙江勘察", "松北建设", "北方设计", "001" });
            // The rows are passed straight through. Called with no arguments, the table has
            // columns but no rows, which is the empty-record refusal case.
            Printed.Table(ds, "tbCensorBadInfo", "BadCorpTypeNum,BADINFOTypeNum,BADINFOTypeName,BADINFODESC", badRows);
            Printed.Table(ds, "tbCensorInfo", "CensorName", new object[] { "施工图审查" });
            // Rule-type codes with a rulenum. In the expected summary, ForceCount is 2, matching
            // the two 002 rows rather than the sum of their rulenum values.
            Printed.Table(ds, "tbCensorIdea", "ruleBreakTypeNum,rulenum", new object[] { "001", 1 }, new object[] { "002", 796 }, new object[] { "002", 1905 }, new object[] { "006", 2 });
            // Builds three personnel tables, tbPrjDesignEconUserInfo1 to 3, each with one person
            // whose values end in the loop index.
            for (int i = 1; i <= 3; i++)
                Printed.Table(ds, "tbPrjDesignEconUserInfo" + i, "USERNAME,SEXNAME,IDTYPENAME,IDCARD,PRJDUTY,BadRecordDesc", new object[] { "人员" + i, "男", "身份证", "23010" + i, "负责人", "记录" + i });
            return ds;
        }

        /// <summary>技术性审查意见书（两种）和节能审查意见书：每个专业（审查组）一页，意见表补足空行</summary>
        [Fact]
        public void OpinionsArePagedPerSpecialty()
        {
            CensorProjectPrintDocument doc = new CensorProjectPrintDocument();
            DataSet ds = Opinion();
            // The structural page lists its two opinions numbered 1 and 2 in table order. Day
            // supplies the BYYYY year and the two-digit SDD day.
            string t = Printed.Run(() => doc.Print_Technology_CensorInfo(ds, "松北大楼", "Print_Technology_CensorInfo.htm"))
                .Check("松北大楼_技术性审查_审查意见书【施工图审查】（" + Today + "）.doc",
                    "<td>Prjcode</td><td>SB-001</td>", "<td>BYYYY</td><td>2024</td>", "<td>BCRNum_1</td><td>□</td>", "<td>BCRNum_2</td><td>√</td>",
                    "<td>PageIndex</td><td>4</td>", "<td>PageIndex_1</td><td>3</td>", "<td>CensorResultNum_3</td><td>√</td>", "<td>SDD</td><td>06</td>",
                    "<td>1</td><td>结施-3</td><td>梁配筋不足</td><td>GB50010 9.2.1</td><td>强条</td><td>需修改</td>", "<td>2</td><td>结施-5</td><td>板厚不足</td><td>&nbsp;</td>").Text;
            // Two SpecName cells mean one page per specialty, including the water specialty that
            // has no opinions.
            Assert.Equal(2, Printed.Count(t, "<td>SpecName</td>"));
            // Each page's opinion table is padded to 12 rows. Row 12 is blank on both pages and
            // row 13 never appears.
            Assert.Equal(2, Printed.Count(t, "<tr><td>12</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td></tr>"));
            Assert.DoesNotContain("<td>13</td>", t);

            // The Harbin variant reads the same data through its own template. It adds the year
            // cell and the a1 to a4 counts.
            t = Printed.Run(() => doc.Print_Technology_CensorInfo_haerbin(Opinion(), "松北大楼", "Print_Technology_CensorInfo_haerbin.htm"))
                .Check("松北大楼_技术性审查_审查意见书【施工图审查】（" + Today + "）.doc",
                    "<td>CensorName</td><td>施工图查</td>", "<td>year</td><td>2024</td>", "<td>BCRNum_2</td><td>√</td>", "<td>PageIndex</td><td>4</td>",
                    "<td>SpecName</td><td>给排水</td>", "<td>a1</td><td>2</td>", "<td>a2</td><td>1</td>", "<td>a3</td><td>0</td>", "<td>a4</td><td>1</td>",
                    "<td>1</td><td>结施-3</td><td>梁配筋不足</td>").Text;
            Assert.Equal(2, Printed.Count(t, "<td>SpecName</td>"));
            // Harbin pages pad to 11 rows instead of 12.
            Assert.Equal(2, Printed.Count(t, "<tr><td>11</td><td>&nbsp;</td>"));
            Assert.DoesNotContain("<td>12</td>", t);

            // The JieNeng value prints with a space between its two characters. CensorDate on the
            // first page is formatted year-month-day with dashes.
            t = Printed.Run(() => doc.Print_JieNeng_CenSorIdea_haerbin(JieNeng(), "松北大楼", "Print_JieNeng_CenSorIdea_haerbin.htm"))
                .Check("松北大楼_节能_审查意见书（" + Today + "）.doc",
                    "<td>JieNeng</td><td>节 能</td>", "<td>BUILDCORPNAME</td><td>松北建设</td>", "<td>CensorDate</td><td>2024-05-06</td>",
                    "<td>UserName</td><td>李四</td>", "<td>PageIndex</td><td>2</td>", "<td>2</td><td>建施-2</td><td>窗墙比超限</td><td>&nbsp;</td>").Text;
            // Each of the two energy pages shows PageCount 2, and each opinion table pads to 10
            // rows.
            Assert.Equal(2, Printed.Count(t, "<td>PageCount</td><td>2</td>"));
            Assert.Equal(2, Printed.Count(t, "<tr><td>10</td><td>&nbsp;</td>"));
            Assert.DoesNotContain("<td>11</td>", t);
        }

        /// <summary>审查意见书的拒绝：缺项目信息、未开始审查、未选审查阶段、模板缺分页块</summary>
        [Fact]
        public void OpinionsRefuseWithoutReviewOrPageBlock()
        {
            CensorProjectPrintDocument doc = new CensorProjectPrintDocument();
            // Both the general and the Harbin printer must give the same three refusals.
            foreach (Action<DataSet, string, string> print in new Action<DataSet, string, string>[] { doc.Print_Technology_CensorInfo, doc.Print_Technology_CensorInfo_haerbin })
            {
                DataSet ds = Opinion();
                // Review rows are present but IsCensorReport is 1, so the choose-stage message
                // comes first.
                ds.Tables["tbCensorInfo"].Rows[0]["IsCensorReport"] = "1";
                Printed.Refused(() => print(ds, "松北大楼", "Print_Technology_CensorInfo.htm"), "请先选择审查阶段再打印！");
                // With no review rows, the not-started message appears even though the project row
                // still exists.
                ds.Tables["tbCensorInfo"].Rows.Clear();
                Printed.Refused(() => print(ds, "松北大楼", "Print_Technology_CensorInfo.htm"), "还未开始技术性审查！");
                // The lost-project message appears only after the project rows are also removed,
                // so the printer checks the project row before it checks the review rows.
                ds.Tables["tbCensorPrjInfo"].Rows.Clear();
                Printed.Refused(() => print(ds, "松北大楼", "Print_Technology_CensorInfo.htm"), "项目基本信息意外丢失！");
            }
            DataSet dsJ = JieNeng();
            dsJ.Tables["tbCensorPrjInfo"].Rows.Clear();
            Printed.Refused(() => doc.Print_JieNeng_CenSorIdea_haerbin(dsJ, "松北大楼", "Print_JieNeng_CenSorIdea_haerbin.htm"), "项目基本信息意外丢失！");
            // 意见书的分页块标记：%BLoopPageTag% 的模板不能用于哈尔滨的两种，%PageB% 的模板不能用于通用的一种
            Printed.Refused(() => doc.Print_Technology_CensorInfo(Opinion(), "松北大楼", "Print_Technology_CensorInfo_haerbin.htm"), "模板文件：Print_Technology_CensorInfo_haerbin.htm 意外损坏！");
            Printed.Refused(() => doc.Print_Technology_CensorInfo_haerbin(Opinion(), "松北大楼", "Print_Technology_CensorInfo.htm"), "模板文件：Print_Technology_CensorInfo.htm 意外损坏！");
            // The energy-opinion printer also rejects the general template, with the same
            // damaged-template message.
            Printed.Refused(() => doc.Print_JieNeng_CenSorIdea_haerbin(JieNeng(), "松北大楼", "Print_Technology_CensorInfo.htm"), "模板文件：Print_Technology_CensorInfo.htm 意外损坏！");
        }

        /// <summary>审查汇总表和不良行为记录单：三类责任单位都有记录时三部分都显示</summary>
        [Fact]
        public void SummaryAndBadBehaviourRecord()
        {
            // Company codes 001, 002 and 003 fill the building, survey and design parts. The
            // expected output shows the type numbers 101, 203 and 212 as (1), (3) and (12).
            object[][] rows = { new object[] { "001", "101", "未按规定报审", "建设单位说明" }, new object[] { "002", "203", "勘察深度不足", "勘察单位说明" }, new object[] { "003", "212", "设计违反强条", "设计单位说明" } };
            CensorProjectPrintDocument doc = new CensorProjectPrintDocument();
            // CensorID takes PrjCode, and BadnessCount 3 equals the three records. JNum1, KNum3
            // and ShNum12 are 1 for the recorded types, while ShNum3 is 0.
            Printed.Run(() => doc.Print_Technology_CensorInfoGather(Bad(rows), "松北大楼", "Print_Technology_CensorInfoGather.htm"))
                .Check("松北大楼_技术性审查_审查汇总表（" + Today + "）.doc",
                    "<td>CensorID</td><td>SB-001</td>", "<td>BignessCount</td><td>1</td>", "<td>ForceCount</td><td>2</td>", "<td>Place</td><td>1</td>",
                    "<td>DiJiCensor</td><td>1</td>", "<td>City</td><td>1</td>", "<td>JiKeng</td><td>0</td>", "<td>BadnessCount</td><td>3</td>",
                    "<td>JNum1</td><td>1</td>", "<td>KNum3</td><td>1</td>", "<td>ShNum12</td><td>1</td>", "<td>ShNum3</td><td>0</td>");

            // The record sheet names each part's company. It lists every personnel table, and it
            // keeps the Page30 area because every part has a record.
            string t = Printed.Run(() => doc.Print_CensorBadInfo(Bad(rows), "松北大楼", "Print_CensorBadInfo.htm"))
                .Check("松北大楼_技术性审查_不良行为记录单（" + Today + "）.doc",
                    "<td>KCorpName</td><td>龙江勘察</td>", "<td>JCorpName</td><td>松北建设</td>", "<td>SHCorpName</td><td>北方设计</td>", "<td>SHPrjCode</td><td>SB-001</td>",
                    "(1)未按规定报审", "(3)勘察深度不足", "(12)设计违反强条", "设计单位说明", "Page30",
                    "<td>人员1</td>", "<td>人员2</td><td>男</td><td>身份证</td><td>230102</td><td>负责人</td><td>记录2</td>", "<td>人员3</td>").Text;
            // With one person in each of the three personnel tables, the padding yields exactly 24
            // blank six-cell rows.
            Assert.Equal(24, Printed.Count(t, "<tr><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td><td>&nbsp;</td></tr>"));
        }

        /// <summary>不良行为记录单：只有设计单位的记录时只显示第三部分且隐去 Page30 区；没有记录或未开始审查时拒绝</summary>
        [Fact]
        public void BadBehaviourRecordHidesSectionsAndRefuses()
        {
            CensorProjectPrintDocument doc = new CensorProjectPrintDocument();
            // With a single design record, type 201 is listed as (1). The building and survey
            // parts and the Page30 area are dropped.
            string t = Printed.Run(() => doc.Print_CensorBadInfo(Bad(new object[] { "003", "201", "设计深度不足", "设计单位说明" }), "松北大楼", "Print_CensorBadInfo.htm"))
                .Check("松北大楼_技术性审查_不良行为记录单（" + Today + "）.doc", "<td>SHCorpName</td><td>北方设计</td>", "(1)设计深度不足").Text;
            Assert.DoesNotContain("Page30", t);
            Assert.DoesNotContain("KPrjName", t);
            Assert.DoesNotContain("JPrjName", t);

            // An empty record table is refused before any other check.
            Printed.Refused(() => doc.Print_CensorBadInfo(Bad(), "松北大楼", "Print_CensorBadInfo.htm"), "不良行为记录为空，无法打印不良行为记录单！");
            DataSet ds = Bad(new object[] { "001", "101", "未按规定报审", "说明" });
            // Records are present but the review rows are removed, giving the not-started refusal.
            ds.Tables["tbCensorInfo"].Rows.Clear();
            Printed.Refused(() => doc.Print_CensorBadInfo(ds, "松北大楼", "Print_CensorBadInfo.htm"), "尚未开始技术性审查，无法打印不良行为记录单！");
        }
    }
}
