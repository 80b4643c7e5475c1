/*
 * Entry point to a drive's parameter model. It loads main or quick menu trees, optionally from a
 * support archive and with progress reporting, and resolves menu elements or references to menu
 * items. It also enumerates variables and creates and restores parameter backups.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Drive.Model;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Variable;

namespace GARDEZO.Core.Drive.Data
{
    public enum MenuType
    {
        Main,
        Quick
    }

    public enum VariableType
    {
        Application,
        Firmware,
        IVariable
    }

    public enum Phase
    {
        DatabaseComponent,
        Menu,
        MenuItem
    }

    /// <summary>
    /// Progress callback for GetRootMenu; phase names the stage reported, and current and total are
    /// counters for it.
    /// </summary>
    public delegate void Progress(Phase phase, int current, int total);

    public interface IDataModelService
    {
        string GetDataTypeName(ushort dataType);
        IList<IMenuElement> GetRootMenu(MenuType menuType = MenuType.Main,
                            IArchive supportArchive = null,
                            Progress progress = null);
        IList<IMenuElement> GetRootMenu(IReference reference);
        IList<IMenuElement> GetMenu(IMenuElement reference);

        IList<IMenuItem> GetMenuItems(IList<IMenuElement> references);

        IList<IMenuItem> GetMenuItems(IList<IReference> references);

        IEnumerable<IVariable> GetVariables(VariableType type, IArchive supportArchive = null);

        IList<IRestoreReference> GetParameterRestoreList();

        void StartStopParameterRestore(bool start);

        bool SetPassword(string password);

        /// <summary>
        /// Returns a list of results each carrying a ParameterDto rather than one overall result,
        /// so callers must inspect each entry.
        /// </summary>
        IList<IServiceReturn<ParameterDto>> RestoreParameterBackup(ParameterBackup backup);

        /// <summary>
        /// includeHiddenParameters defaults to true, so a backup taken with default arguments
        /// includes hidden parameters.
        /// </summary>
        ParameterBackup CreateParameterBackup(IArchive supportArchive = null, bool includeHiddenParameters = true);

    }
}
