/*
 * Builds pcGnyResult objects from softwood model runs and checks how each volume method, option
 * string and carbon setting reshapes the result table. Run clones the default sample's scenario
 * data, runs the softwood model on a comma-separated input line and passes the tab-separated line,
 * an option string such as "VolCalcMethod:gnyHoner" and the model table to Rebuild. RunWithCarbon
 * raises the carbon flags on the shared characteristic collection only for the duration of one
 * run. Other tests call the carbon, dead-pool and volume-compile classes directly with small
 * hand-made inputs.
 */
using System;
using System.Data;
using System.Linq;
using GnyAppBase;
using quaveRio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace daldevelGnyApp.Tests
{
    public class ResultTests
    {
        /// <summary>
        /// An input line with a treatment; its ",30," field is the one the fractional-removal test
        /// changes to 30.5.
        /// </summary>
        const string PltRsThinned = "3,Y,N,RS,0,17.00,0,2.40,2.40,45,0,25,0,0,0,30,0,0,85";
        /// <summary>
        /// Shared static collection; its carbon flags are global, so RunWithCarbon resets them in
        /// finally.
        /// </summary>
        static readonly pcGnyResultCharCollection rc = libGnyResultCharacteristics.gnyResultChars;

        static pcGnyResult Run(string options, string line = GrowthModelTests.PltRs)
        {
            pcGnyInputScenarioData sd = libGnyInputs.SamplePltScenarios["PLT-CC:Red Spruce Medium Sites (AC10/11)"].Clone();
            pcGnyResult gr = new pcGnyResult();
            // Rebuild takes the line with tabs while RunSGny takes it with commas, hence the
            // Replace.
            gr.Rebuild(line.Replace(",", "\t"), options, "", "", "", sd, GrowthModelTests.RunSGny(line));
            return gr;
        }

        static pcGnyResult RunWithCarbon(string line)
        {
            // Both live and dead carbon flags are raised so the dead-pool columns are filled as
            // well.
            rc.EnableCarbonChars = true;
            rc.EnableDeadCarbonChars = true;
            try
            {
                return Run("VolCalcMethod:gnyHoner", line);
            }
            finally
            {
                rc.EnableCarbonChars = false;
                rc.EnableDeadCarbonChars = false;
            }
        }

        [Fact]
        public void HonerKeepsTheModelVolumes()
        {
            double[,] model = GrowthModelTests.RunSGny(GrowthModelTests.PltRs);
            pcGnyResult gr = Run("VolCalcMethod:gnyHoner");
            // Honer keeps columns 16 to 18 exactly as the model produced them and builds no
            // products table.
            for (int c = 16; c <= 18; c++)
                Assert.Equal(model[8, c], gr.ResultTable[8, c]);
            Assert.Null(gr.ProductsTable);
        }

        [Fact]
        public void YieldWeiskittelRecomputesVolumesFromTaper()
        {
            double[,] model = GrowthModelTests.RunSGny(GrowthModelTests.PltRs);
            pcGnyResult gr = Run("VolCalcMethod:yldWeis");
            for (int c = 16; c <= 18; c++)
            {
                // Taper-based volumes must differ from the model's but stay within 20 percent of
                // them; column 33 stays zero under this method.
                Assert.NotEqual(model[8, c], gr.ResultTable[8, c]);
                Assert.InRange(gr.ResultTable[8, c], model[8, c] * 0.8, model[8, c] * 1.2);
            }
            Assert.Equal(0, gr.ResultTable[8, 33]);
        }

        [Fact]
        public void ProductYieldsFillWastePulpStudAndLogs()
        {
            double[,] t = Run("VolCalcMethod:prdYldWeis").ResultTable;
            Assert.True(t[8, 33] > t[8, 31]);
            Assert.True(t[8, 32] > 0);
            // Columns 31 to 34 split column 17 at row 8 to six decimals, and the first three
            // together grow from row 3 to row 8.
            Assert.Equal(t[8, 17], t[8, 31] + t[8, 32] + t[8, 33] + t[8, 34], 6);
            Assert.True(t[3, 31] + t[3, 32] + t[3, 33] < t[8, 31] + t[8, 32] + t[8, 33]);
        }

        [Fact]
        public void RatioEquationsFillTheProductColumnsTheirOwnWay()
        {
            double[,] tree = Run("VolCalcMethod:prdYldWeis").ResultTable;
            pcGnyResult gr = Run("VolCalcMethod:prdYldWeisRatioEq");
            Assert.NotNull(gr.ProductsTable);
            Assert.True(gr.ResultTable[8, 33] > 0);
            Assert.NotEqual(tree[8, 33], gr.ResultTable[8, 33]);
        }

        [Fact]
        public void MaiDiscountFactorRecomputesTheCumulativeMai()
        {
            double[,] plain = Run("VolCalcMethod:gnyHoner").ResultTable;
            // A discount factor of 2.00 lowers column 25 at row 8 while column 22 stays identical.
            double[,] disc = Run("VolCalcMethod:gnyHoner,MaiDiscFactor:2.00").ResultTable;
            Assert.True(disc[8, 25] < plain[8, 25]);
            Assert.Equal(plain[8, 22], disc[8, 22]);
        }

        [Fact]
        public void LiveCarbonGrowsAndDeadPoolsFill()
        {
            double[,] t = RunWithCarbon(GrowthModelTests.PltRs).ResultTable;
            // Column 39 must rise at every step from row 1 through row 8.
            for (int r = 2; r <= 8; r++)
                Assert.True(t[r, 39] > t[r - 1, 39]);
            for (int c = 40; c <= 44; c++)
                Assert.True(t[8, c] > 0);
            for (int c = 45; c <= 53; c++)
                Assert.True(t[8, c] > 0);
            // Equal ratios between rows 0, 1 and 2 mean column 51 changes by a constant factor per
            // step.
            Assert.Equal(t[2, 51] / t[1, 51], t[1, 51] / t[0, 51], 9);

            double[,] imperial = RunWithCarbon("3,N,N,RS,0,55.77,0,7.87,7.87,40,0,0,0,0,0,0,0,0,85").ResultTable;
            // Row 0 of column 51 from the imperial input line must be the metric value times
            // tnMetPha_tnImpPac.
            Assert.Equal(t[0, 51] * GnyAppBase.gnyConversionFactors.tnMetPha_tnImpPac, imperial[0, 51], 9);
        }

        [Fact]
        public void DeadPoolTransfersKeepTheirCarbon()
        {
            // Zero decay for every pool isolates the transfers: with no incoming biomass, pools of
            // 10 and 10 still hold 20 after five years.
            var noDecay = libGnyResultCarbon.DecayRatesNS.ToDictionary(d => d.Key, d => 0d);
            var none = new pcGnyCarbonCbmBiomassPools(0, 0, 0, 0, 0);
            var dom = new pcCarbonEquDOM(libGnyInputs.gnySpeciesDict["RS"], noDecay, new pcGnyCarbonCbmDomPools(10, 10, 0, 0, 0, 0, 0, 0, 0), none);
            dom.IncDomPools(none, 5);
            Assert.Equal(20, dom.CbmDomPoolsCurrent.TotalC, 9);

            var live = new pcGnyCarbonCbmBiomassPools(50, 20, 5, 3, 10);
            dom.IncDomPools(live, 1);
            double before = dom.CbmDomPoolsCurrent.TotalC;
            // Passing a 0.7 clone of the live pools moves the missing 30 percent into dead pools,
            // excluding merch stem bark, so the total grows by 0.3 × (TotalC − MerchStemBark).
            dom.IncDomPools(live.Clone(0.7), 0);
            Assert.Equal(before + 0.3 * (live.TotalC - live.MerchStemBark), dom.CbmDomPoolsCurrent.TotalC, 9);
        }

        [Fact]
        public void FineRootShareFollowsTheTreesRootMass()
        {
            var t = new pcCarbonEquLiveBM(libGnyInputs.gnySpeciesDict["RS"], libGnyResultCarbon.GnySppParmDict["RS"], 10, 10, 1, null);
            // The fine-root share of below-ground carbon is 0.072 + 0.354 × exp(−0.06 ×
            // below-ground mass), with carbon converted to dry biomass first.
            Assert.Equal(0.072 + 0.354 * Math.Exp(-0.06 * t.LvBelowGround_tc * GnyAppBase.gnyConversionFactors.tnC_odKgBm), t.LvFineRoots_tc / t.LvBelowGround_tc, 9);
        }

        [Fact]
        public void ThinningMovesLiveCarbonIntoDeadPools()
        {
            double[,] t = RunWithCarbon(PltRsThinned).ResultTable;
            // Finds the first row at age 25; the row after it must show less column 39 and more
            // column 47.
            int pre = Enumerable.Range(1, 12).First(r => t[r, 1] == 25);
            Assert.True(t[pre + 1, 39] < t[pre, 39]);
            Assert.True(t[pre + 1, 47] > t[pre, 47]);
        }

        [Fact]
        public void FractionalBasalAreaRemovalIsACommercialThin()
        {
            // A basal-area removal of 30.5 instead of 30 flags the run as a commercial thin.
            Assert.True(Run("VolCalcMethod:gnyHoner", PltRsThinned.Replace(",30,", ",30.5,")).IsCT);
        }

        [Fact]
        public void CumulativeProductsKeepThinnedVolume()
        {
            // Ages 20, 25, 25, 25 with column 31 going 50, 100, 60, 60: the cumulative column 35
            // must stay at 100 through the repeated age 25 rows rather than drop to 60.
            double[,] t = new double[4, 39];
            t[0, 1] = 20; t[1, 1] = 25; t[2, 1] = 25; t[3, 1] = 25;
            t[0, 31] = 50; t[1, 31] = 100; t[2, 31] = 60; t[3, 31] = 60;
            new pcGnyResultVolumeCompile().RecalculateCulmVolProducts(ref t);
            Assert.Equal(100, t[2, 35]);
            Assert.Equal(100, t[3, 35]);
        }

        [Fact]
        public void CarbonStartsFromAnotherRunsEndingPools()
        {
            pcGnyResult first = RunWithCarbon(GrowthModelTests.PltRs);
            pcGnyResult second = RunWithCarbon(GrowthModelTests.PltRs);
            double before = second.ResultTable[1, 53];
            // Seeding with the first run's ending dead pools changes row 1 of column 53 but leaves
            // live carbon at row 8 untouched.
            second.RecalculateCarbonYields(first.EndingCbmDomPoolState);
            Assert.NotEqual(before, second.ResultTable[1, 53]);
            Assert.Equal(first.ResultTable[8, 39], second.ResultTable[8, 39]);
        }

        [Fact]
        public void ResultCharacteristicsCompareRunsAndInterpolate()
        {
            pcGnyResult gr = Run("VolCalcMethod:prdYldWeis");
            pcGnyResultCollection saved = new pcGnyResultCollection();
            saved.Items.Add("saved1", gr.Clone());
            DataTable dt = rc.GetResultAsDatatable(gr.ResultTable, saved);
            Assert.Contains(dt.Columns.Cast<DataColumn>(), c => c.ColumnName.EndsWith("(saved1)"));
            // Each column gains a copy suffixed with the saved run's key, so the column count
            // doubles.
            Assert.Equal(rc.GetResultAsDatatable(gr.ResultTable).Columns.Count * 2, dt.Columns.Count);

            double[,] t = gr.ResultTable;
            // Age 22 lies between the rows for 20 and 25, so the value is interpolated at (22 −
            // 20) / 5 = 0.4 of the way.
            Assert.Equal(t[4, 5] + (t[5, 5] - t[4, 5]) * 0.4, rc.GetCharValueAtSpecifiedAge(emGnyChars.MD, 22, t), 6);
            Assert.Equal(t[8, 31], rc.GetCharValueAtSpecifiedAge(emGnyChars.MPLP, 40, t));

            // With the extra flags, age 0 returns row 0 and an age repeated by a thinning returns
            // the last row carrying that age.
            Assert.Equal(t[0, 5], rc.GetCharValueAtSpecifiedAge(emGnyChars.MD, 0, t, false, true));
            double[,] thinned = Run("VolCalcMethod:gnyHoner", PltRsThinned).ResultTable;
            int last = Enumerable.Range(0, thinned.GetLength(0)).Last(r => thinned[r, 1] == 25);
            Assert.Equal(thinned[last, 5], rc.GetCharValueAtSpecifiedAge(emGnyChars.MD, 25, thinned, false, true));
        }
    }
}
