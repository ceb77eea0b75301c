/*
 * Rejects a bound value that is null, empty or whitespace-only after ToString, and reports the
 * localized "FieldRequired" text; any other value passes.
 */
using System.Windows.Controls;

namespace OPCUA.Admin.Helper.Wpf.Validations
{
    public class NotEmptyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value,
            System.Globalization.CultureInfo cultureInfo)
        {
            if (string.IsNullOrWhiteSpace((value ?? "").ToString()))
            {
                return new ValidationResult(false, Language.GetInstance.GetString("FieldRequired"));
            }
            else
            {
                return ValidationResult.ValidResult;
            }
        }
    }
}
