using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ELLALIX.PolicyFlies
{
    /// <summary>
    /// 只读显示一条政策发文/地方规定/标准规范的详细信息
    /// </summary>
    public class LocalInfoShowForm : Form
    {
        /// <summary>
        /// strCaptions and strColumns are parallel arrays. Caption i labels column i, so both must
        /// keep the same length and order.
        /// </summary>
        private static readonly string[] strCaptions = { "文档标题：", "文档分类：", "关键字：", "发布时间：", "所属省份：", "附件文件名：", "备注：" };
        private static readonly string[] strColumns = { "RegionPubDocName", "RegionPubDocTypeName", "KeyWords", "PubDate", "ProvinceName", "LinkDocFile", "DocDesc" };

        /// <summary>
        /// dt 中 RegionPubDocNum 等于 regionPubDocNum 的行为要显示的记录，nType 决定标题
        /// </summary>
        public LocalInfoShowForm(DataTable dt, string regionPubDocNum, int nType)
        {
            DataRow row = null;
            // There is no break, so if several rows match, the last one wins. If none match, row
            // stays null and every box stays empty.
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["RegionPubDocNum"].ToString() == regionPubDocNum)
                    row = dr;
            }
            // Any other nType leaves the title empty.
            if (nType == 1)
                Text = "政策发文";
            else if (nType == 2)
                Text = "地方规定";
            else if (nType == 3)
                Text = "标准规范";
            int nTop = 15;
            for (int i = 0; i < strColumns.Length; i++)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Location = new Point(15, nTop + 3);
                label.Text = strCaptions[i];
                TextBox textBox = new TextBox();
                textBox.Location = new Point(100, nTop);
                textBox.Name = strColumns[i];
                textBox.ReadOnly = true;
                textBox.Size = new Size(400, 20);
                if (row != null)
                    textBox.Text = string.Format("{0:yyyy-MM-dd HH:mm}", row[strColumns[i]]);
                // 备注可能较长，多行显示
                if (strColumns[i] == "DocDesc")
                {
                    textBox.Multiline = true;
                    textBox.ScrollBars = ScrollBars.Vertical;
                    textBox.Height = 100;
                }
                Controls.Add(label);
                Controls.Add(textBox);
                // Each field takes 30 px. After seven fields nTop is 225, so the button sits at
                // 305 and the client height is 345. The extra 80 px leaves room for the 100 px
                // remark box.
                nTop += 30;
            }
            Button button1 = new Button();
            button1.DialogResult = DialogResult.Cancel;
            button1.Location = new Point(425, nTop + 80);
            button1.Size = new Size(75, 25);
            button1.Text = "关闭";
            Controls.Add(button1);
            // Esc closes the dialog through this button.
            CancelButton = button1;
            ClientSize = new Size(520, nTop + 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
