using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using System.Text.RegularExpressions;
using System.Reflection;
using System.IO;

namespace SmartBarEngine
{
	public partial class SmartBarApp
	{
		/// <summary>
		/// Name of the per-user registry value that DocumentHandler writes when the code type is
		/// changed.
		/// </summary>
		internal const string C_REGNAME_DEFAULTCODETYPE = "Default Code Type";	

		Word.Application m_application;

		Regex m_reField;

		/// <summary>
		/// Only the first instance created becomes TheApp; later instances do not replace it.
		/// </summary>
		static SmartBarApp s_singleAppCopy = null;

		Office.CommandBarButton m_ctlCreateBar = null;

		public SmartBarApp(Word.Application app)
		{
			this.m_application = app;
			if(s_singleAppCopy == null)
				s_singleAppCopy = this;
			// Matches a value written wholly in braces. For "{PSC}", group 1 is "PSC", the name of
			// the mail merge field.
			m_reField = new Regex(@"^\{(.+)\}$");
		}

		public static SmartBarApp TheApp
		{
			get {return s_singleAppCopy;}
		}

		internal Regex ReFieldExpression { get {return m_reField;} }

		#region Init and Clean-up
		public void Init()
		{
			object oMissing = System.Reflection.Missing.Value;

			Office.CommandBar cbStandard = m_application.CommandBars["Standard"];
			// The last argument makes the button temporary, so it is not saved with the Standard
			// toolbar.
			m_ctlCreateBar = (Office.CommandBarButton)cbStandard.Controls.Add(Office.MsoControlType.msoControlButton, oMissing, oMissing, oMissing, true);
			m_ctlCreateBar.Caption = "Čárový kód";
			try
			{
				m_ctlCreateBar.Picture = (stdole.IPictureDisp)AxHelper.LoadBitmapFromResource("SmartBar.bmp");
			}
			catch(NotImplementedException)
			{
				// no OLE pictures on this host: the button keeps its caption
			}
			m_ctlCreateBar.Click += new Office._CommandBarButtonEvents_ClickEventHandler(OnCommand_CreateBarcode);

			// The events are reached through ApplicationEvents4_Event, the event interface of the
			// application object.
			Word.ApplicationEvents4_Event appEvents = m_application;
			appEvents.XMLSelectionChange += new Word.ApplicationEvents4_XMLSelectionChangeEventHandler(OnApplication_XMLSelectionChange);
			appEvents.MailMergeBeforeRecordMerge += new Word.ApplicationEvents4_MailMergeBeforeRecordMergeEventHandler(OnApplication_MailMergeBeforeRecordMerge);
			appEvents.MailMergeAfterMerge += new Word.ApplicationEvents4_MailMergeAfterMergeEventHandler(OnApplication_MailMergeAfterMerge);
			appEvents.Quit += new Word.ApplicationEvents4_QuitEventHandler(OnApplication_Quit);
		}

		public void Dispose()
		{
			System.Runtime.InteropServices.Marshal.ReleaseComObject(m_application);
			m_application = null;
		}

		public void CleanUp()
		{
		}
		#endregion

		#region Commands processing

		#region SmartBar button
		/// <summary>
		/// Exists only to reach AxHost's protected static picture conversion. The private
		/// constructor means it is never instantiated.
		/// </summary>
		class AxHelper : AxHost
		{
			private AxHelper() : base (null) { }

			static public object GetPictureDispatch(Image img)
			{
				return AxHost.GetIPictureDispFromPicture(img);
			}

			static public object LoadBitmapFromResource(string strResourceName)
			{
				using(Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("SmartBarEngine.resources." + strResourceName))
				using(Bitmap bmp = new Bitmap(s))
				{
					object picButtonImage = AxHost.GetIPictureDispFromPicture(bmp);

					return picButtonImage;
				}
			}
		}

		public void OnCommand_CreateBarcode(Office.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
				if(IsWordMail())
				{
                    return;
				}

				Word.Document wdDoc = m_application.ActiveDocument as Word.Document;
				Office.SmartDocument smtDoc = wdDoc.SmartDocument;
				// This ID attaches the SmartBar smart document solution. The mail merge handlers
				// below test for the same string, so the two must match.
				smtDoc.SolutionID = "{6DF4AFB3-45A0-4542-A510-22D40B884EC8}";

				BarCodeElement bec = BarCodeElement.InsertNewBarCodeElement(this.m_application.Selection.Range);
				bec.SelectRange();

			}
			catch(Exception ex)
			{
				EntryPoint.LogError(ex);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// With bMerge, a value such as "{PSC}" is drawn from the current record's PSC field. Other
		/// values, and every value when bMerge is false, are drawn as stored.
		/// </summary>
		public void RegenAllCodes(bool bMerge, Word.Document doc)
		{
			foreach(Word.XMLNode nd in doc.XMLNodes)
			{
				if(nd.NamespaceURI != BarCodeElement.C_SMARTBARNAMESPACE || nd.BaseName != "BarCode")
					continue;

				BarCodeElement bec = new BarCodeElement(nd);
				Match m = m_reField.Match(bec.Value);
				if(bMerge && m.Success)
				{
					bec.SetRenderValue(doc.MailMerge.DataSource.DataFields[m.Groups[1].Value].Value);
				}
				bec.RegenDocumentImage();
			}
		}

		private void OnApplication_XMLSelectionChange(Word.Selection Sel, Word.XMLNode OldXMLNode, Word.XMLNode NewXMLNode, ref int Reason)
		{

		}

		/// <summary>
		/// Before each record, the codes are drawn with that record's data. After the merge, the
		/// template's codes are drawn again from their stored values.
		/// </summary>
		private void OnApplication_MailMergeBeforeRecordMerge(Word.Document Doc, ref bool Cancel)
		{
			if(Doc.SmartDocument != null && Doc.SmartDocument.SolutionID == "{6DF4AFB3-45A0-4542-A510-22D40B884EC8}")
			{
				RegenAllCodes(true, Doc);
			}
		}

		private void OnApplication_MailMergeAfterMerge(Word.Document Doc, Word.Document DocResult)
		{
			if(Doc.SmartDocument != null && Doc.SmartDocument.SolutionID == "{6DF4AFB3-45A0-4542-A510-22D40B884EC8}")
			{
				RegenAllCodes(false, Doc);
			}
		}

		private void OnApplication_Quit()
		{
		}

		/// <summary>
		/// Any failure while querying Word counts as Word mail, so no code is inserted.
		/// </summary>
		private bool IsWordMail()
		{
            try
            {
                if(m_application.FocusInMailHeader)
				{
					return true;
				}
            
                if(Convert.ToBoolean(m_application.Selection.get_Information(Word.WdInformation.wdInWordMail)))
				{
					return true;
				}
                return false;          
            }
            catch(Exception)
            {
                return true;        // something wrong in Mailmerge emulation in Outlook; better disable smartbar
            }
		}

	}
}
