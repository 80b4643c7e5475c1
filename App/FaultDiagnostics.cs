using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Drive.Data;
using System;
using System.Collections.Generic;

namespace App
{
	/// <summary>
	/// Class FaultDiagnostics.
	/// </summary>
	/// <seealso cref="GARDEZO.Core.Drive.Fault.IFaultDiagnostics" />
	public class FaultDiagnostics : GARDEZO.Core.Drive.Fault.IFaultDiagnostics
    {
        readonly IDataModelService dataModelService;
        readonly IReferenceFactory referenceFactory;
        readonly ILogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="FaultDiagnostics" /> class.
        /// </summary>
        /// <param name="dataModelService">The data model service.</param>
        /// <param name="referenceFactory">The reference factory.</param>
        /// <param name="logger">The logger.</param>
        public FaultDiagnostics(IDataModelService dataModelService, IReferenceFactory referenceFactory
            , ILogger logger)
        {
            this.dataModelService = dataModelService;
            this.referenceFactory = referenceFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Gets the fault menu.
        /// </summary>
        /// <param name="faults">The faults.</param>
        /// <returns>IMenu.</returns>
        /// <exception cref="NotImplementedException"></exception>
        public IServiceReturn<IMenu> GetFaultMenu(GARDEZO.Core.Drive.Fault.Faults faults)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the fault list.
        /// </summary>
        /// <param name="faults">The faults.</param>
        /// <returns>IServiceReturn&lt;IList&lt;FaultStructure&gt;&gt;.</returns>
        /// <exception cref="NotImplementedException"></exception>
        public IServiceReturn<IList<IFaultStructure>> GetFaultList(GARDEZO.Core.Drive.Fault.Faults faults)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the active faults.
        /// </summary>
        /// <param name="faults">The faults.</param>
        /// <returns>IList&lt;FaultMessage&gt;.</returns>
        /// <exception cref="NotImplementedException"></exception>
        public IServiceReturn<IList<IFaultElement>> GetFaults(GARDEZO.Core.Drive.Fault.Faults faults)
        {
            List<IFaultElement> faultMessages = new List<IFaultElement>();
            // Only active faults are supported; asking for history throws.
            if (faults == GARDEZO.Core.Drive.Fault.Faults.History)
            {
                throw new NotImplementedException(EncodedStrings.DecodeString(68825));
            }
            // Get all the faults from the drive

            IList<IMenuItem> faultItems = dataModelService.GetMenuItems(new List<IReference>
            {
                referenceFactory.CreateFcReference(1530), // FAULT_MCG      
                referenceFactory.CreateFcReference(1531), // FAULT_LABEL    
                referenceFactory.CreateFcReference(1532), // FAULT_TIMESTAMP
            });

            var all = faultItems;
            // All three parameter groups must come back, or no faults are reported.
            if (all.Count != 3 || null == all[0] || null == all[1] || null == all[2])
            {
                return new ServiceResult2<IList<IFaultElement>> { Ok = false };
            }
            // The code, label and timestamp groups are read in parallel by position, so all must
            // hold at least as many elements as the first.
            for (int i = 0; i < all[0].Value.Count; ++i)
            {
                // A zero code marks an empty fault slot and is skipped.
                if ((ushort)all[0].Value[i].ValueAsDouble == 0)
                {
                    continue;
                }
                // The timestamp text is joined directly to the timestamp unit, with no separator.
                faultMessages.Add(new AlarmFaultElement(
                    all[0].Value[i].ValueAsString,
                    all[1].Value[i].ValueAsString,
                    all[2].Value[i].ValueAsString + all[2].Unit));
            }

            return new ServiceResult2<IList<IFaultElement>> { Ok = true, Value = faultMessages };
        }
    }
}
