/*
 * A reference tagged with restore flags. The nonzero members are distinct bits that combine with
 * |, e.g. PowerSizeIndependent | SafetyOption is 3.
 */
using System;
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Drive.Data
{
    [Flags]
    public enum RestoreParameterFlag
    {
        None = 0,
        PowerSizeIndependent = 1,
        SafetyOption = 2,
        CommonToAllSetups = 4,
        CommonToAllSetupsExceptFactory = 8
        
    }

    public interface IRestoreReference : IReference
    {
        RestoreParameterFlag Options { get; }
    }
}
