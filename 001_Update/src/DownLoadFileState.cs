namespace Update
{
    /// <summary>
    /// 文件异步下载的状态：下载的文件名称和是否下载结束
    /// </summary>
    public class DownLoadFileState
    {
        private string m_FileName = "";
        private bool m_IsEnd = false;

        /// <summary>
        /// 下载的文件名称
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
        }

        /// <summary>
        /// 是否下载结束
        /// </summary>
        public bool IsEnd
        {
            get { return m_IsEnd; }
            set { m_IsEnd = value; }
        }
    }
}
