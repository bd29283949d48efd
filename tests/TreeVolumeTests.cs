/*
 * Covers single-tree stem calculations: taper-compiled volumes against the Honer equations, the
 * conditions under which a Tree fails to compile, taper parameter set selection, bark and crown
 * width equations, and the gnyUtil helpers for site index, stand volume and characteristic values
 * at a given age. Most tests build Tree objects from a species code, diameter in centimetres and
 * height in metres, then read compiled sections and volumes.
 */
using System;
using System.Globalization;
using System.Threading;
using GALSALIA.Trees;
using quaveRio;
using Xunit;

namespace daldevelGnyApp.Tests
{
    public class TreeVolumeTests
    {
        /// <summary>
        /// Stateless in use here, so one instance serves every test.
        /// </summary>
        static readonly HonerVolumeCalculation honer = new HonerVolumeCalculation();

        [Fact]
        public void RedSpruceTaperVolumesComeOutNearHoner()
        {
            Tree t = new Tree("RS", 20, 15, new treeVolumeWeiskOptions(5.0, 3.0));
            Assert.True(t.CompileSectionsTotal);
            Assert.True(t.CompileSectionsMerch);
            // Honer totals serve as a reference band: taper volumes must fall within 20 percent of
            // them, and merch volume must be below total volume in both methods.
            double honerTot = honer.CalculateHonerVolume(20, 15, "RS");
            double honerMer = honer.CalculateHonerMerchVolume(20, 15, "RS", 0.15, 7.62);
            Assert.InRange(t.TotVol_ib, honerTot * 0.8, honerTot * 1.2);
            Assert.InRange(t.MerVol_ib, honerMer * 0.8, honerMer * 1.2);
            Assert.True(t.MerVol_ib < t.TotVol_ib);
            Assert.True(honerMer < honerTot);
            // The total sections must cover the full 15 m stem, and the last merch section ends at
            // the 7.62 cm inside-bark top also passed to the Honer merch call.
            Assert.Equal(15, t.SectionsTotal.SumLength, 6);
            Assert.Equal(7.62, t.SectionsMerch[t.SectionsMerch.Count - 1].topDiameterIbCm, 6);

            // Raising the minimum top to 10.16 cm shortens the merchantable stem, so recompiling
            // gives less than the Honer merch volume at 7.62 cm.
            t.MerchCriteria.minTopDiaIbCm = 10.16;
            Assert.True(t.CompileSectionsMerch);
            Assert.True(t.MerVol_ib < honerMer);
            Assert.Equal(0, honer.CalculateHonerVolume(0, 0, "RS"));
        }

        [Fact]
        public void TreeWithoutTaperParametersOrStemDoesNotCompile()
        {
            // An unknown species code has no taper parameters, so nothing compiles and volume is
            // zero; a 1.2 m height also fails, and a 5 cm, 4 m tree compiles its total stem but
            // has no merchantable part.
            Assert.False(new Tree("XX", 20, 15, 0).CompileSectionsTotal);
            Assert.Equal(0, new Tree("XX", 20, 15, 0).TotVol_ib);
            Assert.False(new Tree("RS", 20, 1.2, 0).CompileSectionsTotal);
            Tree small = new Tree("RS", 5, 4, 0);
            Assert.True(small.CompileSectionsTotal);
            Assert.False(small.CompileSectionsMerch);
        }

        [Fact]
        public void PlantationPriorityTakesTheSetWithAPlantationModifier()
        {
            // With a plantation flag and this priority, NS takes the FiaOb set, while SM under the
            // same options takes BaseOb; the plantation-modified NS tree has less total volume.
            treeVolumeWeiskOptions plt = new treeVolumeWeiskOptions(5.0, 3.0) { pltFlag = 1, taperParameterSelectPriority = emTaperParmSelectPriority.Plt_BaseIb_BaseOb_FiaOb };
            Assert.Equal(emTaperParmSet.FiaOb, new Tree("NS", 20, 15, plt).TaperParams.parmSet);
            Assert.Equal(emTaperParmSet.BaseIb, new Tree("NS", 20, 15, 1).TaperParams.parmSet);
            Assert.Equal(emTaperParmSet.BaseOb, new Tree("SM", 20, 15, plt).TaperParams.parmSet);
            Assert.True(new Tree("NS", 20, 15, plt).TotVol_ib < new Tree("NS", 20, 15, 0).TotVol_ib);
        }

        [Fact]
        public void TaperInsideBarkLiesBelowOutsideAndBarkConvertsBothWays()
        {
            Tree t = new Tree("RS", 20, 15, 0);
            taperParameters rs = t.TaperParams;
            Assert.True(treeEquations.taperEq.KosakTaperIb(rs, 5, t) < treeEquations.taperEq.KosakTaperOb(rs, 5, t));
            taperParameters be = libTaperParameters.getTaperParameterSet("BE").ob;
            // BE converts 20 cm outside bark to 18.6 cm inside, RS follows 0.864 × 20^1.029, and
            // converting back must return 20 for both.
            Assert.Equal(18.6, treeEquations.barkEq.Diam_Outside2InsideBarkConversion(be, 20), 6);
            Assert.Equal(0.864 * Math.Pow(20, 1.029), treeEquations.barkEq.Diam_Outside2InsideBarkConversion(rs, 20), 6);
            foreach (taperParameters tp in new[] { be, rs })
                Assert.Equal(20, treeEquations.barkEq.Diam_Inside2OutsideBarkConversion(tp, treeEquations.barkEq.Diam_Outside2InsideBarkConversion(tp, 20)), 6);
            // An unlisted code returns the very same object as OH.
            Assert.Same(libBarkParameters.getBarkParameters("OH"), libBarkParameters.getBarkParameters("XX"));
        }

        [Fact]
        public void CrownWidthWithAndWithoutOptionalTerms()
        {
            // Each expected width is the largest-crown-width term divided by the species' ratio
            // term; the optional third argument adds a factor raised to its own exponent.
            double be = 2.93 * Math.Pow(20, 0.434);
            Assert.Equal(be / Math.Pow(20, 0.194), treeEquations.CrownEq.LargestCrownWidth("BE", 20), 6);
            Assert.Equal(be / (1.49 * Math.Pow(0.5, -0.342)), treeEquations.CrownEq.LargestCrownWidth("BE", 20, 0.5), 6);
            double ws = 1.5 * Math.Pow(20, 0.496);
            Assert.Equal(ws / (2.09 * Math.Pow(20, -0.069)), treeEquations.CrownEq.LargestCrownWidth("WS", 20), 6);
            Assert.Equal(ws / (2.19 * Math.Pow(20, -0.123) * Math.Pow(0.5, -0.239)), treeEquations.CrownEq.LargestCrownWidth("WS", 20, 0.5), 6);
            // MaxCrownWidth returns -1 for an unknown species code.
            Assert.Equal(-1, treeEquations.CrownEq.MaxCrownWidth("XX", 20));
        }

        [Fact]
        public void GnyUtilSolvesSiteIndexAndRunsTheModels()
        {
            // The solved site index fed back into each model's height function must reproduce 15 m
            // at age 30; the softwood model works in feet, hence the m_ft conversions.
            double si = gnyUtil.fSIm_sgny(15, 30);
            Assert.Equal(15, new SGnyModel().fDH(si * gnyConversionFactors.m_ft, 30) / gnyConversionFactors.m_ft, 2);
            Assert.Equal(15, new HGnyModel().fDH(gnyUtil.fSIm_hgny(15, 30), 30), 2);
            // At age 2 the hardwood solver returns -99 instead of a site index.
            Assert.Equal(-99, gnyUtil.fSIm_hgny(15, 2));
            Assert.True(gnyUtil.getModelRunPltYtbhValue(17) > 0);
            Assert.True(gnyUtil.getGnyVol_sgny(17, 100, 50) > 0);
            Assert.True(gnyUtil.getGnyVol_hgny(15, 100, 52) > 0);

            double vol = gnyUtil.getGnyVol_sgny(17.5, 87.5, 50);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // fr-CA writes decimals with a comma, so an equal result shows the volume does not
            // depend on the thread culture; finally restores the original culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-CA");
            try
            {
                Assert.Equal(vol, gnyUtil.getGnyVol_sgny(17.5, 87.5, 50));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CharValueAtAgeInterpolatesAndRebuildsTreesForTaper()
        {
            double[,] t = GrowthModelTests.RunSGny(GrowthModelTests.PltRs);
            // Age 37 lies between the rows for 35 and 40, so the Honer path interpolates 0.4 of
            // the way between them.
            Assert.Equal(t[7, 17] + (t[8, 17] - t[7, 17]) * 0.4, gnyUtil.getCharValueAtSpecifiedAge(37, "MV", "RS", t, emVolMethod.HonerEq), 6);
            double taper = gnyUtil.getCharValueAtSpecifiedAge(40, "MV", "RS", t, emVolMethod.TaperEq);
            // The taper path rebuilds a tree from row 8's columns 5 and 14 and scales its merch
            // volume by column 11.
            Assert.Equal(new Tree("RS", t[8, 5], t[8, 14], 1).MerVol_ib * t[8, 11], taper, 6);
            Assert.InRange(taper, t[8, 17] * 0.7, t[8, 17] * 1.3);
        }
    }
}
