/*
 * Loads command definitions from an XML resource embedded in the assembly as soon as it is
 * constructed. It walks the element tree recursively and builds a list of script command frames,
 * attaching each parameter element to the nearest enclosing command element. Lookups by name or by
 * numeric value return a deep copy made by binary serialization, so changes to a returned frame do
 * not reach the stored definitions. Unknown attributes, unparsable numbers and failed lookups all
 * throw.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;

using GARDEZO.Core.Transport.Mboot.Protocol;

using GARDEZO.Core.Common.Logger;

using GARDEZO.Communication.Mboot.Transport;

namespace App
{
	public class ScriptCommandLoader
	{
		private const string CommandsNodeName = "Commands";

		private const string CommandNodeName = "Command";

		private const string CommandNameAttribute = "Name";

		private const string CommandValueAttribute = "Value";

		private const string CommandDescriptionAttribute = "Description";

		private const string CommandVersionAttribute = "Version";

		private const string ParametersNodeName = "Parameters";

		private const string ParameterNodeName = "Parameter";

		private const string ParameterNameAttribute = "Name";

		private const string ParameterIecTypeAttribute = "IECType";

		private const string ParameterOffsetAttribute = "Offset";

		private const string ParameterLengthAttribute = "Length";

		private const string ParameterDescriptionAttribute = "Description";

		private const string CommandDefinitionsResource = "GARDEZO.Communication.Mboot.ScriptCommandDefinitions.xml";

		private readonly ILogger m_logger;

		private readonly XmlDocument m_document;

		private readonly List<ScriptCommandFrame> m_commands = new List<ScriptCommandFrame>();

		/// <summary>
		/// Throws FileNotFoundException when the resource is absent. XML load and parse errors also
		/// surface from the constructor, so a constructed loader already holds its full command
		/// list.
		/// </summary>
		public ScriptCommandLoader(ILogger logger)
		{
			m_logger = logger;
			m_document = new XmlDocument();
			Stream manifestResourceStream = GetType().Assembly.GetManifestResourceStream(EncodedStrings.DecodeString(18145));
			if (manifestResourceStream == null)
			{
				throw new FileNotFoundException(EncodedStrings.DecodeString(18250));
			}

			m_document.Load(manifestResourceStream);
			ParseDocument();
		}

		private void ParseDocument()
		{
			XmlNode documentElement = m_document.DocumentElement;
			// A root with no children leaves the list empty, and every later lookup then throws.
			if (documentElement.HasChildNodes)
			{
				ParseNode(null, documentElement);
			}
		}

		/// <summary>
		/// parentFrame is carried down the tree. A command element becomes the parent of everything
		/// beneath it, and other elements pass on the parent they received. A parameter element
		/// with no enclosing command gets a null parent and throws NullReferenceException.
		/// </summary>
		private void ParseNode(ScriptCommandFrame parentFrame, XmlNode node)
		{
			ScriptCommandFrame scriptCommandFrame = null;
			if (node.Name == EncodedStrings.DecodeString(17534))
			{
				scriptCommandFrame = ParseCommand(node);
				m_commands.Add(scriptCommandFrame);
			}
			else if (node.Name == EncodedStrings.DecodeString(17549))
			{
				CommandParameter cmd = ParseParameter(node);
				parentFrame.AddParameter(cmd);
			}

			if (node.HasChildNodes)
			{
				if (scriptCommandFrame != null)
				{
					parentFrame = scriptCommandFrame;
				}

				foreach (XmlNode item in node.ChildNodes)
				{
					ParseNode(parentFrame, item);
				}
			}
		}

		/// <summary>
		/// Any attribute outside the four recognised names throws. Two of those names are accepted
		/// and ignored. A missing name stays empty and a missing value stays 0.
		/// </summary>
		private ScriptCommandFrame ParseCommand(XmlNode node)
		{
			string text = string.Empty;
			ushort value = 0;
			foreach (XmlAttribute attribute in node.Attributes)
			{
				string attributeName = attribute.Name;
				if (attributeName == EncodedStrings.DecodeString(17568))
				{
					text = attribute.Value;
					continue;
				}

				if (attributeName == EncodedStrings.DecodeString(17577))
				{
					// The value must be decimal text from 0 to 65535. "300" parses, while "0x12C"
					// or "70000" throws.
					if (!ushort.TryParse(attribute.Value, out value))
					{
						throw new Exception(EncodedStrings.DecodeString(17611));
					}

					continue;
				}

				if (attributeName == EncodedStrings.DecodeString(17588))
				{
					continue;
				}

				if (attributeName == EncodedStrings.DecodeString(17125))
				{
					continue;
				}

				throw new Exception(EncodedStrings.DecodeString(17672));
			}

			return new ScriptCommandFrame(text, value, m_logger);
		}

		private CommandParameter ParseParameter(XmlNode node)
		{
			string name = string.Empty;
			double offset = 0.0;
			byte iecType = 0;
			ushort length = 0;
			foreach (XmlAttribute attribute in node.Attributes)
			{
				string attributeName = attribute.Name;
				if (attributeName == EncodedStrings.DecodeString(17568))
				{
					name = attribute.Value;
					continue;
				}

				if (attributeName == EncodedStrings.DecodeString(17767))
				{
					// Invariant culture fixes the decimal point, so "2.5" reads as 2.5 on any
					// machine. NumberStyles.Any also allows signs, thousands separators and
					// currency symbols.
					if (!double.TryParse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out offset))
					{
						throw new Exception(EncodedStrings.DecodeString(17808));
					}

					continue;
				}

				if (attributeName == EncodedStrings.DecodeString(17780))
				{
					// The IEC type must fit in a byte (0 to 255), although CommandParameter stores
					// it as a ushort.
					if (!byte.TryParse(attribute.Value, out iecType))
					{
						throw new Exception(EncodedStrings.DecodeString(17875));
					}

					continue;
				}

				if (attributeName == EncodedStrings.DecodeString(17795))
				{
					if (!ushort.TryParse(attribute.Value, out length))
					{
						throw new Exception(EncodedStrings.DecodeString(17946));
					}

					continue;
				}

				if (attributeName == EncodedStrings.DecodeString(17588))
				{
					continue;
				}

				throw new Exception(EncodedStrings.DecodeString(18013));
			}

			return new CommandParameter(name, offset, iecType, length);
		}

		/// <summary>
		/// Names are compared case-sensitively. It returns a copy of the first match in document
		/// order, and a null or unknown name throws.
		/// </summary>
		public IScriptCommandFrame FindCommandByName(string name)
		{
			using (List<ScriptCommandFrame>.Enumerator enumerator = m_commands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ScriptCommandFrame current = enumerator.Current;
					if (current.Name.Equals(name))
					{
						return CloneCommand(current);
					}
				}
			}

			throw new Exception(EncodedStrings.DecodeString(18112));
		}

		/// <summary>
		/// With duplicate values, the first command in document order wins.
		/// </summary>
		public IScriptCommandFrame FindCommandByValue(ushort value)
		{
			using (List<ScriptCommandFrame>.Enumerator enumerator = m_commands.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ScriptCommandFrame current = enumerator.Current;
					if (current.Value == value)
					{
						return CloneCommand(current);
					}
				}
			}

			throw new Exception(EncodedStrings.DecodeString(18112));
		}

		/// <summary>
		/// Serializes and deserializes the whole command graph, so parameters are copied as well.
		/// The logger is then assigned on the copy from the source.
		/// </summary>
		private IScriptCommandFrame CloneCommand(ScriptCommandFrame source)
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			MemoryStream memoryStream = new MemoryStream();
			binaryFormatter.Serialize(memoryStream, source);
			byte[] buffer = memoryStream.ToArray();
			memoryStream.Write(buffer, 0, buffer.Length);
			// Rewinds so that deserialization starts at the first serialized byte.
			memoryStream.Seek(0L, SeekOrigin.Begin);
			ScriptCommandFrame scriptCommandFrame = (ScriptCommandFrame)binaryFormatter.Deserialize(memoryStream);
			scriptCommandFrame.Logger = source.Logger;
			return scriptCommandFrame;
		}
	}
}
