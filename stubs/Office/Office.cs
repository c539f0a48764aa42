// Stand-in for the Office command bars, the smart document API and Word's Document Actions pane,
// which no package serves. The pane asks a document's smart document for its XML type and controls
// once, fills the controls whenever the selection is in an element of that type, and hands the
// user's input in the controls back to it, in the order Word does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Office.Interop.SmartTag;
using Word = Microsoft.Office.Interop.Word;

namespace stdole
{
	public interface IPictureDisp { }
}

namespace Microsoft.Office.Interop.SmartTag
{
	public enum C_TYPE { C_TYPE_TEXTBOX, C_TYPE_COMBO, C_TYPE_BUTTON, C_TYPE_CHECKBOX, C_TYPE_HELP }

	public interface ISmartDocProperties
	{
		void Write(string Key, string Value);
	}

	public interface ISmartDocument
	{
		void SmartDocInitialize(string ApplicationName, object Document, string SolutionPath, string SolutionRegKeyRoot);
		int SmartDocXmlTypeCount { get; }
		string get_SmartDocXmlTypeName(int XMLTypeID);
		string get_SmartDocXmlTypeCaption(int XMLTypeID, int LocaleID);
		int get_ControlCount(string XMLTypeName);
		int get_ControlID(string XMLTypeName, int ControlIndex);
		C_TYPE get_ControlTypeFromID(int ControlID, string ApplicationName, int LocaleID);
		string get_ControlNameFromID(int ControlID);
		string get_ControlCaptionFromID(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target);
		void PopulateCheckbox(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref bool Checked);
		void PopulateHelpContent(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref string Content);
		void PopulateTextboxContent(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref string Value);
		void PopulateListOrComboContent(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref Array List, ref int Count, ref int InitialSelected);
		void PopulateOther(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props);
		void OnPaneUpdateComplete(object Document);
		void OnTextboxContentChange(int ControlID, object Target, string Value);
		void OnListOrComboSelectChange(int ControlID, object Target, int Selected, string Value);
		void OnCheckboxChange(int ControlID, object Target, bool Checked);
		void InvokeControl(int ControlID, string ApplicationName, object Target, string Text, string Xml, int LocaleID);
	}
}

namespace Microsoft.Office.Core
{
	public enum MsoControlType { msoControlButton }
	/// <summary>
	/// msoTrue is 1 in this stub, while Office gives it -1, so a stored msoTrue compares unequal to
	/// the value Office code expects.
	/// </summary>
	public enum MsoTriState { msoFalse, msoTrue }

	// the add-in as Word lists it, handed to the add-in when it connects
	public class COMAddIn { }

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	public class CommandBars
	{
		Dictionary<string, CommandBar> m_bars = new Dictionary<string, CommandBar>();

		public CommandBars()
		{
			// Only the Standard bar exists, so asking for any other bar, such as Formatting,
			// throws KeyNotFoundException here, while Office holds all its built-in bars.
			m_bars["Standard"] = new CommandBar();
		}

		public CommandBar this[object Index] { get { return m_bars[(string)Index]; } }
	}

	public class CommandBar
	{
		public CommandBar() { Controls = new CommandBarControls(); }
		public CommandBarControls Controls { get; private set; }
	}

	public class CommandBarControls : IEnumerable
	{
		List<CommandBarControl> m_controls = new List<CommandBarControl>();

		public int Count { get { return m_controls.Count; } }
		public CommandBarControl this[object Index] { get { return m_controls[Convert.ToInt32(Index) - 1]; } }
		public IEnumerator GetEnumerator() { return m_controls.GetEnumerator(); }

		/// <summary>
		/// Every argument is ignored: the new control is always a button appended after the others,
		/// while Office honours Type, Id and Before.
		/// </summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarControl ctl = new CommandBarButton();
			m_controls.Add(ctl);
			return ctl;
		}
	}

	public class CommandBarControl
	{
		public string Caption { get; set; }
		/// <summary>
		/// The body is empty here, while in Office Execute runs the control's action.
		/// </summary>
		public virtual void Execute() { }
	}

	public class CommandBarButton : CommandBarControl
	{
		public stdole.IPictureDisp Picture { get; set; }
		public event _CommandBarButtonEvents_ClickEventHandler Click;

		public override void Execute()
		{
			// The CancelDefault that a Click handler sets is read by nothing here.
			bool bCancelDefault = false;
			if (Click != null)
				Click(this, ref bCancelDefault);
		}
	}

	// a control of the Document Actions pane as the user sees it
	public class DocumentActionsControl : ISmartDocProperties
	{
		public int ID;
		public C_TYPE Type;
		public string Name;
		public string Caption;
		public string Text;			// a text box's value, the help's content
		public string[] Items;
		public int Selected;
		public bool Checked;
		public Dictionary<string, string> Properties = new Dictionary<string, string>();

		public void Write(string Key, string Value) { Properties[Key] = Value; }
	}

	public class SmartDocument
	{
		const string C_APPNAME = "Word.Application";

		Word.Document m_doc;
		string m_solutionID;
		ISmartDocument m_handler;
		Dictionary<string, List<DocumentActionsControl>> m_types = new Dictionary<string, List<DocumentActionsControl>>();
		Word.XMLNode m_target;

		public SmartDocument(Word.Document doc)
		{
			m_doc = doc;
			Controls = new List<DocumentActionsControl>();
		}

		// the pane's controls for the element of the selection; none where it is in no such element
		public List<DocumentActionsControl> Controls { get; private set; }

		static int LocaleID { get { return CultureInfo.CurrentUICulture.LCID; } }

		public string SolutionID
		{
			get { return m_solutionID; }
			set
			{
				m_solutionID = value;
				Func<ISmartDocument> create;
				if (m_handler == null && value != null && m_doc.Application.Solutions.TryGetValue(value, out create))
					Attach(create());
			}
		}

		void Attach(ISmartDocument handler)
		{
			m_handler = handler;
			// Passes an empty solution path and registry root, while Word passes those of the
			// installed expansion pack.
			handler.SmartDocInitialize(C_APPNAME, m_doc, "", "");
			for (int t = 1; t <= handler.SmartDocXmlTypeCount; t++)
			{
				string strType = handler.get_SmartDocXmlTypeName(t);
				List<DocumentActionsControl> controls = new List<DocumentActionsControl>();
				int count = handler.get_ControlCount(strType);
				for (int i = 1; i <= count; i++)
				{
					DocumentActionsControl ctl = new DocumentActionsControl();
					ctl.ID = handler.get_ControlID(strType, i);
					ctl.Type = handler.get_ControlTypeFromID(ctl.ID, C_APPNAME, LocaleID);
					ctl.Name = handler.get_ControlNameFromID(ctl.ID);
					ctl.Caption = handler.get_ControlCaptionFromID(ctl.ID, C_APPNAME, LocaleID, "", "", null);
					controls.Add(ctl);
				}
				m_types[strType] = controls;
			}
		}

		public void RefreshPane()
		{
			Fill(m_target);
		}

		internal void Fill(Word.XMLNode nd)
		{
			List<DocumentActionsControl> controls = null;
			m_target = (nd != null && m_handler != null && m_types.TryGetValue(nd.NamespaceURI + "#" + nd.BaseName, out controls)) ? nd : null;
			Controls = controls ?? new List<DocumentActionsControl>();
			if (m_target == null)
				return;

			string text = nd.Range.Text;
			string xml = nd.get_XML(true);
			foreach (DocumentActionsControl ctl in Controls)
			{
				switch (ctl.Type)
				{
					case C_TYPE.C_TYPE_TEXTBOX:
						string value = "";
						m_handler.PopulateTextboxContent(ctl.ID, C_APPNAME, LocaleID, text, xml, nd, ctl, ref value);
						ctl.Text = value;
						break;
					case C_TYPE.C_TYPE_COMBO:
						Array list = null;
						int count = 0, selected = 0;
						m_handler.PopulateListOrComboContent(ctl.ID, C_APPNAME, LocaleID, text, xml, nd, ctl, ref list, ref count, ref selected);
						ctl.Items = new string[count];
						Array.Copy(list, ctl.Items, count);
						ctl.Selected = selected;
						break;
					case C_TYPE.C_TYPE_CHECKBOX:
						bool check = false;
						m_handler.PopulateCheckbox(ctl.ID, C_APPNAME, LocaleID, text, xml, nd, ctl, ref check);
						ctl.Checked = check;
						break;
					case C_TYPE.C_TYPE_HELP:
						string content = "";
						m_handler.PopulateHelpContent(ctl.ID, C_APPNAME, LocaleID, text, xml, nd, ctl, ref content);
						ctl.Text = content;
						break;
					default:
						m_handler.PopulateOther(ctl.ID, C_APPNAME, LocaleID, text, xml, nd, ctl);
						break;
				}
			}
			m_handler.OnPaneUpdateComplete(m_doc);
		}

		DocumentActionsControl Control(int id)
		{
			DocumentActionsControl ctl = Controls.Find(c => c.ID == id);
			if (ctl == null)
				throw new ArgumentException("The Document Actions pane shows no control " + id);
			return ctl;
		}

		// what the user does in the pane's controls
		public void SetText(int id, string value)
		{
			Control(id).Text = value;
			m_handler.OnTextboxContentChange(id, m_target, value);
		}

		public void SelectItem(int id, int n)
		{
			DocumentActionsControl ctl = Control(id);
			ctl.Selected = n;
			m_handler.OnListOrComboSelectChange(id, m_target, n, ctl.Items[n - 1]);
		}

		public void SetCheck(int id, bool check)
		{
			Control(id).Checked = check;
			m_handler.OnCheckboxChange(id, m_target, check);
		}

		public void Click(int id)
		{
			Control(id);
			m_handler.InvokeControl(id, C_APPNAME, m_target, m_target.Range.Text, m_target.get_XML(true), LocaleID);
		}
	}
}
