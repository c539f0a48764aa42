/*
 * Keeps a barcode's settings (value, code type, unit width and count, height, text flag, image
 * validity) in sync with the attributes of a BarCode XML element in a Word document, and redraws
 * the barcode picture inside that element. Instances come from an existing node or from
 * InsertNewBarCodeElement, which turns the selected text into a new element. Property setters only
 * mark the image invalid. RegenDocumentImage then clears the element's range, draws a PNG through
 * the code type's creator, inserts it as an inline picture, and writes every setting back onto the
 * node. The width is stored as unit width times unit count, and drawing resets the count.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Word = Microsoft.Office.Interop.Word;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using SmartBarEngine.CodeCreators;
using SmartBarEngine.GraphicsElement;

namespace SmartBarEngine
{
	public partial class BarCodeElement : IDisposable
	{
		/// <summary>
		/// Namespace of the BarCode element; DocumentHandler also uses it to recognise barcode
		/// nodes.
		/// </summary>
		public const string C_SMARTBARNAMESPACE = "urn:peltefen.cz:schemas:solutions:SmartBar:BarCodeData";	
	
		string m_strCodeType;
		string m_strValue;
		/// <summary>
		/// The string actually drawn; every path that sets Value resets it to the same text, and
		/// only SetRenderValue makes it differ.
		/// </summary>
		string m_strRenderValue;
		decimal m_mWidthUnit;
		/// <summary>
		/// Number of narrow units across the whole code; it is zero until a width is set or the
		/// code is first drawn.
		/// </summary>
		decimal m_mUnitCount;
		decimal m_mHeight;
		bool m_bShowText;
		/// <summary>
		/// True while the inserted picture no longer matches the settings; stored inverted as the
		/// image_valid attribute.
		/// </summary>
		bool m_bNeedsRedraw;

		Word.XMLNode m_containingNode;

		public BarCodeElement(Word.XMLNode nd) : this()
		{
			m_containingNode = nd;
			// Reads the node's XML with its markup, so the setter below can find the BarCode
			// element and its attributes.
			this.XmlData = nd.get_XML(true);
		}

		private BarCodeElement()
		{
			this.m_bNeedsRedraw = true;
			// These defaults hold only for new elements; the XmlData setter uses its own fallbacks
			// (0.05 cm unit width) for missing attributes.
			this.m_mWidthUnit = 0.03m;
			this.m_mHeight = 1m;
			this.m_mUnitCount = 0m;
			this.m_bShowText = true;
		}

		string XmlData
		{
			// Builds a standalone BarCode element with the same attribute set that
			// UpdateDocumentData writes onto the live node; InsertXML uses it for new elements.
			get
			{
				XmlDocument doc = new XmlDocument() ;
				XmlElement el = doc.CreateElement("BarCode", C_SMARTBARNAMESPACE);
				doc.AppendChild(el);

				el.SetAttribute("value", this.m_strValue);
				el.SetAttribute("codetype", this.m_strCodeType);
				el.SetAttribute("unit_width", XmlConvert.ToString(m_mWidthUnit));
				el.SetAttribute("unit_count", XmlConvert.ToString(m_mUnitCount));
				el.SetAttribute("height", XmlConvert.ToString(m_mHeight));
				el.SetAttribute("show_text", XmlConvert.ToString(m_bShowText));
				el.SetAttribute("image_valid", XmlConvert.ToString(!m_bNeedsRedraw ));
		
				return doc.OuterXml;
			}

			set
			{
				// A missing attribute falls back to a default. Any parse failure, or XML with no
				// BarCode root in the namespace, comes out as one ApplicationException that wraps
				// the cause.
				try
				{
					XmlDocument doc = new XmlDocument() ;
					doc.LoadXml(value);

					XmlNamespaceManager xmlnsmgr = new XmlNamespaceManager(doc.NameTable);
					xmlnsmgr.AddNamespace("sb", BarCodeElement.C_SMARTBARNAMESPACE);
					XmlElement el = doc.SelectSingleNode("sb:BarCode", xmlnsmgr) as XmlElement;
					if(el == null)
					{
						throw new ApplicationException("No SmartBar data in XML");
					}

					string sVal;
					sVal = el.GetAttribute("value");
					this.m_strValue = sVal;
					this.m_strRenderValue = sVal;

					sVal = el.GetAttribute("codetype");
					this.m_strCodeType = sVal;

					sVal = el.GetAttribute("unit_width");
					this.m_mWidthUnit = (sVal.Length > 0) ? XmlConvert.ToDecimal(sVal) : 0.05m;

					sVal = el.GetAttribute("unit_count");
					// The unit count is parsed as an integer, so a fractional unit_count attribute
					// fails the whole read.
					this.m_mUnitCount = (sVal.Length > 0) ? XmlConvert.ToInt32(sVal) : 0m;

					sVal = el.GetAttribute("height");
					this.m_mHeight = (sVal.Length > 0) ? XmlConvert.ToDecimal(sVal) : 1.0m;

					sVal = el.GetAttribute("image_valid");
					this.m_bNeedsRedraw = (sVal.Length > 0) ? !XmlConvert.ToBoolean(sVal) : true;

					sVal = el.GetAttribute("show_text");
					this.m_bShowText = (sVal.Length > 0) ? XmlConvert.ToBoolean(sVal) : true;
				}
				catch(Exception e)
				{
					throw new ApplicationException("Reading SmartBar data failed", e);
				}
			}
		}

		public string Value 
		{ 
			get {return this.m_strValue;}
			set 
			{
				this.m_strValue = value;
				this.m_strRenderValue = value;
				this.m_bNeedsRedraw = true;
			}
		}

		public string RenderValue { get {return this.m_strRenderValue;} }
		internal void SetRenderValue(string strValue)
		{
			this.m_strRenderValue = strValue;
		}

		public string CodeType 
		{ 
			get {return this.m_strCodeType;}
			set 
			{
				this.m_strCodeType = value;
				this.m_bNeedsRedraw = true;
			}
		}

		public decimal Width 
		{ 
			// Example: unit width 0.03 cm times 100 units gives 3 cm.
			get {return this.m_mWidthUnit * this.m_mUnitCount;}
			set 
			{
				// With a known unit count the bars get wider or narrower: 3 cm over 100 units
				// gives 0.03 cm each. With no count yet, the unit width stays and the count is
				// derived: 3 cm / 0.03 cm rounds to 100 units.
				decimal mWidth = value;
				if(this.m_mUnitCount > 0)
				{
					this.m_mWidthUnit = mWidth / this.m_mUnitCount;
				}
				else
				{
					this.m_mUnitCount = Convert.ToInt32(Math.Round(mWidth / this.m_mWidthUnit ));
				}
				this.m_bNeedsRedraw = true;
			}
		}

		public decimal Height 
		{ 
			get {return this.m_mHeight;}
			set 
			{
				this.m_mHeight = value;
				this.m_bNeedsRedraw = true;
			}
		}
		
		public bool IsImageInvalid { get {return this.m_bNeedsRedraw;} }

		public bool ShowText
		{
			get {return this.m_bShowText;}
			set 
			{
				this.m_bShowText = value;
				this.m_bNeedsRedraw = true;
			}
		}

		public Word.XMLNode ContainingNode { get { return this.m_containingNode;} }

		public void InvalidateImage()
		{
			this.m_bNeedsRedraw = true;
		}

		public static BarCodeElement InsertNewBarCodeElement(Word.Range rg)
		{
			object oMissing = System.Reflection.Missing.Value;
			BarCodeElement bec = new BarCodeElement();

			// Works on a copy, so shrinking the range leaves the caller's range unchanged.
			Word.Range rgWork = rg.Duplicate;
			// Strips trailing control and white-space characters, such as a paragraph mark, from
			// the selection one at a time, so they are neither encoded nor deleted.
			for(;;)
			{
				if(rgWork.Start == rgWork.End)
					break;
				string text = rgWork.Text;
				if(text == null || text.Length == 0)
					break;
				char c = text[text.Length - 1];
				if(!char.IsControl(c) && !char.IsWhiteSpace(c))
					break;
				rgWork.SetRange(rgWork.Start, rgWork.End - 1);
			}

			string strText = rgWork.Text;
			bec.Value = (strText != null && strText.Length > 0) ? strText : "";
			bec.CodeType = getDefaultCodeType();
			// An empty range has nothing to delete, and the element is inserted at that point.
			if(rgWork.Start < rgWork.End)
				rgWork.Delete(ref oMissing, ref oMissing);

			rgWork.InsertXML(bec.XmlData, ref oMissing);
			
			// Word collections are 1-based; this takes the first XML node in the range after the
			// insertion.
			bec.m_containingNode = rgWork.XMLNodes[1];
			return bec;
		}

		public static string getDefaultCodeType()
		{
			// Reads the code type last chosen in the task pane, which OnListOrComboSelectChange
			// stores under the same value name.
			RegistryKey rk = Application.UserAppDataRegistry;
			string strDefCode = rk.GetValue(SmartBarApp.C_REGNAME_DEFAULTCODETYPE) as string;
			if(strDefCode == null || strDefCode.Length == 0)
				strDefCode = "39";			// default Code 3 of 9
			rk.Close();
			
			return strDefCode;
		}

		public void SelectRange()
		{
			this.m_containingNode.Range.Select();
		}

		public void UpdateDocumentData()
		{
			if(this.m_containingNode != null)
			{
				setAttribute(this.m_containingNode, "value", this.m_strValue);
				setAttribute(this.m_containingNode, "codetype", this.m_strCodeType);
				setAttribute(this.m_containingNode, "unit_width", XmlConvert.ToString(m_mWidthUnit));
				setAttribute(this.m_containingNode, "unit_count", XmlConvert.ToString(m_mUnitCount));
				setAttribute(this.m_containingNode, "height", XmlConvert.ToString(m_mHeight));
				setAttribute(this.m_containingNode, "image_valid", XmlConvert.ToString(!m_bNeedsRedraw ));
				setAttribute(this.m_containingNode, "show_text", XmlConvert.ToString(m_bShowText));
			}
		}

		private void setAttribute(Word.XMLNode nd, string strAttribName, string strValue)
		{
			// Looks the attribute up by XPath on the live node; if it is found exactly once its
			// value is replaced, otherwise a new attribute with no namespace is added.
			Word.XMLNodes nds = nd.SelectNodes("@" + strAttribName, "", true);
			if(nds.Count == 1)
			{
				nds[1].NodeValue = strValue;
			}
			else
			{
				object objmissing = null;
				nd.Attributes.Add(strAttribName, "", ref objmissing).NodeValue = strValue;
			}
		}

		/// <summary>
		/// Rebuilds the element's content from scratch: its comments, its pictures and its text are
		/// deleted before the new picture goes in.
		/// </summary>
		public void RegenDocumentImage()
		{	
			object oMissing = System.Reflection.Missing.Value;

			Word.Range rgBar = this.m_containingNode.Range;

			// remove old annotation and comments
			foreach(Word.Comment cm in this.m_containingNode.Range.Document.Comments)
			{
				if(cm.Range.InRange(rgBar))
					cm.Delete();
			}

			// remove old images
			foreach(Word.InlineShape sh in rgBar.InlineShapes)
				sh.Delete();

			// delete old text
			if(rgBar.End - rgBar.Start > 0)
				rgBar.Delete(ref oMissing, ref oMissing);

			string strClipInfo;
			// Drawing also recalculates m_mUnitCount, which UpdateDocumentData below writes back.
			string strFile = this.CreateBarcodeImage(out strClipInfo);

			rgBar.InlineShapes.AddPicture(strFile, ref oMissing, ref oMissing, ref oMissing);
			// The picture is embedded in the document, so the temporary PNG can be deleted right
			// away.
			File.Delete(strFile);

			// A value the code type could not encode is drawn as the creator's default value, and
			// the reason is attached as a Word comment on the element.
			if(strClipInfo != null && strClipInfo.Length > 0) 
			{
				object oclip = strClipInfo;
				this.m_containingNode.Range.Document.Comments.Add(this.m_containingNode.Range, ref oclip);
			}

			// Cleared before UpdateDocumentData so that image_valid is stored as true.
			this.m_bNeedsRedraw = false;
			this.UpdateDocumentData();
		}

		/// <summary>
		/// Each narrow unit is 3 pixels wide, so the pixel size, and with it the resolution,
		/// follows from the unit width.
		/// </summary>
		const int C_PIXELS_PER_UNIT = 3;
		const int C_TEXT_UNITS = 10;		// height of the text under the bars

		static IBarCodeGraphicCreator GetCodeCreator(string strCodeType)
		{
			// The four "39" variants share one creator, which is given the exact type string; any
			// unknown type throws.
			switch(strCodeType)
			{
				case "39":
				case "39c":
				case "39e":
				case "39ec":
					return new Creator39(strCodeType);
				case "128":
					return new Creator128(strCodeType);
				case "ean13":
					return new CreatorEAN13(strCodeType);
				case "ean8":
					return new CreatorEAN8(strCodeType);
			}
			throw new ApplicationException(string.Format("Invalid code type '{0}'", strCodeType));
		}

		/// <summary>
		/// Draws the code of RenderValue into a new PNG file, unit_width x unit_count cm wide and height cm high;
		/// returns its path. A value that the code type cannot encode draws the creator's default value,
		/// and strClipInfo tells why.
		/// </summary>
		public string CreateBarcodeImage(out string strClipInfo)
		{
			IBarCodeGraphicCreator creator = GetCodeCreator(this.m_strCodeType);
			BarCodeGraphicsData data = creator.TranslateCodeIntoGraphics(this.m_strRenderValue);
			strClipInfo = "";
			if(!data.bCodeValid)
			{
				strClipInfo = data.strErrDescription;
				data = creator.TranslateCodeIntoGraphics(creator.DefaultValue);
			}

			// x of each glyph's left edge, in units; the last one is the code's width
			int[] rgX = new int[data.rgBarCodeWord.Length + 1];
			for(int i = 0; i < data.rgBarCodeWord.Length; i++)
				rgX[i + 1] = rgX[i] + data.rgAlphabet[data.rgBarCodeWord[i]].nRelWidth;
			this.m_mUnitCount = rgX[data.rgBarCodeWord.Length];

			int nWidth = rgX[data.rgBarCodeWord.Length] * C_PIXELS_PER_UNIT;
			// The height is measured in unit widths. Example: 1 cm / 0.03 cm × 3 gives 100 pixels.
			int nHeight = Math.Max(1, (int)Math.Round(this.m_mHeight / this.m_mWidthUnit * C_PIXELS_PER_UNIT));
			bool bText = this.m_bShowText && data.rgTextBlocks != null;
			// The text band is 10 units (30 px) but never more than a third of the height: for 100
			// px it is 30, leaving 70 px of bars.
			int nBarsHeight = bText ? nHeight - Math.Min(C_TEXT_UNITS * C_PIXELS_PER_UNIT, nHeight / 3) : nHeight;

			using(Bitmap bmp = new Bitmap(nWidth, nHeight))
			using(Graphics g = Graphics.FromImage(bmp))
			{
				// Dots per inch come from pixels over centimetres: 300 px across a 3 cm code gives
				// 254 dpi. This makes Word insert the picture at the set size in cm.
				bmp.SetResolution((float)(nWidth * 2.54m / this.Width), (float)(nHeight * 2.54m / this.m_mHeight));
				g.Clear(Color.White);

				// the bars give way to the text: all of them, or those of the masked areas where the code has them
				bool[] rgMasked = new bool[data.rgBarCodeWord.Length];
				for(int i = 0; i < rgMasked.Length; i++)
					rgMasked[i] = bText && data.rgMaskedArea == null;
				if(bText && data.rgMaskedArea != null)
				{
					foreach(BarCodeMaskedArea area in data.rgMaskedArea)
						for(int i = area.startBar; i < area.startBar + area.barCount; i++)
							rgMasked[i] = true;
				}
				for(int i = 0; i < data.rgBarCodeWord.Length; i++)
				{
					BarCodeGraphicsGlyph glyph = data.rgAlphabet[data.rgBarCodeWord[i]];
					if(glyph.bBlack)
						g.FillRectangle(Brushes.Black, rgX[i] * C_PIXELS_PER_UNIT, 0, glyph.nRelWidth * C_PIXELS_PER_UNIT, rgMasked[i] ? nBarsHeight : nHeight);
				}

				if(bText)
				{
					g.TextRenderingHint = TextRenderingHint.AntiAlias;
					for(int i = 0; i < data.rgTextBlocks.Length; i++)
					{
						int nLeft = 0, nRight = nWidth;
						if(data.rgTextBlocks[i].Pos == BarCodeTextElementPosition.PosInMaskedArea)
						{
							// A text block placed in a masked area uses the masked area with the
							// same index, and is centred between that area's first and last bar.
							BarCodeMaskedArea area = data.rgMaskedArea[i];
							nLeft = rgX[area.startBar] * C_PIXELS_PER_UNIT;
							nRight = rgX[area.startBar + area.barCount] * C_PIXELS_PER_UNIT;
						}
						drawText(g, data.rgTextBlocks[i].strText, new RectangleF(nLeft, nBarsHeight, nRight - nLeft, nHeight - nBarsHeight));
					}
				}

				string strFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
				savePng(bmp, strFile);
				return strFile;
			}
		}

		// PNG keeps the resolution in its pHYs chunk, which libgdiplus (Mono) does not write: it is written here
		static void savePng(Bitmap bmp, string strFile)
		{
			// The PNG is encoded in memory first, so its chunks can be copied one by one into the
			// file.
			MemoryStream ms = new MemoryStream();
			bmp.Save(ms, ImageFormat.Png);
			byte[] png = ms.ToArray();

			// The pHYs chunk is 21 bytes: length 9, type, x and y pixels per metre, a unit byte,
			// and a CRC over type and data (13 bytes).
			byte[] phys = new byte[21];
			phys[3] = 9;
			System.Text.Encoding.ASCII.GetBytes("pHYs", 0, 4, phys, 4);
			// Dots per inch divided by 0.0254 m gives pixels per metre: 254 dpi becomes 10000.
			putUInt32(phys, 8, (uint)Math.Round(bmp.HorizontalResolution / 0.0254));
			putUInt32(phys, 12, (uint)Math.Round(bmp.VerticalResolution / 0.0254));
			phys[16] = 1;		// per metre
			putUInt32(phys, 17, crc32(phys, 4, 13));

			using(FileStream fs = File.Create(strFile))
			{
				// The first 33 bytes are the 8-byte signature and the 25-byte IHDR chunk; PNG
				// requires pHYs to come after IHDR and before the image data.
				fs.Write(png, 0, 33);		// signature and IHDR
				fs.Write(phys, 0, phys.Length);
				// Each chunk's total size is its big-endian data length plus 12 (length, type,
				// CRC). Any pHYs the encoder wrote is skipped, so only the one above remains.
				for(int i = 33; i < png.Length; )
				{
					int nChunk = (int)(((uint)png[i] << 24) | ((uint)png[i + 1] << 16) | ((uint)png[i + 2] << 8) | png[i + 3]) + 12;
					if(System.Text.Encoding.ASCII.GetString(png, i + 4, 4) != "pHYs")
						fs.Write(png, i, nChunk);
					i += nChunk;
				}
			}
		}

		/// <summary>
		/// Writes n big-endian, most significant byte first, as PNG requires.
		/// </summary>
		static void putUInt32(byte[] rg, int offset, uint n)
		{
			for(int i = 0; i < 4; i++)
				rg[offset + i] = (byte)(n >> (24 - 8 * i));
		}

		/// <summary>
		/// Bitwise CRC-32 with the reflected polynomial 0xEDB88320, the checksum that PNG chunks
		/// use.
		/// </summary>
		static uint crc32(byte[] rg, int offset, int count)
		{
			uint c = 0xFFFFFFFF;
			for(int i = offset; i < offset + count; i++)
			{
				c ^= rg[i];
				for(int k = 0; k < 8; k++)
					c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
			}
			return ~c;
		}

		// the text centred in the box, made smaller where it would not fit
		static void drawText(Graphics g, string strText, RectangleF rc)
		{
			// Starts at 90% of the box height. If the measured text is wider than the box, the
			// size is scaled by their ratio, and it is never below 1 px.
			float fSize = rc.Height * 0.9f;
			using(Font fnt = new Font(FontFamily.GenericSansSerif, fSize, GraphicsUnit.Pixel))
			{
				SizeF sz = g.MeasureString(strText, fnt);
				if(sz.Width > rc.Width)
					fSize = fSize * rc.Width / sz.Width;
			}
			using(Font fnt = new Font(FontFamily.GenericSansSerif, Math.Max(fSize, 1f), GraphicsUnit.Pixel))
			using(StringFormat sf = new StringFormat())
			{
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(strText, fnt, Brushes.Black, rc, sf);
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only releases the COM reference to the node; the element must not be used after that.
		/// </summary>
		protected void Dispose(bool bDisposing)
		{
			if(bDisposing)
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_containingNode);
				this.m_containingNode = null;
				GC.SuppressFinalize(this);
			}
		}
	};
}
