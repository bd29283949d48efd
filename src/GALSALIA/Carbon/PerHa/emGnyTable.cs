namespace GALSALIA.Carbon.PerHa
{
    using GnyAppBase;

    /// <summary>
    /// Result table columns read and written by the carbon compile; values are the emGnyChars column indexes
    /// </summary>
    public enum emGnyTable
    {
        /// <summary>
        /// Each member takes its value from emGnyChars, so the cast in ToInt gives the result table
        /// column index directly; a new member needs the matching emGnyChars value.
        /// </summary>
        StdAge = emGnyChars.SAGE,
        DBHob = emGnyChars.TD,
        HTtot = emGnyChars.TH,
        Density = emGnyChars.TF,

        /// <summary>
        /// merchantable part of the stand (lMer)
        /// </summary>
        DBHobLY = emGnyChars.MD,
        HTtotLY = emGnyChars.MH,
        DensityLY = emGnyChars.MF,

        LvCbmStemLv = emGnyChars.TCMS,
        LvCbmBranchesLv = emGnyChars.TCBR,
        LvCbmBarkLv = emGnyChars.TCBK,
        LvCbmLeavesLv = emGnyChars.TCFG,
        LvCbmCoarseRootsLv = emGnyChars.TCCR,
        LvCbmFineRootsLv = emGnyChars.TCFR,

        DmCbmSnagStem = emGnyChars.CDSNS,
        DmCbmSnagBranches = emGnyChars.CDSNB,
        DmCbmVFastAG = emGnyChars.CDVFA,
        DmCbmVFastBG = emGnyChars.CDVFB,
        DmCbmFastAG = emGnyChars.CDFA,
        DmCbmFastBG = emGnyChars.CDFB,
        DmCbmMedium = emGnyChars.CDMED,
        DmCbmSlowAG = emGnyChars.CDSA,
        DmCbmSlowBG = emGnyChars.CDSB
    }

    public static class libGnyTable
    {
        /// <summary>
        /// Result table column index of the column
        /// </summary>
        public static int ToInt(this emGnyTable column)
        {
            // This is only a column index because every member was assigned from an emGnyChars
            // value.
            return (int)column;
        }
    }
}
