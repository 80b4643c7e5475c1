/*
 * Maps one boolean setting onto whether LimitMember.KEAssertSsmBelowMinLimit is present in an
 * ActivityContext output collection. The parameter id picks OutGroup2 or OutGroup6, and the
 * constructor accepts only those two ids. WriteBool and ReadBool switch on the same id, so both
 * touch the same collection. A write adds or removes the member, and a read reports Contains, so
 * writing true and then reading returns true.
 */
using System.Collections.Generic;

namespace App.Settings
{
    internal class SsmBelowMinLimit : BoolParameter
	{
        public SsmBelowMinLimit(
			ParameterId2 parameterId,
			string parameterHandle,        
			IEnumerable<ICondition> transformations = null) : base(parameterId, null, parameterHandle, false, transformations)
		{
			// Any other id throws here, so a wrongly configured parameter fails when it is built
			// rather than on its first read or write.
			switch (parameterId)
			{
				case ParameterId2.Group2SsmBelowMinLimitReached:
				case ParameterId2.Group6SsmBelowMinLimitReached:
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Constructing {0} with parameter id {1} not allowed", nameof(SsmBelowMinLimit), parameterId));
			}
		}

        /// <summary>
        /// The Group2 id writes to OutGroup2 and the Group6 id writes to OutGroup6; the throwing
        /// branch repeats the constructor's check.
        /// </summary>
        protected override void WriteBool(ActivityContext appMessage, bool parameterValue)
		{			
			switch (ParameterId)
			{
				case ParameterId2.Group2SsmBelowMinLimitReached:
					SetSsmBelowMinLimit(appMessage, parameterValue);
					break;
				case ParameterId2.Group6SsmBelowMinLimitReached:
					SetSsmBelowMinLimitBypassed(appMessage, parameterValue);
					break;
				default:
					throw new System.InvalidOperationException(string.Format("Writing SsmBelowMinLimit parameter value with {0} id is not possible",ParameterId));
			}
		}

		protected override bool ReadBool(ActivityContext appMessage)
		{
            switch (ParameterId)
            {
				case ParameterId2.Group2SsmBelowMinLimitReached:
					return appMessage.OutGroup2.Contains(LimitMember.KEAssertSsmBelowMinLimit);
				    
                case ParameterId2.Group6SsmBelowMinLimitReached:
					return appMessage.OutGroup6.Contains(LimitMember.KEAssertSsmBelowMinLimit);
					
                default:
					throw new System.InvalidOperationException(string.Format("Reading SsmBelowMinLimit parameter value with {0} id is not possible", ParameterId));
			}
		}

		/// <summary>
		/// Contains is checked before Add so repeated writes of true leave a single entry, and
		/// before Remove so writing false when the member is absent changes nothing.
		/// </summary>
		private void SetSsmBelowMinLimitBypassed(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup6.Contains(LimitMember.KEAssertSsmBelowMinLimit))
					appMessage.OutGroup6.Add(LimitMember.KEAssertSsmBelowMinLimit);
			}
			else if (appMessage.OutGroup6.Contains(LimitMember.KEAssertSsmBelowMinLimit))
				appMessage.OutGroup6.Remove(LimitMember.KEAssertSsmBelowMinLimit);
		}
		
		/// <summary>
		/// Same add-or-remove logic as the Group6 helper, applied to OutGroup2; other members
		/// already in the collection are left untouched.
		/// </summary>
		private void SetSsmBelowMinLimit(ActivityContext appMessage, bool parameterValue)
		{
			if (parameterValue)
			{
				if (!appMessage.OutGroup2.Contains(LimitMember.KEAssertSsmBelowMinLimit))
					appMessage.OutGroup2.Add(LimitMember.KEAssertSsmBelowMinLimit);
			}
			else if (appMessage.OutGroup2.Contains(LimitMember.KEAssertSsmBelowMinLimit))
				appMessage.OutGroup2.Remove(LimitMember.KEAssertSsmBelowMinLimit);
		}
    }
}
