/*
 * Defines NONE at 0, followed by six mall keywords numbered 1 to 6.
 */
namespace AccredGenerator.model

{
    public enum MallKeyword
    {
        NONE,
        SM,
        AYALALAND,
        RLC,
        MEGAWORLD,
        SHANGRILA,
        FILINVEST
    }
}
