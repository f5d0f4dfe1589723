/*
 * Tests for mBEbrowserControl that build a control through NewBrowser, feed it a TreeView or
 * ListBox through treeObjectUpdate or listBoxUpdate, and then match rows and attributes in
 * webBrowser.DocumentText with regular expressions. Mouse input goes through reflection on
 * Control's protected handlers, so only the scrollbar test needs a shown Form and the real cursor.
 * All tests share the "mBEbrowser" collection, so xUnit does not run them in parallel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using mBEbrowser;
using Xunit;

namespace Tests.mBEbrowserTests
{
    // One collection: the controls share the mouse cursor.
    [Collection("mBEbrowser")]
    public class mBEbrowserControlTests
    {
        /// <summary>
        /// Resolved against the test run's base directory, so a ViewerData folder must sit next to
        /// the test assembly; page URLs are compared against this exact path.
        /// </summary>
        static readonly string viewerData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ViewerData");

        /// <summary>
        /// Builds a 215x172 control with a red top, a blue bottom and radius 10; passing false
        /// skips Initialize so a test can see the control before it loads from viewerData.
        /// </summary>
        static mBEbrowserControl NewBrowser(bool initialize = true)
        {
            mBEbrowserControl browser = new mBEbrowserControl();
            browser.Size = new Size(215, 172);
            browser.ColorTop = Color.Red;
            browser.ColorBottom = Color.Blue;
            browser.EdgeRadius = 10;
            if (initialize)
                browser.Initialize(viewerData);
            return browser;
        }

        static string Row(string page, string id)
        {
            // The non-greedy group stops at the first </table> after the id, and without
            // Singleline the row must sit on one line; Regex.Escape makes backslashed ids such as
            // "A\\C" match literally.
            Match row = Regex.Match(page, "<table[^>]*id=\"" + Regex.Escape(id) + "\">(.*?)</table>");
            // The id is the failure message, so a missing row is named.
            Assert.True(row.Success, id);
            return row.Groups[1].Value;
        }

        static void Mouse(Control control, string method, int x, int y)
        {
            // The handlers are protected, so the lookup needs NonPublic and the exact
            // MouseEventArgs signature; each call is one left click with no wheel delta at (x, y).
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(MouseEventArgs) }, null)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        // The stand-in paints one line per row: a press at a line's height picks that row.
        static void Click(mBEbrowserControl browser, int line)
        {
            int y = line * browser.webBrowser.Font.Height + 2;
            Mouse(browser.webBrowser, "OnMouseDown", 10, y);
            Mouse(browser.webBrowser, "OnMouseUp", 10, y);
        }

        static ListBox NewList(params string[] items)
        {
            ListBox list = new ListBox();
            list.Items.AddRange(items);
            return list;
        }

        [Fact]
        public void TreePage_RendersLevelsStatesSelectionRainAndPicture()
        {
            mBEbrowserControl browser = NewBrowser();
            TreeView tree = new TreeView();
            TreeNode a = tree.Nodes.Add("A");
            TreeNode b = a.Nodes.Add("B <&>");
            a.Nodes.Add("C").Nodes.Add("D");
            tree.Nodes.Add("E");
            // Only A is expanded, so C is drawn closed and its child D must not reach the page.
            a.Expand();
            tree.SelectedNode = b;
            browser.DrawBottomImage = true;
            browser.ImageBottomName = Path.Combine(viewerData, "folder.png");

            browser.treeObjectUpdate(tree, 100);
            string page = browser.webBrowser.DocumentText;

            // Row ids are full paths joined by "\", with HTML-escaped node text.
            string row = Row(page, "A");
            Assert.Contains("width=\"0px\"", row);
            Assert.Contains("class=\"tImgOpen\"", row);
            Assert.Contains("class=\"tNodeOpen\">&nbsp;A&nbsp;", row);
            row = Row(page, "A\\B &lt;&amp;&gt;");
            // A top-level row is indented 0px and one level down 21px.
            Assert.Contains("width=\"21px\"", row);
            Assert.Contains("class=\"tImgLeaf\"", row);
            Assert.Contains("class=\"tLeafSelect\">&nbsp;B &lt;&amp;&gt;&nbsp;", row);
            row = Row(page, "A\\C");
            Assert.Contains("class=\"tImg\"", row);
            Assert.Contains("class=\"tNode\"", row);
            Assert.DoesNotContain("A\\C\\D", page);
            Assert.Contains("class=\"tLeaf\"", Row(page, "E"));
            Assert.Contains("url(" + viewerData + "/folder_open.png)", page);
            // 205x162 browser: rain tiles at x 0, 70 and y 0, 60.
            Assert.Equal(4, Regex.Matches(page, Regex.Escape(viewerData + "/kapky.png")).Count);
            Assert.Contains("width:16;position:absolute;bottom:0px;left:174;", page);

            browser.treeClear(100);
            Assert.DoesNotContain("<table", browser.webBrowser.DocumentText);
            // Passing a ListBox to the tree update throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => browser.treeObjectUpdate(new ListBox(), 100));
        }

        [Theory]
        [InlineData(null, "selectItem", "item")]
        [InlineData("book.png", "selectItemImage", "itemImage")]
        public void ListPage_RowsByIndexSelectedByTextAndListImage(string listItemImage, string selected, string item)
        {
            mBEbrowserControl browser = NewBrowser();
            browser.ListItemImage = listItemImage;
            ListBox list = NewList("One", "Two <b>", "One");
            list.SelectedIndex = 0;

            browser.listBoxUpdate(list, 100);
            string page = browser.webBrowser.DocumentText;

            // Row ids are list indexes, and selection follows text: index 2 is also "One", so it
            // gets the selected class too.
            Assert.Contains("<tr id=\"0\"><td class=\"" + selected + "\" id=\"" + selected + "\">&nbsp;&nbsp;One</td></tr>", page);
            Assert.Contains("<tr id=\"1\"><td class=\"" + item + "\" id=\"" + item + "\">&nbsp;&nbsp;Two &lt;b&gt;</td></tr>", page);
            Assert.Contains("<tr id=\"2\"><td class=\"" + selected + "\"", page);
            Assert.Contains("url(" + viewerData + "/" + (listItemImage ?? "ListBoxImageName") + ")", page);
        }

        [Fact]
        public void Frame_PaintsRoundedGradientWithOutlineAndSamplesColoursOnInitialize()
        {
            mBEbrowserControl browser = NewBrowser(false);
            browser.listBoxUpdate(NewList("One"), 100);
            // Before Initialize both gradient colours are 000000, even though NewBrowser set red
            // and blue.
            Assert.Contains("class=\"gradient 000000 000000 vertical\"", browser.webBrowser.DocumentText);
            mBEbrowserControl unrounded = new mBEbrowserControl();
            unrounded.Initialize(viewerData);   // the default radius 0 is taken as 4, as a paint takes it
            Assert.Equal(4, unrounded.EdgeRadius);

            browser.Initialize(viewerData);
            browser.listBoxUpdate(NewList("One"), 100);
            // Groups 1 and 2 are the first and last byte of the top colour, and 3 and 4 those of
            // the bottom colour; the check below needs the top to lean to its first byte and the
            // bottom to its last, matching red over blue.
            Match body = Regex.Match(browser.webBrowser.DocumentText, "class=\"gradient (\\w{2})\\w{2}(\\w{2}) (\\w{2})\\w{2}(\\w{2}) vertical\"");
            Assert.True(body.Success);
            Func<int, int> hex = g => Convert.ToInt32(body.Groups[g].Value, 16);
            Assert.True(hex(1) > hex(2) && hex(4) > hex(3), body.Value);

            browser.DrawOutline = true;
            browser.Outline = 1;
            browser.EdgeRadius = 0;
            Bitmap bmp = new Bitmap(browser.Width, browser.Height);
            browser.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            // A radius below 2 became 4: the corner pixel stays clear, the top edge is outlined.
            Assert.Equal(4, browser.EdgeRadius);
            Assert.Equal(0, bmp.GetPixel(0, 0).A);
            // The one-pixel outline is white along the top edge, and the row beneath it shows the
            // red end of the gradient.
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(bmp.Width / 2, 0).ToArgb());
            Color top = bmp.GetPixel(bmp.Width / 2, 1);
            Assert.True(top.R > 200 && top.B < 50, top.ToString());
        }

        [Theory]
        [InlineData("/no/such/ViewerData")]
        [InlineData("")]
        [InlineData(null)]
        public void Initialize_IgnoresAMissingFolder(string folder)
        {
            mBEbrowserControl browser = NewBrowser();

            browser.Initialize(folder);
            browser.listBoxUpdate(NewList("One"), 100);

            Assert.Contains("url(" + viewerData + "/ListBoxImageName)", browser.webBrowser.DocumentText);
        }

        [Fact]
        public void Click_SetsElementAndElementHtmlBeforeTheHostsHandler()
        {
            mBEbrowserControl browser = NewBrowser();
            // As a hosting window does: its own document handler, attached after the control's.
            browser.webBrowser.Navigate(new Uri("about:blank"), false);
            // Navigating to about:blank and opening a new document give a live HtmlDocument to
            // attach the handler to.
            HtmlDocument document = browser.webBrowser.Document;
            document.OpenNew(true);
            string seen = null;
            // Reading the parent row id here shows that the control set ElementHTML before this
            // handler ran; seen is "1" only in that order.
            document.Click += (s, e) => seen = browser.ElementHTML.Parent.Id;
            browser.listBoxUpdate(NewList("One", "Two", "Three"), 100);

            Click(browser, 1);

            // The two non-breaking spaces come from the &nbsp;&nbsp; prefix of each list cell.
            Assert.Equal("\u00A0\u00A0Two", browser.Element.InnerText);
            Assert.Equal("\u00A0\u00A0Two", browser.Element.WholeText);
            Assert.Equal("item", browser.ElementHTML.Id);
            Assert.Equal("1", seen);
        }

        [Fact]
        public void ScrollbarStrip_PressKeepsTheCursorInTheStripUntilRelease()
        {
            Form form = new Form();
            mBEbrowserControl browser = NewBrowser();
            form.Controls.Add(browser);
            // Showing the form and pumping messages give the control a handle and a screen
            // position for PointToScreen.
            form.Show();
            Application.DoEvents();
            int y = browser.Height / 2;

            // Strip: X from Width-23 to Width-8; a move out of it is pushed back one pixel inside.
            Cursor.Position = browser.PointToScreen(new Point(browser.Width - 15, y));
            // The event's x is 0, so the press counts as inside the strip only because the real
            // cursor was placed at Width-15.
            Mouse(browser.webBrowser, "OnMouseDown", 0, y);
            Cursor.Position = browser.PointToScreen(new Point(20, y));
            Mouse(browser.webBrowser, "OnMouseMove", 0, y);
            // A move to x 20 is pushed back to Width-22, one pixel inside the strip's left edge at
            // Width-23; at width 215 that is x 193.
            Assert.Equal(browser.Width - 22, browser.PointToClient(Cursor.Position).X);
            Cursor.Position = browser.PointToScreen(new Point(browser.Width - 2, y));
            Mouse(browser.webBrowser, "OnMouseMove", 0, y);
            // A move to Width-2 is pushed back to Width-9, one pixel inside the right edge at
            // Width-8.
            Assert.Equal(browser.Width - 9, browser.PointToClient(Cursor.Position).X);

            Mouse(browser.webBrowser, "OnMouseUp", 0, y);
            Cursor.Position = browser.PointToScreen(new Point(20, y));
            Mouse(browser.webBrowser, "OnMouseMove", 0, y);
            // After release the cursor is no longer held, so x 20 stays as set.
            Assert.Equal(20, browser.PointToClient(Cursor.Position).X);
            form.Close();
        }
    }
}
