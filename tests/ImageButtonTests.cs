/*
 * Tests an ImageButton with xUnit facts: the size and clip region it takes from the normal image
 * and transparency colour, and which state image it paints as mouse and enable changes arrive.
 * Square builds 20 by 20 images whose middle has a distinct colour for each state, so the colour
 * Painted reads at the centre shows which image was drawn. TestButton calls the protected mouse
 * and paint handlers directly, so no form or message loop is needed. Within a fact the calls run
 * in order, and each state check depends on the events raised before it.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ImageButtonCtrl.Tests
{
    public class ImageButtonTests
    {
        /// <summary>
        /// Fully transparent, so images cleared with it leave only the middle square opaque, which
        /// the region checks rely on.
        /// </summary>
        private static readonly Color Clear = Color.FromArgb(0, 0, 0, 0);

        // A 20 by 20 image with a background colour and a 10 by 10 square of another in its middle.
        private static Bitmap Square(Color background, Color square)
        {
            Bitmap image = new Bitmap(20, 20);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(background);
                using (Brush brush = new SolidBrush(square))
                {
                    // Fills pixels 5 through 14 on each axis, so the centre point (10, 10) lies
                    // inside and (1, 1) or (18, 18) lie on the border.
                    g.FillRectangle(brush, 5, 5, 10, 10);
                }
            }
            return image;
        }

        // Raises the mouse events a form would and paints the control as a form would.
        private class TestButton : ImageButton
        {
            public void MoveMouse(MouseButtons button)
            {
                // The button argument tells whether a mouse button is held during the move; (10,
                // 10) is the middle of a 20 by 20 control.
                this.OnMouseMove(new MouseEventArgs(button, 0, 10, 10, 0));
            }

            public void Down()
            {
                this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            }

            public void Up()
            {
                this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            }

            public void LeaveMouse()
            {
                this.OnMouseLeave(System.EventArgs.Empty);
            }

            // The colour painted at the middle of the control.
            public Color Painted()
            {
                using (Bitmap canvas = new Bitmap(this.Width, this.Height))
                using (Graphics g = Graphics.FromImage(canvas))
                {
                    // Painting into an off-screen bitmap lets the colour be read without showing
                    // the control.
                    this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
                    // For a 20 by 20 control this reads pixel (10, 10), inside the coloured
                    // square.
                    return canvas.GetPixel(this.Width / 2, this.Height / 2);
                }
            }
        }

        private static TestButton StateButton()
        {
            TestButton button = new TestButton();
            // Each state gets a different square colour, so Painted tells which image was drawn.
            button.NormalImage = Square(Clear, Color.Red);
            button.HoverImage = Square(Clear, Color.Green);
            button.PushedImage = Square(Clear, Color.Blue);
            button.DisabledImage = Square(Clear, Color.Gray);
            return button;
        }

        [Fact]
        public void NormalImageSetsSizeAndCutsRegionToOpaquePixels()
        {
            ImageButton button = new ImageButton();
            button.NormalImage = Square(Clear, Color.Red);

            Assert.Equal(new Size(20, 20), button.Size);
            Assert.True(button.Region.IsVisible(10, 10));
            Assert.False(button.Region.IsVisible(1, 1));
            Assert.False(button.Region.IsVisible(18, 18));
        }

        [Fact]
        public void TransparencyColorSetAfterNormalImageLeavesItsPixelsOut()
        {
            Color magenta = Color.FromArgb(255, 0, 255);
            ImageButton button = new ImageButton();
            button.NormalImage = Square(magenta, Color.Red);
            // Before a transparency colour is set, the opaque magenta border still belongs to the
            // region.
            Assert.True(button.Region.IsVisible(10, 1));

            button.TransparencyColor = magenta;

            Assert.True(button.Region.IsVisible(10, 10));
            Assert.False(button.Region.IsVisible(10, 1));
            Assert.False(button.Region.IsVisible(1, 10));

            // A named colour matches the same pixels as the colour with its ARGB value.
            button.TransparencyColor = Color.Magenta;
            Assert.False(button.Region.IsVisible(10, 1));
        }

        [Fact]
        public void MouseEventsPaintTheImageOfEachState()
        {
            TestButton button = StateButton();
            Assert.Equal(Color.Red.ToArgb(), button.Painted().ToArgb());

            button.MoveMouse(MouseButtons.None);
            Assert.Equal(Color.Green.ToArgb(), button.Painted().ToArgb());

            button.Down();
            Assert.Equal(Color.Blue.ToArgb(), button.Painted().ToArgb());
            // Moving with the left button held is expected to keep the pushed image.
            button.MoveMouse(MouseButtons.Left);
            Assert.Equal(Color.Blue.ToArgb(), button.Painted().ToArgb());

            button.Up();
            // The normal image is expected right after release, before any further move.
            Assert.Equal(Color.Red.ToArgb(), button.Painted().ToArgb());

            button.MoveMouse(MouseButtons.None);
            button.LeaveMouse();
            Assert.Equal(Color.Red.ToArgb(), button.Painted().ToArgb());

            button.PushedImage = null;
            button.Down();
            // With no pushed image, nothing is drawn, so the new bitmap's pixel stays fully
            // transparent.
            Assert.Equal(0, button.Painted().A);
        }

        [Fact]
        public void DisablingPaintsDisabledImageAndEnablingPaintsNormal()
        {
            TestButton button = StateButton();

            button.Enabled = false;
            Assert.Equal(Color.Gray.ToArgb(), button.Painted().ToArgb());

            button.Enabled = true;
            Assert.Equal(Color.Red.ToArgb(), button.Painted().ToArgb());
        }

        [Fact]
        public void NoNormalImageKeepsDefaultSizeAndWholeArea()
        {
            ImageButton button = new ImageButton();
            button.NormalImage = null;

            // Without a normal image, 75 by 75 is expected and no region, so the whole rectangle
            // belongs to the control.
            Assert.Equal(new Size(75, 75), button.Size);
            Assert.Null(button.Region);
        }
    }
}
