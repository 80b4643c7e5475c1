/*
 * Wraps the core data model service for API version 0. Most calls forward directly; only
 * GetVariableList does work of its own, translating the requested variable type into the core enum
 * before querying, and results come back as core interfaces, not version 0 wrappers.
 */
using System;
using System.Collections.Generic;
using GARDEZO.API.Common.Mapping;
using GARDEZO.API.Resources;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Variable;

namespace GARDEZO.API.V0
{
    /// <summary>
    /// Data model service
    /// </summary>
    /// <inheritdoc cref="Core.Drive.Data.IDataModelService"/>
    public class DataModel : MappableBase<IDataModelService>
    {
        #region Constructor
        /// <summary>
        /// Constructs a new instance
        /// </summary>
        /// <param name="original"></param>
        public DataModel(IDataModelService original)
            : base(original)
        {
        }
        #endregion

        #region Impl. IDataModelService
        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.GetVariables(Core.Drive.Data.VariableType,Core.Platform.IO.Compression.IArchive)"/>
        public IEnumerable<IVariable> GetVariableList(VariableType type, IArchive supportArchive = null)
        {
            // Each accepted value is mapped explicitly to the core Core.Drive.Data.VariableType
            // member of the same name, for example Firmware becomes
            // Core.Drive.Data.VariableType.Firmware.
            switch (type)
            {
                case VariableType.Application:
                    return this.OriginalObject.GetVariables(Core.Drive.Data.VariableType.Application, supportArchive);
                case VariableType.Firmware:
                    return this.OriginalObject.GetVariables(Core.Drive.Data.VariableType.Firmware, supportArchive);
                case VariableType.IVariable:
                    return this.OriginalObject.GetVariables(Core.Drive.Data.VariableType.IVariable, supportArchive);
                default:
                    // Any other value, including an undeclared number cast to the enum, ends here
                    // with InvalidDataException, so the service is never queried with it.
                    throw new System.IO.InvalidDataException(StringResources.UnknownVariableTypeProvided);
            }
        }

        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.GetRootMenu(Core.Drive.Data.MenuType,Core.Platform.IO.Compression.IArchive,Core.Drive.Data.Progress)"/>
        public IList<IMenuElement> GetRootMenu(MenuType menuType = MenuType.Main, IArchive supportArchive = null, Progress progress = null)
        {
            // With no arguments this asks for the Main menu and passes null for the archive and
            // progress; what null means is left to the wrapped service.
            return this.OriginalObject.GetRootMenu(menuType, supportArchive, progress);
        }

        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.GetRootMenu(Core.Common.Reference.IReference)"/>
        public IList<IMenuElement> GetRootMenu(IReference reference)
        {
            return this.OriginalObject.GetRootMenu(reference);
        }

        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.GetMenu(Core.Drive.Data.IMenuElement)"/>
        public IList<IMenuElement> GetMenu(IMenuElement reference)
        {
            return this.OriginalObject.GetMenu(reference);
        }

        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.GetMenuItems(System.Collections.Generic.IList{Core.Drive.Data.IMenuElement})"/>
        public IList<IMenuItem> GetMenuItems(IList<IMenuElement> references)
        {
            // The two GetMenuItems overloads differ only by list element type; the compiler picks
            // one from the list's static type, so a List<IMenuElement> goes to this one and a
            // List<IReference> to the next.
            return this.OriginalObject.GetMenuItems(references);
        }

        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.GetMenuItems(System.Collections.Generic.IList{Core.Common.Reference.IReference})"/>
        public IList<IMenuItem> GetMenuItems(IList<IReference> references)
        {
            // A bare null argument fails to compile as ambiguous between the two overloads; cast
            // it to one list type to choose.
            return this.OriginalObject.GetMenuItems(references);
        }

        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.GetDataTypeName(ushort)"/>
        public string GetDataTypeName(ushort dataType)
        {
            return this.OriginalObject.GetDataTypeName(dataType);
        }

        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.GetParameterRestoreList()"/>
        public IList<IRestoreReference> GetParameterRestoreList()
        {
            return this.OriginalObject.GetParameterRestoreList();
        }

        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.StartStopParameterRestore(bool)"/>
        public void StartStopParameterRestore(bool start)
        {
            // start is passed through unchanged; this wrapper keeps no record of whether a restore
            // is running.
            this.OriginalObject.StartStopParameterRestore(start);
        }


        /// <inheritdoc cref="Core.Drive.Data.IDataModelService.SetPassword(string)"/>
        public bool SetPassword(string password)
        {
            // Returns the wrapped service's bool as is; the password string is passed on without
            // checks or storage here.
            return this.OriginalObject.SetPassword(password);
        }
        #endregion
    }
}
