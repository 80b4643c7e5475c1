/*
 * Describes one trigger comparison: a constant kept as text, a data type code, an operator, and
 * bitmask and on-fault flags. The two constant properties convert that text between integer and
 * scaled double form for data type 10 only, using EndianBitConverter with the byte order in
 * _ReverseByteOrder.
 */
using System;
using System.Globalization;

namespace App {
	using GARDEZO.Core.Datalogger.Trigger;
	using GARDEZO.Core.Datalogger;
	
	public class RelationalCondition : IRelationalOperation {
		public RelationalCondition(string Constant, bool ConstantIsHex, uint DataType, OperatorType RelationOperation, bool BitmaskOperation, bool OnFaultOperation) {
			_Constant = Constant;
			_ConstantIsHex = ConstantIsHex;
			_DataType = DataType;
			this.RelationOperation = RelationOperation;
			this.BitmaskOperation = BitmaskOperation;
			this._OnFaultOperation = OnFaultOperation;
		}
		
		readonly private string _Constant;
		readonly private bool _ConstantIsHex;
		readonly private uint _DataType;
		readonly private bool _ReverseByteOrder;
		
		private OperatorType _RelationOperation;
		public OperatorType RelationOperation { get { return _RelationOperation; } private set { _RelationOperation = value; } }
		
		private bool _BitmaskOperation;
		public bool BitmaskOperation { get { return _BitmaskOperation; } private set { _BitmaskOperation = value; } }
		
		readonly private bool _OnFaultOperation;
		public bool OnFaultOperation { get { return _OnFaultOperation; } }
		
		private IDataloggerSignal _Reference;
		public IDataloggerSignal Reference { get { return _Reference; } private set { _Reference = value; } }
		
		/// <summary>
		/// Text not flagged as hex is parsed as an Int32 and reread as a scaled double; hex-flagged
		/// text is returned as stored.
		/// </summary>
		public string Constant {
			get {
				if (_ConstantIsHex == false) {
					return RoundIntegerText(_DataType, _Constant);
				}
				return _Constant;
			}
		}
		
		/// <summary>
		/// This is the reverse of Constant: hex-flagged text is parsed as a double and reread as an
		/// Int32, and other text is returned unchanged.
		/// </summary>
		public string UnformattedConstant {
			get {
				if (_ConstantIsHex == false) {
					return _Constant;
				}
				return RoundDoubleText(_DataType, _Constant);
			}
		}
		
		protected string RoundDoubleText(uint DataType, string Constant) {
			switch (DataType) {
				case 10:
					int Value;
					Value = EndianBitConverter.ReadInt32(EndianBitConverter.GetBytes(Convert.ToDouble(Constant, CultureInfo.InvariantCulture), _ReverseByteOrder, true), 0, _ReverseByteOrder);
					return Value.ToString();
				default:
					return Constant;
			}
		}
		
		/// <summary>
		/// Convert.ToInt32 here uses the current culture and throws on text that is not an integer,
		/// while the double path uses the invariant culture; for any type code other than 10 the
		/// text passes through.
		/// </summary>
		protected string RoundIntegerText(uint DataType, string Constant) {
			switch (DataType) {
				case 10:
					double Value = EndianBitConverter.ReadScaledDouble(EndianBitConverter.GetBytes(Convert.ToInt32(Constant), _ReverseByteOrder), 0, _ReverseByteOrder);
					return Value.ToString(CultureInfo.InvariantCulture);
				default:
					return Constant;
			}
		}
	}
}
