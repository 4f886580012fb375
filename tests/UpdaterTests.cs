using System;
using System.Data;
using System.Diagnostics;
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
        /// <summary>
        /// xUnit creates a new instance per test, so the template bytes are captured before each
        /// test and restored by Dispose after it.
        /// </summary>
        private readonly byte[] m_Template = File.ReadAllBytes(Template);

        /// <summary>打印测试用的模板恢复原样</summary>
        public void Dispose()
        {
            File.WriteAllBytes(Template, m_Template);
        }

        private static T Field<T>(object obj, string strName)
        {
            // A missing field makes GetField return null, and the chained GetValue then throws
            // NullReferenceException.
            return (T)obj.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        /// <summary>
        /// 打开升级窗口（strProID 为主程序进程ID），等待后台线程列出需要更新的文件
        /// </summary>
        private static Update.MainForm OpenUpdater(string strProID)
        {
            Update.MainForm form = new Update.MainForm(strProID);
            form.Show();
            RichTextBox box = Field<RichTextBox>(form, "richTextBox1");
            DateTime end = DateTime.Now.AddSeconds(30);
            // Pumping messages lets the form's callbacks run; the 30-second limit stops a stalled
            // check from hanging the run, and the assert below then fails.
            while (box.Text == "" && DateTime.Now < end)
                Application.DoEvents();
            Assert.NotEqual("", box.Text);
            return form;
        }

        [Fact]
        public void CheckListsNewerAndMissingEntriesAndSkipsEntryOutsideFolder()
        {
            // The local template and script both exist with listed versions. Only the template row
            // is expected, so the script entry must not be offered again.
            File.WriteAllText(Template, "旧模板");
            File.WriteAllText(Path.Combine(Root, "db20240601.sql.txt"), "");
            File.WriteAllText(Path.Combine(Root, "version.xml"), "<root ID=\"1\">"
                + "<File Name=\"Print_Accept.htm\" Path=\"Templates\" Ver=\"1.0\"/>"
                + "<File Name=\"db20240601.sql.txt\" Path=\"\" Ver=\"1.1\"/></root>");

            Update.MainForm form = OpenUpdater("");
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
            // Removing the local version.xml and template makes the updater treat the served
            // entries as needed.
            File.Delete(Path.Combine(Root, "version.xml"));
            File.Delete(Template);
            //服务器还发布了新的升级程序（比本机的多一个字节）；主程序在安装之前已经退出
            string strWeb = Path.Combine(ServerJobsTests.Repo(), "out", "server", "Update", "ELLALIX");
            string strVersion = File.ReadAllText(Path.Combine(strWeb, "version.xml"));
            byte[] updater = File.ReadAllBytes(Path.Combine(Root, "Update.exe"));
            // Array.Resize pads with a zero byte, so the served updater differs from the installed
            // one and a byte comparison later proves it was replaced.
            Array.Resize(ref updater, updater.Length + 1);
            File.WriteAllBytes(Path.Combine(strWeb, "Update.exe"), updater);
            File.WriteAllText(Path.Combine(strWeb, "version.xml"), strVersion.Replace("</root>", "<File Name=\"Update.exe\" Path=\"\" Ver=\"1.2\"/></root>"));
            // The process has exited before the updater opens, so its ID refers to a program that
            // is no longer running.
            Process main = Process.Start(new ProcessStartInfo("/bin/true") { UseShellExecute = false });
            main.WaitForExit();
            string strMessages = "";
            try
            {
                Update.MainForm form = OpenUpdater(main.Id.ToString());
                Assert.Equal(3, Field<DataTable>(form, "dt").Rows.Count);
                // Each message box's text is recorded and its accept button clicked, confirming
                // the install prompt.
                Dialogs.WhileModal(Field<Button>(form, "button1").PerformClick,
                    f => { strMessages += Dialogs.MessageText(f) + "\n"; ((Button)f.AcceptButton).PerformClick(); });
                Assert.Equal(updater, File.ReadAllBytes(Path.Combine(Root, "Update.exe")));
            }
            finally
            {
                // The finally block restores the server files and, when an Update.exe.old backup
                // exists, puts the original local updater back so later runs start clean.
                File.WriteAllText(Path.Combine(strWeb, "version.xml"), strVersion);
                File.Delete(Path.Combine(strWeb, "Update.exe"));
                if (File.Exists(Path.Combine(Root, "Update.exe.old")))
                {
                    File.Delete(Path.Combine(Root, "Update.exe"));
                    File.Move(Path.Combine(Root, "Update.exe.old"), Path.Combine(Root, "Update.exe"));
                }
            }
            // The message check comes after cleanup, so a mismatch still leaves the files
            // restored.
            Assert.Equal("现在要安装更新后的系统吗？如果要安装，系统将自动关闭？\n更新完成！\n", strMessages);
            //安装后重新启动主程序
            int nStarted = 0;
            foreach (Process p in Process.GetProcesses())
            {
                // The relaunched program is found through its Linux /proc command line, which
                // names the Windows-style path Root\ELLALIX.exe. Each match is killed so no stray
                // process outlives the test, and exactly one launch is expected.
                if (File.Exists("/proc/" + p.Id + "/cmdline") && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(Root + @"\ELLALIX.exe"))
                {
                    p.Kill();
                    nStarted++;
                }
            }
            Assert.Equal(1, nStarted);

            // The deleted template is back and carries the %PrjName% placeholder, read as gb2312.
            Assert.Contains("%PrjName%", File.ReadAllText(Template, System.Text.Encoding.GetEncoding("gb2312")));
            Assert.Contains("db20240601.sql.txt", File.ReadAllText(Path.Combine(Root, "version.xml")));
            Assert.False(Directory.Exists(Path.Combine(Root, "DownLoad")));
            string strErrMsg;
            // These rows come from the downloaded SQL script run against the reset database,
            // proving it executed and was recorded.
            DataTable dt = MainLogic.CreateInstance().GetSystemDictionaryDataTable(
                "select RegionPubDocTypeName from tbRegionPubDocTypeDic where RegionPubDocTypeNum='008'", out strErrMsg);
            Assert.Equal("技术导则", dt.Rows[0][0]);
            dt = MainLogic.CreateInstance().GetSystemDictionaryDataTable("select SqlFileName from tbDataBaseManage", out strErrMsg);
            Assert.Equal("db20240601.sql.txt", dt.Rows[0][0]);
        }
    }
}
