using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace OPCUA.Admin.Helper.Wpf.Utilities
{
    public static class EnumUtility
    {
        /// <summary>
        /// The description, not the enum name, is the lookup key, so a description with no entry
        /// comes back prefixed with "#".
        /// </summary>
        public static string GetThisDescriptionLocalized<T>(this T enumerationValue)
                                    where T : struct
        {
            return Language.GetInstance.GetString(enumerationValue.GetThisDescription());
        }

        public static string GetThisDescription<T>(this T enumerationValue)
    where T : struct
        {
            // Casting the boxed value to Enum throws InvalidCastException when T is a struct that
            // is not an enum.
            return GetDescription((Enum)(object)enumerationValue);
        }


        public static KeyValuePair<T, string> ToDictionaryValue<T>(this T enumerationValue)
                                    where T : struct
        {
            return new KeyValuePair<T, string>(enumerationValue, enumerationValue.GetThisDescriptionLocalized());
        }


        /// <summary>
        /// Gets the description of the provided enumeration value
        /// </summary>
        /// <param name="enumerationValue">The enumeration.</param>
        public static string GetDescription(Enum enumerationValue)
        {
            Type type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            //Tries to find a DescriptionAttribute for a potential friendly name
            //for the enum
            System.Reflection.MemberInfo[] memberInfo = type.GetMember(enumerationValue.ToString());
            // Combined flag values or undefined numbers have no member of that name, so they fall
            // through to ToString.
            if (memberInfo != null && memberInfo.Length > 0)
            {
                // Only the first DescriptionAttribute is used.
                object[] _attribs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (_attribs != null && _attribs.Length > 0)
                {
                    //Pull out the description value
                    return ((DescriptionAttribute)_attribs[0]).Description;
                }
            }
            //If we have no description attribute, just return the ToString of the enum
            return enumerationValue.ToString();

        }

        /// <summary>
        /// Gets the description of the provided enumeration value
        /// </summary>
        /// <param name="enumerationValue">The enumeration.</param>
        public static string GetDescriptionLocalized(Enum enumerationValue)
        {
            return Language.GetInstance.GetString(GetDescription(enumerationValue));
        }

        /// <summary>
        /// Converts an Enumeration to a dictionary.
        /// </summary>
        /// <typeparam name="T">The enumeration to convert</typeparam>
        /// <returns>Dictionary with descriptions as values and enums as keys</returns>

        public static Dictionary<T, string> ToDictionaryLocalized<T>()
                                                   where T : struct
        {
            // Enum.GetValues lists every name, so two names sharing one value give a duplicate key
            // and ToDictionary throws ArgumentException.
            return Enum.GetValues(typeof(T)).Cast<T>().ToDictionary(k => k, v => v.GetThisDescriptionLocalized());
        }
    }
}
