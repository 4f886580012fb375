/*
 * Drives the client's WinForms screens as a user would: each test resets the database, fills the
 * login form and clicks its accept button, then opens modules from the main window's left tool box
 * and works their controls by designer name. Controls are located with Controls.Find. Protected
 * On... handlers are invoked by reflection, so the same event path as a mouse click or key press
 * runs. Dialogs.Read captures and closes the windows a click opens. Sharing the ELLALIX xUnit
 * collection keeps these tests from running in parallel with the business-layer tests.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using ELLALIX;
using ELLALIX.CensorPrjQuery;
using ELLALIX.Controls;
using ELLALIX.OperationLogic;
using ELLALIX.PolicyFlies;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// ELLALIX 的界面：登录、主窗口左侧功能列表打开的各模块
    /// </summary>
    [Collection("ELLALIX")]
    public class ClientScreenTests
    {
        // 登录窗体，填入用户名和密码后点“登录”
        private static LoginForm Login(string strUser, string strPwd)
        {
            Database.Reset();
            LoginForm login = new LoginForm();
            // Find with searchAll true also searches nested containers; indexing [0] throws when
            // no control has the name, so a renamed designer field fails the test here.
            login.Controls.Find("textBox1", true)[0].Text = strUser;
            login.Controls.Find("textBox2", true)[0].Text = strPwd;
            login.Show();
            return login;
        }

        // 调用控件受保护的 OnXxx，走与鼠标点击相同的事件路径
        private static void Raise(object target, string strMethod, EventArgs e)
        {
            // Inherited protected methods are found with Instance and NonPublic, so OnClick
            // declared on Control works for any control passed in; a misspelled name yields null
            // and Invoke then throws.
            target.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { e });
        }

        private static MainForm LoggedInMainForm()
        {
            // The login form is disposed before MainForm is created, and the DialogResult check
            // stops the test here if login fails, so a later failure points at the module under
            // test.
            using (LoginForm login = Login("admin", "123456"))
            {
                ((Button)login.AcceptButton).PerformClick();
                Assert.Equal(DialogResult.OK, login.DialogResult);
            }
            MainForm main = new MainForm();
            main.Show();
            return main;
        }

        // 点左侧功能项，返回右侧打开的模块窗体
        private static Form Open(MainForm main, string strItem)
        {
            ToolBoxItem item = null;
            // Only direct children of the main form are searched for toolBox1; the last item whose
            // Text matches wins, and if none matches, item stays null and Raise throws.
            foreach (ToolBoxItem tbi in main.Controls.Find("toolBox1", false)[0].Controls)
            {
                if (tbi.Text == strItem)
                    item = tbi;
            }
            Raise(item, "OnClick", EventArgs.Empty);
            // Panel1 must hold exactly one control after each open, so opening a module leaves no
            // earlier module behind; opening three modules in a row in one test relies on this.
            Assert.True(item.Selected);
            Control panel = main.Controls.Find("panel1", false)[0];
            Assert.Equal(1, panel.Controls.Count);
            return (Form)panel.Controls[0];
        }

        private static ToolStripItem Tool(Form form, string strName)
        {
            return ((ToolStrip)form.Controls.Find("toolStrip1", true)[0]).Items[strName];
        }

        private static string[] Titles(Form form)
        {
            DataGridView grid = (DataGridView)form.Controls.Find("dataGridView1", true)[0];
            string[] titles = new string[grid.Rows.Count];
            for (int i = 0; i < titles.Length; i++)
                titles[i] = grid.Rows[i].Cells["Column1"].Value.ToString();
            return titles;
        }

        [Fact]
        public void WrongPasswordIsRefusedAndAdminLogsIn()
        {
            using (LoginForm login = Login("admin", "000000"))
            {
                Button button = (Button)login.AcceptButton;
                Assert.Equal("密码错误！", Dialogs.Read(button.PerformClick, Dialogs.MessageText));
                Assert.Equal(DialogResult.None, login.DialogResult);
                login.Controls.Find("textBox2", true)[0].Text = "123456";
                button.PerformClick();
                Assert.Equal(DialogResult.OK, login.DialogResult);
            }
        }

        [Fact]
        public void DocumentListsSearchAndShowDetails()
        {
            using (MainForm main = LoggedInMainForm())
            {
                Assert.Equal(new[] { "哈尔滨市施工图审查实施细则", "黑龙江省建设工程勘察设计管理条例" }, Titles(Open(main, "地方规定")));
                Assert.Equal("标准规范查询", Open(main, "标准规范").Text);
                Form form = Open(main, "政策发文");
                Assert.Equal("政策发文查询", form.Text);
                Assert.Equal(2, Titles(form).Length);
                ComboBox province = (ComboBox)form.Controls.Find("comboBox1", true)[0];
                Assert.Equal(4, province.Items.Count);

                // 快速查找：标题文字用查找按钮，日期用回车
                ToolStripTextBox quick = (ToolStripTextBox)Tool(form, "toolStripTextBox1");
                quick.Text = "管理办法";
                Tool(form, "toolStripButton9").PerformClick();
                Assert.Equal(new[] { "黑龙江省施工图审查机构管理办法" }, Titles(form));
                quick.Text = "2023-03-15";
                // The key press goes to the TextBox hosted by the ToolStripTextBox, the control
                // that receives keyboard input; '\r' is what Enter produces.
                Raise(quick.TextBox, "OnKeyPress", new KeyPressEventArgs('\r'));
                Assert.Equal(new[] { "关于进一步加强施工图设计文件审查工作的通知" }, Titles(form));
                Tool(form, "toolStripButton3").PerformClick();
                Assert.Equal("", quick.Text);
                Assert.Equal(2, Titles(form).Length);

                // 详细查询：标题、省份、关键字、分类和起始日期，再单给截止日期
                form.Controls.Find("textBox1", true)[0].Text = "通知";
                province.SelectedIndex = province.FindStringExact("黑龙江省");
                form.Controls.Find("textBox2", true)[0].Text = "质量";
                form.Controls.Find("textBox3", true)[0].Text = "通知";
                DateEdit from = (DateEdit)form.Controls.Find("dateEdit1", true)[0];
                from.DateTime = new DateTime(2023, 3, 15);
                Button query = (Button)form.Controls.Find("button1", true)[0];
                query.PerformClick();
                Assert.Equal(new[] { "关于进一步加强施工图设计文件审查工作的通知" }, Titles(form));
                form.Controls.Find("textBox1", true)[0].Text = "";
                form.Controls.Find("textBox2", true)[0].Text = "";
                form.Controls.Find("textBox3", true)[0].Text = "";
                // The start date is cleared through Text so the next query filters on the end date
                // alone and returns a different single document.
                from.Text = "";
                ((DateEdit)form.Controls.Find("dateEdit2", true)[0]).DateTime = new DateTime(2022, 11, 2);
                query.PerformClick();
                Assert.Equal(new[] { "黑龙江省施工图审查机构管理办法" }, Titles(form));

                // 查看：选中行显示详细信息；没有行时提示
                ToolStripItem view = Tool(form, "toolStripButton4");
                Assert.Equal("审查机构,管理办法", Dialogs.Read(view.PerformClick, f => f.Controls.Find("KeyWords", false)[0].Text));
                quick.Text = "没有这个标题";
                Tool(form, "toolStripButton9").PerformClick();
                // The quick search for a missing title empties the grid, so view has no row and
                // shows the selection prompt instead of a detail window.
                Assert.Equal("请选择需要查看的记录！", Dialogs.Read(view.PerformClick, Dialogs.MessageText));
            }
        }

        [Fact]
        public void DownloadIsRefusedWhileUnregistered()
        {
            using (MainForm main = LoggedInMainForm())
            {
                Form form = Open(main, "政策发文");
                // The empty serial number is asserted first, tying the refusal below to the
                // unregistered state.
                Assert.Equal("", MainLogic.CreateInstance().CurrentUserInfo.SerialNumber);
                Assert.Equal("产品还未注册！", Dialogs.Read(Tool(form, "toolStripButton2").PerformClick, Dialogs.MessageText));
            }
        }

        [Fact]
        public void ProjectQueryOpensSearchPage()
        {
            using (MainForm main = LoggedInMainForm())
            {
                Form form = Open(main, "项目审查状态查询");
                Assert.IsType<CensorPrjQueryForm>(form);
                // Mono 的 WebBrowser 没有浏览器引擎，不保留地址（Url 读回为 null），只能确认查询页已建立
                Assert.IsType<WebBrowser>(form.Controls.Find("webBrowser1", false)[0]);
            }
        }

        [Fact]
        public void CloseLinksCloseModulesAndMainWindowEndsRun()
        {
            MainForm main = LoggedInMainForm();
            Control panel = main.Controls.Find("panel1", false)[0];
            foreach (string strItem in new[] { "标准规范", "项目审查状态查询" })
            {
                Form form = Open(main, strItem);
                // Each module's close link must dispose the module and empty panel1, so the next
                // Open in the loop starts from an empty panel.
                Raise(form.Controls.Find("linkLabel7", true)[0], "OnClick", EventArgs.Empty);
                Assert.True(form.IsDisposed);
                Assert.Equal(0, panel.Controls.Count);
            }
            // A Windows Forms Timer ticks only while a message loop runs, so it fires after
            // Application.Run starts; it stops itself on the first tick, so Close is called once.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate { timer.Stop(); main.Close(); };
            timer.Start();
            // Run returns when the main form closes, and closing disposes it, so IsDisposed below
            // shows that the run ended through Close.
            Application.Run(main);
            timer.Dispose();
            Assert.True(main.IsDisposed);
        }
    }
}
