/*
 * Carries taper coefficients for one spp through three layers. taperParametersBase is a raw
 * holder. taperParameters copies those values, adds a parameter set, a bark code and bark
 * parameters fetched from libBarkParameters, and can round coefficients as they are read. It also
 * exposes description strings and dictionary views built from those values. taperParameterSet
 * groups up to three taperParameters (ib, ob, ob_fia) and returns whichever are non-null as a list
 * or a keyed dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALSALIA.Trees
{
    /// <summary>
    /// Plain holder; the constructor leaves every coefficient at 0 and spp null, so values must be
    /// assigned before it is passed to taperParameters.
    /// </summary>
    public class taperParametersBase
    {
        public string spp;
        public double a0;
        public double a1;
        public double a2;
        public double b1;
        public double b2;
        public double b3;
        public double b4;
        public double b5;
        public double b6;
        public double b7;
        public taperParametersBase()
        {
        }
    }
    public class taperParameters
    {
        public string spp;
        public emTaperParmSet parmSet;
        public emBarkCode barkFlag;
        public bool sppParaExists;
        public string paraSubstitute;
        public bool usingCombinedFIADataParameters;
        /// <summary>
        /// When true, every coefficient getter rounds on read to forceRoundingDecimalPlaces with
        /// Math.Round's default to-even midpoint rule, while the stored values stay unrounded; e.g.
        /// a stored b1 of 1.23456 reads as 1.235 at 3 places.
        /// </summary>
        public bool forceRounding = false;
        public short forceRoundingDecimalPlaces = 3;
        public taperParameters() {}
        /// <summary>
        /// Copies spp and all ten coefficients from tb, which must not be null, and marks the
        /// species as having its own parameters, leaving paraSubstitute null. Only
        /// emTaperParmSet.FiaOb sets usingCombinedFIADataParameters; later members guard against
        /// barkParams being null.
        /// </summary>
        public taperParameters(taperParametersBase tb, emTaperParmSet ps, emBarkCode bc)
        {
            spp = tb.spp;
            parmSet = ps;
            barkFlag = bc;
            barkParams = libBarkParameters.getBarkParameters(spp);
            sppParaExists = true;
            a0 = tb.a0;
            a1 = tb.a1;
            a2 = tb.a2;
            b1 = tb.b1;
            b2 = tb.b2;
            b3 = tb.b3;
            b4 = tb.b4;
            b5 = tb.b5;
            b6 = tb.b6;
            b7 = tb.b7;
            if (ps == emTaperParmSet.FiaOb)
                usingCombinedFIADataParameters = true;
            else
                usingCombinedFIADataParameters = false;
        }
        /// <summary>
        /// Reads the stored _b7 directly, so forceRounding has no effect: a stored 0.0004 with
        /// 3-place rounding still counts as a modifier though b7 reads 0.
        /// </summary>
        public bool HasPltModifier { get { return _b7 > 0 ; } }
        public bool HasParaSubstitute { get { return paraSubstitute != null && paraSubstitute != ""; } }

        /// <summary>
        /// A bark function is chosen only when bark parameters exist with pct 0; a non-zero pct or
        /// no bark parameters selects the factor, which Description reports as 0% when barkParams
        /// is null.
        /// </summary>
        public bool HasBarkFunction { get { return barkParams != null && barkParams.pct == 0; } }
        public bool HasBarkFactor { get { return !HasBarkFunction; } }             

        /// <summary>
        /// Uses the possibly rounded getters in a0..b7 order at eight decimals, e.g.
        /// "a0=1.20000000, a1=...".
        /// </summary>
        public string TaperParameterString { get { return String.Join(", ", TaperParamsOnlyDict.Select(d => d.Key + "=" + d.Value.ToString("0.00000000")).ToArray()); } }
        public string TaperFunctionString { get { return ""; } }
        

        /// <summary>
        /// Yields for example "Base_ib"; taperParameterSet uses it as a dictionary key.
        /// </summary>
        public string DescriptionShort { get { return (usingCombinedFIADataParameters ? "FIA" : "Base") + "_" + barkFlag.ToString(); } }
        public string Description { get { return ""
                                                                + (usingCombinedFIADataParameters ? "FIA" : "Base") + (barkFlag == emBarkCode.ib ? " Inside" : " Outside") + " Bark Parameter"
                                                                + "; " + (HasPltModifier ? "With" : "No") + " Plantation Modifier"
                                                                + (!HasParaSubstitute ? "" : "; Using Substitute Species " + paraSubstitute)
                                                                + (HasBarkFunction ? "; Has Bark Function: b0*D^b1: b0=" + barkParams.b0.ToString("0.000") + ", b1=" + barkParams.b1.ToString("0.000") : "; Has Bark Factor (" + (barkParams == null ? 0 : barkParams.pct).ToString("0") + "%)")
                                                                + "; Taper Parameters: " + TaperParameterString;
        } }

        public double a0 { get { return forceRounding ? Math.Round(_a0, forceRoundingDecimalPlaces) : _a0; } set { _a0 = value; } }
        public double a1 { get { return forceRounding ? Math.Round(_a1, forceRoundingDecimalPlaces) : _a1; } set { _a1 = value; } }
        public double a2 { get { return forceRounding ? Math.Round(_a2, forceRoundingDecimalPlaces) : _a2; } set { _a2 = value; } }
        public double b1 { get { return forceRounding ? Math.Round(_b1, forceRoundingDecimalPlaces) : _b1; } set { _b1 = value; } }
        public double b2 { get { return forceRounding ? Math.Round(_b2, forceRoundingDecimalPlaces) : _b2; } set { _b2 = value; } }
        public double b3 { get { return forceRounding ? Math.Round(_b3, forceRoundingDecimalPlaces) : _b3; } set { _b3 = value; } }
        public double b4 { get { return forceRounding ? Math.Round(_b4, forceRoundingDecimalPlaces) : _b4; } set { _b4 = value; } }
        public double b5 { get { return forceRounding ? Math.Round(_b5, forceRoundingDecimalPlaces) : _b5; } set { _b5 = value; } }
        public double b6 { get { return forceRounding ? Math.Round(_b6, forceRoundingDecimalPlaces) : _b6; } set { _b6 = value; } }
        public double b7 { get { return forceRounding ? Math.Round(_b7, forceRoundingDecimalPlaces) : _b7; } set { _b7 = value; } }
        private double _a0;
        private double _a1;
        private double _a2;
        private double _b1;
        private double _b2;
        private double _b3;
        private double _b4;
        private double _b5;
        private double _b6;
        private double _b7;
        /// <summary>
        /// Creates a new dictionary on each read, with the FIA flag as 1.0 or 0.0 and each bark
        /// value 0 when barkParams is null.
        /// </summary>
        public Dictionary<string, double> asDict { get { return
                                                                                new Dictionary<string, double>() { { "a0", this.a0},{"a1", this.a1},{"a2", this.a2},
                                                                                    {"b1", this.b1},{"b2", this.b2},{"b3", this.b3},{"b4", this.b4},{"b5", this.b5},{"b6", this.b6},{"b7", this.b7},
                                                                                {"w/FiaData:", this.usingCombinedFIADataParameters ? 1.0 : 0.0 },
                                                                                {"bark_b0",barkParams == null ? 0 : barkParams.b0},{"bark_b1",barkParams == null ? 0 : barkParams.b1},{"bark_pct",barkParams == null ? 0 : barkParams.pct} }; } }
        public Dictionary<string, double> TaperParamsOnlyDict { get {
                return
                        new Dictionary<string, double>() { { "a0", this.a0},{"a1", this.a1},{"a2", this.a2},
                            {"b1", this.b1},{"b2", this.b2},{"b3", this.b3},{"b4", this.b4},{"b5", this.b5},{"b6", this.b6},{"b7", this.b7},};
            } }
        public barkParameters barkParams;
        /// <summary>
        /// barkParams is shared with the source, not copied. Coefficients go through the getters,
        /// so with forceRounding on, the clone stores rounded values as its raw ones and cannot
        /// recover the originals.
        /// </summary>
        public taperParameters clone { get { return new taperParameters()
            {
                spp = this.spp,
                parmSet = this.parmSet,
                barkFlag = this.barkFlag,
                barkParams = barkParams,
                sppParaExists= this.sppParaExists,
                paraSubstitute = this.paraSubstitute,
                usingCombinedFIADataParameters = this.usingCombinedFIADataParameters,
                forceRounding = this.forceRounding,
                forceRoundingDecimalPlaces = this.forceRoundingDecimalPlaces,
                a0 = this.a0,
                a1 = this.a1,
                a2 = this.a2,
                b1 = this.b1,
                b2 = this.b2,
                b3 = this.b3,
                b4 = this.b4,
                b5 = this.b5,
                b6 = this.b6,
                b7 = this.b7
            };
        } }

    }
    public class taperParameterSet
    {
        public string spp;
        public taperParameters ib;
        public taperParameters ob;
        public taperParameters ob_fia;
        public bool pltFlagExistsAny
        {
            // Unlike HasPltModifier, reads the b7 getter and so sees the rounded value.
            get { foreach(taperParameters tp in getListOfParamsInSet()) { if(tp != null && tp.b7 > 0) { return true; } } return false; }
        }
        /// <summary>
        /// Returns a new list in ib, ob, ob_fia order, empty when none are set.
        /// </summary>
        public List<taperParameters> getListOfParamsInSet() { 
           List<taperParameters> o = new List<taperParameters>();
            if (ib != null) { o.Add(ib); }
            if (ob != null) { o.Add(ob); }
            if (ob_fia != null) { o.Add(ob_fia); }
            return o;
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException if two members share a DescriptionShort, i.e.
        /// the same FIA flag and bark code.
        /// </summary>
        public Dictionary<string, taperParameters> getDictOfParamsInSet()
        {
            Dictionary<string,taperParameters> o = new Dictionary<string, taperParameters>();
            if (ib != null) { o.Add(ib.DescriptionShort, ib); }
            if (ob != null) { o.Add(ob.DescriptionShort, ob); }
            if (ob_fia != null) { o.Add(ob_fia.DescriptionShort, ob_fia); }
            
            return o;
        }
    }

}
