/*
 * Draws one selectable entry of a toolbox-style list as a borderless panel that paints its own
 * background, 3D border, optional 16x16 icon and single-line text. The mouse handlers only set
 * hover, pressed and selected flags and request a repaint. The Paint handler then derives every
 * visual from those flags. Clicking selects this item and clears the selection on its siblings, so
 * at most one item in a parent shows as selected after a click.
 */
namespace ELLALIX.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ToolBoxItem : Panel
    {
        private Color _itemHoverColor = Color.BurlyWood;
        private Color _itemNormalColor = Color.White;
        /// <summary>
        /// A value of -1 means the item has no icon; Paint draws an image only when the index is
        /// zero or more.
        /// </summary>
        private int _ImageIndex = -1;
        private bool _IsMouseDown = false;
        private bool _IsMouseHover = false;
        private bool _IsSelected = false;
        private string _strKey = "";
        private string _strText = "";
        private Color _selectedItemColor = SystemColors.Control;

        public ToolBoxItem()
        {
            // These styles make the control paint everything itself in one buffered pass and
            // repaint on every resize, which avoids flicker from background erasing and stale
            // borders.
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            this.BorderStyle = BorderStyle.None;
            this.Height = 20;
            base.Left = 2;
            base.MouseHover += new EventHandler(this.ToolBoxItem_MouseHover);
            base.MouseLeave += new EventHandler(this.ToolBoxItem_MouseLeave);
            base.MouseDown += new MouseEventHandler(this.ToolBoxItem_MouseDown);
            base.MouseUp += new MouseEventHandler(this.ToolBoxItem_MouseUp);
            base.Click += new EventHandler(this.ToolBoxItem_Click);
            base.Paint += new PaintEventHandler(this.ToolBoxItem_Paint);
        }

        /// <summary>
        /// Depressed draws dark top and left edges with light right and bottom edges, giving a
        /// sunken look; raised swaps the pens. Right and Bottom are exclusive, hence the -1: for a
        /// width of 100 the right edge is drawn at x=99.
        /// </summary>
        public void DrawBorders(Graphics g, Rectangle rect, bool bDepressed)
        {
            if (bDepressed)
            {
                g.DrawLine(SystemPens.ControlDark, rect.Left, rect.Top, rect.Right - 1, rect.Top);
                g.DrawLine(SystemPens.ControlDark, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
                g.DrawLine(SystemPens.ControlLightLight, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(SystemPens.ControlLightLight, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }
            else
            {
                g.DrawLine(SystemPens.ControlLightLight, rect.Left, rect.Top, rect.Right - 1, rect.Top);
                g.DrawLine(SystemPens.ControlLightLight, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
                g.DrawLine(SystemPens.ControlDark, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(SystemPens.ControlDark, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }
        }

        /// <summary>
        /// The loop casts every child of the parent to ToolBoxItem, so the item needs a parent, and
        /// all of its siblings must be ToolBoxItems. Selected does not repaint by itself, which is
        /// why each cleared sibling is invalidated here.
        /// </summary>
        private void ToolBoxItem_Click(object sender, EventArgs e)
        {
            this._IsSelected = true;
            this.Invalidate();
            foreach (ToolBoxItem item in this.Parent.Controls)
            {
                if (!item.Equals(this) && item.Selected)
                {
                    item.Selected = false;
                    item.Invalidate();
                }
            }
        }

        /// <summary>
        /// While pressed, the hover fill is suppressed, so the item falls back to its selected or
        /// normal background until MouseUp clears the flag.
        /// </summary>
        private void ToolBoxItem_MouseDown(object sender, MouseEventArgs e)
        {
            this._IsMouseDown = true;
            this.Invalidate();
        }

        /// <summary>
        /// MouseHover fires only after the pointer rests on the item, not on entry, so the hover
        /// color appears with a short delay; MouseLeave clears it.
        /// </summary>
        private void ToolBoxItem_MouseHover(object sender, EventArgs e)
        {
            this.IsMouseHover = true;
            this.Invalidate();
        }

        private void ToolBoxItem_MouseLeave(object sender, EventArgs e)
        {
            this._IsMouseHover = false;
            this.Invalidate();
        }

        private void ToolBoxItem_MouseUp(object sender, MouseEventArgs e)
        {
            this._IsMouseDown = false;
            this.Invalidate();
        }

        /// <summary>
        /// Fill priority is hover without press, then selected, then normal. The border check uses
        /// a different order: a selected item always gets the sunken border, even when hovered. For
        /// example, a selected, hovered, unpressed item gets the hover fill with a sunken border.
        /// </summary>
        private void ToolBoxItem_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, base.Width, base.Height);
            Brush brush = null;
            if (this.IsMouseHover && !this.IsMouseDown)
            {
                using (brush = new SolidBrush(this._itemHoverColor))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            else if (this._IsSelected)
            {
                using (brush = new SolidBrush(this._selectedItemColor))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            else
            {
                using (brush = new SolidBrush(this._itemNormalColor))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            if (this._IsSelected)
            {
                this.DrawBorders(e.Graphics, rect, true);
            }
            else if (this.IsMouseHover)
            {
                this.DrawBorders(e.Graphics, rect, false);
            }
            if (this.ImageIndex >= 0)
            {
                // The icon is taken from the parent's image list, so the parent must be a ToolBox.
                // The text area then starts 20 pixels in, leaving a 2-pixel gap after the 16-pixel
                // icon: at a width of 150, text gets x=20 and width 130.
                Rectangle destRect = new Rectangle(2, 2, 0x10, 0x10);
                e.Graphics.DrawImage((base.Parent as ToolBox).ImageList.Images[this.ImageIndex], destRect, 0, 0, destRect.Width, destRect.Height, GraphicsUnit.Pixel);
                rect.X += 20;
                rect.Width -= 20;
            }
            using (StringFormat format = new StringFormat())
            {
                // The text stays on one line, is centered vertically, and is cut at a word
                // boundary with an ellipsis when it does not fit.
                format.FormatFlags = StringFormatFlags.NoWrap;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisWord;
                e.Graphics.DrawString(this._strText, this.Font, SystemBrushes.ControlText, rect, format);
            }
        }

        public bool IsMouseDown
        {
            get
            {
                return this._IsMouseDown;
            }
            set
            {
                this._IsMouseDown = value;
            }
        }

        public bool IsMouseHover
        {
            get
            {
                return this._IsMouseHover;
            }
            set
            {
                this._IsMouseHover = value;
            }
        }

        public string Key
        {
            get
            {
                return this._strKey;
            }
            set
            {
                this._strKey = value;
            }
        }

        public bool Selected
        {
            get
            {
                return this._IsSelected;
            }
            set
            {
                this._IsSelected = value;
            }
        }

        public int ImageIndex
        {
            get
            {
                return this._ImageIndex;
            }
            set
            {
                this._ImageIndex = value;
            }
        }

        /// <summary>
        /// The text is kept only in this field, not passed to the base control, and setting it
        /// repaints the item right away.
        /// </summary>
        public override string Text
        {
            get
            {
                return this._strText;
            }
            set
            {
                this._strText = value;
                this.Invalidate();
            }
        }
    }
}
