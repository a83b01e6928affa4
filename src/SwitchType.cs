/*
 * Names switch kinds, numbered from 0 for Private through 4 for NonStandard.
 */
namespace LorreTro.Manager.Interfaces
{
    public enum SwitchType
    {
        Private,
        Internal,
        External,
        ExternalOnly,
        NonStandard,
    }
}
