/*
 * Hosts the growth-model front end: a left panel of scenario inputs and two scenario lists, and a
 * results view docked on the right. Each run reads the tab-delimited input line from the input
 * collection and sends it to the hardwood model or the softwood model, depending on the species
 * code. The output rebuilds the shared gnyRunResult, which the results view was handed at load and
 * redraws through xUpdateResults. Picking a scenario from either list, editing an input, or
 * changing the equation version all go through lsLoadScenarioData or the input-changed handler,
 * and both end in lsRunModel. The toolbar keeps named session scenarios and compare runs, and
 * imports or exports them as a pipe-delimited text file with bracketed section markers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GnyAppBase;
using quaveRio;
using JALTAVIK.Properties;

namespace JALTAVIK
{
    public partial class frMain : Form
    {
        /// <summary>
        /// Model used when the species code belongs to the "HW" species group. lsRunModel applies
        /// the optional parameters to it before each such run.
        /// </summary>
        private readonly quaveRio.HGnyModel hgny = new quaveRio.HGnyModel();

        /// <summary>
        /// Model used for every species code that is not in the "HW" group.
        /// </summary>
        private readonly SGnyModel sgny = new SGnyModel();
        /// <summary>
        /// Result of the latest run. It is created once in frMain_Load and rebuilt in place by
        /// lsRunModel, so the results view keeps working with the object it was given.
        /// </summary>
        private pcGnyResult gnyRunResult;

        //model object
        private readonly pcGnyResultCharCollection gnyResultChars = libGnyResultCharacteristics.gnyResultChars;

        //data collections
        private pcGnyInputCollection gnyInputs;
        /// <summary>
        /// Scenario behind the inputs now on screen. lsLoadScenarioData stores a clone here, and
        /// input edits rebuild it under a generated "Run" name.
        /// </summary>
        private pcGnyInputScenarioData gnyCurrentlyActiveScenarioData;

        /// <summary>
        /// Session scenarios keyed by name. The keys must stay in step with the text of the items
        /// in lsSessionSavedInputScenarios, because selection, removal and tooltips look scenarios
        /// up by item text.
        /// </summary>
        private Dictionary<string, pcGnyInputScenarioData>
            gnySavedSessionInputScenarios = new Dictionary<string, pcGnyInputScenarioData>();

        /// <summary>
        /// Runs kept for chart comparison, keyed by scenario name. Adding a name that is already
        /// present is refused with a message, not overwritten.
        /// </summary>
        private pcGnyResultCollection gnySavedCompareRunResult;
        /// <summary>
        /// Incremented after every model run and used to name edited scenarios. Loading the default
        /// scenario at start-up makes it 1, so the first input edit produces "Run1".
        /// </summary>
        private int gnySessionRunCount;

        //Charting Region
        private ContextMenu gnyContextMenu = new ContextMenu();

        /// <summary>
        /// Tooltip for scenario names and input lines when hovering over the lists. It is kept
        /// apart from ttMain, which holds the fixed control tooltips.
        /// </summary>
        private ToolTip gnyToolTip = new ToolTip();

        //form controls
        private ucResultView gnyResultsView;

        /// <summary>
        /// Mirrors ckInputsAutoRefresh. When it is false, input edits only rebuild the active
        /// scenario and wait for the Run button.
        /// </summary>
        private bool gnyAutoRefreshOnInputChanged;

        //control flags
        private bool inInputScenarioLoadProcess;

        //===============================================================================

        public frMain()
        {
            // Handlers are attached after InitializeComponent so the controls exist. Both scenario
            // lists share one set of handlers, which tell the lists apart by Name.
            InitializeComponent();

            bnRun.Click += bnRun_Click;
            lsSessionSavedInputScenarios.SelectedIndexChanged += lsInputScenarios_SelectedIndexChanged;
            lsSessionSavedInputScenarios.MouseDown += lsInputScenarios_MouseDown;
            lsSessionSavedInputScenarios.MouseLeave += lsInputScenarios_MouseLeave;
            lsSessionSavedInputScenarios.MouseHover += lsInputScenarios_MouseHover;
            lsSamplePltScenarios.SelectedIndexChanged += lsInputScenarios_SelectedIndexChanged;
            lsSamplePltScenarios.MouseDown += lsInputScenarios_MouseDown;
            lsSamplePltScenarios.MouseLeave += lsInputScenarios_MouseLeave;
            lsSamplePltScenarios.MouseHover += lsInputScenarios_MouseHover;

            gbInputs.Resize += gbInputs_Resize;
            ckInputsAutoRefresh.CheckedChanged += ckInputsAutoRefresh_CheckedChanged;
        }

        /// <summary>
        /// Startup sequence: apply the equation version, build the inputs, create the result
        /// objects, size the window, build the toolbar, attach the results view, and finally load
        /// and run a default scenario. The later steps need gnyInputs and gnyResultsView, so this
        /// order matters.
        /// </summary>
        private void frMain_Load(object sender, EventArgs e)
        {
            //---- overide current with desired past/version model eqs
            foreach (var keypair in libGnyInputs.gnyModelEquationVersions[emGnyModelEqVer.Current2022])
            {
                // Writes the Current2022 equation values into the shared base input definitions as
                // both initial and default values. This happens before the input collection is
                // built below.
                libGnyInputs.baseInputs[keypair.Key].initalValueMetric = keypair.Value;
                libGnyInputs.baseInputs[keypair.Key].defaultValueMetric = keypair.Value;
            }


            ttMain.AutomaticDelay = 15000;
            ttMain.AutoPopDelay = 15000;
            ttMain.InitialDelay = 500;
            ttMain.ReshowDelay = 100;

            //---- configure rescharacteristics
            gnyResultChars.EnableCarbonChars = gnyOptions.EnableCarbonYields;
            // Dead-organic-matter carbon needs both options. For example, EnableCarbonYieldsDOM
            // true with EnableCarbonYields false leaves it off.
            gnyResultChars.EnableDeadCarbonChars = gnyOptions.EnableCarbonYieldsDOM && gnyOptions.EnableCarbonYields;

            //---- setup inputs
            gnyInputs = new pcGnyInputCollection(gnyResultChars, tlpInputs, ttMain);
            // Any later input edit reaches gnyInputs_gnyInputCollectionItemChanged, which
            // inInputScenarioLoadProcess can mute.
            gnyInputs.gnyInputCollectionItemChanged += gnyInputs_gnyInputCollectionItemChanged;

            //hide some of the inputs
            gnyInputs.HideInputItems(new List<emGnyInputs>
            {
                emGnyInputs.GainPctSI,
                emGnyInputs.PltAhModel,
                emGnyInputs.PltTfModel,
                emGnyInputs.PltTdModel,
                emGnyInputs.PltIniTdModel,
                emGnyInputs.PltCtTdModel,
                emGnyInputs.PltTfMfRatModel,
                emGnyInputs.PltTbaMbaRatModel,
                emGnyInputs.PltMfBfRatModel,
                emGnyInputs.PltMbaBbaRatModel,
                emGnyInputs.PltPostEstabStkModel,
                emGnyInputs.NatTfModel,
                emGnyInputs.MaiDiscFactor,
                emGnyInputs.VolCalcMethod,
                emGnyInputs.YtbhOverride,
                emGnyInputs.ValForceIniDbh,
                emGnyInputs.ValForceStartYr
            });

            //---- Initalize results - this will track all the result objects
            gnyRunResult = new pcGnyResult();
            // Empty compare collection. It is shared with the results view and filled by the
            // save-run, context-menu and import paths.
            gnySavedCompareRunResult = new pcGnyResultCollection();

            // The title uses the entry assembly's major and minor version. A version of 3.2 gives
            // "...Model 3.2", with "Beta * " in front when isBeta is set.
            var an = Assembly.GetEntryAssembly().GetName();
            Text = string.Format("{0}Nova Scotia Growth and Yield Model {1}.{2}",
                gnyOptions.isBeta ? "Beta * " : "", an.Version.Major, an.Version.Minor);
            // Window icon, taken from the project resources.
            Icon = Resources.icon2;

            // The requested height of 1000 is capped to the screen. On a screen 900 pixels high,
            // the form becomes 850 pixels high.
            Width = 800;
            Height = 1000;
            if (Height > Screen.FromControl(this).Bounds.Height)
                Height = Screen.FromControl(this).Bounds.Height - 50;
            // Fixing Panel1 keeps the inputs column at 200 pixels when the form resizes, so extra
            // space goes to the results view.
            scMain.FixedPanel = FixedPanel.Panel1;
            scMain.SplitterDistance = 200;

            // Centres the form after its final size is set, so the centring uses that size.
            CenterToScreen();


            // Must run before anything looks up toolbar items by Name, such as lsEnableRunCompare.
            lsInitToolStrip();
            sfdMain.InitialDirectory = Directory.GetCurrentDirectory();
            ofdMain.InitialDirectory = Directory.GetCurrentDirectory();

            // Dropping is turned on for the sample list only. Drags start in
            // lsInputScenarios_MouseDown and carry an lsDragItem.
            lsSamplePltScenarios.AllowDrop = true;
            foreach (var item in libGnyInputs.SamplePltScenarios.Keys) lsSamplePltScenarios.Items.Add(item);


            // add result view
            // need to have a ref to view if charting overlays being updated without rerunning model
            gnyResultsView = new ucResultView();
            // Gives the view a reference back to this form, plus the shared result objects,
            // context menu and tooltip, so it can redraw overlays without a new model run.
            gnyResultsView.gnyMainView = this;
            gnyResultsView.gnyResultChars = gnyResultChars;
            gnyResultsView.gnyRunResult = gnyRunResult;
            gnyResultsView.gnySavedRunResult = gnySavedCompareRunResult;
            gnyResultsView.gnyContextMenu = gnyContextMenu;
            gnyResultsView.gnyToolTip = gnyToolTip;
            scMain.Panel2.Controls.Add(gnyResultsView);
            gnyResultsView.Top = 0;
            gnyResultsView.Left = 0;
            gnyResultsView.Width = scMain.Panel2.Width - 2;

            // The explicit Top, Left, Width and Height are superseded by the Dock fill two lines
            // below, which sizes the view to Panel2.
            gnyResultsView.Height = scMain.Panel2.Height - 200;

            gnyResultsView.Dock = DockStyle.Fill;

            //set default values

            gnyInputs.ClearTextHighlighting();


            // The designer leaves this box unchecked, so setting it here raises CheckedChanged and
            // turns gnyAutoRefreshOnInputChanged on.
            ckInputsAutoRefresh.Checked = true;
            ttMain.SetToolTip(ckInputsAutoRefresh,
                "If checked: results are automatically updated when \ninputs are changed otherwise only updates results \nif the main [Run] button is clicked.");


            // Start-up scenario. An indexer lookup like this throws if the sample dictionary lacks
            // this exact key.
            gnyCurrentlyActiveScenarioData = libGnyInputs.SamplePltScenarios["PLT-CC:Red Spruce Medium Sites (AC10/11)"];
            // Loads and runs the scenario. No list name is passed, so the origin list is found by
            // matching the scenario's Name against list items.
            lsLoadScenarioData(gnyCurrentlyActiveScenarioData);
        }

        //----------------------------- lsXXX ------------------------


        private void lsInitToolStrip(bool advancedOptionsVisibility = false)
        {
            // Builds every toolbar item. Names given here are the keys that other methods use with
            // tsMain.Items[...], so renaming one breaks those lookups.
            ToolStripButton tsbn;

            //==================== Screen Shot
            tsbn = new ToolStripButton("Screen Shot: Capture Window to Clipboard as Image")
            {
                Name = "tsbnScreenShotToClipboard",
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.imageArrow
            };
            // Copies the form image to the clipboard and also writes it to a PNG file.
            tsbn.Click += tsbnScreenShotToClipboard_Click;
            tsMain.Items.Add(tsbn);
            tsMain.Items.Add(new ToolStripSeparator());

            //---- spacer added
            tsbn = new ToolStripButton("Enable Run Comparsion")
            {
                Name = "tsbnEnableRunCompare",
                DisplayStyle = ToolStripItemDisplayStyle.ImageAndText,
                Image = Resources.itemEdit,
                CheckOnClick = true
            };
            // CheckOnClick flips Checked before Click runs, so the handler reads the new state
            // from the button.
            tsbn.Click += tsbnEnableRunCompare_Click;
            tsMain.Items.Add(tsbn);

            tsbn = new ToolStripButton("Save Current Run")
            {
                Name = "tsbnResultCompareSaveRun",
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.frmAdd,
                Visible = false
            };
            // Hidden until compare mode is switched on by lsEnableRunCompare.
            tsbn.Click += tsbnResultCompareSaveRun_Click;
            tsMain.Items.Add(tsbn);

            var tsSplitButn = new ToolStripSplitButton("Delete Checked Runs")
            {
                Name = "tsbnResultCompareDeleteCheckedRuns",
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.frmRemove,
                Visible = false,
                DropDownDirection = ToolStripDropDownDirection.BelowRight
            };
            // Both menu items share one handler, which tells them apart by their Text.
            tsSplitButn.DropDownItems.Add(new ToolStripMenuItem("Remove All", Resources.deleteMany,
                tsbnResultCompareDeleteRuns_Click));
            tsSplitButn.DropDownItems.Add(new ToolStripMenuItem("Remove Checked", Resources.deleteOne,
                tsbnResultCompareDeleteRuns_Click));
            tsMain.Items.Add(tsSplitButn);

            tsMain.Items.Add(new ToolStripSeparator());


            //---- spacer added
            tsbn = new ToolStripButton("Add Current Run To Saved Session Scenarios")
            {
                Name = "tsbnAddCurrentRunToSavedSessionScenarios",
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.frm2add
            };
            // The session-scenario buttons and menu items all share
            // tsSessionScenarioHandeling_Click, which dispatches on the item's text. Changing any
            // caption here means changing the matching string there.
            tsbn.Click += tsSessionScenarioHandeling_Click;
            tsMain.Items.Add(tsbn);

            //---- spacer added
            tsSplitButn = new ToolStripSplitButton("Remove Selected Saved Session Scenario")
            {
                Name = "tsbnRemoveSelectedSavedSessionScenario",
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.frm2Remove,
                DropDownDirection = ToolStripDropDownDirection.BelowRight
            };
            // These two captions reach the shared session handler. The compare-run "Remove All"
            // above goes to a different handler, so the repeated text does not clash.
            tsSplitButn.DropDownItems.Add(new ToolStripMenuItem("Remove All", Resources.deleteMany,
                tsSessionScenarioHandeling_Click));
            tsSplitButn.DropDownItems.Add(new ToolStripMenuItem("Remove Selected", Resources.deleteOne,
                tsSessionScenarioHandeling_Click));
            tsMain.Items.Add(tsSplitButn);

            tsMain.Items.Add(new ToolStripSeparator());
            tsbn = new ToolStripButton("Export Session Input Scenarios To File")
            {
                Name = "tsbnExportSessionInputScenariosToFile",
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.dataExport
            };
            tsbn.Click += tsSessionScenarioHandeling_Click;
            tsMain.Items.Add(tsbn);

            tsbn = new ToolStripButton("Import Previously Saved Input Scenarios From File")
            {
                Name = "tsbnImportPreviouslySavedInputScenariosFromFile",
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.dataImport
            };
            tsbn.Click += tsSessionScenarioHandeling_Click;
            tsMain.Items.Add(tsbn);

            // With the default of false, the version separator, label and combo box are built but
            // stay hidden.
            tsMain.Items.Add(new ToolStripSeparator
            {
                Visible = advancedOptionsVisibility
            });
            var tslbb = new ToolStripLabel("Switch Model Version:")
            {
                ToolTipText = "Select Model Equation Version",
                Name = "tslbbModelEqVer",
                ForeColor = Color.Black,
                Visible = advancedOptionsVisibility,
                Enabled = true
            };
            tsMain.Items.Add(tslbb);

            var tscb = new ToolStripComboBox("Model Equation Version")
            {
                Name = "tscbModelEqVer",
                ToolTipText = "Select Past Model Equation Sets",
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            // Lists every emGnyModelEqVer name. Only Previous2008 selects a non-current equation
            // set in tsModelEqVerEventHandeling.
            tscb.Items.AddRange(Enum.GetNames(typeof(emGnyModelEqVer)));
            // The text is set before SelectedIndexChanged is attached, so building the toolbar
            // does not trigger a reload.
            tscb.Text = emGnyModelEqVer.Current2022.ToString();
            tscb.SelectedIndexChanged += tsModelEqVerEventHandeling;
            tscb.AutoSize = false;
            tscb.Width = 100;
            tscb.Visible = advancedOptionsVisibility;
            tscb.Enabled = true;
            tsMain.Items.Add(tscb);


            // The Options menu exists only when user options are enabled. Its PCT and carbon items
            // also depend on their own flags.
            if (gnyOptions.EnableUserOptions)
            {
                //------ other options - not finalized
                tsMain.Items.Add(new ToolStripSeparator());
                var tsDropDownButton = new ToolStripDropDownButton("Options");
                tsDropDownButton.Name = "tsdbOptions";
                tsDropDownButton.ToolTipText = "Model Run Options";
                tsDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                tsDropDownButton.Image = Resources.settings;
                tsDropDownButton.Visible = true;

                tsDropDownButton.DropDownDirection = ToolStripDropDownDirection.BelowRight;
                tsMain.Items.Add(tsDropDownButton);


//---- configure tool strip button
                var tsSubMenuItem = new ToolStripMenuItem("Enable Plt Modifer for Taper Eq.", null,
                    (s, e) =>
                    {
                        // Each option toggles a global setting and redraws the current results
                        // through the view. The model is not rerun.
                        gnyOptions.EnablePltModiferForWeiskTaperEquations = ((ToolStripMenuItem) s).Checked;
                        gnyResultsView.xUpdateResults();
                    })
                {
                    Name = "tsmiOptionEnablePltModiferForTaperEq",
                    ToolTipText = "Enable/Disable Planted Forest Modifer for Taper Equations"
                };

                tsSubMenuItem.Checked = gnyOptions.EnablePltModiferForWeiskTaperEquations;
                tsSubMenuItem.CheckOnClick = true;
                // Draws the checked state as a checkbox image instead of the standard check mark,
                // updated on every repaint.
                tsSubMenuItem.Paint += (s, e) =>
                {
                    (s as ToolStripMenuItem).Image =
                        (s as ToolStripMenuItem).Checked ? Resources.checkbox_on : Resources.checkbox_off;
                };
                tsDropDownButton.DropDownItems.Add(tsSubMenuItem);
                if (gnyOptions.EnablePctProductsUserInput)
                {
                    tsSubMenuItem = new ToolStripMenuItem("Enable PCT Products using PLT Eq.", null,
                        (s, e) =>
                        {
                            gnyOptions.EnablePctProductsUsingPltRatioEquations = ((ToolStripMenuItem) s).Checked;
                            gnyResultsView.xUpdateResults();
                        })
                    {
                        Name = "tsmiOptionEnablePltPrdEqForNatPct",
                        ToolTipText = "Enable/Disable PCT Products using PLT Ratio Equations"
                    };
                    tsSubMenuItem.Checked = gnyOptions.EnablePctProductsUsingPltRatioEquations;
                    tsSubMenuItem.CheckOnClick = true;
                    tsSubMenuItem.Paint += (s, e) =>
                    {
                        (s as ToolStripMenuItem).Image =
                            (s as ToolStripMenuItem).Checked ? Resources.checkbox_on : Resources.checkbox_off;
                    };
                    tsDropDownButton.DropDownItems.Add(tsSubMenuItem);
                }

                if (gnyOptions.EnableCarbonYields)
                {
                    tsSubMenuItem = new ToolStripMenuItem("Enable Preliminary DOM Carbon Estimates", null,
                        (s, e) =>
                        {
                            // Unlike the other options, this one writes to the result
                            // characteristics object that the view shares.
                            gnyResultChars.EnableDeadCarbonChars = ((ToolStripMenuItem) s).Checked;
                            gnyResultsView.xUpdateResults();
                        })
                    {
                        Name = "tsmiOptionEnableDomCarbon",
                        ToolTipText = "Enable/Disable Preliminary Dead Organic Matter Carbon Estimates"
                    };

                    tsSubMenuItem.Checked = gnyOptions.EnableCarbonYieldsDOM;
                    tsSubMenuItem.CheckOnClick = true;
                    tsSubMenuItem.Paint += (s, e) =>
                    {
                        (s as ToolStripMenuItem).Image =
                            (s as ToolStripMenuItem).Checked ? Resources.checkbox_on : Resources.checkbox_off;
                    };
                    tsDropDownButton.DropDownItems.Add(tsSubMenuItem);
                }
            }

            tsMain.Items.Add(new ToolStripSeparator());
            //---- ---- spacer added
            //======= About
            tsbn = new ToolStripButton("About")
            {
                Name = "tsbnAbout",
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                CheckOnClick = false,
                Image = Resources.info
            };
            tsbn.Click += (s, e) =>
            {
                // Disabling and dimming the main form marks it as blocked while the modal About
                // dialog is open. Both are restored after ShowDialog returns.
                Enabled = false;
                Opacity = .75;
                using (frAbout about = new frAbout
                {
                    StartPosition = FormStartPosition.CenterParent
                })
                    about.ShowDialog(this);
                Opacity = 1.0;
                Enabled = true;
            };
            tsMain.Items.Add(tsbn);

            //---- spacer added
            tsMain.Items.Add(new ToolStripSeparator());
        }


        /// <summary>
        /// Runs one model pass on the current inputs and refreshes gnyRunResult. When
        /// supressResultViewUpdate is true, the view is not redrawn; import uses this while loading
        /// many comparison runs.
        /// </summary>
        private void lsRunModel(bool supressResultViewUpdate = false)
        {
            // A 1x1 placeholder. The array is passed by ref, and the model call fills it with the
            // output table.
            var gnyDllOutputArray = new double[1, 1];
            var ytbh = 0d;
            var plot = 1;
            var gnyDllInputLine = gnyInputs.getGnyDllInputLine;
            // The fourth tab-separated field of the input line is the species code. A line with
            // fewer than four fields throws here.
            var spCode = gnyDllInputLine.Split('\t')[3];

            // Species codes in the "HW" group go to the hardwood model with plot 1 and ytbh 0. All
            // other codes go to the softwood model.
            if (libGnyInputs.gnySpeciesDict.Values.Where(x => x.SppGrp == "HW").Select(x => x.Code).Contains(spCode))
            {
                gnyInputs.ApplyOptionalParametersHgny(hgny);
                hgny.HGny(gnyDllInputLine, ref gnyDllOutputArray, plot, ytbh, '\t');
            }
            else
            {
                gnyInputs.ApplyOptionalParametersSgny(sgny);
                sgny.SGny(gnyDllInputLine, ref gnyDllOutputArray, '\t');
            }

            // Rebuilds the result from the inputs, a clone of the active scenario and the model
            // output. Because the result gets a clone, renaming the result's scenario later does
            // not touch the active scenario.
            gnyRunResult.Rebuild(gnyInputs, gnyCurrentlyActiveScenarioData.Clone(), gnyDllOutputArray);


            // Also raised after the view is redrawn, so the counter is incremented only after the
            // result has been built.
            if (!supressResultViewUpdate) gnyResultsView.xUpdateResults();


            gnySessionRunCount++;

            // Clears the edit highlighting in the input panel, so highlighted inputs show only
            // changes made since the last run.
            gnyInputs.ClearTextHighlighting();
        }


        /// <summary>
        /// An index of -1 clears every session scenario. Zero or more removes only that list item
        /// and the dictionary entry keyed by its text. For example, index 2 removes the third item
        /// and the scenario of the same name.
        /// </summary>
        private void lsClearAllSavedSessionScenarios(int index = -1)
        {
            if (index >= 0)
            {
                gnySavedSessionInputScenarios.Remove(lsSessionSavedInputScenarios.Items[index].ToString());
                lsSessionSavedInputScenarios.Items.Remove(lsSessionSavedInputScenarios.Items[index]);
                return;
            }

            gnySavedSessionInputScenarios.Clear();
            lsSessionSavedInputScenarios.Items.Clear();
        }

        //****************************************************************************

        // will look in both the session save and the GnyInputs savedSampleInputScenarios
        private pcGnyInputScenarioData lsFindScenarioDataByName(string scenarioName)
        {
            // Searches the sample scenarios first and the session scenarios second. A key or
            // scenarioName match replaces any earlier one, so a session scenario wins over a
            // sample with the same name. Returns null when nothing matches.
            pcGnyInputScenarioData result = null;
            var theDictAray =
                new List<Dictionary<string, pcGnyInputScenarioData>> {libGnyInputs.SamplePltScenarios, gnySavedSessionInputScenarios};
            foreach (var item in theDictAray)
            foreach (var key in item.Keys)
                if (key == scenarioName || item[key].scenarioName == scenarioName)
                    result = item[key];
            return result;
        }


        /// <summary>
        /// Makes sd the active scenario and runs it. While loading, input-changed events are muted
        /// so they neither rename the scenario nor start extra runs. Selection is then cleared in
        /// every list except the one the scenario came from.
        /// </summary>
        private void lsLoadScenarioData(pcGnyInputScenarioData sd, string listboxName = "",
            bool supressResultsViewUpdate = false)
        {
            // A clone is stored, so later edits that rebuild the active scenario leave the sample
            // or session entry unchanged.
            gnyCurrentlyActiveScenarioData = sd.Clone();
            // Set before LoadInputs, because filling the controls raises item-changed events that
            // would otherwise rebuild and rerun.
            inInputScenarioLoadProcess = true;
            gnyInputs.LoadInputs(sd);
            lsRunModel(supressResultsViewUpdate);
            //verify which listbox was the origin - to make sure that is not un-selected

            if (listboxName == "")
            {
                // When no origin is given, the last list holding an item equal to sd.Name becomes
                // the origin. If neither list holds it, both lists lose their selection.
                foreach (ListBox ls in new ListBox[] {lsSamplePltScenarios, lsSessionSavedInputScenarios})
                    foreach (var item in ls.Items)
                        if ((string) item == sd.Name)
                            listboxName = ls.Name;
            }

//        if this is throwing a null error then you need to click something else and
//        then back for the error to clear, like showing the results or sample scenarios
            foreach (ListBox ls in new ListBox[] {lsSamplePltScenarios, lsSessionSavedInputScenarios})
                if (ls.Name != listboxName)
                    ls.ClearSelected();

            // Reset only at the end, so the selections cleared above cannot start a second load.
            inInputScenarioLoadProcess = false;
        }

        //***********************************************************
        private bool lsAddScenarioToSavedSessionList()
        {
            // Adds the current run's scenario only if its Name is in neither list. A clone is
            // stored, and the return value reports whether anything was added.
            if (!lsSessionSavedInputScenarios.Items.Contains(gnyRunResult.ScenarioData.Name) &&
                !lsSamplePltScenarios.Items.Contains(gnyRunResult.ScenarioData.Name))
            {
                gnySavedSessionInputScenarios.Add(gnyRunResult.ScenarioData.Name, gnyRunResult.ScenarioData.Clone());
                lsSessionSavedInputScenarios.Items.Add(gnyRunResult.ScenarioData.Name);
                return true;
            }

            return false;
        }


        //--------------
        private void lsEnableRunCompare(bool enableRunCompare)
        {
            // Keeps the view flag, the toggle's checked state and the save and delete buttons in
            // step. Callers can therefore switch compare mode from code without clicking.
            gnyResultsView.xRunCompareEnable = enableRunCompare;
            ((ToolStripButton) tsMain.Items["tsbnEnableRunCompare"]).Checked = enableRunCompare;
            var tsbtnSaveRun = (ToolStripButton) tsMain.Items["tsbnResultCompareSaveRun"];
            var tsbtnDeleteCheckedRuns = (ToolStripSplitButton) tsMain.Items["tsbnResultCompareDeleteCheckedRuns"];
            //--       
            tsbtnSaveRun.Visible = enableRunCompare;
            tsbtnDeleteCheckedRuns.Visible = enableRunCompare;
        }

        //------------------------------------------------------
        //public functions used by external results WinForm     
        //------------------------------------------------------
        public void mLoadScenarioData(pcGnyInputScenarioData sd)
        {
            // Public entry point for the results view; it delegates to lsLoadScenarioData with the
            // default arguments.
            lsLoadScenarioData(sd);
        }

        /// <summary>
        /// Public entry point for the results view. It returns false when the name already exists
        /// in either list.
        /// </summary>
        public bool mAddCurrentRunResultToSavedSessionData()
        {
            return lsAddScenarioToSavedSessionList();
        }

        //----------------------------- form responders ------------------------

        private void bnRun_Click(object sender, EventArgs e)
        {
            // Shows the wait cursor during the model run.
            Cursor = Cursors.WaitCursor;
            //---------
            lsRunModel();
            //---------
            Cursor = Cursors.Default;
        }


        private void ckInputsAutoRefresh_CheckedChanged(object sender, EventArgs e)
        {
            // Only this flag is read on input changes; the checkbox itself is not queried there.
            gnyAutoRefreshOnInputChanged = ckInputsAutoRefresh.Checked;
        }

        /// <summary>
        /// Reacts to a user edit of any input. The edit no longer matches a listed scenario, so
        /// both selections are cleared, the active scenario is rebuilt under the name "Run" plus
        /// the run count, and the model runs only when auto refresh is on.
        /// </summary>
        private void gnyInputs_gnyInputCollectionItemChanged(object sender, pcGnyInputChangedEventArgs e)
        {
            // Edits made by lsLoadScenarioData are ignored here. That method already runs the
            // model itself.
            if (!inInputScenarioLoadProcess)
            {
                Cursor = Cursors.WaitCursor;
                foreach (ListBox ls in new ListBox[] {lsSamplePltScenarios, lsSessionSavedInputScenarios})
                    ls.ClearSelected();
                //---- rebuild the scenario with current inputs
                gnyCurrentlyActiveScenarioData.Rebuild(
                    "Run" + gnySessionRunCount,
                    gnyInputs.GetShortName, gnyInputs.GetShortName, gnyInputs.GetShortName,
                    gnyInputs.getGnyInputLine(","), gnyInputs.getGnyOptionsInputDict,
                    true);
                //-------
                if (gnyAutoRefreshOnInputChanged) bnRun_Click(null, null);

                //---------
                Cursor = Cursors.Default;
            }
        }

        private void gbInputs_Resize(object sender, EventArgs e)
        {
            // A resize clears the input text highlighting, the same way a model run does.
            gnyInputs.ClearTextHighlighting();
        }

        //=====================================
        private void tsbnScreenShotToClipboard_Click(object sender, EventArgs e)
        {
            // The bitmap uses the form's outer Width and Height, so the title bar and borders are
            // captured too.
            using (var bmp = new Bitmap(Width, Height))
            {
                DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                // The image is put on the clipboard first. The file is then written as
                // screenGrab.png in the current working directory, replacing any earlier file.
                Clipboard.SetImage(bmp);
                //---- save as file     
                if (File.Exists("screenGrab.png"))
                    File.Delete("screenGrab.png");

                bmp.Save("screenGrab.png", ImageFormat.Png);
            }
        }

        //=====================================

        //----------- Run Compare

        private void tsbnEnableRunCompare_Click(object sender, EventArgs e)
        {
            // Also called from lsInputScenarios_MenuItemClicked with the toolbar button as sender.
            var tsbn = (ToolStripButton) sender;
            // need to run the model at least once before and have results to continue
            if (gnyRunResult.ResultTable == null)
            {
                // With no result table there is nothing to compare, so the automatic check from
                // CheckOnClick is undone and compare mode stays off.
                tsbn.Checked = false;
            }
            else
            {
                lsEnableRunCompare(tsbn.Checked);
            }
        }


        //---------- toolStrip-ResultCompare

        private void tsbnResultCompareSaveRun_Click(object sender, EventArgs e)
        {
            // The name is pre-filled with the current scenario's name. Cancelling the input box
            // leaves everything unchanged.
            var theRunName = gnyRunResult.ScenarioData.scenarioName;
            if (gnyDialog.InputBox("daldevelGnyApp Save Current Model Run Results for Comparing", "Enter Name For ModelRun",
                    ref theRunName) == DialogResult.OK)
            {
                // Compare runs are keyed by name, so a duplicate aborts before anything is renamed
                // or stored.
                if (gnySavedCompareRunResult.Items.ContainsKey(theRunName))
                {
                    MessageBox.Show("'" + theRunName + "' Name has already been used" + "\n" + "Operation Aborted!",
                        "Compare Model Runs", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Cursor = Cursors.WaitCursor;
                //--- create a deep clone and add it to the saved model run collection
                gnyRunResult.ScenarioData.scenarioName = theRunName;
                // The current result's scenario takes the chosen name, then a clone is stored. The
                // stored run keeps this state even after later runs rebuild gnyRunResult.
                gnySavedCompareRunResult.Items.Add(gnyRunResult.ScenarioData.scenarioName, gnyRunResult.Clone());
                //---- experimental - also save to saved session scenario input
                if (!lsSessionSavedInputScenarios.Items.Contains(gnyRunResult.ScenarioData.scenarioName) &&
                    !lsSamplePltScenarios.Items.Contains(gnyRunResult.ScenarioData.scenarioName))
                {
                    // The renamed scenario is also added to the session list when no list holds
                    // that name yet. The check is the same as in lsAddScenarioToSavedSessionList,
                    // but it uses scenarioName.
                    gnySavedSessionInputScenarios.Add(gnyRunResult.ScenarioData.scenarioName,
                        gnyRunResult.ScenarioData.Clone());
                    lsSessionSavedInputScenarios.Items.Add(gnyRunResult.ScenarioData.scenarioName);
                }

                gnyResultsView.xUpdateResults();
                Cursor = Cursors.Default;
            }
        }

        private void tsbnResultCompareDeleteRuns_Click(object sender, EventArgs e)
        {
            // The menu item's caption picks the mode. "Remove Checked" passes true to remove only
            // the checked runs; "Remove All" removes every run.
            if ((sender as ToolStripMenuItem).Text == "Remove Checked")
                gnyResultsView.xRunCompareRemoveRuns(true);
            else
                gnyResultsView.xRunCompareRemoveRuns();

            gnyResultsView.xUpdateResults();
        }

        //---------- toolStrip-SaveSesScenarios -> tsbnAddCurrentRunToSavedSessionScenarios, tsbnRemoveSelectedSavedSessionScenario

        private void tsSessionScenarioHandeling_Click(object sender, EventArgs e)
        {
            // Routes each toolbar action by the sender's text, which for toolstrip items is the
            // caption given in lsInitToolStrip.
            var theClicked = sender.ToString();
            if (gnySavedSessionInputScenarios == null)
                gnySavedSessionInputScenarios = new Dictionary<string, pcGnyInputScenarioData>();
            if (theClicked == "Add Current Run To Saved Session Scenarios")
            {
                // Adding needs at least one finished run. Without a result table the click does
                // nothing.
                if (gnyRunResult.ResultTable != null)
                {
                    var theRunName = gnyRunResult.ScenarioData.scenarioName;

                    if (gnyDialog.InputBox("daldevelGnyApp Add Current Run Results to Session Input Scenario List",
                            "Enter Name For Scenario", ref theRunName) == DialogResult.OK)
                    {
                        // Only the session dictionary is checked here, and a duplicate name stops
                        // the add. Names held only by the sample list are not checked on this
                        // path.
                        if (gnySavedSessionInputScenarios.ContainsKey(theRunName))
                        {
                            MessageBox.Show("Save Aborted: Session Input Scenario Name Already Exists.");
                            return;
                        }

                        gnyRunResult.ScenarioData.scenarioName = theRunName;
                        gnySavedSessionInputScenarios.Add(gnyRunResult.ScenarioData.Name,
                            gnyRunResult.ScenarioData.Clone());
                        lsSessionSavedInputScenarios.Items.Add(gnyRunResult.ScenarioData.Name);
                    }
                }
            }
            else if (theClicked == "Remove All")
            {
                lsClearAllSavedSessionScenarios();
            }

            else if (theClicked == "Remove Selected")
            {
                if (lsSessionSavedInputScenarios.SelectedIndex >= 0)
                    lsClearAllSavedSessionScenarios(lsSessionSavedInputScenarios.SelectedIndex);
            }


            else if (theClicked == "Import Previously Saved Input Scenarios From File")
            {
                // Picks the open dialog's start folder. It tries a saved-scenario folder located
                // by substituting into the executable path, first for the debug build path and
                // then next to the executable, and otherwise uses the executable's folder.
                if (Directory.Exists(Application.ExecutablePath.Replace("\\bin\\Debug\\daldevelGnyApp.exe",
                    "\\_gnySavedScenarioFiles\\")))
                    ofdMain.InitialDirectory = Application.ExecutablePath.Replace("\\bin\\Debug\\daldevelGnyApp.exe",
                        "\\_gnySavedScenarioFiles\\");
                else if (Directory.Exists(Application.ExecutablePath.Replace("\\daldevelGnyApp.exe",
                    "\\_gnySavedScenarioFiles\\")))
                    ofdMain.InitialDirectory = Application.ExecutablePath.Replace("\\daldevelGnyApp.exe",
                        "\\_gnySavedScenarioFiles\\");
                else
                    ofdMain.InitialDirectory = Application.ExecutablePath.Replace("\\daldevelGnyApp.exe", "\\");


                if (ofdMain.ShowDialog() == DialogResult.OK)
                {
                    Cursor = Cursors.WaitCursor;

                    // Two flags track which bracketed section the reader is in. They are switched
                    // by the marker lines in the file.
                    var inputScenarioReadMode = false;
                    var ifResultsLoadedForComparsionMode = false;
                    //--- for now - just clear all collections
                    lsClearAllSavedSessionScenarios();
                    // Importing replaces the session: saved session scenarios and compare runs are
                    // cleared before the file is read.
                    gnyResultsView.xRunCompareRemoveRuns();
                    var lines = File.ReadAllLines(ofdMain.FileName);
                    // Each line is handled inside its own try. A failure is shown in a message box
                    // and reading goes on with the next line.
                    foreach (var line in lines)
                        try
                        {
                            // Blank lines and lines starting with "//" are skipped, including the
                            // header written by the export branch.
                            if ((line.Trim().Length > 0) && !line.Trim().StartsWith("//"))
                            {
                                //----------- read line as array and trim white space
                                var theLine = line.Split('|').Select(i => i.Trim()).ToArray();

                                //--------------Starting Section of File----------------
                                if (theLine[0] == "[Scenarios:Begin]") inputScenarioReadMode = true;
                                // Marker lines only switch modes. The checks below leave them out
                                // because they start with "[".
                                if (theLine[0] == "[Scenarios:End]") inputScenarioReadMode = false;
                                if (theLine[0] == "[ScenariosLoadedForComparsions:Begin]") ifResultsLoadedForComparsionMode = true;
                                if (theLine[0] == "[ScenariosLoadedForComparsions:End]") ifResultsLoadedForComparsionMode = false;

                                //---- input records are full model inputs
                                if (inputScenarioReadMode && !theLine[0].StartsWith("["))
                                    if (theLine.Length >= 5) //--- Load appropriate number of items in an input row
                                    {
                                        Dictionary<emGnyInputs, string> theOptionInputs = null;
                                        // A sixth field holds optional inputs as comma-separated
                                        // "Name:value" pairs, and names that are not emGnyInputs
                                        // members are skipped. For example, "PltTdModel:2,Bogus:1"
                                        // keeps only PltTdModel.
                                        if (theLine.Length == 6)
                                        {
                                            theOptionInputs = new Dictionary<emGnyInputs, string>();
                                            var theInputArray = theLine[5].Split(',');
                                            foreach (var inputKeyValue in theInputArray)
                                            {
                                                emGnyInputs result;
                                                if (Enum.TryParse(inputKeyValue.Split(':')[0].Trim(), out result))
                                                    theOptionInputs.Add(
                                                        result,
                                                        inputKeyValue.Split(':')[1].Trim());
                                            }

                                            // An empty options dictionary becomes null, the same
                                            // as a five-field line.
                                            if (theOptionInputs.Count == 0) theOptionInputs = null;
                                        }

                                        // Fields 1 to 5 become the group name, scenario name,
                                        // short name, description and comma-delimited model input
                                        // line, in the order listed in the export header.
                                        var sd = new pcGnyInputScenarioData(theLine[0], theLine[1],
                                            theLine[2], theLine[3], theLine[4], theOptionInputs, true);

                                        //Adding name collision prevention Nov2016 
                                        if (gnySavedSessionInputScenarios.ContainsKey(sd.Name))
                                        {
                                            // On a name clash: Yes replaces the stored scenario,
                                            // No keeps the existing one, and Cancel stops the
                                            // import. Cancelling returns before the final view
                                            // update.
                                            var theMsgDialogResult = MessageBox.Show(
                                                "Session Input Scenario Name [" + sd.Name +
                                                "] Already Exists.\nDo You Want to Overwrite?", "Import Input Scenarios...",
                                                MessageBoxButtons.YesNoCancel);
                                            if (theMsgDialogResult == DialogResult.Yes)
                                            {
                                                //---- delete existing
                                                gnySavedSessionInputScenarios.Remove(sd.Name);
                                                gnySavedSessionInputScenarios.Add(sd.Name, sd);
                                            }
                                            else if (theMsgDialogResult == DialogResult.No)
                                            {
                                            }
                                            else if (theMsgDialogResult == DialogResult.Cancel)
                                            {
                                                Cursor = Cursors.Default;
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            gnySavedSessionInputScenarios.Add(sd.Name, sd);
                                            lsSessionSavedInputScenarios.Items.Add(sd.Name);
                                        }
                                    }
                                //----- Scenario types record only have the scenario name
                                //                                 
                                if (ifResultsLoadedForComparsionMode && !theLine[0].StartsWith("[Scenarios"))
                                {
                                    // In the comparison section, each line is a scenario name. It
                                    // is looked up among the sample and session scenarios, so the
                                    // scenarios section has to come first in the file. The
                                    // scenario is then run without a redraw, and its result is
                                    // cloned into the compare set.
                                    lsLoadScenarioData(lsFindScenarioDataByName(theLine[0]),"",true);
                                    gnySavedCompareRunResult.Items.Add(gnyRunResult.ScenarioData.scenarioName, gnyRunResult.Clone());
                                    //--do last
                                    if (!gnyResultsView.xRunCompareEnable) lsEnableRunCompare(true);
                                }
                            }
                        }
                        catch (Exception e2)
                        {
                            MessageBox.Show(
                                "Scenario Import Failed for file [" + ofdMain.FileName + "]\n\nException:\n" + e2.Message,
                                "DALDEVEL GnY App", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }


                    // A single redraw after all lines are read covers every run loaded with
                    // updates suppressed.
                    gnyResultsView.xUpdateResults();
                    Cursor = Cursors.Default;
                }
            }

            else if (theClicked == "Export Session Input Scenarios To File")
            {
                Cursor = Cursors.WaitCursor;

                // The header is added as one list entry whose lines start with "//", so importing
                // the file skips them. Every entry after it is real data.
                var output = new List<string>();
                output.Add("//Session Saved Input Scenarios " + "\r\n" +
                           "//Exported: " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() +
                           "\r\n" + "//------------------------------------------------------" + "\r\n" +
                           "//Saved Scenarios - Input format is pipe('|') delimited" + "\r\n" +
                           "//  Expects 6 inputs" + "\r\n" +
                           "//    1) Group Name" + "\r\n" +
                           "//    2) Scenario Name" + "\r\n" +
                           "//    3) Scenario Name Short" + "\r\n" +
                           "//    4) Scenario Description" + "\r\n" +
                           "//    5) 19 model inputs as comma delimited string" + "\r\n" +
                           "//    6) Optional model inputs as comma delimited string" + "\r\n" +
                           "//Scenarios Loaded Into Run Compare Input format: Could be Saved Scenarios or built-in SFA or HPF scenarios" + "\r\n" +
                           "//  Expects 1 inputs" + "\r\n" +
                           "//    1) Scenario Name - listed one per line" + "\r\n" +
                           "//------------------------------------------------------" + "\r\n");
                //-------- Session Save Inputs to be imported back into session with trim to re-extract the ref value
                if (gnySavedSessionInputScenarios.Count > 0)
                {
                    output.Add("[Scenarios:Begin]");


                    // Each scenario writes its own pipe-delimited record, which the import branch
                    // splits back into five or six fields.
                    foreach (var sd in gnySavedSessionInputScenarios.Values) output.Add(sd.ExportFormatedRecord);
                    output.Add("[Scenarios:End]");
                }

                //-------- Load saved results to be re-generated on import if multiple runs where added to be compared
                if (gnyResultsView.xRunCompareEnable)
                {
                    // The comparison section lists only scenario names. Importing reruns each one,
                    // so the scenarios must be findable by name when the file is read back.
                    var LoadedResults = gnyResultsView.xRunCompareGetScenariosLoaded();
                    if (LoadedResults.Count > 0)
                    {
                        output.Add("\r\n\r\n");
                        output.Add("[ScenariosLoadedForComparsions:Begin]");
                        foreach (var results in LoadedResults) output.Add(results);
                        output.Add("[ScenariosLoadedForComparsions:End]");
                    }
                }


                // More than one entry means something was added after the header. With no session
                // scenarios and no compare runs, no save dialog appears.
                if (output.Count > 1)
                {
                    sfdMain.FileName = "myExportedInputScenarios.gny";
                    if (sfdMain.ShowDialog() == DialogResult.OK)
                        File.WriteAllLines(sfdMain.FileName, output.ToArray());
                }

                Cursor = Cursors.Default;
            }
        }


        //---------- toolStrip-ChangeModelMenu
        private void tsModelEqVerEventHandeling(object sender, EventArgs e)
        {
            // Switches the equation version by copying the chosen version's values into the active
            // scenario's optional inputs, then reloading and rerunning.
            Cursor = Cursors.WaitCursor;
            var tscb = sender as ToolStripComboBox;
            if (tscb != null)
            {
                // before we load - make a copy so that we can over ride the stupid auto-magic
                // single object pass-by-referrance mess
                var sd = gnyCurrentlyActiveScenarioData.Clone();
                // Any name other than Previous2008 falls back to the Current2022 equation set.
                var currentEqVerDict = libGnyInputs.gnyModelEquationVersions[emGnyModelEqVer.Current2022];
                if (tscb.Text == emGnyModelEqVer.Previous2008.ToString())
                    currentEqVerDict = libGnyInputs.gnyModelEquationVersions[emGnyModelEqVer.Previous2008];
                // Existing optional inputs are overwritten and missing ones are added. Changes go
                // to the clone, and lsLoadScenarioData then makes that clone the active scenario.
                foreach (var keypair in currentEqVerDict)
                    if (sd.optionalInputs.ContainsKey(keypair.Key))
                        sd.optionalInputs[keypair.Key] = keypair.Value;
                    else
                        sd.optionalInputs.Add(keypair.Key, keypair.Value);
                lsLoadScenarioData(sd);
            }

            Cursor = Cursors.Default;
        }

//-----------------
        private void lsInputScenarios_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shared by both lists. The list's Name picks the dictionary used to look up the
            // selected item's text.
            var ls = (ListBox) sender;
            Dictionary<string, pcGnyInputScenarioData> theScenariosToLoad = null;
            if (ls.Name == lsSamplePltScenarios.Name)
                theScenariosToLoad = libGnyInputs.SamplePltScenarios;
            else if (ls.Name == lsSessionSavedInputScenarios.Name) theScenariosToLoad = gnySavedSessionInputScenarios;

            // Stores the selected index, or -1 when nothing is selected. MouseDown compares it to
            // decide whether a left press starts a drag.
            ls.Tag = ls.SelectedIndex;//will be used for drag item reference 
            // addpartially solve the event change couldn't delete logic - record the selected index and store in cls.Tag
            // this will be used to keep track of any item that may be in the collection
            if (theScenariosToLoad != null && ls.SelectedItems.Count > 0)
            {
                Cursor = Cursors.WaitCursor;
                // An item with no matching dictionary entry is removed from the list instead of
                // loaded. Otherwise the scenario is loaded with this list named as origin, so its
                // selection survives.
                if (!theScenariosToLoad.ContainsKey(ls.SelectedItem.ToString()))
                    ls.Items.Remove(ls.SelectedItem.ToString());
                else
                    lsLoadScenarioData(theScenariosToLoad[ls.SelectedItem.ToString()], ls.Name);

                Cursor = Cursors.Default;
            }
        }

//-----------------

        private void lsInputScenarios_MouseDown(object sender, MouseEventArgs e)
        {
            // Selects the item under the pointer right away. This raises SelectedIndexChanged, so
            // the scenario is loaded and gnyRunResult holds its run before any menu or drag below.
            var theLs = (ListBox) sender;
// according to www a delay is needed but it seems to not be happening
//solution is to trap selectedId on the fly
            if (theLs.IndexFromPoint(e.Location) >= 0) theLs.SelectedIndex = theLs.IndexFromPoint(e.Location);
            if (e.Button == MouseButtons.Right)
            {
                var p = new Point(e.X, e.Y);
                var index = theLs.IndexFromPoint(p);
                // The shared context menu is rebuilt on every right-click. Clicking outside any
                // item only clears it.
                gnyContextMenu.MenuItems.Clear();

                if (index >= 0)
                {
                    var theCurrentSelectedScenarioName = theLs.Items[index].ToString();
                    MenuItem theMI;
                    if (theLs.Name == lsSessionSavedInputScenarios.Name)
                    {
                        gnyContextMenu.MenuItems.Clear();
                        theMI = new MenuItem("Remove: '" + theCurrentSelectedScenarioName + "'",
                            lsInputScenarios_MenuItemClicked);
                        // The scenario name is carried in Tag and read back by
                        // lsInputScenarios_MenuItemClicked. The "Remove All" item has no Tag.
                        theMI.Tag = theCurrentSelectedScenarioName;
                        gnyContextMenu.MenuItems.Add(theMI);
                        theMI = new MenuItem("Remove All", lsInputScenarios_MenuItemClicked);
                        gnyContextMenu.MenuItems.Add(theMI);
                    }

                    // Offered for both lists. It compares the run just loaded by the selection
                    // above.
                    theMI = new MenuItem("Add: '" + theCurrentSelectedScenarioName + "' to Chart Compare",
                        lsInputScenarios_MenuItemClicked);
                    gnyContextMenu.MenuItems.Add(theMI);

                    gnyContextMenu.Show(theLs, e.Location);
                }
            }

//---------- mouse left
//initiate drag event
            else if (e.Button == MouseButtons.Left)
            {
                // A drag starts only when the pressed item matches the index stored in Tag by
                // SelectedIndexChanged.
                var index = theLs.IndexFromPoint(e.Location);
                //dr-if item is selected and is part of this Drag/Drop
                if (index >= 0 && theLs.Tag != null && index == (int) theLs.Tag)
                {
                    // The drag payload bundles the source list, item index, item and current run
                    // result.
                    var item = new lsDragItem(theLs, index, theLs.Items[index], gnyRunResult);
                    theLs.DoDragDrop(item, DragDropEffects.Move);
                }
            }
        }

//-----------------

        private void lsInputScenarios_MenuItemClicked(object sender, EventArgs e)
        {
            var item = sender as MenuItem;
            var theScenarioName = (string) item.Tag;
            // The action is chosen from the menu text. The captions built in
            // lsInputScenarios_MouseDown must keep these prefixes and this suffix.
            if (item.Text.StartsWith("Remove:"))
            {
                // Removal goes through the dictionary key in Tag. A name that is not stored is
                // ignored.
                if (gnySavedSessionInputScenarios.ContainsKey(theScenarioName))
                {
                    gnySavedSessionInputScenarios.Remove(theScenarioName);
                    lsSessionSavedInputScenarios.Items.Remove(theScenarioName);
                }
            }
            else if (item.Text.StartsWith("Remove All"))
            {
                gnySavedSessionInputScenarios.Clear();
                lsSessionSavedInputScenarios.Items.Clear();
            }

            else if (item.Text.EndsWith("Chart Compare"))
            {
                Cursor = Cursors.WaitCursor;
                // Turns compare mode on by checking the toolbar toggle and calling its handler.
                // The handler unchecks it again when there is no result table.
                var tsbt = (ToolStripButton) tsMain.Items["tsbnEnableRunCompare"];
                if (!tsbt.Checked)
                {
                    tsbt.Checked = true;
                    tsbnEnableRunCompare_Click(tsbt, null);
                }

                // The current run is stored under its scenario name. A name already in the compare
                // set is reported and not replaced.
                if (!gnySavedCompareRunResult.Items.Keys.Contains(gnyRunResult.ScenarioData.scenarioName))
                {
                    gnySavedCompareRunResult.Items.Add(gnyRunResult.ScenarioData.scenarioName,
                        gnyRunResult.Clone());
                    gnyResultsView.xUpdateResults();
                }
                else
                {
                    MessageBox.Show(
                        "'" + gnyRunResult.ScenarioData.scenarioName + "' Name has already been used" + "\n" +
                        "Operation Aborted!", "Compare Model Runs", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Cursor = Cursors.Default;
            }
        }


        //--
        private void lsInputScenarios_MouseHover(object sender, EventArgs e)
        {
            // Shows the scenario name, a dashed rule and the stored input line for the item under
            // the pointer. Only items with a dictionary entry get a tooltip.
            var ls = (ListBox) sender;
            Dictionary<string, pcGnyInputScenarioData> inputScenarios = null;
            if (ls.Name == lsSamplePltScenarios.Name)
                inputScenarios = libGnyInputs.SamplePltScenarios;
            else if (ls.Name == lsSessionSavedInputScenarios.Name)
                inputScenarios = gnySavedSessionInputScenarios;
            // The screen cursor position is converted to list coordinates, because MouseHover
            // carries no location.
            var mouseLocation = ls.PointToClient(System.Windows.Forms.Cursor.Position);
            var index = ls.IndexFromPoint(mouseLocation);
            if (inputScenarios != null && index >= 0)
            {
                var theCurrentSelectedScenarioName = ls.Items[index].ToString();
                if (inputScenarios.ContainsKey(theCurrentSelectedScenarioName))
                {
                    // The rule is a newline, one dash, then 50 more dashes, so it is 51 dashes
                    // long. The input line is printed below it.
                    theCurrentSelectedScenarioName = theCurrentSelectedScenarioName + "\n-" + new string('-', 50) +
                                                     "\nModelInputs:\n" +
                                                     inputScenarios[theCurrentSelectedScenarioName].inputLine;
                    gnyToolTip.Show(theCurrentSelectedScenarioName, ls, mouseLocation);
                }
            }
        }

//-----------------
        private void lsInputScenarios_MouseLeave(object sender, EventArgs e)
        {
            var ls = (ListBox) sender;
            var mouseLocation = ls.PointToClient(System.Windows.Forms.Cursor.Position);
            var index = ls.IndexFromPoint(mouseLocation);
            // IndexFromPoint gives a negative index when the pointer is over no item, and only
            // then is the tooltip hidden.
            if (index < 0) gnyToolTip.Hide(ls);
        }
    }
}
