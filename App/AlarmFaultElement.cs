/*
 * Presents one alarm as a fault element with up to six named child elements, each built fresh
 * whenever it is read. It has two construction forms. One takes a raw number with a value and a
 * time. The other takes an alarm description and a language service that resolve the texts. The
 * integer indexer maps positions 0–5 onto the string indexer, and the sixth child is the optional
 * details element, so Count and Contains report it only when details is non-null.
 */
namespace App
{
    using GARDEZO.Core.Common.Fault;
    using GARDEZO.Core.Transport.DDCP.Alarms;
    using GARDEZO.Core.Transport.DDCP.Language;

    public class AlarmFaultElement : FaultElementBase
    {
        private const string NumberKey = "Number";
        private const string TypeKey = "Type";
        private const string HelpTextKey = "HelpText";
        private const string ValueKey = "Value";
        private const string TimeKey = "Time";
        private const string DetailsKey = "Details";

        private readonly GARDEZO.Core.Transport.DDCP.Alarms.IAlarmDescription alarmDescription;
        private readonly string value;
        private readonly string time;
        private readonly string number;
        private readonly AlarmFaultElement.AlarmTextKind textKind;
        private readonly GARDEZO.Core.Transport.DDCP.Language.ILanguageService languageService;
        private readonly GARDEZO.Core.Common.Fault.IFaultElement details;

        /// <summary>
        /// Builds an element from a raw alarm number, leaving the description, language service and
        /// details null and textKind at Unspecified. A non-null number makes the string indexer use
        /// it as is and return null for the help-text child.
        /// </summary>
        internal AlarmFaultElement(string number = null, string value = null, string time = null) : base(null, null)
        {
            this.number = number;
            this.value = value;
            this.time = time;
        }

        /// <summary>
        /// Builds an element from an alarm description while number stays null. The string indexer
        /// then takes the number from the description's AlarmNumber and the help text from the
        /// language service.
        /// </summary>
        internal AlarmFaultElement(GARDEZO.Core.Transport.DDCP.Alarms.IAlarmDescription alarmDescription, GARDEZO.Core.Transport.DDCP.Language.ILanguageService languageService, GARDEZO.Core.Common.Fault.IFaultElement details = null, AlarmFaultElement.AlarmTextKind textKind = AlarmFaultElement.AlarmTextKind.Unspecified, string value = null, string time = null) : base(null, null)
        {
            this.alarmDescription = alarmDescription;
            this.value = value;
            this.time = time;
            this.textKind = textKind;
            this.languageService = languageService;
            this.details = details;
        }

        /// <summary>
        /// Maps positions 0 to 5, in order, onto the six names handled by the string indexer.
        /// Position 5 yields details, which may be null, and any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override GARDEZO.Core.Common.Fault.IFaultElement this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return this[EncodedStrings.DecodeString(70554)];

                    case 1:
                        return this[EncodedStrings.DecodeString(22877)];

                    case 2:
                        return this[EncodedStrings.DecodeString(69191)];

                    case 3:
                        return this[EncodedStrings.DecodeString(17577)];

                    case 4:
                        return this[EncodedStrings.DecodeString(20421)];

                    case 5:
                        return this[EncodedStrings.DecodeString(70567)];

                    default:
                        throw new System.IndexOutOfRangeException();
                }
            }
        }

        public override GARDEZO.Core.Common.Fault.IFaultElement this[string name]
        {
            get
            {
                // A null name skips every comparison and ends at the ArgumentOutOfRangeException
                // below, the same as an unknown name.
                if (name != null)
                {
                    if (name == EncodedStrings.DecodeString(70554))
                    {
                        // A raw number from the first constructor takes priority; otherwise the
                        // description's AlarmNumber is converted to text.
                        if (number == null)
                        {
                            return new FaultElement(EncodedStrings.DecodeString(70554), alarmDescription.AlarmNumber.ToString());
                        }

                        return new FaultElement(EncodedStrings.DecodeString(70554), number);
                    }

                    if (name == EncodedStrings.DecodeString(22877))
                    {
                        // The child carries the label chosen by GetTextKindName, so Unspecified
                        // and any undefined enum value get the same default label.
                        return new FaultElement(EncodedStrings.DecodeString(22877), GetTextKindName(textKind));
                    }

                    if (name == EncodedStrings.DecodeString(69191))
                    {
                        // Help text exists only for description-based elements; for number-based
                        // ones this child is null, although Contains still reports true for its
                        // name.
                        if (number == null)
                        {
                            return new FaultElement(EncodedStrings.DecodeString(69191), languageService.GetText(alarmDescription.HelpTextId, false));
                        }

                        return null;
                    }

                    if (name == EncodedStrings.DecodeString(17577))
                    {
                        // The value and time are passed through exactly as given to the
                        // constructor and may be null.
                        return new FaultElement(EncodedStrings.DecodeString(17577), value);
                    }

                    if (name == EncodedStrings.DecodeString(20421))
                    {
                        return new FaultElement(EncodedStrings.DecodeString(20421), time);
                    }

                    if (name == EncodedStrings.DecodeString(70567))
                    {
                        // Returns the details instance supplied to the constructor itself, not a
                        // wrapper, and null when none was given.
                        return details;
                    }
                }

                // The exception message is formatted with the requested name.
                throw new System.ArgumentOutOfRangeException(string.Format(EncodedStrings.DecodeString(40809), name));
            }
        }

        public override int Count
        {
            get
            {
                // The count is 6 only when details were supplied; otherwise it is 5, matching
                // positions 0–4 of the integer indexer.
                if (details != null)
                {
                    return 6;
                }

                return 5;
            }
        }

        public override bool Contains(string name)
        {
            if (name != null)
            {
                // The first five names are reported whichever constructor was used, even where the
                // indexer would return null for one of them.
                if (name == EncodedStrings.DecodeString(70554) || (name == EncodedStrings.DecodeString(22877) || (name == EncodedStrings.DecodeString(69191) || (name == EncodedStrings.DecodeString(17577) || name == EncodedStrings.DecodeString(20421)))))
                {
                    return true;
                }

                // The details name counts only when details is non-null, which keeps this
                // consistent with Count.
                if (name == EncodedStrings.DecodeString(70567))
                {
                    return details != null;
                }
            }

            return false;
        }

        public override string Name
        {
            get
            {
                // The display name is the description's TextId resolved through the language
                // service.
                return languageService.GetText(alarmDescription.TextId, false);
            }
        }

        /// <summary>
        /// Maps each text kind to its label; Unspecified and any integer outside the enum fall
        /// through to the default label.
        /// </summary>
        private string GetTextKindName(AlarmFaultElement.AlarmTextKind kind)
        {
            switch (kind)
            {
                case AlarmFaultElement.AlarmTextKind.Detailed:
                    return EncodedStrings.DecodeString(70582);

                case AlarmFaultElement.AlarmTextKind.Brief:
                    return EncodedStrings.DecodeString(70591);

                case AlarmFaultElement.AlarmTextKind.Extended:
                    return EncodedStrings.DecodeString(40637);

                default:
                    return EncodedStrings.DecodeString(48266);
            }
        }

        /// <summary>
        /// Backing values are 0–3. Unspecified is the default applied when a caller passes no kind.
        /// </summary>
        public enum AlarmTextKind : int
        {
            Unspecified = 0,
            Brief = 1,
            Detailed = 2,
            Extended = 3,
        }
    }
}
