using System;
using System.Data;
using System.Windows.Forms;

namespace ELLALIX.BasicInfo
{
    /// <summary>
    /// 上报项目时选择审查机构
    /// </summary>
    public partial class SelectCenSorShipBasicInfoForm : Form
    {
        private string m_CorpID = "";
        private string m_CorpName = "";

        /// <param name="tbCenSorShipBasicInfo">服务器返回的审查机构表（FullCorpCode、CorpName）</param>
        public SelectCenSorShipBasicInfoForm(DataTable tbCenSorShipBasicInfo)
        {
            InitializeComponent();
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = tbCenSorShipBasicInfo;
        }

        /// <summary>
        /// 选中审查机构的单位代码
        /// </summary>
        public string CorpID
        {
            get { return m_CorpID; }
        }

        /// <summary>
        /// 选中审查机构的名称
        /// </summary>
        public string CorpName
        {
            get { return m_CorpName; }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentRow == null)
            {
                MessageBox.Show(this, "请选择审查机构！", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DataRowView drv = dataGridView1.CurrentRow.DataBoundItem as DataRowView;
            m_CorpID = drv["FullCorpCode"].ToString();
            m_CorpName = drv["CorpName"].ToString();
            this.DialogResult = DialogResult.OK;
        }
    }
}
