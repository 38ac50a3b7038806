using System;

namespace CYVIVEX.MRO.Reflection
{
    /// <summary>
    /// Resource name of a state.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StateNameAttribute : Attribute
    {
        public StateNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Resource name of a state's description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StateDescriptionAttribute : Attribute
    {
        public StateDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
