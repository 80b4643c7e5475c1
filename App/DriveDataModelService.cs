using System;
using System.Collections.Generic;
using System.Linq;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Model;
using GARDEZO.Core.Platform;
using GARDEZO.Core.Platform.Data;
using GARDEZO.Core.Platform.Data.Collection;
using GARDEZO.Core.Platform.IO;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;
using GARDEZO.Core.Transport.DDCP.Language;
using GARDEZO.Core.Variable;
using IMenuElement = GARDEZO.Core.Drive.Data.IMenuElement;

namespace App
{
   /// <summary>
   /// Implements a <see cref="IDataModelService"/> service, which uses
   /// the <see cref="IDDCPDataModelService"/> to access parameter menu information.
   /// </summary>
   public class DriveDataModelService : IDataModelService
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="DriveDataModelService"/> class.
      /// </summary>
      /// <param name="ddcpProtocol"><see cref="IDDCPSyncProtocol"/> instance.</param>
      /// <param name="ddcpDataModelService"><see cref="ICachedDDCPDataModelService"/> instance.</param>
      /// <param name="variableValueService"><see cref="ICachedVariableValueService"/> instance.</param>
      /// <param name="languageService"><see cref="ILanguageService"/> instance.</param>
      /// <param name="parameterReferenceFactory"><see cref="IReferenceFactory"/> instance.</param>
      /// <param name="logger"><see cref="ILogger"/> instance.</param>
      /// <param name="devEnv">Flag if this class is in an dev environment.</param>
      public DriveDataModelService(IDDCPSyncProtocol ddcpProtocol,
                                   ICachedDDCPDataModelService ddcpDataModelService,
                                   ICachedVariableValueService variableValueService,
                                   ILanguageService languageService,
                                   IReferenceFactory parameterReferenceFactory,
                                   ILogger logger,
                                   bool devEnv = true)
      {
         _ddcpProtocol = ddcpProtocol;
         _ddcpDataModelService = ddcpDataModelService;
         _languageService = languageService;
         _variableValueService = variableValueService;
         _parameterReferenceFactory = parameterReferenceFactory;
         _logger = logger;
         // devEnv is passed to DataCodec.ReadValue when decoding the pre-1.0 maximum limit.
         _devEnv = devEnv;
      }

      /// <summary>
      /// Get data type of parameter.
      /// </summary>
      /// <param name="dataType">Type of parameter.</param>
      /// <returns>Data type of parameter.</returns>
      public string GetDataTypeName(ushort dataType)
      {
         // An undefined code yields its number as text, following Enum.ToString.
         return ((FcDataType) dataType).ToString();
      }

      #region IDataModelService implementation Part 1

      /// <summary>
      /// Root menu of <see cref="IDataModelService"/>.
      /// </summary>
      /// <param name="menuType">Main or quick: decide which menu to use as root.</param>
      /// <param name="supportArchive">No support backup.</param>
      /// <param name="progress">No support progress information.</param>
      /// <returns>Root menu of <see cref="IDataModelService"/>.</returns>
      public IList<IMenuElement> GetRootMenu(MenuType menuType = MenuType.Main, IArchive supportArchive = null, Progress progress = null)
      {
         // Main uses menu number 0 and Quick uses 10000. Any other menu type returns null.
         switch (menuType)
         {
            case MenuType.Main:
               return GetRootMenu(_parameterReferenceFactory.CreateDdcpReference(0, 0, 0));
            case MenuType.Quick:
               return GetRootMenu(_parameterReferenceFactory.CreateDdcpReference(10000, 0, 0));
         }

         return null;
      }

      /// <summary>
      /// Gets menu items of a menu, which is specified by the given parameter reference.
      /// </summary>
      /// <param name="reference">Reference to parameter with menu number.</param>
      /// <returns>Menu items of a menu.</returns>
      public IList<IMenuElement> GetRootMenu(IReference reference)
      {
         return GetMenu(reference, EntryType.Error);
      }

      /// <summary>
      /// Gets menu items of a menu, which is specified by the given parameter reference.
      /// </summary>
      /// <param name="reference">Reference to parameter with menu number.</param>
      /// <returns>Menu items of a menu.</returns>
      public IList<IMenuElement> GetMenu(IMenuElement reference)
      {
         // Elements that are not MenuElement are treated as EntryType.Error, which selects the
         // generic child lookup.
         EntryType entryType = (reference as MenuElement)?.ElementType ?? EntryType.Error;

         return GetMenu(reference.Reference, entryType);
      }

      /// <summary>
      /// Gets menu items of a menu, which is specified by the given parameter reference.
      /// </summary>
      /// <param name="reference">Reference to parameter with menu number.</param>
      /// <param name="entryType">Type of search.</param>
      /// <returns>Menu items of a menu.</returns>
      private IList<IMenuElement> GetMenu(IReference reference, EntryType entryType)
      {
         // Only references whose ReferenceType is IFcReference are accepted. Any other reference
         // type throws before any device access.
         if (reference.ReferenceType != typeof (IFcReference))
         {
            throw new ArgumentException("Reference type must be of type IFcReference.", "reference");
         }

         switch (entryType)
         {
            case EntryType.MenuLoggings:
               // Parameters 20 to 24 each hold the number of a logged parameter. A value of 0
               // marks an unused slot and is skipped.
               var loggingVariableValueReturn = _variableValueService.GetVariableValues(new List<IReference>
                  {
                     _parameterReferenceFactory.CreateDdcpReference(20, 0, 0), // LoggingVariable 1
                     _parameterReferenceFactory.CreateDdcpReference(21, 0, 0), // LoggingVariable 2
                     _parameterReferenceFactory.CreateDdcpReference(22, 0, 0), // LoggingVariable 3
                     _parameterReferenceFactory.CreateDdcpReference(23, 0, 0), // LoggingVariable 4
                     _parameterReferenceFactory.CreateDdcpReference(24, 0, 0), // LoggingVariable 5
                  });
               // If the read fails, the switch breaks and execution falls through to the generic
               // menu children lookup for the given reference.
               if (loggingVariableValueReturn.Ok)
               {
                  var references = new List<IReference>();
                  foreach (IVariableValue value in loggingVariableValueReturn.Value)
                  {
                     if (value != null)
                     {
                        if (value.ValueAsDouble != 0)
                        {
                           // The stored double is truncated to a parameter number. The last
                           // parameter index of the reference is used, because
                           // CreateMenuItemElements is called with true here.
                           references.Add(_parameterReferenceFactory.CreateDdcpReference((ushort)value.ValueAsDouble, 0, 0, 0, true));
                        }
                     }
                  }

                  return CreateMenuItemElements(references, true);
               }
               break;
            case EntryType.MenuMyPersonalMenu:
               // Parameter 25 is read as an array, and each nonzero element names a parameter in
               // the personal menu.
               var personalMenuVariableValuesReturn = _variableValueService.GetVariableValue(_parameterReferenceFactory.CreateDdcpReference(25, 0, 0, 0, true));
               if (personalMenuVariableValuesReturn.Ok)
               {
                  var references = new List<IReference>();
                  for (int i = 0; i < personalMenuVariableValuesReturn.Value.Count; i++)
                  {
                     if (personalMenuVariableValuesReturn.Value[i] != null)
                     {
                        if (personalMenuVariableValuesReturn.Value[i].ValueAsDouble != 0)
                        {
                           references.Add(_parameterReferenceFactory.CreateDdcpReference((ushort) personalMenuVariableValuesReturn.Value[i].ValueAsDouble, 0, 0, 0, true));
                        }
                     }
                  }

                  return CreateMenuItemElements(references, false);
               }
               break;
            // Unlike the other special menus, this one has no fallback. It always returns the
            // result of the last-changes list, minus zero entries.
            case EntryType.MenuLast10Changes:
               var last10Changes = _ddcpDataModelService.GetLast10Changes();
               var references2 = new List<IReference>();
               for (int i = 0; i < last10Changes.Count; ++i)
               {
                  if (last10Changes[i] != 0)
                  {
                     references2.Add(_parameterReferenceFactory.CreateDdcpReference(last10Changes[i], 0, 0, 0, true));
                  }
               }

               return CreateMenuItemElements(references2, false);
            case EntryType.MenuChangesSinceFactoryReset:
               // Parameter 1593 is read as an array of parameter numbers changed since factory
               // reset. Zero entries are skipped.
               var deviceDocumentationVariableValuesReturn = _variableValueService.GetVariableValue(_parameterReferenceFactory.CreateDdcpReference(1593, 0, 0, 0, true));
               if (deviceDocumentationVariableValuesReturn.Ok)
               {
                  var references = new List<IReference>();
                  for (int i = 0; i < deviceDocumentationVariableValuesReturn.Value.Count; i++)
                  {
                     if (deviceDocumentationVariableValuesReturn.Value[i] != null)
                     {
                        if (deviceDocumentationVariableValuesReturn.Value[i].ValueAsDouble != 0)
                        {
                           references.Add(_parameterReferenceFactory.CreateDdcpReference((ushort) deviceDocumentationVariableValuesReturn.Value[i].ValueAsDouble, 0, 0, 0, true));
                        }
                     }
                  }

                  return CreateMenuItemElements(references, false);
               }
               break;
         }

         // Ordinary menus, and special menus whose read failed, list the children of the menu
         // numbered by the reference.
         var ddcpMenuElements = _ddcpDataModelService.GetMenuChildren(reference.ParameterOrMenuNumber);
         var returnList = new List<IMenuElement>();
         foreach (GARDEZO.Core.Transport.DDCP.DataModel.IMenuElement menuElement in ddcpMenuElements)
         {
            returnList.Add(new MenuElement(menuElement, _languageService, _parameterReferenceFactory));
         }

         return returnList;
      }

      private IList<IMenuElement> CreateMenuItemElements(IList<IReference> references, bool useReferenceLastParameterIndex = false)
      {
         var menuItems = GetMenuItems(references, useReferenceLastParameterIndex);

         var res = new List<IMenuElement>();
         // Null entries, produced for failed text ids or oversized arrays, are dropped. The result
         // can therefore be shorter than references and is not positional.
         foreach (IMenuItem menuItem in menuItems)
         {
            if (menuItem != null)
            {
               res.Add(menuItem);
            }
         }

         return res;
      }

      #endregion

      /// <summary>
      /// Collects indexes of parameters with to much array elements.
      /// </summary>
      /// <param name="references">Collection of <see cref="IParameterReference"/>.</param>
      /// <param name="staticParameterAttributes">Static attributes <see cref="IStaticParameterAttributes"/> of parameters</param>
      /// <param name="maxArrayLength">Max array length = count of sub indexes.</param>
      /// <returns>indexes of parameters.</returns>
      private IList<int> GetParameterIndexWithTooMuchArrayElements(IList<IParameterReference> references,
                                                                   IList<IStaticParameterAttributes> staticParameterAttributes,
                                                                   int maxArrayLength)
      {
         // The returned positions refer to the references list. Entries with no static attributes
         // are never excluded.
         var indexList = new List<int>();

         for (int i = 0; i < references.Count; i++)
         {
            var reference = references[i];

            if (staticParameterAttributes[i] != null)
            {
               if (staticParameterAttributes[i].ArrayLength > maxArrayLength)
               {
                  // to much array elements => we cannot use the low level access
                  indexList.Add(i);
                  _logger.WarningWithFormat("Can't use low level access on: {0}. To much array elements.", reference.ParameterOrMenuNumber);
               }
            }
         }

         return indexList;
      }

      /// <summary>
      /// Get IMenuItems from references.
      /// </summary>
      /// <param name="references"><see cref="IReference"/>.</param>
      /// <returns>List of IMenuItem.</returns>
      public IList<IMenuItem> GetMenuItems(IList<IMenuElement> references)
      {
         // Only non-menu elements are queried. The output list still gets one entry per input
         // element, with null for menus, so callers can match results to inputs by position.
         var refs = new List<IMenuElement>();

         foreach (var reference in references)
            if (!reference.IsMenu)
               refs.Add(reference);

         var parameterReferences = new List<IParameterReference>();
         foreach (var reference in refs)
         {
            if (!reference.IsMenu)
               parameterReferences.Add(new ParameterReference(reference.Reference.ParameterOrMenuNumber,
                  reference.Reference.ParameterIndex,
                  reference.Reference.ParameterSetup)
               {
                  LastParameterIndex = reference.Reference.LastParameterIndex
               });
         }

         // This fills in each reference's Type and default LastParameterIndex, and both later
         // steps rely on them. It must run before the array-length check and the dynamic attribute
         // request.
         IList<IStaticParameterAttributes> staticParameterAttributes = GetStaticParameterAttributesListFromReferences(ref parameterReferences);

         // The limit of 255 matches the byte-sized LastParameterIndex. Longer arrays are excluded
         // from low level access.
         var indexes = GetParameterIndexWithTooMuchArrayElements(parameterReferences, staticParameterAttributes, 255);
         var helper = new OverlayList<IParameterReference>(parameterReferences, indexes, LogLevel2.Error, null);

         var helper2 = new OverlayList<IDynamicParameterAttributes>(_ddcpDataModelService.GetDynamicParameterAttributes(helper), indexes, LogLevel2.Info, null);

         // ddcp 0.x do not support the branch 'parametersinmenu' - so we have to fix the reference of language code
         if (_ddcpProtocol.GetDdcpVersion() < new Version(1, 0))
         {
            for (int i = 0; i < helper.Count; i++)
            {
               if (DataCodec.IsTextType(helper[i].Type))
               {
                  // DDCP0.x returns very strange value for max limit with string reference - it is the max string length in bytes. 
                  // Because of DDCP2.x is the string length defined by array length, we use this information to fix the reference of language code
                  int arrayLength = Convert.ToInt32(DataCodec.ReadValue(helper2[i].ParameterMaxLimit, 0, 4, _devEnv, 0));
                  if (helper[i].LastParameterIndex == arrayLength - 1)
                  {
                     // reset last parameter to default (0)
                     helper[i].LastParameterIndex = 0;
                  }
               }
            }
         }

         var helper3 = new OverlayList<IReference>(CreateReferences(helper), indexes, LogLevel2.Info, null);

         var menuItems = new List<IMenuItem>();
         // index counts only non-menu elements, so it points into refs, parameterReferences and
         // the attribute lists, while i points into the caller's references.
         int index = 0;
         for (int i = 0; i < references.Count; ++i)
         {
            if (references[i].IsMenu)
            {
               menuItems.Add(null);
               continue;
            }

            // Parameters whose array is longer than 255 elements yield null instead of an item,
            // and the position is still consumed.
            if (!indexes.Contains(index))
            {
               // The last index resolved by the attribute lookup and the pre-1.0 correction is
               // written back onto the caller's element reference.
               refs[index].Reference.LastParameterIndex = helper3[index].LastParameterIndex;
               menuItems.Add(new DelegatingMenuItem(refs[index],
                  staticParameterAttributes[index],
                  helper2[index],
                  _variableValueService,
                  _languageService,
                  _ddcpDataModelService,
                  GetParameterStringText(refs[index].Reference),
                  true));
            }
            else
            {
               menuItems.Add(null);
            }

            index++;
         }

         return menuItems;
      }

      /// <summary>
      /// Get IMenuItems from references.
      /// </summary>
      /// <param name="references"><see cref="IReference"/>.</param>
      /// <returns>List of IMenuItem.</returns>
      public IList<IMenuItem> GetMenuItems(IList<IReference> references)
      {
         return GetMenuItems(references, false);
      }

      private IList<IMenuItem> GetMenuItems(IList<IReference> references, bool useReferenceLastParameterIndex)
      {
         List<ushort> parameterNumbers = new List<ushort>();
         foreach (IReference reference in references)
         {
            parameterNumbers.Add(reference.ParameterOrMenuNumber);
         }

         IList<IParameterTextIdResponse> parameterTextIdResponse = _ddcpDataModelService.GetParameterTextIds(parameterNumbers);

         // Only parameters whose text id came back without error are kept, so parameterReferences
         // can be shorter than references. From here on, index tracks that shorter list.
         var parameterReferences = new List<IParameterReference>();
         for (int i = 0; i < references.Count; i++)
         {
            IReference reference = references[i];
            if (parameterTextIdResponse[i].ErrorCode == ParameterError.NoError)
            {
               parameterReferences.Add(new ParameterReference(reference.ParameterOrMenuNumber,
                  reference.ParameterIndex,
                  reference.ParameterSetup)
               {
                  LastParameterIndex = reference.LastParameterIndex
               });
            }
         }

         // An empty input still makes the text id request first, and then returns an empty list.
         if (references.Count == 0)
         {
            return new List<IMenuItem>(references.Count);
         }

         IList<IStaticParameterAttributes> staticParameterAttributes = GetStaticParameterAttributesListFromReferences(ref parameterReferences);

         var indexes = GetParameterIndexWithTooMuchArrayElements(parameterReferences, staticParameterAttributes, 255);
         var helper = new OverlayList<IParameterReference>(parameterReferences, indexes, LogLevel2.Error, null);

         var helper2 = new OverlayList<IDynamicParameterAttributes>(_ddcpDataModelService.GetDynamicParameterAttributes(helper), indexes, LogLevel2.Info, null);

         // ddcp 0.x do not support the branch 'parametersinmenu' - so we have to fix the reference of language code
         if (_ddcpProtocol.GetDdcpVersion() < new Version(1, 0))
         {
            for (int i = 0; i < helper.Count; ++i)
            {
               if (DataCodec.IsTextType(helper[i].Type))
               {
                  // DDCP0.x returns very strange value for max limit with string reference - it is the max string length in bytes. 
                  // Because of DDCP2.x is the string length defined by array length, we use this information to fix the reference of language code
                  int arrayLength = Convert.ToInt32(DataCodec.ReadValue(helper2[i].ParameterMaxLimit, 0, 4, _devEnv, 0));
                  if (helper[i].LastParameterIndex == arrayLength - 1)
                  {
                     // reset last parameter to default (0)
                     helper[i].LastParameterIndex = 0;
                  }
               }
            }
         }

         var menuItems = new List<IMenuItem>();
         int index = 0;
         // This loop assumes the text id responses come back in the same order and count as
         // references. A failed response yields null without advancing index.
         for (int i = 0; i < parameterTextIdResponse.Count; ++i)
         {
            if (parameterTextIdResponse[i].ErrorCode != ParameterError.NoError)
            {
               menuItems.Add(null);
               continue;
            }
            if (!indexes.Contains(index))
            {
               // This changes the caller's IReference in place. Callers passing the same reference
               // objects will see the corrected last index.
               references[i].LastParameterIndex = parameterReferences[index].LastParameterIndex;

               menuItems.Add(new ParameterMenuItem(references[i],
                                          staticParameterAttributes[index],
                                          helper2[index],
                                          _variableValueService,
                                          _languageService,
                                          _ddcpDataModelService,
                                          true,
                                          parameterTextIdResponse[i],
                                          GetParameterStringText(references[i]),
                                          useReferenceLastParameterIndex));
            }
            else
            {
               menuItems.Add(null);
            }

            index++;
         }

         return menuItems;
      }

      private IParameterTextResponse GetParameterStringText(IReference reference)
      {
         // Integer division picks parameter numbers 1900 to 1999. For example, 1934 / 100 = 19.
         // Only these get their string text fetched, and any error yields null.
         if (reference.ParameterOrMenuNumber / 100 == 19)
         {
            IList<IParameterTextResponse> texts = _ddcpDataModelService.GetParameterTexts(new List<ushort> { reference.ParameterOrMenuNumber });
            if (texts[0].ErrorCode == ParameterError.NoError)
            {
               return texts[0];
            }
         }

         return null;
      }

      private IList<IReference> CreateReferences(IList<IParameterReference> references)
      {
         IList<IReference> refs = new List<IReference>();
         foreach (IParameterReference reference in references)
         {
            refs.Add(_parameterReferenceFactory.CreateDdcpReference(reference.ParameterOrMenuNumber,
                                                                    reference.ParameterIndex,
                                                                    reference.ParameterSetup,
                                                                    reference.LastParameterIndex));
         }

         return refs;
      }

      /// <summary>
      /// Get class <see cref="StaticParameterAttributes"/> of a list of <see cref="ParameterReference"/>.
      /// </summary>
      /// <param name="references">Collection of <see cref="ParameterReference"/>.</param>
      /// <returns>Collection of <see cref="StaticParameterAttributes"/>.</returns>
      private IList<IStaticParameterAttributes> GetStaticParameterAttributesListFromReferences(ref List<IParameterReference> references)
      {
         // The cached attributes are assumed to be positional, one per reference in the same
         // order.
         IList<IStaticParameterAttributes> staticParameterAttributes = _ddcpDataModelService.GetStaticParameterAttributesFromCache(references);

         // set opt. data type 
         for (int i = 0; i < staticParameterAttributes.Count; ++i)
         {
            // Type is stored so the pre-1.0 text check can tell text parameters apart.
            references[i].Type = (byte)staticParameterAttributes[i].DataType;
            // A zero last index means "not set". Array parameters then default to their last
            // element, so an ArrayLength of 20 gives 19, while scalars keep 0.
            if (references[i].LastParameterIndex == 0)
            {
               if (staticParameterAttributes[i].ArrayLength > 1)
               {
                  references[i].LastParameterIndex = (byte) (staticParameterAttributes[i].ArrayLength - 1);
               }
            }
         }

         return staticParameterAttributes;
      }

      /// <summary>
      /// Get variables of the given type.
      /// </summary>
      /// <param name="type">Variable type.</param>
      /// <param name="supportArchive">No support backup.</param>
      /// <returns>List of variables.</returns>
      public IEnumerable<GARDEZO.Core.Variable.IVariable> GetVariables(VariableType type, IArchive supportArchive = null)
      {
         throw new NotSupportedException("DDCP model service does not provide a list of all variables.");
      }

      #region IDataModelService implementation Part 2

      /// <summary>
      /// Get parameter restore list.
      /// </summary>
      /// <returns>Restore list.</returns>
      public IList<IRestoreReference> GetParameterRestoreList()
      {
         // The attribute list below is read positionally, so it must line up with this enumeration
         // of ParameterNumbers.
         var lcpRestoreList = _ddcpDataModelService.GetLcpRestoreList(LcpRestoreListType.All);

         var parameterReferences = new List<IParameterReference>();
         foreach (ushort parameterNumber in lcpRestoreList.ParameterNumbers)
         {
            parameterReferences.Add(new ParameterReference(parameterNumber));
         }

         var staticParameterAttributes = _ddcpDataModelService.GetStaticParameterAttributesFromCache(parameterReferences);

         // Membership in these two lists only adds flags. A parameter in both lists gets both
         // flags.
         var powerSizeIndependentList = new List<ushort>(_ddcpDataModelService.GetLcpRestoreList(LcpRestoreListType.OnlyPowerSizeIndependent).ParameterNumbers);
         var safetyOptionList = new List<ushort>(_ddcpDataModelService.GetLcpRestoreList(LcpRestoreListType.OnlyMCB15XSafety).ParameterNumbers);

         var returnList = new List<IRestoreReference>();
         int i = 0;
         foreach (var parameterNumber in lcpRestoreList.ParameterNumbers)
         {
            RestoreParameterFlag restoreParameterFlag = RestoreParameterFlag.None;
            if (powerSizeIndependentList.Contains(parameterNumber))
            {
               restoreParameterFlag |= RestoreParameterFlag.PowerSizeIndependent;
            }

            if (safetyOptionList.Contains(parameterNumber))
            {
               restoreParameterFlag |= RestoreParameterFlag.SafetyOption;
            }

            // Setup flags are added only when the attributes were read without error. Otherwise
            // only the list-based flags apply.
            if (staticParameterAttributes[i].Error == ParameterError.NoError)
            {
               if (staticParameterAttributes[i].NumberOfSetups == SetupType.Commonsetup)
               {
                  restoreParameterFlag |= RestoreParameterFlag.CommonToAllSetupsExceptFactory;
               }

               if (staticParameterAttributes[i].NumberOfSetups == SetupType.Commonsetupfact)
               {
                  restoreParameterFlag |= RestoreParameterFlag.CommonToAllSetups;
               }
            }

            // i advances once per restore parameter, keeping it aligned with
            // staticParameterAttributes.
            ++i;

            returnList.Add(new RestoreReference(parameterNumber, restoreParameterFlag));
         }

         return returnList;
      }

      /// <summary>
      /// Start/Stops the reading of the parameter set (for the backup)
      /// </summary>
      /// <param name="start">Flag if copying should be started/stoped.</param>
      public void StartStopParameterRestore(bool start)
      {
         _ddcpDataModelService.StartStopLcpCopy(start);
      }

      /// <summary>
      /// Sets the drive password after entered the correct password.
      /// </summary>
      /// <param name="password">The correct password.</param>
      /// <returns>True if drive is unlocked. False otherwise.</returns>
      public bool SetPassword(string password)
      {
         uint pw;
         // Empty, negative, non-numeric or out-of-range text returns false without contacting the
         // drive.
         if (uint.TryParse(password, out pw))
         {
            return _ddcpDataModelService.SetPassword(pw);
         }

         return false;
      }

      #endregion

      #region private attributes

      private readonly IDDCPSyncProtocol _ddcpProtocol;
      private readonly ICachedDDCPDataModelService _ddcpDataModelService;
      private readonly ILanguageService _languageService;
      private readonly ICachedVariableValueService _variableValueService;
      private readonly IReferenceFactory _parameterReferenceFactory;
      private readonly ILogger _logger;

      /// <summary>
      /// If true this class runs in DevEnv mode.
      /// </summary>
      private readonly bool _devEnv;

      #endregion

      /// <summary>
      /// Parameter backups are not available over this transport.
      /// </summary>
      public IList<GARDEZO.Core.Common.Return.IServiceReturn<ParameterDto>> RestoreParameterBackup(ParameterBackup backup)
      {
         throw new NotSupportedException();
      }

      public ParameterBackup CreateParameterBackup(IArchive supportArchive = null, bool includeHiddenParameters = true)
      {
         throw new NotSupportedException();
      }
   }
}
