using System;
using System.Linq;

namespace GALSALIA.Trees
{
    public static class treeEquations
    {
        public static class taperEq
        {
            /// <summary>
            /// Compute stem diameter from Kozak's 2004 taper model.
            /// </summary>
            /// <param name="DHT">Height along the stem in m.</param>
            public static double KosakTaper(taperParameters tp, Double DHT, Tree t)
            {
                return KosakTaper(tp, DHT, t.TotalHtM, t.DbhObCm, t.VolWeiskOptions.pltFlag);
            }
            
            /// <summary>
            /// Heights are in m and diameters in cm. Above total height pd3 is negative and
            /// Math.Pow gives NaN. NaN, negative and zero results all fail outD &gt; 0 and return
            /// 0.
            /// </summary>
            public static double KosakTaper(taperParameters tp, Double DHT, Double totalHtM, Double dbhObCm, Int32 pltFlag)
            {
                double outD = 0;
                if (tp.sppParaExists)
                {
                    // pd1 is the 1.3 m breast height as a share of total height. Total height must
                    // exceed 1.3 m, or the denominator of pd3 is zero or negative.
                    double pd1 = 1.3 / totalHtM;
                    double pd2 = DHT / totalHtM;
                    // At DHT = 1.3, pd3 is 1, so the result is a0*D^a1*H^a2 whatever the exponent.
                    // For example, with H = 20 and DHT = 10: pd2 = 0.5, pd4 = 1 - 0.794 = 0.206,
                    // and pd3 = 0.206 / (1 - 0.402) ≈ 0.345.
                    double pd3 = (1 - Math.Pow(pd2, 1.0 / 3.0)) / (1 - Math.Pow(pd1, 1.0 / 3.0));
                    double pd4 = (1 - Math.Pow(pd2, 1.0 / 3.0));
                    // A pltFlag of 0 removes the b7 term entirely.
                    outD = tp.a0 * Math.Pow(dbhObCm, tp.a1) * Math.Pow(totalHtM, tp.a2) * 
                        Math.Pow(pd3, 
                        (tp.b1 * Math.Pow(pd2, 4)) + 
                        (tp.b2 * (1 / (Math.Pow(Math.E, dbhObCm / totalHtM)))) +
                        (tp.b3 * Math.Pow(pd3, 0.1)) +
                        (tp.b4 * (1 / dbhObCm)) +
                        (tp.b5 * Math.Pow(totalHtM, pd4)) +
                        (tp.b6 * pd3) +
                        (tp.b7 * pltFlag)       // added to acount for use of one equation for both PLT and NAT stands
                        );
                }
                if (outD > 0)
                    return outD;
                return 0;
            }

            /// <summary>
            /// Return the diameter inside the bark at a particular position along the tree using the kozak tape model.
            /// </summary>
            /// <returns>Diameter in Cm</returns>
            public static double KosakTaperIb(taperParameters tp, Double DHT, Tree t)
            {
                // Only outside-bark parameters need converting; inside-bark results pass through
                // unchanged.
                double outD = KosakTaper(tp, DHT, t);
                if (tp.barkFlag == emBarkCode.ob)
                    outD = barkEq.Diam_Outside2InsideBarkConversion(tp, outD);
                return outD;
            }

            /// <summary>
            /// Return the diameter outside the bark at a particular position along the tree using the kozak tape model.
            /// </summary>
            /// <returns>Diameter in Cm</returns>
            public static double KosakTaperOb(taperParameters tp, Double DHT, Tree t)
            {
                double outD = KosakTaper(tp, DHT, t);
                if (tp.barkFlag == emBarkCode.ib)
                    outD = barkEq.Diam_Inside2OutsideBarkConversion(tp, outD);
                return outD;
            }
        }

        public static class volumeEq
        {
            /// <summary>
            /// Return the smalillian volume of a stick
            /// </summary>
            /// <param name="diameter1">diameter at large end</param>
            /// <param name="diameter2">diameter at small end</param>
            /// <param name="Length">length along centerline</param>
            /// <returns>smalillian volume</returns>
            public static double SmailiansVolume(double diameter1, double diameter2, double Length)
            {
                // Mean of the two end areas times length, in diameter units squared times length
                // units. For example, 0.3 m and 0.2 m over 2 m: (0.0707 + 0.0314) / 2 × 2 ≈ 0.102
                // m³.
                double a = Math.Pow(diameter1 / 2.0, 2) * Math.PI;
                double b = Math.Pow(diameter2 / 2.0, 2) * Math.PI;

                return ((a + b) / 2.0) * Length;
            }
        }

        public static class barkEq
        {
            /// <summary>
            /// Convert outside bark diameter dob to inside bark diameter
            /// </summary>
            public static double Diam_Outside2InsideBarkConversion(taperParameters tp, double dob)
            {
                // A null barkParams throws NullReferenceException here.
                barkParameters bp = tp.barkParams;
                // A non-zero pct removes a fixed share of the diameter: pct 10 turns dob 30 into
                // 27.
                if (bp.pct != 0)
                    return dob * (1 - (bp.pct / 100.0));
                return bp.b0 * Math.Pow(dob, bp.b1);
            }

            /// <summary>
            /// Convert inside bark dib to outside bark d
            /// </summary>
            public static double Diam_Inside2OutsideBarkConversion(taperParameters tp, double dib)
            {
                barkParameters bp = tp.barkParams;
                // Inverse of the outside-to-inside conversion: 27 with pct 10 gives back 30. pct
                // must stay below 100 to keep the divisor positive.
                if (bp.pct != 0)
                    return dib / (1 - (bp.pct / 100.0));
                // Solves dib = b0 * dob^b1 for dob, so b0 and b1 must be non-zero.
                return Math.Pow(dib / bp.b0, (1.0 / bp.b1));
            }
        }

        public static class CrownEq
        {
            /// <summary>
            /// Returns max crown rad.
            /// </summary>
            public static double MaxCrownWidth(String sppCode, double dbhObCm)
            {
                // -1 marks a species code with no crown width parameters; callers must check for
                // it.
                double outD = -1;
                if (libCrownWidthParameters.crownWidthParameterDict.ContainsKey(sppCode))
                {
                    crownWidthParameters p = libCrownWidthParameters.crownWidthParameterDict[sppCode];
                    outD = p.a0 * Math.Pow(dbhObCm, p.a1);
                }
                return outD;
            }

            /// <summary>
            /// This method returns the expected wide crown radius. Must be divided by two for total, and multipled by two for crown diameter.
            /// </summary>
            /// <param name="sppCode">Tree species code</param>
            /// <param name="dbhObCm">Tree DBH</param>
            /// <returns>Crown Radius</returns>
            public static double LargestCrownWidth(String sppCode, double dbhObCm)
            {
                double outD = -1;
                if (libCrownWidthParameters.crownWidthParameterDict.ContainsKey(sppCode))
                {
                    crownWidthParameters p = libCrownWidthParameters.crownWidthParameterDict[sppCode];
                    // Divides the a0*D^a1 result by b0*D^b1. Unknown species keep the -1.
                    outD = MaxCrownWidth(sppCode, dbhObCm);
                    // A null b0 acts as a factor of 1.
                    if (p.b0 == null)
                        outD = outD / (Math.Pow(dbhObCm, p.b1));
                    else
                        outD = outD / ((double)p.b0 * Math.Pow(dbhObCm, p.b1));
                }
                return outD;
            }

            public static double LargestCrownWidth(String sppCode, double dbhObCm, double crownRatio)
            {
                double outD = -1;
                if (libCrownWidthParameters.crownWidthParameterDict.ContainsKey(sppCode))
                {
                    crownWidthParameters p = libCrownWidthParameters.crownWidthParameterDict[sppCode];
                    outD = MaxCrownWidth(sppCode, dbhObCm);
                    // A null exponent drops its term; c0 is always applied.
                    if (p.c1 == null && p.c2 == null)
                        outD = outD / (p.c0);
                    else if (p.c1 == null)
                        outD = outD / (p.c0 * Math.Pow(crownRatio, (double)p.c2));
                    else if (p.c2 == null)
                        outD = outD / (p.c0 * Math.Pow(dbhObCm, (double)p.c1));
                    else
                        outD = outD / (p.c0 * Math.Pow(dbhObCm, (double)p.c1) * Math.Pow(crownRatio, (double)p.c2));
                }
                return outD;
            }
        }
    }
}
