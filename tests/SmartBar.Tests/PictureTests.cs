/*
 * Tests drawing one element directly through BarCodeElement. Draw inserts a new element into a
 * fresh document, sets its value, code type and show-text flag, then redraws it. The picture must
 * read back as the value at the element's width and a height of 1.0, with the bars shortened for
 * text only when text is shown. An invalid value instead draws the type's default value and adds a
 * comment giving the reason.
 */
using SmartBarEngine;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

public class PictureTests
{
	static BarCodeElement Draw(string value, string codeType, bool showText)
	{
		Word.Document doc = new Word.Application().ActiveDocument;
		BarCodeElement bec = BarCodeElement.InsertNewBarCodeElement(doc.Content);
		bec.Value = value;
		bec.CodeType = codeType;
		bec.ShowText = showText;
		bec.RegenDocumentImage();
		return bec;
	}

	[Theory]
	[InlineData("Code 128", "128")]		// the text centred under the code
	[InlineData("4006381333931", "ean13")]	// the text in the masked areas
	public void ThePictureReadsAsTheValueAtTheElementsSize(string value, string codeType)
	{
		BarCodeElement bec = Draw(value, codeType, true);

		Assert.Equal(value, SmartBarWord.Decode(bec.ContainingNode));
		Assert.Equal(0, bec.ContainingNode.Range.Document.Comments.Count);
		SmartBarWord.AssertSize(bec.ContainingNode, (double)bec.Width, 1.0);
		using (System.Drawing.Bitmap bmp = SmartBarWord.Picture(bec.ContainingNode))
			Assert.False(SmartBarWord.BarsToTheBottom(bmp));
	}

	[Fact]
	public void AnInvalidValueDrawsTheDefaultValueAndCommentsWhy()
	{
		BarCodeElement bec = Draw("12AB", "ean8", true);
		bec.RegenDocumentImage();		// the old comment goes with the old picture

		// The EAN-8 default value, all zeros, is drawn in place of "12AB".
		Assert.Equal("00000000", SmartBarWord.Decode(bec.ContainingNode));
		Word.Comments comments = bec.ContainingNode.Range.Document.Comments;
		// After the second redraw there is still exactly one comment, lying inside the element's
		// range.
		Assert.Equal(1, comments.Count);
		foreach (Word.Comment cm in comments)
		{
			Assert.Contains("Tato hodnota není pro zvolený typ čárového kódu platná.", cm.Text);
			Assert.True(cm.Range.InRange(bec.ContainingNode.Range));
		}
	}

	[Fact]
	public void WithoutTextTheBarsTakeTheWholeHeight()
	{
		BarCodeElement bec = Draw("ABC", "39", false);

		Assert.Equal("ABC", SmartBarWord.Decode(bec.ContainingNode));
		using (System.Drawing.Bitmap bmp = SmartBarWord.Picture(bec.ContainingNode))
			Assert.True(SmartBarWord.BarsToTheBottom(bmp));
	}
}
