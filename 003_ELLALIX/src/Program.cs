using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using ELLALIX.OperationLogic;

[assembly: InternalsVisibleTo("Program.Tests")]

namespace ELLALIX
{
    /// <summary>
    /// 程序入口：读配置、登录，然后打开主窗口
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its dialogs, clipboard and COM-based
        /// controls.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // This must be called before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            MainLogic logic = MainLogic.CreateInstance();
            // ELLALIX.xml 中的 ServerIP 为空时保留 MainLogic 的默认地址
            string strFile = Application.StartupPath + @"\ELLALIX.xml";
            if (File.Exists(strFile))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(strFile);
                XmlElement setup = doc.SelectSingleNode("root/Setup") as XmlElement;
                // GetAttribute returns "" for a missing attribute, so a missing ServerIP and an
                // empty one both keep the default.
                if (setup != null && setup.GetAttribute("ServerIP") != "")
                    logic.ServerIP = setup.GetAttribute("ServerIP");
            }
            logic.NoRegSigPicIP = Properties.Settings.Default.NoRegSigPicIP;
            using (LoginForm login = new LoginForm())
            {
                // Anything but OK exits without opening the main window.
                if (login.ShowDialog() != DialogResult.OK)
                    return;
            }
            Application.Run(new MainForm());
        }
    }
}
