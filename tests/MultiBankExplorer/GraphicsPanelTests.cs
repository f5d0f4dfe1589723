/*
 * Renders a GraphicsPanel into a bitmap and checks its pixels: corner rounding that depends on
 * RoundTopLeftCorner, a red-to-blue vertical fill, and a white top edge present only when
 * DrawOutLine is set.
 */
using System.Drawing;
using MultiBankExplorer;
using Xunit;

namespace MbeTests
{
    public class GraphicsPanelTests
    {
        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void PaintsRoundedVerticalGradientWithOptionalOutline(bool outline, bool roundTopLeft)
        {
            GraphicsPanel panel = new GraphicsPanel();
            panel.Size = new Size(100, 60);
            panel.EdgeRadius = 10;
            panel.ColorTop = Color.Red;
            panel.ColorBottom = Color.Blue;
            panel.DrawOutLine = outline;
            panel.RoundTopLeftCorner = roundTopLeft;
            // A transparent back color lets pixels outside the shape keep alpha 0.
            panel.BackColor = Color.Transparent;
            Bitmap bmp = new Bitmap(100, 60);
            panel.DrawToBitmap(bmp, new Rectangle(0, 0, 100, 60));

            // The corner outside the arc stays clear, a square one is filled; the gradient runs from ColorTop down to ColorBottom.
            Assert.Equal(roundTopLeft, bmp.GetPixel(0, 0).A == 0);
            Assert.Equal(0, bmp.GetPixel(99, 0).A);
            Color top = bmp.GetPixel(50, 5), bottom = bmp.GetPixel(50, 54);
            Assert.True(top.R > top.B && bottom.B > bottom.R, top + " " + bottom);
            Assert.Equal(outline, bmp.GetPixel(50, 0).ToArgb() == Color.White.ToArgb());
        }
    }
}
