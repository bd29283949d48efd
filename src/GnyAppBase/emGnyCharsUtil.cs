/*
 * Defines five named values, with Null as the default zero member.
 */
namespace GnyAppBase
{
    public enum emGnyCharsUtil
    {
        Null,
        Total,
        Merch,
        Board,
        Carbon
    }
}
