/*
 * Describes a virtual switch through public fields and turns its SwitchType into a display name.
 */
using System;

namespace LorreTro.Manager.Interfaces
{
    public class SwitchInfo
    {
        public SwitchType Type;
        public string ExternalAdapterName;
        public int VLANID;
        public string Name;
        public string Description;
        public string Id;

        /// <summary>
        /// A shallow, field-by-field copy.
        /// </summary>
        public SwitchInfo Clone()
        {
            return MemberwiseClone() as SwitchInfo;
        }

        /// <summary>
        /// Any value other than the four named types shows as Non Standard.
        /// </summary>
        public static string GetSwitchType(SwitchType type)
        {
            switch (type)
            {
                case SwitchType.Private:
                    return "Private";
                case SwitchType.Internal:
                    return "Internal";
                case SwitchType.External:
                    return "External";
                case SwitchType.ExternalOnly:
                    return "External Only";
                default:
                    return "Non Standard"; 
            }
        }

    }
}
