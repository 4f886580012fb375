using System.Windows.Forms;

namespace ELLALIX.Controls
{
    /// <summary>
    /// ToolBoxItem 的容器：子控件只能是 ToolBoxItem，自上而下依次排列，宽度随容器
    /// </summary>
    internal class ToolBox : Panel
    {
        private ImageList m_ImageList = new ImageList();

        /// <summary>
        /// 各项按 ImageIndex 取图标
        /// </summary>
        public ImageList ImageList
        {
            get { return m_ImageList; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int nTop = 2;
            foreach (Control item in Controls)
            {
                item.SetBounds(2, nTop, ClientSize.Width - 4, item.Height);
                nTop += item.Height + 2;
            }
        }
    }
}
