/*
 * Builds a flat, one-level menu of parameter items for the IDataModelService interface.
 * GetRootMenu returns one fixed menu element. On its first call, GetMenu creates one reference for
 * each index in a range and resolves them through GetMenuItems, then keeps the result in
 * m_menuItemCache. GetMenuItemsCached asks the FC data model for each item, reads all current
 * values in one batch call to the variable value service, and pairs each value back with its item.
 * Backup, restore and password members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Model;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Transport.FC.DataModel;
using GARDEZO.Core.Variable;

namespace App
{
  public class MenuDataModelService : IDataModelService
  {
    private readonly IFCDataModelService m_dataModelService;
    private readonly IVariableValueService m_variableValueService;
    private readonly IReferenceFactory m_referenceFactory;
    private ILogger m_logger;
    /// <summary>
    /// GetMenu fills this on its first call. Nothing in this class resets it, so every later
    /// GetMenu call returns the same items whatever reference it is given.
    /// </summary>
    private IList<IMenuItem> m_menuItemCache;

    /// <summary>
    /// The upper end of the index range when the reference's LastParameterIndex is 0.
    /// </summary>
    private const ushort MAX_FUNKTION = 4500;

    public MenuDataModelService(IFCDataModelService dataModelService, IVariableValueService variableValueService, IReferenceFactory referenceFactory, ILogger logger)
    {
      m_dataModelService = dataModelService;
      m_variableValueService = variableValueService;
      m_referenceFactory = referenceFactory;
      m_logger = logger;
    }

    public string GetDataTypeName(ushort dataType)
    {
      return Enum.GetName(typeof(FcDataType), dataType);
    }

    
    /// <summary>
    /// menuType, supportArchive and progress are ignored. The root reference is built with all four
    /// arguments set to zero.
    /// </summary>
    public IList<IMenuElement> GetRootMenu(MenuType menuType = MenuType.Main, IArchive supportArchive = null, Progress progress = null)
    {
      return GetRootMenu(m_referenceFactory.CreateFcReference(0, 0, 0, 0));
    }

    /// <summary>
    /// Returns a list with exactly one element. Its reference is the one GetMenu later reads to get
    /// its index range.
    /// </summary>
    public IList<IMenuElement> GetRootMenu(IReference reference)
    {
      var retVal = new List<IMenuElement>
      {
        new MenuElement3()
        {
          HelpText = EncodedStrings.GetMessage(68938),
          IsMenu = true,
          IsVisible = true,
          MenuIndex = EncodedStrings.GetMessage(679),
          Reference = reference,
          Text = EncodedStrings.GetMessage(68938)
        }
      };
      return retVal;
    }

    public IList<IMenuElement> GetMenu(IMenuElement reference)
    {
      // Only the first call builds the cache. Later calls skip straight to copying it.
      if (m_menuItemCache == null)
      {
        var cacheReferences = new List<IReference>();
        // If the reference's ParameterIndex and LastParameterIndex are both 0, the range is
        // 1..4500, which gives 4500 references. If they are 10 and 20, the range is 10..20, which
        // gives 11 references.
        ushort maxFunktionIndex = reference.Reference.LastParameterIndex == 0 ? MAX_FUNKTION : (ushort)reference.Reference.LastParameterIndex;
        ushort minFunktionIndex = reference.Reference.ParameterIndex == 0 ? (ushort)1 : reference.Reference.ParameterIndex;
        // The counter is an int, so a maxFunktionIndex of ushort.MaxValue still ends this loop.
        for (int funktionIndex = minFunktionIndex; funktionIndex <= maxFunktionIndex; funktionIndex++)
        {
          cacheReferences.Add(m_referenceFactory.CreateFcReference((ushort)funktionIndex, 0, 0, 0));
        }
        m_menuItemCache = GetMenuItems(cacheReferences);
      }
      var retVal = new List<IMenuElement>();
      // Null entries mark items whose lookup failed. They are dropped here, so the result can be
      // shorter than the index range.
      foreach (IMenuItem menuItem in m_menuItemCache) {
        if (menuItem != null)
        	retVal.Add(menuItem);
      }
      return retVal;
    }

    /// <summary>
    /// Collects each element's Reference in order. A null list throws NullReferenceException in the
    /// foreach, whereas the reference overload returns null.
    /// </summary>
    public IList<IMenuItem> GetMenuItems(IList<IMenuElement> elements)
    {
      var references = new List<IReference>();
      foreach (var element in elements)
      {
        references.Add(element.Reference);
      }
      return GetMenuItems(references);
    }

    /// <summary>
    /// A null input gives null. An empty input gives a new empty list without calling any service.
    /// </summary>
    public IList<IMenuItem> GetMenuItems(IList<IReference> references)
    {
      if (references == null)
      {
        return null;
      }

      if (references.Count == 0)
      {
        return new List<IMenuItem>();
      }

      return GetMenuItemsCached(references);
    }

    /// <summary>
    /// Always returns null.
    /// </summary>
    public IEnumerable<IVariable> GetVariables(VariableType type, IArchive supportArchive = null)
    {
      return null;
    }

    /// <summary>
    /// Returns one entry per input reference, in the same order. An entry is null where
    /// GetMenuChildren threw.
    /// </summary>
    private IList<IMenuItem> GetMenuItemsCached(IList<IReference> references)
    {
      IList<IFCMenuItem> fcMenuItemList = new List<IFCMenuItem>();
      foreach (var reference in references)
      {
        m_logger.Debug(string.Format(EncodedStrings.GetMessage(68967), reference.ParameterOrMenuNumber));
        try
        {
          IFCMenuItem fcMenuItem = m_dataModelService.GetMenuChildren(reference.ParameterOrMenuNumber);
          fcMenuItemList.Add(fcMenuItem);
        }
        catch (Exception e)
        {
          m_logger.Error(string.Format(EncodedStrings.GetMessage(69012), reference.ParameterOrMenuNumber),
            e); // Dont rethrow, simply replace the missing menuitem with null below
          fcMenuItemList.Add(null);
        }
      }

      var retVal = new List<IMenuItem>();

      var valueReferenceList = new List<IReference>();
      var datatype = new List<ushort>();
      var conversionIndex = new List<string>();

      // Collects the items whose TextAvailable is set. The loop below gives these items an empty
      // choices list instead of null.
      var readOnlyIndexes = new List<IFCMenuItem>();
      foreach (var fcMenuItem in fcMenuItemList)
      {
        if (fcMenuItem != null)
        {
          // Picks the last array element: NumberOfElements 5 gives 4, and 1 gives 0. The zero
          // check keeps 0 at 0, because 0 - 1 cast to byte would give 255.
          byte arrayIndex = (byte)(fcMenuItem.NumberOfElements == 0 ? fcMenuItem.NumberOfElements : fcMenuItem.NumberOfElements - 1);
          // MenuIndex must parse as a ushort. A non-numeric or out-of-range value throws here, and
          // nothing in this method catches it.
          valueReferenceList.Add(m_referenceFactory.CreateFcReference(ushort.Parse(fcMenuItem.MenuIndex), 0, 0, arrayIndex));
          datatype.Add((ushort)fcMenuItem.DataType);
          // Extended data types get a null conversion index, so the three lists stay the same
          // length.
          if (DataCodec.IsExtendedType((ushort)fcMenuItem.DataType))
          {
            conversionIndex.Add(null);
          }
          else
          {
            conversionIndex.Add(fcMenuItem.ConversionIndex);
          }
          if (fcMenuItem.TextAvailable)
          {
            readOnlyIndexes.Add(fcMenuItem);
          }
        }
      }

      // The three lists hold one entry per non-null item, in item order. The values read here are
      // indexed on the assumption that the service returns them in that same order.
      IServiceReturn<IList<IVariableValue>> variableValues = m_variableValueService.GetVariableValues(valueReferenceList, datatype, conversionIndex);

      // offset counts the null items seen so far, which maps a position in fcMenuItemList to a
      // position in the compact lists. For items [A, null, B], the compact lists are [A, B]; at
      // index 2 the offset is 1, so B takes value 1.
      var offset = 0;
      for (int index = 0; index < fcMenuItemList.Count; index++)
      {
        if (fcMenuItemList[index] == null)
        {
          retVal.Add(null);
          offset++;
        }
        else
        {
          List<FormatConversionPair> choices = null;
          if (readOnlyIndexes.Contains(fcMenuItemList[index]))
          {
            choices = new List<FormatConversionPair>();
          }
          IVariableValue value = variableValues.Value[index - offset];
          retVal.Add(new MenuItem(valueReferenceList[index - offset], fcMenuItemList[index], value, choices));
        }
      }
      return retVal;
    }

    /// <summary>
    /// Parameter backups are not available over this transport.
    /// </summary>
    public IList<IServiceReturn<ParameterDto>> RestoreParameterBackup(ParameterBackup backup)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Like the restore, restore-list and password members around it, this throws
    /// NotSupportedException on every call.
    /// </summary>
    public ParameterBackup CreateParameterBackup(IArchive supportArchive = null, bool includeHiddenParameters = true)
    {
      throw new NotSupportedException();
    }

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
  }
}
