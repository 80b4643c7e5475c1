/*
 * Five boolean parameters each map a true/false value onto whether one member is present in one of
 * the activity context's output collections. Each class accepts exactly two parameter ids in its
 * constructor and rejects any other by throwing. Writing true adds the member and writing false
 * removes it, while reading reports whether the member is present. The collections are grouped in
 * pairs: groups 1 and 5 hold reached signals, groups 2 and 6 the above-max-limit member, and
 * groups 3 and 7 activity flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Settings
{
  /// <summary>
  /// Reflects the Ss1Reached output signal in OutGroup1 or OutGroup5, chosen by the parameter id.
  /// </summary>
  public class SignalOneReached : BoolParameter
  {
    /// <summary>
    /// Only Group1Ss1Reached and Group5Ss1Reached are accepted, so an instance can only ever target
    /// one of those two collections.
    /// </summary>
    public SignalOneReached(ParameterId2 parameterId,
                                      string name,
                                      IEnumerable<ICondition> conditions = null)
      : base(parameterId, null, name, false, conditions)
    {
      switch (parameterId)
      {
        case ParameterId2.Group1Ss1Reached:
        case ParameterId2.Group5Ss1Reached:
          break;

        default:
          throw new InvalidOperationException(string.Format("Constructing Ss1Reached with parameter id {0} not allowed", parameterId));
      }
    }

    /// <summary>
    /// Routes the value to the collection that belongs to ParameterId. The default arm throws only
    /// if ParameterId differs from the two ids the constructor accepted.
    /// </summary>
    protected override void WriteBool(
        ActivityContext context,
        bool value)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group1Ss1Reached:
          WriteGroup1(context, value); 
          break;
        case ParameterId2.Group5Ss1Reached:
          WriteGroup5(context, value); 
          break;

        default: throw new InvalidOperationException(string.Format("Writing Ss1Reached value with parameter id {0} not possible", ParameterId));
      }
    }

    /// <summary>
    /// Membership is the stored state. For example, after writing true for Group1Ss1Reached,
    /// OutGroup1 contains Ss1Reached and this returns true. After writing false, it returns false.
    /// </summary>
    protected override bool ReadBool(
        ActivityContext context)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group1Ss1Reached: return context.OutGroup1.Contains(OutputSignal.Ss1Reached);
        case ParameterId2.Group5Ss1Reached: return context.OutGroup5.Contains(OutputSignal.Ss1Reached);
        
        default: throw new InvalidOperationException(string.Format("Reading Ss1Reached value with parameter id {0} not possible", ParameterId));
      }
    }

    /// <summary>
    /// Sets or clears Ss1Reached in OutGroup1, leaving OutGroup5 untouched.
    /// </summary>
    private void WriteGroup1(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        // The member is added only when it is absent, so writing true twice in a row leaves a
        // single entry from this writer rather than two.
        if (!context.OutGroup1.Contains(OutputSignal.Ss1Reached)) context.OutGroup1.Add(OutputSignal.Ss1Reached);
      }
      else
      {
        // The member is removed only when present, so clearing an already clear flag changes
        // nothing.
        if (context.OutGroup1.Contains(OutputSignal.Ss1Reached)) context.OutGroup1.Remove(OutputSignal.Ss1Reached);
      }
    }

    /// <summary>
    /// Same add-if-absent and remove-if-present logic as WriteGroup1, applied to OutGroup5.
    /// </summary>
    private void WriteGroup5(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        if (!context.OutGroup5.Contains(OutputSignal.Ss1Reached)) context.OutGroup5.Add(OutputSignal.Ss1Reached);
      }
      else
      {
        if (context.OutGroup5.Contains(OutputSignal.Ss1Reached)) context.OutGroup5.Remove(OutputSignal.Ss1Reached);
      }
    }
  }

  /// <summary>
  /// Reflects the Ss2Active activity flag in OutGroup3 or OutGroup7, rather than an OutputSignal
  /// member.
  /// </summary>
  class SignalTwoActivity : BoolParameter
  {
    /// <summary>
    /// Accepts only Group3Ss2Activity and Group7Ss2Activity. Any other id throws here, before the
    /// instance can be used.
    /// </summary>
    public SignalTwoActivity(ParameterId2 parameterId,
                                      string name,
                                      IEnumerable<ICondition> conditions = null)
      : base(parameterId, null, name, false, conditions)
    {
      switch (parameterId)
      {
        case ParameterId2.Group3Ss2Activity:
        case ParameterId2.Group7Ss2Activity:
          break;

        default:
          throw new InvalidOperationException(string.Format("Constructing Ss2Activity with parameter id {0} not allowed", parameterId));
      }
    }

    /// <summary>
    /// Dispatches on ParameterId to the group 3 or group 7 writer. Other ids reach the throwing
    /// default.
    /// </summary>
    protected override void WriteBool(
            ActivityContext context,
            bool value)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group3Ss2Activity:
          WriteGroup3(context, value); 
          break;
        case ParameterId2.Group7Ss2Activity: 
          WriteGroup7(context, value); 
          break;
        
        default: throw new InvalidOperationException(string.Format("Writing Ss2Activity parameter value with Id {0} not possible", ParameterId));
      }
    }

    /// <summary>
    /// Returns true exactly when the selected collection currently contains Ss2Active.
    /// </summary>
    protected override bool ReadBool(
        ActivityContext context)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group3Ss2Activity: return context.OutGroup3.Contains(ActivityFlag.Ss2Active);
        case ParameterId2.Group7Ss2Activity: return context.OutGroup7.Contains(ActivityFlag.Ss2Active);
        
        default: throw new InvalidOperationException(string.Format("Reading Ss2Activity parameter value with Id {0} not possible", ParameterId));
      }
    }

    /// <summary>
    /// Keeps at most one Ss2Active entry from this writer in OutGroup3. The presence checks make
    /// repeated writes of the same value no-ops.
    /// </summary>
    private void WriteGroup3(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        if (!context.OutGroup3.Contains(ActivityFlag.Ss2Active)) context.OutGroup3.Add(ActivityFlag.Ss2Active);
      }
      else
      {
        if (context.OutGroup3.Contains(ActivityFlag.Ss2Active)) context.OutGroup3.Remove(ActivityFlag.Ss2Active);
      }
    }

    /// <summary>
    /// Mirror of WriteGroup3 for OutGroup7.
    /// </summary>
    private void WriteGroup7(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        if (!context.OutGroup7.Contains(ActivityFlag.Ss2Active)) context.OutGroup7.Add(ActivityFlag.Ss2Active);
      }
      else
      {
        if (context.OutGroup7.Contains(ActivityFlag.Ss2Active)) context.OutGroup7.Remove(ActivityFlag.Ss2Active);
      }
    }
  }

	/// <summary>
	/// Same pattern as SignalOneReached, but for the Ss2Reached signal in groups 1 and 5. Both
	/// classes can therefore touch OutGroup1 and OutGroup5, each only for its own member.
	/// </summary>
	public class SignalTwoReached : BoolParameter
	{
    /// <summary>
    /// Accepts only Group1Ss2Reached and Group5Ss2Reached.
    /// </summary>
    public SignalTwoReached(ParameterId2 parameterId,
                                      string name,
                                      IEnumerable<ICondition> conditions = null)
      : base(parameterId, null, name, false, conditions)
    {
      switch (parameterId)
      {
        case ParameterId2.Group1Ss2Reached:
        case ParameterId2.Group5Ss2Reached:
          break;

        default: throw new InvalidOperationException(string.Format("Constructing Ss2Reached with parameter id {0} not allowed", parameterId));
      }
    }

    /// <summary>
    /// Selects the writer by ParameterId. The default throws for any id outside the two accepted
    /// ones.
    /// </summary>
    protected override void WriteBool(
        ActivityContext context,
        bool value)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group1Ss2Reached:
          WriteGroup1(context, value); 
          break;

        case ParameterId2.Group5Ss2Reached: 
          WriteGroup5(context, value); 
          break;
        
      default: throw new InvalidOperationException(string.Format("Writing Ss2Reached value with parameter id {0} not possible", ParameterId));
      }
    }

    /// <summary>
    /// Reports presence of Ss2Reached in the selected collection. It does not look at Ss1Reached,
    /// which may be set independently.
    /// </summary>
    protected override bool ReadBool(
        ActivityContext context)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group1Ss2Reached: return context.OutGroup1.Contains(OutputSignal.Ss2Reached);
        case ParameterId2.Group5Ss2Reached: return context.OutGroup5.Contains(OutputSignal.Ss2Reached);
        
        default: throw new InvalidOperationException(string.Format("Reading Ss2Reached value with parameter id {0} not possible", ParameterId));
      }
    }

    /// <summary>
    /// Adds Ss2Reached to OutGroup1 only when absent, and removes it only when present.
    /// </summary>
    private void WriteGroup1(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        if (!context.OutGroup1.Contains(OutputSignal.Ss2Reached)) context.OutGroup1.Add(OutputSignal.Ss2Reached);
      }
      else
      {
        if (context.OutGroup1.Contains(OutputSignal.Ss2Reached)) context.OutGroup1.Remove(OutputSignal.Ss2Reached);
      }
    }

    /// <summary>
    /// Same as WriteGroup1, against OutGroup5.
    /// </summary>
    private void WriteGroup5(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        if (!context.OutGroup5.Contains(OutputSignal.Ss2Reached)) context.OutGroup5.Add(OutputSignal.Ss2Reached);
      }
      else
      {
        if (context.OutGroup5.Contains(OutputSignal.Ss2Reached)) context.OutGroup5.Remove(OutputSignal.Ss2Reached);
      }
    }
  }

  /// <summary>
  /// Reflects the AboveMaxLimit LimitMember in OutGroup2 or OutGroup6.
  /// </summary>
  class AboveMaxLimitSignal : BoolParameter
  {
    /// <summary>
    /// Accepts only Group2SsmAboveMaxLimitReached and Group6SsmAboveMaxLimitReached.
    /// </summary>
    public AboveMaxLimitSignal(ParameterId2 parameterId,
                                      string name,
                                      IEnumerable<ICondition> conditions = null)
      : base(parameterId, null, name, false, conditions)
    {
      switch (parameterId)
      {
        case ParameterId2.Group2SsmAboveMaxLimitReached:
        case ParameterId2.Group6SsmAboveMaxLimitReached:
          break;

        default: throw new InvalidOperationException(string.Format("Constructing SsmAboveMaxLimit with parameter id {0} not allowed", parameterId));
      }
    }

    /// <summary>
    /// Group 2 and group 6 ids go to their own writers. Anything else throws.
    /// </summary>
    protected override void WriteBool(
        ActivityContext context,
        bool value)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group2SsmAboveMaxLimitReached:
          WriteGroup2(context, value); 
          break;
        
        case ParameterId2.Group6SsmAboveMaxLimitReached:
          WriteGroup6(context, value); 
          break;
        
        default: throw new InvalidOperationException(string.Format("Writing SsmAboveMaxLimit parameter value with {0} id is not possible", ParameterId));
      }
    }

    /// <summary>
    /// True exactly when AboveMaxLimit is present in the collection for ParameterId.
    /// </summary>
    protected override bool ReadBool(
        ActivityContext context)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group2SsmAboveMaxLimitReached: return context.OutGroup2.Contains(LimitMember.AboveMaxLimit);
        case ParameterId2.Group6SsmAboveMaxLimitReached: return context.OutGroup6.Contains(LimitMember.AboveMaxLimit);

        default: throw new InvalidOperationException(string.Format("Reading SsmAboveMaxLimit parameter value with {0} id is not possible", ParameterId));
      }
    }

    /// <summary>
    /// Sets or clears AboveMaxLimit in OutGroup6 with the same guarded add and remove used
    /// elsewhere in this file.
    /// </summary>
    private void WriteGroup6(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        if (!context.OutGroup6.Contains(LimitMember.AboveMaxLimit)) context.OutGroup6.Add(LimitMember.AboveMaxLimit);
      }
      else
      {
        if (context.OutGroup6.Contains(LimitMember.AboveMaxLimit)) context.OutGroup6.Remove(LimitMember.AboveMaxLimit);
      }
    }

    /// <summary>
    /// Group 2 counterpart of WriteGroup6.
    /// </summary>
    private void WriteGroup2(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        if (!context.OutGroup2.Contains(LimitMember.AboveMaxLimit)) context.OutGroup2.Add(LimitMember.AboveMaxLimit);
      }
      else
      {
        if (context.OutGroup2.Contains(LimitMember.AboveMaxLimit)) context.OutGroup2.Remove(LimitMember.AboveMaxLimit);
      }
    }
  }

  /// <summary>
  /// Reflects the SsmActive flag in OutGroup3 or OutGroup7. It shares those collections with
  /// SignalTwoActivity, which manages Ss2Active.
  /// </summary>
  class ActivitySignal : BoolParameter
  {
    /// <summary>
    /// Accepts only Group3SsmActivity and Group7SsmActivity.
    /// </summary>
    public ActivitySignal(ParameterId2 parameterId,
                                      string name,
                                      IEnumerable<ICondition> conditions = null)
      : base(parameterId, null, name, false, conditions)
    {
      switch (parameterId)
      {
        case ParameterId2.Group3SsmActivity:
        case ParameterId2.Group7SsmActivity:
          break;

        default:
          throw new InvalidOperationException(string.Format("Constructing SsmActivity with parameter id {0} not allowed", parameterId));
      }
    }

    /// <summary>
    /// Routes to the group 3 or group 7 writer. Other ids reach the throwing default.
    /// </summary>
    protected override void WriteBool(
            ActivityContext context,
            bool value)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group3SsmActivity:
          WriteGroup3(context, value); 
          break;
        
        case ParameterId2.Group7SsmActivity: 
          WriteGroup7(context, value); 
          break;
        
        default: throw new InvalidOperationException(string.Format("Writing SsmActivity parameter value with Id {0} not possible", ParameterId));
      }
    }

    /// <summary>
    /// Reads SsmActive only, so the result is independent of whether Ss2Active is set in the same
    /// collection.
    /// </summary>
    protected override bool ReadBool(
        ActivityContext context)
    {
      switch (ParameterId)
      {
        case ParameterId2.Group3SsmActivity: return context.OutGroup3.Contains(ActivityFlag.SsmActive);
        case ParameterId2.Group7SsmActivity: return context.OutGroup7.Contains(ActivityFlag.SsmActive);
        
        default: throw new InvalidOperationException(string.Format("Reading SsmActivity parameter value with Id {0} not possible", ParameterId));
      }
    }

    /// <summary>
    /// Adds SsmActive to OutGroup3 only when missing, and removes it only when present, leaving
    /// other flags in OutGroup3 as they are.
    /// </summary>
    private void WriteGroup3(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        if (!context.OutGroup3.Contains(ActivityFlag.SsmActive)) context.OutGroup3.Add(ActivityFlag.SsmActive);
      }
      else
      {
        if (context.OutGroup3.Contains(ActivityFlag.SsmActive)) context.OutGroup3.Remove(ActivityFlag.SsmActive);
      }
    }

    /// <summary>
    /// Group 7 counterpart of WriteGroup3.
    /// </summary>
    private void WriteGroup7(ActivityContext context, bool isSet)
    {
      if (isSet)
      {
        if (!context.OutGroup7.Contains(ActivityFlag.SsmActive)) context.OutGroup7.Add(ActivityFlag.SsmActive);
      }
      else
      {
        if (context.OutGroup7.Contains(ActivityFlag.SsmActive)) context.OutGroup7.Remove(ActivityFlag.SsmActive);
      }
    }
  }
}
