using System;
using System.Drawing;
using System.Windows.Forms;
using ELLALIX.CensorPrjQuery;
using ELLALIX.Controls;
using ELLALIX.PolicyFlies;

namespace ELLALIX
{
    /// <summary>
    /// 主窗口：左侧功能列表，右侧显示所选模块
    /// </summary>
    public class MainForm : Form
    {
        private ToolBox toolBox1;
        private Panel panel1;
        // 右侧当前打开的模块窗体
        private Form m_ChildForm = null;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Key 为 1、2、3 时打开对应类别的 LocalInfoListForm，为 4 时打开项目审查状态查询
        /// </summary>
        private void toolBoxItem_Click(object sender, EventArgs e)
        {
            ToolBoxItem item = sender as ToolBoxItem;
            if (m_ChildForm != null && !m_ChildForm.IsDisposed)
            {
                m_ChildForm.Close();
                m_ChildForm.Dispose();
            }
            if (item.Key == "4")
            {
                m_ChildForm = new CensorPrjQueryForm();
            }
            else
            {
                LocalInfoListForm listForm = new LocalInfoListForm();
                listForm.InitDataShow(int.Parse(item.Key));
                m_ChildForm = listForm;
            }
            m_ChildForm.TopLevel = false;
            m_ChildForm.FormBorderStyle = FormBorderStyle.None;
            m_ChildForm.Dock = DockStyle.Fill;
            panel1.Controls.Add(m_ChildForm);
            m_ChildForm.Show();
        }

        private void InitializeComponent()
        {
            string[] strItems = { "政策发文", "地方规定", "标准规范", "项目审查状态查询" };
            toolBox1 = new ToolBox();
            panel1 = new Panel();
            toolBox1.BackColor = Color.White;
            toolBox1.BorderStyle = BorderStyle.FixedSingle;
            toolBox1.Dock = DockStyle.Left;
            toolBox1.Name = "toolBox1";
            toolBox1.Width = 160;
            for (int i = 0; i < strItems.Length; i++)
            {
                // 图标为空白占位图
                toolBox1.ImageList.Images.Add(new Bitmap(16, 16));
                ToolBoxItem item = new ToolBoxItem();
                item.ImageIndex = i;
                item.Key = (i + 1).ToString();
                item.Text = strItems[i];
                item.Click += new EventHandler(toolBoxItem_Click);
                toolBox1.Controls.Add(item);
            }
            panel1.Dock = DockStyle.Fill;
            panel1.Name = "panel1";
            ClientSize = new Size(1120, 660);
            Controls.Add(panel1);
            Controls.Add(toolBox1);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "施工图审查机构客户端";
        }
    }
}
