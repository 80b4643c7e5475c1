/*
 * Creates parameter references for the one protocol chosen at construction. Each method checks
 * that protocol and throws NotSupportedException when it differs, so a factory built for Hmi
 * serves only the five Hmi methods. Every successful call returns a DdcpParameterAddress, each
 * method through a different constructor overload.
 */
using System;
using GARDEZO.Core.Common.Reference;

namespace App
{
	public class ReferenceFactory : IReferenceFactory
	{
		/// <summary>
		/// Ddcp is the first member and so has the value 0; Fc is 1 and Hmi is 2.
		/// </summary>
		public enum ReferenceProtocol
		{
			Ddcp,
			Fc,
			Hmi
		}

		private readonly ReferenceProtocol protocol;

		public ReferenceFactory(ReferenceProtocol protocol)
		{
			this.protocol = protocol;
		}

		public IReference CreateDdcpReference(ushort parameterOrMenuNumber, byte parameterIndex = 0, byte parameterSetup = 0, byte lastParameterIndex = 0, bool allIndices = false)
		{
			// Comparing with 0 is the same as comparing with ReferenceProtocol.Ddcp, the enum's
			// first member.
			if (protocol != 0)
			{
				throw new NotSupportedException(EncodedStrings.DecodeString(39349));
			}
			return new DdcpParameterAddress(parameterOrMenuNumber, parameterIndex, parameterSetup, lastParameterIndex, allIndices);
		}

		public IReference CreateFcReference(ushort parameterOrMenuNumber, byte parameterIndex = 0, byte parameterSetup = 0, byte lastParameterIndex = 0)
		{
			if (protocol != ReferenceProtocol.Fc)
			{
				throw new NotSupportedException(EncodedStrings.DecodeString(39505));
			}
			// Builds the same address form as the Ddcp method, but allIndices is always false
			// here.
			return new DdcpParameterAddress(parameterOrMenuNumber, parameterIndex, parameterSetup, lastParameterIndex, false);
		}

		public IReference CreateHmiPowerUnitReference(byte powerUnit, byte module, byte variable)
		{
			if (protocol != ReferenceProtocol.Hmi)
			{
				throw new NotSupportedException(EncodedStrings.DecodeString(39653));
			}
			// Three byte arguments select the byte overload; the Mtr method passes three shorts
			// and so reaches a separate overload.
			return new DdcpParameterAddress(powerUnit, module, variable);
		}

		public IReference CreateHmiIndexReference(short index, bool isSystemIndex, byte slot = 0)
		{
			if (protocol != ReferenceProtocol.Hmi)
			{
				throw new NotSupportedException(EncodedStrings.DecodeString(39823));
			}
			return new DdcpParameterAddress(index, isSystemIndex, slot);
		}

		public IReference CreateHmiIdentifierReference(short identifier)
		{
			if (protocol != ReferenceProtocol.Hmi)
			{
				throw new NotSupportedException(EncodedStrings.DecodeString(39985));
			}
			return new DdcpParameterAddress(identifier);
		}

		public IReference CreateHmiMtrReference(short module, short table, short row = 0)
		{
			if (protocol != ReferenceProtocol.Hmi)
			{
				throw new NotSupportedException(EncodedStrings.DecodeString(40157));
			}
			return new DdcpParameterAddress(module, table, row);
		}

		public IReference CreateHmiNameReference(string name)
		{
			if (protocol != ReferenceProtocol.Hmi)
			{
				throw new NotSupportedException(EncodedStrings.DecodeString(40315));
			}
			return new DdcpParameterAddress(name);
		}
	}
}
