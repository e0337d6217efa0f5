/*
 * Defines three send states: Unsent at 0, Sent at 1, InComplete at 2.
 */
namespace AccredGenerator.enums
{
    public enum Status
    {
        Unsent,
        Sent,
        InComplete,
    }
}
