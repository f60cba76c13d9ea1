/*
 * Parses the batch generator's command line into a code provider name (default "cs"), a namespace
 * (default empty) and one file name. When parsing fails, it prints a usage line to standard error
 * and returns false.
 */
using System;

namespace SRGenerator.CustomTool
{
	/// <summary>
	/// The command line of the batch generator: -codeProvider:VALUE, -ns:VALUE and one file name.
	/// </summary>
	public class BatchGenerationArgs
	{
		public string codeProvider = "cs";
		public string ns = string.Empty;
		public string filename;

		public bool ParseAndContinue(string[] args)
		{
			bool ok = true;
			foreach (string arg in args)
			{
				// An option starts with '-' or '/', and its names are matched without regard to
				// case. Any other option is taken as the file name if none has been set yet, and
				// otherwise fails the parse.
				string option = (arg.StartsWith("-") || arg.StartsWith("/")) ? arg.Substring(1) : null;
				if (option == "?")
					{ ok = false; }
				else if (option != null && option.StartsWith("codeProvider:", StringComparison.OrdinalIgnoreCase))
					{ codeProvider = option.Substring("codeProvider:".Length); }
				else if (option != null && option.StartsWith("ns:", StringComparison.OrdinalIgnoreCase))
					{ ns = option.Substring("ns:".Length); }
				else if (filename == null)
					{ filename = arg; }
				else
					{ ok = false; }
			}

			if (!ok || filename == null)
			{
				Console.Error.WriteLine("Usage: BatchSRGenerator [-codeProvider:cs|vb|TYPE] [-ns:NAMESPACE] FILE");
				return false;
			}
			return true;
		}
	}
}
