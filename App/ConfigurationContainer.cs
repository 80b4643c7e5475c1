/*
 * Maps one 832-byte configuration container onto a payload buffer and exposes its fixed-offset
 * blocks as views, with a CRC field stored inside the same bytes. The constructor gives every
 * block view the same payload array, each at the container offset plus that block's offset. Crc32
 * is recomputed only by UpdateCrc32, so edits made through the views leave the stored value
 * unchanged until it is called.
 */
namespace App
{
	public class ConfigurationContainer : ProtocolMessageBase, GARDEZO.Core.Safety.IConfigurationDataContainer
	{
		private const int MetaDataOffset = 0;
		private const int SysConfOffset = 124;
		private const int ConfParOffset = 148;
		private const int SfuncOffset = 258;
		/// <summary>
		/// Block lengths follow from consecutive offsets: SysConf spans 148 - 124 = 24 bytes, and
		/// the CRC takes 496 - 492 = 4 bytes just before ValInfo.
		/// </summary>
		private const int Crc32Offset = 492;
		private const int ValInfoOffset = 496;
		private const int ContainerSize = 832;

		/// <summary>
		/// Lays the blocks over the payload from offset on; without data a zeroed container of
		/// ContainerSize bytes is made. initDefaults stamps the API's container version and a
		/// matching CRC.
		/// </summary>
		internal ConfigurationContainer(byte[] data, bool initDefaults, int offset, bool isEncoded)
			: base(data ?? new byte[ContainerSize], data == null ? 0 : offset, isEncoded)
		{
			// When data is null the base offset is forced to 0, because the new buffer starts with
			// the container itself.
			MetaData = new ContainerMetaData(payload, this.offset + MetaDataOffset, isEncoded);
			SysConf = new SystemConfiguration(payload, this.offset + SysConfOffset, isEncoded);
			ConfPar = new SafetyParameters(payload, this.offset + ConfParOffset, isEncoded);
			Sfunc = new FunctionSet(payload, this.offset + SfuncOffset, isEncoded);
			ValInfo = new ValidationInfoBlock(payload, this.offset + ValInfoOffset, isEncoded);
			if (initDefaults)
			{
				// The version is stamped before the CRC is computed, so the stored CRC already
				// reflects it.
				MetaData.Version = BoardSafetyService.ApiVersion;
				UpdateCrc32();
			}
		}

		public GARDEZO.Core.Safety.Container.IContainerMetaData MetaData { get; private set; }

		public GARDEZO.Core.Safety.Container.ISystemConfigurationList SysConf { get; private set; }

		public GARDEZO.Core.Safety.Container.IConfigurationParameter ConfPar { get; private set; }

		public GARDEZO.Core.Safety.Container.IContainerData Sfunc { get; private set; }

		public uint Crc32
		{
			get { return EndianBitConverter.ReadUInt32(payload, offset + Crc32Offset, isEncoded); }
			private set { EndianBitConverter.WriteUInt32(payload, offset + Crc32Offset, value, isEncoded); }
		}

		public byte[] Crc32AsBinary
		{
			get { return EndianBitConverter.GetBytes(Crc32, isEncoded); }
		}

		public GARDEZO.Core.Safety.Container.IValidationInformation ValInfo { get; private set; }

		public byte[] ContainerAsBinary
		{
			// Copies ContainerSize bytes from offset, so the payload must hold at least offset +
			// 832 bytes.
			get { return EndianBitConverter.GetSubArray(payload, offset, ContainerSize); }
		}

		public void UpdateCrc32()
		{
			// ComputeCrc receives the container copy with Crc32Offset as an argument, and its
			// result is written back into the CRC field at that same offset.
			Crc32 = App.Crc32.ComputeCrc(ContainerAsBinary, Crc32Offset, true, uint.MaxValue);
		}
	}
}
