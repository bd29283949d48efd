/*
 * Names the unit system; pcGnyResult.GetUnitType returns only Metric or Imperial.
 */
namespace GnyAppBase
{
    public enum emUnitType
    {
        Null,
        Metric,
        Imperial,
        Unknown
    }
}
