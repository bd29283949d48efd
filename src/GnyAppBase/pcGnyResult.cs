/*
 * Holds one simulation result: the raw input lines, the numeric result table, a products table and
 * an ending carbon pool state, and exposes typed views of them. The input lines are kept as
 * strings and parsed lazily into dictionaries keyed by emGnyInputs, and accessors such as RotAge,
 * IsPLT or Spacing re-read those dictionaries on every call. Rebuild replaces the lines and table,
 * clears the parsed caches, rewrites the table according to the optional VolCalcMethod and
 * MaiDiscFactor inputs, and then computes carbon yields when that is enabled. Getyld cuts the
 * table into 41-period series for three stages, and Clone makes an independent copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALSALIA.Trees;

namespace GnyAppBase
{
    public class pcGnyResult
    {
        /// <summary>
        /// Lazy cache of InputLineUsed split into required inputs; null means not yet parsed, and
        /// Rebuild resets it so the next read parses the new line.
        /// </summary>
        private Dictionary<emGnyInputs, string> _inputsUsedRequired = null;
        /// <summary>
        /// This cache and the next two use the same lazy pattern over the comma-separated
        /// name:value lines.
        /// </summary>
        private Dictionary<emGnyInputs, string> _inputsUsedOptional = null;
        private Dictionary<emGnyInputs, string> _inputsDisabled = null;
        private Dictionary<emGnyInputs, string> _inputsInformation = null;
        private pcGnyInputScenarioData scenarioData;
        /// <summary>
        /// These strings are the source data; every input dictionary is derived from them on
        /// demand.
        /// </summary>
        private string inputLineUsed, inputLineUsedOptional, inputLineInformation, inputLineDisabled, inputLineUsedFormattedRtf;
        /// <summary>
        /// Rows are read as period plus a stage offset, and columns are the index values from
        /// libGnyResultCharacteristics.baseCharacteristics.
        /// </summary>
        private double[,] resultTable;
        /// <summary>
        /// Rebuild sets this to null, then passes it by ref so the volume compile step can replace
        /// it.
        /// </summary>
        private Dictionary<double, pcGnyResultProductCollection> productsTable;

        /// <summary>
        /// Each instance, including a clone, gets its own new helpers, because the private
        /// constructor does not copy them.
        /// </summary>
        private pcGnyResultVolumeCompile volCompile = new pcGnyResultVolumeCompile();
        private pcGnyResultCarbonCompile carbonCompile = new pcGnyResultCarbonCompile();

        /// <summary>
        /// Shared library object; its EnableCarbonChars flag decides whether Rebuild computes
        /// carbon yields.
        /// </summary>
        private pcGnyResultCharCollection gnyResultChars = libGnyResultCharacteristics.gnyResultChars;

        /// <summary>
        /// With every line null, the input dictionaries return null, so accessors that index
        /// inputsUsedRequired throw a NullReferenceException until Rebuild is called.
        /// </summary>
        public pcGnyResult()
        {
            inputLineUsed = null;
            inputLineUsedOptional = null;
            inputLineInformation = null;
            inputLineDisabled = null;
            inputLineUsedFormattedRtf = null;
            scenarioData = null;
            resultTable = null;
            productsTable = null;
        }
        /// <summary>
        /// Used only by Clone; it assigns the fields without rerunning any recalculation, so the
        /// copied table keeps its already adjusted values and the caches start empty.
        /// </summary>
        private pcGnyResult(String iInputsUsed, String iInputLineUsedOptional, String iInputLineInformation, String iInputLineDisabled, String iInputLineUsedFormattedRtf, pcGnyInputScenarioData iScenarioData,
            double[,] iResultTable, Dictionary<double, pcGnyResultProductCollection> iProductTable, pcGnyCarbonCbmDomPools iEndingCarbonDomPoolState)
        {
            inputLineUsed = iInputsUsed;
            inputLineUsedOptional = iInputLineUsedOptional;
            inputLineInformation = iInputLineInformation;
            inputLineDisabled = iInputLineDisabled;
            inputLineUsedFormattedRtf = iInputLineUsedFormattedRtf;
            scenarioData = iScenarioData;
            resultTable = iResultTable;
            productsTable = iProductTable;
            EndingCbmDomPoolState = iEndingCarbonDomPoolState;
        }

        /// <summary>
        /// The order matters: the lines are stored first, the caches are cleared, and only then are
        /// the parsed optional inputs read to pick the table adjustments.
        /// </summary>
        public void Rebuild(String iInputsUsed, String iInputLineUsedOptional, String iInputLineInformation, String iInputLineDisabled, String iInputLineUsedFormattedRtf, pcGnyInputScenarioData iScenarioData, double[,] iResultTable)
        {
            inputLineUsed = iInputsUsed;
            inputLineUsedOptional = iInputLineUsedOptional;
            inputLineInformation = iInputLineInformation;
            inputLineDisabled = iInputLineDisabled;
            inputLineUsedFormattedRtf = iInputLineUsedFormattedRtf;
            scenarioData = iScenarioData;

            // If these were not cleared before inputsUsedOptional is read below, a dictionary
            // parsed from the previous line would drive the volume and MAI choices.
            _inputsUsedRequired = null;
            _inputsUsedOptional = null;
            _inputsInformation = null;
            _inputsDisabled = null;

            resultTable = iResultTable;
            // Cleared so that products from an earlier build do not remain when no product-yield
            // pass runs.
            productsTable = null;

            // The value selects the first two flags: yldWeis passes false,false, prdYldWeis passes
            // true,false and prdYldWeisRatioEq passes true,true; any other value skips this pass.
            if (inputsUsedOptional != null && inputsUsedOptional.ContainsKey(emGnyInputs.VolCalcMethod))
            {
                if (inputsUsedOptional[emGnyInputs.VolCalcMethod] == "yldWeis")
                {
                    volCompile.RecalculateVolumesUsingProductYields(
                        false, false, IsPLT, IsSoftwoodPCT,
                        ref productsTable, ref resultTable, GetSppConvertedToProdYld, isMetric, 0);
                }
                else if (inputsUsedOptional[emGnyInputs.VolCalcMethod] == "prdYldWeis")
                {
                    volCompile.RecalculateVolumesUsingProductYields(
                        true, false, IsPLT, IsSoftwoodPCT,
                        ref productsTable, ref resultTable, GetSppConvertedToProdYld, isMetric, 0);
                }
                else if (inputsUsedOptional[emGnyInputs.VolCalcMethod] == "prdYldWeisRatioEq")
                {
                    volCompile.RecalculateVolumesUsingProductYields(
                        true, true, IsPLT, IsSoftwoodPCT,
                        ref productsTable, ref resultTable, GetSppConvertedToProdYld, isMetric, 0);
                }
                // These two run whenever VolCalcMethod is present, even with an unmatched value,
                // and they run after any product-yield pass, reading the table it may have
                // rewritten.
                volCompile.RecalculateThiningAndCulmVol(ref resultTable);
                volCompile.RecalculateMAI(ref resultTable);
            }
            double extDbl;
            // This runs regardless of VolCalcMethod, and only after the volume steps; a factor
            // that does not parse as a double is silently skipped.
            if (inputsUsedOptional != null && inputsUsedOptional.ContainsKey(emGnyInputs.MaiDiscFactor) &&
                double.TryParse(inputsUsedOptional[emGnyInputs.MaiDiscFactor], out extDbl))
            {
                // Uses both treatment ages and removals from the required inputs, so those fields
                // must parse or this throws.
                volCompile.RecalculateCulmMaiUsingDiscFactor(extDbl, ref resultTable,
                    TrtAge1, BARem1, TrtAge2, BARem2);
            }

            if (gnyResultChars.EnableCarbonChars)
            {
                // Passes null pools; RecalculateCarbonYields is the path that supplies explicit
                // starting pools.
                carbonCompile.CalculateCarbonYields(this, null);
            }

            return;
        }
        /// <summary>
        /// Pulls the five lines from the input collection, turning the RTF builder into text, and
        /// then follows the same rebuild path.
        /// </summary>
        public void Rebuild(pcGnyInputCollection gnyInputs, pcGnyInputScenarioData iScenarioData, double[,] iResultTable)
        {
            Rebuild(gnyInputs.getGnyDllInputLine, gnyInputs.getGnyOptionsInputLine, gnyInputs.getGnyInformationInputLine, gnyInputs.getGnyDisabledInputLine, gnyInputs.GetInputsUsedAsFormattedRtf.ToString(), iScenarioData, iResultTable);
        }

        /// <summary>
        /// Creates a copy of the current object.
        /// </summary>
        public pcGnyResult Clone()
        {
            // The strings are shared because they are immutable, the double table is copied
            // element by element, the scenario and ending pools are cloned, and a new products
            // dictionary holds cloned values; the parsed caches are rebuilt lazily in the copy.
            return new pcGnyResult(
                this.inputLineUsed, this.inputLineUsedOptional, this.inputLineInformation,
                this.inputLineDisabled, this.inputLineUsedFormattedRtf,
                this.scenarioData == null ? null : this.scenarioData.Clone(),
                this.resultTable == null ? null : (double[,])this.resultTable.Clone(), this.productsTable == null ? null : this.productsTable.ToDictionary(d => d.Key, d => d.Value.Clone()),
                EndingCbmDomPoolState == null ? null : EndingCbmDomPoolState.Clone()
            );
        }

        /// <summary>
        /// Return dictionary of (emGnyInputs) inputName : (string) value inputs used in the simulation.
        /// </summary>
        public Dictionary<emGnyInputs, string> inputsUsedRequired
        {
            get
            {
                // A null line gives a null dictionary, so any caller that indexes the result
                // throws.
                if (this.InputLineUsed == null)
                    return null;
                if (_inputsUsedRequired == null)
                {
                    _inputsUsedRequired = new Dictionary<emGnyInputs, string>();
                    // Fields are paired by position with the Required inputs in the order that
                    // baseInputs.Values enumerates them; extra tab fields are ignored, and a line
                    // with too few fields throws IndexOutOfRangeException below.
                    emGnyInputs[] inList = libGnyInputs.baseInputs.Values.Where(r => r.eType == emGnyInputType.Required).Select(x => x.ename).ToArray();
                    String[] Ipts = this.InputLineUsed.Split('\t');
                    for (int i = 0; i < inList.Length; i++)
                    {
                        _inputsUsedRequired.Add(inList[i], Ipts[i]);
                    }
                }
                return _inputsUsedRequired;
            }
        }
        public Dictionary<emGnyInputs, string> inputsUsedOptional
        {
            get
            {
                if (this.InputLineUsedOptional == null)
                    return null;
                if (_inputsUsedOptional == null)
                {
                    _inputsUsedOptional = new Dictionary<emGnyInputs, string>();
                    // Expected format is name:value pairs joined by commas; for example
                    // VolCalcMethod:prdYldWeis,MaiDiscFactor:0.9 gives two entries, and A:b:c
                    // keeps only b as the value.
                    String[] Ipts = this.InputLineUsedOptional.Split(',');
                    for (int i = 0; i < Ipts.Length; i++)
                    {
                        emGnyInputs ipttype;
                        // Unknown names are skipped; a matching name with no colon throws
                        // IndexOutOfRangeException, and a repeated name throws from Add.
                        if (Enum.TryParse(Ipts[i].Split(':')[0], out ipttype))
                        {
                            _inputsUsedOptional.Add(ipttype, Ipts[i].Split(':')[1]);
                        }
                    }
                }
                return _inputsUsedOptional;
            }
        }
        public Dictionary<emGnyInputs, string> inputsDisabled
        {
            get
            {
                if (this.InputLineDisabled == null)
                    return null;
                if (_inputsDisabled == null)
                {
                    _inputsDisabled = new Dictionary<emGnyInputs, string>();
                    // Same name:value parsing as inputsUsedOptional.
                    String[] Ipts = this.InputLineDisabled.Split(',');
                    for (int i = 0; i < Ipts.Length; i++)
                    {
                        emGnyInputs ipttype;
                        if (Enum.TryParse(Ipts[i].Split(':')[0], out ipttype))
                        {
                            _inputsDisabled.Add(ipttype, Ipts[i].Split(':')[1]);
                        }
                    }
                }
                return _inputsDisabled;
            }
        }
        public Dictionary<emGnyInputs, string> inputsInformation
        {
            get
            {
                if (this.InputLineInformation == null)
                    return null;
                if (_inputsInformation == null)
                {
                    _inputsInformation = new Dictionary<emGnyInputs, string>();
                    // Same name:value parsing as inputsUsedOptional.
                    String[] Ipts = this.InputLineInformation.Split(',');
                    for (int i = 0; i < Ipts.Length; i++)
                    {
                        emGnyInputs ipttype;
                        if (Enum.TryParse(Ipts[i].Split(':')[0], out ipttype))
                        {
                            _inputsInformation.Add(ipttype, Ipts[i].Split(':')[1]);
                        }
                    }
                }
                return _inputsInformation;
            }
        }

        /// <summary>
        /// Set through the private constructor or by callers; Clone copies it through its own
        /// Clone.
        /// </summary>
        public pcGnyCarbonCbmDomPools EndingCbmDomPoolState { get; set; }

        /// <summary>
        /// Reruns carbon from caller-supplied starting pools, whereas Rebuild passes null.
        /// </summary>
        public void RecalculateCarbonYields(pcGnyCarbonCbmDomPools iDom)
        {
            carbonCompile.CalculateCarbonYields(this, iDom);
        }


        ////////////////////////////////
        // Primary attributes
        ////////////////////////////////
        public String InputLineUsed { get { return inputLineUsed; } }
        public String InputLineUsedOptional { get { return inputLineUsedOptional; } }
        public String InputLineDisabled { get { return inputLineDisabled; } }
        public String InputLineInformation { get { return inputLineInformation; } }
        public String InputLineUsedFormattedRtf { get { return inputLineUsedFormattedRtf; } }

        public double[,] ResultTable { get { return resultTable; } }

        public pcGnyInputScenarioData ScenarioData { get { return scenarioData; } }
        public Dictionary<double, pcGnyResultProductCollection> ProductsTable { get { return productsTable; } }

        /// <summary>
        /// The three ages are joined with no separator; for example 60, 30 and 0 give 60300.
        /// </summary>
        public String uAgeString { get { return RotAge.ToString("0") + TrtAge1.ToString("0") + TrtAge2.ToString("0"); } }
        public String GetInputLineUsedAsCommaDelimited
        {
            get
            {
                if (this.InputLineUsed == null)
                    return "";
                // Swaps tabs for commas and returns an empty string rather than null when there is
                // no line.
                return this.InputLineUsed.Replace("\t", ",");
            }
        }
        public String GetTh7Forcomm
        {
            get
            {
                // The species code is used directly as the lookup key; the text NULL is returned
                // when there are no required inputs.
                if (this.inputsUsedRequired != null)
                    return libGnyInputs.gnySoftwoodSpeciesToClfmPlantationForcomm[this.inputsUsedRequired[emGnyInputs.Species]];
                return "NULL";
            }
        }
        public String GetTh8CrownClosureCls
        {
            get
            {
                if (this.inputsUsedRequired != null)
                {
                    // int.Parse needs integer text, so a value like 55.5 throws.
                    int stocking = int.Parse(this.inputsUsedRequired[emGnyInputs.Stocking]);
                    String outa = "";
                    // For example, 70 and above gives D, 55 gives C, 30 to 49 gives B and 0 to 29
                    // gives A, while a negative stocking leaves the result empty.
                    if (stocking >= 70)
                        outa = "D";
                    else if (stocking >= 50)
                        outa = "C";
                    else if (stocking >= 30)
                        outa = "B";
                    else if (stocking >= 0)
                        outa = "A";
                    return outa;
                }
                return "NULL";
            }
        }
        public String GetTh9SiteCls
        {
            get
            {
                if (this.inputsUsedRequired != null)
                {
                    // Land capability is truncated first, so 15.7 becomes 15. An optional
                    // GainPctSI takes precedence over the disabled default, and the scaling uses
                    // integer arithmetic: 15 with 110 gives 1650/100 = 16.
                    int lc = (int)double.Parse(this.inputsUsedRequired[emGnyInputs.LandCap]);
                    // Adjust the land cap if gainPCT is provided in the inputs.
                    if (inputsUsedOptional.ContainsKey(emGnyInputs.GainPctSI)) // If its been changed from the default
                        lc = ((lc * (int)double.Parse(inputsUsedOptional[emGnyInputs.GainPctSI])) / 100);
                    else if (inputsDisabled.ContainsKey(emGnyInputs.GainPctSI)) // Then just use the default
                        lc = ((lc * (int)double.Parse(inputsDisabled[emGnyInputs.GainPctSI])) / 100);
                    return (lc.ToString());
                }
                return "NULL";
            }
        }

        /// <summary>
        /// Age classes: 120 and above gives 5, 80 to 119 gives 4, 40 to 79 gives 3, 25 to 39 gives
        /// 2 and below 25 gives 1.
        /// </summary>
        private float devclsAge(float a)
        { return ((a >= 120) ? 5 : ((a >= 80) ? 4 : ((a >= 40) ? 3 : ((a >= 25) ? 2 : 1)))); }
        /// <summary>
        /// Only the top bound is inclusive, so exactly 16 gives 3, exactly 11 gives 2 and exactly 6
        /// gives 1.
        /// </summary>
        private float devclsHgt(float h)
        { return ((h >= 20) ? 5 : ((h > 16) ? 4 : ((h > 11) ? 3 : ((h > 6) ? 2 : 1)))); }

        /// <summary>
        /// Returns one value per period 0 to 40; periods inside the window read row period plus
        /// resultTableIdxOffset, and periods outside it are 0. For example, a window of 6 to 12
        /// with offset 2 reads rows 8 to 14 into positions 6 to 12.
        /// </summary>
        private List<float> getCharData(Int32 iSubsitute, Int32 startIdx, Int32 endIdx, Int32 resultTableIdxOffset, Int32[] chrIdx)
        {
            // Column of the stand-age characteristic, read by the -61 and -45 codes.
            int resCodeAge = libGnyResultCharacteristics.charDictCodes[emGnyChars.SAGE];
            Int32 resIdx = 0;
            List<float> outArr = new List<float>();
            // The fixed 41 slots give every stage's series the same positions by period, whatever
            // its window.
            for (Int32 i = 0; i <= 40; i++)
            {
                if (i >= startIdx && i <= endIdx)
                {
                    resIdx = i + resultTableIdxOffset;
                    // Sentinel codes: -99 sums the requested columns, -61 takes the stand age, -45
                    // takes the age class, and any other value is written as a constant for every
                    // period in the window.
                    if (iSubsitute == -99)
                    {
                        float st = 0;
                        foreach (var k in chrIdx)
                        {
                            // An empty column list leaves the sum at 0.
                            st += (float)this.resultTable[resIdx, k];
                        }
                        outArr.Add(st);
                    }
                    else if (iSubsitute == -61)
                    { // Total stand age
                        outArr.Add((float)this.resultTable[resIdx, resCodeAge]);
                    }
                    else if (iSubsitute == -45)
                    { // Dev class at Age
                        outArr.Add(devclsAge((float)this.resultTable[resIdx, resCodeAge]));
                    }
                    else
                    { outArr.Add(iSubsitute); }
                }
                else
                { outArr.Add(0); }
            }
            return outArr;
        }

        private List<float> getyld_PLT(emGnyChars[] iChar, Int32 iSubsitute = -99)
        {

            // Column order follows baseCharacteristics rather than iChar, and requested
            // characteristics with no entry there add nothing.
            Int32[] exactResultTableIdx = (from x in libGnyResultCharacteristics.baseCharacteristics where iChar.Contains(x.ename) select x.index).ToArray();
            Int32 resultTableIdxOffset = 0;
            Int32 startIdx = 0;
            // For example, TrtAge1 30 ends the window at period 6, and with no treatment a
            // RotationAge of 60 ends it at period 12.
            Int32 endIdx = (this.TrtAge1 > 0) ? this.TrtPAge1 : this.RotPAge;
            return getCharData(iSubsitute, startIdx, endIdx, resultTableIdxOffset, exactResultTableIdx);
        }

        private List<float> getyld_CTPLT(emGnyChars[] iChar, Int32 iSubsitute = -99)
        {

            Int32[] exactResultTableIdx = (from x in libGnyResultCharacteristics.baseCharacteristics where iChar.Contains(x.ename) select x.index).ToArray();
            Int32 resultTableIdxOffset = 2;
            // Starting at the first treatment period means that period appears in both the PLT
            // series and this one.
            Int32 startIdx = this.TrtPAge1;
            // A TreatmentAge2 below 5 gives period 0 and falls back to the rotation period.
            Int32 endIdx = (this.TrtPAge2 > 0) ? this.TrtPAge2 : this.RotPAge;
            return getCharData(iSubsitute, startIdx, endIdx, resultTableIdxOffset, exactResultTableIdx);
        }

        private List<float> getyld_CTCTPLT(emGnyChars[] iChar, Int32 iSubsitute = -99)
        {

            Int32[] exactResultTableIdx = (from x in libGnyResultCharacteristics.baseCharacteristics where iChar.Contains(x.ename) select x.index).ToArray();
            Int32 resultTableIdxOffset = 4;
            // With no second treatment this is 0, so the window opens at period 0 and runs to the
            // rotation period.
            Int32 startIdx = this.TrtPAge2;
            Int32 endIdx = this.RotPAge;
            return getCharData(iSubsitute, startIdx, endIdx, resultTableIdxOffset, exactResultTableIdx);
        }

        public List<float> Getyld(emGnyChars iChar, String fs, Int32 iSubsitute = -99)
        {
            return this.Getyld(new emGnyChars[] { iChar }, fs, iSubsitute);
        }
        public List<float> Getyld(emGnyChars[] iChar, String fs, Int32 iSubsitute = -99)
        {
            // Only these three stage names are recognised; any other name returns null, so callers
            // must check the result.
            switch (fs)
            {
                case "PLT":
                    return getyld_PLT(iChar, iSubsitute);
                case "CTPLT@E":
                    return getyld_CTPLT(iChar, iSubsitute);
                case "CTCTPLT@E":
                    return getyld_CTCTPLT(iChar, iSubsitute);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the exact text Y counts, so y or Yes is treated as not metric.
        /// </summary>
        public bool isMetric
        { get { return (inputsUsedRequired[emGnyInputs.Metric] == "Y"); } }

        public emUnitType GetUnitType
        {
            get
            {
                return (inputsUsedRequired[emGnyInputs.Metric] == "Y") ? emUnitType.Metric : emUnitType.Imperial;
            }
        }
        public String GetSpp
        { get { return inputsUsedRequired[emGnyInputs.Species]; } }
        public String GetSppLcase
        { get { return this.GetSpp.ToLower(); } }
        public String GetSppUcase
        { get { return this.GetSpp.ToUpper(); } }
        /// <summary>
        /// The stored code is checked as it stands, without changing its case.
        /// </summary>
        public Boolean IsSoftwood
        { get { return libGnyInputs.softwoodSpeciesCodeList.Contains(this.GetSpp); } }

        public String GetSppConvertedToProdYld
        {
            get
            {
                // Maps the species to the product-yield code that Rebuild passes to the volume
                // compile step.
                return libGnyInputs.gnySpeciesDict[inputsUsedRequired[emGnyInputs.Species]].PrdYldSppCode;
            }
        }

        public double LanCap
        {
            get
            {
                // -1 means neither source gave a positive number; the required value wins, and the
                // disabled entry is only a fallback.
                double outDbl = -1;
                double extDbl;
                if (double.TryParse(inputsUsedRequired[emGnyInputs.LandCap], out extDbl) && extDbl > 0)
                {
                    outDbl = extDbl;
                }
                else
                {
                    if (inputsDisabled.ContainsKey(emGnyInputs.LandCap) &&
                        double.TryParse(inputsDisabled[emGnyInputs.LandCap], out extDbl) && extDbl > 0)
                    {
                        outDbl = extDbl;
                    }
                }
                return outDbl;
            }
        }
        public double SiteIndex
        {
            get
            {
                // Same rule as LanCap: a positive required value, else a positive disabled value,
                // else -1.
                double outDbl = -1;
                double extDbl;
                if (double.TryParse(inputsUsedRequired[emGnyInputs.SiteIndex], out extDbl) && extDbl > 0)
                {
                    outDbl = extDbl;
                }
                else
                {
                    if (inputsDisabled.ContainsKey(emGnyInputs.SiteIndex) &&
                        double.TryParse(inputsDisabled[emGnyInputs.SiteIndex], out extDbl) && extDbl > 0)
                    {
                        outDbl = extDbl;
                    }
                }
                return outDbl;
            }
        }

        public double Spacing
        {
            get
            {
                double outDbl = -1;
                double extDbl, extDblX, extDblY;
                // TargetStems takes precedence over the X and Y spacings.
                if (double.TryParse(inputsUsedRequired[emGnyInputs.TargetStems], out extDbl) && extDbl > 0)
                {
                    // Gives the square-grid spacing for that many stems in 10,000 square units;
                    // for example, 2500 stems gives 100/50 = 2.
                    outDbl = 100 / Math.Pow(extDbl, 0.5);
                }
                else if (double.TryParse(inputsUsedRequired[emGnyInputs.SpacingX], out extDblX) && extDblX > 1 && extDblX < 4 &&
                     double.TryParse(inputsUsedRequired[emGnyInputs.SpacingY], out extDblY) && extDblY > 1 && extDblY < 4)
                {
                    outDbl = (extDblX + extDblY) / 2;
                }
                return outDbl;
            }
        }

        public Int32 RotAge { get { return Int32.Parse(inputsUsedRequired[emGnyInputs.RotationAge]); } }
        /// <summary>
        /// Period numbers use integer division by 5, so 62 gives 12; these set the window bounds in
        /// getCharData.
        /// </summary>
        public Int32 RotPAge { get { return Int32.Parse(inputsUsedRequired[emGnyInputs.RotationAge]) / 5; } }
        public Int32 TrtAge1 { get { return Int32.Parse(inputsUsedRequired[emGnyInputs.TreatmentAge1]); } }
        public Int32 TrtPAge1 { get { return Int32.Parse(inputsUsedRequired[emGnyInputs.TreatmentAge1]) / 5; } }
        public Int32 TrtAge2 { get { return Int32.Parse(inputsUsedRequired[emGnyInputs.TreatmentAge2]); } }
        public Int32 TrtPAge2 { get { return Int32.Parse(inputsUsedRequired[emGnyInputs.TreatmentAge2]) / 5; } }
        /// <summary>
        /// Unlike IsCT, these parse strictly and throw on text that is not numeric.
        /// </summary>
        public double BARem1 { get { return Double.Parse(inputsUsedRequired[emGnyInputs.BARem1]); } }
        public double BARem2 { get { return Double.Parse(inputsUsedRequired[emGnyInputs.BARem2]); } }

        public Boolean IsPLT
        {
            get
            {
                // True only for exactly N; any other value, including n, counts as not PLT.
                return inputsUsedRequired[emGnyInputs.Natural] == "N";
            }
        }

        public Boolean IsCT
        {
            get
            {
                double extDbl;
                // Either removal counts, and text that does not parse is treated as no removal.
                if (double.TryParse(inputsUsedRequired[emGnyInputs.BARem1], out extDbl) && extDbl > 0)
                {
                    return true;
                }
                else if (double.TryParse(inputsUsedRequired[emGnyInputs.BARem2], out extDbl) && extDbl > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public Boolean IsPCT
        {
            get
            {
                float extflt;
                // Any positive spacing marks the result as PCT; text that does not parse counts as
                // false.
                if (float.TryParse(inputsUsedRequired[emGnyInputs.PCTSpacing], out extflt) && extflt > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns true if the object is a softwood and is PCT.
        /// </summary>
        public Boolean IsSoftwoodPCT
        {
            get
            {
                return (this.IsPCT && this.IsSoftwood);
            }
        }
    }

}
