using System;
using System.Drawing;
using System.Windows.Forms;
using ELLALIX.OperationLogic;

namespace ELLALIX.PolicyFlies
{
    /// <summary>
    /// 下载本省最新的政策发文、地方规定和标准规范；下载成功时返回 DialogResult.OK
    /// </summary>
    public class ReceiveLocalInfo : Form
    {
        public ReceiveLocalInfo()
        {
            Label label1 = new Label();
            label1.Dock = DockStyle.Fill;
            label1.Text = "正在下载最新资料，请稍候……";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(label1);
            ClientSize = new Size(300, 80);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "下载最新资料";
            // The download runs in Shown rather than in the constructor, so the window is visible
            // before the blocking call starts.
            Shown += new EventHandler(ReceiveLocalInfo_Shown);
        }

        private void ReceiveLocalInfo_Shown(object sender, EventArgs e)
        {
            // 先把提示画出来，下载是同步调用，期间窗口不再刷新
            Refresh();
            string strErrMsg = "";
            MainLogic _mainLogic = MainLogic.CreateInstance();
            if (_mainLogic.DownloadLocalInfoInfoDataSet(_mainLogic.CurrentUserInfo.ProvinceNum, out strErrMsg))
            {
                // Setting DialogResult closes the modal form, and the caller's ShowDialog returns
                // OK.
                DialogResult = DialogResult.OK;
                return;
            }
            // The error is shown while this form is still open, so the form can own the message
            // box.
            MessageBox.Show(this, strErrMsg, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.Cancel;
        }
    }
}
