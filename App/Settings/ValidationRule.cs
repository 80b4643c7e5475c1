/*
 * Holds one plausibility check across parameters: the check expression as text, the message shown
 * when it fails, the operands it reads and optional disable conditions. All values are set only in
 * a constructor.
 */
using System.Collections.Generic;

namespace App.Settings
{
    public class ValidationRule : ICheck
    {
        /// <summary>
        /// Passes null disable conditions to the full constructor.
        /// </summary>
        public ValidationRule(string plausibilityCheckJs, string errorMessage, params IOperand[] relatedParameters)
            : this(plausibilityCheckJs, errorMessage, null, relatedParameters)
        {
        }

        public ValidationRule(string plausibilityCheckJs, string errorMessage, IEnumerable<ICondition> disableConditions, params IOperand[] relatedParameters)
        {
            PlausibilityCheckJs = plausibilityCheckJs;
            ErrorMessage = errorMessage;
            // With no operands given, params supplies an empty array, not null.
            RelatedParameters = relatedParameters;
            DisableConditions = disableConditions;
        }

        public IEnumerable<ICondition> DisableConditions { get; private set; }

        public string PlausibilityCheckJs { get; private set; }

        public string ErrorMessage { get; private set; }

        public IEnumerable<IOperand> RelatedParameters { get; private set; }
    }
}
