using System;
using System.Linq;
using GALSALIA.Trees.Products;

namespace GALSALIA.Trees
{
    /// <summary>
    /// Options of the Weiskittel (Kozak 2004) taper volume: the minimum tree below which callers fall back to Honer,
    /// the plantation flag that multiplies b7, and which taper parameter set is taken first.
    /// </summary>
    public class treeVolumeWeiskOptions
    {
        public double minimumTreeDbhCm;
        public double minimumTreeHeightM;
        public int pltFlag = 0;
        public emTaperParmSelectPriority taperParameterSelectPriority = emTaperParmSelectPriority.BaseIb_BaseOb_FiaOb;

        public treeVolumeWeiskOptions(double minimumTreeDbhCm, double minimumTreeHeightM)
        {
            this.minimumTreeDbhCm = minimumTreeDbhCm;
            this.minimumTreeHeightM = minimumTreeHeightM;
        }
    }

    /// <summary>
    /// Merchantable stem criteria: 7.62 cm (3 in) top inside bark and a 0.15 m stump.
    /// </summary>
    public class treeMerchCriteria
    {
        public double minTopDiaIbCm = 7.62;
        public double stumpHtM = 0.15;
    }

    /// <summary>
    /// A tree whose stem is cut into short sections along its taper curve to sum its volume inside bark.
    /// </summary>
    public class Tree
    {
        /// <summary>
        /// Every section is this long except the last, which stops at TotalHtM or at the
        /// merchantable top. A 15.05 m stem cut from the ground gives 150 sections of 0.1 m and one
        /// of about 0.05 m.
        /// </summary>
        public const double sectionLengthM = 0.1;

        public treeSpecies Spp;
        public double DbhObCm;
        public double TotalHtM;
        public treeVolumeWeiskOptions VolWeiskOptions;
        public treeMerchCriteria MerchCriteria = new treeMerchCriteria();
        public treeSectionCollection SectionsTotal;
        public treeSectionCollection SectionsMerch;
        public productSet Products;
        public DateTime TimeStamp = DateTime.Now;

        public Tree(string spp, double dbhObCm, double totalHtM, treeVolumeWeiskOptions volWeiskOptions)
        {
            Spp = libTreeSpp.getTreeSpecies(spp);
            DbhObCm = dbhObCm;
            TotalHtM = totalHtM;
            VolWeiskOptions = volWeiskOptions;
        }

        public Tree(string spp, double dbhObCm, double totalHtM, int pltFlag)
            : this(spp, dbhObCm, totalHtM, new treeVolumeWeiskOptions(0, 0) { pltFlag = pltFlag })
        {
        }

        /// <summary>
        /// The species' taper parameters in the order of VolWeiskOptions.taperParameterSelectPriority; null where it has none.
        /// </summary>
        public taperParameters TaperParams
        {
            get
            {
                taperParameterSet ps = Spp == null ? null : libTaperParameters.getTaperParameterSet(Spp.tprEqSppCode);
                if (ps == null)
                    return null;
                var inOrder = ps.getListOfParamsInSet();
                // Only the plantation priority looks past the first set. It takes the first set
                // with a plantation modifier, or else the list's first entry. VolWeiskOptions must
                // not be null here.
                if (VolWeiskOptions.taperParameterSelectPriority == emTaperParmSelectPriority.Plt_BaseIb_BaseOb_FiaOb && inOrder.Any(p => p.HasPltModifier))
                    return inOrder.First(p => p.HasPltModifier);
                return inOrder.FirstOrDefault();
            }
        }

        /// <summary>
        /// Cuts the stem from the ground to the tip.
        /// </summary>
        public bool CompileSectionsTotal
        {
            get
            {
                SectionsTotal = compileSections(0, 0);
                return SectionsTotal != null;
            }
        }

        /// <summary>
        /// Cuts the stem from the stump to where the inside bark diameter falls to MerchCriteria.minTopDiaIbCm.
        /// </summary>
        public bool CompileSectionsMerch
        {
            get
            {
                // Every read rebuilds the sections and replaces Products, which drops whatever
                // BuildProducts made before.
                SectionsMerch = compileSections(MerchCriteria.stumpHtM, MerchCriteria.minTopDiaIbCm);
                Products = SectionsMerch == null ? null : new productSet(TimeStamp, Spp, SectionsMerch);
                return SectionsMerch != null;
            }
        }

        /// <summary>
        /// Assigns the merchantable stem to products; CompileSectionsMerch must have run.
        /// </summary>
        public bool BuildProducts
        {
            get { return Products != null && Products.buildProducts(TimeStamp); }
        }

        public double TotVol_ib
        {
            get
            {
                // Sections are compiled only on first use, so later changes to DbhObCm or TotalHtM
                // need CompileSectionsTotal to be read again. A failed compile leaves
                // SectionsTotal null, so the next read retries.
                if (SectionsTotal == null && !CompileSectionsTotal)
                    return 0;
                return SectionsTotal.Sum(s => s.volumeibM3);
            }
        }

        public double MerVol_ib
        {
            get
            {
                if (SectionsMerch == null && !CompileSectionsMerch)
                    return 0;
                return SectionsMerch.Sum(s => s.volumeibM3);
            }
        }

        private double diameterIbAt(taperParameters tp, double heightM)
        {
            // At or above total height the diameter is 0 without evaluating the taper, so a stem
            // cut to the tip ends on a 0 cm top.
            return heightM >= TotalHtM ? 0 : treeEquations.taperEq.KosakTaperIb(tp, heightM, this);
        }

        private treeSectionCollection compileSections(double startHtM, double minTopDiaIbCm)
        {
            taperParameters tp = TaperParams;
            if (tp == null || DbhObCm <= 0 || TotalHtM <= 1.3)
                return null;
            double bottomHt = startHtM;
            double bottomDia = diameterIbAt(tp, bottomHt);
            // For the merchantable stem, a stump diameter at or under the minimum top (7.62 cm by
            // default) means there is no merchantable stem.
            if (double.IsNaN(bottomDia) || double.IsInfinity(bottomDia) || bottomDia <= minTopDiaIbCm)
                return null;
            treeSectionCollection sections = new treeSectionCollection();
            while (bottomHt < TotalHtM && bottomDia > minTopDiaIbCm)
            {
                double topHt = Math.Min(bottomHt + sectionLengthM, TotalHtM);
                double topDia = diameterIbAt(tp, topHt);
                if (topDia < minTopDiaIbCm)
                {
                    // cut where the diameter falls to the minimum top
                    double lowHt = bottomHt, highHt = topHt;
                    // This bisects an interval of at most 0.1 m. Thirty halvings leave about 0.1 /
                    // 2^30 ≈ 9e-11 m, assuming diameter falls with height inside the section.
                    for (int i = 0; i < 30; i++)
                    {
                        double midHt = (lowHt + highHt) / 2;
                        if (diameterIbAt(tp, midHt) >= minTopDiaIbCm)
                            lowHt = midHt;
                        else
                            highHt = midHt;
                    }
                    // The lower bound still meets the minimum. Setting topDia exactly to it ends
                    // the loop on the next pass, because bottomDia > minTopDiaIbCm then fails.
                    topHt = lowHt;
                    topDia = minTopDiaIbCm;
                }
                // A NaN diameter passes the < test above. Any non-finite diameter discards the
                // whole stem instead of returning part of it.
                if (double.IsNaN(topDia) || double.IsInfinity(topDia))
                    return null;
                if (topHt > bottomHt)
                {
                    // IDs run 0, 1, 2... from the bottom. Diameters go to SmailiansVolume in
                    // metres, so 20 cm is passed as 0.2.
                    sections.Add(new treeSection()
                    {
                        sectionID = sections.Count,
                        lengthM = topHt - bottomHt,
                        bottomDiameterIbCm = bottomDia,
                        topDiameterIbCm = topDia,
                        volumeibM3 = treeEquations.volumeEq.SmailiansVolume(bottomDia / 100.0, topDia / 100.0, topHt - bottomHt)
                    });
                }
                bottomHt = topHt;
                bottomDia = topDia;
            }
            return sections.Count > 0 ? sections : null;
        }
    }
}
