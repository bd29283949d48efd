/*
 * Holds the static input catalogue for a stand growth model: base input definitions, their help
 * texts, species code lists, per-species product flags, equation-set defaults and sample
 * plantation scenarios. It also holds a change-event payload and global option flags.
 * CreateItemList expands the compact '|min:max:increment|' notation, optionally preceded by one
 * fixed entry and '+', into the string items of a selection list. pcGnyInputScenarioData stores a
 * scenario as a comma-separated line of required values plus a map of optional values. It reads
 * single values back by pairing those positions with the Required entries of
 * libGnyInputs.baseInputs.
 */
using GALSALIA.Trees;
using System;
using System.Collections.Generic;
using System.Linq;


namespace GnyAppBase
{
    /// <summary>
    /// Carries one input's name, its old and new string values and the time of the change; all four
    /// properties stay settable after construction.
    /// </summary>
    public class pcGnyInputChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Copies the arguments without checks, so a null name or value reaches ToString, where
        /// string concatenation renders it as empty text.
        /// </summary>
        public pcGnyInputChangedEventArgs(string iInputName, string iOldValue, string iNewValue, DateTime iTimeChanged)
        {
            InputName = iInputName;
            OldValue = iOldValue;
            NewValue = iNewValue;
            TimeChanged = iTimeChanged;
        }

        public string InputName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public DateTime TimeChanged { get; set; }

        public override string ToString()
        {
            // Produces text such as "Input [RotationAge] Changed from '60' to '65' on " followed
            // by the date and time in the current culture's short patterns.
            return "Input [" + InputName + "] Changed from '" + OldValue + "' to '" + NewValue + "' on " + TimeChanged.ToShortDateString() + " " + TimeChanged.ToShortTimeString();
        }
    } // end of class pcGnyInputChangedEventArgs

    /// <summary>
    /// Static fields are initialized in text order on first use of the class. baseInputs and
    /// SamplePltScenarios read fields declared above them, so moving those declarations below them
    /// would leave them reading null. An exception in any initializer, such as a duplicate key in a
    /// ToDictionary call, surfaces as TypeInitializationException on first access.
    /// </summary>
    public static class libGnyInputs
    {
        /// <summary>
        /// Create an item list used for the initialization of the items in a combobox
        /// Supported types:
        ///   sequence list - specified by a numeric series in a single string field:
        ///     Supported formats:
        ///       pre sequence value specified  ex. '<SiteIndex>+|min:max:increment|'
        ///       straight range ex. '|min:max:increment|'
        /// </summary>
        /// <param name="input">string input</param>
        /// <param name="numFormat">string numeric format applied to list</param>
        /// <returns></returns>
        public static List<string> CreateItemList(string input, string numFormat)
        {
            // Input that is not a sequence, such as 'Y' or 'none', yields an empty list; the
            // prefix, when present, is added as it stands ahead of the formatted numbers.
            List<string> list = new List<string>() { };

            // A value counts as a sequence when it starts with '|' or has the 'prefix+|' form; a
            // '+' not followed by '|' does not trigger this branch.
            if (input.StartsWith("|") || (input.Contains("+|")))  // sequences
            {
                if (input.Contains("+|"))
                {
                    // Only the text before the first '+' becomes the prefix and only the text
                    // between the first and second '+' is kept as the range, so a prefix must not
                    // contain '+'. For '<SiteIndex>+|1:15:0.5|' the list starts with '<SiteIndex>'
                    // and the range becomes '|1:15:0.5|'.
                    list.Add(input.Split('+')[0]); // add pre sequence value if exists
                    input = input.Split('+')[1];
                }

                // Checked again after the split, so a remainder that does not start with '|'
                // leaves a list holding just the prefix.
                if (input.StartsWith("|"))
                {
                    // Every '|' is removed and the rest is split on ':' into min, max and
                    // increment, parsed with the current culture's number rules. A non-numeric
                    // part throws FormatException, and fewer than three parts throw
                    // IndexOutOfRangeException in the loop condition.
                    double[] minMaxInc = Array.ConvertAll(input.Replace("|", "").Split(':'), double.Parse);// ex. |15:35:1|

                    // The bound max + increment/1000 still admits a last value that floating-point
                    // accumulation pushes just past max. For |1.2:3.3:0.3| the limit is 3.3003,
                    // giving the eight values 1.2, 1.5 through 3.3. |25:150:5| gives 26 values and
                    // |1:15:0.5| gives 29.
                    for (double d = minMaxInc[0]; d <= minMaxInc[1] + minMaxInc[2] / 1000; d = d + minMaxInc[2])
                    {
                        // Each value is formatted with numFormat, so '0.0' turns 15 into '15.0';
                        // an empty format gives the default double text.
                        list.Add(d.ToString(numFormat));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// List all softwood gny models species codes as defined by Nova Scotia Model 2008
        /// </summary>
        public static List<string> softwoodSpeciesCodeList = new List<string> { "RS", "WS", "BS", "NS", "BF", "WP", "RP", "JP", "EH" };

        /// <summary>
        /// List all hardwood gny models species codes as defined by Nova Scotia Model 2008
        /// </summary>
        public static List<string> hardwoodSpeciesCodeList = new List<string> { "SM", "YB", "BE", "RO", "WA", "RM", "WB", "TA", "LT" };


        /// <summary>
        /// Three per-species flags read through pltProductSppBreaks, whose keys are exactly the
        /// nine softwood codes: NS has Log false, and WP and EH have Std false.
        /// </summary>
        public class pcPltProductEligibility
        {
            /// <summary>
            /// The flags are set once here and exposed through get-only properties, so the shared
            /// dictionary entries cannot be altered through an instance.
            /// </summary>
            public pcPltProductEligibility(bool plp, bool std, bool log)
            {
                Plp = plp;
                Std = std;
                Log = log;
            }
            public bool Plp { get; }
            public bool Std { get; }
            public bool Log { get; }
        }

        /// <summary>
        /// Pli Species dictionary used for configuring eligibility of acceptable softwood pli products by species
        /// </summary>
        public static Dictionary<string, pcPltProductEligibility> pltProductSppBreaks = new Dictionary<string, pcPltProductEligibility>
        {
            { "RS", new pcPltProductEligibility(true, true, true) },
            { "WS", new pcPltProductEligibility(true, true, true) },
            { "BS", new pcPltProductEligibility(true, true, true) },
            { "NS", new pcPltProductEligibility(true, true, false) },
            { "BF", new pcPltProductEligibility(true, true, true) },
            { "WP", new pcPltProductEligibility(true, false, true) },
            { "RP", new pcPltProductEligibility(true, true, true) },
            { "JP", new pcPltProductEligibility(true, true, true) },
            { "EH", new pcPltProductEligibility(true, false, true) },
        };


        /// <summary>
        /// Flag indicating whether to allow plantation product eligibility adjustments in yield calculations.
        /// </summary>
        public static bool usePltProductEligibility = false;

        /// <summary>
        /// Input descriptions for the listed inputs
        /// </summary>
        public static Dictionary<emGnyInputs, string> baseInputsDescriptions = new Dictionary<emGnyInputs, string>
        {
            { emGnyInputs.Plot, "Enter a user specified plot number to tracking results" },
            { emGnyInputs.Metric, "Select whether the model inputs are to be reported in metric or imperial units.  [Y]=Metric [N]=Imperial" },
            { emGnyInputs.Natural, "Specify whether model is to be based on either natural or artificial (i.e. planted trees) regeneration.  [Y]=Natural [N]=Planted" },
            { emGnyInputs.Species, "Select Tree species to be modelled." },
            { emGnyInputs.LandCap, "Enter site productivity using the Nova Scotia land capability system.  Based on fully stocked peak normal yield volume estimates for natural regeneration.  <SiteIndex> can be selected as an alternative method." },
            { emGnyInputs.SiteIndex, "Enter site productivity using site index.This is based on dominant height at breast height age 50 years.  <Land Capability> can be selected as an alternative method." },
            { emGnyInputs.GainPctSI, "Used for tracking the proportion of site index gain attributed to tree improvement for planted trees.  This is an information input that has no bearing on model functionality and was added for reporting/tracking purposes." },
            { emGnyInputs.TargetStems, "Density of planted trees. Shows the density resulting from the square spacing inputs." },
            { emGnyInputs.SpacingX, "Density of planted trees specified in square spacing X-Direction" },
            { emGnyInputs.SpacingY, "Density of planted trees specified in square spacing Y-Direction" },
            { emGnyInputs.RotationAge, "Enter the rotation length of the projection in years.  Model grows stands in 5-year periods." },
            { emGnyInputs.RotationDbh, "Reports the merchantable quadric mean diameter at the specified rotation age." },
            { emGnyInputs.RotationMai, "Reports the merchantable mean annual increment (MAI) at the specified rotation age." },
            { emGnyInputs.TreatmentAge1, "Enter timing in years of first post establishment silviculture treatment." },
            { emGnyInputs.TreatmentAge2, "Enter timing in years of second post establishment silviculture treatment." },
            { emGnyInputs.TreatmentDbh1, "Reports the pre-treatment merchantable quadric mean diameter of first treatment." },
            { emGnyInputs.TreatmentDbh2, "Reports the pre-treatment merchantable quadric mean diameter of second treatment." },
            { emGnyInputs.BARem1, "Specify the basal area removal percent for first treatment.  Treatment assumes thinning from below.  This is not an option for treatment ages below 15 years where the treatment criteria is specified through a pre-commercial thinning spacing."},
            { emGnyInputs.BARem2, "Specify the basal area removal percent for second treatment.  Treatment assumes thinning from below." },
            { emGnyInputs.PCTSpacing, "Specify pre-commercial thinning spacing for first treatment, active when initial treatment age <= 15 years;"  },
            { emGnyInputs.Stocking, "Enter estimated establishment stocking of stand as constant percent relative to a fully stocked condition."  },
            { emGnyInputs.PPEStockAdj, "For planted stands specify whether or not to use the Nova Scotia specific average stocking losses as observed in the permanent sample plot system." },
            { emGnyInputs.Ct1TrailAdj, "Enter stocking adjustments to be applied to account for trails for first commercial thinning treatment." },
            { emGnyInputs.Ct2TrailAdj, "Enter stocking adjustments to be applied to account for trails for second commercial thinning treatment." },
            { emGnyInputs.PltAhModel, "Select Planted Softwood average height model." },
            { emGnyInputs.PltTfModel, "Select Planted Softwood stand density (SDI) model." },
            { emGnyInputs.PltTdModel, "Select Planted Softwood quadric mean diameter (QMD) model." },
            { emGnyInputs.PltIniTdModel, "Select Planted Softwood initial quadric mean diameter (QMD) model." },
            { emGnyInputs.PltCtTdModel, "Select Planted Softwood commercial thinning quadric mean diameter (QMD) model." },
            { emGnyInputs.PltTfMfRatModel, "Select Planted Softwood total to merchantable stand density ratio model." },
            { emGnyInputs.PltTbaMbaRatModel, "Select Planted Softwood total to merchantable basal area ratio model." },
            { emGnyInputs.PltMfBfRatModel, "Select Planted Softwood merchantable to board stand density ratio model." },
            { emGnyInputs.PltMbaBbaRatModel, "Select Planted Softwood merchantable to board basal area ratio model." },
            { emGnyInputs.PltPostEstabStkModel, "Select Planted Softwood post establishment stocking adjustment model." },
            { emGnyInputs.NatTfModel, "Select Natural Softwood stand density (SDI) model." },
            { emGnyInputs.MaiDiscFactor, "Enter a discount factor for scaling results: not implemented" },
            { emGnyInputs.VolCalcMethod, "Select methods for volume calculations." },
            { emGnyInputs.YtbhOverride, "PSP Validation: specify a measured  YTBH to use instead of estimating." },
            { emGnyInputs.ValForceIniDbh, "PSP Validation: specify a measured  initial diameter at breast height to use instead of estimating." },
            { emGnyInputs.ValForceStartYr, "PSP Validation: specify a start year use instead of estimating." },
        };

        /// <summary>
        /// Defines each model input with its type, a metric and an imperial unit and its choice
        /// entries. String choices use the 'prefix+|min:max:increment|' notation that
        /// CreateItemList expands. Each ename listed here also has a text in
        /// baseInputsDescriptions. The Required entries, in list order, fix the position of every
        /// field in a scenario inputLine: 19 of them, from Plot through Stocking, skipping the
        /// Information entries GainPctSI and RotationMai. Inserting, removing or reordering a
        /// Required entry shifts the meaning of every stored inputLine.
        /// </summary>
        public static List<pcGnyInput> baseInputList = new List<pcGnyInput>()
        {
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.Plot, emGnyUnits.Null, emGnyUnits.Null, false, new string[] { "1" }, "", ""),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.Metric, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "Y", "N" }, "", ""),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.Natural, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "Y", "N" }, "N", "Y"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.Species, emGnyUnits.Null, emGnyUnits.Null, true, new string[] {   "[Softwood]", "RS", "WS", "BS", "NS", "BF", "WP", "RP", "JP", "EH",
                                                                                                                                                "[Hardwood]", "SM", "YB", "BE", "RO", "WA", "RM", "WB", "TA", "LT"}, "RS"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.LandCap, emGnyUnits.m3_ha_yr, emGnyUnits.ft3_ac_yr, false, new string[] { "<SiteIndex>+|1:15:0.5|" }, "5.0", "5.0", false,gnyConversionFactors.m3Pha_ft3Pac,"0.0"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.SiteIndex, emGnyUnits.m, emGnyUnits.ft ,false, new string[] { "<LandCapibility>+|10:30:1.00|" }, "15.00", "15.00" ,true , gnyConversionFactors.m_ft,"0.00"),
            new pcGnyInput(null, null, emGnyInputType.Information, emGnyInputs.GainPctSI, emGnyUnits.pct, emGnyUnits.pct , false , new string[] { "0.0" }, "0.0", "0.0" ,false , 1.00,"0.0"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.TargetStems, emGnyUnits.stems_ha, emGnyUnits.stems_ac, false, new string[] { "1736" }, "", "", false, gnyConversionFactors.ha_ac,"0"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.SpacingX, emGnyUnits.m, emGnyUnits.ft, false, new string[] { "|1.2:3.3:0.3|" }, "2.4", "2.4" ,true , gnyConversionFactors.m_ft,"0.0"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.SpacingY, emGnyUnits.m, emGnyUnits.ft, false, new string[] { "|1.2:3.3:0.3|" }, "2.4", "2.4",true, gnyConversionFactors.m_ft,"0.0"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.RotationAge, emGnyUnits.yrs, emGnyUnits.yrs, true, new string[] { "|25:150:5|" }, "60", ""),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.RotationDbh, emGnyUnits.cm, emGnyUnits.@in, false, new string[] { "16.2" }, "", "", false, gnyConversionFactors.cm_in,"0.0"),
            new pcGnyInput(null, null, emGnyInputType.Information, emGnyInputs.RotationMai, emGnyUnits.m3_ha_yr, emGnyUnits.ft3_ac_yr, false, new string[] { "5.2" }, "", "" ,false , gnyConversionFactors.m3Pha_ft3Pac,"0.0"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.TreatmentAge1, emGnyUnits.yrs, emGnyUnits.yrs, true, new string[] { "none+|10:60:5|" }, "30", "none"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.TreatmentAge2, emGnyUnits.yrs, emGnyUnits.yrs, true, new string[] { "none+|30:80:5|" }, "50", "none",false),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.TreatmentDbh1, emGnyUnits.cm, emGnyUnits.@in, false, new string[] { "none" }, "", "" , false, gnyConversionFactors.cm_in,"0.0"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.TreatmentDbh2, emGnyUnits.cm, emGnyUnits.@in, false, new string[] { "none" }, "", "" , false, gnyConversionFactors.cm_in,"0.0"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.BARem1, emGnyUnits.pct, emGnyUnits.pct, true, new string[] { "none+|20:60:5|" }, "30", "none",false),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.BARem2, emGnyUnits.pct, emGnyUnits.pct, true, new string[] { "none+|20:60:5|" }, "30", "none", false),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.PCTSpacing, emGnyUnits.m, emGnyUnits.ft, false, new string[] { "none+|1.2:3.3:0.3|" }, "2.4", "none" ,false , gnyConversionFactors.m_ft,"0.0"),
            new pcGnyInput(null, null, emGnyInputType.Required, emGnyInputs.Stocking, emGnyUnits.pct, emGnyUnits.pct, false, new string[] { "|10:100:5|" }, "100", "",true),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PPEStockAdj, emGnyUnits.Null, emGnyUnits.Null, false, new string[] { "Y", "N" }, "Y", "N",false),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.Ct1TrailAdj, emGnyUnits.pct, emGnyUnits.pct, true, new string[] { "0+|5:25:5|" }, "0", "0",false),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.Ct2TrailAdj, emGnyUnits.pct, emGnyUnits.pct, true, new string[] { "0+|5:25:5|" }, "0", "0" ,false),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltAhModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fAHt", "fAHt2020a", "fAHt2022a" }, "fAHt", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltTfModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fTFt", "fTFt2019a", "fTFt2022a" }, "fTFt", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltTdModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fTDt", "fTDct", "fTDt2019a", "fTDt2020a", "fTDt2020b", "fTDt2020c", "fTDt2020ci", "fTDt2022a" }, "fTDt", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltIniTdModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fTDt", "fTDct", "fTDt2019a", "fTDt2020a", "fTDt2020b", "fTDt2020c", "fTDt2020ci", "fTDt2022a" }, "fTDt", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltCtTdModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fTDt", "fTDct", "fTDt2019a", "fTDt2020a", "fTDt2020b", "fTDt2020c", "fTDt2020ci", "fTDt2022a" }, "fTDct", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltTfMfRatModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fMFt", "fMFt2019a", "fMFt2022a" }, "fMFt", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltTbaMbaRatModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fMBAt", "fMBAt2019a", "fMBAt2022a" }, "fMBAt", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltMfBfRatModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fBFt", "fBFt2022a" }, "fBFt", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltMbaBbaRatModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fBBAt", "fBBAt2022a" }, "fBBAt", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.PltPostEstabStkModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "none", "fSTK2020a", "fSTK2022a" }, "none", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.NatTfModel, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "fTF", "fTF2019a", "fTF2022a" }, "fTF", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.MaiDiscFactor, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "none+|0:5:0.25|" }, "none", "none", true, 1.00, "0.00"),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.VolCalcMethod, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "gnyHoner", "yldWeis", "prdYldWeis", "prdYldWeisRatioEq" }, "gnyHoner", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.YtbhOverride, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "none+|1:10:1|" }, "none", ""),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.ValForceIniDbh, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "none+|0.00:20.00:0.01|" }, "none", "none", true, gnyConversionFactors.cm_in, "0.00"),
            new pcGnyInput(null, null, emGnyInputType.Optional, emGnyInputs.ValForceStartYr, emGnyUnits.Null, emGnyUnits.Null, true, new string[] { "none+|5:30:5|" }, "none", "none" ),
        };

        /// <summary>
        /// Keyed by ename, so two entries sharing an ename would make ToDictionary throw during
        /// static initialization. The scenario code enumerates baseInputs.Values and relies on that
        /// order matching baseInputList.
        /// </summary>
        public static Dictionary<emGnyInputs, pcGnyInput> baseInputs = baseInputList.ToDictionary(x => x.ename, x => x);


        /// <summary>
        /// Maps each equation-set version to the value it selects for each of the same fifteen
        /// optional inputs. Each model name used in either set appears among the choices of the
        /// matching baseInputList entry.
        /// </summary>
        public static Dictionary<emGnyModelEqVer, Dictionary<emGnyInputs, string>> gnyModelEquationVersions = new Dictionary<emGnyModelEqVer, Dictionary<emGnyInputs, string>>
        {
            { emGnyModelEqVer.Current2022, new Dictionary<emGnyInputs, string>
                {   // defaults for current 2022 equation set options
                    { emGnyInputs.PPEStockAdj,          "Y" },
                    { emGnyInputs.Ct1TrailAdj,          "10" },
                    { emGnyInputs.Ct2TrailAdj,          "0" },
                    { emGnyInputs.PltAhModel,           "fAHt2022a" },
                    { emGnyInputs.PltTfModel,           "fTFt2022a" },
                    { emGnyInputs.PltTdModel,           "fTDt2022a" },
                    { emGnyInputs.PltIniTdModel,        "fTDt2022a" },
                    { emGnyInputs.PltCtTdModel,         "fTDt2022a" },
                    { emGnyInputs.PltTfMfRatModel,      "fMFt2022a" },
                    { emGnyInputs.PltTbaMbaRatModel,    "fMBAt2022a" },
                    { emGnyInputs.PltMfBfRatModel,      "fBFt2022a" },
                    { emGnyInputs.PltMbaBbaRatModel,    "fBBAt2022a" },
                    { emGnyInputs.PltPostEstabStkModel, "fSTK2022a" },
                    { emGnyInputs.NatTfModel,           "fTF2022a" },
                    { emGnyInputs.VolCalcMethod,        "prdYldWeisRatioEq" }
                }
            },
            { emGnyModelEqVer.Previous2008, new Dictionary<emGnyInputs, string>
                {   // previous 2008 equation set
                    { emGnyInputs.PPEStockAdj,          "N" },
                    { emGnyInputs.Ct1TrailAdj,          "0" },
                    { emGnyInputs.Ct2TrailAdj,          "0" },
                    { emGnyInputs.PltAhModel,           "fAHt" },
                    { emGnyInputs.PltTfModel,           "fTFt" },
                    { emGnyInputs.PltTdModel,           "fTDt" },
                    { emGnyInputs.PltIniTdModel,        "fTDt" },
                    { emGnyInputs.PltCtTdModel,         "fTDct" },
                    { emGnyInputs.PltTfMfRatModel,      "fMFt" },
                    { emGnyInputs.PltTbaMbaRatModel,    "fMBAt" },
                    { emGnyInputs.PltMfBfRatModel,      "fBFt" },
                    { emGnyInputs.PltMbaBbaRatModel,    "fBBAt" },
                    { emGnyInputs.PltPostEstabStkModel, "none" },
                    { emGnyInputs.NatTfModel,           "fTF" },
                    { emGnyInputs.VolCalcMethod,        "gnyHoner" }
                }
            }
        };

        /// <summary>
        /// Only RS, WS, BS, NS and WP have an entry, so a plain indexer lookup for BF, RP, JP, EH
        /// or any hardwood code throws KeyNotFoundException. Lookups for such codes need
        /// TryGetValue or ContainsKey.
        /// </summary>
        public static Dictionary<string, string> gnySoftwoodSpeciesToClfmPlantationForcomm = new Dictionary<string, string>{ { "RS", "SRSPL" }, { "WS", "SWSPL" }, { "BS", "SBSPL" }, { "NS", "SNSPL" }, { "WP", "SWPPL" } };

        /// <summary>
        /// Keeps only species whose gnyModelSppCode equals their own code and keys them by that
        /// code, so Code and PrdYldSppCode of each pcGnySpecies come out equal. Two kept species
        /// sharing a code would make ToDictionary throw during static initialization.
        /// </summary>
        public static Dictionary<string, pcGnySpecies> gnySpeciesDict = libTreeSpp.treeSpeciesList.Where(x => x.gnyModelSppCode == x.code).ToDictionary(x => x.gnyModelSppCode, x => new pcGnySpecies(x.gnyModelSppCode, x.name, x.group.ToString(), x.code));

        /// <summary>
        /// One instance is shared by all three sample scenarios, so changing an entry through any
        /// scenario's optionalInputs changes it for all; Clone gives a scenario its own copy.
        /// Compared with Current2022, it sets PPEStockAdj to N and Ct2TrailAdj to none, and it
        /// leaves out PltMfBfRatModel and PltMbaBbaRatModel.
        /// </summary>
        public static Dictionary<emGnyInputs, string> SamplePltScenarios_OptParm = new Dictionary<emGnyInputs, string>
        {
                    { emGnyInputs.PPEStockAdj,          "N" },
                    { emGnyInputs.Ct1TrailAdj,          "10" },
                    { emGnyInputs.Ct2TrailAdj,          "none" },
                    { emGnyInputs.PltAhModel,           "fAHt2022a" },
                    { emGnyInputs.PltTfModel,           "fTFt2022a" },
                    { emGnyInputs.PltTdModel,           "fTDt2022a" },
                    { emGnyInputs.PltIniTdModel,        "fTDt2022a" },
                    { emGnyInputs.PltCtTdModel,         "fTDt2022a" },
                    { emGnyInputs.PltTfMfRatModel,      "fMFt2022a" },
                    { emGnyInputs.PltTbaMbaRatModel,    "fMBAt2022a" },
                    { emGnyInputs.PltPostEstabStkModel, "fSTK2022a" },
                    { emGnyInputs.NatTfModel,           "fTF2022a" },
                    { emGnyInputs.VolCalcMethod,  "prdYldWeisRatioEq" }
                };

        /// <summary>
        /// The dictionary keys differ from each scenario's Name, which would read 'PLTaCC:[plcc]Red
        /// Spruce Medium Sites (AC10/11)'. The 19 values follow the Required order: the first line
        /// gives Plot=3, Metric=Y, Natural=N, Species=RS, SiteIndex=17.00, both spacings 2.40,
        /// RotationAge=40 and Stocking=85, with 0 elsewhere. The next two raise RotationAge to 45
        /// and 50 and add TreatmentAge1=25 with BARem1=30, then TreatmentAge2=35 with BARem2=30.
        /// </summary>
        public static Dictionary<string, pcGnyInputScenarioData> SamplePltScenarios = new Dictionary<string, pcGnyInputScenarioData>()
        {
            { "PLT-CC:Red Spruce Medium Sites (AC10/11)",
                new pcGnyInputScenarioData(  "PLTaCC", "[plcc]Red Spruce Medium Sites (AC10/11)", "RS(AC10-11)", "",
                    "3,Y,N,RS,0,17.00,0,2.40,2.40,40,0,0,0,0,0,0,0,0,85",
                    SamplePltScenarios_OptParm
                )
            },
            { "PLT-CTCC:Red Spruce Medium Sites (AC10/11)",
                new pcGnyInputScenarioData(  "PLTaCTCC", "[plctcc]Red Spruce Medium Sites (AC10/11)", "RS(AC10-11)", "",
                    "3,Y,N,RS,0,17.00,0,2.40,2.40,45,0,25,0,0,0,30,0,0,85",
                    SamplePltScenarios_OptParm
                )
            }
            ,
            { "PLT-CTCTCC:Red Spruce Medium Sites (AC10/11)",
                new pcGnyInputScenarioData(  "PLTaCTCTCC", "[plctctcc]Red Spruce Medium Sites (AC10/11)", "RS(AC10-11)", "",
                    "3,Y,N,RS,0,17.00,0,2.40,2.40,50,0,25,35,0,0,30,30,0,85",
                    SamplePltScenarios_OptParm
                )
            }

        };

    } // end of class libGnyInputs

    /// <summary>
    /// Holds one scenario as text: naming fields, a positional inputLine of Required values and an
    /// optional map of optional values. Its derived properties re-split inputLine against
    /// libGnyInputs.baseInputs on each access, so they depend on that table's Required order and
    /// count.
    /// </summary>
    public class pcGnyInputScenarioData
    {
        /// <summary>
        /// optionalInputs keeps the reference it is given, so the caller's dictionary stays shared
        /// with this instance.
        /// </summary>
        public pcGnyInputScenarioData(string iGroupName, string iScenarioName, string iScenarioNameShort, string iDesc, string iInputLine, Dictionary<emGnyInputs, string> iOptionalInputs = null, bool iEnabled = true)
        {
            enabled = iEnabled;
            groupName = iGroupName;
            scenarioName = iScenarioName;
            scenarioNameShort = iScenarioNameShort;
            description = iDesc;
            inputLine = iInputLine;
            optionalInputs = iOptionalInputs;
        }

        /// <summary>
        /// Overwrites every field exactly as the constructor does, so omitted arguments reset
        /// enabled to true and optionalInputs to null.
        /// </summary>
        public void Rebuild(string iGroupName, string iScenarioName, string iScenarioNameShort, string iDesc, string iInputLine, Dictionary<emGnyInputs, string> iOptionalInputs = null, bool iEnabled = true)
        {
            enabled = iEnabled;
            groupName = iGroupName;
            scenarioName = iScenarioName;
            scenarioNameShort = iScenarioNameShort;
            description = iDesc;
            inputLine = iInputLine;
            optionalInputs = iOptionalInputs;
        }

        /// <summary>
        /// Copies the optional map into a new dictionary, so changing entries on the clone leaves
        /// the source untouched; keys are enums and values are strings, so nothing deeper needs
        /// copying. A null map stays null.
        /// </summary>
        public pcGnyInputScenarioData Clone()
        {
            return new pcGnyInputScenarioData(groupName, scenarioName, scenarioNameShort, description, inputLine, optionalInputs == null ? null : optionalInputs.ToDictionary(entry => entry.Key, entry => entry.Value), enabled);
        }

        public bool enabled { get; set; }
        public string groupName { get; set; }
        public string scenarioName { get; set; }
        public string scenarioNameShort { get; set; }
        public string description { get; set; }
        public string inputLine { get; set; }
        /// <summary>
        /// Null means there are no optional inputs: ExportFormatedRecord then omits the optional
        /// column and Clone passes null on.
        /// </summary>
        public Dictionary<emGnyInputs, string> optionalInputs { get; set; } = null;

        public string Name
        {
            // Joins with ':', which is not the key format used in libGnyInputs.SamplePltScenarios.
            get { return groupName + ":" + scenarioName; }
        }

        public string ExportFormatedRecord
        {
            // Builds the record group|name|short name|description|inputLine and appends '|' and
            // the optional line only when optionalInputs is not null. An empty map still adds a
            // trailing '|'.
            get { return groupName + "|" + scenarioName + "|" + scenarioNameShort + "|" + description + "|" + inputLine + (optionalInputs == null ? "" : "|" + GetOptionalInputLine); }
        }

        public string GetOptionalInputLine
        {
            get
            {
                // Yields 'Key:value' pairs joined by ',' in the map's enumeration order, such as
                // 'PPEStockAdj:N,Ct1TrailAdj:10,...' for the sample map. A null or empty map
                // yields an empty string.
                string opt = "";
                if (optionalInputs != null)
                {
                    foreach (emGnyInputs iKey in optionalInputs.Keys)
                    {
                        // The comma is added only once opt already holds text, so the result has
                        // no leading separator.
                        opt = opt + (opt == "" ? "" : ",") + iKey.ToString() + ":" + optionalInputs[iKey];
                    }
                }

                return opt;
            }
        }

        public string GetRequiredInputLine
        {
            get
            {
                // Pairs the i-th Required entry with the i-th comma field and lists 'name:value'
                // for each field, joined by ', '. For the first sample this keeps nine inputs,
                // Plot through Stocking, and drops the ten zero fields. Fewer fields than Required
                // entries throw IndexOutOfRangeException, and extra fields are ignored.
                string[] vars = inputLine.Split(',');

                string s = "";
                // Starts at -1 because it is incremented before use, so the first Required entry
                // reads vars[0].
                int i = -1;

                foreach (pcGnyInput inputParm in libGnyInputs.baseInputs.Values)
                {
                    if (inputParm.eType == emGnyInputType.Required)
                    {
                        i++;

                        // Only the literal '0' is skipped; '0.0', ' 0' or 'none' are still listed,
                        // because the comparison happens before Trim.
                        if (vars[i] != "0")
                        {
                            s = s + (s == "" ? "" : ", ") + inputParm.name.Trim() + ":" + vars[i].Trim();
                        }
                    }
                }

                return s;
            }
        }

        public Dictionary<emGnyInputs, string> RequiredInputsAsDict
        {
            // Returns the stored dictionary when one is set; otherwise it builds a new one from
            // the current inputLine on this call.
            get { if (requiredInputsAsDict != null) return requiredInputsAsDict; else return buildRequiredInputsAsDict(); }
        }

        private Dictionary<emGnyInputs, string> requiredInputsAsDict { get; set; }

        private Dictionary<emGnyInputs, string> buildRequiredInputsAsDict()
        {
            // Adds each Required ename with the raw, untrimmed field at the same position, giving
            // 19 keys for the shown table. Fewer fields throw IndexOutOfRangeException and extra
            // fields are ignored. The keys come from a dictionary, so Add never meets a duplicate.
            Dictionary<emGnyInputs, string> preInputs = new Dictionary<emGnyInputs, string>();

            string[] vars = inputLine.Split(',');
            int ix = 0;

            foreach (pcGnyInput input in libGnyInputs.baseInputs.Values)
            {
                if (input.eType == emGnyInputType.Required)
                {
                    preInputs.Add(input.ename, vars[ix]);
                    ix++;
                }
            }

            return preInputs;
        }

        public string Species
        {
            // Returns the raw Species field, 'RS' in all three samples.
            get { return RequiredInputsAsDict[emGnyInputs.Species]; }
        }

        public int TreatmentAge1
        {
            get
            {
                // int.Parse of the raw field: '0' gives 0 and the samples with a first treatment
                // give 25. A value such as 'none' or '25.0' throws FormatException.
                return int.Parse(RequiredInputsAsDict[emGnyInputs.TreatmentAge1]);
            }
        }

        public int TreatmentAge2
        {
            get
            {
                // Follows the same parsing rule as TreatmentAge1; the three samples give 0, 0 and
                // 35.
                return int.Parse(RequiredInputsAsDict[emGnyInputs.TreatmentAge2]);
            }
        }

        public int RotationAge
        {
            get
            {
                // Parses the RotationAge field, which is 40, 45 and 50 in the three samples, under
                // the same FormatException rule.
                return int.Parse(RequiredInputsAsDict[emGnyInputs.RotationAge]);
            }
        }

        public string HpfTrtDesc   // slightly clumsy substring to fix scenario name in output file
        {
            // Every occurrence is replaced, not just the first; a groupName without that text,
            // such as 'PLTaCC', comes back unchanged.
            get { return groupName.Replace("HPFv10", "rx"); }  // remove old HPF version code, must change when version in raw/active file name is changed
        }
    }

    /// <summary>
    /// Plain holder filled by libGnyInputs.gnySpeciesDict; all four properties stay settable.
    /// </summary>
    public class pcGnySpecies
    {
        public pcGnySpecies(string code, string name, string sppGrp, string prdYldSppCode)
        {
            Code = code;
            Name = name;
            SppGrp = sppGrp;
            PrdYldSppCode = prdYldSppCode;
        }

        public string Code { get; set; }
        public string Name { get; set; }
        public string SppGrp { get; set; }
        public string PrdYldSppCode { get; set; }
    } // end of class pcGnySpecies

    /// <summary>
    /// Process-wide switches held in static fields, so a change made anywhere is seen by every
    /// later reader in the process.
    /// </summary>
    public static class gnyOptions
    {
        /// <summary>
        /// Flag to enable the plantation modifier for the taper equations.
        /// </summary>
        public static bool EnablePltModiferForWeiskTaperEquations = false;

        public static bool isBeta = false;

        /// <summary>
        /// Flag to Enable Carbon outputs
        /// </summary>
        public static bool EnableCarbonYields = true;

        /// <summary>
        /// Flag to Enable DOM
        /// </summary>
        public static bool EnableCarbonYieldsDOM = false;

        /// <summary>
        /// Flag to enable the user to control parameter options.
        /// </summary>
        public static bool EnableUserOptions = true;

        /// <summary>
        /// Enables the User to set a Plt Height Growth Thresh
        /// </summary>    
        public static bool EnablePltHeightGrowthThreshold = false;

        /// <summary>
        /// Enable user to input percent products produced <default=true>
        /// </summary>
        public static bool EnablePctProductsUserInput = true;

        /// <summary>
        /// Enables percent products based on the plt model ratio equations.
        /// </summary>
        public static bool EnablePctProductsUsingPltRatioEquations = false;
    }

} // end of namespace GnyAppBase
