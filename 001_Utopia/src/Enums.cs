using System;
using System.Collections.Generic;
using System.Linq;

namespace Utopia
{
    /// <summary>
    /// Provide support for enum manipulation and translation.
    /// </summary>
    /// <see cref="Enum" />
    public static class Enums
    {
        /// <summary>
        /// Convert an Enum type to a IEnumerable of the same type.
        /// </summary>
        /// <typeparam name="T">Enum type.</typeparam>
        /// <returns>IEnumarable of the specified Enum type.</returns>
        public static IEnumerable<T> EnumToList<T>()
        {
            var enumType = typeof (T);

            // Can't use generic type constraints on value types,
            // so have to do check like this
            if (enumType.BaseType != typeof (Enum))
                throw new ArgumentException("Must be of type System.Enum");

            var enumValArray = Enum.GetValues(enumType);

            var values = new List<T>(enumValArray.Length);

            // Cast<int> unboxes each value, so the enum's underlying type must be int. Other
            // underlying types throw InvalidCastException.
            values.AddRange(enumValArray.Cast<int>().Select(value => (T)Enum.Parse(enumType, value.ToString())));
            return values;
        }
    }
}
