/*
 * Runs an online update of the program in the startup folder. On load it reads update.xml for the
 * main exe name, the name of a second config file, the update path and the database update type,
 * and it takes the server address (and, for type "0", a SQL Server connection string) from that
 * second file. A worker thread then builds the remote URL, empties the DownLoad temp folder,
 * downloads version.xml, compares each entry's Ver with the local version.xml and fills dt with
 * the files to update. The Install button downloads those files, can close the main process, runs
 * ".sql.txt" scripts against Access or SQL Server and records them in tbDataBaseManage, copies the
 * files into place, replaces version.xml and restarts the main program. The shared IsFileUpdate
 * flag drives the timer's progress bar, and Install depends on dt and localhostdoc having been set
 * by the check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace Update
{
    public partial class MainForm : Form
    {
        #region 定义变量

        /// <summary>
        /// 应用系统可执行文件名称
        /// </summary>
        private string strExeFileName = "";
        /// <summary>
        /// 在线升级时的文件列表表集XML文件名称
        /// </summary>
        private string strXmlFileName = "";
        /// <summary>
        /// 在线升级的更新路径：存放文件中的"Path"节点
        /// </summary>
        private string strUpdatePath = "";
        /// <summary>
        /// 应用系统主程序进程ID
        /// </summary>
        private string strProcessID = "";

        /// <summary>
        /// 本机数据库连接字符串（Access数据库）
        /// </summary>
        private string strAccessConn = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}\ellalix.mdb;Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// 本机数据库连接字符串（SqlServer数据库）
        /// </summary>
        private string strSqlServerConn = "";
        /// <summary>
        /// 数据库更新类型：-1-没有数据库更新、0-SqlServer数据库更新、1-Access数据库更新
        /// </summary>
        private string strDataBaseUpdateType = "-1";
        /// <summary>
        /// 数据库要更新的SQL脚本更新历史记录
        /// </summary>
        private DataTable databaseupdatedt = null;

        /// <summary>
        /// 是否为文件更新
        /// </summary>
        private bool IsFileUpdate = true;

        /// <summary>
        /// 需要更新的文件列表表集
        /// </summary>
        private DataTable dt = null;
        /// <summary>
        /// 远程服务器地址
        /// </summary>
        private string strUrl = "";
        /// <summary>
        /// 本地临时目录
        /// </summary>
        private string strLocalPath = "";
        /// <summary>
        /// 当前用户的浏览器代理参数
        /// </summary>
        private string strProxyServer = "";

        /// <summary>
        /// Holds the local version.xml, or a bare root with ID "0" when that file is missing or
        /// unreadable. Install sets its ID to "1" and saves it, and the server's version.xml is
        /// then copied over it.
        /// </summary>
        private XmlDocument localhostdoc = null;
        #endregion

        /// <summary>
        /// 更新启动程序
        /// </summary>
        /// <param name="strProID">
        /// 要更新的应用系统进程ID
        /// </param>
        public MainForm(string strProID)
        {
            // Must run before any control is touched. The designer enables timer1 at a 1 ms
            // interval while IsFileUpdate starts true, so the progress bar already climbs during
            // the update check.
            InitializeComponent();

            // May be empty. CloseMainProcess and the Install button compare against "" to skip
            // closing and restarting the main program.
            strProcessID = strProID;
            // Fills the {0} placeholder with the startup folder, so the database file is found
            // next to the exe; for example, C:\App gives C:\App\ellalix.mdb.
            strAccessConn = string.Format(strAccessConn, Application.StartupPath);
        }

        /// <summary>
        /// 关闭应用系统主进程
        /// </summary>
        private void CloseMainProcess()
        {
            // With no process id there is nothing to close.
            if (strProcessID == null || strProcessID == "")
                return;

            int nProcessID = -1;
            // A non-numeric id is ignored without any message.
            if (!int.TryParse(strProcessID, out nProcessID))
                return;

            Process p = null;
            try
            {
                // GetProcessById throws ArgumentException when no process with that id is running,
                // which is treated as "already exited".
                p = Process.GetProcessById(nProcessID);
            }
            catch (ArgumentException)
            {
                //主程序已经退出
                return;
            }
            if (p == null)
                return;

            // Kill ends the process at once without letting it save. The caller sleeps 500 ms
            // afterwards before copying over its files.
            p.Kill();
            p.Dispose();
        }

        #region 打开配置文件
        /// <summary>
        /// 打开配置文件
        /// </summary>
        /// <returns></returns>
        private bool OpenXmlFile()
        {
            // Returns false after showing a message and closing the form, so MainForm_Load stops
            // there.
            XmlDocument doc = null;

            //Update.xml文件存放在程序启动目录下
            string strFileName = Application.StartupPath + @"\update.xml";

            // A missing update.xml ends the updater.
            if (!File.Exists(strFileName))
            {
                MessageBox.Show(this, strFileName + "配置文件格式不存在！", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
                return false;
            }

            doc = new XmlDocument();

            try
            {
                doc.Load(strFileName);

                // The element indexer yields null for a missing element, and reading InnerText on
                // it then throws. The catch below reports that as a wrong format.
                strExeFileName = doc.DocumentElement["ExeFileName"].InnerText;
                strXmlFileName = doc.DocumentElement["XmlFileName"].InnerText;
                strUpdatePath = doc.DocumentElement["UpdatePath"].InnerText;
                strDataBaseUpdateType = doc.DocumentElement["DataBaseUpdateType"].InnerText;

                // An empty XmlFileName leaves strUrl empty, and InitDataShow then reports that no
                // server address is configured.
                if (strXmlFileName != "")
                {
                    doc = new XmlDocument();
                    doc.Load(Application.StartupPath + @"\" + strXmlFileName);
                    // GetAttribute returns "" when ServerIP is absent, which leads to the same "no
                    // address" path.
                    strUrl = doc.DocumentElement["Setup"].GetAttribute("ServerIP");

                    // The connection string is read only for type "0". If MSSQLDataLink is absent
                    // it stays "", and the SQL Server script runner then fails with an
                    // empty-connection message.
                    if (strDataBaseUpdateType == "0")
                    {
                        if (doc.DocumentElement["MSSQLDataLink"] != null)
                            strSqlServerConn = doc.DocumentElement["MSSQLDataLink"].InnerText;
                    }
                }

            }
            catch (Exception)
            {
                // Any failure, including loading the second file, lands here.
                MessageBox.Show(this, strFileName + "配置文件格式不对！", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
                return false;
            }

            return true;
        }
        #endregion

        #region 打开应用系统主程序
        /// <summary>
        /// 打开应用系统主程序
        /// </summary>
        private bool OpenMainProcess()
        {
            // The exe name comes from update.xml and is resolved against the startup folder.
            string strFilePath = Application.StartupPath + @"\" + strExeFileName;
            if (!File.Exists(strFilePath))
            {
                // Returning false keeps the updater open, because the Install handler returns
                // before calling Close.
                MessageBox.Show(this, "主程序不存在！", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Starts the program and does not wait for it.
            Process.Start(strFilePath);

            return true;
        }
        #endregion

        #region 窗体加载时初始化数据
        private void MainForm_Load(object sender, EventArgs e)
        {
            // On failure OpenXmlFile has already called Close.
            if (!OpenXmlFile())
                return;

            this.BringToFront();

            // The network check runs off the UI thread. It writes strUrl, strProxyServer,
            // localhostdoc and dt, which the Install button reads later.
            Thread t = new Thread(InitDataShow);            
            t.Start();
        }

        /// <summary>
        /// 加载要下载的更新文件列表
        /// </summary>
        private void InitDataShow()
        {
            // The proxy is read once, used for version.xml here and stored for the downloads on
            // Install.
            strProxyServer = ReadInternetProxyServer();

            if (strUrl == "")
            {
                // Shown with no owner window because this code runs on the worker thread. Clearing
                // IsFileUpdate lets the next timer tick reset and stop the progress bar.
                MessageBox.Show(null, string.Format("本地系统配置文件：{0} 中没有远程服务期地址信息，不能执行在线升级！",
                    "Update.xml"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

                IsFileUpdate = false;
                return;
            }

            if (!strUrl.StartsWith("http://"))
                strUrl = "http://" + strUrl;

            if (!strUrl.EndsWith(@"/"))
                strUrl += @"/";

            strUrl += "Update/" + strUpdatePath;
            if (!strUrl.EndsWith("/"))
                strUrl += @"/";

            // All downloads go into DownLoad under the startup folder, which Install deletes at
            // the end.
            strLocalPath = Application.StartupPath + @"\DownLoad\";
            if (!Directory.Exists(strLocalPath))
            {
                try
                {
                    Directory.CreateDirectory(strLocalPath);
                }
                catch (Exception)
                {
                    MessageBox.Show(null, "不能创建更新所需要的临时目录：" + strLocalPath + "！不能创建临时目录的可能是：当前用户没有权限导致的。",
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    IsFileUpdate = false;
                    return;
                }
            }

            // Leftover files are deleted first so stale downloads never mix with this run. Any
            // file that cannot be deleted aborts the check.
            string[] filelist = Directory.GetFiles(strLocalPath);
            if (filelist != null && filelist.Length > 0)
            {
                try
                {
                    for (int i = filelist.Length - 1; i >= 0; i--)
                        File.Delete(filelist[i]);
                }
                catch (Exception)
                {
                    MessageBox.Show(null, "不能删除更新所需要的临时目录：" + strLocalPath 
                        + "下面的临时文件！可能是当前用户没有权限或者是这些临时文件正在被使用。",
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    IsFileUpdate = false;
                    return;
                }
            }

            WebClient wb = new WebClient();
            if (strProxyServer != "")
                wb.Proxy = new WebProxy(strProxyServer);
            try
            {
                // version.xml is saved into the temp folder, not over the local copy. The local
                // versions stay untouched until Install finishes.
                wb.DownloadFile(strUrl + "version.xml", strLocalPath + @"version.xml");
            }
            catch (Exception ex)
            {
                MessageBox.Show(null, "下载远程服务器上的版本文件：version.xml 失败！\r\n原因：" + ex.Message, 
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                IsFileUpdate = false;
                return;
            }
            finally
            {
                wb.Dispose();
            }
            
            //读取下载到本地的版本文件
            XmlDocument serverdoc = new XmlDocument();
            try
            {
                // A download that is not well-formed XML stops the check.
                serverdoc.Load(strLocalPath + @"version.xml");
            }
            catch (Exception)
            {
                MessageBox.Show(null, "远程服务器上的：version.xml 不是一个有效的xml文档！",
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                IsFileUpdate = false;
                return;
            }

            localhostdoc = new XmlDocument();
            // When the local version.xml is missing or corrupt, the fallback root has no File
            // entries. Every server entry then counts as needing an update.
            if (File.Exists(Application.StartupPath + @"\version.xml"))
            {
                try
                {
                    localhostdoc.Load(Application.StartupPath + @"\version.xml");
                }
                catch (Exception)
                {
                    localhostdoc.InnerXml = @"<?xml version=""1.0"" encoding=""gb2312""?><root ID=""0""></root>";
                }
            }
            else
            {
                localhostdoc.InnerXml = @"<?xml version=""1.0"" encoding=""gb2312""?><root ID=""0""></root>";
            }

            // One row per file to install, in server order, which is also the order Install
            // downloads and copies them.
            dt = new DataTable();
            dt.Columns.Add("Path");
            dt.Columns.Add("FileName");
            dt.Columns.Add("IsSqlFile", typeof(bool));

            bool IsNeedUpdate = false;
            DataRow drFile = null;
            XmlNode xnFile = null;

            string strLocalFile = "";
            int iUpdateNum = 0;
            string text = "";
            // Each child of the server root carries Path, Name and Ver attributes, and its inner
            // text is shown as the change description.
            foreach (XmlNode xn in serverdoc.DocumentElement.ChildNodes)
            {
                IsNeedUpdate = false;

                //文件名称和路径必须落在程序启动目录之内
                if (!IsUpdateEntryInside(xn.Attributes.GetNamedItem("Path").InnerText.Trim(),
                    xn.Attributes.GetNamedItem("Name").InnerText.Trim()))
                    continue;

                // The local entry is matched by Name only, and SelectSingleNode takes the first
                // match.
                xnFile = localhostdoc.SelectSingleNode(string.Format("/root/File[@Name='{0}']", 
                    xn.Attributes.GetNamedItem("Name").InnerText));

                //本地版本不低于服务器版本时，只在本地文件不存在的情况下更新
                if (xnFile != null && xnFile.Attributes.GetNamedItem("Ver") != null
                    && float.Parse(xnFile.Attributes.GetNamedItem("Ver").InnerText, CultureInfo.InvariantCulture) >= float.Parse(xn.Attributes.GetNamedItem("Ver").InnerText, CultureInfo.InvariantCulture))
                {
                    //本地文件不存的情况下，更新
                    if (xn.Attributes.GetNamedItem("Path").InnerText.Trim() == "")
                        strLocalFile = Application.StartupPath + @"\" + xn.Attributes.GetNamedItem("Name").InnerText.Trim();
                    else
                        strLocalFile = Application.StartupPath
                            + string.Format(@"\{0}\", xn.Attributes.GetNamedItem("Path").InnerText.Trim())
                            + xn.Attributes.GetNamedItem("Name").InnerText.Trim();

                    if (!File.Exists(strLocalFile))
                        IsNeedUpdate = true;
                }
                else
                {
                    // Reached when there is no local entry, the local entry has no Ver, or the
                    // local version is lower.
                    IsNeedUpdate = true;
                }

                if (IsNeedUpdate)
                {
                    iUpdateNum++;

                    // Builds a numbered list such as "1、a.dll 需要更新", followed by the indented
                    // description.
                    text += iUpdateNum.ToString() + "、"
                        + xn.Attributes.GetNamedItem("Name").InnerText.Trim() + " 需要更新\r\n";
                    text += "    " + xn.InnerText + "\r\n";

                    drFile = dt.NewRow();
                    drFile["FileName"] = xn.Attributes.GetNamedItem("Name").InnerText.Trim();                    
                    drFile["Path"] = xn.Attributes.GetNamedItem("Path").InnerText.Trim();
                    // The suffix check is case-insensitive, so "Patch01.SQL.TXT" is marked as a
                    // script.
                    drFile["IsSqlFile"] = drFile["FileName"].ToString().ToLower().EndsWith(".sql.txt");
                    dt.Rows.Add(drFile);
                }
            }

            if (text != "")
                text = "需要更新的文件列表：\r\n" + text;
            else
                text = "没有更新的版本下载";

            // SetText marshals to the UI thread because this runs on the worker thread.
            SetText(text);

            // Stops the progress animation on the next tick.
            IsFileUpdate = false;
        }
        #endregion

        /// <summary>
        /// 判断更新文件的名称和路径是否位于程序启动目录之内
        /// </summary>
        private static bool IsUpdateEntryInside(string strPath, string strFileName)
        {
            // Rejects empty, "." and ".." names and any character listed by
            // Path.GetInvalidFileNameChars. On Windows that list includes the directory
            // separators, so only Path can add folders.
            if (strFileName == "" || strFileName == "." || strFileName == ".."
                || strFileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return false;

            try
            {
                // The root keeps exactly one trailing separator, so C:\App2\x does not pass a
                // prefix check against C:\App.
                string strRoot = Path.GetFullPath(Application.StartupPath).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string strTarget = strPath == ""
                    ? Application.StartupPath + @"\" + strFileName
                    : Application.StartupPath + @"\" + strPath + @"\" + strFileName;
                // GetFullPath resolves "..", so Path "..\Other" resolves outside the root and
                // fails the check.
                return Path.GetFullPath(strTarget).StartsWith(strRoot, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Paths that GetFullPath cannot resolve are treated as outside.
                return false;
            }
        }

        #region IE代理参数
        /// <summary>
        /// 从注册表中读取IE网络代理服务器地址
        /// </summary>
        public string ReadInternetProxyServer()
        {
            // Reads the current user's Internet Settings and returns "" when no proxy is set.
            string strProxyServer = "";

            object objRegistry = null;
            string strKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
            RegistryKey regCU = Microsoft.Win32.Registry.CurrentUser;
            RegistryKey reg = regCU.OpenSubKey(strKey, false); // 设为false

            // The default of 1 makes a missing ProxyEnable value count as enabled.
            object ProxyEnable = reg.GetValue("ProxyEnable", 1);
            if (ProxyEnable.ToString() == "1")
            {
                objRegistry = reg.GetValue("ProxyServer");

                if (objRegistry != null)
                {
                    // The value is either one "host:port" string or a per-protocol list. For
                    // "ftp=a:21;http=proxy:8080" the http entry wins and the text after "http=" is
                    // returned, giving "proxy:8080". A list with no http entry yields "".
                    string[] ss = objRegistry.ToString().Split(new char[] { ';' });
                    if (ss == null || ss.Length <= 1)
                        strProxyServer = objRegistry.ToString();
                    else
                    {
                        for (int i = 0; i < ss.Length; ++i)
                        {
                            if (ss[i].ToLower().IndexOf("http=") >= 0)
                            {
                                strProxyServer = ss[i].Substring(5);
                                break;
                            }
                        }
                    }                    
                }
            }

            reg.Close();
            regCU.Close();

            return strProxyServer;
        }
        #endregion

        /// <summary>
        /// Wired to panel1.SizeChanged in the designer; it does nothing.
        /// </summary>
        private void panel1_SizeChanged(object sender, EventArgs e)
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            #region 进度条
            // When the flag is cleared the bar resets to 0 and the timer stops. The Install button
            // restarts it.
            if (IsFileUpdate == false)
            {
                progressBar1.Value = 0;
                timer1.Stop();
            }
            else
            {
                // Steps by 10 up to Maximum. For example, 95 with a Maximum of 100 jumps to 100
                // and then stays there.
                if (progressBar1.Value >= progressBar1.Maximum)
                { progressBar1.Value = progressBar1.Value; }
                else if (progressBar1.Value + 10 >= progressBar1.Maximum)
                    progressBar1.Value = progressBar1.Maximum;
                else progressBar1.Value = progressBar1.Value + 10;
            }
            #endregion
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            // Nothing was found to update, or the check has not finished.
            if (dt == null || dt.Rows.Count <= 0)
            {
                MessageBox.Show(null, "没有文件更新！", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //开始版本更新程序
            bool blSuccess = false;
            string errMsg = "";
            string strFileName = "";
            string strPath = "";
            FileInfo fi = null;

            // One WebClient serves all downloads and is disposed in finally.
            WebClient wb = new WebClient();
            if (strProxyServer != "")
                wb.Proxy = new WebProxy(strProxyServer);

            try
            {
                label1.Text = @"下载更新：";
                this.Cursor = Cursors.WaitCursor;

                IsFileUpdate = true;
                // Starts the progress animation, which runs until IsFileUpdate is cleared.
                progressBar1.Value = 10;
                timer1.Start();

                // Downloads run one after another on the UI thread. Any failure jumps to the catch
                // before a single file is copied.
                foreach (DataRow dr in dt.Rows)
                {
                    strFileName = dr["FileName"].ToString();
                    richTextBox1.AppendText("\r\n" + 
                        string.Format("正在下载文件：{0} ......", strFileName)); Thread.Sleep(5);

                    // Remote paths use '/', e.g. Path "bin" and a.dll give <url>bin/a.dll. The
                    // file is saved in the temp folder under its bare name.
                    strPath = dr["Path"].ToString();
                    if (strPath != "")
                        strPath += @"/";
                    wb.DownloadFile(strUrl + strPath + strFileName, strLocalPath + strFileName);

                    richTextBox1.AppendText("\r\n" + string.Format("文件：{0} 下载完成", strFileName));
                }

                // Marks the local version document with ID "1" and saves it before installing.
                localhostdoc.DocumentElement.SetAttribute("ID", "1");
                localhostdoc.Save(Application.StartupPath + @"\version.xml");

                //版本文件复制完成后，关闭主程序
                if (strProcessID != "")
                {
                    // Answering No returns through finally and leaves the downloads in the temp
                    // folder. Without a process id there is no prompt and installing starts at
                    // once.
                    if (MessageBox.Show(this, "现在要安装更新后的系统吗？如果要安装，系统将自动关闭？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;

                    CloseMainProcess();
                    // Gives the killed process time to release its files before they are
                    // overwritten.
                    Thread.Sleep(500);
                }

                label1.Text = @"安装更新：";
                    
                richTextBox1.AppendText("\r\n开始复制文件，请稍候......");

                foreach (DataRow dr in dt.Rows)
                {
                    strFileName = dr["FileName"].ToString();
                    richTextBox1.AppendText("\r\n" + string.Format("正在复制文件：{0} ......", strFileName)); 
                    Thread.Sleep(5);

                    // Local paths use backslashes: "bin" becomes "\bin\", and an empty path
                    // becomes "\".
                    strPath = dr["Path"].ToString();
                    if (strPath != "")
                        strPath = @"\" + strPath + @"\";
                    else
                        strPath = @"\";

                    // Clearing read-only by setting only Archive lets the overwriting File.Copy
                    // succeed.
                    if (File.Exists(Application.StartupPath + strPath + strFileName))
                    {
                        //去掉只读属性
                        if ((File.GetAttributes(Application.StartupPath + strPath + strFileName)
                            & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                            fi = new FileInfo(Application.StartupPath + strPath + strFileName);
                            fi.Attributes = FileAttributes.Archive;
                            fi = null;
                        }
                    }

                    // Scripts run only when the database type is not "-1". Type "1" uses Access
                    // and "0" uses SQL Server; any other value leaves blSuccess true without
                    // running anything.
                    if ((bool)dr["IsSqlFile"])
                    {
                        if (strDataBaseUpdateType != "-1")
                        {
                            blSuccess = true; //更新sql脚本是否成功
                            richTextBox1.AppendText("\r\n" + 
                                string.Format("开始执行数据库脚本文件：{0}...", strFileName));

                            if (strDataBaseUpdateType == "1")
                                blSuccess = InsertDataBaseUpdateSqlForAccess(strFileName, out errMsg);
                            else if (strDataBaseUpdateType == "0")
                                blSuccess = InsertDataBaseUpdateSqlForSqlServer(strFileName, out errMsg);

                            if (!blSuccess)
                                richTextBox1.AppendText("\r\n" + 
                                    string.Format("执行数据库脚本文件：{0} 更新数据库失败！\r\n失败原因：{1}",
                                        strFileName, errMsg));
                            else
                                richTextBox1.AppendText("\r\n" + 
                                    string.Format("执行数据库脚本文件：{0} 更新数据库成功！", strFileName));

                            // A failed script is not copied into the program folder, and the loop
                            // moves on to the next file. Successful scripts, and scripts under
                            // type "-1", are copied like any other file.
                            if (!blSuccess)
                                continue;
                        }
                    }

                    //本进程（升级程序）正在运行，不能覆盖：先把它改名，再复制新的文件
                    if (string.Compare(strFileName, "update.exe", true) == 0 && File.Exists(Application.StartupPath + strPath + strFileName))
                    {
                        // A running exe cannot be overwritten but can be renamed. Any previous
                        // .old copy is deleted first because File.Move fails when the target
                        // exists.
                        File.Delete(Application.StartupPath + strPath + strFileName + ".old");
                        File.Move(Application.StartupPath + strPath + strFileName, Application.StartupPath + strPath + strFileName + ".old");
                    }

                    // Overwrites the existing file, taking the new one from the flat temp folder.
                    File.Copy(strLocalPath + strFileName,
                        Application.StartupPath + strPath + strFileName,
                        true);

                    richTextBox1.AppendText("\r\n" + string.Format("文件：{0} 复制完成", strFileName));
                }

                richTextBox1.AppendText("\r\n正在复制文件：version.xml ......"); Thread.Sleep(5);

                //将版本文件复制到当前程序的根目录中
                File.Copy(strLocalPath + @"version.xml",
                    Application.StartupPath + @"\version.xml", true);

                richTextBox1.AppendText("\r\n文件：version.xml 复制完成");

                //删除临时文件
                richTextBox1.AppendText("\r\n开始删除临时文件......"); Thread.Sleep(5);
                // Removes the temp folder and everything in it.
                Directory.Delete(strLocalPath, true);
                richTextBox1.AppendText("\r\n删除临时文件完成");

                Thread.Sleep(5);
                richTextBox1.AppendText("\r\n更新完成，将重新启动应用系统。"); Thread.Sleep(5);
                IsFileUpdate = false;

                MessageBox.Show(this, "更新完成！", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The main program is restarted only when the updater was started with a process
                // id.
                if (strProcessID != "")
                {
                    // If the main exe is missing, a message is shown and the updater stays open.
                    if (!OpenMainProcess())
                        return;
                }

                // Closing raises FormClosed, which ends the application.
                this.Close();
            }
            catch (Exception ex)
            {
                // Any download, copy or delete error ends the install here. Files already copied
                // stay in place.
                MessageBox.Show(null, "安装更新失败！\r\n原因：" + ex.Message,
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            finally
            {
                // Runs on every exit, including the early return after the prompt.
                wb.Dispose();
                IsFileUpdate = false;
                this.Cursor = Cursors.Default;
            }
            
        }

        /// <summary>
        /// Completion handler for an asynchronous byte download. UserState carries the file name,
        /// and every exit path sets state.IsEnd.
        /// </summary>
        private void webclient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            DownLoadFileState state = e.UserState as DownLoadFileState;

            if (e.Error != null)
            {
                richTextBox1.AppendText("\r\n" + string.Format("文件：{0} 下载失败：{1}",
                    state.FileName, e.Error.Message));

                state.IsEnd = true;
                return;
            }

            if (e.Result == null)
            {
                richTextBox1.AppendText("\r\n" + string.Format("文件：{0} 下载失败！",
                    state.FileName));

                state.IsEnd = true;
                return;
            }

            FileStream fs = null;
            try
            {
                // FileMode.Create overwrites any earlier file of the same name in the temp folder.
                fs = new FileStream(strLocalPath + state.FileName, FileMode.Create, FileAccess.Write);
                fs.Write(e.Result, 0, e.Result.Length);
                fs.Flush();
                fs.Close();

                richTextBox1.AppendText("\r\n" + string.Format("文件：{0} 下载完成",
                    state.FileName));
            }
            catch (Exception ex)
            {
                richTextBox1.AppendText("\r\n" + string.Format("文件：{0} 下载失败！{1}",
                    state.FileName, ex.Message));
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }

                fs = null;
                state.IsEnd = true;
            }
        }

        private delegate void SetTextCallback(string text);
        private void SetText(string text)
        {
            if (richTextBox1.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                // Invoke runs SetText again on the UI thread and blocks the caller until the text
                // is set.
                this.Invoke(d, new object[] { text });
            }
            else
            {
                richTextBox1.Text = text;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the progress timer so no tick touches disposed controls.
            timer1.Stop();
            timer1.Enabled = false;

            if (dt != null)
                dt.Dispose();

            if (databaseupdatedt != null)
                databaseupdatedt.Dispose();

            // Ends the message loop, including when the form closes during Load because the
            // configuration failed.
            Application.Exit();
        }

        /// <summary>
        /// 读取本地数据库中的数据库SQL脚本更新历史记录，从远程服务器上读取文件列表的时候会调
        /// </summary>
        /// <returns></returns>
        private DataTable ReadDataBaseUpdateInfoForAccessDataSet(out string strErrMsg)
        {
            // Reads the Access table tbDataBaseManage and returns the filled table, or null with
            // the error text in strErrMsg.
            strErrMsg = "";
            DataTable dt = null;
            OleDbConnection conn = null;
            OleDbDataAdapter da = null;
            string sql = @"select * from tbDataBaseManage";

            try
            {
                conn = new OleDbConnection(strAccessConn);
                conn.Open();

                da = new OleDbDataAdapter(sql, conn);
                dt = new DataTable();
                da.Fill(dt);
                dt.AcceptChanges();

                return dt;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                if (dt != null)
                    dt.Dispose();

                if (da != null)
                    da.Dispose();

                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();

                    conn.Dispose();
                }
                conn = null;
                da = null;
                dt = null;
            }
        }

        /// <summary>
        /// 读取本地下载的脚本文件内容
        /// </summary>
        /// <param name="strFileName">脚本文件名称</param>
        /// <param name="strErrMsg">错误信息</param>
        /// <returns>返回脚本文件的内容</returns>
        private string ReadSqlFileContent(string strFileName, out string strErrMsg)
        {
            // Reads a downloaded script from the temp folder and returns null with a message when
            // the file is missing or cannot be read.
            strErrMsg = "";
            FileStream fs = null;
            byte[] bytes = null;

            //从临时目录中读取脚本文件内容
            if (!System.IO.File.Exists(strLocalPath + strFileName))
            {
                strErrMsg = string.Format("数据库更新脚本文件：{0} 不存在！", strFileName);
                return null;
            }

            try
            {
                fs = new FileStream(strLocalPath + strFileName, FileMode.Open, FileAccess.Read);
                bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);

                // Decodes with Encoding.Default, the system's ANSI code page on .NET Framework.
                return System.Text.Encoding.Default.GetString(bytes);
            }
            catch (Exception ex)
            {
                strErrMsg = string.Format("读取数据库更新脚本文件：{0} 内容失败！{1}", strFileName, ex.Message);
                return null;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }

                fs = null;
                bytes = null; 
            }
        }

        private bool InsertDataBaseUpdateSqlForAccess(string strFileName, out string strErrMsg)
        {
            strErrMsg = "";

            // On null, strErrMsg has already been set by ReadSqlFileContent.
            string strContent = ReadSqlFileContent(strFileName, out strErrMsg);
            if (strContent == null)
                return false;

            //脚本内容为空
            if (strContent.Trim() == "")
            {
                strErrMsg = string.Format("数据库更新脚本文件：{0} 内容为空！", strFileName);
            }

            OleDbConnection conn = null;
            OleDbTransaction trans = null;
            OleDbCommand cmd = null;
            // Splits at every ';'. For example, "A;B;" gives "A", "B" and "", and the empty piece
            // is skipped below.
            string[] statements = strContent.Split(new char[] { ';' });

            try
            {
                conn = new OleDbConnection(strAccessConn);
                conn.Open();

                // All statements and the history row commit together or roll back together.
                trans = conn.BeginTransaction();
                cmd = new OleDbCommand();
                cmd.Connection = conn;
                cmd.Transaction = trans;

                foreach (string str in statements)
                {
                    if (str.Trim() == "")
                        continue;

                    cmd.CommandText = str;
                    cmd.ExecuteNonQuery();
                }

                // OleDb binds '?' by position. The single parameter added here is reused by the
                // insert below because the collection is not cleared.
                cmd.CommandText = "select ID from tbDataBaseManage where SqlFileName=?";
                cmd.Parameters.AddWithValue("@SqlFileName", strFileName);
                object obj = cmd.ExecuteScalar();
                // The history row is added only once per script name, so running a script again
                // adds no duplicate row.
                if (obj == null || obj == DBNull.Value)
                {
                    cmd.CommandText = "insert into tbDataBaseManage(SqlFileName) values(?)";
                    cmd.ExecuteNonQuery();
                }

                trans.Commit();

                return true;
            }
            catch (Exception ex)
            {
                // Undoes every statement in this script before reporting the error.
                if (trans != null)
                    trans.Rollback();

                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                if (trans != null)
                    trans.Dispose();

                if (cmd != null)
                    cmd.Dispose();

                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();

                    conn.Dispose();
                }
                conn = null;
                cmd = null;
                trans = null;
            }
        }

        /// <summary>
        /// 读取本地数据库中的数据库SQL脚本更新历史记录，从远程服务器上读取文件列表的时候会调
        /// </summary>
        /// <returns></returns>
        private DataTable ReadDataBaseUpdateInfoForSqlServerDataSet(out string strErrMsg)
        {
            // Same as the Access reader but over SqlClient. An empty connection string is reported
            // without connecting.
            strErrMsg = "";

            if (strSqlServerConn == "")
            {
                strErrMsg = "数据库连接字符串为空！";
                return null;
            }

            DataTable dt = null;
            SqlConnection conn = null;
            SqlDataAdapter da = null;
            string sql = @"select * from tbDataBaseManage";

            try
            {
                conn = new SqlConnection(strSqlServerConn);
                conn.Open();

                da = new SqlDataAdapter(sql, conn);
                dt = new DataTable();
                da.Fill(dt);
                dt.AcceptChanges();

                return dt;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
                return null;
            }
            finally
            {
                if (dt != null)
                    dt.Dispose();

                if (da != null)
                    da.Dispose();

                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();

                    conn.Dispose();
                }
                conn = null;
                da = null;
                dt = null;
            }
        }

        /// <summary>
        /// Runs a script against SQL Server in one transaction and records its name in
        /// tbDataBaseManage.
        /// </summary>
        private bool InsertDataBaseUpdateSqlForSqlServer(string strFileName, out string strErrMsg)
        {
            strErrMsg = "";

            if (strSqlServerConn == "")
            {
                strErrMsg = "数据库连接字符串为空！";
                return false;
            }

            string strContent = ReadSqlFileContent(strFileName, out strErrMsg);
            if (strContent == null)
                return false;

            //脚本内容为空
            if (strContent.Trim() == "")
            {
                strErrMsg = string.Format("数据库更新脚本文件：{0} 内容为空！", strFileName);
            }

            List<string> statements = new List<string>();
            string statement = "";
            string splittext = "";
            string editText = strContent;
            // GO is a batch separator for client tools, not SQL. The script is split at GO
            // followed by a line break, and the first style found (CRLF, LF or CR) is used for the
            // whole file.
            int index = editText.IndexOf("GO\r\n", StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
                splittext = "GO\r\n";
            else
            {
                index = editText.IndexOf("GO\n", StringComparison.OrdinalIgnoreCase);
                if (index > 0)
                    splittext = "GO\n";
                else
                {
                    index = editText.IndexOf("GO\r", StringComparison.OrdinalIgnoreCase);
                    if (index > 0)
                        splittext = "GO\r";
                }
            }

            // Worked example: "A\r\nGO\r\nB\r\nGO\r\n" finds the separator at 3 and keeps "A\r\n",
            // then keeps "B\r\n" from the rest, and ends with an empty remainder.
            while (index > 0)
            {
                statement = editText.Substring(0, index);
                if (statement.Trim() != "")
                    statements.Add(statement);

                editText = editText.Substring(index + splittext.Length);
                index = editText.IndexOf(splittext, StringComparison.OrdinalIgnoreCase);

            }
            // Text after the last separator, or a script with no separator at all, becomes the
            // final batch.
            if (editText.Trim() != "")
                statements.Add(editText);

            SqlConnection conn = null;
            SqlTransaction trans = null;
            SqlCommand cmd = null;

            try
            {
                conn = new SqlConnection(strSqlServerConn);
                conn.Open();

                // Every batch and the history insert share one transaction.
                trans = conn.BeginTransaction();
                cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.Transaction = trans;

                foreach (string str in statements)
                {
                    if (str.Trim() == "")
                        continue;

                    cmd.CommandText = str;
                    cmd.ExecuteNonQuery();
                }

                // The named parameter added here is reused by the insert that follows.
                cmd.CommandText = "select ID from tbDataBaseManage where SqlFileName=@SqlFileName";
                cmd.Parameters.AddWithValue("@SqlFileName", strFileName);
                object obj = cmd.ExecuteScalar();
                if (obj == null || obj == DBNull.Value)
                {
                    cmd.CommandText = "insert into tbDataBaseManage(SqlFileName) values(@SqlFileName)";
                    cmd.ExecuteNonQuery();
                }

                trans.Commit();

                return true;
            }
            catch (Exception ex)
            {
                // Rolls back every batch of this script before reporting the error.
                if (trans != null)
                    trans.Rollback();

                strErrMsg = ex.Message;
                return false;
            }
            finally
            {
                if (trans != null)
                    trans.Dispose();

                if (cmd != null)
                    cmd.Dispose();

                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();

                    conn.Dispose();
                }
                conn = null;
                cmd = null;
                trans = null;
            }
        }
    }
}
