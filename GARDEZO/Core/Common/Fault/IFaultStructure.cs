/*
 * Describes one logged fault with a settable code, class, type, counter and text, sub-objects for
 * operating time, measured values and date, and special data.
 */
namespace GARDEZO.Core.Common.Fault
{
    public interface IFaultStructure
    {
        byte Fcode { get; set; }
        byte Fclass { get; set; }
        byte Ftype { get; set; }
        byte Fcounter { get; set; }
        string FaultText { get; set; }

        IFaultStructureTime Time { get; }
        IFaultStructureDataEvent FaultDataEvent { get; }
        IFaultStructureDate FaultDate  { get; }

        ushort SpecialDataType { get; set; }
        byte DeviceNumber { get; set; }

        ushort SpecialCode { get; set; }
        ushort Subcode { get; set; }
        /// <summary>
        /// FaultSubcode, Module, Submodule and all the Vse members have no setters, unlike Subcode
        /// and SpecialCode, so an implementation supplies them itself.
        /// </summary>
        byte FaultSubcode { get; }
        byte Module { get; }
        byte Submodule { get; }

        bool VseSystemFault { get; }
        bool VseSafetyFunctionFault { get; }
        byte VseErroNumber { get; }
        byte VseErrorSource { get; }
        string VseErrorSourceTxt { get; }
        string VseSafetyFunction { get; }

    }
}
