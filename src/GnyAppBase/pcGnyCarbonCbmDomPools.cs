/*
 * Holds nine dead organic matter carbon pools: stem and branch snags, very fast and fast pools
 * split above and below ground, a medium pool, and slow pools above and below ground. The object
 * is mutable, and the DOM equations update it field by field. Clone makes an independent copy
 * wherever a snapshot must survive later in-place updates. Totals are recomputed on each read.
 */
namespace GnyAppBase
{
    /// <summary>
    /// Aboveground and belowground dead organic matter carbon pools
    /// </summary>
    public class pcGnyCarbonCbmDomPools
    {
        public pcGnyCarbonCbmDomPools(double snagStem, double snagBranch, double vFastAG, double vFastBG, double fastAG, double fastBG,
            double medium, double slowAG, double slowBG)
        {
            this.SnagStem = snagStem;
            this.SnagBranch = snagBranch;
            this.VFastAG = vFastAG;
            this.VFastBG = vFastBG;
            this.FastAG = fastAG;
            this.FastBG = fastBG;
            this.Medium = medium;
            this.SlowAG = slowAG;
            this.SlowBG = slowBG;
        }

        public pcGnyCarbonCbmDomPools Clone() =>
            new pcGnyCarbonCbmDomPools(SnagStem, SnagBranch, VFastAG, VFastBG, FastAG, FastBG, Medium, SlowAG, SlowBG);

        public double SnagStem { get; set; }
        public double SnagBranch { get; set; }
        public double VFastAG { get; set; }
        public double VFastBG { get; set; }
        public double FastAG { get; set; }
        public double FastBG { get; set; }
        public double Medium { get; set; }
        public double SlowAG { get; set; }
        public double SlowBG { get; set; }
        /// <summary>
        /// Medium and both snag pools count above ground, along with the above-ground very fast,
        /// fast and slow pools.
        /// </summary>
        public double TotalAGC => SnagStem + SnagBranch + VFastAG + FastAG + Medium + SlowAG;
        public double TotalBGC => VFastBG + FastBG + SlowBG;
        public double TotalC => TotalAGC + TotalBGC;

    }
}
