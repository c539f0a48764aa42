// Stand-in for Microsoft Word, which no package serves: an in-memory Word holding the members
// that SmartBar and the program that plays Word call. A document is its text, with XML elements,
// inline pictures and comments over it; ranges, elements, pictures and comments follow the edits.
// An inline picture stands in the text as one character, '\u0001'.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
	using Office = Microsoft.Office.Core;

	public enum WdInformation { wdInWordMail }
	public enum WdXMLSelectionChangeReason { wdXMLSelectionChangeReasonMove, wdXMLSelectionChangeReasonInsert }
	/// <summary>
	/// wdToggle is 2 in this stub, while in Word it is 9999998.
	/// </summary>
	public enum WdConstants { wdToggle = 2 }
	public enum WdTaskPanes { wdTaskPaneDocumentActions }

	public delegate void ApplicationEvents4_XMLSelectionChangeEventHandler(Selection Sel, XMLNode OldXMLNode, XMLNode NewXMLNode, ref int Reason);
	public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
	public delegate void ApplicationEvents4_MailMergeBeforeRecordMergeEventHandler(Document Doc, ref bool Cancel);
	public delegate void ApplicationEvents4_MailMergeAfterMergeEventHandler(Document Doc, Document DocResult);
	public delegate void ApplicationEvents4_QuitEventHandler();

	public interface ApplicationEvents4_Event
	{
		event ApplicationEvents4_XMLSelectionChangeEventHandler XMLSelectionChange;
		event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
		event ApplicationEvents4_MailMergeBeforeRecordMergeEventHandler MailMergeBeforeRecordMerge;
		event ApplicationEvents4_MailMergeAfterMergeEventHandler MailMergeAfterMerge;
		event ApplicationEvents4_QuitEventHandler Quit;
	}

	public class Application : ApplicationEvents4_Event
	{
		Selection m_selection;
		XMLNode m_selectedNode;

		public Application()
		{
			ActiveDocument = new Document(this, "Dokument1");
			m_selection = new Selection(new Range(ActiveDocument, 0, 0));
			ActiveWindow = new Window();
			TaskPanes = new TaskPanes();
			CommandBars = new Office.CommandBars();
			Solutions = new Dictionary<string, Func<SmartTag.ISmartDocument>>();
		}

		public Document ActiveDocument { get; private set; }
		public Selection Selection { get { return m_selection; } }
		public Window ActiveWindow { get; private set; }
		public TaskPanes TaskPanes { get; private set; }
		public Office.CommandBars CommandBars { get; private set; }
		/// <summary>
		/// This is always false here, while Word reports whether the focus is in an e-mail header.
		/// </summary>
		public bool FocusInMailHeader { get { return false; } }

		// the XML expansion packs installed: solution ID -> its smart document, as COM creates it
		public Dictionary<string, Func<SmartTag.ISmartDocument>> Solutions { get; private set; }

		public float PointsToCentimeters(float Points)
		{
			return Points * 2.54f / 72f;
		}

		public event ApplicationEvents4_XMLSelectionChangeEventHandler XMLSelectionChange;
		public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
		public event ApplicationEvents4_MailMergeBeforeRecordMergeEventHandler MailMergeBeforeRecordMerge;
		public event ApplicationEvents4_MailMergeAfterMergeEventHandler MailMergeAfterMerge;
		ApplicationEvents4_QuitEventHandler m_quit;
		event ApplicationEvents4_QuitEventHandler ApplicationEvents4_Event.Quit { add { m_quit += value; } remove { m_quit -= value; } }

		public void Quit()
		{
			// A Cancel that a DocumentBeforeClose handler sets is ignored and the Quit event still
			// fires, while in Word it stops the quit.
			bool bCancel = false;
			if (DocumentBeforeClose != null)
				DocumentBeforeClose(ActiveDocument, ref bCancel);
			if (m_quit != null)
				m_quit();
		}

		internal void Select(int start, int end)
		{
			m_selection.m_range.SetRange(start, end);
			XMLNode nd = ActiveDocument.NodeAt(start, end);
			if (nd != m_selectedNode)
			{
				XMLNode old = m_selectedNode;
				m_selectedNode = nd;
				// The reason is always Move here, while Word also reports Insert and Delete.
				int reason = (int)WdXMLSelectionChangeReason.wdXMLSelectionChangeReasonMove;
				if (XMLSelectionChange != null)
					XMLSelectionChange(m_selection, old, nd, ref reason);
			}
			ActiveDocument.SmartDocument.Fill(nd);
		}

		internal bool RecordMerge(Document doc)
		{
			bool bCancel = false;
			if (MailMergeBeforeRecordMerge != null)
				MailMergeBeforeRecordMerge(doc, ref bCancel);
			return !bCancel;
		}

		internal void AfterMerge(Document doc, Document result)
		{
			if (MailMergeAfterMerge != null)
				MailMergeAfterMerge(doc, result);
		}
	}

	public class Window
	{
		public Window() { View = new View(); }
		public View View { get; private set; }
	}

	public class View
	{
		int m_showXMLMarkup;

		public int ShowXMLMarkup
		{
			get { return m_showXMLMarkup; }
			set { m_showXMLMarkup = (value == (int)WdConstants.wdToggle) ? (m_showXMLMarkup == 0 ? (int)Office.MsoTriState.msoTrue : 0) : value; }
		}
	}

	public class TaskPanes
	{
		Dictionary<WdTaskPanes, TaskPane> m_panes = new Dictionary<WdTaskPanes, TaskPane>();

		public TaskPane this[WdTaskPanes Index]
		{
			get
			{
				if (!m_panes.ContainsKey(Index))
					m_panes[Index] = new TaskPane();
				return m_panes[Index];
			}
		}
	}

	public class TaskPane
	{
		public bool Visible { get; set; }
	}

	public class Selection
	{
		internal Range m_range;

		internal Selection(Range rg) { m_range = rg; }

		public Range Range { get { return m_range.Duplicate; } }
		public int Start { get { return m_range.Start; } }
		public int End { get { return m_range.End; } }

		public object get_Information(WdInformation Type)
		{
			// Gives false for any type asked, while Word returns the real information.
			return false;
		}
	}

	public class Document
	{
		StringBuilder m_text = new StringBuilder();
		List<WeakReference> m_ranges = new List<WeakReference>();
		List<XMLNode> m_nodes = new List<XMLNode>();
		List<InlineShape> m_shapes = new List<InlineShape>();
		List<Comment> m_comments = new List<Comment>();
		internal XmlDocument m_xml = new XmlDocument();

		internal Document(Application app, string name)
		{
			Application = app;
			Name = name;
			SmartDocument = new Office.SmartDocument(this);
			MailMerge = new MailMerge(this);
		}

		public Application Application { get; private set; }
		public string Name { get; private set; }
		public Office.SmartDocument SmartDocument { get; private set; }
		public MailMerge MailMerge { get; private set; }
		public Range Content { get { return new Range(this, 0, m_text.Length); } }
		public XMLNodes XMLNodes { get { return new XMLNodes(m_nodes, null); } }
		public InlineShapes InlineShapes { get { return new InlineShapes(Content); } }
		public Comments Comments { get { return new Comments(this, m_comments); } }

		public Range Range(object Start, object End)
		{
			int end = Math.Min(Convert.ToInt32(End), m_text.Length);
			return new Range(this, Math.Min(Convert.ToInt32(Start), end), end);
		}

		internal string Text(int start, int end) { return m_text.ToString(start, end - start); }

		internal void Track(Range rg) { m_ranges.Add(new WeakReference(rg)); }

		// the XML element around [start, end]: an empty one holds its own position, any other one ends before its end
		internal XMLNode NodeAt(int start, int end)
		{
			XMLNode found = null;
			foreach (XMLNode nd in m_nodes)
			{
				Range r = nd.m_range;
				if (r.Start <= start && end <= r.End && (start < r.End || r.Start == r.End))
					found = nd;
			}
			return found;
		}

		internal List<XMLNode> NodesIn(Range rg)
		{
			List<XMLNode> list = new List<XMLNode>();
			foreach (XMLNode nd in m_nodes)
			{
				Range r = nd.m_range;
				bool within = rg.Start <= r.Start && r.End <= rg.End;
				bool partly = r.Start < rg.End && rg.Start < r.End && !(r.Start <= rg.Start && rg.End <= r.End);
				if (within || partly)
					list.Add(nd);
			}
			return list;
		}

		internal List<InlineShape> ShapesIn(Range rg)
		{
			return m_shapes.FindAll(sh => rg.Start <= sh.m_pos && sh.m_pos < rg.End);
		}

		internal void Insert(int p, string s, Range by)
		{
			int n = s.Length;
			m_text.Insert(p, s);
			foreach (Range r in LiveRanges())
			{
				int start = r.Start, end = r.End;
				if (start > p)
					start += n;
				if (end > p || (end == p && (r == by || (r.m_element && start == p))))
					end += n;
				r.SetRange(start, end);
			}
			foreach (InlineShape sh in m_shapes)
				if (sh.m_pos >= p)
					sh.m_pos += n;
		}

		internal void Delete(int a, int b)
		{
			int n = b - a;
			if (n <= 0)
				return;
			m_text.Remove(a, n);
			m_shapes.RemoveAll(sh => a <= sh.m_pos && sh.m_pos < b);
			m_nodes.RemoveAll(nd => a <= nd.m_range.Start && nd.m_range.End <= b && n > nd.m_range.End - nd.m_range.Start);
			foreach (Range r in LiveRanges())
				r.SetRange(Shift(r.Start, a, b), Shift(r.End, a, b));
			foreach (InlineShape sh in m_shapes)
				sh.m_pos = Shift(sh.m_pos, a, b);
		}

		static int Shift(int x, int a, int b)
		{
			return x >= b ? x - (b - a) : (x > a ? a : x);
		}

		List<Range> LiveRanges()
		{
			List<Range> list = new List<Range>();
			m_ranges.RemoveAll(w => !w.IsAlive);
			foreach (WeakReference w in m_ranges)
			{
				Range r = w.Target as Range;
				if (r != null)
					list.Add(r);
			}
			return list;
		}

		internal XMLNode AddNode(XmlElement el, int start, int end)
		{
			XMLNode nd = new XMLNode(this, el, new Range(this, start, end, true));
			int i = m_nodes.FindIndex(o => o.m_range.Start > start);
			m_nodes.Insert(i < 0 ? m_nodes.Count : i, nd);
			return nd;
		}

		internal InlineShape AddShape(int p, byte[] picture, float width, float height, Range by)
		{
			Insert(p, "\u0001", by);
			InlineShape sh = new InlineShape(this, p, picture, width, height);
			m_shapes.Add(sh);
			m_shapes.Sort((x, y) => x.m_pos.CompareTo(y.m_pos));
			return sh;
		}

		internal void RemoveShape(InlineShape sh) { Delete(sh.m_pos, sh.m_pos + 1); }

		internal void RemoveComment(Comment cm) { m_comments.Remove(cm); }

		// the merge's copy of this document: its text and its pictures, at the end of the result
		internal void AppendCopyOf(Document src)
		{
			int offset = m_text.Length;
			m_text.Append(src.m_text.ToString());
			foreach (InlineShape sh in src.m_shapes)
				m_shapes.Add(new InlineShape(this, sh.m_pos + offset, sh.m_picture, sh.Width, sh.Height));
		}
	}

	public class Range
	{
		Document m_doc;
		int m_start;
		int m_end;
		internal bool m_element;

		internal Range(Document doc, int start, int end, bool element = false)
		{
			m_doc = doc;
			m_start = start;
			m_end = end;
			m_element = element;
			doc.Track(this);
		}

		public Document Document { get { return m_doc; } }
		public int Start { get { return m_start; } }
		public int End { get { return m_end; } }
		public Range Duplicate { get { return new Range(m_doc, m_start, m_end); } }
		public string Text { get { return m_doc.Text(m_start, m_end); } }
		public XMLNodes XMLNodes { get { return new XMLNodes(m_doc.NodesIn(this), null); } }
		public InlineShapes InlineShapes { get { return new InlineShapes(this); } }

		public void SetRange(int Start, int End)
		{
			m_start = Start;
			m_end = End;
		}

		public bool InRange(Range Range)
		{
			return Range.Document == m_doc && Range.Start <= m_start && m_end <= Range.End;
		}

		public void Select()
		{
			m_doc.Application.Select(m_start, m_end);
		}

		public int Delete(ref object Unit, ref object Count)
		{
			// Unit and Count are ignored, so a collapsed range deletes nothing and gives 0, while
			// Word deletes Count units from it.
			int n = m_end - m_start;
			m_doc.Delete(m_start, m_end);
			return n;
		}

		public void InsertAfter(string Text)
		{
			m_doc.Insert(m_end, Text, this);
		}

		// the range becomes the XML element: its text, and the element over it
		public void InsertXML(string XML, ref object Transform)
		{
			// Transform is ignored, and only the outer element becomes an XMLNode over its
			// flattened InnerText, while Word also maps each nested element to its own node.
			XmlDocument src = new XmlDocument();
			src.LoadXml(XML);
			XmlElement el = (XmlElement)m_doc.m_xml.ImportNode(src.DocumentElement, true);
			object oMissing = Type.Missing;
			Delete(ref oMissing, ref oMissing);
			string text = el.InnerText;
			m_doc.Insert(m_start, text, this);
			m_doc.AddNode(el, m_start, m_start + text.Length);
		}
	}

	public class XMLNode
	{
		Document m_doc;
		XmlElement m_el;
		XmlAttribute m_attr;
		internal Range m_range;

		internal XMLNode(Document doc, XmlElement el, Range rg)
		{
			m_doc = doc;
			m_el = el;
			m_range = rg;
		}

		internal XMLNode(Document doc, XmlAttribute attr)
		{
			m_doc = doc;
			m_attr = attr;
		}

		XmlNode Node { get { return m_attr != null ? (XmlNode)m_attr : m_el; } }

		public string BaseName { get { return Node.LocalName; } }
		public string NamespaceURI { get { return Node.NamespaceURI; } }
		public Range Range { get { return m_range != null ? m_range.Duplicate : null; } }
		public XMLNodes Attributes { get { return new XMLNodes(Select("@*", null), m_el); } }

		public string NodeValue
		{
			get { return m_attr != null ? m_attr.Value : null; }
			set { m_attr.Value = value; }
		}

		// the element with its attributes and its text, pictures left out
		public string get_XML(bool DataOnly)
		{
			// DataOnly is ignored, and any child elements are replaced by the element's plain text
			// from the document.
			XmlElement el = (XmlElement)m_el.CloneNode(true);
			el.InnerText = m_range.Text.Replace("\u0001", "");
			return el.OuterXml;
		}

		// PrefixMapping: "xmlns:prefix='uri'" pairs
		public XMLNodes SelectNodes(string XPath, string PrefixMapping, bool FastSearchSkippingTextNodes)
		{
			// FastSearchSkippingTextNodes is ignored, and Select keeps only attributes and this
			// element itself, so other matched elements are dropped, while Word returns every
			// matching node.
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(m_doc.m_xml.NameTable);
			foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(PrefixMapping ?? "", @"xmlns:(\w+)=['""]([^'""]*)['""]"))
				nsmgr.AddNamespace(m.Groups[1].Value, m.Groups[2].Value);
			return new XMLNodes(Select(XPath, nsmgr), null);
		}

		List<XMLNode> Select(string XPath, XmlNamespaceManager nsmgr)
		{
			List<XMLNode> list = new List<XMLNode>();
			foreach (XmlNode x in nsmgr != null ? m_el.SelectNodes(XPath, nsmgr) : m_el.SelectNodes(XPath))
			{
				if (x is XmlAttribute)
					list.Add(new XMLNode(m_doc, (XmlAttribute)x));
				else if (x == m_el)
					list.Add(this);
			}
			return list;
		}
	}

	public class XMLNodes : IEnumerable
	{
		List<XMLNode> m_nodes;
		XmlElement m_owner;		// the element whose attributes these are

		internal XMLNodes(List<XMLNode> nodes, XmlElement owner)
		{
			m_nodes = nodes;
			m_owner = owner;
		}

		public int Count { get { return m_nodes.Count; } }
		public XMLNode this[int Index] { get { return m_nodes[Index - 1]; } }
		public IEnumerator GetEnumerator() { return new List<XMLNode>(m_nodes).GetEnumerator(); }

		public XMLNode Add(string Name, string Namespace, ref object Value)
		{
			XmlAttribute attr = m_owner.OwnerDocument.CreateAttribute(Name, Namespace);
			attr.Value = Value as string ?? "";
			m_owner.Attributes.Append(attr);
			XMLNode nd = new XMLNode(null, attr);
			m_nodes.Add(nd);
			return nd;
		}
	}

	public class InlineShape
	{
		Document m_doc;
		internal int m_pos;
		internal byte[] m_picture;

		internal InlineShape(Document doc, int pos, byte[] picture, float width, float height)
		{
			m_doc = doc;
			m_pos = pos;
			m_picture = picture;
			Width = width;
			Height = height;
		}

		public float Width { get; set; }
		public float Height { get; set; }
		public Range Range { get { return new Range(m_doc, m_pos, m_pos + 1); } }

		public void Delete()
		{
			m_doc.RemoveShape(this);
		}

		// the picture as its file held it
		public byte[] PictureData { get { return m_picture; } }
	}

	public class InlineShapes : IEnumerable
	{
		Range m_range;

		internal InlineShapes(Range rg) { m_range = rg; }

		public int Count { get { return m_range.Document.ShapesIn(m_range).Count; } }
		public InlineShape this[int Index] { get { return m_range.Document.ShapesIn(m_range)[Index - 1]; } }
		public IEnumerator GetEnumerator() { return m_range.Document.ShapesIn(m_range).GetEnumerator(); }

		// the picture's size in points comes from its pixels and its resolution
		public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
		{
			// LinkToFile, SaveWithDocument and Range are ignored: the picture is always embedded
			// at the start of this collection's range, while Word places it at the Range argument.
			byte[] picture = File.ReadAllBytes(FileName);
			using (Image img = Image.FromStream(new MemoryStream(picture)))
			{
				float width = img.Width * 72f / img.HorizontalResolution;
				float height = img.Height * 72f / img.VerticalResolution;
				return m_range.Document.AddShape(m_range.Start, picture, width, height, m_range);
			}
		}
	}

	public class Comment
	{
		Document m_doc;
		Range m_scope;

		internal Comment(Document doc, Range scope, string text)
		{
			m_doc = doc;
			m_scope = scope;
			Text = text;
		}

		// the text the comment is on
		public Range Range { get { return m_scope.Duplicate; } }
		public string Text { get; private set; }

		public void Delete()
		{
			m_doc.RemoveComment(this);
		}
	}

	public class Comments : IEnumerable
	{
		Document m_doc;
		List<Comment> m_comments;

		internal Comments(Document doc, List<Comment> comments)
		{
			m_doc = doc;
			m_comments = comments;
		}

		public int Count { get { return m_comments.Count; } }
		public IEnumerator GetEnumerator() { return new List<Comment>(m_comments).GetEnumerator(); }

		public Comment Add(Range Range, ref object Text)
		{
			// The comment keeps a copy of Range as its scope, and Comment.Range gives that scope
			// back, while in Word Comment.Range is the comment's own text and Scope is the text it
			// is on.
			Comment cm = new Comment(m_doc, Range.Duplicate, Text as string);
			m_comments.Add(cm);
			return cm;
		}
	}

	public class MailMerge
	{
		Document m_doc;

		internal MailMerge(Document doc)
		{
			m_doc = doc;
			DataSource = new MailMergeDataSource();
		}

		public MailMergeDataSource DataSource { get; private set; }

		// one copy of the document a record, into a new document
		public Document Execute()
		{
			// Word's Execute returns nothing and opens the result as the active document, while
			// this returns the result; each copy carries only text and pictures, with no XML
			// elements, comments or merge fields filled from the record.
			Document result = new Document(m_doc.Application, m_doc.Name + " - hromadná korespondence");
			for (int i = 1; i <= DataSource.Records.Count; i++)
			{
				DataSource.ActiveRecord = i;
				if (m_doc.Application.RecordMerge(m_doc))
					result.AppendCopyOf(m_doc);
			}
			m_doc.Application.AfterMerge(m_doc, result);
			return result;
		}
	}

	public class MailMergeDataSource
	{
		public MailMergeDataSource()
		{
			Records = new List<Dictionary<string, string>>();
		}

		// the records, each field by its name
		public List<Dictionary<string, string>> Records { get; private set; }
		public int ActiveRecord { get; set; }
		public MailMergeDataFields DataFields { get { return new MailMergeDataFields(Records[ActiveRecord - 1]); } }
	}

	public class MailMergeDataFields
	{
		Dictionary<string, string> m_record;

		internal MailMergeDataFields(Dictionary<string, string> record) { m_record = record; }

		/// <summary>
		/// Only a field name works here, since Index is cast to string, while Word also takes the
		/// field's number.
		/// </summary>
		public MailMergeDataField this[object Index] { get { return new MailMergeDataField(m_record[(string)Index]); } }
	}

	public class MailMergeDataField
	{
		internal MailMergeDataField(string value) { Value = value; }
		public string Value { get; private set; }
	}
}
