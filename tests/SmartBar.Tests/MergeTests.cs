/*
 * Tests drawing across a whole document: the pane's control 7 draws every BarCode element, and a
 * mail merge draws each record's value into the merged document while the template's element keeps
 * its field placeholder.
 */
using System.Collections.Generic;
using SmartBarEngine;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

public class MergeTests
{
	[Fact]
	public void RedrawAllDrawsEveryBarcode()
	{
		SmartBarWord word = new SmartBarWord();
		word.CreateBarcode("ABC DEF", 0, 3);
		Word.XMLNode second = BarCodeElement.InsertNewBarCodeElement(word.Doc.Range(2, 5)).ContainingNode;
		// The second element has no picture yet, so the picture it has after the click must come
		// from the redraw.
		Assert.Equal(0, second.Range.InlineShapes.Count);

		word.Pane.Click(7);

		Assert.Equal("DEF", SmartBarWord.Decode(second));
		Assert.Equal(2, word.Doc.InlineShapes.Count);
	}

	[Fact]
	public void AMergeDrawsEachRecordsValue()
	{
		SmartBarWord word = new SmartBarWord();
		word.Doc.SmartDocument.SolutionID = "{6DF4AFB3-45A0-4542-A510-22D40B884EC8}";
		BarCodeElement bec = BarCodeElement.InsertNewBarCodeElement(word.Doc.Content);
		bec.Value = "{Jmeno}";
		bec.CodeType = "128";
		bec.RegenDocumentImage();
		foreach (string name in new[] { "Alice", "Bob" })
			word.Doc.MailMerge.DataSource.Records.Add(new Dictionary<string, string> { { "Jmeno", name } });

		Word.Document result = word.Doc.MailMerge.Execute();

		Assert.Equal(2, result.InlineShapes.Count);
		Assert.Equal("Alice", SmartBarWord.Decode(result.InlineShapes[1]));
		Assert.Equal("Bob", SmartBarWord.Decode(result.InlineShapes[2]));
		// The template keeps "{Jmeno}" both as its value and in its picture; only the merged
		// copies carry the record values.
		Assert.Equal("{Jmeno}", SmartBarWord.Attr(bec.ContainingNode, "value"));
		Assert.Equal("{Jmeno}", SmartBarWord.Decode(bec.ContainingNode));
	}
}
