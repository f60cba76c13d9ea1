using System;
using System.Globalization;

namespace SRGenerator.Sample.MultiResX
{
	/// <summary>
	/// Prints every string of SR, first in the culture of the current thread, then in German.
	/// </summary>
	class Program
	{
		static void Main()
		{
			PrintStrings();

			SR.Culture = new CultureInfo("de");
			PrintStrings();
		}

		private static void PrintStrings()
		{
			Console.WriteLine(SR.Simple);
			// UnnamedArgs is a plain property, so its caller fills in the placeholders.
			Console.WriteLine(string.Format(SR.UnnamedArgs, "one", "two"));
			Console.WriteLine(SR.NamedArgs(1, 2));
			Console.WriteLine(SR.MultiLineExample("a", "b", "c"));
		}
	}
}
