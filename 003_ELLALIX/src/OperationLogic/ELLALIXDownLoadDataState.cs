/*
 * Carries the paging counters, result flags, a DataSet and server and project details for a
 * download pass, plus an optional RichTextBox that SetDUpdateText writes progress text to, moving
 * the call onto the form's UI thread when needed.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ELLALIX.OperationLogic
{
    /// <summary>
    /// 资料假脱机时相关数据属性定义类
    /// </summary>
    [Serializable]
    public class ELLALIXDownLoadDataState
    {
        public ELLALIXDownLoadDataState()
        {
        }

        public int PageIndex = 0;
        public int RecordSetCount = 0;
        public int PageCount = 0;
        public int PageSize = 0;
        public bool IsEnd = false;
        public bool Result = false;
        public DataSet ds = null;
        public string ErrMsg = "";
        public string ServerIP = "";
        public string PrjNum = "";
        public bool IsInternet = true;
        public RichTextBox UpdateRichTextBox = null;

        public void SetDUpdateText(string strText)
        {
            // Without an attached box, messages are silently dropped.
            if (UpdateRichTextBox == null) return;
            // Off the UI thread, the method calls itself again through the form's synchronous
            // Invoke, so AppendText only runs on the form's thread.
            if (UpdateRichTextBox.FindForm().InvokeRequired)
            {
                MainLogic.SetUpdateTextCallback d = new MainLogic.SetUpdateTextCallback(SetDUpdateText);
                UpdateRichTextBox.FindForm().Invoke(d, new object[] { strText});
            }
            else
            {
                UpdateRichTextBox.AppendText(strText);
            }
        }
    }
}
