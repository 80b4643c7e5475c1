/*
 * Holds one command parameter's layout (name, offset, IEC type and length) together with a runtime
 * value, and turns that value into bytes. Because it is marked Serializable, binary serialization
 * copies it together with its converter and current value.
 */
using System;

using GARDEZO.Core.Transport.Mboot.Protocol;

using GARDEZO.Communication.Mboot.Transport.Utils;

namespace GARDEZO.Communication.Mboot.Transport
{
	[Serializable]
	public class CommandParameter : ICommandParameter
	{
		private double m_offset;

		private ushort m_IECType;

		private ushort m_length;

		private MbootTypeConverter m_converter = new MbootTypeConverter();

		private string m_name = string.Empty;

		/// <summary>
		/// Starts as a boxed int 0 until a caller assigns Value.
		/// </summary>
		private object m_value = 0;

		public CommandParameter(string name, double offset, ushort iecType, ushort length)
		{
			m_name = name;
			m_offset = offset;
			m_IECType = iecType;
			m_length = length;
		}

		/// <summary>
		/// IEC type 0 means the value is already a byte array and is returned as is, so the default
		/// boxed 0 throws InvalidCastException. Other types are encoded from the value's string
		/// form by the converter, and the method returns whatever array the converter set, or null
		/// if it set none.
		/// </summary>
		public byte[] GetValueAsByteArray()
		{
			if (m_IECType == 0)
			{
				return (byte[])m_value;
			}

			byte[] array = null;
			bool flag = m_converter.EncodeStringToBytes(GetValueAsString(), IECType, ref array);
			return array;
		}

		public string GetValueAsString()
		{
            // Convert.ToString gives an empty string for null and formats numbers with the current
            // culture.
            return Convert.ToString(m_value);
        }

		public object Value
		{
			get
			{
				return m_value;
			}

			set
			{
				m_value = value;
			}
		}

		public string Name => m_name;

		public ushort IECType => m_IECType;

		public double Offset => m_offset;

		public ushort Length => m_length;
	}
}
