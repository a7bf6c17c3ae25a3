/*
 * A user control that draws one of four bitmaps according to mouse and enabled state, and clips
 * its own clickable and visible area to the opaque outline of the normal image. Mouse and
 * enabled-change overrides set currentState and force an immediate repaint, and OnPaint then looks
 * that state up in imageMap and stretches the bitmap over the client area. Setting NormalImage or
 * TransparencyColor reruns UpdateRegion, which rebuilds Region from the normal image's pixels, so
 * the other three images never affect the clickable shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ImageButtonCtrl
{
    /// <summary>
    /// Shows the standard Button's icon for this control in the designer toolbox.
    /// </summary>
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class ImageButton : UserControl
    {
        /// <summary>
        /// Selects which imageMap entry OnPaint draws.
        /// </summary>
        private ButtonState currentState;

        /// <summary>
        /// Inside this class, this nested enum hides System.Windows.Forms.ButtonState.
        /// </summary>
        private enum ButtonState
        {
            Normal = 0,
            Hover = 1,
            Pushed = 2,
            Disabled = 3,
        }

        private Dictionary<ButtonState, Bitmap> imageMap;

        /// <summary>
        /// With the default Color.Transparent, only pixels with zero alpha count as see-through,
        /// since that check is applied anyway.
        /// </summary>
        private Color transparencyColor;

        public ImageButton()
        {
            this.currentState = ButtonState.Normal;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.BackColor = Color.Transparent;
            this.transparencyColor = Color.Transparent;

            this.imageMap = new Dictionary<ButtonState, Bitmap>();
            // All four keys are added up front, so the property getters and OnPaint can index the
            // map without a KeyNotFoundException. A null entry means nothing is drawn for that
            // state.
            this.imageMap.Add(ButtonState.Disabled, null);
            this.imageMap.Add(ButtonState.Hover, null);
            this.imageMap.Add(ButtonState.Normal, null);
            this.imageMap.Add(ButtonState.Pushed, null);

            // This bit is critical to transparency.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.UpdateStyles();
        }

        // We want to construct a region/path around the shape of the image
        // to make it perfectly non-clickable/visible when mousing over
        // transparent bits.
        public void UpdateRegion()
        {
            Bitmap normalImage = this.imageMap[ButtonState.Normal];

            // If we don't have a image, then bail out.
            if (normalImage == null)
            {
                return;
            }

            Color currentPixel;
            // Points run down the left edge, then back up the right edge, forming one closed
            // outline for GraphicsPath.
            ArrayList points = new ArrayList();
            int row, column;
            for (row = 0; row < normalImage.Height; row++)
            {
                for (column = 0; column < normalImage.Width; column++)
                {
                    currentPixel = normalImage.GetPixel(column, row);
                    // A pixel counts as transparent if it equals TransparencyColor or has zero
                    // alpha. Colors are compared by their ARGB value, so a named color matches
                    // an identical pixel read back from the bitmap.
                    if (currentPixel.ToArgb() != this.transparencyColor.ToArgb() && currentPixel.A != 0)
                    {
                        // Shifts one pixel inward. A row whose opaque pixels span columns 3 to 7
                        // gets (4, row) here and (6, row) in the second pass.
                        points.Add(new Point(column + 1, row));
                        break;
                    }
                }
            }

            // Walking bottom-up makes the outline return along the right side. A row with no
            // opaque pixel adds no point in either pass.
            for (row = normalImage.Height - 1; row >= 0; row--)
            {
                for (column = normalImage.Width - 1; column >= 0; column--)
                {
                    currentPixel = normalImage.GetPixel(column, row);
                    if (currentPixel.ToArgb() != this.transparencyColor.ToArgb() && currentPixel.A != 0)
                    {
                        points.Add(new Point(column - 1, row));
                        break;
                    }
                }
            }

            Point[] path = new Point[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                path[i] = (Point)points[i];
            }

            GraphicsPath p = new GraphicsPath();
            p.AddLines(path);
            // The path uses image pixel coordinates. These match client coordinates when the
            // control is the image's size, which the NormalImage setter ensures.
            Region r = new Region(this.ClientRectangle);
            r.Intersect(p);
            p.Dispose();
            this.Region = r;
            // Invalidate followed by Update repaints synchronously, rather than waiting for the
            // next idle paint.
            this.Invalidate();
            this.Update();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            // If no bitmap is set for this state, only the background shows. For example, hovering
            // without a HoverImage leaves the control blank.
            Bitmap image = imageMap[currentState];
            if (image != null)
            {
                g.DrawImage(image, this.ClientRectangle);
            }

            // Called after drawing, so Paint handlers draw on top of the image.
            base.OnPaint(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.currentState = ButtonState.Normal;
            this.Invalidate();
            this.Update();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Holding the left button keeps Pushed during a drag. The Hover check avoids a repaint
            // on every move.
            if (e.Button != MouseButtons.Left && currentState != ButtonState.Hover)
            {
                this.currentState = ButtonState.Hover;
                this.Invalidate();
                this.Update();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Any mouse button, not only the left one, shows the pushed image.
            this.currentState = ButtonState.Pushed;
            this.Invalidate();
            this.Update();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Returns to Normal rather than Hover. The next mouse move switches to Hover.
            this.currentState = ButtonState.Normal;
            this.Invalidate();
            this.Update();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (!this.Enabled)
            {
                this.currentState = ButtonState.Disabled;
                this.Invalidate();
                this.Update();
            }
            else if (this.currentState == ButtonState.Disabled)
            {
                this.currentState = ButtonState.Normal;
                this.Invalidate();
                this.Update();
            }
            base.OnEnabledChanged(e);
        }

        public Bitmap NormalImage
        {
            get
            {
                return this.imageMap[ButtonState.Normal];
            }
            set
            {
                this.imageMap[ButtonState.Normal] = value;
                // A null image leaves the size unchanged. UpdateRegion then returns early and
                // keeps the previous Region.
                if (value != null)
                {
                    this.Height = value.Height;
                    this.Width = value.Width;
                }
                this.UpdateRegion();
            }
        }

        public Bitmap HoverImage
        {
            get
            {
                return this.imageMap[ButtonState.Hover];
            }
            set
            {
                // Unlike NormalImage, this neither resizes the control nor recomputes the region.
                this.imageMap[ButtonState.Hover] = value;
            }
        }

        public Bitmap PushedImage
        {
            get
            {
                return this.imageMap[ButtonState.Pushed];
            }
            set
            {
                this.imageMap[ButtonState.Pushed] = value;
            }
        }

        public Bitmap DisabledImage
        {
            get
            {
                return this.imageMap[ButtonState.Disabled];
            }
            set
            {
                this.imageMap[ButtonState.Disabled] = value;
            }
        }

        public Color TransparencyColor
        {
            get
            {
                return this.transparencyColor;
            }
            set
            {
                this.transparencyColor = value;
                // The pixel test depends on this color, so the outline is rebuilt.
                this.UpdateRegion();
            }
        }

        protected override Size DefaultSize
        {
            get
            {
                // Used until a NormalImage resizes the control.
                return new Size(75, 75);
            }
        }
    }

}
