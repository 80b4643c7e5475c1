/*
 * Reads a script command frame into typed settings. The frame's name must equal one decoded
 * command name. Each numeric setting is fetched as parameter text and converted. Each flag becomes
 * true only when its text equals one decoded marker string, and otherwise stays false. Any
 * failure, including a wrong name, is rethrown as a plain Exception whose message is a decoded
 * prefix followed by the inner message.
 */
using System;

using GARDEZO.Core.Transport.Mboot.Protocol;

using GARDEZO.Communication.Mboot.Transport;

namespace App
{
	public class ScriptCommandSettings
	{
		private ushort m_address;

		private byte m_mode;

		private byte m_subtype;

		private ushort m_timeout;

		private bool m_eraseEnabled;

		private bool m_writeEnabled;

		private bool m_readEnabled;

		private bool m_verifyEnabled;

		private bool m_protectEnabled;

		private bool m_resetEnabled;

		private byte m_priority;

		private ushort m_startPage;

		private ushort m_endPage;

		public ScriptCommandSettings(IScriptCommandFrame frame)
		{
			try
			{
				if (frame.Name != EncodedStrings.DecodeString(9970))
				{
					throw new Exception(EncodedStrings.DecodeString(17081));
				}

				// Convert.ToUInt16 throws FormatException on non-numeric text and
				// OverflowException outside 0 to 65535, for example "70000". Null text gives 0.
				m_address = Convert.ToUInt16(frame.GetParameterAsString(EncodedStrings.DecodeString(17120)));
				// Byte settings accept 0 to 255; "256" overflows and is reported through the catch
				// below.
				m_mode = Convert.ToByte(frame.GetParameterAsString(EncodedStrings.DecodeString(17125)));
				m_subtype = Convert.ToByte(frame.GetParameterAsString(EncodedStrings.DecodeString(17140)));
				m_timeout = Convert.ToUInt16(frame.GetParameterAsString(EncodedStrings.DecodeString(17157)));
				// The comparison is exact and case-sensitive, so "yes" and "Yes" differ. Any other
				// text, including null, leaves the flag false.
				if (frame.GetParameterAsString(EncodedStrings.DecodeString(17208)) == EncodedStrings.DecodeString(17247))
				{
					m_eraseEnabled = true;
				}

				if (frame.GetParameterAsString(EncodedStrings.DecodeString(17250)) == EncodedStrings.DecodeString(17247))
				{
					m_writeEnabled = true;
				}

				if (frame.GetParameterAsString(EncodedStrings.DecodeString(17289)) == EncodedStrings.DecodeString(17247))
				{
					m_readEnabled = true;
				}

				if (frame.GetParameterAsString(EncodedStrings.DecodeString(17300)) == EncodedStrings.DecodeString(17247))
				{
					m_verifyEnabled = true;
				}

				if (frame.GetParameterAsString(EncodedStrings.DecodeString(17317)) == EncodedStrings.DecodeString(17247))
				{
					m_protectEnabled = true;
				}

				if (frame.GetParameterAsString(EncodedStrings.DecodeString(17358)) == EncodedStrings.DecodeString(17247))
				{
					m_resetEnabled = true;
				}

				m_startPage = Convert.ToUInt16(frame.GetParameterAsString(EncodedStrings.DecodeString(17381)));
				m_endPage = Convert.ToUInt16(frame.GetParameterAsString(EncodedStrings.DecodeString(17412)));
			}
			catch (Exception ex)
			{
				throw new Exception(EncodedStrings.DecodeString(17457) + ex.Message);
			}
		}

		public ushort Address => m_address;

		public byte Mode => m_mode;

		public byte Subtype => m_subtype;

		public ushort Timeout => m_timeout;

		public bool EraseEnabled => m_eraseEnabled;

		public bool WriteEnabled => m_writeEnabled;

		public bool ReadEnabled => m_readEnabled;

		public bool VerifyEnabled => m_verifyEnabled;

		public bool ProtectEnabled => m_protectEnabled;

		public bool ResetEnabled => m_resetEnabled;

		public byte Priority => m_priority;

		public ushort StartPage => m_startPage;

		public ushort EndPage => m_endPage;
	}
}
