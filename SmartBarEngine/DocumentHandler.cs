/*
 * Implements the Word smart-document interface for the BarCode element: it describes a task pane
 * of nine controls and fills and handles them for whichever barcode element holds the selection.
 * XMLSelectionChange keeps m_bec pointing at that element, redrawing the element being left if its
 * image is out of date, and redrawing the element being entered likewise. Pane edits change m_bec.
 * Value, code type and text changes redraw at once, while width and height changes only mark the
 * image invalid until it is redrawn later. OnPaneUpdateComplete takes over a resized picture's
 * size. m_bHoldSelectedNode pauses selection tracking while all codes are redrawn.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Office.Interop.SmartTag;
using Smtag = Microsoft.Office.Interop.SmartTag;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using System.Reflection;

namespace SmartBarEngine
{
	public class DocumentHandler : ISmartDocument, IDisposable
	{
        /// <summary>
        /// The element under the selection, or null; every handler that uses it checks for null
        /// except the combo population and the pane-update callback.
        /// </summary>
        BarCodeElement m_bec = null;
		Word.Application m_app;
		Word.Document m_doc;
		/// <summary>
		/// Guards OnPaneUpdateComplete against running again while RefreshPane, which it calls, is
		/// still in progress.
		/// </summary>
		bool m_bInRefresh;
		/// <summary>
		/// Set while every code in the document is redrawn, so the selection moves this causes do
		/// not swap or redraw m_bec.
		/// </summary>
		bool m_bHoldSelectedNode;

        public DocumentHandler()
		{
			m_bInRefresh = false;
		}

		string m_strHelpContentCache = null;

		#region ISmartDocument Members

		public void SmartDocInitialize(string ApplicationName, object Document, string SolutionPath, string SolutionRegKeyRoot)
		{
			m_doc = Document as Word.Document;
			m_app = m_doc.Application;
			m_app.XMLSelectionChange += new Word.ApplicationEvents4_XMLSelectionChangeEventHandler(WordApp_XMLSelectionChange);
			m_app.DocumentBeforeClose += new Word.ApplicationEvents4_DocumentBeforeCloseEventHandler(WordApp_DocumentBeforeClose);
		}

		public int SmartDocXmlTypeCount
		{
			get {return 1;}
		}

		public string get_SmartDocXmlTypeName(int XMLTypeID)
		{
			return BarCodeElement.C_SMARTBARNAMESPACE + "#BarCode";
		}

		public string get_SmartDocXmlTypeCaption(int XMLTypeID, int LocaleID)
		{
			return "SmartBar";
		}

		/// <summary>
		/// Control IDs in display order; the checkbox (8) comes right after the code-type combo.
		/// </summary>
		static int[] rgControlIDs = new int[] {1, 2, 8, 3, 4, 5, 6, 7, 9};

		public int get_ControlCount(string XMLTypeName)
		{
			// Clears the current element whenever the pane asks how many controls to show.
			m_bec = null;
			return rgControlIDs.Length;
		}

		public int get_ControlID(string XMLTypeName, int ControlIndex)
		{
			// ControlIndex is 1-based, so index 1 maps to control 1 and index 3 to control 8.
			return rgControlIDs[ControlIndex - 1];
		}

		public C_TYPE get_ControlTypeFromID(int ControlID, string ApplicationName, int LocaleID)
		{
			switch(ControlID)
			{
				case 1:
					return C_TYPE.C_TYPE_TEXTBOX;
				case 2:
					return C_TYPE.C_TYPE_COMBO;
				case 3:
					return C_TYPE.C_TYPE_TEXTBOX;
				case 4:
					return C_TYPE.C_TYPE_TEXTBOX;
				case 5:
					return C_TYPE.C_TYPE_BUTTON;
				case 6:
					return C_TYPE.C_TYPE_BUTTON;
				case 7:
					return C_TYPE.C_TYPE_BUTTON;
				case 8:
					return C_TYPE.C_TYPE_CHECKBOX;
				case 9:
					return C_TYPE.C_TYPE_HELP;
			}
			throw new Exception("Internal Error");
		}

		public string get_ControlCaptionFromID(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target)
		{
			switch(ControlID)
			{
				case 1:
					return "Hodnota";
				case 2:
					return "Typ kódu:";
				case 3:
					return "Šířka [cm]:";
				case 4:
					return "Výška [cm]:";
				case 5:
					return "Překreslit kód";
				case 6:
					return "Přepnout značky";
				case 7:
					return "Překreslit všechny";
				case 8:
					return "Zobrazit text";
				case 9:
					return "Nápověda";
			}
			throw new Exception("Internal Error");
		}

		public void PopulateCheckbox(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref bool Checked)
		{
			switch(ControlID)
			{
				case 8:
					if(m_bec != null)
						Checked = m_bec.ShowText;
					break;
			}
		}

		public void OnRadioGroupSelectChange(int ControlID, object Target, int Selected, string Value)
		{
		}

		public void PopulateRadioGroup(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref Array List, ref int Count, ref int InitialSelected)
		{
		}

		public void PopulateActiveXProps(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ISmartDocProperties ActiveXPropBag)
		{
		}

		public void PopulateHelpContent(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref string Content)
		{
			// The help page is read from the embedded resource only once, then served from the
			// cache.
			if(m_strHelpContentCache == null)
			{
				Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("SmartBarEngine.resources.help.htm");
				StreamReader sr = new StreamReader(s, System.Text.Encoding.UTF8);
				m_strHelpContentCache = sr.ReadToEnd();
				sr.Close();
			}
			Content = m_strHelpContentCache;
			Props.Write("ExpandHelp", "false");
			Props.Write("Y", "10");
		}

		public void PopulateTextboxContent(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref string Value)
		{
			switch(ControlID)
			{
				case 1:
					if(m_bec != null)
						Value = m_bec.Value;
					break;
				case 3:
					// Shown with one decimal in the UI culture's number format; the same culture
					// parses the value back in OnTextboxContentChange.
					if(m_bec != null)
						Value = m_bec.Width.ToString("# ##0.0", System.Globalization.CultureInfo.CurrentUICulture.NumberFormat);
					Props.Write("ControlOnSameLine", "true");
					Props.Write("Y", "10");
					break;
				case 4:
					if(m_bec != null)
						Value = m_bec.Height.ToString("# ##0.0", System.Globalization.CultureInfo.CurrentUICulture.NumberFormat);
					Props.Write("ControlOnSameLine", "true");
					break;
			}
		}

		public void OnListOrComboSelectChange(int ControlID, object Target, int Selected, string Value)
		{
			switch(ControlID)
			{
				case 2:
					if(m_bec != null)
					{
						// Selected is 1-based like XPath positions, so barcodesystem[Selected] is
						// the entry listed at that place by PopulateListOrComboContent.
						string strXPath = string.Format("barcodesystem[{0}]/@name", Selected);
						XmlNode nd = SmartBarEngine.CodeCreators.DictionaryAccess.DictionaryElement.SelectSingleNode(strXPath);
						string strVal = nd.Value;

						m_bec.CodeType = strVal;
						RegistryKey rk = Application.UserAppDataRegistry;
						// The choice also becomes the user's default for new elements, read back
						// by BarCodeElement.getDefaultCodeType.
						rk.SetValue(SmartBarApp.C_REGNAME_DEFAULTCODETYPE, strVal);
						rk.Close();

						m_bec.RegenDocumentImage();	
					}
					break;
			}
		}

		public void OnTextboxContentChange(int ControlID, object Target, string Value)
		{
			switch(ControlID)
			{
				case 1:
					if(m_bec != null)
					{
						// A new value is redrawn at once, since the code's unit count depends on
						// it.
						m_bec.Value = Value;
						m_bec.RegenDocumentImage();	
					}
					break;
				case 3:
					if(m_bec != null)
					{
						decimal dVal;
						// Text that does not parse is ignored. Values under 0.2 cm are raised to
						// 0.2. The picture is only marked for redraw here.
						if(decimal.TryParse(Value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentUICulture.NumberFormat, out dVal))
							m_bec.Width = (dVal < 0.2m) ? 0.2m : dVal;
					}
					break;
				case 4:
					if(m_bec != null)
					{
						decimal mHeight;
						if(decimal.TryParse(Value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentUICulture.NumberFormat, out mHeight))
							m_bec.Height = (mHeight < 0.2m) ? 0.2m : mHeight;
					}
					break;
			}
		}

		public void ImageClick(int ControlID, string ApplicationName, object Target, string Text, string Xml, int LocaleID, int XCoordinate, int YCoordinate)
		{
		}

		public void OnCheckboxChange(int ControlID, object Target, bool Checked)
		{
			if(m_bec != null)
			{
				m_bec.ShowText = Checked;
				m_bec.RegenDocumentImage();
			}
		}

		public void PopulateOther(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props)
		{
			switch(ControlID)
			{
				case 5:
					Props.Write("Y", "10");
					Props.Write("W", "125");
					break;
				case 6:
				case 7:
					Props.Write("W", "125");
					break;
			}
		}

		public void PopulateImage(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref string ImageSrc)
		{
		}

		public void PopulateListOrComboContent(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref Array List, ref int Count, ref int InitialSelected)
		{
			switch(ControlID)
			{
				case 2:
					XmlNodeList nodes = SmartBarEngine.CodeCreators.DictionaryAccess.DictionaryElement.SelectNodes("barcodesystem");

					// Falls back to the first entry when the current code type matches no listed
					// system.
					InitialSelected = 1;

					string strCurCodeType = m_bec.CodeType;

					Count = nodes.Count;
					string[] rgItems = new string[Count];
					for(int i = 0; i < Count; i++)
					{
						XmlElement el = nodes[i] as XmlElement;
						rgItems[i] = el.GetAttribute("display");

						// Items show the display attribute, and the selection is matched on the
						// name attribute, which is the value stored as CodeType.
						if(el.GetAttribute("name") == strCurCodeType)
							InitialSelected = i + 1;
					}
					List = rgItems;
					break;
			}
		}

		public void OnPaneUpdateComplete(object Document)
		{
			if(!m_bInRefresh)
			{
				m_bInRefresh = true;

				// Compares the picture's size, rounded to 0.1 cm, with the stored one, so a
				// picture resized in Word becomes the new width and height. The pane is refreshed
				// only when they differ.
				Word.Range rgBar = m_bec.ContainingNode.Range;
				if(rgBar.InlineShapes.Count > 0)
				{
					Word.InlineShape sh = rgBar.InlineShapes[1];
					decimal width = Math.Round(Convert.ToDecimal(m_app.PointsToCentimeters(sh.Width)), 1);
					decimal height = Math.Round(Convert.ToDecimal(m_app.PointsToCentimeters(sh.Height)), 1);

					if(m_bec.Width != width || m_bec.Height != height)
					{
						m_bec.Width = width;
						m_bec.Height = height;
			
						m_doc.SmartDocument.RefreshPane();
					}
				}
			}
			// Runs on every call, so the nested callback from RefreshPane also clears the flag.
			m_bInRefresh = false;
		}

		public void PopulateDocumentFragment(int ControlID, string ApplicationName, int LocaleID, string Text, string Xml, object Target, ISmartDocProperties Props, ref string DocumentFragment)
		{
			DocumentFragment = @"c:\temp\fragment.xml";
		}

		public void InvokeControl(int ControlID, string ApplicationName, object Target, string Text, string Xml, int LocaleID)
		{
			switch(ControlID)
			{
				case 5:
					if(m_bec != null)
					{
						m_bec.RegenDocumentImage();	
					}
					break;
				case 6:
					// Toggles the display of XML tags in the active window.
					m_app.ActiveWindow.View.ShowXMLMarkup = (int)Word.WdConstants.wdToggle;
					break;
				case 7:
					// The flag is cleared on both the success and the failure path; the exception
					// is rethrown.
					m_bHoldSelectedNode = true;
					try 
					{
						SmartBarApp.TheApp.RegenAllCodes(false, this.m_doc);
					}
					catch(Exception)
					{
						m_bHoldSelectedNode = false;
						throw;
					}
					m_bHoldSelectedNode = false;
					break;
			}

		}

		public string get_ControlNameFromID(int ControlID)
		{
			return "clt_" + ControlID;
		}

		#endregion

		private void WordApp_DocumentBeforeClose(Word.Document Doc, ref bool Cancel)
		{
			if(m_doc.Name == Doc.Name)
			{
			}
		}

		private void WordApp_XMLSelectionChange(Word.Selection Sel, Word.XMLNode OldXMLNode, Word.XMLNode NewXMLNode, ref int Reason)
		{
			try
			{
				if(!m_bHoldSelectedNode)
				{
					// Only moves and insertions are handled; other reasons leave m_bec as it is.
					switch(Reason)
					{
						case (int)Word.WdXMLSelectionChangeReason.wdXMLSelectionChangeReasonMove:
						case (int)Word.WdXMLSelectionChangeReason.wdXMLSelectionChangeReasonInsert:
							// Leaving the current element redraws it if its settings changed since
							// the last drawing.
							if(m_bec != null && CompareNodeObjects(m_bec.ContainingNode, OldXMLNode))
							{
								if(m_bec.IsImageInvalid)
								{
									m_bec.RegenDocumentImage();
								}
							}
							if(m_bec != null)
							{
								m_bec.Dispose();
								m_bec = null;
							}
							// The new node counts as a barcode only if both its namespace and its
							// local name match.
							if(NewXMLNode != null && 
								NewXMLNode.NamespaceURI == BarCodeElement.C_SMARTBARNAMESPACE &&
								NewXMLNode.BaseName == "BarCode")
							{
								m_bec = new BarCodeElement(NewXMLNode);
								if(m_bec.IsImageInvalid)
								{
									m_bec.RegenDocumentImage();
								}
								// Entering a barcode shows the XML tags and opens the Document
								// Actions pane with these controls.
								m_app.ActiveWindow.View.ShowXMLMarkup = (int)Office.MsoTriState.msoTrue;
								m_app.TaskPanes[Word.WdTaskPanes.wdTaskPaneDocumentActions].Visible = true;
							}
							break;
					}
				}
			}
			catch(Exception ex)
			{
				// Exceptions are reported here instead of being thrown back into Word's event.
				EntryPoint.LogError(ex);
			}
		}

		private bool CompareNodeObjects(Word.XMLNode o1, Word.XMLNode o2)
		{
			if(o1 == null || o2 == null)
				return false;

			// Two nodes count as the same when their ranges start at the same position.
			return o1.Range.Start == o2.Range.Start;
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected void Dispose(bool bDisposing)
		{
			if(bDisposing)
			{
				// Unsubscribes before releasing the Word application object the handlers are
				// attached to.
				m_app.XMLSelectionChange -= new Word.ApplicationEvents4_XMLSelectionChangeEventHandler(WordApp_XMLSelectionChange);
				m_app.DocumentBeforeClose -= new Word.ApplicationEvents4_DocumentBeforeCloseEventHandler(WordApp_DocumentBeforeClose);
				Marshal.ReleaseComObject(this.m_app);
				Marshal.ReleaseComObject(this.m_doc);
				if(this.m_bec != null)
				{
					this.m_bec.Dispose();
					this.m_bec = null;
				}
				this.m_app = null;
				this.m_doc = null;
				GC.SuppressFinalize(this);
			}
		}
	}
}
