/*
 * Test helpers that restore the local database, answer modal windows raised while an action runs,
 * and drive print methods into a throwaway directory. Dialogs.WhileModal is the core: a WinForms
 * timer fires while the action's modal loops pump messages and hands each modal form to a
 * callback. Printed.Run builds on it: message boxes are read and closed, and any other modal form
 * is treated as a save dialog redirected into a fresh temp folder. Check, Refused and Count then
 * assert on what Run captured, and Table builds in-memory data for the printers.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 恢复测试输出目录中的本地数据库 ellalix.mdb（生成时复制的新库 ellalix.orig.mdb）
    /// </summary>
    public static class Database
    {
        public static void Reset()
        {
            // Overwrite is true, so each call discards whatever earlier tests wrote to
            // ellalix.mdb.
            File.Copy(Path.Combine(Application.StartupPath, "ellalix.orig.mdb"), Path.Combine(Application.StartupPath, "ellalix.mdb"), true);
        }
    }

    /// <summary>
    /// 应答测试中弹出的模态窗体（消息框、对话框）
    /// </summary>
    public static class Dialogs
    {
        /// <summary>执行 action；其间弹出的模态窗体逐个交给 answer（由它读取并关闭或应答）</summary>
        public static void WhileModal(Action action, Action<Form> answer)
        {
            // A WinForms timer ticks on the UI thread, so it only fires while something pumps
            // messages, such as the modal loop of a dialog opened by action. The timer is disposed
            // once action returns, so forms opened afterwards are not answered.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        // Skipping non-modal forms leaves the main and other shown windows
                        // untouched.
                        if (!f.Modal)
                            continue;
                        answer(f);
                        // At most one modal form is answered per 100 ms tick; nested dialogs are
                        // handled on later ticks.
                        return;
                    }
                };
                timer.Start();
                action();
            }
        }

        /// <summary>执行 action，关闭其间弹出的模态窗体，返回 read 从最后一个读到的文字（没有弹出时为 null）</summary>
        public static string Read(Action action, Func<Form, string> read)
        {
            string strRead = null;
            // Each answered form overwrites strRead, so with two dialogs only the second one's
            // text is returned.
            WhileModal(action, f => { strRead = read(f); f.Close(); });
            return strRead;
        }

        /// <summary>Mono 的消息框把正文放在 msgbox_text；不是消息框时为 null</summary>
        public static string MessageText(Form f)
        {
            // The field is looked up on the runtime type, so forms without it give null instead of
            // throwing.
            FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return fi == null ? null : (string)fi.GetValue(f);
        }
    }

    /// <summary>
    /// 运行一个打印方法：在它的另存为对话框中把建议的文件名存到新的临时目录，关闭随后的消息框并记下其文字
    /// </summary>
    public sealed class Printed
    {
        public string FileName;    //写出的文件名（没有写出时为 null）
        public string Text;        //写出的内容（按 gb2312 读出，即中文 Windows 的代码页）
        public string Messages = "";

        public static Printed Run(Action print)
        {
            Printed p = new Printed();
            // A GUID in "N" format gives a 32-hex-digit folder name, so parallel or repeated runs
            // never share files.
            string strDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strDir);
            Dialogs.WhileModal(print, f =>
            {
                string strMessage = Dialogs.MessageText(f);
                if (strMessage != null)
                {
                    p.Messages += strMessage + "\n";
                    f.Close();
                    return;
                }
                // Only controls whose exact type is ComboBox are rewritten; a non-empty suggested
                // name such as "a.htm" becomes "<temp>/a.htm" before the accept button confirms
                // it.
                foreach (Control c in f.Controls)
                    if (c.GetType() == typeof(ComboBox) && c.Text != "")
                        c.Text = Path.Combine(strDir, c.Text);
                ((Button)f.AcceptButton).PerformClick();
            });
            string[] files = Directory.GetFiles(strDir);
            if (files.Length > 0)
            {
                // Only the first file found is kept, so one file per print is assumed.
                p.FileName = Path.GetFileName(files[0]);
                p.Text = File.ReadAllText(files[0], Encoding.GetEncoding("gb2312"));
            }
            // The folder is deleted recursively even when nothing was written.
            Directory.Delete(strDir, true);
            return p;
        }

        /// <summary>写出的文件名是 strFileName，内容中没有留下 %…% 标记，并含有给出的各个值</summary>
        public Printed Check(string strFileName, params string[] strValues)
        {
            // The collected messages become the failure text, so a refused print shows its reason.
            Assert.True(FileName != null, Messages);
            Assert.Equal(strFileName, FileName);
            // Any remaining percent sign fails, which catches template placeholders left unfilled.
            Assert.DoesNotContain("%", Text);
            foreach (string strValue in strValues)
                Assert.Contains(strValue, Text);
            return this;
        }

        /// <summary>strPart 在 strText 中出现的次数</summary>
        public static int Count(string strText, string strPart)
        {
            // Splitting gives one more piece than matches: "a,b,a" split on "a" yields three
            // pieces, so the count is 2. Matches do not overlap, so "aa" in "aaa" counts once.
            return strText.Split(new string[] { strPart }, StringSplitOptions.None).Length - 1;
        }

        /// <summary>方法拒绝打印：给出提示，不写文件</summary>
        public static void Refused(Action print, string strMessage)
        {
            Printed p = Run(print);
            Assert.Null(p.FileName);
            Assert.Contains(strMessage, p.Messages);
        }

        /// <summary>在数据集中加一张表：列名用逗号隔开，列的类型取第一行的值的类型（没有值时为 string），每行的值按列的次序给出</summary>
        public static DataTable Table(DataSet ds, string strName, string strColumns, params object[][] rows)
        {
            DataTable dt = ds.Tables.Add(strName);
            string[] columns = strColumns.Split(',');
            for (int i = 0; i < columns.Length; i++)
                dt.Columns.Add(columns[i], rows.Length > 0 && rows[0][i] != null ? rows[0][i].GetType() : typeof(string));
            foreach (object[] row in rows)
                dt.Rows.Add(row);
            return dt;
        }
    }
}
