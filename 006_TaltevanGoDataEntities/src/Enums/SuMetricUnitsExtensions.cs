using System;
using System.ComponentModel;

namespace Taltevan.GoData.Entities.Enums
{
    public static class SuMetricUnitsExtensions
    {
        /// <summary>
        /// Enum-specific twin of the generic GetDescription; it falls back to the member name the
        /// same way.
        /// </summary>
        public static string GetDescription(this SuMetricUnits value)
        {
            // GetField returns null for a value that is not a defined member, such as the default
            // zero; such a value falls back to its name.
            var field = value.GetType().GetField(value.ToString());
            var description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            if (description != null)
            {
                return description.Description;
            }

            return value.ToString();
        }
    }
}
