/*
 * Builds a fixed safety function definition whose configuration items are four passed-in input
 * selectors, two digital output channels with their logic items, and a long set of per-group
 * status items, all created once in the constructor. Each status item gets a condition list with
 * three parts: the owning channel's base conditions, the other group values of that channel, and
 * usually an existence check for one safety function kind. CombineConditions joins these into a
 * fresh list. Groups 1 to 4 are tied to the first output, and groups 5 to 8 repeat the same layout
 * on the second output with identifiers 33 higher. The overridden properties only hand back the
 * stored lists or null.
 */
namespace App.Settings {
    using ParameterKind = Safe.Core.SafetyFunctionId;
	
	/// <summary>
	/// Holds no mutable state: both fields are readonly and are assigned only by the constructor,
	/// so every property read sees the same instances.
	/// </summary>
	public class DigitalOutputModule : SafetyFunctionDefinition {
		
		/// <summary>
		/// Holds a one-element list built in the constructor; the stored object is a
		/// List&lt;ConditionalImage&gt;, and it fits this IPage sequence type through
		/// IEnumerable&lt;T&gt; covariance.
		/// </summary>
		private readonly System.Collections.Generic.IEnumerable<IPage> images;  
		
		/// <summary>
		/// The full ordered list of 74 configuration items, kept in insertion order: the four
		/// inputs, each output followed by its logic, then the items of groups 1 to 8.
		/// </summary>
		private readonly System.Collections.Generic.IEnumerable<ConfigItem> variants;  
		
		/// <summary>
		/// The four input selectors are placed first in the item list exactly as received; the base
		/// call passes an icon file name, two flags and a cast kind value whose meaning is defined
		/// by the base class.
		/// </summary>
		public DigitalOutputModule (
				DigitalInputSelectParameter inputSelect1,
				DigitalInputSelectParameter inputSelect2,
				DigitalInputSelectParameter inputSelect3,
				DigitalInputSelectParameter inputSelect4) : base("input-output-icon.svg", true, (ParameterKind)13, false)
		{
			// Ids 120 and 121 belong to the two channels, both in the Outputs group with a null
			// last argument; these two objects are the targets of every SafetyFunctionCondition
			// built below, so each group condition points at one of them.
			var output1 = new DigitalOutputChannel((ParameterId2)120, "DIGITAL_OUTPUT_1", SafetyGroupNames.Outputs, null);
			var output2 = new DigitalOutputChannel((ParameterId2)121, "DIGITAL_OUTPUT_2", SafetyGroupNames.Outputs, null);

			// Each condition pairs output1 with one DigitalOutputValue turned into its integer
			// through Convert.ToInt32; this list is handed to the first OutputLogic and its
			// entries are also copied as the head of the group 1 to 4 lists.
			var output1Conditions = new System.Collections.Generic.List<ICondition>
			{
				new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.None)),
				new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Sbc)),
				new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Ssm)),
			};

			// The same three values as above, but bound to output2; the list feeds the second
			// OutputLogic and the group 5 to 8 lists.
			var output2Conditions = new System.Collections.Generic.List<ICondition>
			{
				new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.None)),
				new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Sbc)),
				new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Ssm)),
			};


			// Eight starting entries: the inputs, then output1, OutputLogic 100, output2 and
			// OutputLogic 101, with each logic item directly after its channel; every later Add
			// appends after these.
			var variantList = new System.Collections.Generic.List<ConfigItem>
			{
				inputSelect1,
				inputSelect2,
				inputSelect3,
				inputSelect4,
				output1,
				new OutputLogic((ParameterId2)100, output1Conditions),
				output2,
				new OutputLogic((ParameterId2)101, output2Conditions),
			};

			// Each group list is a new List, so AddRange copies the three base entries and the
			// Group values appended here never reach output1Conditions as held by the first
			// OutputLogic; group 1 adds Group2, Group3 and Group4 and leaves out its own value.
			var group1Conditions = new System.Collections.Generic.List<ICondition>();
			group1Conditions.AddRange(output1Conditions);
			group1Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group2)));
			group1Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group3)));
			group1Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group4)));

			// Same pattern: group2Conditions ends as None, Sbc, Ssm, Group1, Group3, Group4, six
			// entries all on output1, so of the group values named here only Group2 is absent.
			var group2Conditions = new System.Collections.Generic.List<ICondition>();
			group2Conditions.AddRange(output1Conditions);
			group2Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group1)));
			group2Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group3)));
			group2Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group4)));

			// Group 3 leaves out only Group3 among the four group values of output1.
			var group3Conditions = new System.Collections.Generic.List<ICondition>();
			group3Conditions.AddRange(output1Conditions);
			group3Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group1)));
			group3Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group2)));
			group3Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group4)));

			// Group 4 leaves out Group4; unlike groups 1 to 3, this list is later passed on as is
			// rather than through CombineConditions.
			var group4Conditions = new System.Collections.Generic.List<ICondition>();
			group4Conditions.AddRange(output1Conditions);
			group4Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group1)));
			group4Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group2)));
			group4Conditions.Add(new SafetyFunctionCondition(output1, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group3)));

			// Groups 5 to 8 repeat the pattern on output2 with the values Group5 to Group8; group
			// 5 leaves out Group5.
			var group5Conditions = new System.Collections.Generic.List<ICondition>();
			group5Conditions.AddRange(output2Conditions);
			group5Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group6)));
			group5Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group7)));
			group5Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group8)));

			// Group 6 leaves out Group6.
			var group6Conditions = new System.Collections.Generic.List<ICondition>();
			group6Conditions.AddRange(output2Conditions);
			group6Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group5)));
			group6Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group7)));
			group6Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group8)));

			// Group 7 leaves out Group7.
			var group7Conditions = new System.Collections.Generic.List<ICondition>();
			group7Conditions.AddRange(output2Conditions);
			group7Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group5)));
			group7Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group6)));
			group7Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group8)));

			// Group 8 leaves out Group8 and, like group 4, is used as is later.
			var group8Conditions = new System.Collections.Generic.List<ICondition>();
			group8Conditions.AddRange(output2Conditions);
			group8Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group5)));
			group8Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group6)));
			group8Conditions.Add(new SafetyFunctionCondition(output2, System.Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalOutputValue.Group7)));

			// Targets parameter 122 under kind 0 rather than one of this module's channels;
			// Convert.ToInt32(false) yields 0, so the condition carries the value 0.
			var stoParameterOff = new SafetyFunctionCondition(new SafetyParameterReference((ParameterKind)0,(ParameterId2)122), System.Convert.ToInt32(false));

			// One existence condition per kind used below, each with false as its second argument;
			// each instance is shared by every list it is combined into, because CombineConditions
			// copies references, not the conditions themselves.
			var stoExists = new SafetyFunctionExistsCondition((ParameterKind)0, false);
			var ss1Exists = new SafetyFunctionExistsCondition((ParameterKind)1, false);
			var ss2Exists = new SafetyFunctionExistsCondition((ParameterKind)2, false);
			var sqsExists = new SafetyFunctionExistsCondition((ParameterKind)3, false);

			var slsExists = new SafetyFunctionExistsCondition((ParameterKind)6, false);
			var ssrExists = new SafetyFunctionExistsCondition((ParameterKind)7, false);
			var smsExists = new SafetyFunctionExistsCondition((ParameterKind)8, false);
			var ssmExists = new SafetyFunctionExistsCondition((ParameterKind)9, false);

			var sarExists = new SafetyFunctionExistsCondition((ParameterKind)10, false);
			var sdiExists = new SafetyFunctionExistsCondition((ParameterKind)11, false);

			// Group 1 items use ids 124 to 130; each call builds a new list of group1Conditions
			// plus one existence check, so no two items share a list.
			variantList.Add(new StoReachedParameter((ParameterId2)124, SafetyGroupNames.DoutGroup1, CombineConditions(group1Conditions, stoExists)));
			variantList.Add(new SignalOneReached((ParameterId2)125, SafetyGroupNames.DoutGroup1, CombineConditions(group1Conditions, ss1Exists)));
			variantList.Add(new SignalTwoReached((ParameterId2)126, SafetyGroupNames.DoutGroup1, CombineConditions(group1Conditions, ss2Exists)));
			variantList.Add(new SqsReachedParameter((ParameterId2)127, SafetyGroupNames.DoutGroup1, CombineConditions(group1Conditions, sqsExists)));

			variantList.Add(new SosReachedParameter((ParameterId2)128, SafetyGroupNames.DoutGroup1, CombineConditions(group1Conditions, ss2Exists)));
			// SbcReached and StoAndSbcReached get two extras, stoExists then stoParameterOff,
			// giving eight conditions: the six from group1Conditions followed by these two.
			variantList.Add(new SbcReached((ParameterId2)129, SafetyGroupNames.DoutGroup1, CombineConditions(group1Conditions, stoExists, stoParameterOff)));
			variantList.Add(new StoAndSbcReachedParameter((ParameterId2)130, SafetyGroupNames.DoutGroup1, CombineConditions(group1Conditions, stoExists, stoParameterOff)));

			// Group 2 items run from id 131 to 141 on group2Conditions; several items share one
			// existence condition instance, for example ids 131 to 133 all add slsExists.
			variantList.Add(new Sls1Reached((ParameterId2)131, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, slsExists)));
			variantList.Add(new Reached2Gate((ParameterId2)132, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, slsExists)));
			variantList.Add(new Reached3Gate((ParameterId2)133, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, slsExists)));
			variantList.Add(new SsrReached((ParameterId2)134, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, ssrExists)));
			variantList.Add(new SmsReachedParameter((ParameterId2)135, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, smsExists)));

			variantList.Add(new SsmReached((ParameterId2)136, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, ssmExists)));
			variantList.Add(new AboveMaxLimitSignal((ParameterId2)137, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, ssmExists)));
			variantList.Add(new SsmBelowMinLimit((ParameterId2)138, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, ssmExists)));
			variantList.Add(new SarReached((ParameterId2)139, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, sarExists)));

			variantList.Add(new SdiMinusReached((ParameterId2)140, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, sdiExists)));
			variantList.Add(new SdiPlusReached((ParameterId2)141, SafetyGroupNames.DoutGroup2, CombineConditions(group2Conditions, sdiExists)));

			// Group 3 items cover ids 142 to 154, each built from group3Conditions plus one
			// existence check.
			variantList.Add(new StoActivity((ParameterId2)142, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, stoExists)));
			variantList.Add(new Ss1ActivityParameter((ParameterId2)143, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, ss1Exists)));
			variantList.Add(new SignalTwoActivity((ParameterId2)144, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, ss2Exists)));
			variantList.Add(new SqsActivityParameter((ParameterId2)145, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, sqsExists)));

			variantList.Add(new Sls1Activity((ParameterId2)146, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, slsExists)));
			variantList.Add(new Activity2Gate((ParameterId2)147, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, slsExists)));
			variantList.Add(new Activity3Gate((ParameterId2)148, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, slsExists)));
			variantList.Add(new SsrActivity((ParameterId2)149, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, ssrExists)));

			variantList.Add(new SmsGate((ParameterId2)150, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, smsExists)));
			variantList.Add(new ActivitySignal((ParameterId2)151, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, ssmExists)));
			variantList.Add(new SarActivity((ParameterId2)152, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, sarExists)));
			variantList.Add(new SdiMinusActivity((ParameterId2)153, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, sdiExists)));

			variantList.Add(new SdiPlusActivity((ParameterId2)154, SafetyGroupNames.DoutGroup3, CombineConditions(group3Conditions, sdiExists)));

			// Both group 4 items get the group4Conditions instance itself, so ids 155 and 156
			// share one list and carry no existence check.
			variantList.Add(new WarningInAnySafetyParameter((ParameterId2)155, SafetyGroupNames.DoutGroup4, group4Conditions));
			variantList.Add(new LimitViolationErrorParameter((ParameterId2)156, SafetyGroupNames.DoutGroup4, group4Conditions));

			// Groups 5 to 8 repeat groups 1 to 4 item for item with output2-based lists, each id
			// 33 higher; for example 124 becomes 157, 141 becomes 174 and 156 becomes 189.
			variantList.Add(new StoReachedParameter((ParameterId2)157, SafetyGroupNames.DoutGroup5, CombineConditions(group5Conditions, stoExists)));
			variantList.Add(new SignalOneReached((ParameterId2)158, SafetyGroupNames.DoutGroup5, CombineConditions(group5Conditions, ss1Exists)));
			variantList.Add(new SignalTwoReached((ParameterId2)159, SafetyGroupNames.DoutGroup5, CombineConditions(group5Conditions, ss2Exists)));
			variantList.Add(new SqsReachedParameter((ParameterId2)160, SafetyGroupNames.DoutGroup5, CombineConditions(group5Conditions, sqsExists)));

			variantList.Add(new SosReachedParameter((ParameterId2)161, SafetyGroupNames.DoutGroup5, CombineConditions(group5Conditions, ss2Exists)));
			variantList.Add(new SbcReached((ParameterId2)162, SafetyGroupNames.DoutGroup5, CombineConditions(group5Conditions, stoExists, stoParameterOff)));
			variantList.Add(new StoAndSbcReachedParameter((ParameterId2)163, SafetyGroupNames.DoutGroup5, CombineConditions(group5Conditions, stoExists, stoParameterOff)));

			// Group 6 mirrors group 2 with ids 164 to 174.
			variantList.Add(new Sls1Reached((ParameterId2)164, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, slsExists)));
			variantList.Add(new Reached2Gate((ParameterId2)165, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, slsExists)));
			variantList.Add(new Reached3Gate((ParameterId2)166, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, slsExists)));
			variantList.Add(new SsrReached((ParameterId2)167, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, ssrExists)));

			variantList.Add(new SmsReachedParameter((ParameterId2)168, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, smsExists)));
			variantList.Add(new SsmReached((ParameterId2)169, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, ssmExists)));
			variantList.Add(new AboveMaxLimitSignal((ParameterId2)170, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, ssmExists)));
			variantList.Add(new SsmBelowMinLimit((ParameterId2)171, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, ssmExists)));

			variantList.Add(new SarReached((ParameterId2)172, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, sarExists)));
			variantList.Add(new SdiMinusReached((ParameterId2)173, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, sdiExists)));
			variantList.Add(new SdiPlusReached((ParameterId2)174, SafetyGroupNames.DoutGroup6, CombineConditions(group6Conditions, sdiExists)));

			// Group 7 mirrors group 3 with ids 175 to 187.
			variantList.Add(new StoActivity((ParameterId2)175, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, stoExists)));
			variantList.Add(new Ss1ActivityParameter((ParameterId2)176, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, ss1Exists)));
			variantList.Add(new SignalTwoActivity((ParameterId2)177, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, ss2Exists)));
			variantList.Add(new SqsActivityParameter((ParameterId2)178, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, sqsExists)));

			variantList.Add(new Sls1Activity((ParameterId2)179, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, slsExists)));
			variantList.Add(new Activity2Gate((ParameterId2)180, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, slsExists)));
			variantList.Add(new Activity3Gate((ParameterId2)181, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, slsExists)));
			variantList.Add(new SsrActivity((ParameterId2)182, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, ssrExists)));

			variantList.Add(new SmsGate((ParameterId2)183, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, smsExists)));
			variantList.Add(new ActivitySignal((ParameterId2)184, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, ssmExists)));
			variantList.Add(new SarActivity((ParameterId2)185, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, sarExists)));
			variantList.Add(new SdiMinusActivity((ParameterId2)186, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, sdiExists)));

			variantList.Add(new SdiPlusActivity((ParameterId2)187, SafetyGroupNames.DoutGroup7, CombineConditions(group7Conditions, sdiExists)));

			// As in group 4, ids 188 and 189 share the single group8Conditions instance.
			variantList.Add(new WarningInAnySafetyParameter((ParameterId2)188, SafetyGroupNames.DoutGroup8, group8Conditions));
			variantList.Add(new LimitViolationErrorParameter((ParameterId2)189, SafetyGroupNames.DoutGroup8, group8Conditions));

			// The list now has 74 entries: 8 at the start plus 33 status items per output.
			this.variants = variantList;
			// A single image with null second and third arguments; this list is what
			// FunctionImages returns.
			this.images = new System.Collections.Generic.List<ConditionalImage> { new ConditionalImage("IO.svg", null, null) };
		}
		/// <summary>
		/// Returns the stored list itself on every read, not a copy.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IPage> FunctionImages {
			get { return images; }
		}
		/// <summary>
		/// Returns the stored list itself; callers that cast it back to a List could change the
		/// module's items.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<ConfigItem> FunctionVariants {
			get { return variants; }
		}
		/// <summary>
		/// Returns null rather than an empty sequence, so a foreach over this property without a
		/// null check throws NullReferenceException.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IBinding> FunctionDependencies {
			get { return null; }
		}
		/// <summary>
		/// Also null rather than empty, with the same need for a null check before enumerating.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Encoder> FunctionConditions {
			get { return null; }
		}
		/// <summary>
		/// Also null rather than empty, with the same need for a null check.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<ICheck> FunctionSettings {
			get { return null; }
		}
		
		/// <summary>
		/// Copies baseConditions into a new list, then appends the extras in the order given, so
		/// the base list is never altered and each call returns a distinct list. With no extras,
		/// params supplies an empty array and the result is a plain copy. For example,
		/// group1Conditions (six entries) with stoExists and stoParameterOff gives eight, base
		/// entries first.
		/// </summary>
		private System.Collections.Generic.IList<ICondition> CombineConditions(System.Collections.Generic.IList<ICondition> baseConditions, params ICondition[] additionalConditions) {
			var combined = new System.Collections.Generic.List<ICondition>(baseConditions); combined.AddRange(additionalConditions); return combined;
		}
	}
}
