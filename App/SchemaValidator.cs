/*
 * Validates an XML file against schemas loaded from a list of streams, with external resource
 * resolution turned off on each reader. Schemas are read first and added to one settings object,
 * then the document is read to the end through a validating reader. The first schema-read problem
 * or validation event throws from its handler, and Validate wraps any exception in a new one whose
 * message adds a prefix to the original.
 */
namespace App
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;

    public class SchemaValidator
    {
        public SchemaValidator()
        {
        }

        public void Validate(string xmlPath, IList<Stream> xsdFiles)
        {
            try
            {
                var xmlReader = new XmlTextReader(xmlPath);
                xmlReader.XmlResolver = null;
                var settings = new XmlReaderSettings();

                // Add the schema of each xsd file.
                foreach (var xsdFile in xsdFiles)
                {
                    settings.Schemas.Add(GetSchemaFromStream(xsdFile));
                }

                settings.ValidationType = ValidationType.Schema;
                settings.ValidationEventHandler += XmlSchemaValidationHandler;

                var xmlValidatingReader = XmlReader.Create(xmlReader, settings);

                // Validation happens only while reading, so the whole document is read; the
                // handler throws at the first error.
                while (xmlValidatingReader.Read())
                {
                }

                xmlValidatingReader.Close();
                xmlReader.Close();
            }
            catch (Exception e)
            {
                // Exceptions from GetSchemaFromStream and the handlers are wrapped again here, so
                // their messages carry two prefixes.
                throw new Exception(EncodedStrings.DecodeString(31870) + e.Message);
            }
        }

        private XmlSchema GetSchemaFromStream(Stream xsd)
        {
            var xsdTextReader = new XmlTextReader(xsd);
            xsdTextReader.XmlResolver = null;
            try
            {
                var schemaFromStream = XmlSchema.Read(xsdTextReader, ValidationHandler);
                xsdTextReader.Close();
                return schemaFromStream;
            }
            catch (Exception e)
            {
                xsdTextReader.Close();
                throw new Exception(EncodedStrings.DecodeString(31917) + e.Message);
            }
        }

        private void XmlSchemaValidationHandler(object sender, ValidationEventArgs args)
        {
            throw new Exception(EncodedStrings.DecodeString(31972) + args.Message);
        }

        private void ValidationHandler(object sender, ValidationEventArgs args)
        {
            throw new Exception(EncodedStrings.DecodeString(32009) + args.Message);
        }
    }
}
