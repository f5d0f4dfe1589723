// Stands in for the HTML engine that Mono's System.Windows.Forms.WebBrowser loads when MONO_BROWSER_ENGINE=webkit
// (assembly mono-webkit, type Mono.WebKit.WebBrowser). A plain renderer: the page is parsed into a small element tree
// (head, script, style and noscript dropped) and the body's text is painted into the WebBrowser control, one line per
// table row or block element. No scripts run; no CSS is applied. What no caller uses throws NotSupportedException;
// the calls Mono's WebBrowser makes on its own (Resize, Activate, Deactivate, FocusOut, Shutdown) do nothing, and
// Reload paints the kept page again.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation
    {
        // One document per browser, kept across navigations, so handlers attached to it keep working.
        readonly Document document;
        internal Control control;

        public WebBrowser()
        {
            document = new Document(this);
        }

        public bool Load(IntPtr handle, int width, int height)
        {
            control = Control.FromHandle(handle);
            control.Paint += (s, e) => document.Paint(e.Graphics, control.Font);
            control.MouseDown += (s, e) => { document.Press(e.Y / control.Font.Height); document.Raise("mousedown"); };
            control.MouseMove += (s, e) => document.Raise("mousemove");
            control.MouseUp += (s, e) => { document.Raise("mouseup"); document.Raise("click"); };
            return true;
        }

        public void Go(string url)
        {
            Go(url, LoadFlags.None);
        }

        /// <summary>
        /// The address is ignored. Every navigation loads an empty page and reports the given url
        /// in both events, whereas a real engine fetches the page at that address.
        /// </summary>
        public void Go(string url, LoadFlags flags)
        {
            if (LoadStarted != null) LoadStarted(this, new LoadStartedEventArgs(url, string.Empty));
            document.Load(string.Empty);
            if (LoadFinished != null) LoadFinished(this, new LoadFinishedEventArgs(url));
        }

        public IDocument Document { get { return document; } }
        public INavigation Navigation { get { return this; } }
        public bool Initialized { get { return true; } }
        public void Resize(int width, int height) { }
        public void Activate() { }
        public void Deactivate() { }
        public void FocusOut() { }
        public void Shutdown() { }

        public void FocusIn(FocusOption focus) { throw Node.No(); }
        public void Render(byte[] data) { throw Node.No(); }
        public void Render(string html) { throw Node.No(); }
        public void Render(string html, string uri, string contentType) { throw Node.No(); }
        public void ExecuteScript(string script) { throw Node.No(); }
        public IWindow Window { get { throw Node.No(); } }
        public bool Offline { get { throw Node.No(); } set { throw Node.No(); } }
        public bool CanGoBack { get { throw Node.No(); } }
        public bool CanGoForward { get { throw Node.No(); } }
        public int HistoryCount { get { throw Node.No(); } }
        public bool Back() { throw Node.No(); }
        public bool Forward() { throw Node.No(); }
        public void Home() { throw Node.No(); }
        // Mono reloads every browser when a modal window disables the others: the page is kept and painted again.
        public void Reload() { if (control != null) control.Invalidate(); }
        public void Reload(ReloadOption option) { Reload(); }
        public void Stop() { throw Node.No(); }
        public void Go(int offset) { throw Node.No(); }
        public void Go(int offset, bool relative) { throw Node.No(); }

        public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
        public event EventHandler Focus;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event AlertEventHandler Alert;
        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadFinishedEventHandler LoadFinished;
        public event StatusChangedEventHandler StatusChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event ContextMenuEventHandler ContextMenuShown;
        public event NavigationRequestedEventHandler NavigationRequested;
    }

    public abstract class Node : INode
    {
        internal static System.Exception No()
        {
            return new NotSupportedException();
        }

        internal void Raise(string name)
        {
            NodeEventHandler h = name == "click" ? Click : name == "mousedown" ? MouseDown : name == "mouseup" ? MouseUp : MouseMove;
            if (h != null) h(this, new NodeEventArgs(this));
        }

        public virtual INode Parent { get { return null; } }

        public INode InsertBefore(INode child, INode refChild) { throw No(); }
        public INode ReplaceChild(INode child, INode oldChild) { throw No(); }
        public INode RemoveChild(INode child) { throw No(); }
        public INode AppendChild(INode child) { throw No(); }
        public void FireEvent(string eventName) { throw No(); }
        public void AttachEventHandler(string eventName, EventHandler handler) { throw No(); }
        public void DetachEventHandler(string eventName, EventHandler handler) { throw No(); }
        public void AttachEventHandler(string eventName, Delegate handler) { throw No(); }
        public void DetachEventHandler(string eventName, Delegate handler) { throw No(); }
        public IAttributeCollection Attributes { get { throw No(); } }
        public INodeList ChildNodes { get { throw No(); } }
        public INode FirstChild { get { throw No(); } }
        public INode LastChild { get { throw No(); } }
        public string LocalName { get { throw No(); } }
        public INode Next { get { throw No(); } }
        public IDocument Owner { get { throw No(); } }
        public INode Previous { get { throw No(); } }
        public NodeType Type { get { throw No(); } }
        public string Value { get { throw No(); } set { throw No(); } }
        public IntPtr AccessibleObject { get { throw No(); } }

        public event NodeEventHandler Click, DoubleClick, KeyDown, KeyPress, KeyUp, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseOver, MouseUp, OnFocus, OnBlur;
    }

    public class Document : Node, IDocument
    {
        static readonly Regex hidden = new Regex(@"<!--.*?-->|<(head|script|style|noscript)\b.*?</\1\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        static readonly Regex token = new Regex(@"<(/?)([A-Za-z]\w*)([^>]*)>|<[^>]*>|([^<]+)");
        static readonly Regex attribute = new Regex(@"([\w-]+)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))");
        const string blocks = " body div p table tr br hr li ul ol h1 h2 h3 h4 h5 h6 form pre center blockquote ";
        const string empty = " br hr img meta link input ";

        readonly WebBrowser browser;
        readonly Element root;
        string source = string.Empty;
        // Painted lines: the text and the innermost element holding it.
        List<KeyValuePair<string, Element>> lines = new List<KeyValuePair<string, Element>>();
        int pressed = -1;

        internal Document(WebBrowser browser)
        {
            this.browser = browser;
            root = new Element("html", this, null);
        }

        internal string Source { get { return source; } }

        /// <summary>
        /// Unlike a browser's HTML parser, no element is closed implicitly: a p stays open across a
        /// following div until its own end tag. An end tag closes the nearest open element of that
        /// name together with everything opened inside it. An end tag with no open match, or for
        /// html, is dropped.
        /// </summary>
        internal void Load(string html)
        {
            source = html;
            root.Kids.Clear();
            List<Element> open = new List<Element> { root };
            foreach (Match m in token.Matches(hidden.Replace(html, string.Empty)))
            {
                Element top = open[open.Count - 1];
                string tag = m.Groups[2].Value.ToLowerInvariant();
                if (m.Groups[4].Success)
                    top.Kids.Add(WebUtility.HtmlDecode(Regex.Replace(m.Value, @"\s+", " ")));
                else if (m.Groups[1].Value == "/")
                {
                    int i = open.FindLastIndex(e => e.Tag == tag);
                    if (i > 0) open.RemoveRange(i, open.Count - i);
                }
                else if (tag.Length > 0 && tag != "html")
                {
                    Element el = new Element(tag, this, top);
                    foreach (Match a in attribute.Matches(m.Groups[3].Value))
                        el.Attrs[a.Groups[1].Value.ToLowerInvariant()] = WebUtility.HtmlDecode(a.Groups[2].Value + a.Groups[3].Value + a.Groups[4].Value);
                    top.Kids.Add(el);
                    if (!empty.Contains(" " + tag + " ") && !m.Groups[3].Value.EndsWith("/"))
                        open.Add(el);
                }
            }
            lines = new List<KeyValuePair<string, Element>>();
            Layout((Element)Body, false, new StringBuilder(), new List<Element>());
            pressed = -1;
            if (browser.control != null) browser.control.Invalidate();
        }

        void Layout(Element e, bool inRow, StringBuilder text, List<Element> holders)
        {
            bool breaks = !inRow && blocks.Contains(" " + e.Tag + " ");
            if (breaks) Flush(text, holders);
            foreach (object kid in e.Kids)
            {
                if (kid is Element)
                    Layout((Element)kid, inRow || e.Tag == "tr", text, holders);
                else
                {
                    text.Append(kid);
                    if (((string)kid).Trim().Length > 0) holders.Add(e);
                }
            }
            if (breaks) Flush(text, holders);
        }

        void Flush(StringBuilder text, List<Element> holders)
        {
            if (holders.Count > 0)
            {
                Element holder = holders[0];
                foreach (Element h in holders)
                    while (!h.IsIn(holder)) holder = holder.Up;
                lines.Add(new KeyValuePair<string, Element>(text.ToString(), holder));
            }
            text.Length = 0;
            holders.Clear();
        }

        internal void Paint(Graphics g, Font font)
        {
            for (int i = 0; i < lines.Count; i++)
                g.DrawString(lines[i].Key, font, Brushes.Black, 2, i * font.Height);
        }

        internal void Press(int line)
        {
            pressed = line;
        }

        // Mono's HtmlDocument passes an empty point: the answer is the line last pressed.
        public IElement GetElement(int x, int y)
        {
            return pressed >= 0 && pressed < lines.Count ? lines[pressed].Value : Body;
        }

        public IElement DocumentElement { get { return root; } }
        /// <summary>
        /// A page without a body tag gives the root element here, whereas a real engine always
        /// creates a body element.
        /// </summary>
        public IElement Body { get { return root.Kids.Find(k => k is Element && ((Element)k).Tag == "body") as Element ?? root; } }

        public IAttribute CreateAttribute(string name) { throw No(); }
        public IElement CreateElement(string tagName) { throw No(); }
        public IElement GetElementById(string id) { throw No(); }
        public IElementCollection GetElementsByTagName(string name) { throw No(); }
        public void Write(string text) { throw No(); }
        public string InvokeScript(string script) { throw No(); }
        public IElement Active { get { throw No(); } }
        public string ActiveLinkColor { get { throw No(); } set { throw No(); } }
        public IElementCollection Anchors { get { throw No(); } }
        public IElementCollection Applets { get { throw No(); } }
        public string Background { get { throw No(); } set { throw No(); } }
        public string BackColor { get { throw No(); } set { throw No(); } }
        public string Charset { get { throw No(); } set { throw No(); } }
        public string Cookie { get { throw No(); } set { throw No(); } }
        public IDocumentType DocType { get { throw No(); } }
        public string Domain { get { throw No(); } }
        public string ForeColor { get { throw No(); } set { throw No(); } }
        public IElementCollection Forms { get { throw No(); } }
        public IElementCollection Images { get { throw No(); } }
        public IDOMImplementation Implementation { get { throw No(); } }
        public string LinkColor { get { throw No(); } set { throw No(); } }
        public IElementCollection Links { get { throw No(); } }
        public IStylesheetList Stylesheets { get { throw No(); } }
        public string Title { get { throw No(); } set { throw No(); } }
        public string Url { get { throw No(); } }
        public string VisitedLinkColor { get { throw No(); } set { throw No(); } }
        public IWindow Window { get { throw No(); } }

        public event EventHandler LoadStopped;
    }

    public class Element : Node, IElement
    {
        internal readonly string Tag;
        internal readonly Element Up;
        // Child elements and decoded text, in page order.
        internal readonly List<object> Kids = new List<object>();
        internal readonly Dictionary<string, string> Attrs = new Dictionary<string, string>();
        readonly Document document;

        internal Element(string tag, Document document, Element up)
        {
            Tag = tag;
            this.document = document;
            Up = up;
        }

        internal bool IsIn(Element ancestor)
        {
            for (Element e = this; e != null; e = e.Up)
                if (e == ancestor) return true;
            return false;
        }

        void AppendText(StringBuilder text)
        {
            foreach (object kid in Kids)
            {
                if (kid is Element) ((Element)kid).AppendText(text);
                else text.Append(kid);
            }
        }

        public string GetAttribute(string name)
        {
            string value;
            return Attrs.TryGetValue(name.ToLowerInvariant(), out value) ? value : null;
        }

        public override INode Parent { get { return Up; } }
        /// <summary>
        /// The text of all descendants is joined as stored, with whitespace runs already collapsed
        /// to one space. Unlike a browser's innerText, it puts no line breaks between block
        /// elements.
        /// </summary>
        public string InnerText { get { StringBuilder text = new StringBuilder(); AppendText(text); return text.ToString(); } set { throw No(); } }
        public string OuterText { get { return InnerText; } set { throw No(); } }

        // The document element's OuterHTML is the page source (Mono's WebBrowser.DocumentText).
        public string OuterHTML
        {
            // The getter returns the string last loaded rather than a serialization of the tree,
            // and the setter reparses the whole page. On any element other than the document
            // element both accessors throw, where a real engine would serialize or replace that
            // element.
            get { if (Up != null) throw No(); return document.Source; }
            set { if (Up != null) throw No(); document.Load(value); }
        }

        public IElement AppendChild(IElement child) { throw No(); }
        public void Blur() { throw No(); }
        public void Focus() { throw No(); }
        public bool HasAttribute(string name) { throw No(); }
        public IElementCollection GetElementsByTagName(string name) { throw No(); }
        public void ScrollIntoView(bool alignWithTop) { throw No(); }
        public void SetAttribute(string name, string value) { throw No(); }
        public IElementCollection All { get { throw No(); } }
        public IElementCollection Children { get { throw No(); } }
        public int ClientWidth { get { throw No(); } }
        public int ClientHeight { get { throw No(); } }
        public int ScrollHeight { get { throw No(); } }
        public int ScrollWidth { get { throw No(); } }
        public int ScrollLeft { get { throw No(); } set { throw No(); } }
        public int ScrollTop { get { throw No(); } set { throw No(); } }
        public int OffsetHeight { get { throw No(); } }
        public int OffsetWidth { get { throw No(); } }
        public int OffsetLeft { get { throw No(); } }
        public int OffsetTop { get { throw No(); } }
        public IElement OffsetParent { get { throw No(); } }
        public string InnerHTML { get { throw No(); } set { throw No(); } }
        public string Style { get { throw No(); } set { throw No(); } }
        public int TabIndex { get { throw No(); } set { throw No(); } }
        public string TagName { get { throw No(); } }
        public bool Disabled { get { throw No(); } set { throw No(); } }
        public Stream ContentStream { get { throw No(); } }
    }
}
