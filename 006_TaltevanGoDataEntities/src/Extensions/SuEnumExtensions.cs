/*
 * Reads an enum value's DescriptionAttribute text by reflection. It falls back to ToString when no
 * member or no description is found.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Taltevan.GoData.Entities.Extensions
{
    public static class SuEnumExtensions
    {
        public static string GetDescription<T>(this T enumerationValue)
            where T : struct
        {
            Type type = enumerationValue.GetType();
            // The struct constraint admits any value type, so non-enums are rejected here at run
            // time.
            if (!type.IsEnum)
            {
                throw new ArgumentException("enumerationValue must be of Enum type", "enumerationValue");
            }

            // An undefined value, or a flags combination such as "A, B", matches no member name,
            // so the method returns ToString text.
            MemberInfo[] memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo.Length > 0)
            {
                object[] attributes = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attributes.Length > 0)
                {
                    return ((DescriptionAttribute)attributes[0]).Description;
                }
            }
            return enumerationValue.ToString();
        }
    }
}
