/*
 * Lists the device kinds that IInitObject.GetDeviceData accepts, and the power unit connection
 * states that IInitObject.GetPowerUnitState returns.
 */
namespace GARDEZO.Core.Transport.HMI.Object
{
    public enum TypeOfDevice
    {
        ControlCard = 0,
        ControlUnit = 1,
        SystemSoftware = 2,
        PowerCard = 3,
        PowerUnit = 4,
        OptionCardSlotA = 5,
        OptionCardSlotB = 6,
        OptionCardSlotC = 7,
        OptionCardSlotD = 8,
        OptionCardSlotE = 9,
        Bus2Power = 10,
        StarAdapterCard = 11,
        StarAdapterUnit = 12,
        /// <summary>
        /// Star cards and units alternate: card n is 11 + 2n and unit n is 12 + 2n, for n from 1 to
        /// 4.
        /// </summary>
        StarPowerCard1 = 13,
        StarPowerUnit1 = 14,
        StarPowerCard2 = 15,
        StarPowerUnit2 = 16,
        StarPowerCard3 = 17,
        StarPowerUnit3 = 18,
        StarPowerCard4 = 19,
        StarPowerUnit4 = 20,
        /// <summary>
        /// Each Previous entry is its current code plus 100: PowerCard 3 becomes 103, and
        /// StarPowerUnit2 16 becomes 116.
        /// </summary>
        PreviousPowerCard = 103,
        PreviousPowerUnit = 104,
        PreviousStarPowerCard1 = 113,
        PreviousStarPowerUnit1 = 114,
        PreviousStarPowerCard2 = 115,
        PreviousStarPowerUnit2 = 116
    }

    public enum PowerUnitState
    {
        PowerUnitIsConnected = 0,
        PowerUnitIsNotConnected = 1,
        PowerUnitWasConnectedPreviously = 2,
        PowerUnitWasNeverConnected = 3
    }
}
