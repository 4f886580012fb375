using System;
using System.IO;
using System.Windows.Forms;

namespace Program.Tests
{
    /// <summary>
    /// 恢复测试输出目录中的本地数据库 ellalix.mdb（生成时复制的新库 ellalix.orig.mdb）
    /// </summary>
    public static class Database
    {
        public static void Reset()
        {
            File.Copy(Path.Combine(Application.StartupPath, "ellalix.orig.mdb"), Path.Combine(Application.StartupPath, "ellalix.mdb"), true);
        }
    }

    /// <summary>
    /// 自动关闭模态的消息框和对话框，并记下消息框的文字
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer m_Timer = new Timer();
        public string Text = "";

        public static Dialogs AutoClose()
        {
            Dialogs d = new Dialogs();
            d.m_Timer.Interval = 300;
            d.m_Timer.Tick += d.Tick;
            d.m_Timer.Start();
            return d;
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (!f.Modal)
                    continue;
                foreach (Control c in f.Controls)
                    Text += c.Text + "\n";
                f.Close();
                return;
            }
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
