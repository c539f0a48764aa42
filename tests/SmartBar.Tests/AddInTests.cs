/*
 * Drives the add-in end to end through SmartBarWord: installing registers it, loading adds one
 * toolbar button, the button wraps the selection in a BarCode XML element, selecting an element
 * draws it and opens the Document Actions pane, and the shutdown calls reach the engine. Some
 * tests expect Marshal.ReleaseComObject to throw ArgumentException on the Word objects used here,
 * and they check that the rest of the behaviour still holds despite that error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Reflection;
using SmartBarEngine;
using Xunit;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

public unsafe class AddInTests
{
	[Fact]
	public void InstallRegistersTheAddIn()
	{
		Hashtable state = new Hashtable();
		new SmartBarAddIn.InstallSupport().Install(state);
		// Install reports through the state table, and only its COMRegistered entry is checked.
		Assert.Equal(1, state["COMRegistered"]);
	}

	[Fact]
	public void LoadingPutsTheButtonOnTheStandardToolbar()
	{
		SmartBarWord word = new SmartBarWord();
		Office.CommandBarControls controls = word.App.CommandBars["Standard"].Controls;
		Assert.Equal(1, controls.Count);
		Assert.Equal("Čárový kód", controls[1].Caption);
	}

	[Fact]
	public void TheButtonTurnsTheSelectedTextIntoASelectedBarcode()
	{
		SmartBarWord word = new SmartBarWord();
		Word.XMLNode nd = word.CreateBarcode("Kód: ABC-123 konec", 5, 13);

		Assert.Equal(BarCodeElement.C_SMARTBARNAMESPACE, nd.NamespaceURI);
		Assert.Equal("BarCode", nd.BaseName);
		Assert.Equal("ABC-123", SmartBarWord.Attr(nd, "value"));
		Assert.Equal(BarCodeElement.getDefaultCodeType(), SmartBarWord.Attr(nd, "codetype"));
		Assert.Equal("Kód: \u0001 konec", word.Doc.Content.Text);
		Assert.Equal("{6DF4AFB3-45A0-4542-A510-22D40B884EC8}", word.Doc.SmartDocument.SolutionID);
		Assert.True(nd.Range.Start <= word.App.Selection.Start && word.App.Selection.End <= nd.Range.End);
	}

	[Fact]
	public void TheButtonWithNothingSelectedMakesAnEmptyBarcode()
	{
		SmartBarWord word = new SmartBarWord();
		Word.XMLNode nd = word.CreateBarcode("abc", 3, 3);
		Assert.Equal("", SmartBarWord.Attr(nd, "value"));
		// With an empty selection at position 3, the element goes at the end of "abc" and its
		// value is empty.
		Assert.Equal("abc\u0001", word.Doc.Content.Text);
	}

	[Fact]
	public void EnteringABarcodeDrawsItAndShowsThePane()
	{
		SmartBarWord word = new SmartBarWord();
		word.Doc.Content.InsertAfter("Kód: ");
		word.Doc.SmartDocument.SolutionID = "{6DF4AFB3-45A0-4542-A510-22D40B884EC8}";
		object oMissing = Missing.Value;
		// image_valid='false' marks the element as not drawn; selecting it must draw it and set
		// the flag to true.
		word.Doc.Range(5, 5).InsertXML("<BarCode xmlns='" + BarCodeElement.C_SMARTBARNAMESPACE + "' value='XY' codetype='128' image_valid='false'/>", ref oMissing);
		Word.XMLNode nd = word.Doc.XMLNodes[1];

		// Selecting the node is what triggers the drawing, through the handler registered for the
		// solution ID set above.
		SmartBarWord.NoErrorShown(() => nd.Range.Select());

		Assert.Equal("XY", SmartBarWord.Decode(nd));
		Assert.Equal("true", SmartBarWord.Attr(nd, "image_valid"));
		Assert.Equal("true", SmartBarWord.Attr(nd, "show_text"));		// the data the element lacked is written to it
		Assert.Equal((int)Office.MsoTriState.msoTrue, word.App.ActiveWindow.View.ShowXMLMarkup);
		Assert.True(word.App.TaskPanes[Word.WdTaskPanes.wdTaskPaneDocumentActions].Visible);
		Assert.Equal("XY", word.PaneText(1));
	}

	[Fact]
	public void ADisposedDocumentHandlerDrawsNoBarcodeEntered()
	{
		Word.Application app = new Word.Application();
		DocumentHandler handler = new DocumentHandler();
		handler.SmartDocInitialize("Word.Application", app.ActiveDocument, "", "");
		// Dispose's Marshal.ReleaseComObject takes no stand-in object
		Assert.Throws<ArgumentException>(() => handler.Dispose());
		object oMissing = Missing.Value;
		app.ActiveDocument.Range(0, 0).InsertXML("<BarCode xmlns='" + BarCodeElement.C_SMARTBARNAMESPACE + "' value='XY' codetype='128' image_valid='false'/>", ref oMissing);
		Word.XMLNode nd = app.ActiveDocument.XMLNodes[1];

		// The disposed handler must ignore the selection, so image_valid stays false.
		SmartBarWord.NoErrorShown(() => nd.Range.Select());

		Assert.Equal("false", SmartBarWord.Attr(nd, "image_valid"));
	}

	[Fact]
	public void LeavingAChangedBarcodeDrawsItAgain()
	{
		SmartBarWord word = new SmartBarWord();
		Word.XMLNode nd = word.CreateBarcode("ABC-123 konec", 0, 7);
		// Control 4 takes a number written in the current UI culture; the 2 becomes the picture's
		// height in centimetres, checked below once the selection leaves the element.
		word.Pane.SetText(4, 2m.ToString(CultureInfo.CurrentUICulture));

		// letting the element go (Marshal.ReleaseComObject) fails on the stand-in's objects and shows its error
		SmartBarWord.ClosingMessageBoxes(() => word.Doc.Range(3, 3).Select());

		// The expected width is read from the picture itself, so only the height of 2.0 is really
		// tested.
		SmartBarWord.AssertSize(nd, word.App.PointsToCentimeters(nd.Range.InlineShapes[1].Width), 2.0);
	}

	[Fact]
	public void AnErrorIsShownAndWrittenToTheEventLog()
	{
		// Mono keeps its event log in the files of this folder
		Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
		try
		{
			// LogError must show one message box captioned with the exception's type name and log
			// the message under the source SmartBar.
			List<string> captions = SmartBarWord.ClosingMessageBoxes(() => EntryPoint.LogError(new ApplicationException("Chyba kódu")));

			Assert.Equal(new[] { "ApplicationException" }, captions);
			Assert.Contains(new EventLog("Application").Entries.Cast<EventLogEntry>(), e => e.Source == "SmartBar" && e.Message.StartsWith("Chyba kódu"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
		}
	}

	[Fact]
	public void ShuttingDownCleansUpAndDisconnects()
	{
		SmartBarWord word = new SmartBarWord();
		Assert.Equal(0, Module.OnBeginShutdown(word.AddIn, null));

		// Disconnect reaches SmartBarApp.Dispose, whose Marshal.ReleaseComObject takes no stand-in object
		Exception ex = Assert.Throws<TargetInvocationException>(() => Module.OnDisconnection(word.AddIn, 0, null));
		// The reflection call wraps the engine's exception, so the ArgumentException is the inner
		// one.
		Assert.IsType<ArgumentException>(ex.InnerException);
	}
}
