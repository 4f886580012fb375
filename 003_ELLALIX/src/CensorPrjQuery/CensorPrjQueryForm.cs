/*
 * Shows an embedded web browser pointed at a search page on the server address held by the shared
 * MainLogic instance. A colored header strip sits above it, and the image link on the right of
 * that strip closes and disposes the form.
 */
namespace ELLALIX.CensorPrjQuery
{
    using ELLALIX.OperationLogic;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class CensorPrjQueryForm : Form
    {
        private IContainer components = null;
        private Label label1;
        private LinkLabel linkLabel7;
        private Panel panel1;
        private Panel panel4;
        private WebBrowser webBrowser1;

        public CensorPrjQueryForm()
        {
            this.InitializeComponent();
            MainLogic logic = MainLogic.CreateInstance();
            // The address is joined by plain concatenation, so ServerIP must already end with a
            // path separator for the page to resolve.
            string strUrl = logic.ServerIP + "SearchForm.aspx";
            this.webBrowser1.Url = new Uri(strUrl);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new WebBrowser();
            this.panel1 = new Panel();
            this.panel4 = new Panel();
            this.linkLabel7 = new LinkLabel();
            this.label1 = new Label();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            base.SuspendLayout();
            this.webBrowser1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.webBrowser1.Location = new Point(0, 0x16);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(0x3b2, 0x1cb);
            this.webBrowser1.TabIndex = 0;
            this.panel1.BackColor = Color.SteelBlue;
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x3b2, 0x19);
            this.panel1.TabIndex = 0x2b;
            this.panel4.Controls.Add(this.linkLabel7);
            this.panel4.Dock = DockStyle.Right;
            this.panel4.Location = new Point(928, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(0x12, 0x19);
            this.panel4.TabIndex = 1;
            this.linkLabel7.Image = ELLALIX.Properties.Resources._1;
            this.linkLabel7.LinkBehavior = LinkBehavior.NeverUnderline;
            this.linkLabel7.Location = new Point(0, 3);
            this.linkLabel7.Name = "linkLabel7";
            this.linkLabel7.Size = new Size(0x12, 0x12);
            this.linkLabel7.TabIndex = 0;
            this.linkLabel7.Click += new EventHandler(this.linkLabel7_Click);
            this.label1.AutoSize = true;
            this.label1.Font = new Font("宋体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label1.ForeColor = SystemColors.ControlLightLight;
            this.label1.Location = new Point(12, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x7f, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "项目审查状态查询";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x3b2, 480);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.webBrowser1);
            base.Name = "CensorPrjQueryForm";
            this.Text = "项目审查状态查询";
            base.Load += new EventHandler(this.CensorPrjQueryForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel4.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void linkLabel7_Click(object sender, EventArgs e)
        {
            base.Close();
            base.Dispose();
        }

        private void CensorPrjQueryForm_Load(object sender, EventArgs e)
        {
        }
    }
}
