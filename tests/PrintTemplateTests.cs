/*
 * Tests for NewTemplatePrint's substitution rules. Template writes the given text as a GB2312 file
 * under a Templates folder beside the application and opens it by name, so each test controls the
 * exact template. FileString then returns the filled text: keys replaced, loop blocks repeated,
 * hidden areas removed, and blocks whose tags are missing left alone.
 */
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CenSorPrintDocument;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 打印库的模板规则：通过 NewTemplatePrint.FileString 读出填好的模板
    /// </summary>
    public class PrintTemplateTests
    {
        private static NewTemplatePrint Template(string strName, string strContent)
        {
            string strDir = Path.Combine(Application.StartupPath, "Templates");
            Directory.CreateDirectory(strDir);
            // The bytes are GB2312, and the expected strings show the Chinese text coming back
            // unchanged through FileString.
            File.WriteAllBytes(Path.Combine(strDir, strName), Encoding.GetEncoding("gb2312").GetBytes(strContent));
            return new NewTemplatePrint(strName);
        }

        [Fact]
        public void KeyIsReplaced()
        {
            NewTemplatePrint print = Template("key.htm", "<p>工程：%PRJNAME%</p>");
            print.ReplaceTable.Add("%PRJNAME%", "松北大楼");
            Assert.Equal("<p>工程：松北大楼</p>", print.FileString);
        }

        [Fact]
        public void LoopBlockRepeatsRowsAndPadsToLimit()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("NAME");
            dt.Columns.Add("AREA");
            dt.Rows.Add("一号楼", "120");
            dt.Rows.Add("二号楼", null);
            NewTemplatePrint print = Template("loop.htm", "<t>%B%<r>%NAME%|%AREA%</r>%E%</t>");
            // The limit of 4 gives two data rows plus two padded rows. Each empty cell, including
            // the null AREA, becomes &nbsp;.
            print.AddLoopInfo("%B%", "%E%", dt, new string[] { "NAME", "AREA" }, 4, false);
            Assert.Equal("<t><r>一号楼|120</r><r>二号楼|&nbsp;</r><r>&nbsp;|&nbsp;</r><r>&nbsp;|&nbsp;</r></t>", print.FileString);
        }

        [Fact]
        public void HiddenAreaIsRemovedWithItsTags()
        {
            NewTemplatePrint print = Template("hide.htm", "a%BeginVisibleTable1%<table>x</table>%EndVisibleTable1%b");
            print.AddNotVisibleAreaInfo("%BeginVisibleTable1%", "%EndVisibleTable1%");
            // The text between the begin and end markers is removed along with both markers,
            // leaving only the text around them.
            Assert.Equal("ab", print.FileString);
        }

        [Fact]
        public void MissingTagLeavesTextUnchanged()
        {
            NewTemplatePrint print = Template("notag.htm", "a%BeginVisibleTable1%b<r>%NAME%</r>");
            print.AddNotVisibleAreaInfo("%BeginVisibleTable1%", "%EndVisibleTable1%");
            // The end marker and both loop tags are absent from the text. Neither rule changes
            // anything, and even %NAME% stays unreplaced.
            print.AddLoopInfo("%B%", "%E%", new DataTable(), new string[] { "NAME" }, 2, false);
            Assert.Equal("a%BeginVisibleTable1%b<r>%NAME%</r>", print.FileString);
        }
    }
}
