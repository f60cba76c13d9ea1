/*
 * Reads a text file of "Name = value" or "Name(arg, ...) = value" lines, writes the entries as a
 * .resx beside it, and produces source for a string class through the given CodeDomProvider.
 * ReadEntries joins continued lines, splits names from argument lists and turns named placeholders
 * into positional ones; a bad line is reported through the feedback and skipped rather than
 * stopping the run. CreateClass emits a static property for each plain entry and a method for each
 * entry with arguments. Both delegate to a nested keys class whose GetString overloads read a
 * ResourceManager under a shared culture. GenerateResourceFile goes the other way, writing a
 * strings file from a .resx.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace SRGenerator.CustomTool
{
	/// <summary>
	/// Turns a strings file into a string class, in the language of the given provider, and the
	/// .resx that the class reads.
	/// </summary>
	public class Processor
	{
		/// <summary>
		/// Group 1 holds the text between the braces up to any colon, and group 2 holds the colon
		/// and the format: "{b:N2}" gives "b" and ":N2".
		/// </summary>
		private static readonly Regex PlaceholderRegex = new Regex(@"\{([^{}:]*)(:[^{}]*)?\}");

		private readonly CodeDomProvider _provider;

		public Processor(CodeDomProvider provider)
		{
			if (provider == null)
				{ throw new ArgumentNullException("provider"); }

			_provider = provider;
		}

		public StringBuilder GenerateCode(string inputFileName, string ns, IProcessorFeedback feedback, bool publicClass)
		{
			// Lines with errors are left out of both the .resx and the class.
			List<StringEntry> entries = ReadEntries(inputFileName, feedback);

			string resxFileName = inputFileName + ".resx";
			// The .resx keeps the entries in file order, while the class members below are sorted
			// by name.
			WriteResourceFile(resxFileName, entries);
			feedback.AddResourceFile(resxFileName);

			// SR.srt gives the class SR, read from the resources named after the whole file name.
			string fileName = Path.GetFileName(inputFileName);
			// With ns "App", the file "SR.srt" gives class SR reading resources "App.SR.srt". A
			// file "Strings.en.srt" gives class Strings.
			string className = fileName.Split('.')[0];
			string baseName = string.IsNullOrEmpty(ns) ? fileName : ns + "." + fileName;

			CodeNamespace codeNamespace = new CodeNamespace(ns);
			// Ordinal sorting keeps member order independent of culture and of the order in the
			// file.
			codeNamespace.Types.Add(CreateClass(className, baseName, entries.OrderBy(e => e.Name, StringComparer.Ordinal).ToList(), publicClass));

			CodeGeneratorOptions options = new CodeGeneratorOptions();
			options.BracingStyle = "Block";
			// VerbatimOrder writes the members in the order CreateClass adds them.
			options.VerbatimOrder = true;
			StringBuilder builder = new StringBuilder();
			using (StringWriter writer = new StringWriter(builder, CultureInfo.InvariantCulture))
			{
				_provider.GenerateCodeFromNamespace(codeNamespace, writer, options);
			}
			return builder;
		}

		public string GenerateResourceFile(string resxFileName, IProcessorFeedback feedback)
		{
			XmlDocument document = new XmlDocument();
			document.Load(resxFileName);

			// SR.resx gives SR.srt; each value line but the last ends in a backslash.
			string srtFileName = Path.ChangeExtension(resxFileName, ".srt");
			using (TextWriter writer = File.CreateText(srtFileName))
			{
				// Only data elements without type or mimetype are taken, so only plain strings are
				// written.
				foreach (XmlElement data in document.SelectNodes("/root/data[not(@type) and not(@mimetype)]"))
				{
					XmlNode value = data.SelectSingleNode("value");
					// A missing value element gives an empty string. CRLF is folded to LF so that
					// each break gets exactly one backslash.
					string text = (value == null) ? string.Empty : value.InnerText.Replace("\r\n", "\n");
					// No argument list is written, so an entry that had arguments comes back as a
					// plain entry with positional placeholders.
					writer.WriteLine(data.GetAttribute("name") + " = " + text.Replace("\n", "\\\n"));
				}
			}

			feedback.Information("Generated strings file:  " + srtFileName);
			return srtFileName;
		}

		private static List<StringEntry> ReadEntries(string inputFileName, IProcessorFeedback feedback)
		{
			string[] lines = File.ReadAllLines(inputFileName);
			List<StringEntry> entries = new List<StringEntry>();
			HashSet<string> names = new HashSet<string>();

			for (int i = 0; i < lines.Length; i++)
			{
				// lineNo stays on the first line of an entry, because continuation lines advance
				// i.
				int lineNo = i + 1;
				string text = lines[i].Trim();
				// Only a line that starts an entry can be a comment; continuation lines are
				// consumed whole by the loop below.
				if (text.Length == 0 || text.StartsWith("#"))
					{ continue; }

				// The trailing backslash is replaced by a newline and the next trimmed line: "A =
				// one\" followed by "two" gives "A = one\ntwo". A backslash on the file's last
				// line is kept.
				while (text.EndsWith("\\") && i + 1 < lines.Length)
					{ text = text.Substring(0, text.Length - 1) + "\n" + lines[++i].Trim(); }

				// The split is at the first '=', so a value may itself contain '='.
				int equals = text.IndexOf('=');
				if (equals < 0)
				{
					feedback.LineError("Missing '='", text, lineNo);
					continue;
				}

				StringEntry entry = new StringEntry();
				entry.Name = text.Substring(0, equals).Trim();
				entry.Value = text.Substring(equals + 1).Trim();

				int paren = entry.Name.IndexOf('(');
				// "Greet(first, last)" gives Name "Greet" and Args ["first", "last"]. "F()" gives
				// Args [""], which then fails the identifier check.
				if (paren >= 0 && entry.Name.EndsWith(")"))
				{
					entry.Args = entry.Name.Substring(paren + 1, entry.Name.Length - paren - 2).Split(',').Select(a => a.Trim()).ToArray();
					entry.Name = entry.Name.Substring(0, paren).Trim();
				}

				// The name and each argument must be valid identifiers, and only the first invalid
				// one is reported.
				string invalid = new[] { entry.Name }.Concat(entry.Args ?? new string[0])
					.FirstOrDefault(n => !CodeGenerator.IsValidLanguageIndependentIdentifier(n));
				if (invalid != null)
				{
					feedback.LineError("'" + invalid + "' is not a valid identifier", text, lineNo);
					continue;
				}

				// An entry without arguments keeps its value as written, so a "{0}" in it is left
				// for the caller's string.Format.
				if (entry.Args != null)
				{
					// Named placeholders become positional ones, keeping any format: {b:N2} of
					// (a, b) is written as {1:N2}.
					string unknown = null;
					entry.Value = PlaceholderRegex.Replace(entry.Value, m =>
					{
						int index = Array.IndexOf(entry.Args, m.Groups[1].Value.Trim());
						// Only the first unknown placeholder is kept for the message. A positional
						// "{0}" also counts as unknown in an entry with arguments.
						if (index < 0) { unknown = unknown ?? m.Value; return m.Value; }
						return "{" + index + m.Groups[2].Value + "}";
					});

					if (unknown != null)
					{
						feedback.LineError("The placeholder '" + unknown + "' names no argument", text, lineNo);
						continue;
					}
				}

				// Names are checked last, so a line rejected earlier does not claim its name, and
				// the first valid use of a name wins.
				if (!names.Add(entry.Name))
				{
					feedback.LineError("The name '" + entry.Name + "' is used twice", text, lineNo);
					continue;
				}

				entries.Add(entry);
			}

			return entries;
		}

		private static void WriteResourceFile(string resxFileName, List<StringEntry> entries)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(resxFileName, settings))
			{
				writer.WriteStartElement("root");
				// These headers mark the file as a version 2.0 resx and name its reader and writer
				// types.
				WriteResHeader(writer, "resmimetype", "text/microsoft-resx");
				WriteResHeader(writer, "version", "2.0");
				WriteResHeader(writer, "reader", "System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
				WriteResHeader(writer, "writer", "System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
				foreach (StringEntry entry in entries)
				{
					writer.WriteStartElement("data");
					writer.WriteAttributeString("name", entry.Name);
					// xml:space="preserve" keeps the value's whitespace, line breaks included,
					// when the file is read back.
					writer.WriteAttributeString("xml", "space", null, "preserve");
					writer.WriteElementString("value", entry.Value);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		private static void WriteResHeader(XmlWriter writer, string name, string value)
		{
			writer.WriteStartElement("resheader");
			writer.WriteAttributeString("name", name);
			writer.WriteElementString("value", value);
			writer.WriteEndElement();
		}

		private static CodeTypeDeclaration CreateClass(string className, string baseName, IEnumerable<StringEntry> entries, bool publicClass)
		{
			// For class SR, the keys class is "Keys_SR", referenced as "SR.Keys_SR".
			string keysName = "Keys_" + className;
			var keys = new CodeTypeReferenceExpression(className + "." + keysName);
			// A public class gets public static members; otherwise the members are internal
			// static.
			var access = (publicClass ? MemberAttributes.Public : MemberAttributes.Assembly) | MemberAttributes.Static;

			CodeTypeDeclaration srClass = new CodeTypeDeclaration(className);
			srClass.TypeAttributes = publicClass ? TypeAttributes.Public : TypeAttributes.NotPublic;
			srClass.Members.Add(CreateCultureProperty(access, new CodePropertyReferenceExpression(keys, "Culture")));

			// Properties are added before methods, each group in the sorted order, and
			// VerbatimOrder keeps that order in the output.
			foreach (StringEntry entry in entries.Where(e => e.Args == null))
			{
				CodeMemberProperty property = new CodeMemberProperty();
				property.Name = entry.Name;
				property.Type = new CodeTypeReference(typeof(string));
				property.Attributes = access;
				property.GetStatements.Add(new CodeMethodReturnStatement(
					new CodeMethodInvokeExpression(keys, "GetString", new CodePrimitiveExpression(entry.Name))));
				srClass.Members.Add(property);
			}

			foreach (StringEntry entry in entries.Where(e => e.Args != null))
			{
				CodeMemberMethod method = new CodeMemberMethod();
				method.Name = entry.Name;
				method.ReturnType = new CodeTypeReference(typeof(string));
				method.Attributes = access;
				method.Statements.Add(new CodeVariableDeclarationStatement(typeof(string), "s", new CodePrimitiveExpression(entry.Name)));
				// Each parameter is typed object and stored at its position, matching the
				// positional placeholders that ReadEntries wrote into the value.
				method.Statements.Add(new CodeVariableDeclarationStatement(typeof(object[]), "args", new CodeArrayCreateExpression(typeof(object), entry.Args.Length)));
				for (int i = 0; i < entry.Args.Length; i++)
				{
					method.Parameters.Add(new CodeParameterDeclarationExpression(typeof(object), entry.Args[i]));
					method.Statements.Add(new CodeAssignStatement(
						new CodeArrayIndexerExpression(new CodeVariableReferenceExpression("args"), new CodePrimitiveExpression(i)),
						new CodeArgumentReferenceExpression(entry.Args[i])));
				}
				method.Statements.Add(new CodeMethodReturnStatement(new CodeMethodInvokeExpression(
					keys, "GetString", new CodeVariableReferenceExpression("s"), new CodeVariableReferenceExpression("args"))));
				srClass.Members.Add(method);
			}

			CodeConstructor constructor = new CodeConstructor();
			constructor.Attributes = MemberAttributes.Public;
			srClass.Members.Add(constructor);
			srClass.Members.Add(CreateKeysClass(keysName, className, baseName, entries));
			return srClass;
		}

		private static CodeTypeDeclaration CreateKeysClass(string keysName, string className, string baseName, IEnumerable<StringEntry> entries)
		{
			var culture = new CodeFieldReferenceExpression(null, "_culture");
			var resourceManager = new CodeFieldReferenceExpression(null, "resourceManager");
			var key = new CodeArgumentReferenceExpression("key");

			CodeTypeDeclaration keysClass = new CodeTypeDeclaration(keysName);
			// NestedAssembly makes the keys class internal within the string class.
			keysClass.TypeAttributes = TypeAttributes.NestedAssembly;

			foreach (StringEntry entry in entries)
			{
				// One string constant per entry, whose value is the entry's name.
				CodeMemberField constant = new CodeMemberField(typeof(string), entry.Name);
				constant.Attributes = MemberAttributes.Assembly | MemberAttributes.Const;
				constant.InitExpression = new CodePrimitiveExpression(entry.Name);
				keysClass.Members.Add(constant);
			}

			// The keys class's Culture reads and writes _culture directly; the outer class's
			// Culture forwards to this property.
			keysClass.Members.Add(CreateCultureProperty(MemberAttributes.Assembly | MemberAttributes.Static, culture));

			CodeMemberMethod getString = CreateGetString();
			// Emits return resourceManager.GetString(key, _culture).
			getString.Statements.Add(new CodeMethodReturnStatement(new CodeMethodInvokeExpression(resourceManager, "GetString", key, culture)));
			keysClass.Members.Add(getString);

			var fmt = new CodeVariableReferenceExpression("fmt");
			CodeMemberMethod getFormattedString = CreateGetString();
			getFormattedString.Parameters.Add(new CodeParameterDeclarationExpression(typeof(object[]), "args"));
			getFormattedString.Statements.Add(new CodeVariableDeclarationStatement(typeof(string), "fmt",
				new CodeMethodInvokeExpression(resourceManager, "GetString", key, culture)));
			// Emits fmt = string.Format(fmt, args), filling the placeholders with the method's
			// packed arguments.
			getFormattedString.Statements.Add(new CodeAssignStatement(fmt, new CodeMethodInvokeExpression(
				new CodeTypeReferenceExpression(typeof(string)), "Format", fmt, new CodeArgumentReferenceExpression("args"))));
			getFormattedString.Statements.Add(new CodeMethodReturnStatement(fmt));
			keysClass.Members.Add(getFormattedString);

			CodeConstructor constructor = new CodeConstructor();
			constructor.Attributes = MemberAttributes.Public;
			keysClass.Members.Add(constructor);

			CodeMemberField resourceManagerField = new CodeMemberField(typeof(ResourceManager), "resourceManager");
			resourceManagerField.Attributes = MemberAttributes.Assembly | MemberAttributes.Static;
			// Emits new ResourceManager(baseName, typeof(className).Assembly), so the resources
			// are looked up in the assembly that contains the generated class.
			resourceManagerField.InitExpression = new CodeObjectCreateExpression(typeof(ResourceManager),
				new CodePrimitiveExpression(baseName), new CodePropertyReferenceExpression(new CodeTypeOfExpression(className), "Assembly"));
			keysClass.Members.Add(resourceManagerField);

			CodeMemberField cultureField = new CodeMemberField(typeof(CultureInfo), "_culture");
			cultureField.Attributes = MemberAttributes.Private | MemberAttributes.Static;
			// With a null culture, the resource manager looks strings up in the current thread's
			// UI culture.
			cultureField.InitExpression = new CodePrimitiveExpression(null);
			keysClass.Members.Add(cultureField);
			return keysClass;
		}

		private static CodeMemberProperty CreateCultureProperty(MemberAttributes attributes, CodeExpression storage)
		{
			CodeMemberProperty culture = new CodeMemberProperty();
			culture.Name = "Culture";
			culture.Type = new CodeTypeReference(typeof(CultureInfo));
			culture.Attributes = attributes;
			culture.GetStatements.Add(new CodeMethodReturnStatement(storage));
			// The setter assigns the incoming value to the same storage that the getter returns.
			culture.SetStatements.Add(new CodeAssignStatement(storage, new CodePropertySetValueReferenceExpression()));
			return culture;
		}

		private static CodeMemberMethod CreateGetString()
		{
			CodeMemberMethod method = new CodeMemberMethod();
			method.Name = "GetString";
			method.ReturnType = new CodeTypeReference(typeof(string));
			// Both GetString overloads start from this shape and differ only in the extra args
			// parameter.
			method.Attributes = MemberAttributes.Assembly | MemberAttributes.Static;
			method.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "key"));
			return method;
		}

		private class StringEntry
		{
			public string Name;
			/// <summary>
			/// Args is null for a plain string, and non-null Args makes the entry a method instead
			/// of a property.
			/// </summary>
			public string[] Args;
			public string Value;
		}
	}
}
