/*
 * Demonstrates mBEbrowserControl. A TreeView and a ListBox that are never added to the form are
 * each handed to a browser control to render, and a click in either rendered page puts the clicked
 * element's text into a label. Both browsers get size, colours and edge radius, and are
 * initialized with the ViewerData folder beside the executable, before their update methods are
 * called.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using mBEbrowser;

namespace mBEbrowserExample
{
    /// <summary>
    /// A TreeView page and a ListBox page in two mBEbrowserControls; a click on a line shows the clicked
    /// element's text in the label below.
    /// </summary>
    public class ExampleForm : Form
    {
        mBEbrowserControl treeBrowser = new mBEbrowserControl();
        mBEbrowserControl listBrowser = new mBEbrowserControl();
        Label clicked = new Label();

        public ExampleForm()
        {
            Text = "mBEbrowser example";
            ClientSize = new Size(460, 260);

            TreeView treeView = new TreeView();
            TreeNode animals = treeView.Nodes.Add("Animals");
            animals.Nodes.Add("Cat");
            animals.Nodes.Add("Dog");
            treeView.Nodes.Add("Plants").Nodes.Add("Tree");
            animals.Expand();
            // The selections are set before the update calls, which receive the filled controls.
            treeView.SelectedNode = animals.Nodes[1];

            ListBox listBox = new ListBox();
            listBox.Items.AddRange(new object[] { "English", "Czech", "German" });
            listBox.SelectedIndex = 1;

            string viewerData = Path.Combine(Application.StartupPath, "ViewerData");
            foreach (mBEbrowserControl browser in new mBEbrowserControl[] { treeBrowser, listBrowser })
            {
                browser.Size = new Size(215, 200);
                browser.ColorTop = Color.LightSteelBlue;
                browser.ColorBottom = Color.White;
                browser.EdgeRadius = 10;
                browser.Initialize(viewerData);
                Controls.Add(browser);
            }
            treeBrowser.Location = new Point(10, 10);
            listBrowser.Location = new Point(235, 10);
            treeBrowser.treeUpdate(treeView, 190);
            // The item image is set only on the list browser, and before listBoxUpdate.
            listBrowser.ListItemImage = "folder.png";
            listBrowser.listBoxUpdate(listBox, 190);

            // Attached after the control's own handler, so Element already holds the clicked text.
            treeBrowser.webBrowser.Document.Click += delegate { clicked.Text = "Clicked: " + treeBrowser.Element.InnerText.Trim(); };
            listBrowser.webBrowser.Document.Click += delegate { clicked.Text = "Clicked: " + listBrowser.Element.InnerText.Trim(); };

            // The browsers span y 10 to 210 (10 plus a height of 200), so a label at y 225 sits
            // just below them.
            clicked.Location = new Point(10, 225);
            clicked.AutoSize = true;
            clicked.Text = "Click a line.";
            Controls.Add(clicked);
        }

        /// <summary>
        /// WinForms, and the WebBrowser inside the browser controls, need a single-threaded
        /// apartment thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new ExampleForm());
        }
    }
}
