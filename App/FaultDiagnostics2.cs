/*
 * Turns drive alarm data into fault elements for display. FaultDiagnostics2 answers only
 * GetFaults: it caches alarm texts by number on first use. For Faults.Active it lists trip,
 * trip-lock and warning alarms. For any other Faults value it reads three cached variables holding
 * logged alarm numbers and builds an entry for each nonzero one. The first two logged entries get
 * a child collection of LogFaultElement objects, one per drive state, whose indexers expose help
 * text, unit and a time series scaled from alarm snapshots. ChoiceConversionPair resolves a
 * display name for a choice from a static text table, its number, or the language service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Fault;
using GARDEZO.Core.Transport.DDCP.Alarms;
using GARDEZO.Core.Transport.DDCP.DataModel;
using GARDEZO.Core.Transport.DDCP.Language;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
    public class FaultDiagnostics2 : IFaultDiagnostics
    {
        private readonly IDDCPAlarmService ddcpAlarmService;
        private readonly ILanguageService languageService;
        private readonly IDataModelService dataModelService;
        private readonly ICachedVariableValueService cachedVariableValueService;
        private readonly IReferenceFactory referenceFactory;
        private readonly ILogger logger;
        /// <summary>
        /// Alarm texts keyed by alarm number. Null until the first GetFaults call fills it, then
        /// reused for the lifetime of the object.
        /// </summary>
        private Dictionary<ushort, IAlarmDescription> dictionary;

        /// <summary>
        /// Only stores the services; no alarm data is fetched until GetFaults runs.
        /// </summary>
        public FaultDiagnostics2(IDDCPAlarmService ddcpAlarmService, ILanguageService languageService,
            IDataModelService dataModelService, ICachedVariableValueService cachedVariableValueService,
            IReferenceFactory referenceFactory, ILogger logger)
        {
            this.ddcpAlarmService = ddcpAlarmService;
            this.languageService = languageService;
            this.dataModelService = dataModelService;
            this.cachedVariableValueService = cachedVariableValueService;
            this.referenceFactory = referenceFactory;
            this.logger = logger;
        }

        /// <summary>
        /// This method and GetFaultList always throw NotSupportedException, so GetFaults is the
        /// only working query.
        /// </summary>
        public IServiceReturn<IMenu> GetFaultMenu(Faults faults)
        {
            throw new NotSupportedException();
        }

        public IServiceReturn<IList<IFaultStructure>> GetFaultList(Faults faults)
        {
            throw new NotSupportedException();
        }

        public IServiceReturn<IList<IFaultElement>> GetFaults(Faults faults)
        {
            // The table is built once per instance, so alarm texts the service returns later are
            // never reloaded.
            if (this.dictionary == null)
            {
                var alarmDescriptions = this.ddcpAlarmService.GetAlarmTexts();
                this.dictionary = new Dictionary<ushort, IAlarmDescription>();
                foreach (var alarmDescription in alarmDescriptions)
                {
                    // When the service returns the same number twice, the first description is
                    // kept. This also avoids the ArgumentException that Dictionary.Add throws on a
                    // duplicate key.
                    if (!this.dictionary.ContainsKey(alarmDescription.AlarmNumber))
                    {
                        this.dictionary.Add(alarmDescription.AlarmNumber, alarmDescription);
                    }
                }
            }

            var result = new ServiceResult2<IList<IFaultElement>>();
            result.Value = new List<IFaultElement>();
            // Only Faults.Active is handled here; every other Faults value falls to the default
            // branch, which reads the alarm log.
            switch (faults)
            {
                case Faults.Active:
                    var alarmResponse = this.ddcpAlarmService.GetActiveAlarms();
                    // Trip alarms
                    foreach (var ta in alarmResponse.TripAlarms)
                    {
                        // A zero entry marks an empty slot and gets no element. Any nonzero number
                        // must be in the cached table, because the Dictionary indexer throws
                        // KeyNotFoundException otherwise.
                        if (ta == 0)
                        {
                            continue;
                        }

                        // Trip alarms use the detailed text, trip-lock alarms the brief text and
                        // warnings the extended text. The list keeps that order: all trips first,
                        // then trip-locks, then warnings.
                        result.Value.Add(new AlarmFaultElement(this.dictionary[ta], this.languageService, null, AlarmFaultElement.AlarmTextKind.Detailed, null, null));
                    }

                    // Trip-lock alarms
                    foreach (var tla in alarmResponse.TripLockAlarms)
                    {
                        if (tla == 0)
                        {
                            continue;
                        }

                        result.Value.Add(new AlarmFaultElement(this.dictionary[tla], this.languageService, null, AlarmFaultElement.AlarmTextKind.Brief, null, null));
                    }

                    // Warnings
                    foreach (var warning in alarmResponse.Warnings)
                    {
                        if (warning == 0)
                        {
                            continue;
                        }

                        result.Value.Add(new AlarmFaultElement(this.dictionary[warning], this.languageService, null, AlarmFaultElement.AlarmTextKind.Extended, null, null));
                    }

                    // Ok is set even when every slot was zero, which gives a successful empty
                    // list.
                    result.Ok = true;
                    return result;
                default:
                    // The three references are read together, so rows 0, 1 and 2 of the value
                    // result, and the three entries of descriptions, line up with them in this
                    // order.
                    var refs = new List<IReference>();
                    refs.Add(this.referenceFactory.CreateDdcpReference(1530, 0, 0, 0, true));
                    refs.Add(this.referenceFactory.CreateDdcpReference(1531, 0, 0, 0, true));
                    refs.Add(this.referenceFactory.CreateDdcpReference(1532, 0, 0, 0, true));
                    var valueResult = this.cachedVariableValueService.GetVariableValues(refs, null, null);
                    var descriptions = this.dataModelService.GetMenuItems(refs);

                    // Check that the variables exist
                    if (descriptions.Count != 3
                        || descriptions[0] == null || descriptions[1] == null || descriptions[2] == null)
                    {
                        result = new ServiceResult2<IList<IFaultElement>>
                        {
                            Ok = false
                        };
                        return result;
                    }

                    var logResponse = this.ddcpAlarmService.GetAlarmLog();

                    #region LogResponse

                    // container0 pairs the most recent alarm's short and long snapshots with each
                    // of the five log descriptions, one LogFaultElement per DriveState, so
                    // Descriptions must hold at least five entries. container1 repeats this for
                    // the second most recent alarm.
                    var container0 = new FaultElementList { new LogFaultElement(DriveState.Stopped, this.languageService, logResponse.Descriptions[0], logResponse.LoggedData.MostRecentAlarmShort, logResponse.LoggedData.MostRecentAlarmLong) };
                    container0.Add(new LogFaultElement(DriveState.Starting, this.languageService, logResponse.Descriptions[1], logResponse.LoggedData.MostRecentAlarmShort, logResponse.LoggedData.MostRecentAlarmLong));
                    container0.Add(new LogFaultElement(DriveState.Running, this.languageService, logResponse.Descriptions[2], logResponse.LoggedData.MostRecentAlarmShort, logResponse.LoggedData.MostRecentAlarmLong));
                    container0.Add(new LogFaultElement(DriveState.Stopping, this.languageService, logResponse.Descriptions[3], logResponse.LoggedData.MostRecentAlarmShort, logResponse.LoggedData.MostRecentAlarmLong));
                    container0.Add(new LogFaultElement(DriveState.Faulted, this.languageService, logResponse.Descriptions[4], logResponse.LoggedData.MostRecentAlarmShort, logResponse.LoggedData.MostRecentAlarmLong));

                    var container1 = new FaultElementList { new LogFaultElement(DriveState.Stopped, this.languageService, logResponse.Descriptions[0], logResponse.LoggedData.SecondMostRecentAlarmShort, logResponse.LoggedData.SecondMostRecentAlarmLong) };
                    container1.Add(new LogFaultElement(DriveState.Starting, this.languageService, logResponse.Descriptions[1], logResponse.LoggedData.SecondMostRecentAlarmShort, logResponse.LoggedData.SecondMostRecentAlarmLong));
                    container1.Add(new LogFaultElement(DriveState.Running, this.languageService, logResponse.Descriptions[2], logResponse.LoggedData.SecondMostRecentAlarmShort, logResponse.LoggedData.SecondMostRecentAlarmLong));
                    container1.Add(new LogFaultElement(DriveState.Stopping, this.languageService, logResponse.Descriptions[3], logResponse.LoggedData.SecondMostRecentAlarmShort, logResponse.LoggedData.SecondMostRecentAlarmLong));
                    container1.Add(new LogFaultElement(DriveState.Faulted, this.languageService, logResponse.Descriptions[4], logResponse.LoggedData.SecondMostRecentAlarmShort, logResponse.LoggedData.SecondMostRecentAlarmLong));
                    #endregion
                    // Column i across the three rows describes one logged alarm. Row 0 holds its
                    // number, stored as a double. Row 1 holds a string value. Row 2 holds a value
                    // that gets the third description's unit appended. The loop count comes from
                    // row 0 alone.
                    for (int i = 0; i < valueResult.Value[0].Count; i++)
                    {
                        // The cast truncates toward zero, so a stored 0.5 is also treated as an
                        // empty slot.
                        if ((ushort)valueResult.Value[0][i].ValueAsDouble == 0)
                        {
                            continue;
                        }

                        IFaultElement collection = null;
                        // Only the first two entries get a snapshot collection; later ones get
                        // null. For example, row 0 = [12, 0, 7] yields an element for 12 with
                        // container0, skips index 1, and gives 7 no collection. In that case
                        // container1 is never attached.
                        switch (i)
                        {
                            case 0:
                                collection = container0;
                                break;
                            case 1:
                                collection = container1;
                                break;
                        }

                        result.Value.Add(new AlarmFaultElement(this.dictionary[(ushort)valueResult.Value[0][i].ValueAsDouble], this.languageService, collection, AlarmFaultElement.AlarmTextKind.Unspecified, valueResult.Value[1][i].ValueAsString, valueResult.Value[2][i].ValueAsString + descriptions[2].Unit));
                    }

                    result.Ok = true;
                    return result;
            }
        }
    }

    /// <summary>
    /// Exposes one logged quantity of an alarm as a three-item collection: help text, unit and a
    /// time-labelled series of values.
    /// </summary>
    public class LogFaultElement : IFaultElement, GARDEZO.Core.Platform.Data.Collection.ICollection<IFaultElement>
    {
        private const string nameText = "Text";
        private const string nameHelpText = "HelpText";
        private const string nameValue = "Value";
        private const string nameUnit = "Unit";
        /// <summary>
        /// Selects which snapshot field GetRealValue reads. Here the DriveState value serves only
        /// as that selector.
        /// </summary>
        private readonly DriveState state;
        private readonly ILanguageService languageService;
        private readonly ILogAlarmDescription logAlarmDescription;
        private readonly IAlarmSnapshot[] shortAlarmSnapshots;
        private readonly IAlarmSnapshot[] longAlarmSnapshots;
        private readonly string value;

        public LogFaultElement(DriveState state, ILanguageService languageService, ILogAlarmDescription logAlarmDescription, IAlarmSnapshot[] shortAlarmSnapshots, IAlarmSnapshot[] longAlarmSnapshots)
        {
            this.state = state;
            this.languageService = languageService;
            this.logAlarmDescription = logAlarmDescription;
            this.shortAlarmSnapshots = shortAlarmSnapshots;
            this.longAlarmSnapshots = longAlarmSnapshots;
        }

        public string Value
        {
            get { return this.value; }
        }

        public string Name
        {
            get { return this.languageService.GetText(this.logAlarmDescription.TextId, false); }
        }

        /// <summary>
        /// Position maps to name: 0 is help text, 1 is unit and 2 is value, matching Count of 3.
        /// Any other index throws.
        /// </summary>
        public IFaultElement this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return this[nameHelpText];
                    case 1:
                        return this[nameUnit];
                    case 2:
                        return this[nameValue];
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        public IFaultElement this[string name]
        {
            get
            {
                switch (name)
                {
                    case nameHelpText:
                        // The text is looked up again on every access; nothing is cached.
                        return new FaultElement(nameHelpText, this.languageService.GetText(this.logAlarmDescription.HelpId, false));
                    case nameValue:
                        // A new list is built on every access. Labels start at -11 and advance 0.2
                        // per long snapshot. They then continue from wherever that ended,
                        // advancing 0.02 per short snapshot. For example, 50 long snapshots bring
                        // the label near -1, and 50 short snapshots then end near 0. Since the
                        // label accumulates in a double, it can drift slightly before formatting.
                        var fe = new FaultElementList();
                        var current = -11D;
                        foreach (var s in this.longAlarmSnapshots)
                        {
                            // Labels and values are formatted with the invariant culture, so the
                            // output does not depend on the thread's culture.
                            fe.Add(new FaultElement(current.ToString(EncodedStrings.DecodeString(69208), CultureInfo.InvariantCulture), GetRealValue(s).ToString(CultureInfo.InvariantCulture)));
                            current += 0.2D;
                        }

                        foreach (var a in this.shortAlarmSnapshots)
                        {
                            fe.Add(new FaultElement(current.ToString(EncodedStrings.DecodeString(69213), CultureInfo.InvariantCulture), GetRealValue(a).ToString(CultureInfo.InvariantCulture)));
                            current += 0.02D;
                        }

                        return fe;
                    case nameUnit:
                        return new FaultElement(nameUnit, this.logAlarmDescription.UnitText);
                }

                // Any name other than the three handled above ends here, with the unknown name in
                // the message.
                throw new ArgumentOutOfRangeException(string.Format("Index with name: '{0}' not found.", name));
            }
        }

        #region Private Method

        /// <summary>
        /// Divides the raw field chosen by state by 10 raised to the scaling. For example, MetaData
        /// 0x06 gives scaling 2, so a raw 2345 becomes 23.45; scaling 0 leaves the value unchanged.
        /// </summary>
        private double GetRealValue(IAlarmSnapshot alarmSnapshot)
        {
            var aggregator = Math.Pow(10D, GetScaling());
            switch (this.state)
            {
                case DriveState.Stopped:
                    return alarmSnapshot.ExternalReference / aggregator;
                case DriveState.Starting:
                    return alarmSnapshot.MotorFrequency / aggregator;
                case DriveState.Running:
                    return alarmSnapshot.MotorCurrent / aggregator;
                case DriveState.Stopping:
                    return alarmSnapshot.MotorVoltage / aggregator;
                case DriveState.Faulted:
                    return alarmSnapshot.DcLinkVoltage / aggregator;
                default:
                    // A DriveState outside the five handled values throws here, and so does any
                    // access to the Value series.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private int GetScaling()
        {
            // Only the low two bits of MetaData are kept, so the scaling is always between 0 and
            // 3.
            return (byte)(this.logAlarmDescription.MetaData & 0x03);
        }

        #endregion

        #region Implementation of ICollection

        /// <summary>
        /// Fixed at three to match the integer indexer's positions 0 to 2.
        /// </summary>
        public int Count
        {
            get { return 3; }
        }

        /// <summary>
        /// Accepts exactly the names the string indexer answers. The comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public bool Contains(string name)
        {
            if (name == nameHelpText || name == nameValue || name == nameUnit)
            {
                return true;
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Supplies the display name and numeric value of a choice for value conversion, along with a
    /// fixed visibility flag.
    /// </summary>
    public class ChoiceConversionPair : IConversionPair
    {
        private readonly IChoice choice;
        private readonly bool visible;
        private readonly ILanguageService languageService;
        private readonly bool checkDictionary;

        public ChoiceConversionPair(IChoice choice, ILanguageService languageService, bool visible = true, bool checkDictionary = false)
        {
            this.choice = choice;
            this.visible = visible;
            this.languageService = languageService;
            this.checkDictionary = checkDictionary;
        }

        public string Name
        {
            get
            {
                // The name is chosen in priority order. First comes the static alarm text table,
                // when checkDictionary is set and the table holds the choice number. Next is the
                // bare number when TextId is zero, and otherwise the language service text. For
                // example, with checkDictionary false and TextId 0, choice number 5 shows as "5".
                if (this.checkDictionary && AlarmTextTable.AlarmTexts.ContainsKey(this.choice.Number))
                {
                    return AlarmTextTable.AlarmTexts[this.choice.Number];
                }

                if (this.choice.TextId == 0)
                {
                    return this.choice.Number.ToString();
                }

                return this.languageService.GetText(this.choice.TextId, false);
            }
        }

        /// <summary>
        /// The raw choice number is returned regardless of which source supplied the name.
        /// </summary>
        public int Value
        {
            get { return this.choice.Number; }
        }

        public bool IsVisible
        {
            get { return this.visible; }
        }
    }
}
