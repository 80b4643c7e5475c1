/*
 * Ties a parameter id to an integer condition value, both set once at construction and read-only
 * afterwards. The source-based constructor reads only ParameterId from the source and then chains
 * to the id-based one, so the source object itself is not kept.
 */
namespace App.Settings
{
    public class ParameterCondition : ConditionTerm, IParameterSource
    {
        private ParameterId2 parameterId;
        private int parameterConditionValue;

        /// <summary>
        /// A null parameterSource throws when its ParameterId is read.
        /// </summary>
        public ParameterCondition(IParameterSource parameterSource, int parameterConditionValue)
            : this(parameterSource.ParameterId, parameterConditionValue)
        {
        }

        public ParameterCondition(ParameterId2 parameterId, int parameterConditionValue)
        {
            this.ParameterId = parameterId;
            this.ParameterConditionValue = parameterConditionValue;
        }

        public ParameterId2 ParameterId
        {
            get
            {
                return this.parameterId;
            }

            private set
            {
                this.parameterId = value;
            }
        }

        public int ParameterConditionValue
        {
            get
            {
                return this.parameterConditionValue;
            }

            private set
            {
                this.parameterConditionValue = value;
            }
        }
    }
}
