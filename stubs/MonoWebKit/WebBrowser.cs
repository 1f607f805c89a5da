// STAND-IN renderer for Mono's Windows Forms WebBrowser. Mono has no browser engine here, so its
// WebBrowser has no Document. With MONO_BROWSER_ENGINE=webkit, Mono loads the assembly
// 'mono-webkit' from the program's folder and creates Mono.WebKit.WebBrowser. This one keeps the
// HTML that is navigated to or written, and renders and runs nothing: navigation completes at once,
// the document element hands out no child elements (Mono cannot wrap them) and scripts return null.
using System;
using System.Collections;
using System.IO;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation
    {
        private Document _document;

        public WebBrowser()
        {
            _document = new Document(this);
        }

        public bool Load(IntPtr handle, int width, int height) { return true; }
        public bool Initialized { get { return true; } }
        public IDocument Document { get { return _document; } }
        public INavigation Navigation { get { return this; } }
        /// <summary>
        /// Window is always null, and so is Document.Window. In a browser engine a loaded page has
        /// a window.
        /// </summary>
        public IWindow Window { get { return null; } }
        public bool Offline { get; set; }

        public void Go(string url)
        {
            string uri = new Uri(new Uri("about:blank"), url).AbsoluteUri;
            _document.Url = uri;
            // Go fetches nothing: the document's HTML is cleared and stays empty until Write. A
            // browser engine would load the page at that address.
            _document.DocumentElement.OuterHTML = "";
            if (LoadStarted != null) LoadStarted(this, new LoadStartedEventArgs(uri, ""));
            if (LoadCommited != null) LoadCommited(this, new LoadCommitedEventArgs(uri));
            Reload();
        }

        public void Go(string url, LoadFlags flags) { Go(url); }

        public void Reload()
        {
            if (LoadFinished != null) LoadFinished(this, new LoadFinishedEventArgs(_document.Url));
        }

        public void Reload(ReloadOption option) { Reload(); }

        public void Render(string html)
        {
            Go("about:blank");
            _document.Write(html);
        }

        /// <summary>
        /// uri and contentType are ignored and Url stays about:blank. A browser engine uses uri as
        /// the document's address and contentType to decide how to read the data.
        /// </summary>
        public void Render(string html, string uri, string contentType) { Render(html); }
        /// <summary>
        /// The bytes are always decoded as UTF-8, whatever charset the data declares.
        /// </summary>
        public void Render(byte[] data) { Render(System.Text.Encoding.UTF8.GetString(data)); }

        /// <summary>
        /// No history is kept, so Back and Forward always fail and the indexed Go and Home do
        /// nothing, unlike a browser engine.
        /// </summary>
        public bool Back() { return false; }
        public bool Forward() { return false; }
        public void Go(int index) { }
        public void Go(int index, bool relative) { }
        public void Home() { }
        public void Stop() { }
        public bool CanGoBack { get { return false; } }
        public bool CanGoForward { get { return false; } }
        public int HistoryCount { get { return 0; } }

        public void Activate() { }
        public void Deactivate() { }
        public void ExecuteScript(string script) { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Resize(int width, int height) { }
        public void Shutdown() { }

        /// <summary>
        /// Of these events only LoadStarted, LoadCommited and LoadFinished are ever raised.
        /// Handlers for alerts, clicks, keys, progress or status never run here.
        /// </summary>
        public event AlertEventHandler Alert;
        public event ContextMenuEventHandler ContextMenuShown;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event EventHandler Focus;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event LoadCommitedEventHandler LoadCommited;
        public event LoadFinishedEventHandler LoadFinished;
        public event LoadStartedEventHandler LoadStarted;
        public event NodeEventHandler MouseClick;
        public event NodeEventHandler MouseDoubleClick;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseUp;
        public event NavigationRequestedEventHandler NavigationRequested;
        public event ProgressChangedEventHandler ProgressChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event StatusChangedEventHandler StatusChanged;
    }

    /// <summary>
    /// Members every node has; none of them does anything.
    /// </summary>
    public abstract class Node : INode
    {
        public INode AppendChild(INode child) { return null; }
        public void AttachEventHandler(string eventName, Delegate handler) { }
        public void AttachEventHandler(string eventName, EventHandler handler) { }
        public void DetachEventHandler(string eventName, Delegate handler) { }
        public void DetachEventHandler(string eventName, EventHandler handler) { }
        public void FireEvent(string eventName) { }
        public INode InsertBefore(INode newChild, INode refChild) { return null; }
        public INode RemoveChild(INode child) { return null; }
        public INode ReplaceChild(INode newChild, INode oldChild) { return null; }
        public IntPtr AccessibleObject { get { return IntPtr.Zero; } }
        public IAttributeCollection Attributes { get { return null; } }
        public INodeList ChildNodes { get { return new ElementCollection(); } }
        public INode FirstChild { get { return null; } }
        public INode LastChild { get { return null; } }
        public abstract string LocalName { get; }
        public INode Next { get { return null; } }
        public IDocument Owner { get { return null; } }
        public INode Parent { get { return null; } }
        public INode Previous { get { return null; } }
        public abstract NodeType Type { get; }
        public string Value { get; set; }

        public event NodeEventHandler Click;
        public event NodeEventHandler DoubleClick;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseOver;
        public event NodeEventHandler MouseUp;
        public event NodeEventHandler OnBlur;
        public event NodeEventHandler OnFocus;
    }

    /// <summary>
    /// The document: Write appends to the text that DocumentElement.OuterHTML holds.
    /// </summary>
    public class Document : Node, IDocument
    {
        private readonly WebBrowser _browser;
        private readonly Element _documentElement = new Element("HTML");

        internal Document(WebBrowser browser)
        {
            _browser = browser;
            Url = "about:blank";
        }

        /// <summary>
        /// Write only appends text. Body, Title, GetElementById and the element collections stay
        /// null or empty whatever HTML is written, unlike a parsed browser document.
        /// </summary>
        public void Write(string text) { _documentElement.OuterHTML += text; }
        public string InvokeScript(string script) { return null; }
        public IElement DocumentElement { get { return _documentElement; } }
        public string Url { get; internal set; }
        public override string LocalName { get { return "#document"; } }
        public override NodeType Type { get { return NodeType.Document; } }

        public IAttribute CreateAttribute(string name) { return null; }
        public IElement CreateElement(string tagName) { return null; }
        public IElement GetElement(int x, int y) { return null; }
        public IElement GetElementById(string id) { return null; }
        public IElementCollection GetElementsByTagName(string id) { return new ElementCollection(); }
        public IElement Active { get { return null; } }
        public string ActiveLinkColor { get; set; }
        public IElementCollection Anchors { get { return new ElementCollection(); } }
        public IElementCollection Applets { get { return new ElementCollection(); } }
        public string BackColor { get; set; }
        public string Background { get; set; }
        public IElement Body { get { return null; } }
        public string Charset { get; set; }
        public string Cookie { get; set; }
        public IDocumentType DocType { get { return null; } }
        public string Domain { get { return ""; } }
        public string ForeColor { get; set; }
        public IElementCollection Forms { get { return new ElementCollection(); } }
        public IElementCollection Images { get { return new ElementCollection(); } }
        public IDOMImplementation Implementation { get { return null; } }
        public string LinkColor { get; set; }
        public IElementCollection Links { get { return new ElementCollection(); } }
        public IStylesheetList Stylesheets { get { return null; } }
        public string Title { get; set; }
        public string VisitedLinkColor { get; set; }
        public IWindow Window { get { return _browser.Window; } }
        public event EventHandler LoadStopped;
    }

    public class Element : Node, IElement
    {
        private readonly string _tagName;

        internal Element(string tagName)
        {
            _tagName = tagName;
            OuterHTML = "";
        }

        public string OuterHTML { get; set; }
        public string TagName { get { return _tagName; } }
        public override string LocalName { get { return _tagName.ToLower(); } }
        public override NodeType Type { get { return NodeType.Element; } }
        public IElementCollection All { get { return new ElementCollection(); } }

        public IElement AppendChild(IElement child) { return null; }
        public void Blur() { }
        public void Focus() { }
        /// <summary>
        /// GetAttribute always gives "". InnerHTML and InnerText are plain properties that are not
        /// tied to OuterHTML, so writing the document leaves them null.
        /// </summary>
        public string GetAttribute(string name) { return ""; }
        public IElementCollection GetElementsByTagName(string id) { return new ElementCollection(); }
        public bool HasAttribute(string name) { return false; }
        public void ScrollIntoView(bool alignWithTop) { }
        public void SetAttribute(string name, string value) { }
        public IElementCollection Children { get { return new ElementCollection(); } }
        public int ClientHeight { get { return 0; } }
        public int ClientWidth { get { return 0; } }
        public Stream ContentStream { get { return null; } }
        public bool Disabled { get; set; }
        public string InnerHTML { get; set; }
        public string InnerText { get; set; }
        public int OffsetHeight { get { return 0; } }
        public int OffsetLeft { get { return 0; } }
        public IElement OffsetParent { get { return null; } }
        public int OffsetTop { get { return 0; } }
        public int OffsetWidth { get { return 0; } }
        public string OuterText { get; set; }
        public int ScrollHeight { get { return 0; } }
        public int ScrollLeft { get; set; }
        public int ScrollTop { get; set; }
        public int ScrollWidth { get { return 0; } }
        public string Style { get; set; }
        public int TabIndex { get; set; }
    }

    /// <summary>
    /// Always empty: no element is handed out.
    /// </summary>
    public class ElementCollection : ArrayList, IElementCollection
    {
        IElement IElementCollection.this[int index] { get { return null; } set { } }
        INode INodeList.this[int index] { get { return null; } set { } }
    }
}
