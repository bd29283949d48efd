/*
 * Declares the input kinds, the named simulation inputs, the equation versions and the unit labels
 * used to describe a run.
 */
namespace GnyAppBase
{
    /// <summary>
    /// Classifies each input; pcGnyResult takes the Required ones from libGnyInputs.baseInputs, in
    /// that collection's order, as the tab-separated fields of its main input line.
    /// </summary>
    public enum emGnyInputType
    {
        Required = 1,
        Information = 2,
        Optional = 3
    }

    /// <summary>
    /// Member names are matched as text when pcGnyResult parses name:value input lines, so renaming
    /// a member stops those entries from parsing; numeric text such as 37 also matches through the
    /// member's value.
    /// </summary>
    public enum emGnyInputs
    {
        Plot = 1,
        Metric = 2,
        Natural = 3,
        Species = 4,
        LandCap = 5,
        SiteIndex = 6,
        GainPctSI = 7,
        TargetStems = 8,
        SpacingX = 9,
        SpacingY = 10,
        RotationAge = 11,
        RotationDbh = 12,
        RotationMai = 13,
        TreatmentAge1 = 14,
        TreatmentAge2 = 15,
        TreatmentDbh1 = 16,
        TreatmentDbh2 = 17,
        BARem1 = 18,
        BARem2 = 19,
        PCTSpacing = 20,
        Stocking = 21,
        PPEStockAdj = 22,
        Ct1TrailAdj = 23,
        Ct2TrailAdj = 24,

        ////////////////////////////////
        // Optional parameters below.
        ////////////////////////////////
        PltAhModel = 25,
        PltTfModel = 26,
        PltTdModel = 27,
        PltIniTdModel = 28,
        PltCtTdModel = 29,
        PltTfMfRatModel = 30,
        PltTbaMbaRatModel = 31,
        PltMfBfRatModel = 32,
        PltMbaBbaRatModel = 33,
        PltPostEstabStkModel = 34,
        NatTfModel = 35,
        MaiDiscFactor = 36,
        VolCalcMethod = 37,
        YtbhOverride = 38,
        ValForceIniDbh = 39,
        ValForceStartYr = 40
    }

    public enum emGnyModelEqVer
    {
        Current2022 = 0,
        Previous2008 = 1
    }

    public enum emGnyUnits
    {
        Null,
        yrs,
        m,
        ft,
        stems_ha,
        stems_ac,
        cm,
        /// <summary>
        /// The @ escapes the C# keyword, so the member's name is in.
        /// </summary>
        @in,
        m2_ha,
        ft2_ac,
        m3_ha,
        ft3_ac,
        fbm_ac,
        mfbm_ac,
        m3_ha_yr,
        ft3_ac_yr,
        fbm_ac_yr,
        mfbm_ac_yr,
        pct,
        odt_ha,
        odt_ac,
        tc_ha,
        tc_ac
    }
}
