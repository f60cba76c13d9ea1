/*
 * Runs the BatchSRGenerator program's entry point in-process against strings and .resx files
 * written into a temporary folder, then checks the exit code, the console text and the generated
 * code and .resx files. RunMain swaps the process-wide Console.Out and Console.Error while it
 * runs, so test parallelization is turned off for the whole assembly. Each test instance gets its
 * own folder, and Dispose deletes it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class BatchSRGeneratorTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so every test writes into its own fresh
		/// "srgen" folder.
		/// </summary>
		private readonly string _folder = Directory.CreateTempSubdirectory("srgen").FullName;

		/// <summary>
		/// The recursive delete also removes the code and .resx files the generator wrote next to
		/// its input.
		/// </summary>
		public void Dispose() => Directory.Delete(_folder, true);

		/// <summary>
		/// This helper is internal so that SampleMultiResXTests can run another program through it.
		/// </summary>
		internal static (int ExitCode, string Output, string Error) RunMain(Assembly program, params string[] args)
		{
			var output = new StringWriter();
			var error = new StringWriter();
			var (oldOut, oldError) = (Console.Out, Console.Error);
			Console.SetOut(output);
			Console.SetError(error);
			try
			{
				// This handles an entry point declared with or without a string[] parameter, and
				// passes the whole args array as that single parameter.
				var parameters = program.EntryPoint.GetParameters().Length == 0 ? null : new object[] { args };
				var result = program.EntryPoint.Invoke(null, parameters);
				// A void Main returns null, which counts as exit code 0.
				return (result is int code ? code : 0, output.ToString(), error.ToString());
			}
			finally
			{
				// These restore the console in the finally block, so a throwing entry point does
				// not leave later tests writing into these StringWriters.
				Console.SetOut(oldOut);
				Console.SetError(oldError);
			}
		}

		private static (int ExitCode, string Output, string Error) Generate(params string[] args)
			=> RunMain(Assembly.Load("BatchSRGenerator"), args);

		private string Write(string name, string text)
		{
			var path = Path.Combine(_folder, name);
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>
		/// This returns null when no data element has that name, and tests use that to check that
		/// an entry was dropped; SingleOrDefault throws on duplicate names.
		/// </summary>
		private static string ResxValue(string resxFile, string name)
			=> XDocument.Load(resxFile).Root.Elements("data").SingleOrDefault(d => (string)d.Attribute("name") == name)?.Element("value").Value;

		/// <summary>
		/// The cases cover the default C# provider, the short "vb" option, and a full provider type
		/// name written with "/" and upper case; the extension of the code file follows the
		/// provider.
		/// </summary>
		[Theory]
		[InlineData(null, "SR.cs", "internal static string NamedArgs(object first, object second)")]
		[InlineData("-codeProvider:vb", "SR.vb", "Friend Shared Function NamedArgs(ByVal first As Object, ByVal second As Object) As String")]
		[InlineData("/CODEPROVIDER:Microsoft.VisualBasic.VBCodeProvider, System.CodeDom", "SR.vb", "Friend Class SR")]
		public void GeneratesClassAndResxFromStringsFile(string providerOption, string codeFile, string expectedCode)
		{
			// Named arguments are numbered by their order in the parameter list, so "{second}
			// after {first}" must become "{1} after {0}".
			var input = Write("SR.srt", "Simple = A simple string\nUnnamedArgs = {0} and {1}\nNamedArgs(first, second) = {second} after {first}\n");
			var args = providerOption == null ? new[] { "-ns:Sample.Strings", input } : new[] { providerOption, "-ns:Sample.Strings", input };

			var (exitCode, output, _) = Generate(args);

			Assert.Equal(0, exitCode);
			var code = File.ReadAllText(Path.Combine(_folder, codeFile));
			Assert.Contains(expectedCode, code);
			Assert.Contains("\"Sample.Strings.SR.srt\"", code);
			Assert.Contains("Generated resource file: " + input + ".resx", output);
			Assert.Equal("A simple string", ResxValue(input + ".resx", "Simple"));
			Assert.Equal("{1} after {0}", ResxValue(input + ".resx", "NamedArgs"));
		}

		[Fact]
		public void GeneratesFromResx()
		{
			// The byte[] entry must not appear in the .srt output, because the expected file holds
			// only the Hello line.
			var input = Write("Messages.resx", "<root><data name=\"Hello(name)\" xml:space=\"preserve\"><value>Hello {name}\nbye</value></data>"
				+ "<data name=\"Icon\" type=\"System.Byte[]\"><value>AA==</value></data></root>");

			var (exitCode, _, _) = Generate(input);

			Assert.Equal(0, exitCode);
			// A newline inside a value is written as a trailing backslash followed by a line
			// break.
			Assert.Equal("Hello(name) = Hello {name}\\\nbye\n", File.ReadAllText(Path.Combine(_folder, "Messages.srt")).Replace("\r\n", "\n"));
			Assert.Equal("Hello {0}\nbye", ResxValue(Path.Combine(_folder, "Messages.srt.resx"), "Hello").Replace("\r\n", "\n"));
			Assert.Contains("internal static string Hello(object name)", File.ReadAllText(Path.Combine(_folder, "Messages.cs")));
		}

		[Fact]
		public void ReportsWhatIsWrong()
		{
			var input = Write("Strings.txt", "Good = fine\nno equals sign\nLast = ok\n");
			var (exitCode, output, _) = Generate(input);
			Assert.Equal(1, exitCode);
			Assert.Contains("at line 2", output);
			Assert.Equal("ok", ResxValue(input + ".resx", "Last"));
			Assert.True(File.Exists(Path.Combine(_folder, "Strings.cs")));

			var missing = Generate(Path.Combine(_folder, "missing.txt"));
			Assert.Equal(1, missing.ExitCode);
			// A missing input is reported on standard error, while a parse error goes to standard
			// output.
			Assert.Contains("Cannot find file", missing.Error);
			Assert.Contains("Usage", Generate().Error);
			Assert.Equal(1, Generate(input, input).ExitCode);
			Assert.Equal(1, Generate("-?", input).ExitCode);
			// An unknown code provider gives exit code 2, unlike the other usage errors, which
			// give 1.
			Assert.Equal(2, Generate("-codeProvider:No.Such.Provider", input).ExitCode);
		}

		[Fact]
		public void ReadsStringsByTheFileRules()
		{
			var input = Write("Rules.txt", string.Join("\n",
				"# a comment = not an entry",
				"",
				"Plain = Keeps {0} for its caller",
				"Lines(a, b) = First {a}\\",
				"  second {b:N2}\\",
				"third",
				"Plain = twice",
				"Unknown(a) = {b}",
				"Bad name = x",
				"Args(a, 2) = x",
				"Last = end"));

			var (exitCode, output, _) = Generate(input);

			Assert.Equal(1, exitCode);
			var resx = input + ".resx";
			Assert.Equal("Keeps {0} for its caller", ResxValue(resx, "Plain"));
			Assert.Equal("First {0}\nsecond {1:N2}\nthird", ResxValue(resx, "Lines").Replace("\r\n", "\n"));
			Assert.Equal("end", ResxValue(resx, "Last"));
			// An entry whose placeholder names no argument is left out of the .resx rather than
			// half written.
			Assert.Null(ResxValue(resx, "Unknown"));
			Assert.Contains("'Plain' is used twice, at line 7", output);
			Assert.Contains("'{b}' names no argument, at line 8", output);
			Assert.Contains("'Bad name' is not a valid identifier, at line 9", output);
			Assert.Contains("'2' is not a valid identifier, at line 10", output);
			Assert.DoesNotContain("comment", File.ReadAllText(resx));
		}
	}
}
