namespace GARDEZO.Core.Common.Reference
{
    public interface IReferenceFactory
    {
        /// <summary>
        /// All optional arguments default to 0 or false, leaving only the number required.
        /// </summary>
        IReference CreateDdcpReference(ushort parameterOrMenuNumber, byte parameterIndex = 0, byte parameterSetup = 0, byte lastParameterIndex = 0, bool allIndices = false);

        /// <summary>
        /// The same as the Ddcp form without AllIndices; the number must be greater than 0.
        /// </summary>
        IReference CreateFcReference(ushort parameterOrMenuNumber, byte parameterIndex = 0, byte parameterSetup = 0, byte lastParameterIndex = 0);

        /// <summary>
        /// Builds an IPMVReference-style address from three bytes.
        /// </summary>
        IReference CreateHmiPowerUnitReference(byte powerUnit, byte module, byte variable);

        /// <summary>
        /// creates a <see cref="IReference"/> for index access.
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="isSystemIndex">is system index</param>
        /// <param name="slot">option slot</param>
        /// <returns>Reference for index access.</returns>
        IReference CreateHmiIndexReference(short index, bool isSystemIndex, byte slot = 0);

        /// <summary>
        /// Identifier lookup, as in IIdReference.
        /// </summary>
        IReference CreateHmiIdentifierReference(short identifier);

        /// <summary>
        /// Row defaults to 0 when only the module and table are given.
        /// </summary>
        IReference CreateHmiMtrReference(short module, short table, short row = 0);

        /// <summary>
        /// Builds a reference that addresses a variable by name.
        /// </summary>
        IReference CreateHmiNameReference(string name);
    }
}
