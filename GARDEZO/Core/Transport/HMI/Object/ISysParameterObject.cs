/*
 * GetParameter reads a system parameter by short index as an IVariableValue for a given data type
 * code, and SetParameter writes one back. SysParId names known index values.
 */
using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface ISystemParameterObject
    {
        bool GetParameter(short index, ushort dataType, out IVariableValue value);

        bool SetParameter(short index, IVariableValue value);
    }

    /// <summary>
    /// The numbers jump (7 to 10, 10 to 18, 28 to 32), and the _NXL entries sit apart at 1001 to
    /// 1008, with Unknown at 0. The largest value, 1008, still fits in the short index that
    /// GetParameter and SetParameter take.
    /// </summary>
    public enum SysParId
    {
        Unknown = 0,
        SP_APPLICATION_PARAMETER = 1,
        SP_LANGUAGE_PARAMETER = 2,
        SP_DEFAULT_PAGE_PARAMETER = 3,
        SP_TIMEOUT_TIME_OF_PANEL = 4,
        SP_CONTRAST = 5,
        SP_DEFAULT_OPERATE_MENU_PAGE = 6,
        SP_PASSWORD_PARAMETER = 7,
        SP_LOAD_FACTORIES = 10,
        SP_BACK_LIGHT_TIME = 18,
        SP_EDIT_LOCK_PARAMETER = 19,
        SP_AUTOMATIC_BACKUP = 20,
        SP_INTERN_BRAKE_RES_PARAMETER = 21,
        SP_MULTIMONITOR_PAGE_LOCK = 22,
        SP_HMI_ACK_TIMEOUT = 23,
        SP_HMI_RETRY = 24,
        SP_FAN_CONTROL_PARAMETER = 25,
        SP_START_UP_MODE = 26,
        SP_CLEAR_MWH_COUNTER = 27,
        SP_CLEAR_OP_DAY_COUNTER = 28,
        SP_OPTAF_REMOVE = 32,
        SP_SIN_FILTER = 33,
        SP_PRECHARGE_MODE = 34,
        SP_AIA1MODE_PARAMETER_NXL = 1001,
        SP_RS485PROTOCOL_PARAMETER_NXL = 1002,
        SP_RS485SLAVEADDRESS_PARAMETER_NXL = 1003,
        SP_RS485BAUDRATE_PARAMETER_NXL = 1004,
        SP_RS485STOPBITS_PARAMETER_NXL = 1005,
        SP_RS485PARITYBITS_PARAMETER_NXL = 1006,
        SP_RS485COMMTIMEOUT_PARAMETER_NXL = 1007,
        SP_AIA2MODE_PARAMETER_NXL = 1008
    }
}
