/*
 * Defines two orientation values: Horizontal at 0 and Vertical at 1.
 */
namespace AccredGenerator.enums
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }   
}
