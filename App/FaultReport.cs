/*
 * Presents one fault structure as a fixed list of 19 named child elements that can be reached by
 * position or by name. The position indexer turns a position into a name and hands off to the name
 * indexer, which does the real work. Each child is built the first time it is asked for, from the
 * matching member of the wrapped structure, and is then kept in its own field. Later lookups
 * return that same object. Most numeric members become text through ToString, the text members are
 * passed on as they are, and the time, date and data-event members are wrapped in their own
 * composite element types.
 */
using System;
using GARDEZO.Core.Common.Fault;

namespace App {
  public class FaultReport : FaultElementBase {
    /// <summary>
    /// These constants serve as both the element names and the switch labels. A string switch
    /// compares exactly, so "fcode" or "FCODE" does not match.
    /// </summary>
    private const string FCODE = "Fcode";
    private const string FCLASS = "Fclass";
    private const string FTYPE = "Ftype";
    private const string FCOUNTER = "Fcounter";
    private const string FAULT_TEXT = "FaultText";
    private const string TIME = "Time";
    private const string FAULT_DATA_EVENT = "FaultDataEvent";
    private const string FAULT_DATE = "FaultDate";
    private const string SEP_DATA_TYPE = "SpecialDataType";
    private const string DEVICE_NUMBER = "DeviceNumber";
    private const string SPEC_CODE = "SpecialCode";
    private const string SUBCODE = "Subcode";
    private const string FAULT_SUBCODE = "FaultSubcode";
    private const string MODULE = "Module";
    private const string SUBMODULE = "Submodule";
    private const string FAULT_NUMBER = "FaultNumber";
    private const string SOURCE = "Source";
    private const string SOURCE_TEXT = "SourceText";
    private const string SAFETY_FUNCTION = "SafetyFunction";


    /// <summary>
    /// Only the structure reference is stored here, and no child is built yet. A null structure is
    /// accepted but causes a NullReferenceException on the first successful name lookup.
    /// </summary>
    public FaultReport(string name, IFaultStructure fault)
      : base(name, null) {
      _fault = fault;
    }

    #region FaultElementBase Members

    /// <summary>
    /// This count must agree with the cases 0 to 18 in the position indexer and with the 19 names
    /// in Contains. Adding an element means changing all three places.
    /// </summary>
    public override int Count {
      get { return 19; }
    }

    /// <summary>
    /// Positions follow the order of the constants. For example, index 5 gives "Time", which the
    /// name indexer builds as a TimeFaultElements. A negative index, or one of 19 or more, throws
    /// IndexOutOfRangeException.
    /// </summary>
    public override IFaultElement this[int index] {
      get {
        switch (index) {
          case 0:
            return this[FCODE];
          case 1:
            return this[FCLASS];
          case 2:
            return this[FTYPE];
          case 3:
            return this[FCOUNTER];
          case 4:
            return this[FAULT_TEXT];
          case 5:
            return this[TIME];
          case 6:
            return this[FAULT_DATA_EVENT];
          case 7:
            return this[FAULT_DATE];
          case 8:
            return this[SEP_DATA_TYPE];
          case 9:
            return this[DEVICE_NUMBER];
          case 10:
            return this[SPEC_CODE];
          case 11:
            return this[SUBCODE];
          case 12:
            return this[FAULT_SUBCODE];
          case 13:
            return this[MODULE];
          case 14:
            return this[SUBMODULE];
          case 15:
            return this[FAULT_NUMBER];
          case 16:
            return this[SOURCE];
          case 17:
            return this[SOURCE_TEXT];
          case 18:
            return this[SAFETY_FUNCTION];
          default:
            throw new IndexOutOfRangeException();
        }
      }
    }

    /// <summary>
    /// Each case uses ?? with an assignment. The first call stores the new element, and later calls
    /// return it without reading the structure again. For text-valued elements, the string is
    /// captured on first access, so later changes to the structure do not show up in that element.
    /// </summary>
    public override IFaultElement this[string name] {
      get {
        switch (name) {
          case FCODE:
            return _fcode ??
                   (_fcode =
                    new FaultElement(FCODE, _fault.Fcode.ToString()));
          case FCLASS:
            return _fclass ??
                   (_fclass =
                    new FaultElement(FCLASS,
                                     _fault.Fclass.ToString()));
          case FTYPE:
            return _ftype ??
                   (_ftype =
                    new FaultElement(FTYPE, _fault.Ftype.ToString()));
          case FCOUNTER:
            return _fcounter ??
                   (_fcounter =
                    new FaultElement(FCOUNTER,
                                     _fault.Fcounter.ToString()));
          case FAULT_TEXT:
            return _faultText ??
                   (_faultText =
                    new FaultElement(FAULT_TEXT, _fault.FaultText));
          // Time, FaultDataEvent and FaultDate receive the raw member value, not a string. Their
          // child elements come from those wrapper types.
          case TIME:
            return _time ??
                   (_time = new TimeFaultElements(TIME, _fault.Time));
          case FAULT_DATA_EVENT:
            return _faultDataEvent ??
                   (_faultDataEvent =
                    new DriveFaultCollection(FAULT_DATA_EVENT,
                                             _fault.FaultDataEvent));
          case FAULT_DATE:
            return _faultDate ??
                   (_faultDate =
                    new DateFaultElements(FAULT_DATE, _fault.FaultDate));
          case SEP_DATA_TYPE:
            return _sepDataType ??
                   (_sepDataType =
                    new FaultElement(SEP_DATA_TYPE,
                                     _fault.SpecialDataType.ToString()));
          case DEVICE_NUMBER:
            return _deviceNumber ??
                   (_deviceNumber =
                    new FaultElement(DEVICE_NUMBER,
                                     _fault.DeviceNumber.ToString()));
          case SPEC_CODE:
            return _specCode ??
                   (_specCode =
                    new FaultElement(SPEC_CODE,
                                     _fault.SpecialCode.ToString()));
          case SUBCODE:
            return _subcode ??
                   (_subcode =
                    new FaultElement(SUBCODE,
                                     _fault.Subcode.ToString()));
          case FAULT_SUBCODE:
            return _faultSubcode ??
                   (_faultSubcode =
                    new FaultElement(FAULT_SUBCODE,
                                     _fault.FaultSubcode.ToString()));
          case MODULE:
            return _module ??
                   (_module =
                    new FaultElement(MODULE, _fault.Module.ToString()));
          case SUBMODULE:
            return _submodule ??
                   (_submodule =
                    new FaultElement(SUBMODULE,
                                     _fault.Submodule.ToString()));
          case FAULT_NUMBER:
            // FaultNumber, Source, SourceText and SafetyFunction read members whose names differ
            // from the element names. The mapping is set only by these cases.
            return _faultNumber ??
                   (_faultNumber =
                    new FaultElement(FAULT_NUMBER,
                                     _fault.VseErroNumber.ToString()));
          case SOURCE:
            return _source ??
                   (_source =
                    new FaultElement(SOURCE,
                                     _fault.VseErrorSource.ToString()));
          case SOURCE_TEXT:
            // SourceText and SafetyFunction pass member values straight through, without ToString.
            return _sourceText ??
                   (_sourceText =
                    new FaultElement(SOURCE_TEXT, _fault.VseErrorSourceTxt));
          case SAFETY_FUNCTION:
            return _safetyFunction ??
                   (_safetyFunction =
                    new FaultElement(SAFETY_FUNCTION,
                                     _fault.VseSafetyFunction));
          // Any name outside the 19 constants throws. Calling Contains first allows a check that
          // does not throw.
          default:
            throw new ArgumentOutOfRangeException(String.Format("FaultStructure does not contain element {0}.", name));
        }
      }
    }

    /// <summary>
    /// This accepts exactly the names the name indexer handles, using the same case-sensitive
    /// comparison. A true result means that lookup by that name will not reach the throwing default
    /// case.
    /// </summary>
    public override bool Contains(string name) {
      switch (name) {
        case FCODE:
        case FCLASS:
        case FTYPE:
        case FCOUNTER:
        case FAULT_TEXT:
        case TIME:
        case FAULT_DATA_EVENT:
        case FAULT_DATE:
        case SEP_DATA_TYPE:
        case DEVICE_NUMBER:
        case SPEC_CODE:
        case SUBCODE:
        case FAULT_SUBCODE:
        case MODULE:
        case SUBMODULE:
        case FAULT_NUMBER:
        case SOURCE:
        case SOURCE_TEXT:
        case SAFETY_FUNCTION:
          return true;
        default:
          return false;
      }
    }

    #endregion

    #region Class members

    /// <summary>
    /// This structure is assigned once in the constructor. Each field below stays null until its
    /// element is first looked up, and after that it holds the element that every later lookup
    /// returns.
    /// </summary>
    private readonly IFaultStructure _fault;
    private FaultElement _fcode;
    private FaultElement _fclass;
    private FaultElement _ftype;
    private FaultElement _fcounter;
    private FaultElement _faultText;
    private TimeFaultElements _time;
    private DriveFaultCollection _faultDataEvent;
    private DateFaultElements _faultDate;
    private FaultElement _sepDataType;
    private FaultElement _deviceNumber;
    private FaultElement _specCode;
    private FaultElement _subcode;
    private FaultElement _faultSubcode;
    private FaultElement _module;
    private FaultElement _submodule;
    private FaultElement _faultNumber;
    private FaultElement _source;
    private FaultElement _sourceText;
    private FaultElement _safetyFunction;

    #endregion
  }
}
