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

        public SwitchInfo Clone()
        {
            return MemberwiseClone() as SwitchInfo;
        }

        public static string GetSwitchType(SwitchType type)
        {
            switch ((int)type)
            {
                case 0:
                    return "Private";
                case 1:
                    return "Internal";
                case 2:
                    return "External";
                case 3:
                    return "External Only";
                default:
                    return "Non Standard"; 
            }
        }

    }
}
