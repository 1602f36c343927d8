/*
 * Validation rule that passes null input and any value whose ToString parses as an Int32. Anything
 * else fails with the localized please-enter-a-number text, which is also stored in ErrorMessage.
 */
using System;

using System.Globalization;
using System.Windows.Controls;

namespace SurveillanceSystem.ValidationRules
{
    class InputIsFigureValidationRule:ValidationRule
    {
        private String errorMessage;
        public String ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);
            if (value != null)
            {
                int n = 0;
                // For example, "42" passes, but "3.5" and "3000000000" (beyond the Int32 range)
                // both fail.
                bool isInt = int.TryParse(value.ToString(), out n);
                if (!isInt)
                {
                    // Each failure overwrites ErrorMessage, so a value assigned beforehand is
                    // replaced.
                    this.ErrorMessage = (string)System.Windows.Application.Current.FindResource("String_PleaseEnterTheNumber");
                    result = new ValidationResult(false, this.ErrorMessage);
                }
            }

            return result;
        }
    }
}
