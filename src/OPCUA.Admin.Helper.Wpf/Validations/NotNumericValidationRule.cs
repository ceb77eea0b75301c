/*
 * Rejects non-blank input that int.TryParse cannot read, such as "12.5" or "abc", with the
 * localized "NotNumber" text. Null and blank values pass, so this rule does not require a value.
 */
using System.Text;
using System.Windows.Controls;

namespace OPCUA.Admin.Helper.Wpf.Validations
{
    public class NotNumericValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {

            if (value != null && !string.IsNullOrWhiteSpace((value.ToString())))
            {
                if (!int.TryParse(value.ToString(), out _))
                    return new ValidationResult(false, Helper.Wpf.Language.GetInstance.GetString("NotNumber"));
            }

            return ValidationResult.ValidResult;
        }
    }
}
