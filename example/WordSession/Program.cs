// Plays Word for SmartBar: creates the Word stand-in, loads the add-in through the shim's own
// functions as Word does through COM, and takes the user's actions, one a line, from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Office = Microsoft.Office.Core;
using SmartTag = Microsoft.Office.Interop.SmartTag;
using Word = Microsoft.Office.Interop.Word;

public static unsafe class Program
{
	/// <summary>
	/// Load registers the handler factory under this solution ID, and the tests give documents the
	/// same SolutionID.
	/// </summary>
	const string C_SMARTBAR_SOLUTION = "{6DF4AFB3-45A0-4542-A510-22D40B884EC8}";

	static Word.Application s_app;
	/// <summary>
	/// Holds the document made by the most recent merge action, which save prints as well; it stays
	/// null until a merge runs.
	/// </summary>
	static Word.Document s_lastMerge;

	static void Main()
	{
		s_app = new Word.Application();
		CConnect* addin = null;
		// Loading runs inside Call, so a failure leaves addin null while the loop still runs, and
		// the shutdown calls below then receive a null CConnect.
		Call(() => addin = Load(s_app));
		foreach (Office.CommandBarControl ctl in s_app.CommandBars["Standard"].Controls)
			Console.WriteLine("Standard toolbar: [{0}]", ctl.Caption);

		string line;
		// Input ends at end of stream or at a line reading quit; blank lines are skipped, and
		// every other line is trimmed before Do sees it.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length > 0)
				Call(() => Do(line.Trim()));
		}

		// Each shutdown step runs in its own Call, so a failure in one does not stop the steps
		// after it.
		Call(() => s_app.Quit());
		Call(() => Module.OnBeginShutdown(addin, null));
		Call(() => Module.OnDisconnection(addin, 0, null));
	}

	// Word starts: it creates the add-in object through COM, connects it and tells it that it has started
	public static CConnect* Load(Word.Application app)
	{
		// The factory is registered before the add-in connects.
		app.Solutions[C_SMARTBAR_SOLUTION] = CreateDocHandler;

		void* pv;
		Module.CreateConnectInstance(null, null, &pv);
		CConnect* addin = (CConnect*)pv;
		IDispatch* pApp = (IDispatch*)Marshal.GetIDispatchForObject(app);
		IDispatch* pAddInInst = (IDispatch*)Marshal.GetIDispatchForObject(new Office.COMAddIn());
		Module.OnConnection(addin, pApp, 0, pAddInInst, null);
		Module.OnStartupComplete(addin, null);
		return addin;
	}

	// COM activation of SmartBar's smart document handler
	static SmartTag.ISmartDocument CreateDocHandler()
	{
		void* pv;
		Module.CreateDocHandlerInstance(null, null, &pv);
		// Reads the ISmartDocument pointer that DocHandlerFinalConstruct stored and wraps it as a
		// managed object for Word's SmartDocument.
		ISmartDocument* p = Module.SmartDocumentPtrArrow(&((CSmartBarDocHandler*)pv)->m_pSmartDocument);
		return (SmartTag.ISmartDocument)Marshal.GetObjectForIUnknown((IntPtr)p);
	}

	// an error that reaches Word from the add-in is shown, and Word goes on
	static void Call(Action action)
	{
		try
		{
			action();
		}
		catch (Exception ex)
		{
			// Walking the inner exceptions also shows the cause behind a TargetInvocationException
			// raised by the reflection calls.
			for (Exception e = ex; e != null; e = e.InnerException)
				Console.WriteLine("error: {0}: {1}", e.GetType().Name, e.Message);
		}
	}

	static void Do(string line)
	{
		// At most three parts, so the last argument keeps its spaces; rest is everything after the
		// first word, e.g. "type Kód: 12" gives rest "Kód: 12", and a single word gives an empty
		// rest.
		string[] args = line.Split(new[] { ' ' }, 3);
		string rest = line.Length > args[0].Length ? line.Substring(args[0].Length + 1) : "";
		Word.Document doc = s_app.ActiveDocument;
		switch (args[0])
		{
			case "type":
				doc.Content.InsertAfter(rest);
				break;
			case "select":
				doc.Range(int.Parse(args[1]), int.Parse(args[2])).Select();
				break;
			case "button":
				// Controls[1] is the first control on the Standard toolbar, the one Main prints at
				// start.
				s_app.CommandBars["Standard"].Controls[1].Execute();
				break;
			case "save":
				Directory.CreateDirectory(rest);
				Print(doc, rest, "picture");
				if (s_lastMerge != null)
					Print(s_lastMerge, rest, "merge");
				break;
			case "pane":
				PrintPane(doc.SmartDocument);
				break;
			case "text":
				// With no third part the text is set to the empty string, so "text 1" clears
				// control 1.
				doc.SmartDocument.SetText(int.Parse(args[1]), args.Length > 2 ? args[2] : "");
				break;
			case "combo":
				doc.SmartDocument.SelectItem(int.Parse(args[1]), int.Parse(args[2]));
				break;
			case "check":
				doc.SmartDocument.SetCheck(int.Parse(args[1]), args[2] == "on");
				break;
			case "click":
				doc.SmartDocument.Click(int.Parse(args[1]));
				break;
			case "resize":
				Resize(doc, Cm(args[1]), Cm(args[2]));
				break;
			case "merge":
				// Expects name=v1,v2,...; the records are cleared first, then each comma-separated
				// value becomes one record of that single field, e.g. "merge Jmeno=Alice,Bob"
				// gives two records.
				string[] field = rest.Split(new[] { '=' }, 2);
				doc.MailMerge.DataSource.Records.Clear();
				foreach (string v in field[1].Split(','))
					doc.MailMerge.DataSource.Records.Add(new Dictionary<string, string> { { field[0], v } });
				s_lastMerge = doc.MailMerge.Execute();
				break;
			default:
				Console.WriteLine("unknown action: {0}", line);
				break;
		}
	}

	static float Cm(string s)
	{
		// The invariant culture makes "1.5" parse whatever the current culture is.
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	// the user drags the picture of the barcode where the cursor is; Word updates the pane
	static void Resize(Word.Document doc, float width, float height)
	{
		foreach (Word.XMLNode nd in doc.XMLNodes)
		{
			Word.Range rg = nd.Range;
			// The cursor counts as at the picture when the selection start lies inside the node's
			// range, both ends included, and the node holds at least one inline shape.
			if (rg.Start <= s_app.Selection.Start && s_app.Selection.Start <= rg.End && rg.InlineShapes.Count > 0)
			{
				// Centimetres to points as cm / 2.54 × 72, e.g. 5 cm gives about 141.7 pt.
				rg.InlineShapes[1].Width = width / 2.54f * 72f;
				rg.InlineShapes[1].Height = height / 2.54f * 72f;
				doc.SmartDocument.RefreshPane();
				return;
			}
		}
		Console.WriteLine("no picture of a barcode at the cursor");
	}

	static void Print(Word.Document doc, string dir, string prefix)
	{
		string text = doc.Content.Text;
		Console.WriteLine("document {0}, {1} characters", doc.Name, text.Length);
		// start is the first character not yet printed; each inline shape takes one character at
		// its range start, so with text "ab" and a shape at 2 it prints [0-2] text, then [2-3]
		// picture, then resumes at 3.
		int start = 0, n = 0;
		foreach (Word.InlineShape sh in doc.InlineShapes)
		{
			int pos = sh.Range.Start;
			if (pos > start)
				Console.WriteLine("  [{0}-{1}] text \"{2}\"", start, pos, text.Substring(start, pos - start));
			// Files are numbered from 1 in document order and carry the prefix, so the merge
			// result's pictures do not overwrite the active document's.
			string file = Path.Combine(dir, string.Format("{0}{1}.png", prefix, ++n));
			File.WriteAllBytes(file, sh.PictureData);
			Console.WriteLine("  [{0}-{1}] picture {2:0.00} x {3:0.00} cm -> {4}", pos, pos + 1, s_app.PointsToCentimeters(sh.Width), s_app.PointsToCentimeters(sh.Height), file);
			start = pos + 1;
		}
		if (text.Length > start)
			Console.WriteLine("  [{0}-{1}] text \"{2}\"", start, text.Length, text.Substring(start));
		foreach (Word.XMLNode nd in doc.XMLNodes)
		{
			Console.Write("  [{0}-{1}] {2}", nd.Range.Start, nd.Range.End, nd.BaseName);
			foreach (Word.XMLNode attr in nd.Attributes)
				Console.Write(" {0}=\"{1}\"", attr.BaseName, attr.NodeValue);
			Console.WriteLine();
		}
		foreach (Word.Comment cm in doc.Comments)
			Console.WriteLine("  [{0}-{1}] comment \"{2}\"", cm.Range.Start, cm.Range.End, cm.Text);
	}

	static void PrintPane(Office.SmartDocument smtDoc)
	{
		Console.WriteLine("Document Actions pane{0}", smtDoc.Controls.Count == 0 ? ": nothing for the selection" : "");
		foreach (Office.DocumentActionsControl ctl in smtDoc.Controls)
		{
			string value;
			switch (ctl.Type)
			{
				case SmartTag.C_TYPE.C_TYPE_TEXTBOX:
					value = "\"" + ctl.Text + "\"";
					break;
				case SmartTag.C_TYPE.C_TYPE_COMBO:
					value = "";
					// Items are numbered from 1, like ctl.Selected, so Selected 2 marks the second
					// item; the combo action uses the same numbering.
					for (int i = 0; i < ctl.Items.Length; i++)
						value += string.Format("{0}{1} {2}{3}", i > 0 ? ", " : "", i + 1, ctl.Items[i], ctl.Selected == i + 1 ? " (selected)" : "");
					break;
				case SmartTag.C_TYPE.C_TYPE_CHECKBOX:
					value = ctl.Checked ? "[x]" : "[ ]";
					break;
				case SmartTag.C_TYPE.C_TYPE_HELP:
					// Tags become spaces and runs of whitespace collapse to one, so help HTML
					// prints on one line; a null text prints as empty.
					value = Regex.Replace(Regex.Replace(ctl.Text ?? "", "<[^>]*>", " "), @"\s+", " ").Trim();
					break;
				default:
					value = "(button)";
					break;
			}
			Console.WriteLine("  {0} {1} {2}", ctl.ID, ctl.Caption, value);
		}
	}
}
