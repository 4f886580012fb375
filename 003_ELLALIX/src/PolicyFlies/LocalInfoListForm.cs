/*
 * Lists published documents of one of three kinds (chosen by nType) in a grid, filters them, and
 * opens or exports the selected record. InitDataShow must be called after construction: it sets
 * the captions, fills the province list and then calls GetData. GetData asks MainLogic for a table
 * using nType and the shared strFilter text. The quick search box and the query panel each rebuild
 * strFilter from scratch and clear the other's inputs, so only one of them ever drives the filter.
 * The record viewer, attachment export and download dialog all work on the row the grid currently
 * holds.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using ELLALIX.Controls;
using ELLALIX.OperationLogic;

#endregion

namespace ELLALIX.PolicyFlies
{
    public class LocalInfoListForm : Form
    {
        private Panel panel1;
        private Panel panel4;
        private LinkLabel linkLabel7;
        private Label label1;
        private ToolTip toolTip1;
        /// <summary>
        /// Table bound to the grid, replaced by each GetData call; the viewer form also receives
        /// it.
        /// </summary>
        private DataTable dt;

        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton9;
        private ToolStripTextBox toolStripTextBox1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripButton3;
        private GroupBox groupBox1;
        private TextBox textBox1;
        private Label label2;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column1;
        private Button button1;
        private DateEdit dateEdit2;
        private Label label6;
        private DateEdit dateEdit1;
        private Label label5;
        private TextBox textBox2;
        private Label label4;
        private Label label3;
        private TextBox textBox3;
        private SaveFileDialog saveFileDialog1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column5;
        /// <summary>
        /// Document kind passed to every query; 1, 2 and 3 also pick the captions, and any other
        /// value keeps the designer captions.
        /// </summary>
        private int nType = 1;
        /// <summary>
        /// Extra condition text added to the query; each part starts with " and ", so empty means
        /// no extra condition.
        /// </summary>
        private string strFilter = "";
        private Label label7;
        private ComboBox comboBox1;
        /// <summary>
        /// Province table, kept only while InitDataShow fills the combo box, then disposed and set
        /// back to null.
        /// </summary>
        private DataTable discdt = null;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton1;
        private IContainer components = null;

        public LocalInfoListForm()
        {
            InitializeComponent();
            // Without this the grid would add a column for every field of the bound table; with
            // it, only the designer columns show, matched by DataPropertyName.
            dataGridView1.AutoGenerateColumns = false;
        }

        public void InitDataShow(int ntempType)
        {
            comboBox1.Items.Clear();
            nType = ntempType;
            if (nType == 1)
            {
                toolStripButton2.Text = "下载最新政策发文";
                toolStripButton2.ToolTipText = "下载最新政策发文";
                Text = "政策发文查询";
                label1.Text = Text;
            }
            else if (nType == 2)
            {
                toolStripButton2.Text = "下载最新地方规定";
                toolStripButton2.ToolTipText = "下载最新地方规定";
                Text = "地方规定查询";
                label1.Text = Text;
            }
            else if (nType == 3)
            {
                toolStripButton2.Text = "下载最新标准规范";
                toolStripButton2.ToolTipText = "下载最新标准规范";
                Text = "标准规范查询";
                label1.Text = Text;
            }
            // The old result table is disposed here and again at the start of GetData, so calling
            // this method again (as the download button does) reloads everything.
            if (dt != null) dt.Dispose();
            if (discdt != null) discdt.Dispose();
            string strRet = "";
            MainLogic _mainLogic = MainLogic.CreateInstance();
            discdt = _mainLogic.ReadtbProvinceDicDicDataSet(out strRet);
            if (discdt == null)
            {
                MessageBox.Show(this, strRet, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The blank first entry means "any province"; button1_Click skips the province
            // condition while index 0 is selected.
            comboBox1.Items.Add(new MyItem("", ""));
            foreach (DataRow dr in discdt.Rows)
            {
                comboBox1.Items.Add(new MyItem(dr["ProvinceNum"].ToString(), dr["ProvinceName"].ToString()));
            }
            // The combo box shows each item's Name and takes its ID as the value; each item is
            // built from ProvinceNum and ProvinceName.
            comboBox1.DisplayMember = "Name";
            comboBox1.ValueMember = "ID";
            comboBox1.SelectedIndex = 0;
            discdt.Dispose();
            discdt = null;
            GetData();
        }

        /// <summary>
        /// Replaces dt with a fresh query for nType and strFilter; if the query returns null, the
        /// reason text is shown and the grid is not rebound.
        /// </summary>
        private void GetData()
        {
            if (dt != null) dt.Dispose();
            string strRet = "";
            MainLogic _mainLogic = MainLogic.CreateInstance();
            dt = _mainLogic.GetRegionPubDocDataTable(nType, strFilter, out strRet);
            _mainLogic = null;
            if (dt == null)
            {
                MessageBox.Show(this, strRet, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            dataGridView1.DataSource = dt;
        }

        /// <summary>
        /// Clears every filter and reloads, giving the unfiltered list for the current kind.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            toolStripTextBox1.Text = "";
            strFilter = "";
            GetData();
        }

        private void linkLabel7_Click(object sender, EventArgs e)
        {
            // Close runs the FormClosed handler, which frees the tables before the form is
            // disposed.
            Close();
            Dispose();
        }

        private void LocalInfoListForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (dt != null) dt.Dispose();
            if (discdt != null) discdt.Dispose();
            dt = null;
            discdt = null;
        }

        private void linkLabel7_MouseHover(object sender, EventArgs e)
        {
            LinkLabel label = (sender as LinkLabel);
            label.BorderStyle = BorderStyle.FixedSingle;
        }

        private void linkLabel7_MouseLeave(object sender, EventArgs e)
        {
            LinkLabel label = (sender as LinkLabel);
            label.BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// Downloading is refused while the current user's serial number is blank; after the
        /// receive dialog returns OK, the province list and the grid are reloaded.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            MainLogic _mainLogic = MainLogic.CreateInstance();
            if (_mainLogic.CurrentUserInfo.SerialNumber.Trim() == "")
            {
                MessageBox.Show(this, "产品还未注册！", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            bool bOK = false;
            using (ReceiveLocalInfo receive = new ReceiveLocalInfo())
            {
                if (receive.ShowDialog() == DialogResult.OK)
                    bOK = true;
            }
            if (bOK)
                InitDataShow(nType);
        }

        /// <summary>
        /// Exports the attachment of the current row: the province number, corp code and file name
        /// from that row identify the file, and the file name also seeds the save dialog.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (!(dataGridView1.SelectedRows.Count > 0 && dataGridView1.CurrentRow != null && dataGridView1.RowCount > 0))
            {
                MessageBox.Show(this, "请选择需要导出的记录！", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                dataGridView1.Select();
                return;
            }
            string strProvinceNum = (dataGridView1.CurrentRow.DataBoundItem as DataRowView)["ProvinceNum"].ToString();
            string strCorpCode = (dataGridView1.CurrentRow.DataBoundItem as DataRowView)["FullCorpCode"].ToString();
            string strFileName = (dataGridView1.CurrentRow.DataBoundItem as DataRowView)["LinkDocFile"].ToString();
            if (strFileName == "")
            {
                MessageBox.Show(this, "当前记录没有附件！", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            saveFileDialog1.FileName = strFileName;
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            string strRet = "";
            MainLogic _mainLogic = MainLogic.CreateInstance();
            bool ret = _mainLogic.DownloadLocalLinkFileInfo(strProvinceNum, strCorpCode, strFileName, saveFileDialog1.FileName
                , out strRet);
            // On success the saved file is opened with its associated program; on failure the
            // reason text from MainLogic is shown.
            if (!ret)
                MessageBox.Show(this, strRet, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                Process.Start(saveFileDialog1.FileName);
            dataGridView1.Select();

        }

        private void toolStripTextBox1_KeyPress(Object sender, KeyPressEventArgs e)
        {
            // Enter in the quick search box runs the same search as the search button.
            if (e.KeyChar == '\r') toolStripButton9_Click(null, null);
        }

        /// <summary>
        /// Quick search clears the query panel first. If the text parses as a date it selects that
        /// whole day; otherwise it matches the text in title, keywords, description or type name.
        /// </summary>
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            textBox1.Text = "";
            textBox2.Text = "";
            dateEdit1.Text = "";
            dateEdit2.Text = "";
            textBox3.Text = "";
            if (comboBox1.Items.Count > 0)
                comboBox1.SelectedIndex = 0;
            strFilter = "";
            string strFilter1 = toolStripTextBox1.Text.Trim();
            if (strFilter1 != "")
            {
                DateTime dtTemp = DateTime.MinValue;
                if (DateTime.TryParse(strFilter1, out dtTemp))
                {
                    // This is a half-open range: typing day D gives PubDate >= D and < D plus one
                    // day, so records at any time on D match.
                    strFilter = string.Format(" and (tbRegionPubDoc.PubDate >=#{0}# and tbRegionPubDoc.PubDate <#{1}#) ", dtTemp.ToString("yyyy-MM-dd"), dtTemp.AddDays(1).ToString("yyyy-MM-dd"));
                }
                else
                {
                    // Single quotes are doubled so that text such as O'Brien stays inside the
                    // quoted pattern; the four LIKE tests are joined by "or" inside one pair of
                    // brackets.
                    strFilter = string.Format(" and (tbRegionPubDoc.RegionPubDocName like '%{0}%' ", strFilter1.Replace("'", "''"))
                        + string.Format(" or tbRegionPubDoc.KeyWords like '%{0}%' ", strFilter1.Replace("'", "''"))
                        + string.Format(" or tbRegionPubDoc.DocDesc like '%{0}%' ", strFilter1.Replace("'", "''"))
                        + string.Format(" or tbRegionPubDoc.RegionPubDocTypeName like '%{0}%') ", strFilter1.Replace("'", "''"));
                }
            }
            GetData();

        }

        /// <summary>
        /// Builds strFilter from the query panel, adding one " and " condition for each field that
        /// is filled; empty fields add nothing.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            toolStripTextBox1.Text = "";
            strFilter = "";
            if (textBox1.Text.Trim() != "")
                strFilter += string.Format(" and tbRegionPubDoc.RegionPubDocName like '%{0}%'", textBox1.Text.Trim().Replace("'", "''"));
            if (comboBox1.SelectedIndex > 0)
                strFilter += string.Format(" and tbRegionPubDoc.ProvinceNum={0}", (comboBox1.SelectedItem as MyItem).ID);
            if (textBox2.Text.Trim() != "")
                strFilter += string.Format(" and tbRegionPubDoc.KeyWords like '%{0}%'", textBox2.Text.Trim().Replace("'", "''"));
            if (textBox3.Text.Trim() != "")
                strFilter += string.Format(" and tbRegionPubDoc.RegionPubDocTypeName like '%{0}%'", textBox3.Text.Trim().Replace("'", "''"));
            // With both dates set, the end date is moved on one day and compared with "<", so the
            // whole end day is included. With only one date set, the range is open on the other
            // side.
            if (dateEdit1.Text != "" && dateEdit2.Text != "")
            {
                strFilter += string.Format(" and (tbRegionPubDoc.PubDate>=#{0}# and tbRegionPubDoc.PubDate<#{1}#)", dateEdit1.DateTime.ToString("yyyy-MM-dd"),
                    dateEdit2.DateTime.AddDays(1).ToString("yyyy-MM-dd"));
            }
            else if (dateEdit1.Text != "")
            {
                strFilter += string.Format(" and tbRegionPubDoc.PubDate>=#{0}#", dateEdit1.DateTime.ToString("yyyy-MM-dd"));
            }
            else if (dateEdit2.Text != "")
            {
                strFilter += string.Format(" and tbRegionPubDoc.PubDate<#{0}#", dateEdit2.DateTime.AddDays(1).ToString("yyyy-MM-dd"));
            }
            GetData();
        }

        /// <summary>
        /// Paints the 1-based row number right-aligned in the row header, 4 pixels narrower than
        /// the header. It uses white on selected rows, where the header background is the highlight
        /// colour.
        /// </summary>
        private void dataGridView1_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            Rectangle rectangle = new Rectangle(
                e.RowBounds.Location.X,
                e.RowBounds.Location.Y,
                dataGridView1.RowHeadersWidth - 4,
                e.RowBounds.Height);
            if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
                    dataGridView1.RowHeadersDefaultCellStyle.Font,
                    rectangle,
                    Color.White,
                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            else
                TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
                    dataGridView1.RowHeadersDefaultCellStyle.Font,
                    rectangle,
                    dataGridView1.RowHeadersDefaultCellStyle.ForeColor,
                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Shows a prompt when no row is selected; otherwise it opens the viewer through the
        /// double-click handler, which itself returns silently without a selection.
        /// </summary>
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            if (!(dataGridView1.SelectedRows.Count > 0 && dataGridView1.CurrentRow != null && dataGridView1.RowCount > 0))
            {
                MessageBox.Show(this, "请选择需要查看的记录！", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                dataGridView1.Select();
                return;
            }
            dataGridView1_DoubleClick(dataGridView1, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the viewer on the result table and the current row's RegionPubDocNum; the using
        /// block disposes the viewer after its modal dialog closes.
        /// </summary>
        private void dataGridView1_DoubleClick(object sender, EventArgs e)
        {
            if (!(dataGridView1.SelectedRows.Count > 0 && dataGridView1.CurrentRow != null && dataGridView1.RowCount > 0))
                return;
            string regionPubDocNum = (dataGridView1.CurrentRow.DataBoundItem as DataRowView)["RegionPubDocNum"].ToString();
            using (LocalInfoShowForm showForm = new LocalInfoShowForm(dt, regionPubDocNum, nType))
            {
                showForm.ShowDialog();
            }
        }

        /// <summary>
        /// Disposes the designer components container (which owns toolTip1) before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the header panel, toolbar and query group dock to the top in that
        /// order, the grid fills the rest, and each grid column is bound by DataPropertyName to a
        /// field of the result table.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            panel1 = new Panel();
            panel4 = new Panel();
            linkLabel7 = new LinkLabel();
            label1 = new Label();
            toolTip1 = new ToolTip(components);
            toolStrip1 = new ToolStrip();
            toolStripButton2 = new ToolStripButton();
            toolStripButton9 = new ToolStripButton();
            toolStripTextBox1 = new ToolStripTextBox();
            toolStripLabel1 = new ToolStripLabel();
            toolStripButton4 = new ToolStripButton();
            toolStripButton1 = new ToolStripButton();
            toolStripButton3 = new ToolStripButton();
            groupBox1 = new GroupBox();
            comboBox1 = new ComboBox();
            label7 = new Label();
            textBox3 = new TextBox();
            button1 = new Button();
            dateEdit2 = new DateEdit();
            label6 = new Label();
            dateEdit1 = new DateEdit();
            label5 = new Label();
            textBox2 = new TextBox();
            label4 = new Label();
            label3 = new Label();
            textBox1 = new TextBox();
            label2 = new Label();
            dataGridView1 = new DataGridView();
            Column2 = new DataGridViewTextBoxColumn();
            Column1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            Column3 = new DataGridViewTextBoxColumn();
            Column4 = new DataGridViewTextBoxColumn();
            Column7 = new DataGridViewTextBoxColumn();
            Column6 = new DataGridViewTextBoxColumn();
            Column5 = new DataGridViewTextBoxColumn();
            saveFileDialog1 = new SaveFileDialog();
            panel1.SuspendLayout();
            panel4.SuspendLayout();
            toolStrip1.SuspendLayout();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = Color.SteelBlue;
            panel1.Controls.Add(panel4);
            panel1.Controls.Add(label1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(958, 27);
            panel1.TabIndex = 2;
            // 
            // panel4
            // 
            panel4.Controls.Add(linkLabel7);
            panel4.Dock = DockStyle.Right;
            panel4.Location = new Point(940, 0);
            panel4.Name = "panel4";
            panel4.Size = new Size(18, 27);
            panel4.TabIndex = 1;
            // 
            // linkLabel7
            // 
            linkLabel7.Image = Properties.Resources._1;
            linkLabel7.LinkBehavior = LinkBehavior.NeverUnderline;
            linkLabel7.Location = new Point(0, 3);
            linkLabel7.Name = "linkLabel7";
            linkLabel7.Size = new Size(18, 20);
            linkLabel7.TabIndex = 0;
            toolTip1.SetToolTip(linkLabel7, "关闭当前模块");
            linkLabel7.MouseLeave += new EventHandler(linkLabel7_MouseLeave);
            linkLabel7.Click += new EventHandler(linkLabel7_Click);
            linkLabel7.MouseHover += new EventHandler(linkLabel7_MouseHover);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("宋体", 10.5F, FontStyle.Bold, GraphicsUnit.Point, 134);
            label1.ForeColor = SystemColors.ControlLightLight;
            label1.Location = new Point(12, 5);
            label1.Name = "label1";
            label1.Size = new Size(97, 14);
            label1.TabIndex = 0;
            label1.Text = "政策发文管理";
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new ToolStripItem[] {
                toolStripButton2,
                toolStripButton9,
                toolStripTextBox1,
                toolStripLabel1,
                toolStripButton4,
                toolStripButton1,
                toolStripButton3});
            toolStrip1.Location = new Point(0, 27);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(958, 25);
            toolStrip1.TabIndex = 42;
            toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton2
            // 
            toolStripButton2.Image = Properties.Resources.Download;
            toolStripButton2.ImageTransparentColor = Color.Magenta;
            toolStripButton2.Name = "toolStripButton2";
            toolStripButton2.Size = new Size(124, 22);
            toolStripButton2.Text = "下载最新政策发文";
            toolStripButton2.Click += new EventHandler(toolStripButton2_Click);
            // 
            // toolStripButton9
            // 
            toolStripButton9.Alignment = ToolStripItemAlignment.Right;
            toolStripButton9.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton9.Image = Properties.Resources.Search;
            toolStripButton9.ImageTransparentColor = Color.Magenta;
            toolStripButton9.Name = "toolStripButton9";
            toolStripButton9.Size = new Size(23, 22);
            toolStripButton9.ToolTipText = "快速查找项目";
            toolStripButton9.Click += new EventHandler(toolStripButton9_Click);
            // 
            // toolStripTextBox1
            // 
            toolStripTextBox1.Alignment = ToolStripItemAlignment.Right;
            // Mono 按文字宽度排放 ToolStripTextBox，空框宽为 0；最小宽度保住 200
            toolStripTextBox1.TextBox.MinimumSize = new Size(200, 0);
            toolStripTextBox1.Name = "toolStripTextBox1";
            toolStripTextBox1.Size = new Size(200, 25);
            toolStripTextBox1.KeyPress += new KeyPressEventHandler(toolStripTextBox1_KeyPress);
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Alignment = ToolStripItemAlignment.Right;
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new Size(44, 22);
            toolStripLabel1.Text = "标题：";
            // 
            // toolStripButton4
            // 
            toolStripButton4.Image = Properties.Resources.lookup_edit;
            toolStripButton4.ImageTransparentColor = Color.Magenta;
            toolStripButton4.Name = "toolStripButton4";
            toolStripButton4.Size = new Size(52, 22);
            toolStripButton4.Text = "查看";
            toolStripButton4.Click += new EventHandler(toolStripButton4_Click);
            // 
            // toolStripButton1
            // 
            toolStripButton1.Image = Properties.Resources.Download;
            toolStripButton1.ImageTransparentColor = Color.Magenta;
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new Size(76, 22);
            toolStripButton1.Text = "导出附件";
            toolStripButton1.Click += new EventHandler(toolStripButton1_Click);
            // 
            // toolStripButton3
            // 
            toolStripButton3.Image = Properties.Resources.refresh;
            toolStripButton3.ImageTransparentColor = Color.Magenta;
            toolStripButton3.Name = "toolStripButton3";
            toolStripButton3.Size = new Size(52, 22);
            toolStripButton3.Text = "刷新";
            toolStripButton3.Click += new EventHandler(toolStripButton3_Click);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(comboBox1);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(textBox3);
            groupBox1.Controls.Add(button1);
            groupBox1.Controls.Add(dateEdit2);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(dateEdit1);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(textBox2);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(textBox1);
            groupBox1.Controls.Add(label2);
            groupBox1.Dock = DockStyle.Top;
            groupBox1.Location = new Point(0, 52);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(958, 108);
            groupBox1.TabIndex = 45;
            groupBox1.TabStop = false;
            groupBox1.Text = "查询区";
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new Point(366, 20);
            comboBox1.MaxDropDownItems = 35;
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(196, 21);
            comboBox1.TabIndex = 12;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(301, 24);
            label7.Name = "label7";
            label7.Size = new Size(67, 13);
            label7.TabIndex = 11;
            label7.Text = "所在省份：";
            // 
            // textBox3
            // 
            textBox3.Location = new Point(99, 48);
            textBox3.MaxLength = 100;
            textBox3.Name = "textBox3";
            textBox3.Size = new Size(196, 20);
            textBox3.TabIndex = 2;
            // 
            // button1
            // 
            button1.Location = new Point(579, 47);
            button1.Name = "button1";
            button1.Size = new Size(75, 25);
            button1.TabIndex = 10;
            button1.Text = "查询";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // dateEdit2
            // 
            dateEdit2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dateEdit2.DateTime = new DateTime(0L);
            dateEdit2.IsDate = true;
            dateEdit2.Location = new Point(366, 75);
            dateEdit2.Name = "dateEdit2";
            dateEdit2.Size = new Size(196, 23);
            dateEdit2.TabIndex = 9;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(337, 79);
            label6.Name = "label6";
            label6.Size = new Size(31, 13);
            label6.TabIndex = 8;
            label6.Text = "至：";
            // 
            // dateEdit1
            // 
            dateEdit1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dateEdit1.DateTime = new DateTime(0L);
            dateEdit1.IsDate = true;
            dateEdit1.Location = new Point(99, 75);
            dateEdit1.Name = "dateEdit1";
            dateEdit1.Size = new Size(196, 23);
            dateEdit1.TabIndex = 7;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(28, 79);
            label5.Name = "label5";
            label5.Size = new Size(67, 13);
            label5.TabIndex = 6;
            label5.Text = "发布时间：";
            // 
            // textBox2
            // 
            textBox2.Location = new Point(366, 48);
            textBox2.MaxLength = 100;
            textBox2.Name = "textBox2";
            textBox2.Size = new Size(196, 20);
            textBox2.TabIndex = 5;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(313, 52);
            label4.Name = "label4";
            label4.Size = new Size(55, 13);
            label4.TabIndex = 4;
            label4.Text = "关键字：";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(28, 52);
            label3.Name = "label3";
            label3.Size = new Size(67, 13);
            label3.TabIndex = 2;
            label3.Text = "文档分类：";
            // 
            // textBox1
            // 
            textBox1.Location = new Point(99, 20);
            textBox1.MaxLength = 255;
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(196, 20);
            textBox1.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(28, 24);
            label2.Name = "label2";
            label2.Size = new Size(67, 13);
            label2.TabIndex = 0;
            label2.Text = "文档标题：";
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                Column2,
                Column1,
                dataGridViewTextBoxColumn2,
                Column3,
                Column4,
                Column7,
                Column6,
                Column5});
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.Location = new Point(0, 160);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            dataGridView1.RowTemplate.Height = 23;
            dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView1.Size = new Size(958, 491);
            dataGridView1.TabIndex = 46;
            dataGridView1.DoubleClick += new EventHandler(dataGridView1_DoubleClick);
            dataGridView1.RowPostPaint += new DataGridViewRowPostPaintEventHandler(dataGridView1_RowPostPaint);
            // 
            // Column2
            // 
            Column2.DataPropertyName = "nIndex";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Column2.DefaultCellStyle = dataGridViewCellStyle3;
            Column2.HeaderText = "序号";
            Column2.MinimumWidth = 80;
            Column2.Name = "Column2";
            Column2.ReadOnly = true;
            Column2.Width = 80;
            // 
            // Column1
            // 
            Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column1.DataPropertyName = "RegionPubDocName";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.NullValue = null;
            Column1.DefaultCellStyle = dataGridViewCellStyle4;
            Column1.HeaderText = "文档标题";
            Column1.MinimumWidth = 200;
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.DataPropertyName = "RegionPubDocTypeName";
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle5;
            dataGridViewTextBoxColumn2.HeaderText = "文档分类";
            dataGridViewTextBoxColumn2.MinimumWidth = 150;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            dataGridViewTextBoxColumn2.Width = 150;
            // 
            // Column3
            // 
            Column3.DataPropertyName = "KeyWords";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.NullValue = null;
            Column3.DefaultCellStyle = dataGridViewCellStyle6;
            Column3.HeaderText = "关键字";
            Column3.MinimumWidth = 120;
            Column3.Name = "Column3";
            Column3.ReadOnly = true;
            Column3.Width = 120;
            // 
            // Column4
            // 
            Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Column4.DataPropertyName = "PubDate";
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.Format = "g";
            dataGridViewCellStyle7.NullValue = null;
            Column4.DefaultCellStyle = dataGridViewCellStyle7;
            Column4.HeaderText = "发布时间";
            Column4.MinimumWidth = 150;
            Column4.Name = "Column4";
            Column4.ReadOnly = true;
            // 
            // Column7
            // 
            Column7.DataPropertyName = "ProvinceName";
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Column7.DefaultCellStyle = dataGridViewCellStyle8;
            Column7.HeaderText = "所属省份";
            Column7.MinimumWidth = 120;
            Column7.Name = "Column7";
            Column7.ReadOnly = true;
            Column7.Width = 120;
            // 
            // Column6
            // 
            Column6.DataPropertyName = "LinkDocFile";
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Column6.DefaultCellStyle = dataGridViewCellStyle9;
            Column6.HeaderText = "附件文件名";
            Column6.MinimumWidth = 120;
            Column6.Name = "Column6";
            Column6.ReadOnly = true;
            Column6.Width = 120;
            // 
            // Column5
            // 
            Column5.DataPropertyName = "DocDesc";
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleLeft;
            Column5.DefaultCellStyle = dataGridViewCellStyle10;
            Column5.HeaderText = "备注";
            Column5.MinimumWidth = 200;
            Column5.Name = "Column5";
            Column5.ReadOnly = true;
            Column5.Width = 200;
            // 
            // saveFileDialog1
            // 
            saveFileDialog1.Title = "保存政策文件";
            // 
            // LocalInfoListForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(958, 651);
            Controls.Add(dataGridView1);
            Controls.Add(groupBox1);
            Controls.Add(toolStrip1);
            Controls.Add(panel1);
            KeyPreview = true;
            Name = "LocalInfoListForm";
            Text = "政策发文管理";
            FormClosed += new FormClosedEventHandler(LocalInfoListForm_FormClosed);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel4.ResumeLayout(false);
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
