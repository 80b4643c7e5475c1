/*
 * Supplies device information entries built from the alarm service's status lines. GetAllInfos and
 * GetInfo each fetch a fresh set of status lines on every call. The three status-line values go
 * through the language service to get display text, while the alarm text is handed over as
 * received. Types other than the four line entries fall through to the base service, which is
 * built with the variable value service.
 */
using System.Collections.Generic;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Transport.DDCP.Alarms;
using GARDEZO.Core.Transport.DDCP.Language;
using GARDEZO.Core.Variable;

namespace App
{
   public class DeviceInfoProvider2 : DeviceInfoService2
    {
        private readonly IDDCPAlarmService _ddcpAlarmService;
        private readonly ILanguageService _languageService;

        public DeviceInfoProvider2(IDDCPAlarmService ddcpAlarmService, ILanguageService languageService, IVariableValueService variableValueService)
            : base(variableValueService)
        {
            _ddcpAlarmService = ddcpAlarmService;
            _languageService = languageService;
        }
          
        public override IList<IDeviceInfo> GetAllInfos()
        {
            var result = new List<IDeviceInfo>();

            var lines = _ddcpAlarmService.GetStatusLines();

             result.Add(  new DeviceInfoItem(DeviceInfoType.VLT_StatusLine1, _languageService.GetText(lines.StatusLine1, false)));
            result.Add(new DeviceInfoItem(DeviceInfoType.VLT_StatusLine2, _languageService.GetText(lines.StatusLine2, false)));
            result.Add(new DeviceInfoItem(DeviceInfoType.VLT_StatusLine3, _languageService.GetText(lines.StatusLine3, false)));
            result.Add(new DeviceInfoItem(DeviceInfoType.VLT_AlarmLine, lines.AlarmText));

            return result;
        }

        public override string GetInfo(DeviceInfoType type)
        {
            // Status lines are read before the switch, so even a type that the base class handles
            // costs one call to the alarm service.
            var statusLines = _ddcpAlarmService.GetStatusLines();

            switch (type)
            {
                case DeviceInfoType.VLT_StatusLine1:
                    return _languageService.GetText(statusLines.StatusLine1, false);
                case DeviceInfoType.VLT_StatusLine2:
                    return _languageService.GetText(statusLines.StatusLine2, false);
                case DeviceInfoType.VLT_StatusLine3:
                    return _languageService.GetText(statusLines.StatusLine3, false);
                case DeviceInfoType.VLT_AlarmLine:
                    // Unlike the status lines, the alarm text is not looked up through the
                    // language service.
                    return statusLines.AlarmText;
                default:
                    return base.GetInfo(type);
            }
        }
    }
}
