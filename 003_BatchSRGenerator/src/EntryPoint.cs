using System;
using System.IO;
using System.Text;
using System.CodeDom.Compiler;
using SRGenerator.CustomTool;

namespace BatchSRGenerator
{
	/// <summary>
	/// Passed as the feedback target to each Processor call, so LineError's failure flag is what
	/// Main checks after processing.
	/// </summary>
	class EntryPoint : IProcessorFeedback
	{
        /// <summary>
        /// Set by SetCodeProvider before ProcessFile runs, because both the Processor and the
        /// output file extension come from it.
        /// </summary>
        private CodeDomProvider _provider;

		[STAThread]
		static int Main(string[] args)
		{
			try
			{
                // A false return ends the run with exit code 1.
                BatchGenerationArgs genArgs = new BatchGenerationArgs();
                if (!genArgs.ParseAndContinue(args))
                    return 1;


                EntryPoint entryPoint = new EntryPoint();
                // The keys "cs" and "vb" are matched case-insensitively. Any other value is
                // resolved as a type name, ignoring case, and GetType throws if it can't be found;
                // the catch then returns 2.
                switch (genArgs.codeProvider.ToLower())
                {
                    case "cs":
                        entryPoint.SetCodeProvider(typeof(Microsoft.CSharp.CSharpCodeProvider));
                        break;
                    case "vb":
                        entryPoint.SetCodeProvider(typeof(Microsoft.VisualBasic.VBCodeProvider));
                        break;
                    default:
                        Type t = Type.GetType(genArgs.codeProvider, true, true);
                        entryPoint.SetCodeProvider(t);
                        break;
                }

                if (!File.Exists(genArgs.filename))
                {
                    Console.Error.WriteLine("Cannot find file: " + System.IO.Path.GetFullPath(genArgs.filename));
                    return 1;
                }

                entryPoint.ProcessFile(genArgs.filename, genArgs.ns);
                if (entryPoint.Failed)
                {
                    return 1;
                }
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
				return 2;
			}

            return 0;
		}


        public void SetCodeProvider(Type providerType)
        {
            // The type needs a public parameterless constructor and must derive from
            // CodeDomProvider, or this line throws.
            _provider = (CodeDomProvider)Activator.CreateInstance(providerType);
        }

        public bool Failed { get { return _failed; } }



        private void ProcessFile(string inputFileName, string ns)
        {
            Processor resourceProcessor = new Processor(_provider);

            // Kept as an absolute path so LineError can name the file.
            _currentFile = System.IO.Path.GetFullPath(inputFileName);

            // A .resx input is first turned into a resource file, and the rest of the method uses
            // the returned name instead.
            if (System.IO.Path.GetExtension(inputFileName).ToLower() == ".resx")
            {
                inputFileName = resourceProcessor.GenerateResourceFile(inputFileName, this);
            }

            StringBuilder builder = resourceProcessor.GenerateCode(inputFileName, ns, this, false);

            // For example, "Strings.resources" with the C# provider gives "Strings.cs" in the same
            // folder.
            string outputFilename = System.IO.Path.Combine(
                System.IO.Path.GetDirectoryName(inputFileName),
                System.IO.Path.GetFileNameWithoutExtension(inputFileName) + "." + _provider.FileExtension);
            // Any existing file is overwritten, and this happens even after line errors.
            using (TextWriter tw = File.CreateText(outputFilename))
            {
                tw.Write(builder);
            }

            Console.WriteLine("Generated code file:     " + outputFilename);
        }



        #region IProcessorFeedback Members

        public void LineError(string message, string line, int lineNo)
        {
            // Only records the failure. Main returns 1 once ProcessFile has finished.
            _failed = true;
            Console.WriteLine("Error: {0}, at line {1} in file {2}:\n{3}\n", message, lineNo, _currentFile, line);
        }

        public void Information(string message)
        {
            Console.WriteLine(message);
        }

        public void AddResourceFile(string filename)
        {
            Console.WriteLine("Generated resource file: " + filename);
        }
        #endregion

        private bool _failed = false;
        private string _currentFile = string.Empty;
    }
}
