/*
 * Tests the Document Actions pane for a selected barcode, using control IDs: 1 the value, 2 the
 * code type list, 3 and 4 width and height, 5 redraw, 6 markup toggle, 8 show text and 9 help.
 * Each action must change the element's attributes or its picture.
 */
using System.Globalization;
using SmartBarEngine;
using Xunit;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

public class PaneTests
{
	static string Number(decimal m)
	{
		// Numbers are typed the way the current UI culture writes them, so 1.5 may appear as
		// "1,5".
		return m.ToString(CultureInfo.CurrentUICulture);
	}

	[Fact]
	public void AValueTypedIntoThePaneIsDrawn()
	{
		SmartBarWord word = new SmartBarWord();
		Word.XMLNode nd = word.CreateBarcode("ABC", 0, 3);
		word.Pane.SetText(1, "XYZ-9");

		Assert.Equal("XYZ-9", SmartBarWord.Attr(nd, "value"));
		Assert.Equal("XYZ-9", SmartBarWord.Decode(nd));
	}

	[Fact]
	public void ACodeTypePickedIsDrawnAndBecomesTheDefault()
	{
		string strDefault = BarCodeElement.getDefaultCodeType();
		try
		{
			SmartBarWord word = new SmartBarWord();
			Word.XMLNode nd = word.CreateBarcode("12345670 ", 0, 8);
			Office.DocumentActionsControl combo = word.Pane.Controls.Find(c => c.ID == 2);
			// SelectItem counts items from 1, hence IndexOf + 1.
			word.Pane.SelectItem(2, System.Array.IndexOf(combo.Items, "EAN-8") + 1);

			Assert.Equal("ean8", SmartBarWord.Attr(nd, "codetype"));
			Assert.Equal("12345670", SmartBarWord.Decode(nd));
			Word.XMLNode next = BarCodeElement.InsertNewBarCodeElement(word.Doc.Range(9, 9)).ContainingNode;
			Assert.Equal("ean8", SmartBarWord.Attr(next, "codetype"));
		}
		finally
		{
			// Picking a type also stores it as the user default under "Default Code Type", so the
			// earlier default is written back whatever the test's outcome.
			Microsoft.Win32.RegistryKey rk = System.Windows.Forms.Application.UserAppDataRegistry;
			rk.SetValue("Default Code Type", strDefault);
			rk.Close();
		}
	}

	[Fact]
	public void ShowTextOffDrawsNoText()
	{
		SmartBarWord word = new SmartBarWord();
		Word.XMLNode nd = word.CreateBarcode("ABC", 0, 3);
		word.Pane.SetCheck(8, false);

		Assert.Equal("false", SmartBarWord.Attr(nd, "show_text"));
		using (System.Drawing.Bitmap bmp = SmartBarWord.Picture(nd))
			Assert.True(SmartBarWord.BarsToTheBottom(bmp));
	}

	[Fact]
	public void AWidthAndHeightTypedAreDrawnByTheRedrawButton()
	{
		SmartBarWord word = new SmartBarWord();
		Word.XMLNode nd = word.CreateBarcode("ABC", 0, 3);
		word.Pane.SetText(3, Number(5m));
		word.Pane.SetText(4, Number(1.5m));
		// An empty width is not a number, so the 5 typed before stands.
		word.Pane.SetText(3, "");		// no number: the width stays
		word.Pane.Click(5);

		SmartBarWord.AssertSize(nd, 5.0, 1.5);
	}

	[Fact]
	public void APictureResizedInWordBecomesTheElementsSize()
	{
		SmartBarWord word = new SmartBarWord();
		Word.XMLNode nd = word.CreateBarcode("ABC", 0, 3);
		Word.InlineShape sh = nd.Range.InlineShapes[1];
		// 6 cm and 2 cm converted to points, e.g. 6 / 2.54 × 72 ≈ 170.1.
		sh.Width = 6f / 2.54f * 72f;
		sh.Height = 2f / 2.54f * 72f;
		// RefreshPane lets the pane read the picture's new size before the redraw keeps it.
		word.Pane.RefreshPane();
		word.Pane.Click(5);

		SmartBarWord.AssertSize(nd, 6.0, 2.0);
	}

	[Fact]
	public void TheMarkupButtonTogglesTheXmlMarkupAndTheHelpIsShown()
	{
		SmartBarWord word = new SmartBarWord();
		word.CreateBarcode("ABC", 0, 3);
		word.Pane.Click(6);

		Assert.Equal(0, word.App.ActiveWindow.View.ShowXMLMarkup);
		Assert.Contains("SmartBar", word.PaneText(9));
	}
}
