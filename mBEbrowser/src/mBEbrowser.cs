/*
 * Shows a WinForms TreeView or ListBox as generated HTML inside an embedded WebBrowser, framed by
 * a painted rounded rectangle with a vertical gradient. Initialize records the data folder and
 * samples two colours from an off-screen gradient; treeUpdate, treeObjectUpdate, treeClear and
 * listBoxUpdate turn the current control state into a full page (printHTML with printTreeView, or
 * printHTML_listBox with printListBox, both optionally with printRain) and assign it to
 * DocumentText. OnPaint redraws the frame and resamples the same two colours, so each new page's
 * body gradient picks up where the frame's gradient sits at the browser's top and bottom edges.
 * Mouse handlers on the HTML document record the clicked element and hold the cursor inside a
 * strip near the right edge. DocumentCompleted moves those handlers onto each newly loaded
 * document.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

namespace mBEbrowser
{
    /// <summary>
    /// Holds text copied from the element under the last click; Document_Click creates a new
    /// instance on every click and stores it in Element.
    /// </summary>
    public class BrowserElement
    {
        private string innerText;
        /// <summary>
        /// Set from the HtmlElement's OuterText, while innerText comes from InnerText.
        /// </summary>
        private string wholeText;

        public string InnerText
        {
            get
            {
                return innerText;
            }
            set
            {
                innerText = value;
            }
        }

        public string WholeText
        {
            get
            {
                return wholeText;
            }
            set
            {
                wholeText = value;
            }
        }
    }

    /// <summary>
    /// The WebBrowser is inset by half of EdgeRadius on each side, so the painted rounded frame
    /// shows around the page.
    /// </summary>
    public class mBEbrowserControl : UserControl
    {
        /// <summary>
        /// Created in InitializeComponent and anchored to all four edges, so it grows and shrinks
        /// with the control.
        /// </summary>
        public WebBrowser webBrowser;
        /// <summary>
        /// While true, both page builders add the tiled image layer from printRain.
        /// </summary>
        bool drawRain = true;
        /// <summary>
        /// Passed to Image.FromFile, which resolves a relative path against the process working
        /// directory. The same string, with slashes turned forward, also becomes the filter source
        /// in the page.
        /// </summary>
        string imageBottomName = "pes.png";
        /// <summary>
        /// Inserted between the blocks of generated HTML.
        /// </summary>
        string NL = Environment.NewLine;
        int panelHeight = 471;
        int panelWidth = 232;
        /// <summary>
        /// Empty until Initialize receives an existing directory; while empty, getResourcesPath
        /// uses the ViewerData folder beside the executable.
        /// </summary>
        string viewerDataDir = string.Empty;

        /// <summary>
        /// Set by a mouse-down inside the right-hand strip and cleared on mouse-up; while it is
        /// set, htmlDoc_MouseMove pushes the cursor back into bounds.
        /// </summary>
        private bool blockCursorInBar;
            
        /// <summary>
        /// The bottom end of the vertical gradient filled in OnPaint and setGradientColors.
        /// </summary>
        private Color colorBottom;

        /// <summary>
        /// Sampled from the drawn gradient; written as hex into the page body's class for the
        /// bottom of the page background.
        /// </summary>
        private Color colorBrowserBottom;

        /// <summary>
        /// Sampled at the browser's top-left corner; written as hex into the page body's class for
        /// the top of the page background.
        /// </summary>
        private Color colorBrowserTop;

        /// <summary>
        /// The top end of the frame gradient.
        /// </summary>
        private Color colorTop;

        private System.ComponentModel.IContainer components;

        private bool drawBottomImage;

        private bool drawOutline;

        private int edgeRadius;

        private BrowserElement element;

        /// <summary>
        /// The raw element found under the last click, kept alongside the text copy in element.
        /// </summary>
        private HtmlElement elementHTML;

        /// <summary>
        /// The document that currently carries the mouse handlers; webBrowser_DocumentCompleted
        /// compares against it so that each document is subscribed only once.
        /// </summary>
        private HtmlDocument htmlDoc;

        /// <summary>
        /// When this is non-null, list rows use the image CSS classes; when it is non-empty, it
        /// also replaces the first ListBoxImageName in the style sheet.
        /// </summary>
        private string listItemImage;

        /// <summary>
        /// Pen width of the white border drawn when drawOutline is set.
        /// </summary>
        private int outline;

        public mBEbrowserControl()
        {
            // Must run first, because webBrowser is created inside it.
            InitializeComponent();

            // Navigating to about:blank first gives the control a Document object, so the mouse
            // handlers can be attached here. Later DocumentText assignments load new pages, and
            // each new document gets the handlers when it completes.
            webBrowser.Navigate(new Uri("about:blank"), false);
            htmlDoc = webBrowser.Document;
            htmlDoc.OpenNew(true);

            htmlDoc.Click += Document_Click;

            htmlDoc.MouseDown += htmlDoc_MouseDown;
            htmlDoc.MouseMove += htmlDoc_MouseMove;
            htmlDoc.MouseUp += htmlDoc_MouseUp;
            // Subscribed on the WebBrowser itself, which outlives each loaded document, so every
            // later page reaches the rebinding handler.
            webBrowser.DocumentCompleted += webBrowser_DocumentCompleted;

            // At construction edgeRadius is still 0, so the browser covers the whole control;
            // Initialize repeats this step once EdgeRadius is known. With 215x172 and a radius of
            // 10, the browser becomes 205x162 at (5,5).
            webBrowser.Size = new Size(this.Width - this.EdgeRadius, this.Height - this.EdgeRadius);
            webBrowser.Location = new Point(getHalf(this.EdgeRadius), getHalf(this.EdgeRadius));

            // User painting with double buffering lets OnPaint draw the whole frame in one pass.
            // SupportsTransparentBackColor is needed before Initialize can set BackColor to
            // Transparent.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.StandardClick, true);
            this.SetStyle(ControlStyles.StandardDoubleClick, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.Opaque, false);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// Produces six uppercase hex digits in RRGGBB order, with no '#' and no alpha; for
        /// example, R=255, G=128, B=0 gives "FF8000".
        /// </summary>
        private string color2hex(Color color)
        {
            return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// e.ClientMousePosition is in document coordinates, which GetElementFromPoint expects; the
        /// element and a fresh text copy are both published through properties.
        /// </summary>
        private void Document_Click(object sender, HtmlElementEventArgs e)
        {
            HtmlElement elementHTML = webBrowser.Document.GetElementFromPoint(e.ClientMousePosition);
            this.ElementHTML = elementHTML;

            BrowserElement element = new BrowserElement();
            element.InnerText = elementHTML.InnerText;
            element.WholeText = elementHTML.OuterText;

            Element = element;
        }

        /// <summary>
        /// Integer division truncates, so 5 gives 2; this keeps the inset and the sample points in
        /// whole pixels.
        /// </summary>
        private int getHalf(int number)
        {
            return number / 2;
        }
        
        /// <summary>
        /// Backslashes become forward slashes because the path is embedded in CSS, script and
        /// filter src strings. Example: a data folder "D:\x\ViewerData" yields "D:/x/ViewerData".
        /// </summary>
        private string getResourcesPath()
        {
            if (!string.IsNullOrEmpty(this.viewerDataDir))
            {
                return this.viewerDataDir.Replace('\\', '/');
            }

            return (System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\ViewerData").Replace('\\', '/');
        }

        /// <summary>
        /// Uses the screen cursor converted to control coordinates rather than the event's document
        /// position, because the browser sits offset inside the control. The strip runs from 23 to
        /// 8 pixels left of the right edge, so with Width 215 it spans X 192 to 207.
        /// </summary>
        private void htmlDoc_MouseDown(object sender, HtmlElementEventArgs e)
        {
            Point localPosition = this.PointToClient(Cursor.Position);
            if (localPosition.X >= this.Width - 15 - 8 && localPosition.X <= this.Width - 8)
            {
                blockCursorInBar = true;
            }

            if (localPosition.Y <= 10 && localPosition.Y >= this.Height - 10)
            {
                blockCursorInBar = true;
            }
        }

        /// <summary>
        /// The position is read once at the start, and each out-of-bounds side moves the cursor
        /// just inside the limit: X at or below Width-23 goes to Width-22, X at or above Width-8
        /// goes to Width-9, and Y is held between 10 and Height-10.
        /// </summary>
        private void htmlDoc_MouseMove(object sender, HtmlElementEventArgs e)
        {
            Point p = this.PointToClient(Cursor.Position);

            if (blockCursorInBar)
            {
                if (p.X <= this.Width - 15 - 8)
                {
                    Cursor.Position = PointToScreen(new Point(this.Width - 15 - 8 + 1, p.Y));
                }

                if (p.X >= this.Width - 8)
                {
                    Cursor.Position = PointToScreen(new Point(this.Width - 8 - 1, p.Y));
                }

                if (p.Y <= 10)
                {
                    Cursor.Position = PointToScreen(new Point(p.X, 10));
                }

                if (p.Y >= this.Height - 10)
                {
                    Cursor.Position = PointToScreen(new Point(p.X, this.Height - 10));
                }
            }
        }

        
        /// <summary>
        /// Releases the clamp that htmlDoc_MouseMove applies.
        /// </summary>
        private void htmlDoc_MouseUp(object sender, HtmlElementEventArgs e)
        {
            blockCursorInBar = false;
        }

        /// <summary>
        /// A path that is missing, null, malformed, too long or not permitted leaves the previous
        /// data folder in place, which starts as empty and so falls back to the default. The
        /// colours are then resampled, so the first page generated afterwards uses the current
        /// ColorTop, ColorBottom and EdgeRadius.
        /// </summary>
        public void Initialize(string viewerDataDir)
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(viewerDataDir);
                if (info.Exists)
                {
                    this.viewerDataDir = viewerDataDir;
                }
            }
            catch (ArgumentNullException) { }
            catch (System.Security.SecurityException) { } // Not appropriate access rights
            catch (ArgumentException) { } // The path parameter contains invalid characters, is empty, or contains only white spaces.
            catch (PathTooLongException) { } //Path longer than maximum system-defined length.

            this.BackColor = Color.Transparent;
            setGradientColors();

            // Repair browser size if backColor changed.
            webBrowser.Size = new Size(this.Width - this.EdgeRadius, this.Height - this.EdgeRadius);
            webBrowser.Location = new Point(getHalf(this.EdgeRadius), getHalf(this.EdgeRadius));
        }

        /// <summary>
        /// Turns off the browser's drop target, context menu, shortcuts, script error dialogs and
        /// native scrollbars; page content is placed in a div with class flexcroll instead. Key
        /// presses are forwarded through webBrowser_PreviewKeyDown.
        /// </summary>
        private void InitializeComponent()
        {
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();

            // webBrowser
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(3, 17);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.ScrollBarsEnabled = false;
            this.webBrowser.Size = new System.Drawing.Size(209, 134);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.webBrowser_PreviewKeyDown);

            // mBEbrowserControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.webBrowser);
            this.Name = "mBEbrowserControl";
            this.Size = new System.Drawing.Size(215, 172);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Rebuilds the whole page from the ListBox on every call. The height is used only on the
        /// version-7 path, where it becomes the scroll div's pixel height. The DocumentText load
        /// finishes asynchronously and raises DocumentCompleted.
        /// </summary>
        public void listBoxUpdate(ListBox listBox, int height)
        {
            string contents = this.printHTML_listBox(this.colorBrowserTop, this.colorBrowserBottom, listBox, height);
            this.webBrowser.DocumentText = contents;
        }

        /// <summary>
        /// Draws into an off-screen bitmap and copies it in one call. Resampling the colours here
        /// keeps the page gradient in step after a resize or a colour change, but a page only takes
        /// the new colours on its next update call.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (edgeRadius < 2)
                edgeRadius = 4;

            int W = this.Width;
            int H = this.Height;
            int E = edgeRadius;
            Bitmap bmp = new Bitmap(W, H);
            Graphics B = Graphics.FromImage(bmp);

            B.CompositingQuality = CompositingQuality.HighSpeed;
            B.InterpolationMode = InterpolationMode.Low;

            SolidBrush eraser = new SolidBrush(Color.Transparent);

            B.FillRectangle(eraser, 0, 0, W, H);

            eraser.Dispose();
            eraser = null;

            Rectangle rec = new Rectangle(0, 0, W, H);
            GraphicsPath gp = new GraphicsPath();

            // Each corner is a quarter of a circle with diameter 2E; CloseFigure joins the four
            // arcs with straight edges. An angle of 360 is the same as 0, so the bottom-right arc
            // sweeps from the right edge down to the bottom.
            gp.AddArc(0, 0, E * 2, E * 2, 180, 90);                             // TL
            gp.AddArc(rec.Width - (E * 2), 0, E * 2, E * 2, 270, 90);           // TR
            gp.AddArc(rec.Width - (E * 2), rec.Height - (E * 2), E * 2, E * 2, 360, 90);     // BR
            gp.AddArc(0, rec.Height - (E * 2), E * 2, E * 2, 90, 90);           // BL
            gp.CloseFigure();
            // The gradient runs over the full height, from colorTop at y=0 to colorBottom at the
            // bottom edge.
            LinearGradientBrush BR = new LinearGradientBrush(rec, colorTop, colorBottom, LinearGradientMode.Vertical);
            
            B.FillPath(BR, gp);
            gp.Dispose();
            

            BR.Dispose();
            BR = null;

            if (drawOutline)
            {
                // The right and bottom corner boxes are shifted by one pixel so their arcs end on
                // the last pixel column and row (W-1, H-1), which is where the straight edge lines
                // are drawn.
                Pen outliner = new Pen(Color.White, this.Outline);

                Rectangle cornerTL = new Rectangle(0, 0, edgeRadius * 2, edgeRadius * 2);
                Rectangle cornerTR = new Rectangle(W - edgeRadius * 2 - 1, 0, edgeRadius * 2, edgeRadius * 2);
                Rectangle cornerBL = new Rectangle(0, H - edgeRadius * 2 - 1, edgeRadius * 2, edgeRadius * 2);
                Rectangle cornerBR = new Rectangle(W - edgeRadius * 2 - 1, H - edgeRadius * 2 - 1, edgeRadius * 2, edgeRadius * 2);

                B.DrawArc(outliner, cornerTL, 180, 90);
                B.DrawArc(outliner, cornerTR, 270, 90);
                B.DrawArc(outliner, cornerBL, 90, 90);
                B.DrawArc(outliner, cornerBR, 360, 90);

                B.DrawLine(outliner, edgeRadius, 0, W - edgeRadius, 0);
                B.DrawLine(outliner, 0, edgeRadius, 0, H - edgeRadius);
                B.DrawLine(outliner, W - 1, edgeRadius, W - 1, H - edgeRadius);
                B.DrawLine(outliner, edgeRadius, H - 1, W - edgeRadius, H - 1);

                outliner.Dispose();
                outliner = null;
            }

            // The sample points (E/2, E/2) and (E/2, H-E/2) sit at the browser's top-left and
            // bottom-left corners. With E=10 and H=172 they are (5,5) and (5,167). Because E is at
            // least 2, the lower point is at most H-1 and stays inside the bitmap.
            this.colorBrowserTop = bmp.GetPixel(getHalf(EdgeRadius), getHalf(EdgeRadius));
            this.colorBrowserBottom = bmp.GetPixel(getHalf(EdgeRadius), bmp.Height - getHalf(EdgeRadius));


            // Paint BMP to the Paint Event.
            e.Graphics.DrawImageUnscaled(bmp, 0, 0, W, H);

            B.Dispose();
            B = null;

            bmp.Dispose();
            bmp = null;
        }

        /// <summary>
        /// Assembles head scripts and styles, a body gradient taken from the sampled colours, an
        /// optional rain layer, the tree inside a scroll div, and an optional bottom image.
        /// </summary>
        private string printHTML(Color colorBrowserTop, Color colorBrowserBottom, TreeView treeView, int height)
        {
            string resourcesPath = getResourcesPath();

            // Every "srcpath" in the CSS and in the flexcroll2 script is replaced by the resources
            // path; with no count given, Regex.Replace substitutes all matches.
            Regex srcPath_CSS = new Regex("srcpath");
            string css = srcPath_CSS.Replace(mBEbrowser.Properties.Resources.CSS_default, resourcesPath);

            Regex srcPath_js = new Regex("srcpath");
            string jsFlexcroll = srcPath_js.Replace(mBEbrowser.Properties.Resources.JS_flexcroll2, resourcesPath);

            // -------------------------- Create trees ---------------------------
            StringBuilder treeIn = new StringBuilder();

            // Renders each root node; printTreeView descends only into expanded nodes.
            if (treeView.Nodes.Count > 0)
                for (int i = 0; i < treeView.Nodes.Count; i++)
                {
                    printTreeView(treeView.Nodes[i], ref treeIn);
                }
            string tree = treeIn.ToString();
            // ---------------------------- END trees ----------------------------


            // --------------- Body Create ----------------
            // Creating html code from arguments
            StringBuilder str = new StringBuilder();

            // IE7 Browser support fixer
            if (webBrowser.Version.Major == 7)
                str.Append(@"<html><head><title>TreeBrowser</title><meta http-equiv=""X-UA-Compatible"" content=""IE=7"" />");
            else
                str.Append("<html><head><title>TreeBrowser</title>");

            // Separates the head's opening tags from the script blocks that follow.
            str.Append(NL);

            // Add Resources
            str.Append("<script type=\"text/javascript\"><!--");
            str.Append(NL);
            str.Append(jsFlexcroll);
            str.Append(NL);
            str.Append("//--></script>");
            str.Append(NL);

            str.Append("<script type=\"text/javascript\"><!--");
            str.Append(NL);
            str.Append(mBEbrowser.Properties.Resources.JS_gradient);
            str.Append(NL);
            str.Append("//--></script>");
            str.Append(NL);

            // Basic style sheet
            str.Append("<style type=\"text/css\">");
            str.Append(NL);
            str.Append(css);
            str.Append(NL);
            str.Append("</style>");
            str.Append(NL);

            str.Append("</head>");
            str.Append(NL);

            // Body creating with color ranges
            if (webBrowser.Version.Major != 7)
                str.Append("<body class=\"gradient " + color2hex(colorBrowserTop) + " " + color2hex(colorBrowserBottom) + " vertical\" style=\"padding: 0px 0px 25px 0px;\">");
            else // IE7
                str.Append("<body class=\"gradient " + color2hex(colorBrowserTop) + " " + color2hex(colorBrowserBottom) + " vertical\" >");

            str.Append(NL);

            // Rain
            if (drawRain)
            {
                str.Append(printRain(resourcesPath));
                str.Append(NL);
            }

            // TreeView
            str.Append("<BR/>");
            if (webBrowser.Version.Major == 7)
                str.Append("<div class='flexcroll' style=\"width:100%; height:"+height+"px;\">");
            else
                str.Append("<div class='flexcroll' style=\"width:100%; height:100%\">");

            str.Append(NL);
            if (treeView.Nodes.Count > 0)
                str.Append(tree);
            str.Append("</div>");
            str.Append(NL);

            // Picture
            if (drawBottomImage && !string.IsNullOrEmpty(imageBottomName))
            {
                // The image is loaded only to read its size, and Image.FromFile throws if the file
                // is missing or unreadable. The div sits 15 pixels left of the browser's right
                // edge, so a browser 209 wide with a 60-wide image gives left 134; z-index -1
                // keeps it behind the content.
                Image imageBottom = Image.FromFile(imageBottomName.Replace('\\', '/'));

                int x_mBEBottomImage = webBrowser.Width - imageBottom.Width - 15;

                str.Append("<div id=\"oDiv\" " +
                "style=\"" +
                "height:" + imageBottom.Height + ";" +
                "width:" + imageBottom.Width + ";" +
                "position:absolute;" +
                "bottom:0px;" +
                "left:" + x_mBEBottomImage + ";" +
                "z-index:-1;" +
                @"filter:progid:DXImageTransform.Microsoft.AlphaImageLoader(src='" + imageBottomName.Replace('\\', '/') + @"',sizingMethod='scale');"
                + "\"></div>");
                str.Append(NL);
                imageBottom.Dispose();
            }

            // Endpic.
            str.Append("<noscript>Your browser does not support Javascript.</noscript>");

            str.Append(NL);
            str.Append("</body></html>");

            str.Append(NL);
            // ------------------ Body END ------------------

            return str.ToString();
        }

        /// <summary>
        /// Follows the same page layout as printHTML, except that flexcroll2 is inserted without
        /// srcpath substitution, there is no BR before the list, and the body never gets bottom
        /// padding.
        /// </summary>
        private string printHTML_listBox(Color colorBrowserTop, Color colorBrowserBottom, ListBox listBox, int height)
        {
            string resourcesPath = this.getResourcesPath();

            Regex srcPath_CSS = new Regex("srcpath");
            string css = srcPath_CSS.Replace(mBEbrowser.Properties.Resources.CSS_default, resourcesPath);
            // The count of 1 replaces only the first ListBoxImageName in the style sheet.
            if (!string.IsNullOrEmpty(this.listItemImage))
            {
                Regex listBoxImageName = new Regex("ListBoxImageName");
                css = listBoxImageName.Replace(css, this.listItemImage, 1);
            }
            
            // --------------- Body Create ----------------
            // Creating html code from arguments
            StringBuilder str = new StringBuilder();

            // IE7 Browser support fixer
            if (this.webBrowser.Version.Major == 7)
                str.Append(@"<html><head><title>ListBox browser</title><meta http-equiv=""X-UA-Compatible"" content=""IE=7"" />");
            else
                str.Append("<html><head><title>ListBox browser</title>");

            str.Append(NL);

            // Add Resources
            str.Append("<script type=\"text/javascript\"><!--");
            str.Append(NL);
            str.Append(mBEbrowser.Properties.Resources.JS_flexcroll2);
            str.Append(NL);
            str.Append("//--></script>");
            str.Append(NL);
            str.Append("<script type=\"text/javascript\"><!--");
            str.Append(NL);
            str.Append(mBEbrowser.Properties.Resources.JS_gradient);
            str.Append(NL);
            str.Append("//--></script>");
            str.Append(NL);

            // Basic style sheet
            str.Append("<style type=\"text/css\">");
            str.Append(NL);
            str.Append(css);
            str.Append(NL);
            str.Append("</style>");
            str.Append(NL);

            str.Append("</head>");
            str.Append(NL);

            // Body creating with color ranges
            str.Append("<body class=\"gradient " + color2hex(colorBrowserTop) + " " + color2hex(colorBrowserBottom) + " vertical\">");
            str.Append(NL);

            // Rain
            if (drawRain)
            {
                str.Append(printRain(resourcesPath));
                str.Append(NL);
            }

            // ListBox
            if (this.webBrowser.Version.Major == 7)
                str.Append("<div class='flexcroll' style=\"width:100%; height:" + height + "px;\">");
            else
                str.Append("<div class='flexcroll' style=\"width:100%; height:100%\">");

                // These four lines run whichever branch chose the div above.
                str.Append(NL);
                str.Append(this.printListBox(listBox));
                str.Append("</div>");
                str.Append(NL);

                // Picture
            if (this.drawBottomImage && !string.IsNullOrEmpty(this.imageBottomName))
            {
                Image imageBottom = Image.FromFile(this.imageBottomName.Replace('\\', '/'));

                int x_mBEBottomImage = this.webBrowser.Width - imageBottom.Width - 15;

                str.Append("<div id=\"oDiv\" " +
                "style=\"" +
                "height:" + imageBottom.Height + ";" +
                "width:" + imageBottom.Width + ";" +
                "position:absolute;" +
                "bottom:0px;" +
                "left:" + x_mBEBottomImage + ";" +
                "z-index:-1;" +
                @"filter:progid:DXImageTransform.Microsoft.AlphaImageLoader(src='" + this.imageBottomName.Replace('\\', '/') + @"',sizingMethod='scale');"
                + "\"></div>");
                str.Append(NL);
                imageBottom.Dispose();
            }

            // Endpic.
            str.Append("<noscript>Your browser does not support Javascript.</noscript>");

            str.Append(NL);
            str.Append("</body></html>");

            str.Append(NL);
            // ------------------ Body END ------------------

            return str.ToString();
        }

        /// <summary>
        /// Recursion is depth-first and pre-order, and each node becomes its own one-row table. The
        /// indent is 21 pixels per level, so a level-2 node gets 42 pixels. Expansion is checked
        /// first, so an expanded node with no children still gets the open classes. Selection
        /// appends "Select", so a selected collapsed parent becomes "tNodeSelect". FullPath and
        /// Text are HTML-encoded before they are placed in the id and the cell text.
        /// </summary>
        private void printTreeView(TreeNode parentNode, ref StringBuilder strTree)
        {

            int indent = 21 * parentNode.Level;

            string nodeName = string.Empty;
            string nodeStatus = string.Empty;

            // Branch Status detection
            if (parentNode.IsExpanded)
            {
                nodeStatus = "tImgOpen";
                nodeName = "tNodeOpen";
            }
            else if (parentNode.Nodes.Count > 0)
            {
                nodeStatus = "tImg";
                nodeName = "tNode";
            }
            else
            {
                nodeStatus = "tImgLeaf";
                nodeName = "tLeaf";
            }

            // Select Node
            if (parentNode.IsSelected)
                nodeName = nodeName + "Select";

            // Create HTML tree
            strTree.Append("<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\" id=\"");
            strTree.Append(System.Net.WebUtility.HtmlEncode(parentNode.FullPath));
            strTree.Append("\">");
            strTree.Append("<tr>");
            strTree.Append("<td valign=\"middle\" width=\"");
            strTree.Append(indent);
            strTree.Append("px\">&nbsp;</td>");
            strTree.Append("<td valign=\"middle\"><div id=\"");
            strTree.Append(nodeStatus);
            strTree.Append("\" class=\"");
            strTree.Append(nodeStatus);
            strTree.Append("\">&nbsp;</div></td>");
            strTree.Append("<td valign=\"middle\"><div id=\"");
            strTree.Append(nodeName);
            strTree.Append("\" class=\"");
            strTree.Append(nodeName);
            strTree.Append("\">&nbsp;");
            strTree.Append(System.Net.WebUtility.HtmlEncode(parentNode.Text));
            strTree.Append("&nbsp;");
            strTree.Append("</div></td>");
            strTree.Append("</tr></table>");


            // Loop in all children
            if (parentNode.IsExpanded)
                foreach (TreeNode childNode in parentNode.Nodes)
                {
                    printTreeView(childNode, ref strTree);
                }
        }

        /// <summary>
        /// Rows take ids 0, 1, 2 and so on, in item order. The selected row is matched by ToString,
        /// so every item whose text equals the selected item's text gets the selected class. Item
        /// text is HTML-encoded and follows two non-breaking spaces.
        /// </summary>
        private string printListBox(ListBox listBox)
        {
            StringBuilder str = new StringBuilder();

            // Table block
            str.Append("<table cellspacing=\"0\" width=\"100%\">");

            int tableLine = 0;
            foreach (object listItem in listBox.Items)
            {
                // Style item
                if (listItemImage == null)
                {
                    if (listBox.SelectedItem != null)
                    {
                        if (listBox.SelectedItem.ToString() == listItem.ToString())
                            str.Append("<tr id=\"" + tableLine + "\"><td class=\"selectItem\" id=\"selectItem\">");
                        else
                            str.Append("<tr id=\"" + tableLine + "\"><td class=\"item\" id=\"item\">");
                    }
                    else
                        str.Append("<tr id=\"" + tableLine + "\"><td class=\"item\" id=\"item\">");
                }
                else // Style item Image
                {
                    if (listBox.SelectedItem != null)
                    {
                        if (listBox.SelectedItem.ToString() == listItem.ToString())
                            str.Append("<tr id=\"" + tableLine + "\"><td class=\"selectItemImage\" id=\"selectItemImage\">");
                        else
                            str.Append("<tr id=\"" + tableLine + "\"><td class=\"itemImage\" id=\"itemImage\">");
                    }
                    else
                        str.Append("<tr id=\"" + tableLine + "\"><td class=\"itemImage\" id=\"itemImage\">");

                }

                // Text
                str.Append("&nbsp;&nbsp;");
                str.Append(System.Net.WebUtility.HtmlEncode(listItem.ToString()));

                // End table line
                str.Append("</td></tr>");

                tableLine++;
            }
            // End Table block
            str.Append("</table>");

            return str.ToString();
        }

        // Rain on BG experiment
        private string printRain(string resourcesPath)
        {
            int rainWidth = 70;
            int rainHeight = 60;

            StringBuilder rain = new StringBuilder();

            for (int x = 0; x < webBrowser.Width - rainWidth; x += rainWidth)
            {
                for (int y = 0; y < webBrowser.Height - rainHeight; y += rainHeight)
                {
                    rain.Append("<div id=\"rain\" style=\"height:");
                    rain.Append(rainHeight);
                    rain.Append("px;width:");
                    rain.Append(rainWidth);
                    rain.Append("px; filter:progid:DXImageTransform.Microsoft.AlphaImageLoader(src='");
                    rain.Append(resourcesPath);
                    rain.Append("/kapky.png',sizingMethod='crop');cursor:default;z-index:-2;position:absolute;top:");
                    rain.Append(y);
                    rain.Append("px;left:");
                    rain.Append(x);
                    rain.Append("px\"></div>");
                }
            }

            return rain.ToString();
        }

        /// <summary>
        /// Uses the same geometry as OnPaint, without the outline or any screen output, so that the
        /// page colours exist before the first paint. Initialize calls it.
        /// </summary>
        private void setGradientColors()
        {
            if (edgeRadius < 2)
                edgeRadius = 4;

            int W = this.Width;
            int H = this.Height;
            int E = edgeRadius;
            Bitmap bmp = new Bitmap(W, H);
            Graphics B = Graphics.FromImage(bmp);
            B.SmoothingMode = SmoothingMode.HighSpeed;
            B.CompositingQuality = CompositingQuality.HighSpeed;
            B.InterpolationMode = InterpolationMode.Default;

            Rectangle rec = new Rectangle(0, 0, W, H);
            GraphicsPath gp = new GraphicsPath();

            gp.AddArc(0, 0, E * 2, E * 2, 180, 90);                             // TL
            gp.AddArc(rec.Width - (E * 2), 0, E * 2, E * 2, 270, 90);           // TR
            gp.AddArc(rec.Width - (E * 2), rec.Height - (E * 2), E * 2, E * 2, 360, 90);     // BR
            gp.AddArc(0, rec.Height - (E * 2), E * 2, E * 2, 90, 90);           // BL
            gp.CloseFigure();
            LinearGradientBrush BR = new LinearGradientBrush(rec, colorTop, colorBottom, LinearGradientMode.Vertical);

            B.FillPath(BR, gp);
            gp.Dispose();

            BR.Dispose();
            BR = null;

            this.colorBrowserTop = bmp.GetPixel(getHalf(EdgeRadius), getHalf(EdgeRadius));
            this.colorBrowserBottom = bmp.GetPixel(getHalf(EdgeRadius), bmp.Height - getHalf(EdgeRadius));

            B.Dispose();
            B = null;

            bmp.Dispose();
            bmp = null;
        }

        /// <summary>
        /// Renders an empty TreeView, so the page keeps its background, rain and bottom image but
        /// shows no rows.
        /// </summary>
        public void treeClear(int height)
        {
            treeUpdate(new TreeView(), height);
        }

        public void treeObjectUpdate(object treeViewObject, int height)
        {
            // Throws InvalidCastException when the object is not a TreeView; otherwise this
            // behaves like treeUpdate.
            TreeView treeView = (TreeView)treeViewObject;
            string contents = this.printHTML(this.colorBrowserTop, this.colorBrowserBottom, treeView, height);
            this.webBrowser.DocumentText = contents;
        }

        public void treeUpdate(TreeView treeView, int height)
        {
            string contents = printHTML(this.colorBrowserTop, this.colorBrowserBottom, treeView, height);
            this.webBrowser.DocumentText = contents;
        }

        /// <summary>
        /// Runs after each DocumentText load. The equality check skips a document that already has
        /// the handlers, such as the first one captured in the constructor.
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // A page that came with a new document takes the handlers over from the old one.
            if (webBrowser.Document == htmlDoc)
                return;
            htmlDoc = webBrowser.Document;
            htmlDoc.Click += Document_Click;
            htmlDoc.MouseDown += htmlDoc_MouseDown;
            htmlDoc.MouseMove += htmlDoc_MouseMove;
            htmlDoc.MouseUp += htmlDoc_MouseUp;
        }

        /// <summary>
        /// Raises the control's own PreviewKeyDown, so the host sees keys pressed while the browser
        /// has focus.
        /// </summary>
        private void webBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            this.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Takes effect at the next paint, and reaches the page background only after a resample
        /// and the next update call.
        /// </summary>
        public Color ColorBottom
        {
            get
            {
                return colorBottom;
            }
            set
            {
                colorBottom = value;
            }
        }

        public Color ColorTop
        {
            get
            {
                return colorTop;
            }
            set
            {
                colorTop = value;
            }
        }

        /// <summary>
        /// Read while a page is generated, so a change shows at the next update call.
        /// </summary>
        public bool DrawBottomImage
        {
            get
            {
                return drawBottomImage;
            }
            set
            {
                drawBottomImage = value;
            }
        }

        /// <summary>
        /// Read in OnPaint; the border uses Outline as its pen width.
        /// </summary>
        public bool DrawOutline
        {
            get
            {
                return drawOutline;
            }
            set
            {
                drawOutline = value;
            }
        }

        public bool DrawRain
        {
            get
            {
                return drawRain;
            }
            set
            {
                drawRain = value;
            }
        }

        /// <summary>
        /// Used for the corner arcs, the browser inset and the colour sampling. OnPaint and
        /// Initialize replace values below 2 with 4.
        /// </summary>
        public int EdgeRadius
        {
            get
            {
                return edgeRadius;
            }
            set
            {
                edgeRadius = value;
            }
        }

        /// <summary>
        /// Replaced on each document click with a fresh instance from Document_Click.
        /// </summary>
        public BrowserElement Element
        {
            get
            {
                return element;
            }
            set
            {
                element = value;
            }
        }

        public HtmlElement ElementHTML
        {
            get
            {
                return elementHTML;
            }
            set
            {
                elementHTML = value;
            }
        }

        public string ImageBottomName
        {
            get
            {
                return imageBottomName;
            }
            set
            {
                imageBottomName = value;
            }
        }

        /// <summary>
        /// A non-null value switches list rows to the image styles at the next listBoxUpdate.
        /// </summary>
        public string ListItemImage
        {
            get
            {
                return listItemImage;
            }
            set
            {
                listItemImage = value;
            }
        }

        public int Outline
        {
            get
            {
                return outline;
            }
            set
            {
                outline = value;
            }
        }

        public int PanelHeight
        {
            get
            {
                return panelHeight;
            }
            set
            {
                panelHeight = value;
            }
        }

        public int PanelWidth
        {
            get
            {
                return panelWidth;
            }
            set
            {
                panelWidth = value;
            }
        }
    }
}
