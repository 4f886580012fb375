using System.Drawing;

namespace ELLALIX.Properties
{
    /// <summary>
    /// 窗体用到的图标：空白占位图；关闭模块画一个叉，快速查找画一个放大镜
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap _1
        {
            get
            {
                // Each access creates a new bitmap, which the caller owns. The new bitmap starts
                // fully transparent, so only the drawn pixels show.
                Bitmap bmp = new Bitmap(18, 20);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // The two diagonals span pixels 4 to 13 on both axes and form a white 10×10
                    // cross.
                    g.DrawLine(Pens.White, 4, 5, 13, 14);
                    g.DrawLine(Pens.White, 13, 5, 4, 14);
                }
                return bmp;
            }
        }

        internal static Bitmap Download
        {
            // These are blank transparent 16×16 placeholders.
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap Search
        {
            get
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // The lens covers pixels 2 to 10. The handle starts at (9,9) on the rim and
                    // ends at (14,14), inside the 16×16 image.
                    g.DrawEllipse(Pens.Black, 2, 2, 8, 8);
                    g.DrawLine(Pens.Black, 9, 9, 14, 14);
                }
                return bmp;
            }
        }

        internal static Bitmap lookup_edit
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap refresh
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
