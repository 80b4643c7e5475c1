/*
 * Builds containers either freshly, with or without defaults, or by reading XML bytes into a
 * DummyCdcBase and wrapping it in DefaultSafetyConfig.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Safe.Adapter.Device.Dummy;

namespace App.Configuration
{
	public class ContainerFactory : ContainerFactoryBase
	{
		internal const int MajorVersion = 6;

		public Container2 Create(Boolean withDefaults)
		{
			return new DefaultSafetyConfig(withDefaults);
		}

		public Container2 EnsureContainer(Container2 container, Boolean withDefaults = false)
		{
			// A non-null container is returned unchanged.
			return container ?? Create(withDefaults);
		}

		public Container2 Create( byte[] data)
		{
			var xmlSerializer = new XmlSerializer(typeof(DummyCdcBase));
			var memoryStream = new MemoryStream(data);
			// If the XML root is not a DummyCdcBase, the as cast hands null to
			// DefaultSafetyConfig.
			return new DefaultSafetyConfig(
				xmlSerializer.Deserialize(memoryStream) as DummyCdcBase);
		}
		
    #region Version

		private Version defaultContainerVersion;
		
		public Version DefaultContainerVersion
		{
			get { return defaultContainerVersion; }
			private set { defaultContainerVersion = value; }
		}

		public ContainerFactory()
		{
			// Gives version 6.2.
			DefaultContainerVersion = new Version(MajorVersion, 2);
		}

		#endregion


	}
}
