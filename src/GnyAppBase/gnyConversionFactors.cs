using System;
using System.Linq;

namespace GnyAppBase
{
    //******************************************************//
    /// <summary>
    /// catalog of unit conversion factors
    /// </summary>
    public static class gnyConversionFactors
    {
        public static double cm_in = 0.393701;                          // centimeters to inches
        /// <summary>
        /// Static fields initialize in declaration order, so cm_in must stay above this line or the
        /// division sees 0 and yields infinity. Derived factors are computed once, so reassigning
        /// cm_in later does not update in_cm.
        /// </summary>
        public static double in_cm = 1 / cm_in;                         // inches to centimeters
        public static double m_ft = 3.28084;                            // meters to feet
        public static double m2_ft2 = 10.7639;                          // square meters to square feet
        public static double m3_ft3 = 35.31467;                         // cubic meters to cubic feet
        public static double m3_fbm = 177.0;                            // cubic meters to (approximate) board feet
        public static double ha_ac = 0.404686;                          // hectares to acres

        public static double stemsPha_stemsPac = 0.404686;              // per hectare to per acre
        /// <summary>
        /// Area factor times 0.404686: 10.7639 * 0.404686 ≈ 4.356.
        /// </summary>
        public static double m2Pha_ft2Pac = 4.356;                      // square meters per hectare to square feet per acre
        /// <summary>
        /// 35.31467 * 0.404686 ≈ 14.2913.
        /// </summary>
        public static double m3Pha_ft3Pac = 14.29134;                   // cubic meters per hectare to cubic feet per acre
        /// <summary>
        /// 177.0 * 0.404686 ≈ 71.63; the mfbm factor below is this divided by 1000.
        /// </summary>
        public static double m3Pha_fbmPac = 71.6295;                    // cubic meters per hectare to board feet per acre
        public static double m3Pha_mfbmPac = 0.0716295;                 // cubic meters per hectare to thousands of board feet per acre
        /// <summary>
        /// Multiply by DBH squared: 20 cm gives 400 * π/4 / 10000 ≈ 0.0314 m².
        /// </summary>
        public static double DBHcm_BAm2 = (Math.PI / 4) / 10000;        // DBH (cm) to basal area (m2)
        public static double tn_kg = 1000;                              // kg per metric tonne
        public static double kg_tn = 1 / tn_kg;                         // metric tonnes per kg

        public static double tnC_odtBm = 2;                             // biomass tonnes to carbon tonnes
        public static double odtBm_tnC = 1 / tnC_odtBm;                 // carbon tonnes to biomass tonnes

        /// <summary>
        /// 2 * 1000 = 2000, so 1000 kg biomass * odKgBm_tnC (0.0005) = 0.5 tonnes carbon.
        /// </summary>
        public static double tnC_odKgBm = tnC_odtBm * tn_kg;            // biomass kg to carbon tonnes
        public static double odKgBm_tnC = 1 / tnC_odKgBm;               // carbon tonnes to biomass kg

        public static double tnMet_tnImp = 1.10230;                     // conversion multiplier, for converting mass from imperial to metric tonnes
        /// <summary>
        /// 1.10230 * 0.404686 ≈ 0.4461.
        /// </summary>
        public static double tnMetPha_tnImpPac = tnMet_tnImp * ha_ac;   // conversion multiplier, for converting mass per unit area from imperial to metric biomass tonnes / hectare
    }
}
