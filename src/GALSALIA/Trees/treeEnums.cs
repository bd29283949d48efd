/*
 * Small enums select a species group, a taper parameter variant, a bark basis, a taper selection
 * order and a volume method.
 */
namespace GALSALIA.Trees
{
    public enum emTreeSppGroup
    {
        SW,
        HW
    }

    public enum emTaperParmSet
    {
        BaseIb,
        BaseOb,
        FiaOb
    }

    public enum emBarkCode
    {
        ib,
        ob
    }

    public enum emTaperParmSelectPriority
    {
        BaseIb_BaseOb_FiaOb,
        Plt_BaseIb_BaseOb_FiaOb
    }

    public enum emVolMethod
    {
        HonerEq,
        TaperEq
    }
}
