/*
 * Validation rule that passes null and any string IPAddress.TryParse accepts, IPv4 or IPv6, and
 * fails everything else. On failure the message comes from the String_IPAddressIsNotCorrect
 * resource and overwrites ErrorMessage.
 */
using System;
using System.Windows.Controls;
using System.Globalization;
using System.Windows;
using System.Net;

namespace SurveillanceSystem.ValidationRules
{
    internal class InputIsIPValidationRule : ValidationRule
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
                // A value that is not a string becomes null here, which TryParse rejects.
                String ipAddress = value as String;
                IPAddress ipAddress2;
                bool isIPAddress = IPAddress.TryParse(ipAddress, out ipAddress2);
                if (!isIPAddress)
                {
                    ErrorMessage = (String)Application.Current.FindResource("String_IPAddressIsNotCorrect");
                    validationResult = new ValidationResult(false, ErrorMessage);
                }
            }
            return validationResult;
        }
    }
}
