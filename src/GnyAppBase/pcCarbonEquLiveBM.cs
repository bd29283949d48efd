/*
 * Estimates live tree carbon per tree and per hectare from diameter, height and stems per hectare.
 * Each above-ground component comes from a power equation in DBH and height with its own
 * coefficient set. Root carbon is a power function of above-ground biomass, split into fine and
 * coarse parts by an exponential proportion. Honer total and merchantable volumes are computed at
 * construction and on ReInitalize, and their ratio is exposed. Carbon values are recomputed on
 * every read from the current inputs. An instance may hold a second instance as MerEq, and only
 * then can it build CBM live pools.
 */
using GALSALIA.Trees;
using System;
using System.Linq;

namespace GnyAppBase
{
    public class pcCarbonEquLiveBM
    {
        /// <summary>
        /// Cached volumes, set only by calcHonerVolumes; the only thing they feed is
        /// MerVolumeRatio.
        /// </summary>
        private double honerVolTot = 0d;
        private double honerVolMer = 0d;
        private HonerVolumeCalculation hnrCalc = new HonerVolumeCalculation();

        public pcCarbonEquLiveBM(
            pcGnySpecies spp,
            pcGnyCarbonEq sppParm,
            double dbhObCm,
            double totalHtM,
            double treeFreqPerHa,
            pcCarbonEquLiveBM merEq
            )
        {
            this.Spp = spp;
            this.SppParm = sppParm;
            this.DbhObCm = dbhObCm;
            this.TotalHtM = totalHtM;
            this.TreeFreqPerHa = treeFreqPerHa;
            this.MerEq = merEq;

            // Volumes are refreshed here and in ReInitalize only, so they always match the last
            // inputs given.
            calcHonerVolumes();
        }

        public pcGnySpecies Spp { get; private set; }
        public pcGnyCarbonEq SppParm { get; private set; }
        public double DbhObCm { get; private set; }
        public double TotalHtM { get; private set; }
        public double TreeFreqPerHa { get; private set; }
        public pcCarbonEquLiveBM MerEq { get; private set; }

        private void calcHonerVolumes()
        {
            honerVolTot = hnrCalc.CalculateHonerVolume(DbhObCm, TotalHtM, Spp.PrdYldSppCode);

            honerVolMer = hnrCalc.CalculateHonerMerchVolume(
                DbhObCm,
                TotalHtM,
                Spp.PrdYldSppCode,
                0.15,
                7.62
                );
        }

        /// <summary>
        /// (merchantable) stem wood carbon
        /// </summary>
        public double LvStem_tc => calcLambert(SppParm.Wood);

        /// <summary>
        /// bark carbon
        /// </summary>
        public double LvBark_tc
        {
            get
            {
                // Bark is capped at 20% of stem wood carbon. For example, stem 0.5 t and a bark
                // equation result of 0.15 t gives 0.1 t.
                return Math.Min(
                    calcLambert(SppParm.Bark), 
                    LvStem_tc * 0.2
                    );
            }
        }

        /// <summary>
        /// branch carbon
        /// </summary>
        public double LvBranches_tc => calcLambert(SppParm.Branches);

        /// <summary>
        /// foliage carbon
        /// </summary>
        public double LvFoliage_tc => calcLambert(SppParm.Foliage);

        /// <summary>
        /// total stemwood plus bark carbon
        /// </summary>
        public double LvStemBark_tc => LvStem_tc + LvBark_tc;

        /// <summary>
        /// total above ground carbon
        /// </summary>
        public double LvAboveGround_tc => LvStem_tc + LvBark_tc + LvBranches_tc + LvFoliage_tc;

        /// <summary>
        /// Above-ground carbon is scaled by tnC_odKgBm before feeding the root equation, and
        /// calcLiBG scales its result back with odKgBm_tnC.
        /// </summary>
        private double lvAboveGroundOdkg => LvAboveGround_tc * gnyConversionFactors.tnC_odKgBm;

        /// <summary>
        /// total root carbon
        /// </summary>
        public double LvBelowGround_tc => calcLiBG(SppParm.Roots);

        /// <summary>
        /// Below-ground carbon is likewise rescaled before it enters the fine-root proportion.
        /// </summary>
        private double lvBelowGroundOdkg => LvBelowGround_tc * gnyConversionFactors.tnC_odKgBm;

        /// <summary>
        /// root carbon fine fraction
        /// </summary>
        public double LvFineRoots_tc => LvBelowGround_tc * calcLiPropFineRoot(SppParm.Roots);

        /// <summary>
        /// root carbon coarse fraction
        /// </summary>
        public double LvCoarseRoots_tc => LvBelowGround_tc - LvFineRoots_tc;

        /// <summary>
        /// total carbon
        /// </summary>
        public double LvTotal_tc => LvAboveGround_tc + LvBelowGround_tc;

        /// <summary>
        /// (merchantable) stem wood carbon (tonnes/ha)
        /// </summary>
        public double LvStem_tcpha => LvStem_tc * TreeFreqPerHa;

        /// <summary>
        /// bark carbon (tonnes/ha)
        /// </summary>
        public double LvBark_tcpha => LvBark_tc * TreeFreqPerHa;

        /// <summary>
        /// branch carbon (tonnes/ha)
        /// </summary>
        public double LvBranches_tcpha => LvBranches_tc * TreeFreqPerHa;

        /// <summary>
        /// foliage carbon (tonnes/ha)
        /// </summary>
        public double LvFoliage_tcpha => LvFoliage_tc * TreeFreqPerHa;

        /// <summary>
        /// total stemwood plus bark carbon (tonnes/ha)
        /// </summary>
        public double LvStemBark_tcpha => LvStem_tcpha + LvBark_tcpha;

        /// <summary>
        /// total above ground carbon (tonnes/ha)
        /// </summary>
        public double LvAboveGround_tcpha => LvStem_tcpha + LvBark_tcpha + LvBranches_tcpha + LvFoliage_tcpha;

        /// <summary>
        /// total root carbon (tonnes/ha)
        /// </summary>
        public double LvBelowGround_tcpha => LvBelowGround_tc * TreeFreqPerHa;

        /// <summary>
        /// root carbon coarse fraction (tonnes/ha)
        /// </summary>
        public double LvCoarseRoots_tcpha => LvCoarseRoots_tc * TreeFreqPerHa;

        /// <summary>
        /// root carbon fine fraction (tonnes/ha)
        /// </summary>
        public double LvFineRoots_tcpha => LvFineRoots_tc * TreeFreqPerHa;

        /// <summary>
        /// total carbon (tonnes/ha)
        /// </summary>
        public double LvTotal_tcpha => LvTotal_tc * TreeFreqPerHa;

        private double calcLambert(pcGnyCarbonEqLambertParameterSet pm)
        {
            // A zero or negative DBH gives zero for every component, so instances built with DBH 0
            // read as carrying no carbon. Otherwise the result is B1 times DBH.Pow(B2) times
            // height.Pow(B3).
            if (DbhObCm <= 0d) return 0d;

            return pm.B1 * DbhObCm.Pow(pm.B2) * TotalHtM.Pow(pm.B3) * gnyConversionFactors.odKgBm_tnC;
        }

        private double calcLiBG(pcGnyCarbonEqLiParameterSet pm)
        {
            if (DbhObCm <= 0d) return 0d;

            // Root biomass is A_r times above-ground biomass raised via Pow to B_r, so roots
            // depend on DBH and height only through the above-ground total.
            return pm.A_r * lvAboveGroundOdkg.Pow(pm.B_r) * gnyConversionFactors.odKgBm_tnC;
        }

        private double calcLiPropFineRoot(pcGnyCarbonEqLiParameterSet pm)
        {
            if (DbhObCm <= 0d) return 0d;

            // The proportion is C_r + D_r·e^(E_r·roots). At zero root biomass it equals C_r + D_r,
            // and when E_r is negative it tends toward C_r as roots grow.
            return pm.C_r + pm.D_r * Math.Exp(pm.E_r * lvBelowGroundOdkg);
        }

        public pcGnyCarbonCbmBiomassPools GetCbmPools()
        {
            // The pools split stem carbon using the partner's merchantable volume ratio, so an
            // instance without MerEq returns null instead.
            if (MerEq == null)
            {
                return null;
            }
            else
            {
                return new pcGnyCarbonCbmBiomassPools(this);
            }
        }

        public double MerVolumeRatio
        {
            get
            {
                // Zero total volume yields a ratio of 0 instead of a division by zero.
                if (honerVolTot <= 0d)
                    return 0d;
                else
                    return honerVolMer / honerVolTot;
            }
        }

        /// <summary>
        /// Replaces the tree inputs and recomputes the volumes. Spp, SppParm and MerEq keep their
        /// constructor values.
        /// </summary>
        public void ReInitalize(double dbhObCm, double totalHtM, double treeFreqPerHa)
        {
            DbhObCm = dbhObCm;
            TotalHtM = totalHtM;
            TreeFreqPerHa = treeFreqPerHa;

            calcHonerVolumes();
        }

    }
}
