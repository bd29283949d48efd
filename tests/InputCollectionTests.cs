/*
 * Exercises the input panel of the shared main window: LoadSample reuses MainFormTests.Form to
 * reload the default sample, then grabs the panel's collection once and counts its item-changed
 * events. Each test edits inputs through MainFormTests.Set, which types into a value control and
 * pumps the message loop, then reads back item values, enabled states, colours or the model table
 * the panel produces. Because the window and collection are static and shared, tests that change
 * global options or bypass the panel restore them in finally blocks.
 */
using System.Drawing;
using GnyAppBase;
using quaveRio;
using Xunit;

namespace daldevelGnyApp.Tests
{
    public class InputCollectionTests
    {
        /// <summary>
        /// Cached on the first LoadSample so the change handler is attached only once; attaching it
        /// on every call would make one edit count several times.
        /// </summary>
        static pcGnyInputCollection gi;
        /// <summary>
        /// Number of gnyInputCollectionItemChanged events since the last LoadSample reset it to
        /// zero.
        /// </summary>
        static int changes;

        /// <summary>
        /// The input panel that frMain_Load builds on its TableLayoutPanel and ToolTip, with the sample scenario loaded.
        /// </summary>
        static pcGnyInputCollection LoadSample()
        {
            // Reloads the default sample on the shared form first, so every test starts from the
            // same inputs whatever the previous test left behind.
            MainFormTests.Form();
            if (gi == null)
            {
                gi = MainFormTests.Inputs;
                gi.gnyInputCollectionItemChanged += (s, e) => changes++;
            }
            changes = 0;
            return gi;
        }

        [Fact]
        public void LoadingASampleGivesItsLineAndRotationValues()
        {
            LoadSample();
            // The panel emits a tab-separated line while the sample stores a comma-separated one,
            // so tabs are swapped before comparing.
            Assert.Equal(libGnyInputs.SamplePltScenarios[MainFormTests.Sample].inputLine, gi.getGnyDllInputLine.Replace("\t", ","));
            double[,] t = gi.getModelRunResultsTable;
            // Row 8, column 5 of the results table, formatted to one decimal, must match the
            // RotationDbh text; column 26 likewise feeds RotationMai.
            Assert.Equal(t[8, 5].ToString("0.0"), gi.Items[emGnyInputs.RotationDbh].ValueCurrent);
            Assert.Equal(t[8, 26].ToString("0.0"), gi.Items[emGnyInputs.RotationMai].ValueCurrent);
        }

        [Fact]
        public void SiteIndexAndLandCapabilityStayConsistent()
        {
            LoadSample();
            Assert.False(gi.Items[emGnyInputs.LandCap].Enabled);
            // Putting the placeholder text into SiteIndex unlocks LandCap; a land capability of
            // 4.0 then yields a site index of 12.89, and the reverse path turns a site index of 14
            // into 4.6.
            MainFormTests.Set(emGnyInputs.SiteIndex, "<LandCapibility>");
            Assert.True(gi.Items[emGnyInputs.LandCap].Enabled);
            MainFormTests.Set(emGnyInputs.LandCap, "4.0");
            Assert.Equal("12.89", gi.Items[emGnyInputs.SiteIndex].ValueCurrent);
            MainFormTests.Set(emGnyInputs.LandCap, "<SiteIndex>");
            Assert.False(gi.Items[emGnyInputs.LandCap].Enabled);
            MainFormTests.Set(emGnyInputs.SiteIndex, "14");
            Assert.Equal("4.6", gi.Items[emGnyInputs.LandCap].ValueCurrent);
        }

        [Fact]
        public void OutOfRangeStockingIsFlaggedWithoutAChange()
        {
            LoadSample();
            // A stocking of 150 only colours the control salmon and raises no change event; a
            // valid 80 clears the colour and raises exactly one.
            MainFormTests.Set(emGnyInputs.Stocking, "150");
            Assert.Equal(Color.Salmon, gi.Items[emGnyInputs.Stocking].valCtrl.BackColor);
            Assert.Equal(0, changes);
            MainFormTests.Set(emGnyInputs.Stocking, "80");
            Assert.NotEqual(Color.Salmon, gi.Items[emGnyInputs.Stocking].valCtrl.BackColor);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void HardwoodSpeciesRunsTheHardwoodModel()
        {
            LoadSample();
            MainFormTests.Set(emGnyInputs.Species, "SM");
            Assert.Equal("Y", gi.Items[emGnyInputs.Natural].ValueCurrent);
            // HGny fills h through its ref parameter; the panel's table must match it at row 8,
            // column 5 and differ from the softwood model run on the same line.
            double[,] h = null;
            new HGnyModel().HGny(gi.getGnyDllInputLine, ref h);
            double[,] t = gi.getModelRunResultsTable;
            Assert.Equal(h[8, 5], t[8, 5]);
            Assert.NotEqual(GrowthModelTests.RunSGny(gi.getGnyDllInputLine.Replace("\t", ","))[8, 5], t[8, 5]);

            MainFormTests.Set(emGnyInputs.TreatmentAge1, "30");
            MainFormTests.Set(emGnyInputs.BARem1, "30");
            MainFormTests.Set(emGnyInputs.Ct1TrailAdj, "0");
            // Cloned because the next edit rebuilds the table; a trail adjustment of 25 must give
            // a smaller row 8, column 10 than 0 does.
            double[,] full = (double[,])gi.getModelRunResultsTable.Clone();
            MainFormTests.Set(emGnyInputs.Ct1TrailAdj, "25");
            Assert.True(gi.getModelRunResultsTable[8, 10] < full[8, 10]);
        }

        [Fact]
        public void BasalAreaRemovalNoneSwitchesANaturalStandToSpacing()
        {
            LoadSample();
            MainFormTests.Set(emGnyInputs.Metric, "N");
            MainFormTests.Set(emGnyInputs.Natural, "Y");
            MainFormTests.Set(emGnyInputs.TreatmentAge1, "40");
            MainFormTests.Set(emGnyInputs.BARem1, "none");
            Assert.False(gi.Items[emGnyInputs.BARem1].Enabled);
            Assert.True(gi.Items[emGnyInputs.PCTSpacing].Enabled);
            // With imperial units and a natural stand, entering "none" locks BARem1 and offers
            // PCTSpacing prefilled with 7.9; repeating it for the second treatment resets
            // TreatmentAge2 to "none".
            Assert.Equal("7.9", gi.Items[emGnyInputs.PCTSpacing].ValueCurrent);
            MainFormTests.Set(emGnyInputs.TreatmentAge2, "60");
            MainFormTests.Set(emGnyInputs.BARem2, "none");
            Assert.False(gi.Items[emGnyInputs.BARem2].Enabled);
            Assert.Equal("none", gi.Items[emGnyInputs.TreatmentAge2].ValueCurrent);
        }

        [Fact]
        public void HeightGrowthThresholdAppliesWithoutInformationInputs()
        {
            LoadSample();
            gnyOptions.EnablePltHeightGrowthThreshold = true;
            // Raised while the two text boxes are blanked directly and lowered in finally,
            // together with the global option, so later tests see the panel as before.
            gi.inputsUpdating = true;
            string gain = gi.Items[emGnyInputs.GainPctSI].valCtrl.Text, mai = gi.Items[emGnyInputs.RotationMai].valCtrl.Text;
            try
            {
                gi.Items[emGnyInputs.GainPctSI].valCtrl.Text = "";
                gi.Items[emGnyInputs.RotationMai].valCtrl.Text = "";
                SGnyModel s = new SGnyModel();
                gi.ApplyOptionalParametersSgny(s);
                // With GainPctSI and RotationMai both blank, the height limit passed to the model
                // is -1.
                Assert.Equal(-1, s.controlParam_DomHeightLimitFt);
            }
            finally
            {
                gi.Items[emGnyInputs.GainPctSI].valCtrl.Text = gain;
                gi.Items[emGnyInputs.RotationMai].valCtrl.Text = mai;
                gi.inputsUpdating = false;
                gnyOptions.EnablePltHeightGrowthThreshold = false;
            }
        }
    }
}
