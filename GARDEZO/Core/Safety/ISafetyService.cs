using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Safety.ActivityLog;
using GARDEZO.Core.Safety.Container;
using GARDEZO.Core.Safety.Monitoring;

namespace GARDEZO.Core.Safety
{
    /// <summary>
    /// The safety service of a drive's safety board: parameterization, sealed containers,
    /// passwords, state, monitoring and the activity log.
    /// </summary>
    public interface ISafetyService
    {
        IServiceReturn ChangeUserPassword(string password, UserLevel user, string newPassword);

        IServiceReturn<IBoardState> GetBoardState();

        IServiceReturn<ISafetyInfo> GetSafetyInfo();

        IServiceReturn<IVersionInfo> GetVersionInfo();

        IServiceReturn<IMonitoringData> GetRunTimeMonitoringData();

        IServiceReturn<IConfigurationDataContainer> StartParameterization(string password, IConfigurationDataContainer container);

        IServiceReturn<IConfigurationDataContainer> RequestSealedContainer(bool forceRead = false);

        IServiceReturn RequestSealedingOfContainer();

        IServiceReturn EndParameterization();

        IServiceReturn TransferSealedContainer(string password, IConfigurationDataContainer container, bool clearValidationInfo = false);

        IConfigurationDataContainer CreateContainer(byte[] data = null, bool initDefaults = false, int offset = 0);

        IServiceReturn<IList<IActivityLogItem>> ReadActivityLog(short entryCount);

        IServiceReturn<IActivityLogMask> ReadActivityLogMask();

        IServiceReturn<IActivityLogMask> WriteActivityLogMask(IActivityLogMask newMask);
    }

    /// <summary>
    /// Access level of a safety-board password.
    /// </summary>
    public enum UserLevel : byte
    {
        User = 1,
        Service = 2,
        Admin = 3
    }

    /// <summary>
    /// State of the safety board.
    /// </summary>
    public enum BoadState
    {
        Stopped = 0,
        Operational = 1,
        ChangingFromRunToStop = 2,
        FailSafe = 3,
        Operational_Fail = 4,
        FailSafe_Fail = 5
    }

    public interface ISafetyInfo
    {
        bool OPTAF { get; }

        bool VSE { get; }

        bool Fieldbus { get; }

        byte[] Data { get; }
    }

    public interface IMonitoringData
    {
        ISfStatus1 SfStatus1 { get; }

        ISfStatus2 SfStatus2 { get; }

        ISfStatus3 SfStatus3 { get; }

        ISfStatus4 SfStatus4 { get; }

        ISfStatus5 SfStatus5 { get; }

        ISfStatus6 SfStatus6 { get; }

        ISfStatus7 SfStatus7 { get; }

        ISfStatus8 SfStatus8 { get; }

        ISfStatus9 SfStatus9 { get; }

        ISfStatus10 SfStatus10 { get; }

        int SfEncoderSpeed { get; }

        int SfEstimatedSpeed { get; }

        bool ProfiSafeStatusValid { get; }

        IProfiSafeStatus ProfiSafeStatus { get; }
    }

    public interface IVersionInfo
    {
        Version VseFwVersion { get; }

        byte[] Data { get; }
    }

    public interface IBoardState
    {
        BoadState State { get; }
    }

    public interface IConfigurationDataContainer
    {
        IContainerMetaData MetaData { get; }

        ISystemConfigurationList SysConf { get; }

        IConfigurationParameter ConfPar { get; }

        IContainerData Sfunc { get; }

        uint Crc32 { get; }

        byte[] Crc32AsBinary { get; }

        IValidationInformation ValInfo { get; }

        byte[] ContainerAsBinary { get; }

        void UpdateCrc32();
    }
}
