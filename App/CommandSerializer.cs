using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;

using GARDEZO.Communication.Mboot.Transport.Utils;
using GARDEZO.Core.Transport.Mboot.Protocol.EventStorage;

namespace App
{
	/// <summary>
	/// Reads batch files into FileRequest lists and writes them back. Every LoadCommands call
	/// appends to the same commandBatchList field, so a second load on one instance also returns
	/// the batches from earlier loads.
	/// </summary>
	public class CommandSerializer
	{
		private FileRequest batchList;
		private List<FileRequest> commandBatchList;
		private SchemaValidator xmlValidator;
		private IEventHandler eventHandler;
		private MbootTypeConverter typeConverter = new MbootTypeConverter();

		private const string NAMESPACE_XMLNS = "xmlns";
		private const string NAMESPACE_VN = "vn";
		private const string NAMESPACE_WELVOVIA = "welvovia";
		private const string NAMESPACE_XSI = "xsi";
		private const string NAMESPACE_XMLSCHEMAINSTANCE = "http://www.w3.org/2001/XMLSchema-instance";
		private const string NAMESPACE_SCHEMALOCATION = "schemaLocation";

		private const string CMDFILE_VALIDATION_SCHEMA = "Command.xsd";
		private const string CMDFILE_VALIDATION_SCHEMA2 = "GARDEZO.Communication.Mboot.Transport.DPC.Command.xsd";
		private const string NODEPROPERTIES_VALIDATION_SCHEMA = "GARDEZO.Communication.Mboot.Transport.DPC.DeviceProperties.xsd";

		private const string NODE_BATCH = "Batch";
		private const string NODE_PROPERTY = "Property";
		private const string NODE_PROTECTEDLIST = "ProtectedList";
		private const string NODE_LIST = "List";
		private const string NODE_COMMAND = "Command";
		private const string NODE_CONDITION = "Condition";
		private const string NODE_TEXT = "#text";
		private const string ATTRIBUTE_TYPE = "Type";
		private const string ATTRIBUTE_PROPERTYID = "PropertyId";
		private const string ATTRIBUTE_NAME = "Name";
		private const string ATTRIBUTE_DESCRIPTION = "Description";
		private const string ATTRIBUTE_LENGTH = "Length";
		private const string ATTRIBUTE_FILENAME = "Filename";
		private const string ATTRIBUTE_NEGATE = "Negate";
		private const string KEYWORD_ELEMENTS = "Elements";
		private const string KEYWORD_RESPONSE = "Response";
		private const string KEYWORD_PATTERN = "Pattern";
		private const string KEYWORD_MULTIPLE = "Multiple";
		private const string DATALENGTH_COMMAND_NONE = "none";
		private const string COMMAND_CONDITION_TRUE = "true";
		private const string COMMAND_CONDITION_FALSE = "false";
		private const string COMMAND_ERROR_NONE = "none";
		private const string COMMAND_ERROR_WARNING = "warning";
		private const string COMMAND_ERROR_HARD = "error";

		List<string> possibleCommandTypes;

		public CommandSerializer( IEventHandler aEventHandler )
		{
			eventHandler = aEventHandler;

			try
			{
				this.batchList = new FileRequest();
				commandBatchList = new List<FileRequest>();
				InitializePossibleCommandTypes();
			}
			catch( Exception e )
			{
				throw
					new Exception("Problem initializing CCmdFileParser: " + e.Message);
			}
		}

		/// <summary>
		/// These seven type numbers are the list-style types. WriteCmdBatchList switches on the
		/// same numbers, so keep both sets in step. Matching in ExistsInPossibleResponses is by
		/// type name, not number.
		/// </summary>
		private void InitializePossibleCommandTypes()
		{
			MbootTypeConverter converter = new MbootTypeConverter();
			possibleCommandTypes = new List<string>();

			possibleCommandTypes.Add(converter.GetTypeName(904));
			possibleCommandTypes.Add(converter.GetTypeName(903));
			possibleCommandTypes.Add(converter.GetTypeName(910));
			possibleCommandTypes.Add(converter.GetTypeName(908));
			possibleCommandTypes.Add(converter.GetTypeName(907));
			possibleCommandTypes.Add(converter.GetTypeName(906));
			possibleCommandTypes.Add(converter.GetTypeName(902));
		}

		/// <summary>
		/// Validation runs on the file path before the document is parsed, so any schema error
		/// aborts the load. Both embedded schemas go to the validator in one call.
		/// </summary>
		private void SetupSchema( string filename )
		{
			try
			{
				xmlValidator = new SchemaValidator();

				Stream schemaStream1 = GetType().Assembly.GetManifestResourceStream("GARDEZO.Communication.Mboot.Transport.DPC.Command.xsd");
				if (schemaStream1 == null)
					throw new FileNotFoundException("Type communication configuration schema file not found in this assembly. Command.xsd");

				Stream schemaStream2 = GetType().Assembly.GetManifestResourceStream("GARDEZO.Communication.Mboot.Transport.DPC.DeviceProperties.xsd");
				if (schemaStream2 == null)
					throw new FileNotFoundException("Type communication configuration schema file not found in this assembly. Command.xsd");

				xmlValidator.Validate(filename, new List<Stream>(new Stream[] { schemaStream1, schemaStream2 }));
			}
			catch (Exception ex)
			{
				throw new Exception("Problem initializing CCmdFileValidator: " + ex.Message);
			}
		}

		/// <summary>
		/// After the prefix is stripped, the root must be ProtectedList. Each non-comment child is
		/// parsed as a batch and appended in document order.
		/// </summary>
		private void ValidateXMLFile( XmlNode node )
		{
			try
			{
				string nodeName = RemoveXMLPrefix(node.Name);

				if (nodeName != "ProtectedList")
					throw new Exception("Unexpected ParameterDataTree root node. Expected ProtectedList.");

				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (childNode.NodeType == XmlNodeType.Comment)
						continue;
					commandBatchList.Add(ParseBatch(childNode));
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Problem in ValidateXMLFile: " + ex.Message);
			}
		}

		/// <summary>
		/// Attributes are handled in any order. Names that aren't listed are ignored without error.
		/// The Type value is lower-cased before comparison, so "GET" and "get" are equivalent.
		/// </summary>
		private FileRequest ParseBatch (XmlNode node)
		{
			FileRequest batch = new FileRequest();

			try
			{
				foreach (XmlAttribute mandatoryBatchAttribute in node.Attributes)
				{
					switch (mandatoryBatchAttribute.Name)
					{
						case "Type":
							if(!mandatoryBatchAttribute.Value.Equals(string.Empty))
							{
								string commandValue = mandatoryBatchAttribute.Value.ToLower();
								// This check runs before the switch, so a value matching it always
								// maps to Append.
								if (commandValue == EncodedStrings.DecodeString(22924))
								{
									batch.Command = FileRequest.CommandCode.Append; break;
								}
								switch (commandValue)
								{
									case "get":
										batch.Command = FileRequest.CommandCode.Get; break;
									case "set":
										batch.Command = FileRequest.CommandCode.Set; break;
									case "none":
										batch.Command = FileRequest.CommandCode.None; break;
									case "rebuild":
										batch.Command = FileRequest.CommandCode.Rebuild; break;
									case "setpropertybits":
										batch.Command = FileRequest.CommandCode.SetPropertyBits; break;
									case "clearpropertybits":
										batch.Command = FileRequest.CommandCode.ClearPropertyBits; break;
									case "sign":
										batch.Command = FileRequest.CommandCode.Sign; break;
									case "erase":
										batch.Command = FileRequest.CommandCode.Erase; break;
									case "uuid":
										batch.Command = FileRequest.CommandCode.Uuid; break;
									case "truncate":
										batch.Command = FileRequest.CommandCode.Truncate; break;
									case "dump":
										batch.Command = FileRequest.CommandCode.Dump; break;

									default:
										throw new Exception("Illegal value. Batch parameter \"Type\" value must me size_t. Number system is dependent on whether the index is specified in hex (0x) form or in decimal form.\r\n\r\nFor example:          <Property Type=\"size_t\">0x9</Property>          Or          <Property Type=\"size_t\">7</Property>");
								}
							}
							else
								throw new Exception("Illegal null value in element \"Type\", must have a value.");
							break;
						// A value containing ':' marks a multi-value id. It is split on '/', and
						// each piece must parse as a ushort (0 to 65535). Empty pieces are dropped
						// before parsing.
						case "PropertyId":
							if (mandatoryBatchAttribute.Value.Contains(":"))
							{
								batch.IsMultiValue = true ;

								string[] elements = mandatoryBatchAttribute.Value.Split(new char[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
								ushort[] propId = new ushort[elements.Length];
								for (int i = 0; i < elements.Length; ++i)
									if (!(ushort.TryParse(elements[i], out propId[i])))
										throw new Exception("Illegal value. Batch parameter \"PropertyId\" value must not be empty.");
								batch.Values = propId;
							}
							else
							{
								// A single id must also fit a ushort. "70000" or "-1" throws here.
								ushort item = 0;
								batch.IsMultiValue = false;

								if (!(ushort.TryParse(mandatoryBatchAttribute.Value, out item)))
									throw new Exception("Illegal value. Batch parameter \"PropertyId\" value must not be empty.");
								batch.Value = item;
							}

							break;
						case "Name":
							batch.Key = mandatoryBatchAttribute.Value;
							break;
						case "Description":
							batch.Label = mandatoryBatchAttribute.Value;
							break;
					}
				}

				// Every List child adds one criterion, in document order. If several Response
				// children exist, the last one wins as Target.
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (childNode.NodeType == XmlNodeType.Comment)
						continue;
					string nodeName = RemoveXMLPrefix(childNode.Name);

					if (nodeName == "List")
						batch.Criteria.Add(ParseCriterion(childNode));

					if (nodeName == "Response")
						batch.Target = ParseResponse(childNode);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("ParseBatch error: " + ex.Message );
			}

			return batch;
		}

		/// <summary>
		/// Builds one condition from a List element. Type, PropertyId, negate and priority may come
		/// in any attribute order, because negation and defaults are applied only after the loop.
		/// </summary>
		private Criterion ParseCriterion(XmlNode node)
		{
			try
			{
				Criterion.ConditionKind condition = Criterion.ConditionKind.NoCondition;
				string propertyId = string.Empty;
				string[] elements = null;
				ushort[] propIds = null;
				bool hasPropertyId = false;
				bool? negate = null;
				Criterion.Slot priority = Criterion.Slot.Primary;
				string text = string.Empty;

				foreach (XmlAttribute attribute in node.Attributes)
				{
					string value = attribute.Value;

					if (attribute.Name == "Type")
					{
						// A Type value that matches none of these and is not empty leaves the
						// condition as NoCondition, with no error.
						if (value == EncodedStrings.DecodeString(23464))
							condition = Criterion.ConditionKind.Exists;
						else if (value == EncodedStrings.DecodeString(23477))
							condition = Criterion.ConditionKind.Equals;
						else if (value == EncodedStrings.DecodeString(23490))
							condition = Criterion.ConditionKind.Match;
						else if (value == string.Empty)
							throw new Exception(EncodedStrings.DecodeString(23505));
					}
					else if (attribute.Name == "PropertyId")
					{
						if (value.Contains(":"))
						{
							elements = value.Split(new char[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
							propIds = new ushort[elements.Length];
							for (int i = 0; i < elements.Length; ++i)
								if (!(ushort.TryParse(elements[i], out propIds[i])))
									throw new Exception("Illegal value. Batch parameter \"PropertyId\" value must not be empty.");
						}
						else
						{
							ushort item;
							if (!(ushort.TryParse(value, out item)))
								throw new Exception("Illegal value. Batch parameter \"PropertyId\" value must not be empty.");
							// The id is kept as a string and converted later. The TryParse above
							// guarantees that the later Convert.ToUInt16 cannot fail.
							propertyId = value;
						}
						hasPropertyId = true;
					}
					else if (attribute.Name == EncodedStrings.DecodeString(23419))
					{
						if (value == EncodedStrings.DecodeString(23556))
							negate = true;
						else if (value == EncodedStrings.DecodeString(23565))
							negate = false;
						else
							throw new Exception(EncodedStrings.DecodeString(23576));
					}
					else if (attribute.Name == EncodedStrings.DecodeString(23432))
					{
						if (value == EncodedStrings.DecodeString(23689))
							priority = Criterion.Slot.Quaternary;
						else if (value == "none")
							priority = Criterion.Slot.Secondary;
						else if (value == EncodedStrings.DecodeString(23700))
							priority = Criterion.Slot.Tertiary;
						else
							throw new Exception(EncodedStrings.DecodeString(23715));
					}
					else if (attribute.Name == EncodedStrings.DecodeString(23449))
						text = value;
				}

				// Negation is applied here rather than per attribute, so it works whether it
				// appears before or after Type. A false or absent negate keeps the condition as
				// parsed. NoCondition has no negated form and stays unchanged.
				if (negate == true)
				{
					switch (condition)
					{
						case Criterion.ConditionKind.Equals:
							condition = Criterion.ConditionKind.NotEqual; break;
						case Criterion.ConditionKind.Exists:
							condition = Criterion.ConditionKind.NotExist; break;
						case Criterion.ConditionKind.Match:
							condition = Criterion.ConditionKind.NotMatch; break;
					}
				}

				// PropertyId is required, and a criterion without one is rejected.
				if (!hasPropertyId)
					throw new Exception(EncodedStrings.DecodeString(23832));

				Criterion criterion;
				if (elements == null)
					criterion = new Criterion(condition, Convert.ToUInt16(propertyId));
				else
					criterion = new Criterion(condition, propIds);

				if (text != string.Empty)
					criterion.Text = text;
				// Primary is the default from the constructor, so it is only assigned when a
				// different slot was given.
				if (priority != Criterion.Slot.Primary)
					criterion.Priority = priority;

				// The only child allowed is Response. Any other non-comment child throws.
				if (node.HasChildNodes)
				{
					foreach (XmlNode childNode in node.ChildNodes)
					{
						if (childNode.NodeType == XmlNodeType.Comment)
							continue;
						string nodeName = RemoveXMLPrefix(childNode.Name);

						if (nodeName.Equals("Response"))
							criterion.Target = ParseResponse(childNode);
						else
							throw new Exception(EncodedStrings.DecodeString(23895) + nodeName + EncodedStrings.DecodeString(23938));
					}
				}

				return criterion;
			}
			catch (Exception ex)
			{
				throw new Exception("Error parsing command: " + ex.Message);
			}
		}

		/// <summary>
		/// Builds one response node and recurses through its container children. A Length attribute
		/// sets both DataSize and the size that child elements are checked against. Zero means the
		/// children's size is not checked.
		/// </summary>
		private MbootNode ParseResponse( XmlNode responseNode)
		{
			try
			{
				MbootNode response = new MbootNode(eventHandler);
				ushort responseLength = 0;
				ushort responseOffset = 0;

				foreach (XmlAttribute attribute in responseNode.Attributes)
				{
					switch (attribute.Name)
					{
						case "PropertyId":
							responseLength = 0;
							if (!ushort.TryParse(attribute.Value, out responseLength))
								throw new Exception("Invalid value \"" + attribute.Value + "\". Response attribute \"PropertyId\" must be a positive integer.");
							// The PropertyId value is parsed into responseLength but stored only
							// as Id. The Length case resets the variable, so attribute order does
							// not mix the two.
							response.Id = responseLength;
							break;
						case "Length":
							responseLength = 0;
							if (!ushort.TryParse(attribute.Value, out responseLength))
								throw new Exception("Invalid value \"" + attribute.Value + "\". Response attribute \"Length\" must be a positive integer.");
							response.DataSize = responseOffset = responseLength;
							break;
						case "Description":
							response.Description = attribute.Value;
							break;
						default:
							if (attribute.Name == EncodedStrings.DecodeString(17568))
								response.Label = attribute.Value;
							break;
					}
				}

				if (responseNode.HasChildNodes)
				{
					foreach (XmlNode node in responseNode.ChildNodes)
					{
						if (node.NodeType == XmlNodeType.Comment)
							continue;
						string nodeName = RemoveXMLPrefix(node.Name);

						// These two element names are containers. Each of their non-comment
						// children becomes a child MbootNode whose Parent points back here.
						if (nodeName.Equals(EncodedStrings.DecodeString(20740)) || nodeName.Equals(EncodedStrings.DecodeString(20731)))
						{
							response.Kind = (ushort)typeConverter.GetTypeNumber(nodeName);
							foreach (XmlNode childNode in node.ChildNodes)
							{
								if (childNode.NodeType == XmlNodeType.Comment)
									continue;
								MbootNode resp = ParseResponse(childNode);
								resp.Parent = response;
								response.AddChild(resp);
							}
							continue;
						}

						// Any other child describes this node's own type and value.
						ParseTheRestOfTheNode(ref response, node, responseOffset);
					}
				}

				return response;
			}
			catch (Exception ex)
			{
				throw new Exception(EncodedStrings.DecodeString(24213) + ex.Message);
			}
		}

		/// <summary>
		/// Sets Kind, DataSize and values from a typed element. The byte size is the Length count
		/// times the element size of the normalized type. For example, Length="4" on a 2-byte type
		/// gives 8, which must equal parentLength unless parentLength is 0.
		/// </summary>
		private void ParseTheRestOfTheNode(ref MbootNode response, XmlNode node, ushort parentLength)
		{
			try
			{
				if (node.NodeType == XmlNodeType.Comment)
					return;
				string nodeName = RemoveXMLPrefix(node.Name);
				// The Negate attribute is read here as the byte alignment value. Convert.ToByte
				// throws for text that is not a number in the range 0 to 255.
				XmlAttribute attribute = node.Attributes["Negate"];

				if (attribute != null)
					response.Alignment = Convert.ToByte(attribute.Value);
				response.Kind = (ushort)typeConverter.GetTypeNumber(nodeName);
				attribute = node.Attributes["Length"];

				if (attribute != null)
				{
					ushort length = (ushort)(Convert.ToUInt16(attribute.Value) * typeConverter.GetSizeInBytes(typeConverter.NormalizeTypeNumber(response.Kind)));
					if (parentLength != 0 && length != parentLength)
						throw new Exception("Incorrect child element size. The element is of size " + attribute.Value + "=" + typeConverter.GetSizeInBytes(typeConverter.NormalizeTypeNumber(response.Kind)).ToString() + " * " + length.ToString() + " bytes. That exceeds the maximum size for the parent element (" + parentLength.ToString() + " bytes).");
					response.DataSize = length;
				}

				// For list types, each child must be of the list's base (normalized) type. Child
				// values are stored in document order. For all other types, the node's inner text
				// is the single value.
				if (ExistsInPossibleResponses(nodeName))
				{
					foreach (XmlNode xmlNode in node.ChildNodes)
					{
						if (xmlNode.NodeType != XmlNodeType.Comment)
						{
							string tmpName = RemoveXMLPrefix(xmlNode.Name);
							if (typeConverter.GetTypeNumber(tmpName) != typeConverter.NormalizeTypeNumber(typeConverter.GetTypeNumber(nodeName)))
								throw new Exception("The child node \"" + tmpName + "\" is not of type " + nodeName + ".");
							response.AddValue(xmlNode.InnerText);
						}
					}
				}
				else
					response.AddValue(node.InnerText);
			}
			catch (Exception ex)
			{
				throw new Exception("Parsing response message: " + ex.Message);
			}
		}

		private bool ExistsInPossibleResponses(string candidate)
		{
			foreach (string type in possibleCommandTypes)
			{
				if (type.Equals(candidate))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Strips everything up to and including the first colon, so "vn:Batch" becomes "Batch". A
		/// name without a colon is returned unchanged.
		/// </summary>
		private string RemoveXMLPrefix(string str)
		{
			int index = str.IndexOf(":");
			if (index == -1)
				return str;
			return str.Substring(index + 1);
		}

		/// <summary>
		/// Writes the declaration and opens the ProtectedList root with the namespace and schema
		/// location. The caller must write the matching end element after the batches.
		/// </summary>
		private void InitializeWriteXML(ref XmlTextWriter writer)
		{
			try
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("vn", "ProtectedList", "welvovia");
				writer.WriteAttributeString("xmlns", "vn", null, "welvovia");
				writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
				writer.WriteAttributeString("xsi", "schemaLocation", null, "welvovia Command.xsd");
			}
			catch (Exception ex)
			{
				throw new Exception("Problem initializing write xml file: " + ex.Message);
			}
		}

		/// <summary>
		/// Writes one response and its subtree as a Response element with PropertyId and Length
		/// attributes.
		/// </summary>
		private void WriteCmdBatchList( ref XmlTextWriter writer, MbootNode batch )
		{
			try
			{
				writer.WriteStartElement("vn", "Response", null);
				writer.WriteAttributeString("PropertyId", batch.Id.ToString());
				writer.WriteAttributeString("Length", batch.DataSize.ToString());

				MbootTypeConverter converter = new MbootTypeConverter();

				switch (batch.Kind)
				{
					case 902:
					case 903:
					case 904:
					case 906:
					case 907:
					case 908:
					case 910:
						// List types get a wrapper element plus one element per value, named after
						// the normalized base type.
						writer.WriteStartElement("vn", converter.GetTypeName(batch.Kind), null);
						foreach (string str in batch.Values)
							writer.WriteElementString("vn", converter.GetTypeName(converter.NormalizeTypeNumber(batch.Kind)), null, str);
						writer.WriteEndElement();
						break;
					case 1020:
						writer.WriteElementString("vn", converter.GetTypeName(batch.Kind), null, "");
						break;
					// For 1021 and 1022 the element is opened and left open, so the children
					// written below nest inside it. The end element after the child loop closes
					// it.
					case 1021:
					case 1022:
						writer.WriteStartElement("vn", converter.GetTypeName(batch.Kind), null);
						break;
					// Other kinds write only their first value. A node with no values writes no
					// type element.
					default:
						if (batch.Values.Count > 0)
							writer.WriteElementString("vn", converter.GetTypeName(batch.Kind), null, batch.Values[0]);
						break;
				}

				if (batch.Children.Count > 0)
				{
					foreach (MbootNode cmd in batch.Children)
					{
						// Children of kind 1023 are skipped, so they are never written to the
						// file.
						if (cmd.Kind != 1023)
							WriteCmdBatchList(ref writer, cmd);
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			catch (Exception ex)
			{
				throw new Exception("Problem writing command batch data, propertyId " + batch.Id.ToString() + ": " + ex.Message);
			}
		}

		/// <summary>
		/// Makes sure every 1021 or 1022 node ends with an AddressSegment. An empty one gets a
		/// segment as its only child. Any other child that has children also gets a segment
		/// appended, and then its subtree is processed.
		/// </summary>
		private void FixSequenceCommands(MbootNode cMBBCommand)
		{
			try
			{
				if (cMBBCommand == null)
					return;

				if ((cMBBCommand.Kind == 1021) || (cMBBCommand.Kind == 1022))
				{
					if (cMBBCommand.Children.Count == 0)
						cMBBCommand.Children.Add(new AddressSegment(cMBBCommand, eventHandler));

					// If the last child is already a segment, no second one is added. This keeps
					// repeated passes from stacking segments on sequences.
					if (!(cMBBCommand.Children[cMBBCommand.Children.Count - 1] is AddressSegment))
						cMBBCommand.Children.Add(new AddressSegment(cMBBCommand, eventHandler));

				}

				foreach (MbootNode cmd in cMBBCommand.Children)
				{
					if (!(cmd is AddressSegment) && (cmd.Children.Count > 0))
					{
						cmd.Children.Add(new AddressSegment(cmd, eventHandler));
						FixSequenceCommands(cmd);
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception("Post-fix failed: " + ex.Message);
			}
		}

		public List<FileRequest> LoadCommands(string filename)
		{
			try
			{
				SetupSchema(filename);

				XmlDocument doc = new XmlDocument();
				// With no resolver, Load does not fetch external DTDs or entities referenced by
				// the file.
				doc.XmlResolver = null;
				doc.Load(filename);
				XmlNode node = doc.DocumentElement;
				// A root with no children yields no new batches, but the post-fix still runs over
				// any batches already held.
				if (node.HasChildNodes)
					ValidateXMLFile(node);

				foreach (FileRequest batch in commandBatchList)
					FixSequenceCommands(batch.Target);

				return commandBatchList;
			}
			catch (Exception ex)
			{
				throw new Exception("Load command batch file \"" + filename + "\" failed: " + ex.Message);
			}
		}

		/// <summary>
		/// Appends ".xml" when it is missing and ensures the path before ".xml" exists as a
		/// directory before the writer opens the file.
		/// </summary>
		public void SaveCommands( List<FileRequest> commandBatchList, string filename )
		{
			try
			{
				if (filename == string.Empty)
					throw new Exception("Filename string empty.");

				string path;
				if (!filename.Contains(".xml"))
					filename = filename + ".xml";
				path = filename.Substring(0, filename.LastIndexOf(".xml"));
				if (!Directory.Exists(path))
				{
					DirectoryInfo directoryInfo = Directory.CreateDirectory(path);
				}

				XmlTextWriter writer = new XmlTextWriter(filename, Encoding.UTF8);
				writer.Formatting = Formatting.Indented;

				InitializeWriteXML(ref writer);

				foreach (FileRequest batch in commandBatchList)
				{
					writer.WriteStartElement("vn", "Batch", "welvovia");
					// Type is always written as "none". PropertyId is the Id of the target's
					// Parent, or empty when there is no Parent.
					writer.WriteAttributeString("Type", "none");

					string type = string.Empty;
					if (batch.Target.Parent != null)
						type = batch.Target.Parent.Id.ToString();

					writer.WriteAttributeString("PropertyId", type);
					WriteCmdBatchList(ref writer, batch.Target);
					writer.WriteEndElement();
				}

				// Closes the ProtectedList root opened in InitializeWriteXML.
				writer.WriteEndElement();
				writer.Flush();
				writer.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("Save cmd file failed: " + ex.Message);
			}
		}

		/// <summary>
		/// Same layout as SaveCommands. The stream is flushed but not closed, so it stays open and
		/// the caller remains responsible for it.
		/// </summary>
		public void SaveCommandsToStream( List<FileRequest> commandBatchList, Stream outStream)
		{
			try
			{
				XmlTextWriter writer = new XmlTextWriter(outStream, Encoding.UTF8);
				writer.Formatting = Formatting.Indented;

				InitializeWriteXML(ref writer);

				foreach (FileRequest batch in commandBatchList)
				{
					writer.WriteStartElement("vn", "Batch", "welvovia");
					writer.WriteAttributeString("Type", "none");

					string type = string.Empty;
					if (batch.Target.Parent != null)
						type = batch.Target.Parent.Id.ToString();

					writer.WriteAttributeString("PropertyId", type);
					WriteCmdBatchList(ref writer, batch.Target);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
				writer.Flush();
			}
			catch (Exception ex)
			{
				throw new Exception("Save cmd file failed: " + ex.Message);
			}
		}
	}
}
