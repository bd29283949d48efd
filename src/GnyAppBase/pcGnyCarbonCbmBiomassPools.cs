/*
 * Holds five live biomass carbon pools as a read-only value: merchantable stem and bark, other
 * above-ground wood, foliage, fine roots and coarse roots. They are built either from explicit
 * numbers or from a whole-tree equation paired with its merchantable equation. They are combined
 * with + and - and scaled with Clone, and each of these returns a new object, so existing pools
 * are never changed.
 */
namespace GnyAppBase
{
    /// <summary>
    /// Aboveground and belowground live biomass carbon pools
    /// </summary>
    public class pcGnyCarbonCbmBiomassPools
    {
        public pcGnyCarbonCbmBiomassPools(double merchStemBark, double other, double foliage, double fineRoot, double coarseRoot)
        {
            this.MerchStemBark = merchStemBark;
            this.Other = other;
            this.Foliage = foliage;
            this.FineRoot = fineRoot;
            this.CoarseRoot = coarseRoot;
        }

        /// <summary>
        /// tTot is the whole-tree equation and MerEq its merchantable partner. A null MerEq throws
        /// a NullReferenceException here, which GetCbmPools prevents by returning null first.
        /// </summary>
        public pcGnyCarbonCbmBiomassPools(pcCarbonEquLiveBM tTot)
        {
            var mt = tTot.MerEq;

            // Only the volume-ratio share of MerEq's stem and bark counts as merchantable. For
            // example, 50 t/ha at ratio 0.8 gives 40.
            MerchStemBark = mt.LvStemBark_tcpha * mt.MerVolumeRatio;

            // Other collects the rest: MerEq's non-merchantable stem share, the stem and bark tTot
            // has beyond MerEq, and all of tTot's branches. Continuing the example with tTot stem
            // and bark 60 and branches 5, this gives 10 + 10 + 5 = 25.
            Other = (mt.LvStemBark_tcpha * (1d - mt.MerVolumeRatio)
                         + (tTot.LvStemBark_tcpha - mt.LvStemBark_tcpha)
                         + tTot.LvBranches_tcpha);

            Foliage = tTot.LvFoliage_tcpha;

            FineRoot = tTot.LvFineRoots_tcpha;

            CoarseRoot = tTot.LvCoarseRoots_tcpha;
        }

        /// <summary>
        /// Multiplies every pool by the factor; with the default of 1 it is a plain copy.
        /// </summary>
        public pcGnyCarbonCbmBiomassPools Clone(double scaleFact = 1d) =>
            new pcGnyCarbonCbmBiomassPools(MerchStemBark * scaleFact,
                                            Other * scaleFact,
                                            Foliage * scaleFact,
                                            FineRoot * scaleFact,
                                            CoarseRoot * scaleFact);

        public double MerchStemBark { get; }
        public double Other { get; }
        public double Foliage { get; }
        public double FineRoot { get; }
        public double CoarseRoot { get; }
        /// <summary>
        /// Foliage counts above ground. Both root pools count below ground, and TotalC includes all
        /// five pools.
        /// </summary>
        public double TotalAGC => MerchStemBark + Other + Foliage;
        public double TotalBGC => FineRoot + CoarseRoot;
        public double TotalC => TotalAGC + TotalBGC;
        public static pcGnyCarbonCbmBiomassPools operator +(pcGnyCarbonCbmBiomassPools a, pcGnyCarbonCbmBiomassPools b)
        {
            return new pcGnyCarbonCbmBiomassPools(
                a.MerchStemBark + b.MerchStemBark,
                a.Other + b.Other,
                a.Foliage + b.Foliage,
                a.FineRoot + b.FineRoot,
                a.CoarseRoot + b.CoarseRoot);
        }
        public static pcGnyCarbonCbmBiomassPools operator -(pcGnyCarbonCbmBiomassPools a, pcGnyCarbonCbmBiomassPools b)
        {
            return new pcGnyCarbonCbmBiomassPools(
                a.MerchStemBark - b.MerchStemBark,
                a.Other - b.Other,
                a.Foliage - b.Foliage,
                a.FineRoot - b.FineRoot,
                a.CoarseRoot - b.CoarseRoot);
        }
    }
}
