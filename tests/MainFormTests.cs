/*
 * Drives the real main window through reflection: a single frMain is created and shown once, and
 * Form() reloads the default sample with Auto Refresh checked before each test. Private fields are
 * read with Get and private methods invoked with Call; both rely on Application.DoEvents to let
 * queued UI work finish before assertions. Results are checked through the result view's grid
 * (rows keyed by StumpAge) and chart. Tests that toggle options, equation versions or compare mode
 * switch them back in finally blocks or at the end, because every test shares the same window and
 * global options.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GnyAppBase;
using JALTAVIK;
using Xunit;

namespace daldevelGnyApp.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Key into libGnyInputs.SamplePltScenarios for the scenario each test starts from;
        /// InputCollectionTests and ResultTests use it too.
        /// </summary>
        internal const string Sample = "PLT-CC:Red Spruce Medium Sites (AC10/11)";
        /// <summary>
        /// Created lazily by Form and kept for the whole run; the assembly turns off parallel test
        /// execution, so only one test touches it at a time.
        /// </summary>
        static frMain form;

        /// <summary>
        /// Reads an instance field, public or not, by name; a misspelt name makes GetField return
        /// null and the cast line then throws.
        /// </summary>
        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Looks up non-public instance methods only, so public methods cannot be reached through
        /// it; exceptions from the target arrive wrapped in TargetInvocationException.
        /// </summary>
        static object Call(object o, string name, params object[] args)
        {
            object result = o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
            // Pumps pending messages so handlers queued by the invoked method run before the
            // caller asserts.
            Application.DoEvents();
            return result;
        }

        /// <summary>
        /// The main window as the program opens it, back on the default sample with Auto Refresh on.
        /// </summary>
        internal static frMain Form()
        {
            if (form == null)
            {
                form = new frMain();
                form.Show();
            }
            // Auto Refresh is rechecked every time because some tests turn it off, and loading the
            // sample with it on reruns the model immediately.
            Get<CheckBox>(form, "ckInputsAutoRefresh").Checked = true;
            form.mLoadScenarioData(libGnyInputs.SamplePltScenarios[Sample]);
            Application.DoEvents();
            return form;
        }

        static ucResultView View { get { return Get<ucResultView>(form, "gnyResultsView"); } }
        static DataGridView Grid { get { return Get<DataGridView>(View, "dgvOut"); } }
        internal static pcGnyInputCollection Inputs { get { return Get<pcGnyInputCollection>(form, "gnyInputs"); } }

        static double MerchVolumeAt(int age)
        {
            // Last is used so that when an age appears in more than one row, the latest row
            // counts; an age missing from the grid throws from Last.
            DataGridViewRow row = Grid.Rows.Cast<DataGridViewRow>().Last(r => r.Cells["StumpAge"].Value.ToString() == age.ToString());
            return double.Parse(row.Cells["MerchVolume"].Value.ToString());
        }

        internal static void Set(emGnyInputs input, string value)
        {
            // Typing into the value control raises its normal text-change handling, and DoEvents
            // lets an Auto Refresh rerun finish before the test reads the grid.
            Inputs.Items[input].valCtrl.Text = value;
            Application.DoEvents();
        }

        [Fact]
        public void OpensWithTheDefaultSampleInTableAndChart()
        {
            Form();
            // The default sample spans ages 0 to 40 in steps of 5, giving nine rows.
            Assert.Equal(new[] { "0", "5", "10", "15", "20", "25", "30", "35", "40" },
                Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["StumpAge"].Value.ToString()).ToArray());
            Assert.True(MerchVolumeAt(40) > MerchVolumeAt(20));
            Chart chart = Get<Chart>(View, "chtResults");
            // Every visible grid column except StumpAge must have an enabled chart series of the
            // same name, in the same order.
            string[] visible = Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible && c.Name != "StumpAge").Select(c => c.Name).ToArray();
            Assert.Equal(visible, chart.Series.Cast<Series>().Where(s => s.Enabled).Select(s => s.Name).ToArray());
        }

        [Fact]
        public void EditingAnInputWithAutoRefreshRerunsTheModel()
        {
            Form();
            double before = MerchVolumeAt(40);
            Set(emGnyInputs.SiteIndex, "20.00");
            Assert.True(MerchVolumeAt(40) > before);
        }

        [Fact]
        public void RunRerunsWhenAutoRefreshIsOff()
        {
            Form();
            // With Auto Refresh off, lowering stocking to 60 leaves the grid unchanged until bnRun
            // is clicked, after which age 40 shows less merch volume.
            Get<CheckBox>(form, "ckInputsAutoRefresh").Checked = false;
            double before = MerchVolumeAt(40);
            Set(emGnyInputs.Stocking, "60");
            Assert.Equal(before, MerchVolumeAt(40));
            Get<Button>(form, "bnRun").PerformClick();
            Application.DoEvents();
            Assert.True(MerchVolumeAt(40) < before);
        }

        [Fact]
        public void SelectingAnotherSampleLoadsAndRunsIt()
        {
            Form();
            ListBox samples = Get<ListBox>(form, "lsSamplePltScenarios");
            // Changing the selection alone loads and runs the second sample; its row count is
            // expected to exceed the default's nine.
            samples.SelectedIndex = 1;
            Application.DoEvents();
            string name = samples.Items[1].ToString();
            Assert.Equal(libGnyInputs.SamplePltScenarios[name].inputLine, Inputs.getGnyDllInputLine.Replace("\t", ","));
            Assert.Equal(libGnyInputs.SamplePltScenarios[name].Name, Get<pcGnyResult>(form, "gnyRunResult").ScenarioData.Name);
            Assert.True(Grid.Rows.Count > 9);
        }

        [Fact]
        public void SampleReloadsAfterAHardwoodSpecies()
        {
            Form();
            Set(emGnyInputs.Species, "SM");
            Assert.Equal("Y", Inputs.Items[emGnyInputs.Natural].ValueCurrent);
            // Calling Form again reloads the default sample, so the hardwood switch to SM must not
            // survive into the nine-row softwood result.
            Form();
            Assert.Equal(libGnyInputs.SamplePltScenarios[Sample].inputLine, Inputs.getGnyDllInputLine.Replace("\t", ","));
            Assert.Equal(9, Grid.Rows.Count);
        }

        [Fact]
        public void PreviousEquationVersionLoadsItsOptions()
        {
            Form();
            ToolStripComboBox version = (ToolStripComboBox)Get<ToolStrip>(form, "tsMain").Items["tscbModelEqVer"];
            // Selecting the older version fills each input listed for it in
            // gnyModelEquationVersions; finally puts back Current2022 so the shared form keeps the
            // current equations.
            version.SelectedItem = emGnyModelEqVer.Previous2008.ToString();
            Application.DoEvents();
            try
            {
                foreach (var option in libGnyInputs.gnyModelEquationVersions[emGnyModelEqVer.Previous2008])
                    Assert.Equal(option.Value, Inputs.Items[option.Key].ValueCurrent);
            }
            finally
            {
                version.SelectedItem = emGnyModelEqVer.Current2022.ToString();
            }
        }

        [Fact]
        public void CurrentRunIsAddedToTheSessionListOnce()
        {
            Form();
            ListBox session = Get<ListBox>(form, "lsSessionSavedInputScenarios");
            // The stocking edit makes a fresh run; the first add returns true, a second add of the
            // same run returns false, and the list grows by exactly one.
            Set(emGnyInputs.Stocking, "75");
            int count = session.Items.Count;
            Assert.True(form.mAddCurrentRunResultToSavedSessionData());
            Assert.False(form.mAddCurrentRunResultToSavedSessionData());
            Assert.Equal(count + 1, session.Items.Count);
        }

        [Fact]
        public void ImportFindsASessionScenarioByItsScenarioName()
        {
            Form();
            Set(emGnyInputs.Stocking, "70");
            Assert.True(form.mAddCurrentRunResultToSavedSessionData());
            string runName = Get<pcGnyResult>(form, "gnyRunResult").ScenarioData.scenarioName;
            // Invoked by reflection because the method is private; an unknown name returns null.
            var found = (pcGnyInputScenarioData)Call(form, "lsFindScenarioDataByName", runName);
            Assert.Equal(runName, found?.scenarioName);

            Assert.Null(Call(form, "lsFindScenarioDataByName", "No Such Scenario"));
            // Passing null scenario data makes the method throw; the lines after it confirm the
            // form still reruns on the next edit.
            Assert.Throws<TargetInvocationException>(() => Call(form, "lsLoadScenarioData", null, "", true));
            double before = MerchVolumeAt(40);
            Set(emGnyInputs.SiteIndex, "20.00");
            Assert.True(MerchVolumeAt(40) > before);
        }

        [Fact]
        public void ComparedRunAddsItsNamedColumns()
        {
            Form();
            ((ToolStripButton)Get<ToolStrip>(form, "tsMain").Items["tsbnEnableRunCompare"]).PerformClick();
            ListBox samples = Get<ListBox>(form, "lsSamplePltScenarios");
            pcGnyResult run = Get<pcGnyResult>(form, "gnyRunResult");
            string runName = run.ScenarioData.scenarioName;
            // Builds the payload a drag from the sample list would carry: item 0 together with the
            // current run; the allowed effect is Move and the starting effect None.
            DataObject drag = new DataObject(new frMain.lsDragItem(samples, 0, samples.Items[0], run));
            DragEventArgs e = new DragEventArgs(drag, 0, 0, 0, DragDropEffects.Move, DragDropEffects.None);
            Call(View, "clbResultRunCompare_DragEnter", Get<CheckedListBox>(View, "clbResultRunCompare"), e);
            Assert.Equal(DragDropEffects.Move, e.Effect);
            // DragEnter must accept the drop by setting Move before DragDrop adds the run, whose
            // scenario name then appears among the loaded comparisons.
            Call(View, "clbResultRunCompare_DragDrop", Get<CheckedListBox>(View, "clbResultRunCompare"), e);
            Assert.Contains(runName, View.xRunCompareGetScenariosLoaded());

            ToolStripComboBox filter = (ToolStripComboBox)Get<ToolStrip>(View, "tsTable").Items["tscbFilterDataColumns"];
            // Under this filter the compare run's MerchVolume column exists but stays hidden until
            // its entry at index 1 is checked and the results are redrawn.
            filter.SelectedItem = "Show Current + Compare Runs";
            Application.DoEvents();
            Assert.Contains(Grid.Columns.Cast<DataGridViewColumn>(), c => !c.Visible && c.Name == "MerchVolume(" + runName + ")");
            Get<CheckedListBox>(View, "clbResultRunCompare").SetItemChecked(1, true);
            View.xUpdateResults();
            Assert.Contains(Grid.Columns.Cast<DataGridViewColumn>(), c => c.Visible && c.Name == "MerchVolume(" + runName + ")");
            // Resets the filter and switches compare mode off again; turning it off leaves no
            // loaded comparison scenarios.
            filter.SelectedItem = "Show Only Currently Active Run";
            ((ToolStripButton)Get<ToolStrip>(form, "tsMain").Items["tsbnEnableRunCompare"]).PerformClick();
            Application.DoEvents();
            Assert.Empty(View.xRunCompareGetScenariosLoaded());
        }

        [Fact]
        public void TransferredChecksRestoreWithoutCarbonUtilization()
        {
            Form();
            Dictionary<string, CheckedListBox> source = View.xGetResultViewOptionsChecklistbox;
            // A second result view wired to the same shared objects as the form's own, so
            // transferring the option checks can be compared against the source lists.
            ucResultView copy = new ucResultView { gnyMainView = form, gnyResultChars = View.gnyResultChars, gnyRunResult = View.gnyRunResult,
                gnySavedRunResult = View.gnySavedRunResult, gnyContextMenu = View.gnyContextMenu, gnyToolTip = View.gnyToolTip };
            copy.xTransferResultViewOptionChecks(source);
            Exception thrown = null;
            // Exceptions thrown in handlers while the host form shows and pumps messages go to
            // Application.ThreadException, so they are captured here and asserted to be absent.
            ThreadExceptionEventHandler onThrow = (s, e) => thrown = e.Exception;
            Application.ThreadException += onThrow;
            using (System.Windows.Forms.Form host = new System.Windows.Forms.Form())
            {
                try
                {
                    host.Controls.Add(copy);
                    host.Show();
                    Application.DoEvents();
                }
                finally
                {
                    // Unhooked in finally so the handler does not outlive this test.
                    Application.ThreadException -= onThrow;
                }
                Assert.Null(thrown);
                // The "chrs" checklist must come over with the same items and the same checked
                // items, in order.
                Assert.Equal(source["chrs"].Items.Cast<string>(), copy.xGetResultViewOptionsChecklistbox["chrs"].Items.Cast<string>());
                Assert.Equal(source["chrs"].CheckedItems.Cast<string>(), copy.xGetResultViewOptionsChecklistbox["chrs"].CheckedItems.Cast<string>());
            }
        }

        [Fact]
        public void PlantationModifierOptionChangesTheNextRun()
        {
            Form();
            double before = MerchVolumeAt(40);
            ToolStripDropDownButton options = (ToolStripDropDownButton)Get<ToolStrip>(form, "tsMain").Items["tsdbOptions"];
            ToolStripMenuItem plt = (ToolStripMenuItem)options.DropDownItems["tsmiOptionEnablePltModiferForTaperEq"];
            // Flips the menu option, which must mirror into gnyOptions; a forced run then changes
            // merch volume at age 40, and the second click in finally flips it back.
            plt.PerformClick();
            try
            {
                Assert.Equal(plt.Checked, gnyOptions.EnablePltModiferForWeiskTaperEquations);
                Get<Button>(form, "bnRun").PerformClick();
                Application.DoEvents();
                Assert.NotEqual(before, MerchVolumeAt(40));
            }
            finally
            {
                plt.PerformClick();
            }
        }
    }
}
