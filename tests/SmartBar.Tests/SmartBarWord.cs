using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Word with SmartBar loaded through the shim, as the program WordSession loads it, and what the user does in it
unsafe class SmartBarWord
{
	/// <summary>
	/// Each instance runs its own Word.
	/// </summary>
	public readonly Word.Application App = new Word.Application();
	public readonly CConnect* AddIn;

	public SmartBarWord()
	{
		CConnect* addin = null;
		// A readonly field cannot be set inside a lambda, hence the local.
		NoErrorShown(() => addin = Program.Load(App));
		AddIn = addin;
	}

	public Word.Document Doc { get { return App.ActiveDocument; } }
	public Office.SmartDocument Pane { get { return Doc.SmartDocument; } }

	// types the text, selects [start, end) and clicks the SmartBar button
	public Word.XMLNode CreateBarcode(string text, int start, int end)
	{
		Doc.Content.InsertAfter(text);
		Doc.Range(start, end).Select();
		NoErrorShown(() => App.CommandBars["Standard"].Controls[1].Execute());
		// The newest node is taken to be the last, which holds while each test's new element
		// follows the others.
		return Doc.XMLNodes[Doc.XMLNodes.Count];
	}

	public string PaneText(int id)
	{
		return Pane.Controls.Find(c => c.ID == id).Text;
	}

	public static string Attr(Word.XMLNode nd, string name)
	{
		// XPath "@name" selects the attribute; the collection counts from 1.
		return nd.SelectNodes("@" + name, "", true)[1].NodeValue;
	}

	public static Bitmap Picture(Word.XMLNode nd)
	{
		return new Bitmap(new MemoryStream(nd.Range.InlineShapes[1].PictureData));
	}

	// the size of the barcode's picture in Word, from its pixels and its resolution
	public static void AssertSize(Word.XMLNode nd, double widthCm, double heightCm)
	{
		using (Bitmap bmp = Picture(nd))
		{
			// Pixels over dpi in inches, times 2.54. For example, 300 px at 150 dpi is 5.08 cm.
			// Compared to 3 decimals.
			Xunit.Assert.Equal(widthCm, bmp.Width / bmp.HorizontalResolution * 2.54, 3);
			Xunit.Assert.Equal(heightCm, bmp.Height / bmp.VerticalResolution * 2.54, 3);
		}
	}

	public static string Decode(Word.XMLNode nd)
	{
		return Decode(nd.Range.InlineShapes[1]);
	}

	// what zbarimg reads in the picture
	public static string Decode(Word.InlineShape sh)
	{
		string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
		File.WriteAllBytes(file, sh.PictureData);
		// -q suppresses status lines and --raw prints only the data, without the symbology name.
		ProcessStartInfo psi = new ProcessStartInfo("zbarimg", "-q --raw " + file) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process p = Process.Start(psi))
		{
			// Output is read before WaitForExit so a full pipe cannot stall the process.
			string text = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			File.Delete(file);
			// zbarimg ends the data with a newline.
			return text.TrimEnd('\n');
		}
	}

	// whether the bars run to the bottom row, where the text would be
	public static bool BarsToTheBottom(Bitmap bmp)
	{
		for (int x = 0; x < bmp.Width; x++)
			if (bmp.GetPixel(x, 0).R != bmp.GetPixel(x, bmp.Height - 1).R)
				return false;
		return true;
	}

	// runs the action and fails where it shows an error
	public static void NoErrorShown(Action action)
	{
		Xunit.Assert.Empty(ClosingMessageBoxes(action));
	}

	// runs the action as a user who closes each message box it shows; the boxes' captions
	public static List<string> ClosingMessageBoxes(Action action)
	{
		List<string> captions = new List<string>();
		// A Windows Forms timer ticks through the message loop that a modal box runs, so it fires
		// while the box is open.
		using (Timer timer = new Timer())
		{
			timer.Interval = 100;
			timer.Tick += (s, e) =>
			{
				// Copied first, since closing a form changes OpenForms.
				foreach (Form f in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
				{
					captions.Add(f.Text);
					f.Close();
				}
			};
			timer.Start();
			action();
		}
		return captions;
	}
}
