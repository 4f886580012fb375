/*
 * Tests for MainLogic's exchanges with the department server on local port 1269. The constructor
 * resets the local database, copies the initial server store into out/server/App_Data, removes the
 * PolicyFlies folder and logs in. It then shows a form hosting the RichTextBox that asynchronous
 * jobs write progress into. Tests simulate department actions by rewriting the server's XML store
 * through Store and Save, and they check the local database through Local. Most jobs need Register
 * first; RegistrationEnablesTheServerJobs checks the refusals before it.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ELLALIX.OperationLogic;
using ELLALIX.PolicyFlies;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 与主管部门服务器交换数据的工作，经 MainLogic 对服务器替身（127.0.0.1:1269，须已启动）进行
    /// </summary>
    [Collection("ELLALIX")]
    public class ServerJobsTests : IDisposable
    {
        // 替身中审查机构账号的注册序列号（黑龙江省 23、哈尔滨市 2301）
        private const string SerialNumber = "HLJ2301SC0001";
        private readonly MainLogic m_logic = MainLogic.CreateInstance();
        private readonly Form m_form = new Form();
        private readonly RichTextBox m_box = new RichTextBox();
        /// <summary>
        /// Receives the out error text of every MainLogic call, so each assertion can show it.
        /// </summary>
        private string m_strErrMsg = "";

        // 本文件所在仓库中替身的数据存储；每个测试前用 stubs/server/www/App_Data 的初始数据重置
        internal static string Repo([CallerFilePath] string strFile = "")
        {
            // Two levels up from this file: tests/ServerJobsTests.cs resolves to the repository
            // root.
            return Path.GetDirectoryName(Path.GetDirectoryName(strFile));
        }

        /// <summary>
        /// The server's data files, which the constructor rebuilds before every test.
        /// </summary>
        private static readonly string StoreDir = Path.Combine(Repo(), "out", "server", "App_Data");

        public ServerJobsTests()
        {
            // The local database is reset first, so no registration or project left by an earlier
            // test survives.
            Database.Reset();
            // Existing files are deleted before the copy because File.Copy without overwrite
            // throws when the target already exists.
            foreach (string strFile in Directory.GetFiles(StoreDir))
                File.Delete(strFile);
            foreach (string strFile in Directory.GetFiles(Path.Combine(Repo(), "stubs", "server", "www", "App_Data")))
                File.Copy(strFile, Path.Combine(StoreDir, Path.GetFileName(strFile)));
            // Each test starts without a PolicyFlies folder beside the application.
            if (Directory.Exists(Path.Combine(Application.StartupPath, "PolicyFlies")))
                Directory.Delete(Path.Combine(Application.StartupPath, "PolicyFlies"), true);
            // Some tests change ServerIP, so it is set back here before login.
            m_logic.ServerIP = "http://localhost:1269/";
            Assert.True(m_logic.ValidityUser("admin", "123456", out m_strErrMsg), m_strErrMsg);
            m_form.Controls.Add(m_box);
            // Shown so the box lives in a visible form while Run pumps messages during
            // asynchronous jobs.
            m_form.Show();
        }

        // 给后面的测试留下新的本地库和默认的服务器地址
        public void Dispose()
        {
            m_form.Dispose();
            m_logic.ServerIP = "http://localhost:1269/";
            Database.Reset();
        }

        private static DataSet Store(string strName)
        {
            DataSet ds = new DataSet();
            // ReadSchema restores column types, so stored values compare as int, bool or byte[]
            // rather than as strings.
            ds.ReadXml(Path.Combine(StoreDir, strName + ".xml"), XmlReadMode.ReadSchema);
            return ds;
        }

        private static void Save(DataSet ds, string strName)
        {
            // Writing the schema too keeps the column types intact for the next Store read.
            ds.WriteXml(Path.Combine(StoreDir, strName + ".xml"), XmlWriteMode.WriteSchema);
        }

        private DataTable Local(string strSql)
        {
            // A null table fails the test with the error text from the query.
            DataTable dt = m_logic.GetSystemDictionaryDataTable(strSql, out m_strErrMsg);
            Assert.True(dt != null, m_strErrMsg);
            return dt;
        }

        private void Register()
        {
            // Registers this serial for province 23. Registration also puts the account's company
            // record into the local tbBuildCorpBasicInfo.
            Assert.True(m_logic.DownloadBuildCorpBasicInfo(SerialNumber, "23", out m_strErrMsg), m_strErrMsg);
        }

        // 用新的进度状态开始一次异步下载（进度文字写进窗体上的文本框），等它结束
        private ELLALIXDownLoadDataState Run(Func<ELLALIXDownLoadDataState, bool> start)
        {
            // A new state for every job. IsEnd and Result belong to this run only, and the box is
            // cleared so the text checks see only this job's output.
            ELLALIXDownLoadDataState state = new ELLALIXDownLoadDataState();
            state.UpdateRichTextBox = m_box;
            m_box.Text = "";
            // The start call itself must succeed; the job's outcome is read from state.Result
            // afterwards.
            Assert.True(start(state));
            Wait(() => state.IsEnd);
            return state;
        }

        // 等异步下载结束，其间处理窗体消息
        private static void Wait(Func<bool> done)
        {
            // Polls for at most 60 seconds. Window messages are processed every 20 ms so updates
            // posted to the form can run.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Checks done once more, so a job that never ended fails with the timeout message.
            Assert.True(done(), "等待超时");
        }

        // 新建一个报审项目（含一个标段、一名设计人员、一份材料），返回本地项目编号
        private string NewProject(int nProvinceNum, int nCityNum, string strPrjName, string strPrjCode)
        {
            // Returns the project tables to fill; the new rows are added to these.
            DataSet ds = m_logic.ReadCensorPrjInfo001("001", "-1", "", out m_strErrMsg);
            Assert.True(ds != null, m_strErrMsg);
            DataRow dr = ds.Tables["tbCensorPrjInfo"].NewRow();
            // PrjNum -1 marks a new row. SaveCensorPrjInfo writes the assigned local number back
            // into the row, which is why the method reads dr["PrjNum"] after saving.
            dr["PrjNum"] = -1;
            dr["PrjName"] = strPrjName;
            dr["PrjCode"] = strPrjCode;
            dr["CensorTypeNum"] = "001";
            dr["CensorStateNum"] = "001";
            dr["RecStateNum"] = "001";
            // Province and city numbers decide the upload route: 23 goes to the city department,
            // while 33 asks the user to choose a review agency.
            dr["ProvinceNum"] = nProvinceNum;
            dr["CityNum"] = nCityNum;
            ds.Tables["tbCensorPrjInfo"].Rows.Add(dr);
            // Adds one child row each to sub-projects, designers and documents, so the upload also
            // carries child data.
            ds.Tables["tbCensorSubPrjInfo"].Rows.Add(ds.Tables["tbCensorSubPrjInfo"].NewRow());
            ds.Tables["tbCensorSubPrjInfo"].Rows[0]["SubPrjName"] = "1号楼";
            ds.Tables["tbPrjDesignEconUserInfo"].Rows.Add(ds.Tables["tbPrjDesignEconUserInfo"].NewRow());
            ds.Tables["tbPrjDesignEconUserInfo"].Rows[0]["UserName"] = "张工";
            ds.Tables["tbCensorPrjDocInfoDetail"].Rows.Add(ds.Tables["tbCensorPrjDocInfoDetail"].NewRow());
            ds.Tables["tbCensorPrjDocInfoDetail"].Rows[0]["DocName"] = "勘察合同";
            Assert.True(m_logic.SaveCensorPrjInfo(dr, ds, out m_strErrMsg), m_strErrMsg);
            return dr["PrjNum"].ToString();
        }

        private void Upload(string strPrjNum, int nLevel)
        {
            DataSet outDS;
            bool bUpload;
            // Both the call and bUpload must come back true.
            Assert.True(m_logic.UploadCensorProjectInfo(strPrjNum, nLevel, out outDS, out bUpload, out m_strErrMsg), m_strErrMsg);
            Assert.True(bUpload);
        }

        [Fact]
        public void RegistrationEnablesTheServerJobs()
        {
            DataSet ds;
            bool bUpload;
            string strFile = Path.Combine(Path.GetTempPath(), "hlj_2023_015.doc");
            // Before Register, each server job returns false with the not-registered prefix. The
            // attachment download differs and reports its own product-not-registered message.
            Assert.False(m_logic.UploadCensorProjectInfo("1", 1, out ds, out bUpload, out m_strErrMsg));
            Assert.StartsWith("您还未进行软件注册", m_strErrMsg);
            Assert.False(m_logic.UploadFirstCensorInfo("1", true, out m_strErrMsg));
            Assert.StartsWith("您还未进行软件注册", m_strErrMsg);
            Assert.False(m_logic.DownloadPrjDocData("23", out m_strErrMsg));
            Assert.StartsWith("您还未进行软件注册", m_strErrMsg);
            Assert.False(m_logic.DownloadCorpBasicInfoData("23", out m_strErrMsg));
            Assert.StartsWith("您还未进行软件注册", m_strErrMsg);
            Assert.False(m_logic.DownloadCenSorShipBasicInfoData("23", out m_strErrMsg));
            Assert.StartsWith("您还未进行软件注册", m_strErrMsg);
            Assert.False(m_logic.UploadBuildCorpBasicInfo("23", out m_strErrMsg));
            Assert.StartsWith("您还未进行软件注册", m_strErrMsg);
            Assert.False(m_logic.DownloadLocalInfoInfoDataSet("23", out m_strErrMsg));
            Assert.StartsWith("您还未进行软件注册", m_strErrMsg);
            Assert.False(m_logic.DownloadLocalLinkFileInfo("23", "230000001", "hlj_2023_015.doc", strFile, out m_strErrMsg));
            Assert.Equal("产品还未注册！", m_strErrMsg);

            // 不存在的序列号、别省的序列号都不能注册
            Assert.False(m_logic.DownloadBuildCorpBasicInfo("HLJ2301SC9999", "23", out m_strErrMsg));
            Assert.Equal("注册序列号不正确，或与所在省份不符！", m_strErrMsg);
            Assert.False(m_logic.DownloadBuildCorpBasicInfo("ZJ3301SC0002", "23", out m_strErrMsg));
            // A serial from another province is refused as well, and after both failures the
            // current serial number is still empty.
            Assert.Equal("", m_logic.CurrentUserInfo.SerialNumber);

            Register();
            Assert.Equal(SerialNumber, m_logic.CurrentUserInfo.SerialNumber);
            // CorpCode is taken from the server's account record.
            Assert.Equal("12230100-7", m_logic.CurrentUserInfo.CorpCode);
            DataTable dt = Local("select * from tbBuildCorpBasicInfo");
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal(SerialNumber, dt.Rows[0]["SerialNumber"]);
            // Local state 002 is what lets DownloadCorpBasicInfoData proceed;
            // ReportingTheCorpRecordLiftsTheNotReportedGate shows the refusal at 001.
            Assert.Equal("002", dt.Rows[0]["RecStateNum"]);
            Assert.True(m_logic.DownloadCorpBasicInfoData("23", out m_strErrMsg), m_strErrMsg);

            // 上报本单位信息：服务器上的记录随之改变
            ds = m_logic.ReadBuildCorpBasicInfoDataSet(out m_strErrMsg);
            // The phone number is changed in the local record, saved, then uploaded. The server
            // store must then hold the new value for this serial.
            ds.Tables["tbBuildCorpBasicInfo"].Rows[0]["LinkPhone"] = "0451-86209999";
            Assert.True(m_logic.UpdateBuildCorpBasicInfo(ds, out m_strErrMsg), m_strErrMsg);
            Assert.True(m_logic.UploadBuildCorpBasicInfo("23", out m_strErrMsg), m_strErrMsg);
            Assert.Equal("0451-86209999", Store("tbBuildCorpBasicInfo").Tables[0].Select("SerialNumber='" + SerialNumber + "'")[0]["LinkPhone"]);
            // The same account is refused when it reports under another province code.
            Assert.False(m_logic.UploadBuildCorpBasicInfo("33", out m_strErrMsg));
        }

        [Fact]
        public void ServerRefusesClientThatIsNoAccount()
        {
            // Without Register, the asynchronous message job ends with Result false and writes the
            // server's refusal into the box.
            Assert.False(Run(state => m_logic.DownLoadReciveMessageDataSet("23", state)).Result);
            Assert.Contains("您还未进行软件注册！远程服务器拒绝了本次操作！", m_box.Text);
        }

        [Fact]
        public void ReportingTheCorpRecordLiftsTheNotReportedGate()
        {
            // 替身中大庆的审查机构账号还未上报本单位信息（001）
            Assert.True(m_logic.DownloadBuildCorpBasicInfo("HLJ2306SC0003", "23", out m_strErrMsg), m_strErrMsg);
            // Registered with state 001, the company download is refused. Uploading the company
            // record sets the local state to 002, and the download then succeeds.
            Assert.False(m_logic.DownloadCorpBasicInfoData("23", out m_strErrMsg));
            Assert.StartsWith("单位基本信息还未进行上报！", m_strErrMsg);
            Assert.True(m_logic.UploadBuildCorpBasicInfo("23", out m_strErrMsg), m_strErrMsg);
            Assert.Equal("002", Local("select RecStateNum from tbBuildCorpBasicInfo").Rows[0][0]);
            Assert.True(m_logic.DownloadCorpBasicInfoData("23", out m_strErrMsg), m_strErrMsg);
        }

        [Fact]
        public void ServerAddressComesFromNameServer()
        {
            string strXml = Path.Combine(Application.StartupPath, "ELLALIX.xml");
            // The settings file is saved here and restored in finally, because GetServerUrl
            // rewrites it.
            string strOld = File.ReadAllText(strXml);
            DataSet ds = Store("tbServerUrl");
            // The name-server row with ID 1 gets a URL without a trailing slash. Both ServerIP and
            // the settings file are expected to have one appended.
            ds.Tables[0].Select("ID=1")[0]["ServerUrl"] = "http://127.0.0.1:1269";
            Save(ds, "tbServerUrl");
            try
            {
                Assert.True(m_logic.GetServerUrl(out m_strErrMsg), m_strErrMsg);
                Assert.Equal("http://127.0.0.1:1269/", m_logic.ServerIP);
                XmlDocument doc = new XmlDocument();
                doc.Load(strXml);
                Assert.Equal("http://127.0.0.1:1269/", doc.DocumentElement["Setup"].GetAttribute("ServerIP"));
                Assert.Equal("1", doc.DocumentElement["Setup"].GetAttribute("ProvinceID"));
            }
            finally
            {
                File.WriteAllText(strXml, strOld);
            }
        }

        [Fact]
        public void DictionariesDownload()
        {
            Register();
            Assert.True(m_logic.DownloadPrjDocData("23", out m_strErrMsg), m_strErrMsg);
            // The counts come from the initial server data for province 23: 11 types, 4 subtypes
            // and 7 documents.
            Assert.Equal(11, Local("select * from tbPrjDocTypeDic where ProvinceNum=23").Rows.Count);
            Assert.Equal("勘察任务书", Local("select * from tbPrjDocTypeDic where PrjDocTypeNum='104'").Rows[0]["PrjDocTypeName"]);
            Assert.Equal(4, Local("select * from tbPrjDocSubTypeDic").Rows.Count);
            Assert.Equal(7, Local("select * from TBPRJDOCDIC").Rows.Count);
            // 有一行写不进本地库时整个下载回滚，本地字典保持原样
            DataSet ds = Store("tbPrjDocDic");
            // ImportRow duplicates the first document row in the server store; this duplicate is
            // the row that cannot be written locally.
            ds.Tables["TBPRJDOCDIC"].ImportRow(ds.Tables["TBPRJDOCDIC"].Rows[0]);
            Save(ds, "tbPrjDocDic");
            Assert.False(m_logic.DownloadPrjDocData("23", out m_strErrMsg));
            Assert.Equal(11, Local("select * from tbPrjDocTypeDic where ProvinceNum=23").Rows.Count);
            Assert.Equal(7, Local("select * from TBPRJDOCDIC").Rows.Count);

            // 第二次下载时已有的单位按单位代码更新
            Assert.True(m_logic.DownloadCorpBasicInfoData("23", out m_strErrMsg), m_strErrMsg);
            // The first download brings in three companies.
            Assert.Equal(3, Local("select * from tbCorpBasicInfo").Rows.Count);
            ds = Store("tbCorpBasicInfo");
            // One company's phone is changed on the server. After the second download there are
            // still three rows, now carrying the new phone.
            ds.Tables[0].Select("FullCorpCode='12230000-4'")[0]["LinkPhone"] = "0451-86289999";
            Save(ds, "tbCorpBasicInfo");
            Assert.True(m_logic.DownloadCorpBasicInfoData("23", out m_strErrMsg), m_strErrMsg);
            DataTable dt = Local("select * from tbCorpBasicInfo order by FullCorpCode");
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal("哈尔滨工业大学建筑设计研究院", dt.Rows[0]["CorpName"]);
            Assert.Equal("0451-86289999", dt.Rows[0]["LinkPhone"]);
            Assert.Equal("91230100MA18W2E41X", dt.Rows[2]["FullCorpCode"]);

            Assert.True(m_logic.DownloadCenSorShipBasicInfoData("23", out m_strErrMsg), m_strErrMsg);
            ds = Store("tbCensorDepartInfo");
            // The review-agency download follows the same rule: an edited contact replaces the old
            // one without adding a row.
            ds.Tables[0].Select("FullCorpCode='12230000-1'")[0]["LinkMan"] = "马静";
            Save(ds, "tbCensorDepartInfo");
            Assert.True(m_logic.DownloadCenSorShipBasicInfoData("23", out m_strErrMsg), m_strErrMsg);
            dt = Local("select * from tbCensorDepartInfo order by FullCorpCode");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("黑龙江省建设工程施工图审查中心", dt.Rows[0]["DepartName"]);
            Assert.Equal("马静", dt.Rows[0]["LinkMan"]);
        }

        [Fact]
        public void ProjectUploadFollowsTheRoute()
        {
            Register();
            // 黑龙江哈尔滨的项目报市级主管部门
            string strPrj1 = NewProject(23, 2301, "哈尔滨市第一中学教学楼", "HRB-2024-001");
            // Level 3 upload: the server assigns ServerPrjNum 1 and local state 002 with a receive
            // date is set. The stored project gets the city department's code and name.
            Upload(strPrj1, 3);
            DataRow prj = Local("select * from tbCensorPrjInfo where PrjNum=" + strPrj1).Rows[0];
            Assert.Equal(1, prj["ServerPrjNum"]);
            Assert.Equal("002", prj["RecStateNum"]);
            Assert.IsType<DateTime>(prj["ReceiveCrePrjDate"]);
            Assert.Equal(1, Local("select * from tbCensorSubPrjInfo where PrjNum=" + strPrj1).Rows[0]["ServerSubPrjNum"]);
            DataRow stored = Store("tbCensorPrjInfo").Tables["tbCensorPrjInfo"].Select("ServerPrjNum=1")[0];
            Assert.Equal("230100001", stored["FullCorpCode"]);
            Assert.Equal("哈尔滨市住房和城乡建设局", stored["ManageDepartName"]);
            // Writes the department returned by the server into the local project.
            Assert.True(m_logic.SaveCensorProjectManageDepartInfo(strPrj1, "230100001", "哈尔滨市住房和城乡建设局", out m_strErrMsg), m_strErrMsg);
            Assert.Equal("哈尔滨市住房和城乡建设局", Local("select * from tbCensorPrjInfo where PrjNum=" + strPrj1).Rows[0]["ManageDepartName"]);

            // 浙江的项目由报审单位选择审查机构
            string strPrj2 = NewProject(33, 3301, "杭州市滨江区文化中心", "HZ-2024-007");
            // Dialogs.WhileModal runs the upload and handles the modal chooser. The chooser must
            // list two agencies; the second is selected and confirmed.
            Dialogs.WhileModal(() => Upload(strPrj2, 2), form =>
            {
                DataGridView grid = (DataGridView)form.Controls.Find("dataGridView1", true)[0];
                Assert.Equal(2, grid.Rows.Count);
                grid.CurrentCell = grid.Rows[1].Cells[0];
                ((Button)form.Controls.Find("button1", true)[0]).PerformClick();
            });
            stored = Store("tbCensorPrjInfo").Tables["tbCensorPrjInfo"].Select("ServerPrjNum=2")[0];
            // The chosen agency's code and name are stored on the server, and FullCorpCode stays
            // empty on this route.
            Assert.Equal("12330100-2", stored["ReportDepFullCorpCode"]);
            Assert.Equal("杭州市建筑工程施工图审查中心", stored["CenSorShipName"]);
            Assert.Equal("", stored["FullCorpCode"]);
            Assert.True(m_logic.SaveCensorProjectCenSorShipInfo(strPrj2, "12330100-2", "杭州市建筑工程施工图审查中心", out m_strErrMsg), m_strErrMsg);
            prj = Local("select * from tbCensorPrjInfo where PrjNum=" + strPrj2).Rows[0];
            Assert.Equal("杭州市建筑工程施工图审查中心", prj["CenSorShipName"]);
            Assert.Equal(2, prj["ServerPrjNum"]);

            // 改名后再次上报：服务器按 SingleKey 更新原项目
            DataSet ds = m_logic.ReadCensorPrjInfo001("001", strPrj1, "", out m_strErrMsg);
            ds.Tables["tbCensorPrjInfo"].Rows[0]["PrjName"] = "哈尔滨市第一中学综合楼";
            // Saves only the edited project row; the null DataSet means no child tables are saved.
            Assert.True(m_logic.SaveCensorPrjInfo(ds.Tables["tbCensorPrjInfo"].Rows[0], null, out m_strErrMsg), m_strErrMsg);
            Upload(strPrj1, 3);
            ds = Store("tbCensorPrjInfo");
            // The server still holds two projects and one sub-project for project 1, and the local
            // ServerPrjNum stays 1, so the second upload updated the project instead of adding
            // one.
            Assert.Equal(2, ds.Tables["tbCensorPrjInfo"].Rows.Count);
            Assert.Equal("哈尔滨市第一中学综合楼", ds.Tables["tbCensorPrjInfo"].Select("ServerPrjNum=1")[0]["PrjName"]);
            Assert.Equal(1, ds.Tables["tbCensorSubPrjInfo"].Select("ServerPrjNum=1").Length);
            Assert.Equal(1, Local("select * from tbCensorPrjInfo where PrjNum=" + strPrj1).Rows[0]["ServerPrjNum"]);
        }

        [Fact]
        public void SearchPageFindsUploadedProjects()
        {
            Register();
            Upload(NewProject(23, 2301, "哈尔滨市第一中学教学楼", "HRB-2024-001"), 3);
            WebClient client = new WebClient();
            client.Encoding = Encoding.UTF8;
            string strPage = client.DownloadString(m_logic.ServerIP + "SearchForm.aspx?key=" + Uri.EscapeDataString("第一中学"));
            Assert.Contains("<td>哈尔滨市第一中学教学楼</td><td>HRB-2024-001</td><td>哈尔滨市住房和城乡建设局</td>", strPage);
            Assert.Contains("<td>待受理</td>", strPage);
            Assert.Contains("共找到 1 个项目", client.DownloadString(m_logic.ServerIP + "SearchForm.aspx?key=HRB-2024-001"));
            Assert.Contains("共找到 0 个项目", client.DownloadString(m_logic.ServerIP + "SearchForm.aspx?key=HRB-2024-999"));
        }

        [Fact]
        public void ReviewResultsUpdateLocalProjects()
        {
            Register();
            string strPrj = NewProject(23, 2301, "哈尔滨市第一中学教学楼", "HRB-2024-001");
            // Level 1 upload; the department name comes back as the provincial one.
            Upload(strPrj, 1);
            // 上报后增加一个标段，再次上报：它的服务器编号不与本项目已有的重复
            DataTable sub = m_logic.ReadCensorPrjInfo001("001", strPrj, "", out m_strErrMsg).Tables["tbCensorSubPrjInfo"];
            DataRow drSub = sub.NewRow();
            drSub["PrjNum"] = strPrj;
            drSub["SubPrjName"] = "2号楼";
            sub.Rows.Add(drSub);
            Assert.True(m_logic.SaveCensorSubPrjInfo(drSub, out m_strErrMsg), m_strErrMsg);
            Upload(strPrj, 1);
            // 主管部门受理并审查合格
            DataSet ds = Store("tbCensorPrjInfo");
            // The server store is edited as the department would: state 013, an acceptance opinion
            // and a renamed first sub-project.
            ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorStateNum"] = "013";
            ds.Tables["tbCensorPrjInfo"].Rows[0]["AcceptOpinion"] = "资料齐全，予以受理。";
            ds.Tables["tbCensorSubPrjInfo"].Select("SubPrjName='1号楼'")[0]["SubPrjName"] = "1号教学楼";
            Save(ds, "tbCensorPrjInfo");

            Assert.True(Run(state => m_logic.ReceiveCenSorProjectInfo("23", state)).Result, m_box.Text);
            Assert.Contains("保存项目：哈尔滨市第一中学教学楼 审查信息成功！", m_box.Text);
            DataRow prj = Local("select * from tbCensorPrjInfo where PrjNum=" + strPrj).Rows[0];
            // Server state 013 is stored locally as 004. The opinion, the department and the
            // sub-project's new name arrive too, and both sub-projects remain.
            Assert.Equal("004", prj["CensorStateNum"]);
            Assert.Equal("资料齐全，予以受理。", prj["AcceptOpinion"]);
            Assert.Equal("黑龙江省住房和城乡建设厅", prj["ManageDepartName"]);
            DataTable dt = Local("select * from tbCensorSubPrjInfo where PrjNum=" + strPrj + " order by SubPrjNum");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("1号教学楼", dt.Rows[0]["SubPrjName"]);
            Assert.Equal("2号楼", dt.Rows[1]["SubPrjName"]);
            // 再次上报不改主管部门的审查结果
            Upload(strPrj, 1);
            ds = Store("tbCensorPrjInfo");
            Assert.Equal("013", ds.Tables["tbCensorPrjInfo"].Rows[0]["CensorStateNum"]);
            Assert.Equal("资料齐全，予以受理。", ds.Tables["tbCensorPrjInfo"].Rows[0]["AcceptOpinion"]);
            // A second receive keeps the local state at 004.
            Assert.True(Run(state => m_logic.ReceiveCenSorProjectInfo("23", state)).Result, m_box.Text);
            Assert.Equal("004", Local("select * from tbCensorPrjInfo where PrjNum=" + strPrj).Rows[0]["CensorStateNum"]);
        }

        [Fact]
        public void FirstCensorUploadAndResults()
        {
            Register();
            // Returns the tbFirstCensor table to fill. The new row's empty Row_GUID is replaced on
            // save, which is why the GUID is read from the row afterwards.
            DataSet ds = m_logic.ReadFirstCensorInfo("", out m_strErrMsg);
            DataRow dr = ds.Tables["tbFirstCensor"].NewRow();
            dr["Row_GUID"] = "";
            dr["PrjCode"] = "CB-2024-003";
            dr["PrjName"] = "哈尔滨市松北区体育馆";
            dr["SHZTNum"] = 0;
            ds.Tables["tbFirstCensor"].Rows.Add(dr);
            Assert.True(m_logic.SaveFirstCensorInfo(dr, null, out m_strErrMsg), m_strErrMsg);
            string strGuid = dr["Row_GUID"].ToString();

            Assert.True(m_logic.UploadFirstCensorInfo(strGuid, false, out m_strErrMsg), m_strErrMsg);
            // Uploading moves SHZTNum from 0 to 1, both locally and on the server. The server also
            // fills in the department name.
            Assert.Equal(1, Local("select * from tbFirstCensor").Rows[0]["SHZTNum"]);
            DataSet store = Store("tbFirstCensor");
            Assert.Equal("哈尔滨市住房和城乡建设局", store.Tables[0].Rows[0]["FCDepartName"]);
            Assert.Equal(1, store.Tables[0].Rows[0]["SHZTNum"]);
            // 主管部门审查之前接收：本地仍为已报送，以后还会再接收
            Assert.True(Run(state => m_logic.ReceiveFirstCensorInfo("23", state)).Result, m_box.Text);
            Assert.Equal(1, Local("select * from tbFirstCensor").Rows[0]["SHZTNum"]);
            // 主管部门审查通过
            store.Tables[0].Rows[0]["SHZTNum"] = 2;
            store.Tables[0].Rows[0]["SHYJ"] = "同意。";
            store.Tables[0].Rows[0]["FCFileNum"] = "哈建审〔2024〕15号";
            Save(store, "tbFirstCensor");
            // 本地还是已报送时再次上报，不改主管部门的审查结果
            Assert.True(m_logic.UploadFirstCensorInfo(strGuid, false, out m_strErrMsg), m_strErrMsg);
            store = Store("tbFirstCensor");
            Assert.Equal(2, store.Tables[0].Rows[0]["SHZTNum"]);
            Assert.Equal("同意。", store.Tables[0].Rows[0]["SHYJ"]);
            Assert.Equal("哈建审〔2024〕15号", store.Tables[0].Rows[0]["FCFileNum"]);

            // Receiving now copies state, file number, opinion and department name into the local
            // row.
            Assert.True(Run(state => m_logic.ReceiveFirstCensorInfo("23", state)).Result, m_box.Text);
            DataRow row = Local("select * from tbFirstCensor").Rows[0];
            Assert.Equal(2, row["SHZTNum"]);
            Assert.Equal("哈建审〔2024〕15号", row["FCFileNum"]);
            Assert.Equal("同意。", row["SHYJ"]);
            Assert.Equal("哈尔滨市住房和城乡建设局", row["FCDepartName"]);

            // 清空本机数据库后没有单位基本信息：上报给出提示
            Assert.True(m_logic.ClearCurrentDB(out m_strErrMsg), m_strErrMsg);
            // The same row is saved into the cleared database. With no company record left, the
            // upload is refused.
            Assert.True(m_logic.SaveFirstCensorInfo(dr, null, out m_strErrMsg), m_strErrMsg);
            Assert.False(m_logic.UploadFirstCensorInfo(strGuid, false, out m_strErrMsg));
            Assert.Equal("单位基本信息为空！不能进行上报。", m_strErrMsg);
        }

        [Fact]
        public void PublishedDocumentsAndAttachments()
        {
            Register();
            // Nine published documents come back. In document order, the last has parent 3 and
            // province 23.
            Assert.True(m_logic.DownloadLocalInfoInfoDataSet("23", out m_strErrMsg), m_strErrMsg);
            DataTable dt = Local("select * from tbRegionPubDoc order by RegionPubDocNum");
            Assert.Equal(9, dt.Rows.Count);
            Assert.Equal("建筑防火通用规范", dt.Rows[8]["RegionPubDocName"]);
            Assert.Equal(3, dt.Rows[8]["ParentNum"]);
            Assert.Equal(23, dt.Rows[8]["ProvinceNum"]);
            // A second download leaves the count at nine rather than adding rows again.
            Assert.True(m_logic.DownloadLocalInfoInfoDataSet("23", out m_strErrMsg), m_strErrMsg);
            Assert.Equal(9, Local("select * from tbRegionPubDoc").Rows.Count);

            // 附件第一次从服务器下载，以后从本地副本导出
            string strFile = Path.Combine(Path.GetTempPath(), "hlj_2024_006.doc");
            Assert.True(m_logic.DownloadLocalLinkFileInfo("23", "230000001", "hlj_2024_006.doc", strFile, out m_strErrMsg), m_strErrMsg);
            Assert.StartsWith("关于开展2024年度施工图审查质量检查的通知", File.ReadAllText(strFile));
            File.Delete(strFile);
            // With ServerIP changed, exporting the same file again still succeeds. A file never
            // fetched before fails.
            m_logic.ServerIP = "http://127.0.0.1:9/";
            Assert.True(m_logic.DownloadLocalLinkFileInfo("23", "230000001", "hlj_2024_006.doc", strFile, out m_strErrMsg), m_strErrMsg);
            Assert.True(File.Exists(strFile));
            Assert.False(m_logic.DownloadLocalLinkFileInfo("23", "230000001", "hlj_2023_015.doc", strFile, out m_strErrMsg));

            // 列表的“导出附件”按钮：没有选中记录时提示
            using (LocalInfoListForm form = new LocalInfoListForm())
            {
                // Mode 1 list is shown so the toolbar and grid exist for the button click.
                form.InitDataShow(1);
                form.Show();
                ToolStripItem button = ((ToolStrip)form.Controls.Find("toolStrip1", true)[0]).Items["toolStripButton1"];
                Assert.Equal("导出附件", button.Text);
                ((DataGridView)form.Controls.Find("dataGridView1", true)[0]).ClearSelection();
                // With no row selected, the click shows a message box, and Dialogs.Read returns
                // its text.
                Assert.Equal("请选择需要导出的记录！", Dialogs.Read(button.PerformClick, Dialogs.MessageText));
            }
        }

        [Fact]
        public void MessagesAreReceivedOnce()
        {
            Register();
            // The first receive stores two messages, marks them received on the server and sets
            // MessageCount to 2.
            Assert.True(Run(state => m_logic.DownLoadReciveMessageDataSet("23", state)).Result, m_box.Text);
            Assert.Contains("更新接收消息在远程服务器上的标识成功！", m_box.Text);
            DataTable dt = Local("select * from tbMessage order by MESSAGENUM");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("黑龙江省住房和城乡建设厅", dt.Rows[0]["MANAGEDEPARTNAME"]);
            Assert.Equal("系统消息", dt.Rows[1]["MANAGEDEPARTNAME"]);
            Assert.Equal(2, m_logic.CurrentUserInfo.MessageCount);

            // 已接收的消息服务器不再发送
            Assert.False(Run(state => m_logic.DownLoadReciveMessageDataSet("23", state)).Result);
            Assert.Contains("没有新的消息！", m_box.Text);

            // 后台接收：主管部门重发第 2 条，本地删掉的又收回来
            Assert.True(m_logic.DeleteMessage("2", out m_strErrMsg), m_strErrMsg);
            DataSet ds = Store("tbMessage");
            ds.Tables[0].Select("MESSAGENUM=2")[0]["IsReceived"] = false;
            Save(ds, "tbMessage");
            m_logic.AsyncReciveMessage();
            // Polls the server store until message 2 is marked received. A read that hits a partly
            // written file throws XmlException and counts as not done yet.
            Wait(delegate
            {
                try
                {
                    return (bool)Store("tbMessage").Tables[0].Select("MESSAGENUM=2")[0]["IsReceived"];
                }
                catch (XmlException)
                {
                    return false;
                }
            });
            Assert.Equal(2, Local("select * from tbMessage").Rows.Count);
            // Only message 2 comes back, and message 3 in the store stays unreceived.
            Assert.False((bool)Store("tbMessage").Tables[0].Select("MESSAGENUM=3")[0]["IsReceived"]);
        }

        [Fact]
        public void SignaturePicturesUpload()
        {
            DataSet ds = m_logic.GetDicDataSet(new string[] { "tbNoRegSigPic" }, out m_strErrMsg);
            DataRow dr = ds.Tables[0].NewRow();
            dr["sigpicnum"] = "HLJ-QZ-0001";
            dr["personname"] = "赵明";
            dr["personcard"] = "230103198001011234";
            dr["corpname"] = "黑龙江省建筑设计研究院";
            // A four-byte picture is enough to check that binary data reaches the server
            // unchanged.
            dr["SigPic"] = new byte[] { 1, 2, 3, 4 };
            ds.Tables[0].Rows.Add(dr);
            // Saves the new row locally; the following read must return exactly one pending row.
            Assert.True(m_logic.DoneNoRegSigPicBuBao(0, ds, out m_strErrMsg), m_strErrMsg);
            DataTable dt = m_logic.GetNoRegSigPicBuBaoDataSet("", out m_strErrMsg);
            Assert.Equal(1, dt.Rows.Count);

            // Signature pictures go to NoRegSigPicIP, which is separate from ServerIP, so it is
            // pointed at the same server here.
            m_logic.NoRegSigPicIP = "http://127.0.0.1:1269/";
            Assert.True(m_logic.UpLoadBeiAnSigPicData(dt.DataSet, out m_strErrMsg), m_strErrMsg);
            DataRow stored = Store("tbNoRegSigPic").Tables[0].Rows[0];
            Assert.Equal("赵明", stored["personname"]);
            // The stored picture must match the uploaded bytes, read back as byte[] through the
            // saved schema.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, (byte[])stored["sigpic"]);
        }
    }
}
