/*
 * Runs the MultiResX sample program through the shared RunMain helper and checks that it prints
 * each message first in neutral form and then in German.
 */
using System.Globalization;
using System.Reflection;
using Xunit;

namespace Tests
{
	public class SampleMultiResXTests
	{
		[Fact]
		public void PrintsNeutralThenGermanStrings()
		{
			// The invariant UI culture makes the first block come from the neutral resources on
			// any machine.
			CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;

			var (_, output, _) = BatchSRGeneratorTests.RunMain(Assembly.Load("SRGenerator.Sample.MultiResX"));

			Assert.Equal(new[]
			{
				"This is a simple string.",
				"Unnamed arguments: one and two.",
				"Named arguments: first 1, second 2.",
				"First line: a", "Second line: b", "Third line: c",
				"Dies ist eine einfache Zeichenkette.",
				"Unbenannte Argumente: one und two.",
				"Benannte Argumente: erstens 1, zweitens 2.",
				"Erste Zeile: a", "Zweite Zeile: b", "Dritte Zeile: c",
			}, output.Trim().Split('\n'));
		}
	}
}
