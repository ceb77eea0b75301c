using System;
using System.Collections.Generic;
using System.ComponentModel;   
using System.Linq;
using System.Reflection;

namespace LauncherPro.Helper.Wpf.Enums
{
    /// <summary>
    /// Wrapper class for an enum value and decription
    /// </summary>
    public class EnumValue<T>
    {
        /// <summary>
        /// The actual enum value
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// The description of the enum value
        /// </summary>
        public string Description { get; set; }
    }


    /// <summary>
    /// Builds display lists of enum members paired with the text of their Description attribute.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Creates a List of EnumValues of type T.
        /// </summary>
        /// <typeparam name="T">Type of enum value</typeparam>
        public static List<EnumValue<T>> GetEnumValues<T>() where T : Enum
        {
            // Members come in ascending order of their underlying value. Every member of T needs a
            // DescriptionAttribute, because a missing one makes the Description lookup throw.
            return Enum.GetValues(typeof(T)).Cast<T>()
                .Select(e => new EnumValue<T>
                {
                    Value = e,
                    Description = e.GetType().GetField(e.ToString()).GetCustomAttribute<DescriptionAttribute>().Description
                })
                .ToList();
        }
    }
}
