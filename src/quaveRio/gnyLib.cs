/*
 * Holds the shared static data of the growth-model code: unit conversion factors, a species
 * record, a map from characteristic names to result-table column numbers, a species lookup keyed
 * by code, and paired tables between two site measures. gnyUtil reads these to index model result
 * tables and to pick model species codes.
 */
using System.Collections.Generic;
using System.Linq;
using GALSALIA.Trees;

namespace quaveRio
{
    /// <summary>
    /// useful constants
    /// </summary>
    public static class gnyConversionFactors
    {
        public static double cm_in = 1 / 2.54;
        public static double m_ft = 3.28084;
        public static double m2_ft2 = 10.7639;
        public static double ha_ac = 0.404686;
        public static double stemsPha_stemsPac = 0.404686;
        public static double m3Pha_ft3Pac = 14.2913;
        /// <summary>
        /// Gives basal area in m² from a squared DBH in cm, since pi/4 × (d/100)² = 7.854e-05 × d²;
        /// e.g. DBH 20 cm gives 400 × 7.854e-05 ≈ 0.0314 m².
        /// </summary>
        public static double DBHcm_BAm2 = 7.853981634e-05;
    }

    public class gnySppClass
    {
        public string name, sppGrp, code, gnyCode;
        public gnySppClass(string nam, string grp, string cde, string gnycde)
        {
            name = nam; sppGrp = grp; code = cde; gnyCode = gnycde;
        }
    }

    /// <summary>
    /// name space wide static variables and const
    /// </summary>
    public static class gnyLib
    {
        /// <summary>
        /// The values are column numbers in a model result table. gnyUtil reads column 1 as a row's
        /// age and builds keys such as "MD", "MH" and "MF" from the first letter of "MV" or "TV".
        /// </summary>
        public static readonly Dictionary<string, int> gnyChrs = new Dictionary<string, int>{
                        {"NULL", 0 }, {"SAGE", 1 }, {"BAGE", 2 }, {"STOCK", 3 }, {"TD", 4 }, {"MD", 5 }, {"BD", 6 }, {"TBA", 7 }, {"MBA", 8 },
                        {"BBA", 9 }, {"TF", 10 }, {"MF", 11 }, {"BF", 12 }, {"TH", 13 }, {"MH", 14 }, {"BH", 15 }, {"TV", 16 }, {"MV", 17 },
                        {"BV", 18 }, {"TMAI", 19 }, {"MMAI", 20 }, {"BMAI", 21 }, {"TCV", 22 }, {"MCV", 23 }, {"BCV", 24 }, {"TCMAI", 25 },
                        {"MCMAI", 26 }, {"BCMAI", 27 }, {"TDH", 28 }, {"MDH", 29 }, {"BDH", 30 }, {"MPLP", 31 }, {"MSTD", 32 }, {"MLOG", 33 },
                        {"MWST", 34 }, {"MCPLP", 35 }, {"MCSTD", 36 }, {"MCLOG", 37 }, {"MCWST", 38 }
                    };

        /// <summary>
        /// ToDictionary throws on a repeated code, which would fail this type's static
        /// initialization.
        /// </summary>
        public static readonly Dictionary<string, gnySppClass> gnySpp = libTreeSpp.treeSpeciesList.ToDictionary(x => x.code, x => new gnySppClass(x.name, x.group.ToString(), x.code, x.gnyModelSppCode));

        //  native model data
        public static Dictionary<double, double> dicLcSiValuesSw = new Dictionary<double, double>{
        {0, 3.66}, {0.5, 5.98}, {1, 8.29},    { 1.5, 9.22},   { 2, 10.14},  { 2.5, 11},   { 3, 11.85},   { 3.5, 12.73},  { 4, 13.6}, { 4.5, 14.49},
        {5, 15.38}, {5.5, 16.22},  { 6, 17.06},   {6.5, 17.86}, { 7, 18.65},  { 7.5, 19.53}, { 8, 20.41}, { 8.5, 21.23}, { 9, 22.04}, { 9.5, 22.81},
        { 10, 23.57}, { 10.5, 24.37}, { 11, 25.16}, { 11.5, 25.9}, { 12, 26.64}, { 12.5, 27.35}, { 13, 28.06}};
        /// <summary>
        /// Static fields initialize in textual order, so the forward table exists here. Inverting
        /// with ToDictionary requires distinct values, and lookups match only exact listed doubles.
        /// </summary>
        public static Dictionary<double, double> dicSiLcValuesSw = dicLcSiValuesSw.ToDictionary(kp => kp.Value, kp => kp.Key);
        public static Dictionary<double, double> dicLcSiValuesSmYb = new Dictionary<double, double> {
        {0, 0}, {0.5, 4.65}, {1, 9.30}, { 1.5, 11.25},   { 2, 13.20},  { 2.5, 15.20},   { 3, 17.20},   { 3.5, 19.5},  { 4, 21.80},
        {4.5, 25.05}, {5, 28.30} };
        /// <summary>
        /// Same inversion; the forward values here are distinct, including the {0, 0} pair.
        /// </summary>
        public static Dictionary<double, double> dicSiLcValuesSmYb = dicLcSiValuesSmYb.ToDictionary(kp => kp.Value, kp => kp.Key);
    }
}
