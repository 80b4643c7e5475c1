/*
 * A fault element that keeps a raw integer and a scaling code and builds the value text only when
 * Value is read; the value stored in the base is an empty string.
 */
using System;
using System.Globalization;

namespace App
{
	public class ScaledFaultElement : FaultElement
	{
		protected readonly int rawValue;
		protected readonly int decimalPlaces;
	
		public ScaledFaultElement(string elementName, int elementValue, int scaling)
			: base(elementName, "")
		{
			rawValue = elementValue;
			decimalPlaces = scaling;
		}

		public override string Value
		{
			get
			{
				string format = EncodedStrings.DecodeString(40475);
				string result = "";

				// Scaling 0 gives the raw integer, and 10 to 99 use the last digit as the number
				// of decimal places. For example, scaling 12 with raw 1234 divides by 100 to get
				// 12.34 and extends the format twice. Any other scaling gives an empty string.
				if (decimalPlaces == 0)
				{
					result = rawValue.ToString();
				}
				else if (decimalPlaces >= 10 && decimalPlaces < 100)
				{
					int num = decimalPlaces % 10;
					
					if (num > 0) {
						
						double value = this.rawValue / Math.Pow(10.0, (double)num);
						
						for (int i = 0; i < num; i++) {
							
							format += EncodedStrings.DecodeString(679);
						}
						result = value.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
					} else {
						
						// A scaling whose last digit is 0, such as 20, also prints the raw integer
						// unscaled.
						result = rawValue.ToString();
					}
				}

				return result;
			}
		}
	}
}
