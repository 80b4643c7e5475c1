/*
 * Ties one boolean to whether LimitMember.KEAssertSsmReached is present in OutGroup2 or OutGroup6
 * of an ActivityContext, with the parameter id choosing the collection. The constructor limits the
 * id to Group2SsmReached or Group6SsmReached, and reading and writing switch on that same id.
 */
using System.Collections.Generic;

namespace App.Settings
{
    internal class SsmReached : BoolParameter
	{		
		public SsmReached(
			ParameterId2 parameterId,
			string parameterHandle,			
			IEnumerable<ICondition> transformations = null) : base(parameterId, null, parameterHandle, false, transformations)
		{
			// Any other id throws InvalidOperationException, naming the class and the rejected id.
			switch (parameterId)
			{
				case ParameterId2.Group2SsmReached:
				case ParameterId2.Group6SsmReached:
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Constructing {0} with parameter id {1} not allowed", nameof(SsmReached), parameterId));
			}
		}

		protected override void WriteBool(ActivityContext appMessage, bool parameterValue)
		{			
			switch (ParameterId)
			{
				case ParameterId2.Group2SsmReached:
					SetSsmReached(appMessage, parameterValue);
					break;
				case ParameterId2.Group6SsmReached:
					SetSsmReachedBypassed(appMessage, parameterValue);
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Writing SsmReached parameter value with {0} id is not possible",ParameterId));
			}
		}

		/// <summary>
		/// The value lives only as membership: after WriteBool(ctx, true) for Group6SsmReached,
		/// ReadBool(ctx) returns true until the member is removed from OutGroup6.
		/// </summary>
		protected override bool ReadBool(ActivityContext appMessage)
		{
			switch (ParameterId)
			{
				case ParameterId2.Group2SsmReached:
					return appMessage.OutGroup2.Contains(LimitMember.KEAssertSsmReached);
				
				case ParameterId2.Group6SsmReached:
					return appMessage.OutGroup6.Contains(LimitMember.KEAssertSsmReached);
					
				default:
					throw new System.InvalidOperationException(string.Format("Reading SsmReached parameter value with {0} id is not possible", ParameterId));
			}
		}

		/// <summary>
		/// Adds only if absent and removes only if present, so either write can be repeated without
		/// changing the collection further.
		/// </summary>
		private void SetSsmReachedBypassed(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup6.Contains(LimitMember.KEAssertSsmReached))
					appMessage.OutGroup6.Add(LimitMember.KEAssertSsmReached);
			}
			else
				if (appMessage.OutGroup6.Contains(LimitMember.KEAssertSsmReached))
					appMessage.OutGroup6.Remove(LimitMember.KEAssertSsmReached);
		}
				
		
		/// <summary>
		/// Group2 counterpart of the helper above, working on OutGroup2.
		/// </summary>
		private void SetSsmReached(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup2.Contains(LimitMember.KEAssertSsmReached))
					appMessage.OutGroup2.Add(LimitMember.KEAssertSsmReached);
			}
			else
				if (appMessage.OutGroup2.Contains(LimitMember.KEAssertSsmReached))
					appMessage.OutGroup2.Remove(LimitMember.KEAssertSsmReached);
		}	
	}
}
