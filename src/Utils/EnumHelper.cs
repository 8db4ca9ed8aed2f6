using System;
using System.ComponentModel;
using System.Reflection;

namespace NorvoFen.RDPublic.Utils
{
    public static class EnumHelper
    {
        /// <summary>
        /// The [Description] text of the member, or its name where it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field?.GetCustomAttribute<DescriptionAttribute>();
            return description?.Description ?? value.ToString();
        }
    }
}
