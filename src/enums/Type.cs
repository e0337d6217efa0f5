/*
 * Defines three kinds, Daily, Hourly and Discount, numbered 0 to 2.
 */
namespace AccredGenerator.enums
{
    public enum Type
    {
        Daily,
        Hourly,
        Discount,
    }
}
