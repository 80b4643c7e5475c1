/*
 * Presents LimitMember.KEAssertSsrReached as a boolean by checking and editing its membership in
 * OutGroup2 or OutGroup6 of an ActivityContext. The constructor accepts only Group2SsrReached and
 * Group6SsrReached, and the read and write switches use the same mapping. A write of true adds the
 * member, a write of false removes it, and a read returns Contains.
 */
using System.Collections.Generic;

namespace App.Settings
{
    internal class SsrReached : BoolParameter
	{
		public SsrReached(
			ParameterId2 parameterId,
			string parameterHandle,			
			IEnumerable<ICondition> transformations = null) : base(parameterId, null, parameterHandle, false, transformations)
		{
			// Other ids throw InvalidOperationException, so the default branches below only repeat
			// this check.
			switch (parameterId)
			{
				case ParameterId2.Group2SsrReached:
				case ParameterId2.Group6SsrReached:
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Constructing {0} with parameter id {1} not allowed", nameof(SsrReached), parameterId));
			}
		}

		protected override void WriteBool(ActivityContext appMessage, bool parameterValue)
		{			
			switch (ParameterId)
			{
				case ParameterId2.Group2SsrReached:
					SetSsrReached(appMessage, parameterValue);
					break;
				case ParameterId2.Group6SsrReached:
					SetSsrReachedBypassed(appMessage, parameterValue);
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Writing SsrReached parameter value with {0} id is not possible",ParameterId));
			}
		}

		/// <summary>
		/// Example: for Group2SsrReached, if OutGroup2 holds KEAssertSsrReached this returns true,
		/// otherwise false.
		/// </summary>
		protected override bool ReadBool(ActivityContext appMessage)
		{
			switch (ParameterId)
			{
				case ParameterId2.Group2SsrReached:
					return appMessage.OutGroup2.Contains(LimitMember.KEAssertSsrReached);
				
				case ParameterId2.Group6SsrReached:
					return appMessage.OutGroup6.Contains(LimitMember.KEAssertSsrReached);
					
				default:
					throw new System.InvalidOperationException(string.Format("Reading SsrReached parameter value with {0} id is not possible", ParameterId));
			}
		}

		/// <summary>
		/// The guards keep writes repeatable: a second true adds no duplicate, and a false with the
		/// member already absent leaves OutGroup6 unchanged.
		/// </summary>
		private void SetSsrReachedBypassed(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup6.Contains(LimitMember.KEAssertSsrReached))
					appMessage.OutGroup6.Add(LimitMember.KEAssertSsrReached);
			}
			else
			if (appMessage.OutGroup6.Contains(LimitMember.KEAssertSsrReached))
				appMessage.OutGroup6.Remove(LimitMember.KEAssertSsrReached);
		}
		
		
		/// <summary>
		/// Group2 version of the helper above, editing OutGroup2.
		/// </summary>
		private void SetSsrReached(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup2.Contains(LimitMember.KEAssertSsrReached))
					appMessage.OutGroup2.Add(LimitMember.KEAssertSsrReached);
			}
			else if (appMessage.OutGroup2.Contains(LimitMember.KEAssertSsrReached))
				appMessage.OutGroup2.Remove(LimitMember.KEAssertSsrReached);

		}
		
    }
}
