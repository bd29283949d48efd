/*
 * Holds a fixed table of crown-width coefficient records, one per species code, and answers
 * lookups into it. The static constructor fills the dictionary before any member of the static
 * class can be reached, so every getter and the lookup method can assume it exists. The list view
 * is derived from that dictionary on first request and then cached. Lookups normalize the incoming
 * code by trimming and upper-casing it, and return null for codes that are not in the table. The
 * file also declares a plain field holder for Honer-model parameters, where each coefficient group
 * carries its own substitute-species code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GALSALIA.Trees
{
    /// <summary>
    /// Static interface to shared data lists and structures for tree crown width estimations.
    /// </summary>
    public static class libCrownWidthParameters
    {

        /// <summary>
        /// Null means the list has not been built yet. The property getter fills it once from the
        /// dictionary and returns that same instance on every later call.
        /// </summary>
        private static List<crownWidthParameters> _list = null;

        /// <summary>
        /// Assigned only by the static constructor. Its keys are upper-case two-letter codes that
        /// always equal the spp field of the record stored under them, which is what lets the
        /// trimmed, upper-cased lookup find entries.
        /// </summary>
        private static Dictionary<string, crownWidthParameters> _dict;

        /// <summary>
        /// Library list of crownWidthParameters objects.
        /// </summary>
        public static List<crownWidthParameters> crownWidthParameterList
        {
            // The list is a snapshot taken on first access. Entries added to or removed from the
            // dictionary afterwards, through crownWidthParameterDict, are not reflected here.
            get
            {
                // The check relies on _list starting as null from its field initializer, which
                // runs before the static constructor body.
                if (_list == null)
                {
                    // Copies the dictionary's current values into a new list. Callers get the
                    // cached list itself, so changes they make to it persist for everyone.
                    _list = _dict.Values.ToList<crownWidthParameters>();
                }
                // Every call after the first returns this same list instance.
                return _list;
            }
        }

        /// <summary>
        /// Library dictionary for crownWidthParameters objects. Key varible
        /// is FVS species code.
        /// </summary>
        public static Dictionary<string, crownWidthParameters> crownWidthParameterDict
        {
            // Exposes the live dictionary rather than a copy. Anything a caller adds, removes or
            // replaces is seen by getCrownWidthParameters.
            get
            {
                // Never null once the type is initialized, because the static constructor always
                // assigns it.
                return _dict;
            }
        }

        /// <summary>
        /// Determines if specified FVS alpha code exists, returns the parameter object.
        /// </summary>
        /// <param name="SPP">FVS alpha species code.</param>
        /// <returns>A <see cref="crownWidthParameters"/> object.</returns>
        public static crownWidthParameters getCrownWidthParameters(string SPP)
        {
            // Normalizes the code so input such as " rm" or "Rm" matches the stored key "RM". A
            // null SPP throws at Trim, before the dictionary is consulted.
            if (_dict.ContainsKey(SPP.Trim().ToUpper()))
            {
                // Returns the stored record by reference. Changing its fields changes the
                // coefficients for every later lookup of that species and for any species whose
                // record is the same entry.
                return _dict[SPP.Trim().ToUpper()];
            }
            // An unknown or empty code yields null rather than an exception, so callers must check
            // the result before reading any coefficients.
            return null;
        }

        /// <summary>
        /// The runtime runs this exactly once, before the first access to any static member. An
        /// exception thrown here surfaces as a TypeInitializationException on every later use of
        /// the class.
        /// </summary>
        static libCrownWidthParameters()
        {
            // The collection initializer calls Add for each entry, so a repeated key would throw
            // during type initialization. Every record whose subst_spp is set repeats, value for
            // value, the coefficients of the entry it names (RM, TA, BS, RS or EC), and each of
            // those named entries has a null subst_spp. Changing one of these base entries
            // therefore means changing its copies too, or they will drift apart. Some coefficients
            // are null: b0 and c1 for BE, BS, JP, SM and WP, c1 for WB, WC and EC, and c2 for GB
            // and RO. Code that reads these records has to handle the missing terms.
            _dict = new Dictionary<string, crownWidthParameters> {
                { "BE", new crownWidthParameters {
                        spp="BE"
                        ,subst_spp=null
                        ,a0 = 2.93, a1 = 0.434
                        ,b0 = null, b1 = 0.194
                        ,c0 = 1.49, c1 = null, c2 = -0.342
                    }
                },
                { "BC", new crownWidthParameters {
                        spp="BC"
                        ,subst_spp="RM"
                        ,a0 = 2.17, a1 = 0.491
                        ,b0 = 2.63, b1 = -0.132
                        ,c0 = 2.22, c1 = -0.123, c2 = -0.19
                    }
                },
                { "BF", new crownWidthParameters {
                        spp="BF"
                        ,subst_spp=null
                        ,a0 = 1.37, a1 = 0.572
                        ,b0 = 1.49, b1 = 0.105
                        ,c0 = 1.17, c1 = 0.159, c2 = -0.187
                    }
                },
                { "BP", new crownWidthParameters {spp="BP", subst_spp="TA",
                        a0 = 1.31, a1 = 0.586,
                        b0 = 2.65, b1 = -0.157,
                        c0 = 2.17, c1 = -0.171, c2 = -0.242} },
                { "BS", new crownWidthParameters {
                        spp="BS"
                        ,subst_spp=null
                        ,a0 = 0.535, a1 = 0.742
                        ,b0 = null, b1 = 0.174
                        ,c0 = 1.34, c1 = null, c2 = -0.346
                    }
                },
                { "EH", new crownWidthParameters {
                        spp="EH"
                        ,subst_spp=null
                        ,a0 = 2.44, a1 = 0.408
                        ,b0 = 1.9, b1 = -0.057
                        ,c0 = 1.77, c1 = 0.055, c2 = -0.145
                    }
                },
                { "GB", new crownWidthParameters {
                        spp="GB"
                        ,subst_spp=null
                        ,a0 = 2.24, a1 = 0.382
                        ,b0 = 3.1, b1 = -0.214
                        ,c0 = 3.1, c1 = -0.214, c2 = null
                    }
                },
                { "JP", new crownWidthParameters {spp="JP", subst_spp="BS",
                        a0 = 0.535, a1 = 0.742,
                        b0 = null, b1 = 0.174,
                        c0 = 1.34, c1 = null,
                        c2 = -0.346} },
                { "NS", new crownWidthParameters {spp="NS", subst_spp="RS",
                        a0 = 1.8, a1 = 0.461,
                        b0 = 4.33, b1 = -0.264,
                        c0 = 3.51, c1 = -0.26, c2 = -0.284} },
                { "WB", new crownWidthParameters {
                        spp="WB"
                        ,subst_spp=null
                        ,a0 = 1.48, a1 = 0.623
                        ,b0 = 2.1, b1 = -0.035
                        ,c0 = 1.67, c1 = null, c2 = -0.153
                    }
                },
                { "TA", new crownWidthParameters {
                        spp="TA"
                        ,subst_spp=null
                        ,a0 = 1.31, a1 = 0.586
                        ,b0 = 2.65, b1 = -0.157
                        ,c0 = 2.17, c1 = -0.171, c2 = -0.242
                    }
                },
                { "RM", new crownWidthParameters {
                        spp="RM"
                        ,subst_spp=null
                        ,a0 = 2.17, a1 = 0.491
                        ,b0 = 2.63, b1 = -0.132
                        ,c0 = 2.22, c1 = -0.123, c2 = -0.19
                    }
                },
                { "RO", new crownWidthParameters {
                        spp="RO"
                        ,subst_spp=null
                        ,a0 = 4.08, a1 = 0.31
                        ,b0 = 4.1, b1 = -0.272
                        ,c0 = 4.1, c1 = -0.272, c2 = null
                    }
                },
                { "RP", new crownWidthParameters {spp="RP", subst_spp="RS",
                        a0 = 1.8, a1 = 0.461,
                        b0 = 4.33, b1 = -0.264,
                        c0 = 3.51, c1 = -0.26, c2 = -0.284} },
                { "RS", new crownWidthParameters {
                        spp="RS"
                        ,subst_spp=null
                        ,a0 = 1.8, a1 = 0.461
                        ,b0 = 4.33, b1 = -0.264
                        ,c0 = 3.51, c1 = -0.26, c2 = -0.284
                    }
                },
                { "SM", new crownWidthParameters {
                        spp="SM"
                        ,subst_spp=null
                        ,a0 = 3.31, a1 = 0.356
                        ,b0 = null, b1 = 0.161
                        ,c0 = 1.43, c1 = null, c2 = -0.234
                    }
                },
                { "TL", new crownWidthParameters {spp="TL", subst_spp="RS",
                        a0 = 1.8, a1 = 0.461,
                        b0 = 4.33, b1 = -0.264,
                        c0 = 3.51, c1 = -0.26, c2 = -0.284} },
                { "WA", new crownWidthParameters {spp="WA", subst_spp="RM",
                        a0 = 2.17, a1 = 0.491,
                        b0 = 2.63, b1 = -0.132,
                        c0 = 2.22, c1 = -0.123, c2 = -0.19} },
                { "WP", new crownWidthParameters {
                        spp="WP"
                        ,subst_spp=null
                        ,a0 = 1.24, a1 = 0.585
                        ,b0 = null, b1 = 0.147
                        ,c0 = 1.3, c1 = null, c2 = -0.304
                    }
                },
                { "WS", new crownWidthParameters {
                        spp="WS"
                        ,subst_spp=null
                        ,a0 = 1.5, a1 = 0.496
                        ,b0 = 2.09, b1 = -0.069
                        ,c0 = 2.19, c1 = -0.123, c2 = -0.239
                    }
                },
                { "YB", new crownWidthParameters {
                        spp="YB"
                        ,subst_spp=null
                        ,a0 = 4.04, a1 = 0.308
                        ,b0 = 4.23, b1 = -0.294
                        ,c0 = 3.46, c1 = -0.275, c2 = -0.248
                    }
                },
                { "OH", new crownWidthParameters {spp="OH", subst_spp="RM",
                        a0 = 2.17, a1 = 0.491,
                        b0 = 2.63, b1 = -0.132,
                        c0 = 2.22, c1 = -0.123, c2 = -0.19} },
                { "WC", new crownWidthParameters {spp="WC", subst_spp="EC",
                        a0 = 1.63, a1 = 0.436,
                        b0 = 2.19, b1 = -0.08,
                        c0 = 1.52, c1 = null, c2 = -0.249} },
                { "SB", new crownWidthParameters {spp="SB", subst_spp="RM",
                        a0 = 2.17, a1 = 0.491,
                        b0 = 2.63, b1 = -0.132,
                        c0 = 2.22, c1 = -0.123, c2 = -0.19} },
                { "GA", new crownWidthParameters {spp="GA", subst_spp="RM",
                        a0 = 2.17, a1 = 0.491,
                        b0 = 2.63, b1 = -0.132,
                        c0 = 2.22, c1 = -0.123, c2 = -0.19} },
                { "BT", new crownWidthParameters {spp="BT", subst_spp="RM",
                        a0 = 2.17, a1 = 0.491,
                        b0 = 2.63, b1 = -0.132,
                        c0 = 2.22, c1 = -0.123, c2 = -0.19} },
                { "EC", new crownWidthParameters {
                        spp="EC"
                        ,subst_spp=null
                        ,a0 = 1.63, a1 = 0.436
                        ,b0 = 2.19, b1 = -0.08
                        ,c0 = 1.52, c1 = null, c2 = -0.249
                    }
                },
            };
        }//ctor
    }//end lib class

    /// <summary>
    /// Structure for parameteres used in modified Honer-(1964) models for diameter 
    /// and volume prediction.
    /// </summary>
    public class honerParameters
    {
        /// <summary>FVS alpha species code.</summary>
        public string species;
        /// <summary>FRIS species identifier.</summary>
        public int frisSppId;
        /// <summary>Volume-diameter parameter 'A'.</summary>
        public double ATVOL;
        /// <summary>Volume-diameter parameter 'B'</summary>
        public double BTVOL;
        /// <summary>Substitute species for volume-diameter estimation.</summary>
        public string TVOLSUBST;
        /// <summary>Taper-ratio parameter.</summary>
        public double ATAPER;
        /// <summary>Substitute species for taper-ratio estimation.</summary>
        public string ATAPERSUBST;
        /// <summary>Board-foot volume paramter 'A'.</summary>
        public double AMVOL;
        /// <summary>Board-foot volume parameter 'B'.</summary>
        public double BMVOL;
        /// <summary>Board-foot volume parameter 'C'.</summary>
        public double CMVOL;
        /// <summary>Substitute speices for board-foot volume estimation.</summary>
        public string MVOLSUBST;
    }//end class
}
