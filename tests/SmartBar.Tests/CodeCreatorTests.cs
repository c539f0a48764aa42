/*
 * Checks the barcode creators module by module. Modules expands a result's glyph indices into a
 * string of 1 for black and 0 for white, and each test compares that string with the expected
 * pattern for a known value in EAN-13, EAN-8, Code 128 or Code 39. The theory checks that values a
 * code type cannot take come back with bCodeValid false and an error text containing the reason.
 */
using System.Globalization;
using System.Text;
using System.Threading;
using SmartBarEngine.CodeCreators;
using SmartBarEngine.GraphicsElement;
using Xunit;

public class CodeCreatorTests
{
	// the modules of the code, 1 for black
	static string Modules(BarCodeGraphicsData data)
	{
		Assert.True(data.bCodeValid, data.strErrDescription);
		StringBuilder sb = new StringBuilder();
		foreach (short g in data.rgBarCodeWord)
			sb.Append(data.rgAlphabet[g].bBlack ? '1' : '0', data.rgAlphabet[g].nRelWidth);
		return sb.ToString();
	}

	/// <summary>
	/// Seven white modules flank the EAN patterns; the Code 128 and Code 39 patterns are expected
	/// without them.
	/// </summary>
	const string C_QUIET = "0000000";

	[Fact]
	public void Ean13AddsOrChecksItsCheckDigit()
	{
		// 4006381333931: parity of 4 is OEOOEE
		string bars = C_QUIET + "101" + "0001101" + "0100111" + "0101111" + "0111101" + "0001001" + "0110011" + "01010"
			+ "1000010" + "1000010" + "1000010" + "1110100" + "1000010" + "1100110" + "101" + C_QUIET;
		Assert.Equal(bars, Modules(new CreatorEAN13("ean13").TranslateCodeIntoGraphics("4006381333931")));
		// The twelve-digit value gives the same bars, so the creator must append the computed
		// check digit 1.
		Assert.Equal(bars, Modules(new CreatorEAN13("ean13").TranslateCodeIntoGraphics("400638133393")));
	}

	[Fact]
	public void Ean8AddsItsCheckDigit()
	{
		// 9638507 + 4
		string bars = C_QUIET + "101" + "0001011" + "0101111" + "0111101" + "0110111" + "01010"
			+ "1001110" + "1110010" + "1000100" + "1011100" + "101" + C_QUIET;
		Assert.Equal(bars, Modules(new CreatorEAN8("ean8").TranslateCodeIntoGraphics("9638507")));
	}

	[Fact]
	public void Code128SwitchesToTableCForDigits()
	{
		// Start A, A, B, Code C, 12, 34, check (103 + 33 + 2*34 + 3*99 + 4*12 + 5*34) % 103 = 101, Stop
		string bars = "11010000100" + "10100011000" + "10001011000" + "10111011110" + "10110011100" + "10001011000"
			+ "11101011110" + "1100011101011";
		Assert.Equal(bars, Modules(new Creator128("128").TranslateCodeIntoGraphics("AB1234")));
	}

	[Fact]
	public void Code39WithCheckCharacter()
	{
		// *ABCX*: (10 + 11 + 12) % 43 = 33 is X; a narrow gap between the characters
		string bars = "100101101101" + "0" + "110101001011" + "0" + "101101001011" + "0" + "110110100101" + "0"
			+ "100101101011" + "0" + "100101101101";
		Assert.Equal(bars, Modules(new Creator39("39c").TranslateCodeIntoGraphics("ABC")));
	}

	[Fact]
	public void Code39FullAsciiEscapesLowerCase()
	{
		// *+A+B*
		string bars = "100101101101" + "0" + "100101001001" + "0" + "110101001011" + "0" + "100101001001" + "0"
			+ "101101001011" + "0" + "100101101101";
		Assert.Equal(bars, Modules(new Creator39("39e").TranslateCodeIntoGraphics("ab")));
	}

	[Fact]
	public void Code39UpperCasesLowerCaseLettersInAnyCulture()
	{
		// Turkish upper-cases 'i' to a dotted capital I, which Code 39 has not
		CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
		Thread.CurrentThread.CurrentUICulture = new CultureInfo("tr-TR");
		try
		{
			Assert.Equal(Modules(new Creator39("39").TranslateCodeIntoGraphics("BIT")), Modules(new Creator39("39").TranslateCodeIntoGraphics("bit")));
		}
		finally
		{
			Thread.CurrentThread.CurrentUICulture = ui;
		}
	}

	/// <summary>
	/// Each row gives a creator, a value it cannot take and a text the error must contain: a wrong
	/// EAN-13 check digit, an EAN-8 value of six digits, a character outside Code 39's set, a star
	/// inside the value or around it, and a letter Code 128 cannot encode.
	/// </summary>
	public static TheoryData<IBarCodeGraphicCreator, string, string> InvalidValues = new TheoryData<IBarCodeGraphicCreator, string, string>
	{
		{ new CreatorEAN13("ean13"), "4006381333932", "Neplatná kontrolní číslice, neplatný EAN/UPC kód" },
		{ new CreatorEAN8("ean8"), "963850", "Tato hodnota není pro zvolený typ čárového kódu platná." },
		{ new Creator39("39"), "A#B", "Znak '#' není obsažen v mapě tohoto systému kódu." },
		{ new Creator39("39c"), "A*B", "Znak '*' není v tomto kódovém systému povolen." },
		{ new Creator39("39"), "*ABC*", "Znak '*' není v tomto kódovém systému povolen." },
		{ new Creator128("128"), "Kč", "Nepovedlo se najít ekvivalent pro znak 'č'" },
	};

	[Theory]
	[MemberData(nameof(InvalidValues))]
	public void AValueTheCodeCannotTakeIsInvalid(IBarCodeGraphicCreator creator, string value, string reason)
	{
		BarCodeGraphicsData data = creator.TranslateCodeIntoGraphics(value);
		Assert.False(data.bCodeValid);
		Assert.Contains(reason, data.strErrDescription);
	}
}
