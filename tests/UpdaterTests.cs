using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ELLALIX.OperationLogic;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 在线升级程序：在测试输出目录（即安装目录）中打开 Update.MainForm，从服务器替身下载 Update/ELLALIX/ 的更新
    /// </summary>
    [Collection("ELLALIX")]
    public class UpdaterTests : IDisposable
    {
        private static readonly string Root = Application.StartupPath;
        private static readonly string Template = Path.Combine(Root, "Templates", "Print_Accept.htm");
        private readonly byte[] m_Template = File.ReadAllBytes(Template);

        /// <summary>打印测试用的模板恢复原样</summary>
        public void Dispose()
        {
            File.WriteAllBytes(Template, m_Template);
        }

        private static T Field<T>(object obj, string strName)
        {
            return (T)obj.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        /// <summary>
        /// 打开升级窗口，等待后台线程列出需要更新的文件
        /// </summary>
        private static Update.MainForm OpenUpdater()
        {
            Update.MainForm form = new Update.MainForm("");
            form.Show();
            RichTextBox box = Field<RichTextBox>(form, "richTextBox1");
            DateTime end = DateTime.Now.AddSeconds(30);
            while (box.Text == "" && DateTime.Now < end)
                Application.DoEvents();
            Assert.NotEqual("", box.Text);
            return form;
        }

        [Fact]
        public void CheckListsNewerAndMissingEntriesAndSkipsEntryOutsideFolder()
        {
            File.WriteAllText(Template, "旧模板");
            File.WriteAllText(Path.Combine(Root, "db20240601.sql.txt"), "");
            File.WriteAllText(Path.Combine(Root, "version.xml"), "<root ID=\"1\">"
                + "<File Name=\"Print_Accept.htm\" Path=\"Templates\" Ver=\"1.0\"/>"
                + "<File Name=\"db20240601.sql.txt\" Path=\"\" Ver=\"1.1\"/></root>");

            Update.MainForm form = OpenUpdater();
            DataTable dt = Field<DataTable>(form, "dt");
            Assert.Single(dt.Rows);
            Assert.Equal("Print_Accept.htm", dt.Rows[0]["FileName"]);
            Assert.Contains("Print_Accept.htm 需要更新", Field<RichTextBox>(form, "richTextBox1").Text);
            form.Dispose();
        }

        [Fact]
        public void InstallCopiesFilesRunsScriptAndSavesVersion()
        {
            Database.Reset();
            File.Delete(Path.Combine(Root, "version.xml"));
            File.Delete(Template);

            Update.MainForm form = OpenUpdater();
            Assert.Equal(2, Field<DataTable>(form, "dt").Rows.Count);
            Dialogs.WhileModal(Field<Button>(form, "button1").PerformClick, f => f.Close());

            Assert.Contains("%PrjName%", File.ReadAllText(Template, System.Text.Encoding.GetEncoding("gb2312")));
            Assert.Contains("db20240601.sql.txt", File.ReadAllText(Path.Combine(Root, "version.xml")));
            Assert.False(Directory.Exists(Path.Combine(Root, "DownLoad")));
            string strErrMsg;
            DataTable dt = MainLogic.CreateInstance().GetSystemDictionaryDataTable(
                "select RegionPubDocTypeName from tbRegionPubDocTypeDic where RegionPubDocTypeNum='008'", out strErrMsg);
            Assert.Equal("技术导则", dt.Rows[0][0]);
            dt = MainLogic.CreateInstance().GetSystemDictionaryDataTable("select SqlFileName from tbDataBaseManage", out strErrMsg);
            Assert.Equal("db20240601.sql.txt", dt.Rows[0][0]);
        }
    }
}
