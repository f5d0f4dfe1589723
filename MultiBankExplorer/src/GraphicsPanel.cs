/*
 * Panel that paints itself as a vertical gradient from ColorTop to ColorBottom, inside a path
 * whose corners are each rounded or square, with an optional white outline. The constructor turns
 * on user painting and double buffering, so OnPaint alone draws the control. OnPaint renders into
 * a bitmap the size of the panel and copies that bitmap to the screen in one step. The properties
 * only store values, which are read at the next paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MultiBankExplorer
{
    class GraphicsPanel : Panel
    {
        private Color colorTop;
        private Color colorBottom;
        private int edgeRadius;
        private bool roundTopLeftCorner = true;
        private bool roundTopRightCorner = true;
        private bool roundBottomLeftCorner = true;
        private bool roundBottomRightCorner = true;
        private bool drawOutLine = true;

        public GraphicsPanel()
            : base()
        {
            // With UserPaint and AllPaintingInWmPaint, WM_ERASEBKGND is ignored and both the
            // background and OnPaint are drawn during WM_PAINT; together with double buffering
            // this avoids flicker.
            this.SetStyle(ControlStyles.UserPaint, true); 
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            this.SetStyle(ControlStyles.Selectable, true); 
            this.SetStyle(ControlStyles.StandardClick, true); 
            this.SetStyle(ControlStyles.StandardDoubleClick, true); 

            this.SetStyle(ControlStyles.DoubleBuffer, true); 
            // ResizeRedraw repaints the whole panel on every resize. This is needed because the
            // gradient and the corner arcs are computed from the current Width and Height.
            this.SetStyle(ControlStyles.ResizeRedraw, true); 
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true); 

            this.SetStyle(ControlStyles.Opaque, false);
            // Opaque is off, so the background is painted before OnPaint; the corners outside the
            // path, which stay transparent in the bitmap, show that background.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true); 

	        this.UpdateStyles();  			//update the style
        }

        #region Properties

        /// <summary>
        /// Colour of the gradient at the top edge. Setting it, like setting any property here,
        /// doesn't invalidate the panel; the new value appears at the next repaint.
        /// </summary>
        public Color ColorTop
        {
            set
            {
                colorTop = value;
            }
            get
            {
                return colorTop;
            }
        }
        public Color ColorBottom
        {
            set
            {
                colorBottom = value;
            }
            get
            {
                return colorBottom;
            }
        }
        /// <summary>
        /// Radius in pixels of each rounded corner; each arc uses a square bounding box with sides
        /// of 2 × EdgeRadius. For example, radius 10 on a 200 × 100 panel puts the top-right arc
        /// box at (180, 0, 20, 20).
        /// </summary>
        public int EdgeRadius
        {
            set
            {
                edgeRadius = value;
            }
            get
            {
                return edgeRadius;
            }
        }
        public bool RoundTopLeftCorner
        {
            set
            {
                roundTopLeftCorner = value;
            }
            get
            {
                return roundTopLeftCorner;
            }
        }
        public bool RoundTopRightCorner
        {
            set
            {
                roundTopRightCorner = value;
            }
            get
            {
                return roundTopRightCorner;
            }
        }
        public bool RoundBottomLeftCorner
        {
            set
            {
                roundBottomLeftCorner = value;
            }
            get
            {
                return roundBottomLeftCorner;
            }
        }
        public bool RoundBottomRightCorner
        {
            set
            {
                roundBottomRightCorner = value;
            }
            get
            {
                return roundBottomRightCorner;
            }
        }
        public bool DrawOutLine
        {
            set
            {
                drawOutLine = value;
            }
            get
            {
                return drawOutLine;
            }
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {   
            // Vytvorim si pomocny obrazek....
            // obrazek se stejnymi rozmery, jako ma mit panel...
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.CompositingQuality = CompositingQuality.HighSpeed;
            g.InterpolationMode = InterpolationMode.Low;
            // Vyplni "platno" pruhlednou barvou.
            SolidBrush sb = new SolidBrush(Color.Transparent);
            g.FillRectangle(sb, 0, 0, this.Width, this.Height);
            sb.Dispose();
            sb = null;

            Rectangle clientRectangle = new Rectangle(0, 0, this.Width, this.Height);
            GraphicsPath gp = new GraphicsPath();

            // Arcs are added clockwise starting at the top left. If a corner is not rounded, its
            // corner point is added instead, and the straight lines joining the points meet
            // there in a square corner.
            if (roundTopLeftCorner)
            {
                gp.AddArc(0, 0, EdgeRadius * 2, EdgeRadius * 2, 180, 90);
            }
            else
                gp.AddLine(0, 0, 0, 0);
            if (roundTopRightCorner)
            {
                gp.AddArc(clientRectangle.Width - edgeRadius * 2, 0, edgeRadius * 2, edgeRadius * 2, 270, 90);
            }
            else
                gp.AddLine(clientRectangle.Width, 0, clientRectangle.Width, 0);
            if (roundBottomRightCorner)
            {
                gp.AddArc(clientRectangle.Width - EdgeRadius * 2, clientRectangle.Height - EdgeRadius * 2, EdgeRadius * 2, EdgeRadius * 2, 360, 90);
            }
            else
                gp.AddLine(clientRectangle.Width, clientRectangle.Height, clientRectangle.Width, clientRectangle.Height);
            if (roundBottomLeftCorner)
            {
                gp.AddArc(0, clientRectangle.Height - EdgeRadius * 2, EdgeRadius * 2, EdgeRadius * 2, 90, 90);
            }
            else
                gp.AddLine(0, clientRectangle.Height, 0, clientRectangle.Height);
            // CloseFigure joins the last corner point back to the first one, which completes the
            // left edge.
            gp.CloseFigure();
            // Vertical mode runs from ColorTop at the top of the rectangle to ColorBottom at the
            // bottom, whichever corners are rounded.
            LinearGradientBrush linearBrush = new LinearGradientBrush(clientRectangle, ColorTop, ColorBottom, LinearGradientMode.Vertical);
            g.FillPath(linearBrush, gp); 
            gp.Dispose();
            linearBrush.Dispose();
            linearBrush = null;

            // The outline draws all four corner arcs whatever the round flags say, then four
            // straight edges that run between the ends of the arcs.
            if (drawOutLine)
            {
                // The 4-pixel pen is centred on each line, so along the panel edges about half of
                // its width falls outside the bitmap.
                int wBorder = 4;
                Pen pen = new Pen(Color.White, wBorder);
                Rectangle topLeftEdge = new Rectangle(0, 0, EdgeRadius * 2, EdgeRadius * 2);
                // The right and bottom arc boxes sit one pixel further in than the fill arcs, so
                // the strokes meet the lines drawn at Width - 1 and Height - 1.
                Rectangle topRightEdge = new Rectangle(this.Width - edgeRadius * 2 - 1, 0, edgeRadius * 2, edgeRadius * 2);
                Rectangle bottomLeftEdge = new Rectangle(0, this.Height - edgeRadius * 2 - 1, edgeRadius * 2, edgeRadius * 2);
                Rectangle bottomRigtEdge = new Rectangle(this.Width - edgeRadius * 2 - 1, this.Height - edgeRadius * 2 - 1, edgeRadius * 2, edgeRadius * 2);

                g.DrawArc(pen, topLeftEdge, 180, 90);
                g.DrawArc(pen, topRightEdge, 270, 90);
                g.DrawArc(pen, bottomLeftEdge, 90, 90);
                g.DrawArc(pen, bottomRigtEdge, 360, 90);
                g.DrawLine(pen, edgeRadius, 0, this.Width - (edgeRadius), 0);
                g.DrawLine(pen, 0, edgeRadius, 0, this.Height - (edgeRadius));
                g.DrawLine(pen, this.Width - 1, edgeRadius, this.Width - 1, this.Height - (edgeRadius));
                g.DrawLine(pen, edgeRadius, this.Height - 1, this.Width - EdgeRadius, this.Height - 1);

                pen.Dispose();
                pen = null;
            }

            // The finished image is copied at its own size. The graphics object and the bitmap are
            // disposed afterwards, because both are created anew on every paint.
            e.Graphics.DrawImageUnscaled(bitmap, 0, 0 , this.Width, this.Height); 
            // vycistim pamet po sobe...
            g.Dispose(); 
            g = null; 
            bitmap.Dispose(); 
            bitmap = null; 
        }
    }
}
