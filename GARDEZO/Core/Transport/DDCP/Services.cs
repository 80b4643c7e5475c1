using System.Collections.Generic;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace GARDEZO.Core.Transport.DDCP
{
    /// <summary>
    /// Reads the parameter model of a DDCP drive.
    /// </summary>
    public interface IDDCPDataModelService
    {
        IList<IParameterChoices> GetParameterChoices(IList<IParameterReference> references);
    }

    /// <summary>
    /// The parameter model of a DDCP drive with its attributes kept once read.
    /// </summary>
    public interface ICachedDDCPDataModelService : IDDCPDataModelService
    {
        IList<ushort> GetLast10Changes();

        IList<IMenuElement> GetMenuChildren(ushort menuNumber);

        IList<IDynamicParameterAttributes> GetDynamicParameterAttributes(IList<IParameterReference> references);

        IList<IStaticParameterAttributes> GetStaticParameterAttributesFromCache(IList<IParameterReference> references);

        IList<IParameterTextIdResponse> GetParameterTextIds(IList<ushort> parameterNumbers);

        IList<IParameterTextResponse> GetParameterTexts(IList<ushort> parameterNumbers);

        IList<IParameterIndexTexts> GetParameterIndexTexts(IList<ushort> parameterNumbers);

        IList<IParameterIndices> GetParameterIndices(IList<ushort> parameterNumbers);

        IList<IParameterReadResponse> ReadParameterValues(IList<IFcReference> references);

        ParameterError WriteParamaterValue(IReference reference, byte[] value);

        ILcpRestoreList GetLcpRestoreList(LcpRestoreListType listType);

        void StartStopLcpCopy(bool start);

        bool SetPassword(uint password);
    }
}

namespace GARDEZO.Core.Transport.DDCP.Alarms
{
    /// <summary>
    /// Alarms, alarm log and status lines of a DDCP drive.
    /// </summary>
    public interface IDDCPAlarmService
    {
        IAlarmResponse GetActiveAlarms();

        IAlarmLogResponse GetAlarmLog();

        IList<IAlarmDescription> GetAlarmTexts();

        IStatusLines GetStatusLines();
    }
}

namespace GARDEZO.Core.Transport.DDCP.Control
{
    /// <summary>
    /// Drives a DDCP drive from the panel keys and the speed reference.
    /// </summary>
    public interface IDDCPDriveControlService
    {
        KeyPressStatus SendKeyboadPress(Keys keys);

        void SetSpeedReference(int reference);

        void GetSpeedReference(out int reference, out int actual);

        bool StartWinking();

        bool StopWinking();

        void SendCloseConnectionIndication();
    }
}

namespace GARDEZO.Core.Transport.DDCP.Wizard
{
    using GARDEZO.Core.Transport.DDCP.Control;

    /// <summary>
    /// Texts of a wizard by text id.
    /// </summary>
    public interface ITranslationDictionary
    {
        string this[ushort textId] { get; }
    }

    /// <summary>
    /// Runs the drive's wizard: start, stop, page description, page moves and parameter values.
    /// </summary>
    public interface IDDCPWizardService
    {
        IStartStopWizardResponse StartWizard();

        IStartStopWizardResponse StopWizard();

        IDescribeWizardPageResponse DescribeWizardPage();

        KeyPressStatus GotoNextWizardScreen(Keys keys);

        IWizardParameterValue ChangeWizardParameterValue(byte wizardParameterNumber, int value, ushort? activeIndex = null);

        IWizardParameterValue ReadWizardParameterValue(byte wizardParameterNumber, ushort? activeIndex = null);
    }

    /// <summary>
    /// The wizard pack a drive sends: its texts in each language the pack holds.
    /// </summary>
    public interface IWizardFile
    {
        IWizardFileHeader Header { get; }

        ITranslationDictionary DefaultTranslationDictionary { get; }

        ITranslationDictionary GetTranslationDictionary(short languageNumber);
    }
}

namespace GARDEZO.Core.Transport.DDCP.Files
{
    /// <summary>
    /// Files read from a DDCP drive.
    /// </summary>
    public interface IDDCPFileService
    {
        IFileTransferData GetFileDataTransferFromDrive(FileType fileType);
    }
}
