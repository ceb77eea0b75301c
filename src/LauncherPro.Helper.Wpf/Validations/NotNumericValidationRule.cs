/*
 * Rejects input that parses as a whole number and reports the localized NotNumber message. Null,
 * blank or other text passes.
 */
using System.Globalization;
using System.Windows.Controls;

namespace LauncherPro.Helper.Wpf.Validations
{
    public class NotNumericValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // For example, "42" fails, while "4.2" passes.
            return value is not null && !string.IsNullOrWhiteSpace(value.ToString()) && !int.TryParse(value.ToString(), out _) 
                ? new ValidationResult(false, Language.GetInstance.GetString("NotNumber"))
                : ValidationResult.ValidResult;
        }
    }
}
