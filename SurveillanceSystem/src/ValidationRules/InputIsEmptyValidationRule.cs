/*
 * Validation rule that fails an empty string and passes everything else, including null. A value
 * that is not a string also fails, because the as cast turns it into null. On failure the message
 * is loaded from the String_CannotBeEmpty resource, overwrites ErrorMessage and becomes the
 * result's error content.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using System.Windows;

namespace SurveillanceSystem.ValidationRules
{
    internal class InputIsEmptyValidationRule : ValidationRule
    {
        private string errorMessage;

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult validationResult = new ValidationResult(true, null);
            if (value != null)
            {
                String userName = value as String;
                if (String.IsNullOrEmpty(userName))
                {
                    ErrorMessage = (String)Application.Current.FindResource("String_CannotBeEmpty");
                    validationResult = new ValidationResult(false, ErrorMessage);
                }
            }
            return validationResult;
        }
    }
}
