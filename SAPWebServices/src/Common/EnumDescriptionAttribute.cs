using System;

namespace TalvoNix.SAPWebServices.Common
{
    /// <summary>
    /// The display text of an enum member, e.g. "WBS and Budget".
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
