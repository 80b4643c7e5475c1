/*
 * Exposes a fixed set of 17 drive readings from an IFaultStructureDataEvent as named fault
 * elements, and builds each element only when it is first asked for. The integer indexer maps
 * positions 0 to 16 to keys and passes them to the string indexer. The string indexer matches the
 * key, builds the element from the matching event property and caches it in a field. Count and
 * Contains cover the same 17 keys the string indexer accepts, so callers can enumerate by position
 * or test a key before looking it up. The event given to the constructor is the only data source,
 * and it is read when each element is first built.
 */
using System;
using GARDEZO.Core.Common.Fault;
namespace App
{
    public class DriveFaultCollection : FaultElementBase
    {
        /// <summary>
        /// Source for every element. The constructor does not read it, so a null event only shows
        /// up as a NullReferenceException at the first lookup of any key.
        /// </summary>
        readonly GARDEZO.Core.Common.Fault.IFaultStructureDataEvent dataEvent;
        private const string FreqOutName = "FreqOut";
        private const string FreqFormatName = "FreqFormat";
        private const string MotorCurrentName = "MotorCurrent";
        private const string CurrentFormatName = "CurrentFormat";
        private const string MotorVoltageName = "MotorVoltage";
        private const string MotorPowerName = "MotorPower";
        private const string MotorTorqueName = "MotorTorque";
        private const string MCStatusName = "MCStatus";
        private const string DCVoltageName = "DCVoltage";
        private const string UnitTemperatureName = "UnitTemperature";
        private const string ReadyName = "Ready";
        private const string RunName = "Run";
        private const string DirectionName = "Direction";
        private const string FaultName = "Fault";
        private const string WarningName = "Warning";
        private const string AtReferenceName = "AtReference";
        private const string ZeroSpeedName = "ZeroSpeed";
        /// <summary>
        /// Per-key caches that start null and are filled by the string indexer on first lookup.
        /// After that, the cached element is returned without reading dataEvent again.
        /// </summary>
        private FaultElement freqOutElement;
        private FaultElement freqFormatElement;
        private FaultElement motorCurrentElement;
        private FaultElement currentFormatElement;
        private FaultElement motorVoltageElement;
        private FaultElement motorPowerElement;
        private FaultElement motorTorqueElement;
        private FaultElement mcStatusElement;
        private FaultElement dcVoltageElement;
        private FaultElement unitTemperatureElement;
        private FaultElement readyElement;
        private FaultElement runElement;
        private FaultElement directionElement;
        private FaultElement faultElement;
        private FaultElement warningElement;
        private FaultElement atReferenceElement;
        private FaultElement zeroSpeedElement;

        /// <summary>
        /// Only stores the event and passes null as the base's second argument. No element is built
        /// here, so construction costs nothing whichever keys are later used.
        /// </summary>
        public DriveFaultCollection(string name, GARDEZO.Core.Common.Fault.IFaultStructureDataEvent faultData) : base(name, null)
        {
            dataEvent = faultData;
        }

        /// <summary>
        /// Positions follow a different order from the tests in the string indexer and Contains.
        /// For example, index 14 resolves DecodeString(40744), the key that fills
        /// freqFormatElement, while index 1 resolves 40495, the key that fills motorCurrentElement.
        /// </summary>
        public override GARDEZO.Core.Common.Fault.IFaultElement this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return this[EncodedStrings.DecodeString(40480)];
                    case 1:
                        return this[EncodedStrings.DecodeString(40495)];
                    case 2:
                        return this[EncodedStrings.DecodeString(40520)];
                    case 3:
                        return this[EncodedStrings.DecodeString(40545)];
                    case 4:
                        return this[EncodedStrings.DecodeString(40566)];
                    case 5:
                        return this[EncodedStrings.DecodeString(40589)];
                    case 6:
                        return this[EncodedStrings.DecodeString(40600)];
                    case 7:
                        return this[EncodedStrings.DecodeString(40607)];
                    case 8:
                        return this[EncodedStrings.DecodeString(40626)];
                    case 9:
                        return this[EncodedStrings.DecodeString(40637)];
                    case 10:
                        return this[EncodedStrings.DecodeString(40652)];
                    case 11:
                        return this[EncodedStrings.DecodeString(40675)];
                    case 12:
                        return this[EncodedStrings.DecodeString(40694)];
                    case 13:
                        return this[EncodedStrings.DecodeString(40713)];
                    case 14:
                        return this[EncodedStrings.DecodeString(40744)];
                    case 15:
                        return this[EncodedStrings.DecodeString(40765)];
                    case 16:
                        return this[EncodedStrings.DecodeString(40792)];
                    default:
                        // Any index outside 0 to 16, negatives included, ends here, which keeps
                        // positional access in line with Count.
                        throw new System.IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Keys are compared with string ==, which is ordinal and case-sensitive, so a key that
        /// differs only in case is not found and falls through to the exception.
        /// </summary>
        public override GARDEZO.Core.Common.Fault.IFaultElement this[string name]
        {
            get
            {
                // A null name skips every test and reaches the throw at the end rather than
                // failing on a comparison.
                if (name != null)
                {
                    if (name == EncodedStrings.DecodeString(40480))
                    {
                        if (freqOutElement == null)
                        {
                            // The scaled element gets both the raw FreqOut value and FreqFormat
                            // from the same event. FreqFormat also backs freqFormatElement, so the
                            // value and its separately exposed format come from one source.
                            freqOutElement = new ScaledFaultElement(EncodedStrings.DecodeString(40480), dataEvent.FreqOut, dataEvent.FreqFormat);
                        }
                        return freqOutElement;
                    }
                    if (name == EncodedStrings.DecodeString(40744))
                    {
                        if (freqFormatElement == null)
                        {
                            // Format elements hold the ToString text taken when they are built,
                            // not a live value.
                            freqFormatElement = new FaultElement(EncodedStrings.DecodeString(40744), dataEvent.FreqFormat.ToString());
                        }
                        return freqFormatElement;
                    }
                    if (name == EncodedStrings.DecodeString(40495))
                    {
                        if (motorCurrentElement == null)
                        {
                            // Current follows the same pattern as frequency: the CurrentFormat
                            // property is passed alongside the reading and is also exposed on its
                            // own through currentFormatElement.
                            motorCurrentElement = new ScaledFaultElement(EncodedStrings.DecodeString(40495), dataEvent.MotorCurrent, dataEvent.CurrentFormat);
                        }
                        return motorCurrentElement;
                    }
                    if (name == EncodedStrings.DecodeString(40765))
                    {
                        if (currentFormatElement == null)
                        {
                            currentFormatElement = new FaultElement(EncodedStrings.DecodeString(40765), dataEvent.CurrentFormat.ToString());
                        }
                        return currentFormatElement;
                    }
                    if (name == EncodedStrings.DecodeString(40520))
                    {
                        if (motorVoltageElement == null)
                        {
                            // Voltage, power and torque pass the constant 11 as the third argument
                            // instead of a format property read from the event, unlike frequency
                            // and current.
                            motorVoltageElement = new ScaledFaultElement(EncodedStrings.DecodeString(40520), dataEvent.MotorVoltage, 11);
                        }
                        return motorVoltageElement;
                    }
                    if (name == EncodedStrings.DecodeString(40545))
                    {
                        if (motorPowerElement == null)
                        {
                            motorPowerElement = new ScaledFaultElement(EncodedStrings.DecodeString(40545), dataEvent.MotorPower, 11);
                        }
                        return motorPowerElement;
                    }
                    if (name == EncodedStrings.DecodeString(40566))
                    {
                        if (motorTorqueElement == null)
                        {
                            motorTorqueElement = new ScaledFaultElement(EncodedStrings.DecodeString(40566), dataEvent.MotorTorque, 11);
                        }
                        return motorTorqueElement;
                    }
                    if (name == EncodedStrings.DecodeString(40792))
                    {
                        if (mcStatusElement == null)
                        {
                            // From here on, every key builds a plain FaultElement holding the
                            // ToString text of one event property at first access, with no scaling
                            // argument.
                            mcStatusElement = new FaultElement(EncodedStrings.DecodeString(40792), dataEvent.MCStatus.ToString());
                        }
                        return mcStatusElement;
                    }
                    if (name == EncodedStrings.DecodeString(40694))
                    {
                        if (dcVoltageElement == null)
                        {
                            dcVoltageElement = new FaultElement(EncodedStrings.DecodeString(40694), dataEvent.DCVoltage.ToString());
                        }
                        return dcVoltageElement;
                    }
                    if (name == EncodedStrings.DecodeString(40713))
                    {
                        if (unitTemperatureElement == null)
                        {
                            unitTemperatureElement = new FaultElement(EncodedStrings.DecodeString(40713), dataEvent.UnitTemperature.ToString());
                        }
                        return unitTemperatureElement;
                    }
                    if (name == EncodedStrings.DecodeString(40589))
                    {
                        if (readyElement == null)
                        {
                            readyElement = new FaultElement(EncodedStrings.DecodeString(40589), dataEvent.Ready.ToString());
                        }
                        return readyElement;
                    }
                    if (name == EncodedStrings.DecodeString(40600))
                    {
                        if (runElement == null)
                        {
                            runElement = new FaultElement(EncodedStrings.DecodeString(40600), dataEvent.Run.ToString());
                        }
                        return runElement;
                    }
                    if (name == EncodedStrings.DecodeString(40607))
                    {
                        if (directionElement == null)
                        {
                            directionElement = new FaultElement(EncodedStrings.DecodeString(40607), dataEvent.Direction.ToString());
                        }
                        return directionElement;
                    }
                    if (name == EncodedStrings.DecodeString(40626))
                    {
                        if (faultElement == null)
                        {
                            faultElement = new FaultElement(EncodedStrings.DecodeString(40626), dataEvent.Fault.ToString());
                        }
                        return faultElement;
                    }
                    if (name == EncodedStrings.DecodeString(40637))
                    {
                        if (warningElement == null)
                        {
                            warningElement = new FaultElement(EncodedStrings.DecodeString(40637), dataEvent.Warning.ToString());
                        }
                        return warningElement;
                    }
                    if (name == EncodedStrings.DecodeString(40652))
                    {
                        if (atReferenceElement == null)
                        {
                            atReferenceElement = new FaultElement(EncodedStrings.DecodeString(40652), dataEvent.AtReference.ToString());
                        }
                        return atReferenceElement;
                    }
                    if (name == EncodedStrings.DecodeString(40675))
                    {
                        if (zeroSpeedElement == null)
                        {
                            zeroSpeedElement = new FaultElement(EncodedStrings.DecodeString(40675), dataEvent.ZeroSpeed.ToString());
                        }
                        return zeroSpeedElement;
                    }
                }
                // Reached for a null name or any name outside the 17 keys. The decoded template is
                // formatted with the requested name, and a null name is passed through as a null
                // argument.
                throw new System.ArgumentOutOfRangeException(string.Format(EncodedStrings.DecodeString(40809), (object)name));
            }
        }

        public override int Count
        {
            get
            {
                // Hard-coded, and it must equal the number of cases in the integer indexer (0 to
                // 16). Adding or removing a key means updating Count, both indexers, Contains and
                // the cache fields together.
                return 17;
            }
        }

        /// <summary>
        /// Tests the same 17 keys as the string indexer but never builds or caches an element.
        /// Callers can check a key here first to avoid the exception path.
        /// </summary>
        public override bool Contains(string name)
        {
            if (name != null)
            {
                // Each comparison decodes its key again on every call, and the order matches the
                // string indexer, so a match behaves the same way in both.
                if (name == EncodedStrings.DecodeString(40480)
                    || name == EncodedStrings.DecodeString(40744)
                    || name == EncodedStrings.DecodeString(40495)
                    || name == EncodedStrings.DecodeString(40765)
                    || name == EncodedStrings.DecodeString(40520)
                    || name == EncodedStrings.DecodeString(40545)
                    || name == EncodedStrings.DecodeString(40566)
                    || name == EncodedStrings.DecodeString(40792)
                    || name == EncodedStrings.DecodeString(40694)
                    || name == EncodedStrings.DecodeString(40713)
                    || name == EncodedStrings.DecodeString(40589)
                    || name == EncodedStrings.DecodeString(40600)
                    || name == EncodedStrings.DecodeString(40607)
                    || name == EncodedStrings.DecodeString(40626)
                    || name == EncodedStrings.DecodeString(40637)
                    || name == EncodedStrings.DecodeString(40652)
                    || name == EncodedStrings.DecodeString(40675))
                {
                    // True here means the string indexer will return an element for this name
                    // rather than throw.
                    return true;
                }
            }
            // Returns false for null and for unknown keys, where the string indexer would throw
            // ArgumentOutOfRangeException.
            return false;
        }
    }
}
