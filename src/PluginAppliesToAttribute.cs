/*
 * Class-level attribute whose params constructor stores the given types in AppliesTo, which cannot
 * be changed afterwards.
 */
using System;

namespace LorreTro.Manager.Interfaces
{
    /// <summary>
    /// Adapter attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginAppliesToAttribute : Attribute
    {
        public PluginAppliesToAttribute(params Type[] nodeTypes)
        {
            AppliesTo = nodeTypes;
        }

        public Type[] AppliesTo
        {
            get;
            private set;
        }

    }
}
