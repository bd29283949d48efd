/*
 * Holds a static catalog of stand result characteristics, plus small containers for result values.
 * libGnyResultCharacteristics builds everything when the type is initialized: description tables
 * keyed by utilization level and by stand characteristic, and a list of pcGnyResultChar rows. Each
 * row pairs an emGnyChars code with a utilization level, a stand characteristic, two units, a
 * conversion factor, a format string, a colour and a final string. Two lookup dictionaries are
 * derived from that list. DescriptionTrimmer re-wraps description text into lines of at most 40
 * characters. pcGnyResultCollection, pcGnyResultProduct and pcGnyResultProductCollection hold
 * result values by name or by utilization level, and each can copy itself through Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Drawing;



namespace GnyAppBase
{
    /// <summary>
    /// Static fields are initialized in the order they appear. charDictCodes, utilCharNameDict and
    /// gnyResultChars must stay below baseCharacteristics, because at that point the list is
    /// already filled. Moved above it, the list would still be null and ToDictionary would throw
    /// during type initialization.
    /// </summary>
    public static class libGnyResultCharacteristics
    {
        /// <summary>
        /// Wraps text at word boundaries into lines of at most 40 characters, joined with
        /// Environment.NewLine. Existing line breaks count as whitespace, so the text is re-flowed
        /// rather than kept. For example, "Stocking of stand as a percent relative to a fully
        /// stocked condition." becomes "Stocking of stand as a percent relative" and "to a fully
        /// stocked condition.". A null argument makes Regex.Matches throw ArgumentNullException.
        /// </summary>
        public static string DescriptionTrimmer(string Description)
        {
            // Each match first skips leading whitespace. It then greedily captures up to 40
            // characters and backs off until the next character is whitespace or the end of the
            // text. In the example, the 40-character grab ends before "to", which fails the
            // lookahead, so the regex backs off one character to the 39 characters ending in
            // "relative". Only group 1 is kept, so the skipped whitespace between lines is
            // dropped.
            List<string> lines = Regex.Matches(Description, @"\s*(.{1,40})(?=\s|$)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // With empty or all-whitespace input there are no matches, and the result is an empty
            // string.
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Fixed criteria texts for merchantable and board product volumes. Nothing in this file
        /// reads them.
        /// </summary>
        public static string DescMerchProductVolCriteria = "(based on minimum 7.62cm top inside bark diameter and 15cm stump height)";
        public static string DescBoardProductVolCriteria = "(based on minimum 10.16cm for softwood and 20.32cm for hardwood top inside bark diameter and 15cm stump height)";

        /// <summary>
        /// Describes which trees each utilization level covers. The Null key maps to an empty
        /// string, so looking up Null gives "" instead of throwing. A level missing from the table
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<emGnyCharsUtil, string> baseUtilizationCharacteristicsDescriptions = new Dictionary<emGnyCharsUtil, string>()
        {
            {emGnyCharsUtil.Null, "" },
            {emGnyCharsUtil.Total, "All Trees > 1.3m in height" },
            {emGnyCharsUtil.Merch, "All Trees with DBH >= 9.1cm" },
            {emGnyCharsUtil.Board, "All Trees with DBH >= 14.22cm for softwood and DBH >=25.4 for hardwood"},
            {emGnyCharsUtil.Carbon, "All Live Trees > 1.3m in height + Snag & Dead Organic Matter Pools" }
        };


        /// <summary>
        /// Describes each stand characteristic, with Null mapped to an empty string like the
        /// utilization table. Entries for per-area values mention both ha and ac, since the same
        /// characteristic is shown in either unit system.
        /// </summary>
        public static Dictionary<emGnyCharsStand, string> baseStandCharacteristicsDescriptions = new Dictionary<emGnyCharsStand, string>()
        {
            {emGnyCharsStand.Null, "" },
            {emGnyCharsStand.StumpAge, "Stump Age" },
            {emGnyCharsStand.BreastHtAge, "Breast Height Age as measured at 1.3m above ground level." },
            {emGnyCharsStand.Stocking, "Stocking of stand as a percent relative to a fully stocked condition." },
            {emGnyCharsStand.DomHeight, "Dominant Height" },
            {emGnyCharsStand.AvgHeight, "Basal Area Weighted Average Height (Lorey's Height)" },
            {emGnyCharsStand.DiameterBH, "Quadaric Mean Diameter at Breast Height" },
            {emGnyCharsStand.Stems, "Stem Density per unit area (ha|ac)" },
            {emGnyCharsStand.BasalArea, "Basal Area per unit area (ha|ac)"},
            {emGnyCharsStand.Volume, "Standing Bole Volume per unit area (ha|ac)" },
            {emGnyCharsStand.ThinVol, "Volume per unit area (ha|ac) from Thinning Treatment" },
            {emGnyCharsStand.CulmVol, "Cumulative Volume per unit area (ha|ac) (includes an volume previously removed in thinning treatments)" },
            {emGnyCharsStand.CulmMAI, "Cumulative Mean Annual Increment" },
            {emGnyCharsStand.WastVol, "Standing Product Waste Volume per unit area (ha|ac)" },
            {emGnyCharsStand.PulpVol, "Standing Product Pulpwood Volume per unit area (ha|ac)" },
            {emGnyCharsStand.StudVol, "Standing Product Studwood Volume per unit area (ha|ac)" },
            {emGnyCharsStand.LogsVol, "Standing Product Sawlog Volume per unit area (ha|ac)" },
            {emGnyCharsStand.LvMainStemC, "Live Tree Main Stem Carbon per unit area (ha|ac)" },
            {emGnyCharsStand.LvBranchesC, "Live Tree Branch Carbon per unit area (ha|ac)" },
            {emGnyCharsStand.LvBarkC, "Live Tree Bark Carbon per unit area (ha|ac)" },
            {emGnyCharsStand.LvFoliageC, "Live Tree Foliage Carbon per unit area (ha|ac)" },
            {emGnyCharsStand.LvCrsRootsC, "Live Tree Coarse Roots Carbon per unit area (ha|ac)" },
            {emGnyCharsStand.LvFinRootsC, "Live Tree Fine Roots Carbon per unit area (ha|ac)" },
            {emGnyCharsStand.DmSngStmC, "Dead Organic Matter Snag Main Stem Carbon (ha|ac)" },
            {emGnyCharsStand.DmSngBrnC, "Dead Organic Matter Snag Brabches Carbon (ha|ac)" },
            {emGnyCharsStand.DmVFastAgC, "Dead Organic Matter Very Fast Above Ground Carbon (ha|ac)" },
            {emGnyCharsStand.DmVFastBgC, "Dead Organic Matter Very Fast Below Ground Carbon (ha|ac)" },
            {emGnyCharsStand.DmFastAgC, "Dead Organic Matter Fast Above Ground Carbon (ha|ac)" },
            {emGnyCharsStand.DmFastBgC, "Dead Organic Matter Fast Below Ground Carbon (ha|ac)" },
            {emGnyCharsStand.DmMediumC, "Dead Organic Matter Medium Carbon (ha|ac)" },
            {emGnyCharsStand.DmSlowAgC, "Dead Organic Matter Slow Above Ground Carbon (ha|ac)" },
            {emGnyCharsStand.DmSlowBgC, "Dead Organic Matter Slow Below Ground Carbon (ha|ac)" },
        };

        /// <summary>
        /// The master list of result characteristics. Each row has its code, a flag, a utilization
        /// level, a stand characteristic, a metric and an imperial unit, the factor between them, a
        /// format string such as "0.00", a colour and a trailing string. The flag is true for the
        /// age, stocking and Total/Merch/Board rows, and false for the product-volume and carbon
        /// rows. Any new row needs an unused code and an unused utilization/characteristic pair, or
        /// the dictionaries below throw.
        /// </summary>
        public static List<pcGnyResultChar> baseCharacteristics = new List<pcGnyResultChar>
        {
            new pcGnyResultChar(emGnyChars.SAGE,    true,  emGnyCharsUtil.Null,    emGnyCharsStand.StumpAge,    emGnyUnits.yrs,      emGnyUnits.yrs,        1,                      "0",    Color.FromArgb(0, 0, 0),        "stage"),
            new pcGnyResultChar(emGnyChars.BAGE,    true,  emGnyCharsUtil.Null,    emGnyCharsStand.BreastHtAge, emGnyUnits.yrs,      emGnyUnits.yrs,        1,                      "0",    Color.FromArgb(150, 150, 150),  "bhage"),
            new pcGnyResultChar(emGnyChars.STOCK,   true,  emGnyCharsUtil.Null,    emGnyCharsStand.Stocking,    emGnyUnits.pct,      emGnyUnits.pct,        1,                      "0.0",  Color.FromArgb(74, 31, 111),    ""),
            new pcGnyResultChar(emGnyChars.TD,      true,  emGnyCharsUtil.Total,   emGnyCharsStand.DiameterBH,  emGnyUnits.cm,       emGnyUnits.@in,        gnyConversionFactors.cm_in,           "0.00", Color.FromArgb(69, 69, 69),     "td_cm"),
            new pcGnyResultChar(emGnyChars.MD,      true,  emGnyCharsUtil.Merch,   emGnyCharsStand.DiameterBH,  emGnyUnits.cm,       emGnyUnits.@in,        gnyConversionFactors.cm_in,           "0.00", Color.FromArgb(138, 138, 138),  "md_cm"),
            new pcGnyResultChar(emGnyChars.BD,      true,  emGnyCharsUtil.Board,   emGnyCharsStand.DiameterBH,  emGnyUnits.cm,       emGnyUnits.@in,        gnyConversionFactors.cm_in,           "0.00", Color.FromArgb(227, 225, 225),  "bd_cm"),
            new pcGnyResultChar(emGnyChars.TBA,     true,  emGnyCharsUtil.Total,   emGnyCharsStand.BasalArea,   emGnyUnits.m2_ha,    emGnyUnits.ft2_ac,     gnyConversionFactors.m2_ft2,          "0.0",  Color.FromArgb(222, 174, 111),  "tba_m"),
            new pcGnyResultChar(emGnyChars.MBA,     true,  emGnyCharsUtil.Merch,   emGnyCharsStand.BasalArea,   emGnyUnits.m2_ha,    emGnyUnits.ft2_ac,     gnyConversionFactors.m2_ft2,          "0.0",  Color.FromArgb(212, 130, 23),   "mba_m"),
            new pcGnyResultChar(emGnyChars.BBA,     true,  emGnyCharsUtil.Board,   emGnyCharsStand.BasalArea,   emGnyUnits.m2_ha,    emGnyUnits.ft2_ac,     gnyConversionFactors.m2_ft2,          "0.0",  Color.FromArgb(163, 92, 5),     "bba_m"),
            new pcGnyResultChar(emGnyChars.TF,      true,  emGnyCharsUtil.Total,   emGnyCharsStand.Stems,       emGnyUnits.stems_ha, emGnyUnits.stems_ac,   gnyConversionFactors.stemsPha_stemsPac,"0",    Color.FromArgb(227, 159, 225),  "tf_ha"),
            new pcGnyResultChar(emGnyChars.MF,      true,  emGnyCharsUtil.Merch,   emGnyCharsStand.Stems,       emGnyUnits.stems_ha, emGnyUnits.stems_ac,   gnyConversionFactors.stemsPha_stemsPac,"0",    Color.FromArgb(184, 40, 179),   "mf_ha"),
            new pcGnyResultChar(emGnyChars.BF,      true,  emGnyCharsUtil.Board,   emGnyCharsStand.Stems,       emGnyUnits.stems_ha, emGnyUnits.stems_ac,   gnyConversionFactors.stemsPha_stemsPac,"0",    Color.FromArgb(133, 12, 128),   "bf_ha"),
            new pcGnyResultChar(emGnyChars.TH,      true,  emGnyCharsUtil.Total,   emGnyCharsStand.AvgHeight,   emGnyUnits.m,        emGnyUnits.ft,         gnyConversionFactors.m_ft,            "0.0",  Color.FromArgb(217, 150, 150),  "thl_m"),
            new pcGnyResultChar(emGnyChars.MH,      true,  emGnyCharsUtil.Merch,   emGnyCharsStand.AvgHeight,   emGnyUnits.m,        emGnyUnits.ft,         gnyConversionFactors.m_ft,            "0.0",  Color.FromArgb(181, 74, 74),    "mhl_m"),
            new pcGnyResultChar(emGnyChars.BH,      true,  emGnyCharsUtil.Board,   emGnyCharsStand.AvgHeight,   emGnyUnits.m,        emGnyUnits.ft,         gnyConversionFactors.m_ft,            "0.0",  Color.FromArgb(135, 8, 8),      "bhl_m"),
            new pcGnyResultChar(emGnyChars.TV,      true,  emGnyCharsUtil.Total,   emGnyCharsStand.Volume,      emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(194, 235, 192),  "tv_m"),
            new pcGnyResultChar(emGnyChars.MV,      true,  emGnyCharsUtil.Merch,   emGnyCharsStand.Volume,      emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(67, 176, 63),    "mv_m"),
            new pcGnyResultChar(emGnyChars.BV,      true,  emGnyCharsUtil.Board,   emGnyCharsStand.Volume,      emGnyUnits.m3_ha,    emGnyUnits.mfbm_ac,    gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(11, 74, 8),      "bv_m"),
            new pcGnyResultChar(emGnyChars.TCTV,    true,  emGnyCharsUtil.Total,   emGnyCharsStand.ThinVol,     emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(188, 245, 242),  ""),
            new pcGnyResultChar(emGnyChars.MCTV,    true,  emGnyCharsUtil.Merch,   emGnyCharsStand.ThinVol,     emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(34, 242, 231),   ""),
            new pcGnyResultChar(emGnyChars.BCTV,    true,  emGnyCharsUtil.Board,   emGnyCharsStand.ThinVol,     emGnyUnits.m3_ha,    emGnyUnits.mfbm_ac,    gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(6, 140, 133),    ""),
            new pcGnyResultChar(emGnyChars.TCV,     true,  emGnyCharsUtil.Total,   emGnyCharsStand.CulmVol,     emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(225, 237, 149),  ""),
            new pcGnyResultChar(emGnyChars.MCV,     true,  emGnyCharsUtil.Merch,   emGnyCharsStand.CulmVol,     emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(209, 237, 28),   ""),
            new pcGnyResultChar(emGnyChars.BCV,     true,  emGnyCharsUtil.Board,   emGnyCharsStand.CulmVol,     emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(180, 186, 2),    ""),
            new pcGnyResultChar(emGnyChars.TCMAI,   true,  emGnyCharsUtil.Total,   emGnyCharsStand.CulmMAI,     emGnyUnits.m3_ha_yr, emGnyUnits.ft3_ac_yr,  gnyConversionFactors.m3Pha_ft3Pac,    "0.0",  Color.FromArgb(173, 182, 224),  ""),
            new pcGnyResultChar(emGnyChars.MCMAI,   true,  emGnyCharsUtil.Merch,   emGnyCharsStand.CulmMAI,     emGnyUnits.m3_ha_yr, emGnyUnits.ft3_ac_yr,  gnyConversionFactors.m3Pha_ft3Pac,    "0.0",  Color.FromArgb(51, 73, 176),    ""),
            new pcGnyResultChar(emGnyChars.BCMAI,   true,  emGnyCharsUtil.Board,   emGnyCharsStand.CulmMAI,     emGnyUnits.m3_ha_yr, emGnyUnits.mfbm_ac_yr, gnyConversionFactors.m3Pha_ft3Pac,    "0.0",  Color.FromArgb(7, 30, 138),     ""),
            new pcGnyResultChar(emGnyChars.TDH,     true,  emGnyCharsUtil.Total,   emGnyCharsStand.DomHeight,   emGnyUnits.m,        emGnyUnits.ft,         gnyConversionFactors.m_ft,            "0.0",  Color.FromArgb(173, 182, 224),  "avgtophtm"),
            new pcGnyResultChar(emGnyChars.MDH,     true,  emGnyCharsUtil.Merch,   emGnyCharsStand.DomHeight,   emGnyUnits.m,        emGnyUnits.ft,         gnyConversionFactors.m_ft,            "0.0",  Color.FromArgb(51, 73, 176),    "avgtophtm"),
            new pcGnyResultChar(emGnyChars.BDH,     true,  emGnyCharsUtil.Board,   emGnyCharsStand.DomHeight,   emGnyUnits.m,        emGnyUnits.ft,         gnyConversionFactors.m_ft,            "0.0",  Color.FromArgb(7, 30, 138),     "avgtophtm"),
            new pcGnyResultChar(emGnyChars.MWST,    false, emGnyCharsUtil.Merch,  emGnyCharsStand.WastVol,      emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(173, 162, 224),  ""),
            new pcGnyResultChar(emGnyChars.MPLP,    false, emGnyCharsUtil.Merch,  emGnyCharsStand.PulpVol,      emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(173, 182, 224),  ""),
            new pcGnyResultChar(emGnyChars.MSTD,    false, emGnyCharsUtil.Merch,  emGnyCharsStand.StudVol,      emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(51, 73, 176),    ""),
            new pcGnyResultChar(emGnyChars.MLOG,    false, emGnyCharsUtil.Merch,  emGnyCharsStand.LogsVol,      emGnyUnits.m3_ha,    emGnyUnits.ft3_ac,     gnyConversionFactors.m3Pha_ft3Pac,    "0",    Color.FromArgb(7, 30, 138),     ""),
            new pcGnyResultChar(emGnyChars.TCMS,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.LvMainStemC, emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#254D1A"),      ""),
            new pcGnyResultChar(emGnyChars.TCBR,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.LvBranchesC, emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#72CD57"),      ""),
            new pcGnyResultChar(emGnyChars.TCFG,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.LvFoliageC,  emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#254D1A"),      ""),
            new pcGnyResultChar(emGnyChars.TCBK,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.LvBarkC,     emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#373d20"),      ""),
            new pcGnyResultChar(emGnyChars.TCCR,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.LvCrsRootsC, emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#C56B0E"),      ""),
            new pcGnyResultChar(emGnyChars.TCFR,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.LvFinRootsC, emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#FFA229"),      ""),
            new pcGnyResultChar(emGnyChars.CDSNS,   false, emGnyCharsUtil.Carbon,  emGnyCharsStand.DmSngStmC,   emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#448534"),      ""),
            new pcGnyResultChar(emGnyChars.CDSNB,   false, emGnyCharsUtil.Carbon,  emGnyCharsStand.DmSngBrnC,   emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#7EC66C"),      ""),
            new pcGnyResultChar(emGnyChars.CDVFA,   false, emGnyCharsUtil.Carbon,  emGnyCharsStand.DmVFastAgC,  emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#F58B00"),      ""),
            new pcGnyResultChar(emGnyChars.CDVFB,   false, emGnyCharsUtil.Carbon,  emGnyCharsStand.DmVFastBgC,  emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#FFCA85"),      ""),
            new pcGnyResultChar(emGnyChars.CDFA,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.DmFastAgC,   emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#8E7342"),      ""),
            new pcGnyResultChar(emGnyChars.CDFB,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.DmFastBgC,   emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#69421B"),      ""),
            new pcGnyResultChar(emGnyChars.CDMED,   false, emGnyCharsUtil.Carbon,  emGnyCharsStand.DmMediumC,  emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#69421B"),      ""),
            new pcGnyResultChar(emGnyChars.CDSA,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.DmSlowAgC,   emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#999999"),      ""),
            new pcGnyResultChar(emGnyChars.CDSB,    false, emGnyCharsUtil.Carbon,  emGnyCharsStand.DmSlowBgC,   emGnyUnits.tc_ha,    emGnyUnits.tc_ac,      gnyConversionFactors.tnMetPha_tnImpPac,"0.00", ColorTranslator.FromHtml("#666666"),      ""),
        };

        /// <summary>
        /// Maps each characteristic code to that row's index property. ToDictionary throws
        /// ArgumentException on a repeated code, which would fail type initialization of the whole
        /// class.
        /// </summary>
        public static Dictionary<emGnyChars, int> charDictCodes = baseCharacteristics.ToDictionary(f => f.ename, f => f.index);
        /// <summary>
        /// Keys each row by the enum names of its utilization level and stand characteristic,
        /// joined with no separator. For example, the TD row becomes "TotalDiameterBH" and the MBA
        /// row "MerchBasalArea". Callers can therefore find a row from the two enums without
        /// knowing its code. Every pair in the list is distinct; a repeated pair would make
        /// ToDictionary throw.
        /// </summary>
        public static Dictionary<string, pcGnyResultChar> utilCharNameDict = baseCharacteristics.ToDictionary(f => string.Concat(f.utilization, f.standCharacteristic), f => f);
        /// <summary>
        /// Created last among the static fields, so any of the tables and dictionaries above are
        /// already filled if its constructor reads them.
        /// </summary>
        public static pcGnyResultCharCollection gnyResultChars = new pcGnyResultCharCollection();
    }

    /// <summary>
    /// A name-keyed set of pcGnyResult values. Callers add and remove entries directly through
    /// Items.
    /// </summary>
    public class pcGnyResultCollection
    {
        /// <summary>
        /// Builds a new collection with its own dictionary and adds each key paired with that
        /// value's Clone result. Adding or removing keys on the copy leaves this collection
        /// unchanged. Add cannot hit a duplicate here, because the source keys are already unique.
        /// </summary>
        public pcGnyResultCollection Clone()
        {
            pcGnyResultCollection newGnyResultCollection = new pcGnyResultCollection();
            foreach (string keyItem in this._items.Keys)
            {
                newGnyResultCollection.Items.Add(keyItem, this._items[keyItem].Clone());
            }
            return newGnyResultCollection;
        }

        private Dictionary<string,pcGnyResult> _items = new Dictionary<string, pcGnyResult>();

        /// <summary>
        /// Exposes the live dictionary itself, not a copy, so changes made through it act on this
        /// instance.
        /// </summary>
        public Dictionary<string, pcGnyResult> Items
        {
            get { return _items; }
        }

    }


    /// <summary>
    /// Per-area product volumes split into pulp, stud, logs and merchantable waste, set through the
    /// constructor or directly through the public fields.
    /// </summary>
    public class pcGnyResultProduct
    {
        public double pulp;
        public double stud;
        public double logs;
        public double mwst;

        /// <summary>
        /// Arguments are taken in the order pulp, stud, logs, waste. Swapping them would silently
        /// move volumes between products, because all four are doubles.
        /// </summary>
        public pcGnyResultProduct(double iPulp, double iStud, double iLogs, double iMerchWaste)
        {
            pulp = iPulp;
            stud = iStud;
            logs = iLogs;
            mwst = iMerchWaste;
        }

        /// <summary>
        /// Creates a new instance with the same four values. Later changes to either object's
        /// fields do not affect the other.
        /// </summary>
        public pcGnyResultProduct Clone()
        {
            return new pcGnyResultProduct(pulp,stud,logs,mwst);
        }


        /// <summary>
        /// Recomputed on every read from the current fields, and the waste volume is included. For
        /// example, pulp 10, stud 5, logs 20 and waste 2 give 37.
        /// </summary>
        public double totalMerch
        {
            get {return pulp + stud + logs + mwst;}
        }
    }

    /// <summary>
    /// Groups the product split for the Total, Merch and Board utilization levels, along with two
    /// scale factors.
    /// </summary>
    public class pcGnyResultProductCollection
    {
        public pcGnyResultProduct total;
        public pcGnyResultProduct merch;
        public pcGnyResultProduct board;
        /// <summary>
        /// Both scale factors default to 1 in the constructor. This class only stores and copies
        /// them.
        /// </summary>
        public double scaleFactor;
        public double scaleFactorPostCt;

        /// <summary>
        /// The three products are stored as given, with no null check. Callers that leave out the
        /// scale factors get 1 for each.
        /// </summary>
        public pcGnyResultProductCollection(pcGnyResultProduct iTotal, pcGnyResultProduct iMerch, pcGnyResultProduct iBoard, double iScaleFactor = 1, double iScaleFactorPostCt = 1)
        {
            total = iTotal;
            merch = iMerch;
            board = iBoard;
            scaleFactor = iScaleFactor;
            scaleFactorPostCt = iScaleFactorPostCt;
        }

        /// <summary>
        /// Clones each of the three products and copies both scale factors, so the new collection
        /// shares no product objects with this one. If total, merch or board is null, the Clone
        /// call on it throws NullReferenceException.
        /// </summary>
        public pcGnyResultProductCollection Clone()
        {
            return new pcGnyResultProductCollection(total.Clone(), merch.Clone(), board.Clone(), scaleFactor, scaleFactorPostCt);
        }

    }
}
