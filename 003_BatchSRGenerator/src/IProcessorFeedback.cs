namespace SRGenerator.CustomTool
{
	/// <summary>
	/// Receives what the processor reports while it generates: line errors, messages and the
	/// resource files it writes.
	/// </summary>
	public interface IProcessorFeedback
	{
		void LineError(string message, string line, int lineNo);
		void Information(string message);
		void AddResourceFile(string filename);
	}
}
