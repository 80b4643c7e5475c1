namespace GARDEZO.Core.Common.Return
{
    /// <summary>
    /// Members have no explicit values, so each enum number is its position. The numbers in the
    /// member comments are device-side codes, not these enum values. Add new members only at the
    /// end to keep the existing numbers stable.
    /// </summary>
    public enum ServiceError
    {
        /// <summary>
        /// First member, so it is the default (0) of an unset ServiceError.
        /// </summary>
        Unknown,
        /// <summary>
        /// Comes before the device error region, so its number does not depend on device codes.
        /// </summary>
        UnsupportedArchiveFormat,

        #region slat/welvovia string error messages

        /* resp on telegram level */
        NotAllowed,

        /* invalid cmd level, insufficient rights, wrong state */
        ValueLocked,

        /* no admitted parameter number */
        IdNotFound,

        /* or table leads to, wrong index (proc-ID) */
        NotParameter,

        /* incorrect password */
        ValueIsPasswordProtected,

        /* write error to eeprom */
        EepromError,

        /* full-enhanced eeprom, including erase problems */
        NoSlotFound,

        /* access by index as 'unknown' not allowed */
        UnknownType,

        /* min, max limit must be observed */
        ValueIsOutOfRange,

        /* only individual data length allowed */
        DataLengthError,

        /* denied through data-class */
        UnknownClass,

        /* Cmd out of supported list */
        UnknownCommand,

        /* there is no connection */
        Disconnected,

        /* telegram dropped, amount of bytes in package didn't match the expected number */
        Timeout,

        /* there is no connection */
        Error,

        /* selected command is not implemented in target device */
        NotImplemented,

        /* resource is "locked" for another app. access, e.g. option-card flash loader */
        InUse,

        /* buffer, stack, pool is full */
        BufferFull,

        /* buffer, stack, pool is empty */
        BufferEmpty,

        /* index data (value/number) exceeds the max- or min-number */
        OutOfLimits,

        /* telegram-Cmd out of supported range */
        NotSupported,

        /* resource is 'locked', not initialised or missing, e.g. application or params. set */
        Locked,

        /* key-value, resource is not found in addressed instance/dev */
        NotFound,

        /* locked for manipulation in current mode (RUN mode), e.g. DP-Reset */
        Readonly,

        /* data package has wrong len */
        SizeMismatch,

        /* selected value are locked for changes, e.g. RUN mode */
        ParameterLocked,

        /* or value is out of range, due password protected */
        ParameterOutOfLimits,

        #endregion

        #region safety error codes

        /* 0x110 = 272 */
        Safety_FailedToOpenSafetyObject,
        
        /* 332 = 0x14C */
        Safety_BoardNotInIdleState,
        
        /* 305 */
        Safety_Misc,
        
        /* 306 */
        Safety_Timeout,
        
        /* 316 = 0x13C */
        Safety_PrmNoSccs,
        
        /* 331 = 0x14B */
        Safety_InvalidParamContainer,
        
        /* 323 = 0x143 */
        Safety_Xor,
        
        /* 209 */
        Safety_NoVSEBoard,
        
        /* 320 = 0x140 */
        Safety_InvalidPassword,
        
        /* 322 */
        Safety_CommReject,

        /* 306 */
        ApplicationLoading_MotorRunning,

        /* 1C0 */
        ApplicationLoading_FwInterface_MisMatch,

        /* 1C1 */
        ApplicationLoading_DriveType_MisMatch,

        /* E530 */
        FirmwareFlash_IncomptaibleSystemProgram,
        
        /* E541 */
        FirmwareFlash_IniFileMissing,
        
        /* E546 */
        FirmwareFlash_UnknownTalsatorSyntaxVersion,
        
        /* E613 */
        FirmwareFlash_MotorRunning,
        
        /* E614 */
        FirmwareFlash_FailedToGetPoolEraseString,
        
        /* E619 */
        FirmwareFlash_ResetAndSynFailed,
        
        /* E620 */
        FirmwareFlash_ReadingTargetIdFailed,
        
        /* E627 */
        FirmwareFlash_NoValidFirmwareFound,
        
        /* E630 */
        FirmwareFlash_FailedToSetInitialBaudrate,
        
        /* E631 */
        FirmwareFlash_FailedToSetBaudrate,
        
        /* E635 */
        FirmwareFlash_FailedToEraseTargetPool,
        
        /* E636 */
        FirmwareFlash_FailedToLoadRecord,
        
        /* E640 */
        FirmwareFlash_FailedToSetTalsatorName,
        
        /* E655 */
        FirmwareFlash_UnknownVcxSyntaxVersion,

        /* DD */
        FirmwareFlash_UnsupportedProtocol

        #endregion
    }
}
