using System.Drawing;
using System.Windows.Forms;
using GnyAppBase;
using quaveRio;
using Xunit;

namespace daldevelGnyApp.Tests
{
    public class InputCollectionTests
    {
        const string Sample = "PLT-CC:Red Spruce Medium Sites (AC10/11)";
        static pcGnyInputCollection gi;
        static int changes;

        /// <summary>
        /// The input panel as frMain_Load builds it, with the sample scenario loaded.
        /// </summary>
        static pcGnyInputCollection LoadSample()
        {
            if (gi == null)
            {
                foreach (var keypair in libGnyInputs.gnyModelEquationVersions[emGnyModelEqVer.Current2022])
                {
                    libGnyInputs.baseInputs[keypair.Key].initalValueMetric = keypair.Value;
                    libGnyInputs.baseInputs[keypair.Key].defaultValueMetric = keypair.Value;
                }
                TableLayoutPanel tlp = new TableLayoutPanel { Width = 175, Height = 484 };
                gi = new pcGnyInputCollection(libGnyResultCharacteristics.gnyResultChars, tlp, new ToolTip());
                tlp.CreateControl();
                System.IntPtr handle = tlp.Handle;
                gi.gnyInputCollectionItemChanged += (s, e) => changes++;
            }
            gi.LoadInputs(libGnyInputs.SamplePltScenarios[Sample].Clone());
            Application.DoEvents();
            changes = 0;
            return gi;
        }

        static void Set(emGnyInputs input, string value)
        {
            gi.Items[input].valCtrl.Text = value;
            Application.DoEvents();
        }

        [Fact]
        public void LoadingASampleGivesItsLineAndRotationValues()
        {
            LoadSample();
            Assert.Equal(libGnyInputs.SamplePltScenarios[Sample].inputLine, gi.getGnyDllInputLine.Replace("\t", ","));
            double[,] t = gi.getModelRunResultsTable;
            Assert.Equal(t[8, 5].ToString("0.0"), gi.Items[emGnyInputs.RotationDbh].ValueCurrent);
            Assert.Equal(t[8, 26].ToString("0.0"), gi.Items[emGnyInputs.RotationMai].ValueCurrent);
        }

        [Fact]
        public void SiteIndexAndLandCapabilityStayConsistent()
        {
            LoadSample();
            Assert.False(gi.Items[emGnyInputs.LandCap].Enabled);
            Set(emGnyInputs.SiteIndex, "<LandCapibility>");
            Assert.True(gi.Items[emGnyInputs.LandCap].Enabled);
            Set(emGnyInputs.LandCap, "8.0");
            Assert.Equal("19.78", gi.Items[emGnyInputs.SiteIndex].ValueCurrent);
            Set(emGnyInputs.LandCap, "<SiteIndex>");
            Assert.False(gi.Items[emGnyInputs.LandCap].Enabled);
            Set(emGnyInputs.SiteIndex, "20");
            Assert.Equal("8.1", gi.Items[emGnyInputs.LandCap].ValueCurrent);
        }

        [Fact]
        public void OutOfRangeStockingIsFlaggedWithoutAChange()
        {
            LoadSample();
            Set(emGnyInputs.Stocking, "150");
            Assert.Equal(Color.Salmon, gi.Items[emGnyInputs.Stocking].valCtrl.BackColor);
            Assert.Equal(0, changes);
            Set(emGnyInputs.Stocking, "80");
            Assert.NotEqual(Color.Salmon, gi.Items[emGnyInputs.Stocking].valCtrl.BackColor);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void HardwoodSpeciesRunsTheHardwoodModel()
        {
            LoadSample();
            Set(emGnyInputs.Species, "SM");
            Assert.Equal("Y", gi.Items[emGnyInputs.Natural].ValueCurrent);
            double[,] h = null;
            new HGnyModel().HGny(gi.getGnyDllInputLine, ref h);
            double[,] t = gi.getModelRunResultsTable;
            Assert.Equal(h[8, 5], t[8, 5]);
            Assert.NotEqual(GrowthModelTests.RunSGny(gi.getGnyDllInputLine.Replace("\t", ","))[8, 5], t[8, 5]);
        }

        [Fact]
        public void BasalAreaRemovalNoneSwitchesANaturalStandToSpacing()
        {
            LoadSample();
            Set(emGnyInputs.Natural, "Y");
            Set(emGnyInputs.TreatmentAge1, "40");
            Set(emGnyInputs.BARem1, "none");
            Assert.False(gi.Items[emGnyInputs.BARem1].Enabled);
            Assert.True(gi.Items[emGnyInputs.PCTSpacing].Enabled);
            Set(emGnyInputs.TreatmentAge2, "60");
            Set(emGnyInputs.BARem2, "none");
            Assert.False(gi.Items[emGnyInputs.BARem2].Enabled);
            Assert.Equal("none", gi.Items[emGnyInputs.TreatmentAge2].ValueCurrent);
        }
    }
}
