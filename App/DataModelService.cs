/*
 * Turns a drive's menu database into a tree of menu nodes and parameter items, and uses that tree
 * to back up and restore parameter values. GetRootMenu reads its tables from a shared connection
 * or from a connection opened on an archive for the current application. It then adds submenus
 * from embedded zipped table sets, one for each option board the device reports and one for a
 * password-protected edit/restore menu. CreateParameterBackup rebuilds the tree, flattens it to
 * parameter items, turns them into transfer objects and reads each value through the variable
 * value service. RestoreParameterBackup writes the values back through the same service and
 * retries failed writes once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Drive.Model;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Platform.Data;
using GARDEZO.Core.Platform.Data.Collection;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Variable;

namespace App
{
    /// <summary>
    /// Holds no state between calls apart from the injected services, so every GetRootMenu call
    /// re-reads all tables and embedded resources and builds a fresh tree.
    /// </summary>
    public class DataModelService : IDataModelService
    {
        private readonly IDbConnectionFactory _dbConnectionFactory;
        /// <summary>
        /// Shared connection used whenever no archive is given; methods here never dispose it, only
        /// connections they open on an archive.
        /// </summary>
        private readonly IDbConnection _dbConnection;
        private readonly IVariableValueService _variableValueService;
        private readonly IDeviceInfoService _deviceInfoService;
        /// <summary>
        /// May be null, in which case GetOptionBoards finds no boards and no option-board submenus
        /// are added.
        /// </summary>
        private readonly IInitObject _initObject;
        private readonly IReferenceFactory _referenceFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// Selects the option slot range that is scanned, the edit/restore table variant, and
        /// whether firmware variables are available.
        /// </summary>
        private readonly DeviceType _deviceType;
        /// <summary>
        /// Passed unchanged to the menu nodes and parameter items built here; SubMenu and
        /// MenuContainer do not take it.
        /// </summary>
        private readonly bool _menuItemOption;

        /// <summary>
        /// Stores the dependencies as given, without null checks; menuItemOption defaults to false.
        /// </summary>
        public DataModelService(IDbConnectionFactory dbConnectionFactory, IDbConnection dbConnection,
                                      IVariableValueService variableValueService, IDeviceInfoService deviceInfoService,
                                      IInitObject initObject, DeviceType deviceType, IReferenceFactory referenceFactory,
                                      ILogger logger,
                                      bool menuItemOption = false)
        {
            _dbConnectionFactory = dbConnectionFactory;
            _dbConnection = dbConnection;
            _variableValueService = variableValueService;
            _deviceInfoService = deviceInfoService;
            _initObject = initObject;
            _referenceFactory = referenceFactory;
            _logger = logger;
            _deviceType = deviceType;
            _menuItemOption = menuItemOption;
        }

        /// <summary>
        /// Maps a numeric data type code to its name via IecTypeTable; the variable readers below
        /// use the reverse lookup from name to number.
        /// </summary>
        public string GetDataTypeName(ushort dataType)
        {
            return IecTypeTable.GetTypeName(dataType);
        }

        /// <summary>
        /// Returns a new connection that the caller owns and must dispose; an archive that does not
        /// already implement IDbArchive is wrapped in a DbArchive first.
        /// </summary>
        IDbConnection OpenArchiveConnection(IArchive archive)
        {
            IDbArchive context = archive as IDbArchive;

            if (context == null)
            {
                context = new DbArchive(archive);
            }

            // The connection is requested under the id of the device's current application;
            // GetApplicationId returns an empty string when that number is outside 1 to 10.
            string name = GetApplicationId();
            return context.GetDbConnection(name, _dbConnectionFactory);            
        }

        /// <summary>
        /// Reads a whole table from the shared connection when archive is null. Otherwise it reads
        /// from a temporary archive connection, which is disposed even if the read throws.
        /// </summary>
        public IDataTable ReadDataTable(string tableName, IArchive archive)
        {
            IDbConnection db = archive == null ? _dbConnection : OpenArchiveConnection(archive);
            try
            {               
                return db.GetDataTable(tableName, null);
            }
            finally
            {
                // close an archive db; the shared connection stays open
                if (db != _dbConnection)
                    db.Dispose();
            }

        }

        /// <summary>
        /// Builds the main menu tree. MenuType.Quick is rejected; any other value is accepted but
        /// not otherwise used. When a progress callback is supplied, it is told step n of 7 just
        /// before each of the seven table reads.
        /// </summary>
        public IList<IMenuElement> GetRootMenu(MenuType menuType = MenuType.Main, IArchive supportArchive = null, Progress progress = null)
        {
            if (menuType == MenuType.Quick)
                throw new ArgumentException("MenuType.Quick not supported.");

            IDbConnection db = supportArchive == null ? _dbConnection : OpenArchiveConnection(supportArchive);
            IList<IMenuElement> rootElements = new List<IMenuElement>();
            if (progress != null)
                progress(Phase.DatabaseComponent, 1, 7);
            // Structure drives the tree: each row is either a Menu/BooleanMenu row that opens a
            // group or a Side row that adds an item, and _Depth gives its nesting level. This is
            // the only read that passes a second argument, the string
            // "_ParameterOrder,_Structure".
            IDataTable structure = db.GetDataTable("Structure", "_ParameterOrder,_Structure");
            if (progress != null)
                progress(Phase.DatabaseComponent, 2, 7);
            IDataTable menus = db.GetDataTable("Menus", null);
            if (progress != null)
                progress(Phase.DatabaseComponent, 3, 7);
            IDataTable menuItems = db.GetDataTable("MenuItems", null);
            if (progress != null)
                progress(Phase.DatabaseComponent, 4, 7);
            IDataTable lists = db.GetDataTable("Lists", null);
            if (progress != null)
                progress(Phase.DatabaseComponent, 5, 7);
            IDataTable flags = db.GetDataTable("Flags", null);
            if (progress != null)
                progress(Phase.DatabaseComponent, 6, 7);
            IDataTable booleanFlags = db.GetDataTable("BooleanFlags", null);
            if (progress != null)
                progress(Phase.DatabaseComponent, 7, 7);
            IDataTable productDescription = db.GetDataTable("ProductDescription", null);
            // All tables are read before an archive connection is released. The remaining work uses only
            // the in-memory tables and embedded resources.
            if (db != _dbConnection)
                db.Dispose();

            // Option-board layouts come from the embedded OptionMenu set, one table per board
            // CcId; the embedded StandardMenu set supplies the Lists table passed along with it.
            IDataSet optionDataSet = new TableFile(EmbeddedResources.GetResourceStream(("GARDEZO.Core/Drive/Data/Embedded/Drive/OptionMenu.zip")));
            IDataSet standardDataSet = new TableFile(EmbeddedResources.GetResourceStream(("GARDEZO.Core/Drive/Data/Embedded/Drive/StandardMenu.zip")));

            // Only boards the device reports are keyed, so a slot with no board leaves its menu
            // untouched later.
            Dictionary<TypeOfDevice, IdentificationWrapper> optionBoards = GetOptionBoards();

            // lastParent is the group that new menus attach to, and lastDepth is the depth of the
            // last menu row. menuElement and sideDepth do the same job for Side rows, so menus and
            // items keep separate cursors.
            int parentDepth = 0;
            int lastDepth = 0;
            int sideDepth = 0;
            int menusCounter = 0;
            IMenuGroup lastParent = null;
            IMenuGroup previousMenu = null;
            IMenuGroup menuElement = null;
            bool isEditRestore = false;

            foreach (IDataTableRow menu in structure.Rows)
            {
                // _Depth is converted with Convert.ToInt32, so a null cell counts as depth 0 and a
                // non-numeric one throws.
                parentDepth = Convert.ToInt32(menu["_Depth"]);

                if (menu["_Type"]?.ToString() == "Menu" || menu["_Type"]?.ToString() == "BooleanMenu")
                {
                    // A shallower menu climbs lastParent up one level per depth step. A deeper one
                    // nests under the previous menu, one level only, however many steps deeper it
                    // is. An equal depth keeps the same parent. Example: depths 0, 1, 1, 0 give a
                    // root and two children of it; the fourth row then climbs one level from that
                    // root to its Parent, so it becomes a root again when that Parent is null.
                    if (parentDepth < lastDepth)
                    {
                        for (int i = 0; i < lastDepth - parentDepth; i++)
                        {
                            if (lastParent != null)
                            {
                                lastParent = lastParent.Parent;
                            }
                        }
                    }
                    else if (parentDepth > lastDepth)
                    {
                        lastParent = previousMenu;
                    }

                    // The flag is set before the node exists and consumed right after the node is
                    // attached, so the edit/restore submenu goes into this same menu.
                    if (menu["_MenuType"]?.ToString() == "EditRestoreBackup")
                    {
                        if (menu["_Format"]?.ToString() == "PasswordProtected")
                        {
                            isEditRestore = true;
                        }
                    }

                    // Menu and BooleanMenu rows are treated alike here; each becomes a MenuNode
                    // built from its row and the Lists table.
                    previousMenu = new MenuNode(menu, lists, _variableValueService, _referenceFactory, _menuItemOption);

                    lastDepth = parentDepth;

                    // This method sets MenuIndex only on root menus, as "1", "2", "3" in the order
                    // they appear.
                    if (lastParent == null)
                    {
                        rootElements.Add((IMenuElement)previousMenu);
                        previousMenu.MenuIndex = (menusCounter + 1).ToString() ?? "";
                        menusCounter++;
                    }
                    else
                    {
                        lastParent.AddChild(previousMenu);
                    }

                    if (isEditRestore)
                    {
                        // Builds the edit/restore submenus with the BooleanFlags table, then
                        // clears the flag so later menus are not affected.
                        AddEditRestoreMenu(ref previousMenu, booleanFlags);
                        isEditRestore = false;
                    }

                    // A non-empty _List names a slot for option-board content; AddOptionBoardMenu
                    // ignores names other than OptionCardSlotA to OptionCardSlotE.
                    if (!string.IsNullOrEmpty(menu["_List"]?.ToString()))
                    {
                        IDataTable listTable = standardDataSet["Lists"];
                        AddOptionBoardMenu(menu["_List"]?.ToString(), ref previousMenu, optionBoards, optionDataSet, listTable);
                    }

                    // Following Side rows attach to this menu while their depth is one more than
                    // the menu's depth.
                    menuElement = previousMenu;
                    sideDepth = parentDepth + 1;

                }
                else if (menu["_Type"]?.ToString() == "Side")
                {
                    // A Side row shallower than sideDepth climbs menuElement one level per step; a
                    // deeper one does not descend. Example: after a menu at depth 1, sideDepth is
                    // 2. A Side row at depth 2 joins that menu, while one at depth 1 climbs once
                    // and joins the menu's parent.
                    if (parentDepth < sideDepth)
                    {
                        for (int i = 0; i < sideDepth - parentDepth; i++)
                        {
                            if (menuElement != null)
                            {
                                menuElement = menuElement.Parent;
                            }
                        }
                    }

                    // From here sideDepth follows the Side row itself, so the next item is
                    // compared with the last item's depth rather than the menu's.
                    sideDepth = parentDepth;

                    // New rows become editable parameter items built with MenuItems, and
                    // EditRestore rows become read-only items built with the Menus table. Other
                    // menu types add nothing, and with no current menu the item is dropped.
                    if (menu["_MenuType"]?.ToString() == "New")
                    {
                        menuElement?.AddChild(new ParameterItem(menu, menuItems, lists, flags, booleanFlags, productDescription, _variableValueService, _referenceFactory, _menuItemOption));
                    }
                    else
                        if (menu["_MenuType"]?.ToString() == "EditRestore" && menuElement != null)
                    {
                        menuElement.AddChild(new ReadOnlyParameterItem(menu, menus, lists, flags, booleanFlags, productDescription, _variableValueService, _referenceFactory, _menuItemOption));
                    }
                }
            }

            // Only root menus are returned; every other node is reached through their children.
            return rootElements;
        }

        /// <summary>
        /// Fills a menu that names an option slot with that slot's board layout; the five cases
        /// differ only in the slot key and in the number 1 to 5 given to each parameter item. A
        /// slot without a board returns early and leaves caption and children as they were.
        /// Otherwise the caption becomes "Slot &lt;listName&gt; : &lt;code&gt;" and the layout
        /// table is looked up by the board's CcId.
        /// </summary>
        void AddOptionBoardMenu(string listName, ref IMenuGroup menuGroup,
            Dictionary<TypeOfDevice, IdentificationWrapper> optionBoards, IDataSet optionDataSet, IDataTable listTable)
        {
            switch (listName)
            {
                case "OptionCardSlotA":

                    if (!optionBoards.ContainsKey(TypeOfDevice.OptionCardSlotA))
                        return;

                    menuGroup.SetCaption(string.Format("Slot {0} : {1}", listName, optionBoards[TypeOfDevice.OptionCardSlotA].WelvoviaCode));

                    try
                    {
                        // Any exception from the lookup or from the build is logged with the board
                        // code; submenus added before it stay in the tree.
                        IDataTable optionTable = optionDataSet[optionBoards[TypeOfDevice.OptionCardSlotA].CcId.ToString()];
                        int parentDepth = 0;

                        // temp is the group the next submenu joins, and lastParent is the submenu
                        // built last. Both start at the slot's menu, so leading Side rows and
                        // top-level submenus attach there.
                        IMenuGroup temp = menuGroup;
                        IMenuGroup lastParent = menuGroup;
                        int counter = 1;
                        int parameterCounter = 1;
                        // Rows are taken in table order. Depth is read only for Menu rows, so each
                        // Side row joins the submenu built last.
                        foreach (IDataTableRow optionParameter in optionTable.Rows)
                        {
                            if (optionParameter["_Type"]?.ToString() == "Menu")
                            {
                                int depth = Convert.ToInt32(optionParameter["_Depth"]);

                                // Same depth rules as in GetRootMenu, except that a climb past the
                                // top resets temp to the slot's menu instead of making a root.
                                if (depth < parentDepth)
                                {
                                    for (int i = 0; i < parentDepth - depth; i++)
                                    {
                                        if (temp != null)
                                        {
                                            temp = temp.Parent;

                                        }
                                    }

                                }
                                else if (depth > parentDepth)
                                {
                                    temp = lastParent;
                                }

                                if (temp == null)
                                {
                                    temp = menuGroup;
                                }

                                // counter is shared by all submenus of the board, whatever their
                                // level. Example: in a menu indexed "3", rows at depths 0, 0, 1
                                // give "3.1", "3.2", and then "3.2.3" for the one nested under the
                                // second.
                                lastParent = new SubMenu(optionBoards[TypeOfDevice.OptionCardSlotA].CcId.ToString(), optionParameter, optionDataSet, listTable, string.Format("{0}.{1}", temp.MenuIndex, counter++));
                                parentDepth = depth;
                                temp.AddChild(lastParent);
                            }
                            else if (optionParameter["_Type"]?.ToString() == "Side")
                            {
                                // parameterCounter also runs across the whole board and is not
                                // reset per submenu: after items "3.1.1" and "3.1.2", the first
                                // item under "3.2" is "3.2.3".
                                lastParent?.AddChild(new OptionBoardParameterItem(1, optionBoards[TypeOfDevice.OptionCardSlotA].CcId.ToString(), optionParameter, optionDataSet, listTable, _variableValueService, _referenceFactory, _menuItemOption, string.Format("{0}.{1}", lastParent.MenuIndex, parameterCounter++)));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(string.Format("{0}", optionBoards[TypeOfDevice.OptionCardSlotA].WelvoviaCode), ex);
                    }
                    break;

                // Same build as slot A, keyed on OptionCardSlotB, with item number 2.
                case "OptionCardSlotB":

                    if (!optionBoards.ContainsKey(TypeOfDevice.OptionCardSlotB))
                        return;

                    menuGroup.SetCaption(string.Format("Slot {0} : {1}", listName, optionBoards[TypeOfDevice.OptionCardSlotB].WelvoviaCode));

                    try
                    {
                        IDataTable optionTable = optionDataSet[optionBoards[TypeOfDevice.OptionCardSlotB].CcId.ToString()];
                        int parentDepth = 0;

                        IMenuGroup temp = menuGroup;
                        IMenuGroup lastParent = menuGroup;
                        int counter = 1;
                        int parameterCounter = 1;
                        foreach (IDataTableRow optionParameter in optionTable.Rows)
                        {
                            if (optionParameter["_Type"]?.ToString() == "Menu")
                            {
                                int depth = Convert.ToInt32(optionParameter["_Depth"]);

                                if (depth < parentDepth)
                                {
                                    for (int i = 0; i < parentDepth - depth; i++)
                                    {
                                        if (temp != null)
                                        {
                                            temp = temp.Parent;

                                        }
                                    }

                                }
                                else if (depth > parentDepth)
                                {
                                    temp = lastParent;
                                }

                                if (temp == null)
                                {
                                    temp = menuGroup;
                                }

                                lastParent = new SubMenu(optionBoards[TypeOfDevice.OptionCardSlotB].CcId.ToString(), optionParameter, optionDataSet, listTable, string.Format("{0}.{1}", temp.MenuIndex, counter++));
                                parentDepth = depth;
                                temp.AddChild(lastParent);
                            }
                            else if (optionParameter["_Type"]?.ToString() == "Side")
                            {
                                lastParent?.AddChild(new OptionBoardParameterItem(2, optionBoards[TypeOfDevice.OptionCardSlotB].CcId.ToString(), optionParameter, optionDataSet, listTable, _variableValueService, _referenceFactory, _menuItemOption, string.Format("{0}.{1}", lastParent.MenuIndex, parameterCounter++)));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(string.Format("{0}", optionBoards[TypeOfDevice.OptionCardSlotB].WelvoviaCode), ex);
                    }
                    break;

                // Same build as slot A, keyed on OptionCardSlotC, with item number 3.
                case "OptionCardSlotC":

                    if (!optionBoards.ContainsKey(TypeOfDevice.OptionCardSlotC))
                        return;

                    menuGroup.SetCaption(string.Format("Slot {0} : {1}", listName, optionBoards[TypeOfDevice.OptionCardSlotC].WelvoviaCode));

                    try
                    {
                        IDataTable optionTable = optionDataSet[optionBoards[TypeOfDevice.OptionCardSlotC].CcId.ToString()];
                        int parentDepth = 0;

                        IMenuGroup temp = menuGroup;
                        IMenuGroup lastParent = menuGroup;
                        int counter = 1;
                        int parameterCounter = 1;
                        foreach (IDataTableRow optionParameter in optionTable.Rows)
                        {
                            if (optionParameter["_Type"]?.ToString() == "Menu")
                            {
                                int depth = Convert.ToInt32(optionParameter["_Depth"]);

                                if (depth < parentDepth)
                                {
                                    for (int i = 0; i < parentDepth - depth; i++)
                                    {
                                        if (temp != null)
                                        {
                                            temp = temp.Parent;

                                        }
                                    }

                                }
                                else if (depth > parentDepth)
                                {
                                    temp = lastParent;
                                }

                                if (temp == null)
                                {
                                    temp = menuGroup;
                                }

                                lastParent = new SubMenu(optionBoards[TypeOfDevice.OptionCardSlotC].CcId.ToString(), optionParameter, optionDataSet, listTable, string.Format("{0}.{1}", temp.MenuIndex, counter++));
                                parentDepth = depth;
                                temp.AddChild(lastParent);
                            }
                            else if (optionParameter["_Type"]?.ToString() == "Side")
                            {
                                lastParent?.AddChild(new OptionBoardParameterItem(3, optionBoards[TypeOfDevice.OptionCardSlotC].CcId.ToString(), optionParameter, optionDataSet, listTable, _variableValueService, _referenceFactory, _menuItemOption, string.Format("{0}.{1}", lastParent.MenuIndex, parameterCounter++)));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(string.Format("{0}", optionBoards[TypeOfDevice.OptionCardSlotC].WelvoviaCode), ex);
                    }
                    break;

                // Same build as slot A, keyed on OptionCardSlotD, with item number 4.
                case "OptionCardSlotD":

                    if (!optionBoards.ContainsKey(TypeOfDevice.OptionCardSlotD))
                        return;

                    menuGroup.SetCaption(string.Format("Slot {0} : {1}", listName, optionBoards[TypeOfDevice.OptionCardSlotD].WelvoviaCode));

                    try
                    {
                        IDataTable optionTable = optionDataSet[optionBoards[TypeOfDevice.OptionCardSlotD].CcId.ToString()];
                        int parentDepth = 0;

                        IMenuGroup temp = menuGroup;
                        IMenuGroup lastParent = menuGroup;
                        int counter = 1;
                        int parameterCounter = 1;
                        foreach (IDataTableRow optionParameter in optionTable.Rows)
                        {
                            if (optionParameter["_Type"]?.ToString() == "Menu")
                            {
                                int depth = Convert.ToInt32(optionParameter["_Depth"]);

                                if (depth < parentDepth)
                                {
                                    for (int i = 0; i < parentDepth - depth; i++)
                                    {
                                        if (temp != null)
                                        {
                                            temp = temp.Parent;

                                        }
                                    }

                                }
                                else if (depth > parentDepth)
                                {
                                    temp = lastParent;
                                }

                                if (temp == null)
                                {
                                    temp = menuGroup;
                                }

                                lastParent = new SubMenu(optionBoards[TypeOfDevice.OptionCardSlotD].CcId.ToString(), optionParameter, optionDataSet, listTable, string.Format("{0}.{1}", temp.MenuIndex, counter++));
                                parentDepth = depth;
                                temp.AddChild(lastParent);
                            }
                            else if (optionParameter["_Type"]?.ToString() == "Side")
                            {
                                lastParent?.AddChild(new OptionBoardParameterItem(4, optionBoards[TypeOfDevice.OptionCardSlotD].CcId.ToString(), optionParameter, optionDataSet, listTable, _variableValueService, _referenceFactory, _menuItemOption, string.Format("{0}.{1}", lastParent.MenuIndex, parameterCounter++)));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(string.Format("{0}", optionBoards[TypeOfDevice.OptionCardSlotD].WelvoviaCode), ex);
                    }
                    break;

                // Same build as slot A, keyed on OptionCardSlotE, with item number 5.
                case "OptionCardSlotE":

                    if (!optionBoards.ContainsKey(TypeOfDevice.OptionCardSlotE))
                        return;

                    menuGroup.SetCaption(string.Format("Slot {0} : {1}", listName, optionBoards[TypeOfDevice.OptionCardSlotE].WelvoviaCode));

                    try
                    {
                        IDataTable optionTable = optionDataSet[optionBoards[TypeOfDevice.OptionCardSlotE].CcId.ToString()];
                        int parentDepth = 0;

                        IMenuGroup temp = menuGroup;
                        IMenuGroup lastParent = menuGroup;
                        int counter = 1;
                        int parameterCounter = 1;
                        foreach (IDataTableRow optionParameter in optionTable.Rows)
                        {
                            if (optionParameter["_Type"]?.ToString() == "Menu")
                            {
                                int depth = Convert.ToInt32(optionParameter["_Depth"]);

                                if (depth < parentDepth)
                                {
                                    for (int i = 0; i < parentDepth - depth; i++)
                                    {
                                        if (temp != null)
                                        {
                                            temp = temp.Parent;

                                        }
                                    }

                                }
                                else if (depth > parentDepth)
                                {
                                    temp = lastParent;
                                }

                                if (temp == null)
                                {
                                    temp = menuGroup;
                                }

                                lastParent = new SubMenu(optionBoards[TypeOfDevice.OptionCardSlotE].CcId.ToString(), optionParameter, optionDataSet, listTable, string.Format("{0}.{1}", temp.MenuIndex, counter++));
                                parentDepth = depth;
                                temp.AddChild(lastParent);
                            }
                            else if (optionParameter["_Type"]?.ToString() == "Side")
                            {
                                lastParent?.AddChild(new OptionBoardParameterItem(5, optionBoards[TypeOfDevice.OptionCardSlotE].CcId.ToString(), optionParameter, optionDataSet, listTable, _variableValueService, _referenceFactory, _menuItemOption, string.Format("{0}.{1}", lastParent.MenuIndex, parameterCounter++)));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(string.Format("{0}", optionBoards[TypeOfDevice.OptionCardSlotE].WelvoviaCode), ex);
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds the edit/restore backup layout for this device kind under menuGroup. It uses the
        /// option-board depth rules with three differences: submenus are MenuContainer nodes
        /// without indices, and a container whose target group is null after climbing is built but
        /// not attached. Side rows become SystemParameterMenuItem entries using flagTable, which
        /// GetRootMenu passes as BooleanFlags.
        /// </summary>
        private void AddEditRestoreMenu(ref IMenuGroup menuGroup, IDataTable flagTable)
        {
            // The embedded set is opened again on every call; GetOptionTable picks the table for
            // this device kind.
            IDataTable editRestoreTable = GetOptionTable(new TableFile(EmbeddedResources.GetResourceStream(("GARDEZO.Core/Drive/Data/Embedded/Drive/EditRestoreBackup.zip"))), _deviceType);
            IMenuGroup temp = menuGroup;
            IMenuGroup lastParent = menuGroup;
            int parentDepth = 0;

            foreach (IDataTableRow menu in editRestoreTable.Rows)
            {
                if (menu["_Type"]?.ToString() == "Menu")
                {
                    int depth = Convert.ToInt32(menu["_Depth"]);

                    if (depth < parentDepth)
                    {
                        for (int i = 0; i < parentDepth - depth; i++)
                        {
                            if (temp != null)
                            {
                                temp = temp.Parent;
                            }
                        }
                    }
                    else if (depth > parentDepth)
                    {
                        temp = lastParent;
                    }

                    lastParent = new MenuContainer(menu);
                    parentDepth = depth;

                    if (temp != null)
                    {
                        temp.AddChild(lastParent);
                    }

                }
                else if (menu["_Type"]?.ToString() == "Side")
                {
                    // Side rows before the first Menu row attach to menuGroup itself, because
                    // lastParent starts there; items under a detached container stay out of the
                    // tree.
                    lastParent?.AddChild(new SystemParameterMenuItem(menu, flagTable, _variableValueService, _referenceFactory, _menuItemOption));
                }
            }
        }

        /// <summary>
        /// Looking up a root menu by reference is not provided; this overload throws
        /// unconditionally.
        /// </summary>
        public IList<IMenuElement> GetRootMenu(IReference reference)
        {
            throw new NotSupportedException("Not supported.");
        }

        /// <summary>
        /// Returns the children of a menu element, or null when the element is not an IMenu.
        /// </summary>
        public IList<IMenuElement> GetMenu(IMenuElement reference)
        {
            IMenu menu = reference as IMenu;
            if (menu == null)
                return null;
            return menu.Children;
        }

        /// <summary>
        /// Casts each element with as, so an element that is not an IMenuItem gives a null entry;
        /// the result keeps the input's order and length.
        /// </summary>
        public IList<IMenuItem> GetMenuItems(IList<IMenuElement> references)
        {
            List<IMenuItem> items = new List<IMenuItem>();
            foreach (IMenuElement element in references)
            {
                items.Add(element as IMenuItem);
            }
            return items;
        }

        public IList<IMenuItem> GetMenuItems(IList<IReference> references)
        {
            throw new NotSupportedException("Not supported.");
        }

        /// <summary>
        /// Application variables come from the Menus table of the shared or archive database.
        /// Firmware variables come from an embedded table and only for NXP devices. Every other
        /// type throws NotSupportedException.
        /// </summary>
        public IEnumerable<IVariable> GetVariables(VariableType type, IArchive supportArchive = null)
        {
            switch (type)
            {
                case VariableType.Application:
                    return ReadApplicationVariables(supportArchive);
                case VariableType.Firmware:
                    if (_deviceType == DeviceType.NXP)
                        return ReadFirmwareVariables();
                    throw new NotSupportedException(string.Format("{0} variables are not supported for this device or firmware.", type));
                case VariableType.IVariable:
                    throw new NotSupportedException(string.Format("{0} variables are not supported for this device or firmware.", type));
                default:
                    throw new NotSupportedException(string.Format("{0} variables are not supported for this device or firmware.", type));
            }
        }

        /// <summary>
        /// Not provided by this service; throws NotSupportedException, as do
        /// StartStopParameterRestore and SetPassword below.
        /// </summary>
        public IList<IRestoreReference> GetParameterRestoreList()
        {
            throw new NotSupportedException();
        }

        public void StartStopParameterRestore(bool start)
        {
            throw new NotSupportedException();
        }

        public bool SetPassword(string password)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes every parameter of the backup in two passes; those whose write fails on the first
        /// pass are retried once after all the others. Example: with p1, p2, p3 where p2 fails, the
        /// result holds p1, p3 and then the retry result for p2. Its length equals the backup's
        /// count whether or not the retry succeeds.
        /// </summary>
        public IList<IServiceReturn<ParameterDto>> RestoreParameterBackup(ParameterBackup backup)
        {
            List<IServiceReturn<ParameterDto>> returns = new List<IServiceReturn<ParameterDto>>();
            List<ParameterDto> parametersToRestore = new List<ParameterDto>();

            _logger.DebugWithFormat("Restoring {0} parameters.", backup.Parameters.Count);

            foreach (ParameterDto parameter in backup.Parameters)
            {
                IServiceReturn<ParameterDto> tmp = RestoreParameter(parameter);
                if (!tmp.Ok)
                {
                    parametersToRestore.Add(parameter);
                    continue;
                }    
                returns.Add(tmp);
            }

            if (parametersToRestore.Count > 0)
            {
                _logger.DebugWithFormat("{0} parameters not restored.", parametersToRestore.Count);

                // Retries run in backup order, each once; a second failure is returned as it is.
                foreach (ParameterDto parameterToRestore in parametersToRestore)
                {
                    _logger.DebugWithFormat("Retry restoring {0}. {1}.", parameterToRestore.Reference.Id, parameterToRestore.Name);
                    returns.Add(RestoreParameter(parameterToRestore));
                }
            }

            return returns;
        }

        /// <summary>
        /// Builds a backup from the current menu tree and reads each value from the device; hidden
        /// parameters are included by default. A value that cannot be read leaves Value and
        /// BinaryValue as CreateParameterDtos left them, and the parameter is still included.
        /// </summary>
        public ParameterBackup CreateParameterBackup(IArchive supportArchive = null, bool includeHiddenParameters = true)
        {
            List<IMenuElement> parameters = CollectParameters(supportArchive: supportArchive, includeHiddenParameters: includeHiddenParameters);
            IList<IMenuItem> items = GetMenuItems(parameters);
            IList<ParameterDto> backupParameters = CreateParameterDtos(items);
            try
            {
                foreach (ParameterDto parameter in backupParameters)
                {
                    ParameterType type = parameter.Type;

                    IReference reference;

                    // The addresses mirror RestoreParameter, except that a plain parameter is
                    // addressed only by Id, without RestoreParameter's fallback to Index when Id
                    // is 0.
                    switch (type)
                    {
                        case ParameterType.Parameter:
                            reference = new DdcpParameterAddress(parameter.Reference.Id);
                            break;
                        case ParameterType.SystemParameter:
                            // System parameters are addressed by Index with the system flag set
                            // and slot 0 (byte.MinValue); option-board parameters by Index and
                            // their own slot.
                            reference = new DdcpParameterAddress(parameter.Reference.Index, true, byte.MinValue);
                            break;
                        case ParameterType.OptionBoardParameter:
                            reference = new DdcpParameterAddress(parameter.Reference.Index, false, parameter.Reference.Slot);
                            break;
                        default:
                            continue;
                    }

                    IServiceReturn<IVariableValue> value = _variableValueService.GetVariableValue(reference, parameter.DataType, parameter.Format);

                    if (value.Ok)
                    {
                        parameter.Value = value.Value.ValueAsString;
                        parameter.BinaryValue = value.Value.ValueAsBinary;
                    }
                }

                ParameterBackup backup = new ParameterBackup
                {
                    CreatedUtc = DateTime.UtcNow,
                    Parameters = backupParameters
                };

                return backup;

            }
            finally
            {
                // Runs on success and on failure, so the count is logged even when a read throws
                // partway.
                _logger.DebugWithFormat("Creating backup containing {0} parameters.", backupParameters.Count);
      
            }

        }
        /// <summary>
        /// Maps the device type to the kind name used to select rows in the Options table; NXP and
        /// any unlisted type share the ComboCooled name.
        /// </summary>
        static string GetOptionKindName(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.NXL:
                    return "LiquidCooled";
                case DeviceType.NXS:
                    return "AirCooled";
                case DeviceType.NXP:
                default:
                    return "ComboCooled";
            }
        }

        /// <summary>
        /// Returns the id of the application the device reports as current. The number is read with
        /// Convert.ToByte: a null value gives 0 and so an empty id, 0 or 11 to 255 also give an
        /// empty id, and non-numeric text or a number above 255 throws.
        /// </summary>
        private string GetApplicationId()
        {
            string text = string.Empty;
            switch (Convert.ToByte(_deviceInfoService.GetInfo(DeviceInfoType.NX_Application_CurrentApplication)))
            {
                case 1:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application1_Id);
                    break;
                case 2:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application2_Id);
                    break;
                case 3:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application3_Id);
                    break;
                case 4:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application4_Id);
                    break;
                case 5:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application5_Id);
                    break;
                case 6:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application6_Id);
                    break;
                case 7:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application7_Id);
                    break;
                case 8:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application8_Id);
                    break;
                case 9:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application9_Id);
                    break;
                case 10:
                    text = _deviceInfoService.GetInfo(DeviceInfoType.NX_Application10_Id);
                    break;
            }
            return text;
        }

        /// <summary>
        /// Collects the boards that the init object reports in this device's slot range. The range
        /// is OptionCardSlotA through OptionCardSlotE in enum order, or only OptionCardSlotB
        /// through OptionCardSlotC for NXL. The loop steps the enum by one, so every enum value
        /// between the bounds is probed.
        /// </summary>
        private Dictionary<TypeOfDevice, IdentificationWrapper> GetOptionBoards()
        {
            TypeOfDevice typeOfDevice = TypeOfDevice.OptionCardSlotA;
            TypeOfDevice typeOfDevice2 = TypeOfDevice.OptionCardSlotE;
            if (_deviceType == DeviceType.NXL)
            {
                typeOfDevice = TypeOfDevice.OptionCardSlotB;
                typeOfDevice2 = TypeOfDevice.OptionCardSlotC;
            }
            Dictionary<TypeOfDevice, IdentificationWrapper> dictionary = new Dictionary<TypeOfDevice, IdentificationWrapper>();
            for (TypeOfDevice typeOfDevice3 = typeOfDevice; typeOfDevice3 <= typeOfDevice2; typeOfDevice3++)
            {
                IIdentificationStructure identificationStructure;
                short num;
                // Slots whose GetDeviceData call returns false are left out; the out short is not
                // used.
                if (_initObject != null && _initObject.GetDeviceData(typeOfDevice3, out identificationStructure, out num))
                {
                    dictionary.Add(typeOfDevice3, new IdentificationWrapper(identificationStructure));
                }
            }
            return dictionary;
        }



        /// <summary>
        /// Finds the Options row whose _OptionKindName matches the device kind and opens the table
        /// named in its _FileName column; only the first match is used. Example: for NXS, the row
        /// with AirCooled is taken.
        /// </summary>
        static IDataTable GetOptionTable(IDataSet dataSet, DeviceType deviceType)
        {
            object obj = dataSet["Options"].Rows.Select("_OptionKindName", GetOptionKindName(deviceType), SelectQuery.Equals)[0]["_FileName"];
            string tableName = ((obj != null) ? obj.ToString() : null);
            return dataSet[tableName];
        }

        /// <summary>
        /// Reads firmware variable definitions from an embedded table; each row gives name, IEC
        /// type name, size and format. Any exception ends the read without being reported, and the
        /// variables built before it are returned. The stream is closed in either case.
        /// </summary>
        protected IEnumerable<IVariable> ReadFirmwareVariables()
        {
            Stream stream = null;
            List<IVariable> list = new List<IVariable>();
            try
            {
                stream = EmbeddedResources.GetResourceStream(("GARDEZO.Core/Drive/Data/Embedded/Drive/FirmwareVariables.zip"));
                IDataSet dataSet = new TableFile(stream);
                // Only the Firmware table of the set is read.
                IDataTable dataTable = dataSet["Firmware"];
                if (dataTable.Rows.Count > 0)
                {
                    foreach (IDataTableRow dataRow in dataTable.Rows)
                    {
                        short num = short.Parse(dataRow["DataSize"].ToString());
                        ushort dataType = IecTypeTable.GetTypeNumber(dataRow["VariableDataType"].ToString());
                        list.Add(new DeviceVariable(dataRow["VariableName"].ToString(), dataType, num, dataRow["VariableFormat"].ToString()));
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// Builds variables from the Menus table, keeping only rows whose _DataSize parses to more
        /// than 0. _Format gives the type name and _TextKey is passed as the fourth argument. A
        /// non-numeric _DataSize throws, and a null table gives an empty list.
        /// </summary>
        protected IEnumerable<IVariable> ReadApplicationVariables(IArchive archive = null)
        {
            List<IVariable> list = new List<IVariable>();
            IDataTable dataTable = null;
            IDbConnection dbConnection = (archive == null ? _dbConnection : OpenArchiveConnection(archive)) as IDbConnection;
            dataTable = dbConnection.GetDataTable("Menus", null);
            if (dataTable != null)
            {
                if (dataTable.Rows.Count > 0)
                {
                    int num = 0;
                    while (num < dataTable.Rows.Count)
                    {
                        IDataTableRow row = dataTable.Rows[num];
                        short num2 = short.Parse(row["_DataSize"].ToString());
                        if (num2 > 0)
                        {
                            ushort dataType = IecTypeTable.GetTypeNumber(row["_Format"].ToString());
                            list.Add(new DeviceVariable(row["_Text"].ToString(), dataType, num2, row["_TextKey"].ToString()));
                        }
                        num++;
                    }
                }
            }
            return (IEnumerable<IVariable>)list;
        }

        /// <summary>
        /// Writes one parameter value and reports the outcome with the parameter attached. A plain
        /// parameter is addressed by Id when Id is non-zero; otherwise it is addressed by Index,
        /// with the second address argument set when Index is negative. Example: Id 0 and Index -5
        /// give an address from -5 with that argument true, while Id 102 uses 102 alone.
        /// </summary>
        private IServiceReturn<ParameterDto> RestoreParameter(ParameterDto parameter)
        {
            _logger.DebugWithFormat("Restoring parameter '{0}', value '{1}'.", parameter.Name, parameter.Value);

            ParameterType type = parameter.Type;

            IReference reference;
            switch (type)
            {
                case ParameterType.Parameter:
                    reference = parameter.Reference.Id != 0 ? new DdcpParameterAddress(parameter.Reference.Id) : new DdcpParameterAddress(parameter.Reference.Index, parameter.Reference.Index < 0, byte.MinValue);
                    break;
                case ParameterType.SystemParameter:
                    reference = new DdcpParameterAddress(parameter.Reference.Index, true, byte.MinValue);
                    break;
                case ParameterType.OptionBoardParameter:
                    reference = new DdcpParameterAddress(parameter.Reference.Index, false, parameter.Reference.Slot);
                    break;
                // An unknown type yields a failed result with no value attached, unlike the
                // null-value case below, which attaches the parameter.
                default:
                    _logger.WarningWithFormat("Parameter not restored: '{0}/{1}/{2}'.", parameter.Reference.Id, parameter.Name, parameter.Type);
                    return new ServiceResult2<ParameterDto>
                    {
                        Ok = false,
                        Value = null
                    };
            }

            if (parameter.Value == null)
            {
                _logger.WarningWithFormat("Parameter not restored, value is null: '{0}/{1}'.", parameter.Reference.Id, parameter.Name);
                return new ServiceResult2<ParameterDto>
                {
                    Ok = false,
                    Value = parameter
                };
            }

            // Only the text form of the saved value is written; it is assigned to a fresh value
            // object built from the parameter's data type and format.
            IVariableValue variableValue = _variableValueService.CreateVariableValue(parameter.DataType, null, 0, 0, parameter.Format, reference);
            variableValue.ValueAsString = parameter.Value;
            IServiceReturn value = _variableValueService.SetVariableValue(reference, variableValue);

            if (!value.Ok)
            {
                _logger.WarningWithFormat("Parameter not restored: '{0}/{1}/{2}/{3}/{4}'.", parameter.Type, parameter.Reference.Index, parameter.Reference.Id, parameter.Name, parameter.Value);
            }

            // The result's status comes from the write's return, and Value is the parameter
            // whether or not the write succeeded.
            return new ServiceResult2<ParameterDto>(value)
            {
                Value = parameter
            };
        }

        /// <summary>
        /// Turns menu items into backup entries and skips items that are not plain, system or
        /// option-board parameters. Id is filled only when Identifier parses as a short: "12" sets
        /// 12, while "P12" leaves it unset, and option-board entries never get an Id. An exception
        /// while building one entry is logged, and only that entry is dropped.
        /// </summary>
        private IList<ParameterDto> CreateParameterDtos(IList<IMenuItem> menuItems)
        {
            List<ParameterDto> list = new List<ParameterDto>();

            foreach (IMenuItem menuItem in menuItems)
            {
                MenuItemType type = menuItem.Type;
                ParameterType parameterType;
                switch (type)
                {
                    case MenuItemType.Parameter:
                        parameterType = ParameterType.Parameter;
                        break;
                    case MenuItemType.SystemParameter:
                        parameterType = ParameterType.SystemParameter;
                        break;
                    case MenuItemType.OptionBoardParameter:
                        parameterType = ParameterType.OptionBoardParameter;
                        break;
                    default:
                        continue;
                }

                try
                {
                    ParameterDto parameter = new ParameterDto
                    {
                        Name = menuItem.Text,
                        Format = menuItem.Format,
                        DataType = menuItem.DataType,
                        Type = parameterType,
                        Reference = new Reference()
                    };

                    switch (parameterType)
                    {
                        case ParameterType.Parameter:
                            short id;
                            if (short.TryParse(menuItem.Identifier, out id))
                            {
                                parameter.Reference.Id = id;
                            }
                            parameter.Reference.Index = menuItem.Reference.Index;
                            break;
                        case ParameterType.SystemParameter:
                            short parameterId;
                            if (short.TryParse(menuItem.Identifier, out parameterId))
                            {
                                parameter.Reference.Id = parameterId;
                            }
                            parameter.Reference.Index = menuItem.Reference.Index;
                            parameter.Reference.IsSystem = true;
                            break;
                        case ParameterType.OptionBoardParameter:
                            parameter.Reference.Index = menuItem.Reference.Index;
                            parameter.Reference.Slot = menuItem.Reference.Slot;
                            break;
                    }

                    list.Add(parameter);
                }
                catch (Exception ex)
                {
                    _logger.Error(string.Format("Failed packing parameter: '{0}/{1}'.", menuItem.Text, ex.Message));
                }
            }

            return list;
        }

        /// <summary>
        /// Walks the tree depth-first and returns the leaf elements in menu order. The top-level
        /// call rebuilds the whole tree through GetRootMenu, and deeper calls read children with
        /// GetMenu. A hidden menu is skipped together with its whole subtree unless
        /// includeHiddenParameters is set.
        /// </summary>
        private List<IMenuElement> CollectParameters(IMenuElement parent = null, IArchive supportArchive = null, bool includeHiddenParameters = false)
        {
            List<IMenuElement> list = new List<IMenuElement>();
            foreach (IMenuElement menuElement in ((parent == null) ? GetRootMenu(MenuType.Main, supportArchive) : GetMenu(parent)))
            {
                if (!menuElement.IsVisible && !includeHiddenParameters)
                {
                    continue;
                }
                if (menuElement.IsMenu)
                {
                    list.AddRange(CollectParameters(menuElement, supportArchive, includeHiddenParameters));
                }
                else
                {
                    list.Add(menuElement);
                }
            }
            return list;
        }
    }
}
