/*
 * Reads a firmware version from two payload bytes, the major at the offset and the minor right
 * after it, and turns them into a System.Version once, in the constructor. The result is a
 * snapshot, so later changes to the payload do not alter VseFwVersion.
 */
using GARDEZO.Core.Safety.Container;
using GARDEZO.Core.Safety.Monitoring;
using System;

namespace App
{
    public class FirmwareVersionInfo : ProtocolMessageBase, GARDEZO.Core.Safety.IVersionInfo
    {
        internal FirmwareVersionInfo(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
            // The base constructor has already set payload and offset here. Bytes 3 and 12 give
            // version 3.12, with Build and Revision left undefined (-1).
            VseFwVersion = new System.Version(VersionMajor, VersionMinor);
        }

        private const int VersionLayoutId = 4;

        private System.Version vseFwVersion;

        private byte VersionMajor
        {
            get
            {
                return EndianBitConverter.ReadByte(Data, offset + 0, isEncoded);
            }
        }

        private byte VersionMinor
        {
            get
            {
                return EndianBitConverter.ReadByte(Data, offset + 1, isEncoded);
            }
        }

        public System.Version VseFwVersion { get { return vseFwVersion; } private set { vseFwVersion = value; } }

        public byte[] Data { get { return payload; } }
    }
}
