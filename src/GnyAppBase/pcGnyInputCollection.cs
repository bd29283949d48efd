/*
 * Manages a fixed set of growth-and-yield model inputs and their WinForms editing rows, and runs
 * the SGNY or HGNY model from them. The constructor takes the inputs from libGnyInputs.baseInputs
 * and gives each one a label, combo box and panel. It lays out the visible ones in a one-column
 * TableLayoutPanel. Loading turns a delimited line into control text, and the getters turn control
 * text back into DLL lines and option dictionaries. UpdateStaticCharacteristicInputs fills derived
 * inputs such as the missing LandCap or SiteIndex, target stems, and the rotation and treatment
 * values. Those derived values come from base-natural runs or from the main run's results table.
 */
using quaveRio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace GnyAppBase
{
    /// <summary>
    /// Holds every input keyed by its emGnyInputs value. Most members read the combo box text
    /// (valCtrl) rather than a separate stored value, so the controls are the real state.
    /// </summary>
    public class pcGnyInputCollection
    {
        //------------------------------------------------------------------------------
        //------------------- private and protected class fieldss  --------------------
        //------------------------------------------------------------------------------

        public bool inputsUpdating = false;
        /// <summary>
        /// Set true while buildInputControls writes the initial values, so other code can tell that
        /// control changes come from setup rather than the user.
        /// </summary>
        public bool supressInputChangedEvent = false; //used in on load to prevent updating while building inputs

        //** GNY Models used by this class
        private SGnyModel sgny = new SGnyModel();
        /// <summary>
        /// One SGnyModel and one HGnyModel instance serve every run, so control parameters set on
        /// them stay in place until the next Apply call changes or resets them.
        /// </summary>
        private HGnyModel hgny = new HGnyModel();
        /// <summary>
        /// The characteristic table used here for age-based lookups such as DBH, MAI and dominant
        /// height.
        /// </summary>
        private pcGnyResultCharCollection rchar = libGnyResultCharacteristics.gnyResultChars;

        //** Private wrapped object collections
        private Dictionary<emGnyInputs, pcGnyInput> _items = new Dictionary<emGnyInputs, pcGnyInput>();

        //** Private wrapped object fields
        private TableLayoutPanel _panelControl = null;
        /// <summary>
        /// The tooltip component passed to the constructor, used to attach each input's trimmed
        /// description to its label.
        /// </summary>
        private ToolTip _tooltipControl = null;
        /// <summary>
        /// Recorded by _runGnyModel as the DLL input line, " : ", and the options line;
        /// getModelRunResultsTable compares it with the current DLL line.
        /// </summary>
        private string _lastRun_inputString = null;
        /// <summary>
        /// Results of the last main model run, filled through a ref argument by SGny or HGny and
        /// then adjusted in place by syncVolumeEquations.
        /// </summary>
        private double[,] _lastRun_resultsTable = null;

        //------------------------------------------------------------------------------
        //---------- Events: bubble up child object events as needed  ------------------
        //------------------------------------------------------------------------------

        protected virtual void OnGnyInputCollectionItemChanged(pcGnyInputChangedEventArgs e)
        {
            // Copies the delegate to a local before the null check, so a handler removed between
            // the check and the call cannot cause a null invocation.
            EventHandler<pcGnyInputChangedEventArgs> handler = gnyInputCollectionItemChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        /// <summary>
        /// Raised once for each change event from any input item, passing the item's own event
        /// arguments on unchanged.
        /// </summary>
        public event EventHandler<pcGnyInputChangedEventArgs> gnyInputCollectionItemChanged;
        private void _items_gnyInputChanged(object sender, pcGnyInputChangedEventArgs e)
        {
            // The forwarded event uses this collection as the sender, not the input item that
            // raised it.
            OnGnyInputCollectionItemChanged(e);
        }

        //------------------------------------------------------------------------------
        //--------------------  Constructor  -------------------------------------------
        //------------------------------------------------------------------------------

        public pcGnyInputCollection(pcGnyResultCharCollection iResultChars, TableLayoutPanel iPanelControl, ToolTip iTooltip)
        {
            // Each base input gets a back-reference to this collection and to the result
            // characteristics, and gets its change event routed here. A repeated ename makes
            // Dictionary.Add throw.
            foreach (pcGnyInput item in libGnyInputs.baseInputs.Values)
            {
                item.SetAllInputReference = this;
                item.SetResultCharsReference = iResultChars;
                item.gnyInputChanged += _items_gnyInputChanged;
                _items.Add(item.ename, item);
            }
            // The panel and tooltip must be stored before buildInputControls runs, because it
            // reads the panel width and attaches tooltips.
            _panelControl = iPanelControl;
            _tooltipControl = iTooltip;
            // Building must come before the layout step, because updateInputControlLayoutPanel
            // places each item's pnInput, which buildInputControls creates.
            buildInputControls();
            updateInputControlLayoutPanel();
        }

        //------------------------------------------------------------------------------
        //-------------------- public collections   --------------------------------------
        //------------------------------------------------------------------------------

        public Dictionary<emGnyInputs, pcGnyInput> Items { get { return _items; } }
        /// <summary>
        /// Returns false when there is no Metric input, as well as when its value is anything other
        /// than "Y".
        /// </summary>
        public bool isMetric
        {
            get
            {
                if (Items.ContainsKey(emGnyInputs.Metric) && Items[emGnyInputs.Metric].ValueCurrent == "Y") { return true; }
                else { return false; }
            }
        }

        //------------------------------------------------------------------------------
        //-------------  Build Input Controls from Valid User Inputs collection -------------------------
        //------------------------------------------------------------------------------

        private bool buildInputControls()
        {
            // Creates a label and combo box for each input inside its own panel. It stores them on
            // the item as labCtrl, valCtrl and pnInput, which every other method here uses.
            inputsUpdating = true;
            Label lab = null;
            ComboBox cmbox = null;
            Panel pn = null;
            foreach (pcGnyInput gnyinput in _items.Values)
            {
                lab = new Label() { };
                cmbox = new ComboBox() { };
                pn = new Panel() { };
                // Sizes come from the target panel width, less 3. For a width of 303, pnlWidth is
                // 300, the label gets 150, and the combo box starts at 150 and is 165 wide. It
                // overlaps 15 pixels past the panel edge, and its right anchor stretches it when
                // the panel is resized.
                int pnlWidth = _panelControl.Width - 3;
                int ctlHeight = 20;
                int labelWidth = pnlWidth / 2;
                int cmboxWidth = pnlWidth / 2;

                //--- Label
                pn.Controls.Add(lab);
                lab.Text = gnyinput.name;
                lab.Width = labelWidth;
                lab.Top = 0;
                lab.Left = 0;
                lab.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                // The label's colour follows Enabled when it is built; the panel and combo box get
                // the same Enabled flag below.
                _tooltipControl.SetToolTip(lab, gnyinput.DescriptionTrimmed(true));
                if (gnyinput.Enabled) { lab.ForeColor = Color.Black; } else { lab.ForeColor = Color.Gray; }
                gnyinput.labCtrl = lab;

                //--- Value ComboBox
                pn.Controls.Add(cmbox);
                // Inputs with a fixed list get a non-editable DropDownList; all others keep an
                // editable combo box, which accepts text not in the list.
                if (gnyinput.isFixedValuesList) { cmbox.DropDownStyle = ComboBoxStyle.DropDownList; }
                cmbox.Width = cmboxWidth + 15;
                cmbox.Top = 0;
                cmbox.Left = labelWidth;
                cmbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                for (int j = 0; j < gnyinput.values.Length; j++)
                {
                    cmbox.Items.Add(gnyinput.values[j]);
                }
                cmbox.Enabled = gnyinput.Enabled;
                gnyinput.valCtrl = cmbox;
                // The initial value is set only after valCtrl is assigned, because ValueCurrent
                // works through that control.
                gnyinput.ValueCurrent = gnyinput.initalValue;

                //--- Panel
                pn.Height = ctlHeight;
                pn.Width = pnlWidth;
                pn.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                pn.Enabled = gnyinput.Enabled;
                gnyinput.pnInput = pn;
            }
            // Runs after all values are set, so no editable combo box is left with its whole text
            // selected.
            ClearTextHighlighting();
            inputsUpdating = false;
            return true;
        }

        //------------------------------------------------------------------------------
        //-------------  llighting an arrows   and order control ---------------------
        //------------------------------------------------------------------------------

        private void updateInputControlLayoutPanel()
        {
            // Rebuilds the table from scratch: one row per visible input, in dictionary order.
            // Hidden inputs keep their panels and values but are left out of the table.
            _panelControl.Controls.Clear();
            _panelControl.RowStyles.Clear();
            _panelControl.RowCount = 0;
            _panelControl.ColumnCount = 1;
            foreach (pcGnyInput gnyinput in _items.Values)
            {
                if (gnyinput.Visible)
                {
                    // The current RowCount is the next free row index, so rows are numbered 0, 1,
                    // 2 … with no gaps left by hidden inputs.
                    int inx = _panelControl.RowCount;
                    _panelControl.RowCount = inx + 1;
                    _panelControl.Controls.Add(gnyinput.pnInput, 0, inx);
                }
            }
        }
        public void ClearTextHighlighting()
        {
            foreach (pcGnyInput gnyinput in _items.Values)
            {
                //-- highlight editable ComboBox text
                if (gnyinput.valCtrl.DropDownStyle != ComboBoxStyle.DropDownList)
                {
                    // Puts the caret at the end of the text with nothing selected. DropDownList
                    // boxes are skipped because they have no editable text.
                    gnyinput.valCtrl.SelectionStart = gnyinput.valCtrl.Text.Length;
                    gnyinput.valCtrl.SelectionLength = 0;
                }
            }
        }

        //------------------------------------------------------------------------------
        //-------------  Load Inputs from input string -------------------------------
        //------------------------------------------------------------------------------

        public void LoadInputs(pcGnyInputScenarioData sd)
        {
            // A comma wins over a tab when choosing the delimiter. A line with neither is ignored,
            // and the controls keep their current values.
            if (sd.inputLine.Contains(","))
            {
                LoadInputs(sd.inputLine, ',', sd.optionalInputs);
            }
            else if (sd.inputLine.Contains("\t"))
            {
                LoadInputs(sd.inputLine, '\t', sd.optionalInputs);
            }
        }
        public void LoadInputs(string inputString, char delim = ',', Dictionary<emGnyInputs, string> optInputs = null)
        {
            // Stays true while control text is overwritten field by field and is cleared before
            // the derived values are recomputed.
            supressInputChangedEvent = true;
            string[] items = inputString.Split(delim);

            //-------- load DLL inputs
            int j = 0;
            foreach (pcGnyInput item in _items.Values)
            {
                if (item.eType == emGnyInputType.Required)
                {
                    //-- set SiteIndex and LandCap - listeners will handle forcing SI and LC values and related updates
                    if (item.ename == emGnyInputs.LandCap)
                    {
                        //-- set SiteIndex and LandCap
                        double tmpVal;
                        // LandCap is applied only when it parses to a positive number.
                        // switchLcSi(true) is called before the text is written, which puts the
                        // item in LandCap mode. A zero or non-numeric LandCap leaves the control
                        // as it was.
                        if (double.TryParse(items[j], out tmpVal) && tmpVal > 0)
                        {
                            item.switchLcSi(true);
                            item.valCtrl.Text = items[j];
                        }
                    }
                    else if (item.ename == emGnyInputs.SiteIndex)
                    {
                        double tmpVal;
                        // Same rule as LandCap: a positive SiteIndex switches to SiteIndex mode
                        // with switchLcSi(false) and then writes the text. A line made by
                        // getGnyInputLine always carries LandCap "0", so loading it ends in
                        // SiteIndex mode.
                        if (double.TryParse(items[j], out tmpVal) && tmpVal > 0)
                        {
                            //-- if SiteIndex > 0 then LandCap = 0, force SI value and update LC value
                            item.switchLcSi(false);
                            item.valCtrl.Text = items[j];
                        }
                    }
                    else
                    {
                        //-- Load other Required Inputs
                        item.valCtrl.Text = items[j] == "0" ? "none" : items[j];
                    }
                    // j moves on for every Required input, including LandCap and SiteIndex fields
                    // that were skipped as non-positive, so later fields stay aligned.
                    j++;
                }
                else
                {
                    //-- Load optional inputs, set all other optional inputs to their base value
                    if (optInputs != null && optInputs.ContainsKey(item.ename))
                    {
                        // Optional inputs are not in the positional line. They come from the
                        // dictionary by key; any input missing from it goes back to its initial
                        // value, so options from an earlier scenario do not carry over.
                        item.valCtrl.Text = optInputs[item.ename];
                    }
                    else
                    {
                        item.valCtrl.Text = item.initalValue;
                    }
                }
            }

            //-------- update settings for stamdard characterists based on Lanbd Cap value 
            supressInputChangedEvent = false;
            // Derived values are recomputed once, after all raw values are in place.
            UpdateStaticCharacteristicInputs();
        }
        /// <summary>
        /// Recomputes inputs that follow from others. The order matters: LandCap or SiteIndex is
        /// settled first, because the gain percent reads SiteIndex and the model runs read the DLL
        /// line that contains it.
        /// </summary>
        public void UpdateStaticCharacteristicInputs()
        {
            //-- operatational reference set
            pcGnyInput lc = Items[emGnyInputs.LandCap];
            pcGnyInput si = Items[emGnyInputs.SiteIndex];
            pcGnyInput spacingXInput = null, spacingYInput = null;
            double spacingX, spacingY;

            //-------- Calculate LC value from SI, or vice versa 
            if (!lc.pnInput.Enabled && si.pnInput.Enabled)
            {
                double lcBase = getModelRunBaseNaturalLcValue();
                lc.ValueCurrent = lcBase.ToString(lc.numFormat);
            }
            else if (!si.pnInput.Enabled && lc.pnInput.Enabled)
            {
                double siBase = getModelRunBaseNaturalSiValue();
                si.ValueCurrent = siBase.ToString(si.numFormat);
            }

            //--------- SI Gain percent
            Items[emGnyInputs.GainPctSI].valCtrl.Text = "";
            if (Items[emGnyInputs.Natural].valCtrl.Text == "N")
            {
                // Species codes not listed keep the first value.
                double bSI = 17.06;
                if (Items[emGnyInputs.Species].valCtrl.Text == "WS") { bSI = 17.06; }
                if (Items[emGnyInputs.Species].valCtrl.Text == "RS") { bSI = 16.22; }
                if (Items[emGnyInputs.Species].valCtrl.Text == "NS") { bSI = 17.06; }
                double pSI = Items[emGnyInputs.SiteIndex].getValAsDouble - bSI;
                if (pSI > 0)
                {
                    Items[emGnyInputs.GainPctSI].valCtrl.Text = (pSI / bSI * 100).ToString(Items[emGnyInputs.GainPctSI].numFormat);
                }
            }

            //-------- Target stems/ac or TPH
            pcGnyInput tgtstk = Items[emGnyInputs.TargetStems];
            spacingXInput = Items[emGnyInputs.SpacingX];
            spacingYInput = Items[emGnyInputs.SpacingY];
            // Target stems are the count of a spacingX × spacingY grid over one unit square. For
            // example, a metric spacing of 2 by 2.5 gives 100/2 × 100/2.5 = 50 × 40 = 2000.
            // Non-numeric spacing shows "none".
            if (double.TryParse(spacingXInput.ValueCurrent, out spacingX) && double.TryParse(spacingYInput.ValueCurrent, out spacingY))
            {
                double sideLength = isMetric ? 100 : 208.7103; // 100m or side of one acre in ft
                tgtstk.valCtrl.Text = (sideLength / spacingX * (sideLength / spacingY)).ToString(tgtstk.numFormat);
            }
            else { tgtstk.valCtrl.Text = "none"; }

            //-------- Pre-calculate rotation values based on rotation age 
            Items[emGnyInputs.RotationDbh].valCtrl.Text = rchar.GetCharValueAtSpecifiedAge(emGnyChars.MD,
                                                                                            Items[emGnyInputs.RotationAge].getValAsInt,
                                                                                            getModelRunResultsTable, false, false).ToString(Items[emGnyInputs.RotationDbh].numFormat);
            Items[emGnyInputs.RotationMai].valCtrl.Text = rchar.GetCharValueAtSpecifiedAge(emGnyChars.MCMAI,
                                                                                            Items[emGnyInputs.RotationAge].getValAsInt,
                                                                                            getModelRunResultsTable, false, false).ToString(Items[emGnyInputs.RotationMai].numFormat);

            //-------- Pre-calculate treatment 1 DBH based on Treat 1 age 
            if (Items[emGnyInputs.TreatmentAge1].pnInput.Enabled && Items[emGnyInputs.TreatmentAge1].getValAsInt > 0)
            {
                Items[emGnyInputs.TreatmentDbh1].valCtrl.Text = rchar.GetCharValueAtSpecifiedAge(emGnyChars.MD,
                                                                                            Items[emGnyInputs.TreatmentAge1].getValAsInt,
                                                                                            getModelRunResultsTable, false, false).ToString(Items[emGnyInputs.TreatmentDbh1].numFormat);
            }

            //-------- Pre-calculate treatment 2 DBH based on Treat 2 age 
            if (Items[emGnyInputs.TreatmentAge2].pnInput.Enabled && Items[emGnyInputs.TreatmentAge2].getValAsInt > 0)
            {
                Items[emGnyInputs.TreatmentDbh2].valCtrl.Text = rchar.GetCharValueAtSpecifiedAge(emGnyChars.MD,
                                                                                            Items[emGnyInputs.TreatmentAge2].getValAsInt,
                                                                                            getModelRunResultsTable, false, false).ToString(Items[emGnyInputs.TreatmentDbh2].numFormat);
            }
        }

        //------------------------------------------------------------------------------
        //-------- show or hide individual inputs items AND REBUILD PANEL LAYOUT   ------
        //------------------------------------------------------------------------------

        public void HideInputItems(List<emGnyInputs> items)
        {
            // Each Show/Hide variant changes Visible and then rebuilds the whole table once. An
            // enum not in Items throws KeyNotFoundException.
            foreach (emGnyInputs inpenum in items)
            {
                Items[inpenum].Visible = false;
            }
            updateInputControlLayoutPanel();
        }
        public void HideInputItem(emGnyInputs item)
        {
            Items[item].Visible = false;
            updateInputControlLayoutPanel();
        }
        //-
        public void ShowInputItems(List<emGnyInputs> items)
        {
            foreach (emGnyInputs inpenum in items)
            {
                Items[inpenum].Visible = true;
            }
            updateInputControlLayoutPanel();
        }
        public void ShowInputItem(emGnyInputs item)
        {
            Items[item].Visible = true;
            updateInputControlLayoutPanel();
        }
        //-
        public void ShowInputItemsAll()
        {
            // Makes every input visible, including any that were never hidden, then rebuilds the
            // table once.
            foreach (emGnyInputs item in Items.Keys)
            {
                Items[item].Visible = true;
            }
            updateInputControlLayoutPanel();
        }

        //------------------------------------------------------------------------------
        //-------- Calcualte Values that depend on other values on form   --------------
        //------------------------------------------------------------------------------

        public Dictionary<emGnyInputs, string> GetDictOfCurrentlySelectedInputValues
        {
            get
            {
                // A new dictionary is built on each read, holding the raw combo box text of every
                // input; later changes to it do not reach the controls.
                Dictionary<emGnyInputs, string> tmpDict = new Dictionary<emGnyInputs, string>();
                foreach (pcGnyInput item in Items.Values)
                {
                    tmpDict.Add(item.ename, item.valCtrl.Text);
                }
                return tmpDict;
            }
        }

        //------------------------------------------------------------------------------
        //------ General default UI Input lines, plus DLL-specific inputlines ----------
        //------------------------------------------------------------------------------

        public string getGnyInputLine(string delim)
        {
            // Builds the positional line of Required inputs in the same order that LoadInputs
            // reads. The delimiter goes only between fields, so there is none before the first.
            string templine = "";
            foreach (pcGnyInput item in _items.Values)
            {
                if (item.eType == emGnyInputType.Required)
                {
                    templine += templine == "" ? "" : delim;
                    if (item.ename == emGnyInputs.LandCap)
                    {
                        // LandCap is always sent as "0" and SiteIndex always as its text,
                        // whichever of the two is in use, so the model is driven by SiteIndex.
                        templine += "0";
                    }
                    else if (item.ename == emGnyInputs.SiteIndex)
                    {
                        templine += item.valCtrl.Text;
                    }
                    else if (item.pnInput.Enabled && item.valCtrl.Text != "none" && item.valCtrl.Text != "")
                    {
                        templine += item.valCtrl.Text;
                    }
                    else
                    {
                        templine += "0";
                    }
                }
            }
            return templine;
        }
        public string getGnyDllInputLineBaseNatural(double forceSiteIndex = -1)
        {
            // Fixed tab-separated template for a base natural run. Only the metric, species,
            // LandCap and SiteIndex placeholders change. The other fields are constants.
            string inputline = "0\t[met]\tY\t[spp]\t[lc]\t[si]\t0\t0\t0\t120\t0\t0\t0\t0\t0\t0\t0\t0\t100";
            inputline = inputline.Replace("[met]", Items[emGnyInputs.Metric].valCtrl.Text);
            inputline = inputline.Replace("[spp]", Items[emGnyInputs.Species].valCtrl.Text);
            // A forced SiteIndex above 0 replaces LandCap with "0" and is written with two
            // decimals, so 18.4 becomes "18.40". The value -1 leaves the choice to whichever of
            // LandCap and SiteIndex has an enabled panel.
            if (forceSiteIndex > 0)
            {
                //becasue going from LC to SI then SI LC is zero
                inputline = inputline.Replace("[lc]", "0");
                inputline = inputline.Replace("[si]", forceSiteIndex.ToString("#0.00"));
            }
            else if (Items[emGnyInputs.LandCap].pnInput.Enabled)
            {
                inputline = inputline.Replace("[lc]", Items[emGnyInputs.LandCap].valCtrl.Text);
                inputline = inputline.Replace("[si]", "0");
            }
            else
            {
                inputline = inputline.Replace("[lc]", "0");
                inputline = inputline.Replace("[si]", Items[emGnyInputs.SiteIndex].valCtrl.Text);
            }
            return inputline;
        }
        public string getGnyDllInputLine
        {
            get
            {
                //-- getGnyInputLine uses emGnyInputType.Required and se.pnInput.Enabled to build input line
                return getGnyInputLine("\t");
            }
        }

        //------------------------------------------------------------------------------
        //------ Get optional inputs current runtime values    -------------------------
        //------------------------------------------------------------------------------

        public string getGnyOptionsInputLine
        {
            get
            {
                // Joins enabled Optional inputs that have a value as "name:value" pairs separated
                // by commas, such as "A:1,B:Y". Empty when none qualify.
                string fstr = "";
                foreach (pcGnyInput item in _items.Values)
                {
                    if (item.eType == emGnyInputType.Optional &&
                       item.pnInput.Enabled && item.valCtrl.Text != "none" && item.valCtrl.Text != "")
                    {
                        fstr += (fstr == "" ? "" : ",") + item.name + ":" + item.valCtrl.Text;
                    }
                }
                return fstr;
            }
        }
        public Dictionary<emGnyInputs, string> getGnyOptionsInputDict
        {
            get
            {
                // Returns null rather than an empty dictionary when no Optional input is enabled
                // with a value; the Apply methods check for null before use.
                Dictionary<emGnyInputs, string> optInputs = new Dictionary<emGnyInputs, string>();
                foreach (pcGnyInput item in _items.Values)
                {
                    if (item.eType == emGnyInputType.Optional && item.pnInput.Enabled && item.valCtrl.Text != "none" && item.valCtrl.Text != "")
                    {
                        optInputs.Add(item.ename, item.valCtrl.Text);
                    }
                }
                if (optInputs.Count > 0) { return optInputs; }
                else { return null; }
            }
        }

        //------------------------------------------------------------------------------
        //--- No separate storage of information input items is neeed, as not part of calcs 
        //------------------------------------------------------------------------------

        public string getGnyInformationInputLine
        {
            get
            {
                // Same "name:value" format as the options line, but for Information inputs. Their
                // panel Enabled state is not checked.
                string fstr = "";
                foreach (pcGnyInput item in _items.Values)
                {
                    if (item.eType == emGnyInputType.Information &&
                       item.valCtrl.Text != "" && item.valCtrl.Text != "none" && item.valCtrl.Text != "")
                    {
                        fstr += (fstr == "" ? "" : ",") + item.name + ":" + item.valCtrl.Text;
                    }
                }
                return fstr;
            }
        }
        public Dictionary<emGnyInputs, string> getGnyInformationInputDict
        {
            get
            {
                // Returns null when no Information input has a value other than empty or "none".
                Dictionary<emGnyInputs, string> infoInputs = new Dictionary<emGnyInputs, string>();
                foreach (pcGnyInput item in _items.Values)
                {
                    if (item.eType == emGnyInputType.Information && item.valCtrl.Text != "" && item.valCtrl.Text != "none" && item.valCtrl.Text != "")
                    {
                        infoInputs.Add(item.ename, item.valCtrl.Text);
                    }
                }
                if (infoInputs.Count > 0) { return infoInputs; }
                else { return null; }
            }
        }

        //------------------------------------------------------------------------------
        //--------- Get disabled inputs current runtime values    ----------------------
        //------------------------------------------------------------------------------

        public string getGnyDisabledInputLine
        {
            get
            {
                // Lists every non-Information input whose panel is disabled, such as a derived
                // LandCap or SiteIndex, including values of "none" or empty.
                string fstr = "";
                foreach (pcGnyInput item in _items.Values)
                {
                    if (item.eType != emGnyInputType.Information &&
                       !item.pnInput.Enabled)
                    {
                        fstr += (fstr == "" ? "" : ",") + item.name + ":" + item.valCtrl.Text;
                    }
                }
                return fstr;
            }
        }
        public Dictionary<emGnyInputs, string> getGnyDisabledInputDict
        {
            get
            {
                // Keyed like the line above; returns null when every non-Information panel is
                // enabled.
                Dictionary<emGnyInputs, string> disInputs = new Dictionary<emGnyInputs, string>();
                foreach (pcGnyInput item in _items.Values)
                {
                    if (item.eType != emGnyInputType.Information && !item.pnInput.Enabled)
                    {
                        disInputs.Add(item.ename, item.valCtrl.Text);
                    }
                }
                if (disInputs.Count > 0) { return disInputs; }
                else { return null; }
            }
        }

        //------------------------------------------------------------------------------
        //-------------  Get all inputs current runtime values ---------------------
        //------------------------------------------------------------------------------

        public Dictionary<emGnyInputs, string> getGnyAllInputDict
        {
            get
            {
                // Holds the raw text of all inputs. It returns null only if the collection is
                // empty.
                Dictionary<emGnyInputs, string> allInputs = new Dictionary<emGnyInputs, string>();
                foreach (pcGnyInput item in _items.Values)
                {
                    allInputs.Add(item.ename, item.valCtrl.Text);
                }
                if (allInputs.Count > 0) { return allInputs; }
                else { return null; }
            }
        }

        //------------------------------------------------------------------------------
        //------ Get input string for ID string, used in title text and elsewhere -----
        //------------------------------------------------------------------------------

        public string GetShortName
        {
            get
            {
                // Builds an id from species, LandCap, stand origin and treatments. For example,
                // species WS, LandCap 3.5, Natural "N" and only BARem1 enabled with TreatmentAge1
                // 40 give "WS-LC3.5-PLT-CT40". Each treatment tag is added only when its control
                // is enabled.
                string tstr = _items[emGnyInputs.Species].valCtrl.Text;
                tstr += "-LC" + _items[emGnyInputs.LandCap].valCtrl.Text;
                tstr += _items[emGnyInputs.Natural].valCtrl.Text == "Y" ? "-NAT" : "-PLT";
                // Both the -PT and the first -CT tag take their age from TreatmentAge1.
                if (_items[emGnyInputs.PCTSpacing].valCtrl.Enabled) { tstr += "-PT" + _items[emGnyInputs.TreatmentAge1].valCtrl.Text; }
                if (_items[emGnyInputs.BARem1].valCtrl.Enabled) { tstr += "-CT" + _items[emGnyInputs.TreatmentAge1].valCtrl.Text; }
                if (_items[emGnyInputs.BARem2].valCtrl.Enabled) { tstr += "-CT" + _items[emGnyInputs.TreatmentAge2].valCtrl.Text; }
                return tstr;
            }
        }

        //------------------------------------------------------------------------------
        //--- Get current inputs in rtf string (e.g. for sending to popup form) 
        //------------------------------------------------------------------------------

        public StringBuilder GetInputsUsedAsFormattedRtf
        {
            get
            {
                // Writes a minimal RTF document with each enabled Required input as a bold name
                // followed by its value. Every entry, the last included, ends with ", ". The value
                // text is inserted as it is.
                StringBuilder str = new StringBuilder();
                str.Append("{\\rtf1\\ansi");
                foreach (pcGnyInput item in _items.Values)
                {
                    if (item.eType == emGnyInputType.Required && item.valCtrl.Enabled && item.valCtrl.Text != "none" && item.valCtrl.Text != "")
                    {
                        str.Append("\\b " + item.name.Trim() + " : \\b0 ");
                        str.Append(item.valCtrl.Text);
                        str.Append(", ");
                    }
                }
                str.Append("}");
                return str;
            }
        }

        //------------------------------------------------------------------------------
        //------------------------------------------------------------------------------
        //--------------------------- MODEL RUN METHODS  -------------------------------
        //------------------------------------------------------------------------------
        //------------------------------------------------------------------------------
        private double[,] _runGnyModelNaturalBase(string iDllInputLine, bool maxmaiRowOnly = false)
        {
            // Runs a base-natural model into a local table, so the stored last-run results are
            // left alone. The model is picked by species group, as in _runGnyModel.
            double[,] iResultsTable = null;

            //---------------------------------------------------------
            //--- HW species are run with HGNY, all others with SGNY 
            if (libGnyInputs.gnySpeciesDict.Values.Where(x => x.SppGrp == "HW").Select(x => x.Code).Contains(Items[emGnyInputs.Species].valCtrl.Text))
            {
                ApplyOptionalParametersHgny(hgny);
                hgny.HGny(iDllInputLine, ref iResultsTable, 0, 0);
            }
            else
            {
                ApplyOptionalParametersSgny(sgny);
                sgny.SGny(iDllInputLine, ref iResultsTable);
            }

            //---------------------------------------------------------
            //--- subset to only base natural MAX MAI row 
            if (maxmaiRowOnly) { iResultsTable = iResultsTable.FilterRowsByMaxValueOfSpecfiedColumn((int)emGnyChars.MCMAI); }

            //---------------------------------------------------------
            //--- Optional to recalculate vol and ind 
            syncVolumeEquations(ref iResultsTable);
            return iResultsTable;
        }
        private void _runGnyModel()
        {
            //---------------------------------------------------------
            //--- HW species are run with HGNY, all others with SGNY 
            if (libGnyInputs.gnySpeciesDict.Values.Where(x => x.SppGrp == "HW").Select(x => x.Code).Contains(Items[emGnyInputs.Species].valCtrl.Text))
            {
                ApplyOptionalParametersHgny(hgny);
                // Unlike the base-natural run, HGNY is given the Plot input here.
                hgny.HGny(getGnyDllInputLine, ref _lastRun_resultsTable, Items[emGnyInputs.Plot].getValAsInt, 0);
                // The recorded string joins the DLL line and the options line with " : ".
                _lastRun_inputString = getGnyDllInputLine + " : " + getGnyOptionsInputLine;
            }
            else
            {
                ApplyOptionalParametersSgny(sgny);
                sgny.SGny(getGnyDllInputLine, ref _lastRun_resultsTable);
                _lastRun_inputString = getGnyDllInputLine + " : " + getGnyOptionsInputLine;
            }
            //---------------------------------------------------------
            //--- Optional to recalculate vol and ind 
            syncVolumeEquations(ref _lastRun_resultsTable);
        }

        //------------------------------------------------------------------------------
        //------------------------------------------------------------------------------
        //------------ additional models controls not passed via model line ------------
        //------------------------------------------------------------------------------
        //------------------------------------------------------------------------------
        public void ApplyOptionalParametersSgny(SGnyModel sgny)
        {
            // SGNY defaults are reset only when at least one Optional input is active. When none
            // is, the instance keeps its current control values. Each read of
            // getGnyOptionsInputDict builds a fresh dictionary.
            if (getGnyOptionsInputDict != null)
            {
                sgny.setControlParameterDefaultValues();

                double tm;
                // The height-growth threshold applies only when the option is on, GainPctSI parses
                // as positive and SiteIndex as positive. The gain is removed from SiteIndex: for
                // example, 20 / (1 + 17.23/100) ≈ 17.06, then multiplied by
                // gnyConversionFactors.m_ft. The threshold is set to sgny.fDH at 200 minus fYTBH
                // for that value.
                if (gnyOptions.EnablePltHeightGrowthThreshold && getGnyInformationInputDict != null &&
                    getGnyInformationInputDict.ContainsKey(emGnyInputs.GainPctSI) && double.TryParse(getGnyInformationInputDict[emGnyInputs.GainPctSI], out tm) && tm > 0 &&
                    double.TryParse(getGnyAllInputDict[emGnyInputs.SiteIndex], out double tsi) && tsi > 0)
                {
                    double natSi = tsi / (1 + (tm / 100)) * gnyConversionFactors.m_ft;
                    double natHtDif = sgny.fDH(natSi, 200 - sgny.fYTBH(natSi));
                    sgny.controlParam_DomHeightLimitFt = natHtDif;
                }

                // Numeric options that fail to parse are skipped, leaving the default that
                // setControlParameterDefaultValues put in place.
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.Ct1TrailAdj) && double.TryParse(getGnyOptionsInputDict[emGnyInputs.Ct1TrailAdj], out tm))
                {
                    sgny.controlParam_postCt1TrailAdjToStocking = tm;
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.Ct2TrailAdj) && double.TryParse(getGnyOptionsInputDict[emGnyInputs.Ct2TrailAdj], out tm))
                {
                    sgny.controlParam_postCt2TrailAdjToStocking = tm;
                }

                // Model-selection options are passed to SGNY as strings, without any check of
                // their content.
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.NatTfModel))
                {
                    sgny.controlParam_nat_tf_model = getGnyOptionsInputDict[emGnyInputs.NatTfModel];
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltAhModel))
                {
                    sgny.controlParam_plt_ah_model = getGnyOptionsInputDict[emGnyInputs.PltAhModel];
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltTfModel))
                {
                    sgny.controlParam_plt_tf_model = getGnyOptionsInputDict[emGnyInputs.PltTfModel];
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltTdModel))
                {
                    sgny.controlParam_plt_td_model = getGnyOptionsInputDict[emGnyInputs.PltTdModel];
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltIniTdModel))
                {
                    sgny.controlParam_pltini_td_model = getGnyOptionsInputDict[emGnyInputs.PltIniTdModel];
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltCtTdModel))
                {
                    sgny.controlParam_pltct_td_model = getGnyOptionsInputDict[emGnyInputs.PltCtTdModel];
                }

                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltTfMfRatModel))
                {
                    sgny.controlParam_plt_TfMfRatio_model = getGnyOptionsInputDict[emGnyInputs.PltTfMfRatModel];
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltTbaMbaRatModel))
                {
                    sgny.controlParam_plt_TbaMbaRatio_model = getGnyOptionsInputDict[emGnyInputs.PltTbaMbaRatModel];
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltMfBfRatModel))
                {
                    sgny.controlParam_plt_MfBfRatio_model = getGnyOptionsInputDict[emGnyInputs.PltMfBfRatModel];
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltMbaBbaRatModel))
                {
                    sgny.controlParam_plt_MbaBbaRatio_model = getGnyOptionsInputDict[emGnyInputs.PltMbaBbaRatModel];
                }

                // The post-establishment stocking model is applied only if both that option and
                // PPEStockAdj are present, and PPEStockAdj is exactly "Y".
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.PltPostEstabStkModel) &&
                    getGnyOptionsInputDict.ContainsKey(emGnyInputs.PPEStockAdj) && getGnyOptionsInputDict[emGnyInputs.PPEStockAdj] == "Y")
                {
                    sgny.controlParam_plt_PostEstablishmentStockingAdjustmentModel = getGnyOptionsInputDict[emGnyInputs.PltPostEstabStkModel];
                }

                double tp;

                // Override values share the temporary tp; each is written only when its text
                // parses as a double.
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.YtbhOverride) && double.TryParse(getGnyOptionsInputDict[emGnyInputs.YtbhOverride], out tp))
                {
                    sgny.controlParam_FixedYtbhValue = tp;
                }

                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.ValForceIniDbh) && double.TryParse(getGnyOptionsInputDict[emGnyInputs.ValForceIniDbh], out tp))
                {
                    sgny.controlParam_FixedInitialPltDbhValueCm = tp;
                }

                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.ValForceStartYr) && double.TryParse(getGnyOptionsInputDict[emGnyInputs.ValForceStartYr], out tp))
                {
                    sgny.controlParam_FixedStartAge = tp;
                }
            }
        }
        public void ApplyOptionalParametersHgny(HGnyModel hgny)
        {
            // HGNY defaults are reset before every run, whether or not any options are active;
            // only the two trail-adjustment values can then be overridden.
            hgny.setControlParameterDefaultValues();
            if (getGnyOptionsInputDict != null)
            {
                double tm;
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.Ct1TrailAdj) && double.TryParse(getGnyOptionsInputDict[emGnyInputs.Ct1TrailAdj], out tm))
                {
                    hgny.controlParam_postCt1TrailAdjToStocking = tm;
                }
                if (getGnyOptionsInputDict.ContainsKey(emGnyInputs.Ct2TrailAdj) && double.TryParse(getGnyOptionsInputDict[emGnyInputs.Ct2TrailAdj], out tm))
                {
                    hgny.controlParam_postCt2TrailAdjToStocking = tm;
                }
            }
        }

        //------------------------------------------------------------------------------
        //------------------------------------------------------------------------------
        //------------------------- additional model methods  --------------------------
        //------------------------------------------------------------------------------
        //------------------------------------------------------------------------------
        private void syncVolumeEquations(ref double[,] iResultTable)
        {
            // With the "gnyHoner" method the model's own volumes are kept. Any other method
            // recomputes volumes, thinning and culm volume, and then MAI, in place on the passed
            // table. MAI comes last because it is derived from the new volumes.
            if (Items[emGnyInputs.VolCalcMethod].ValueCurrent != "gnyHoner")
            {
                //-- reset volumes, indexes, and harvest yields to specfied volume equation method
                var tempPRD = new pcGnyResultVolumeCompile();
                // Harvest yields are collected into a temporary that is discarded afterward; only
                // the results table is kept.
                Dictionary<double, pcGnyResultProductCollection> tempHarvestYields = null;

                //-- updates everyting except harvest yield
                string prdSpp = libGnyInputs.gnySpeciesDict[Items[emGnyInputs.Species].ValueCurrent].PrdYldSppCode;
                tempPRD.RecalculateVolumesUsingProductYields(false, false, false, false, ref tempHarvestYields, ref iResultTable, prdSpp, isMetric, 0);
                tempPRD.RecalculateThiningAndCulmVol(ref iResultTable);
                tempPRD.RecalculateMAI(ref iResultTable);
            }
        }

        //--- Run GNY model if needed, and return results
        public double[,] getModelRunResultsTable
        {
            // Returns the stored results, running the main model first unless the current DLL line
            // equals the recorded last-run string.
            get
            {
                //-- if lastInputLine == getGnyDllInputLine then don't rerun gny model, else _runGnyModel
                if (getGnyDllInputLine == _lastRun_inputString) { return _lastRun_resultsTable; }
                _runGnyModel();
                return _lastRun_resultsTable;
            }
        }

        //--- returns NAT LC at maxMAI from model rather than input
        public double getModelRunBaseNaturalLcValue()
        {
            // Runs a base-natural model from the current LandCap or SiteIndex and returns the
            // highest MV / SAGE over rows with a positive SAGE. For example, MV 300 at age 60
            // gives 5. Returns -1 if no row has a positive age.
            double maxMAI = -1;
            double[,] baseResults = _runGnyModelNaturalBase(getGnyDllInputLineBaseNatural());

            for (int i = 0; i < baseResults.GetLength(0); i++)
            {
                if (baseResults[i, (int)emGnyChars.SAGE] > 0)
                {
                    if (baseResults[i, (int)emGnyChars.MV] / baseResults[i, (int)emGnyChars.SAGE] > maxMAI) { maxMAI = baseResults[i, (int)emGnyChars.MV] / baseResults[i, (int)emGnyChars.SAGE]; }
                }
            }

            return maxMAI;
        }

        public double getModelRunBaseNaturalSiValueSimple()
        {
            // Runs the base-natural model and reads TDH at age 50 from its results.
            double[,] baseResults = _runGnyModelNaturalBase(getGnyDllInputLineBaseNatural());
            return rchar.GetCharValueAtSpecifiedAge(emGnyChars.TDH, 50, baseResults, true, false);
        }


        /// <summary>
        /// Finds SiteIndex by a coarse-to-fine search so that the base-natural max MCMAI matches
        /// the LandCap target. Each test is a full model run.
        /// </summary>
        public double getModelRunBaseNaturalSiValue()
        {
            double natSi = -1;
            double trgMAI = Items[emGnyInputs.LandCap].getValAsDouble;

            //--- step up SI from 5 in decreasing increments until the max MAI exceeds the target
            natSi = 5;
            // For each step, SiteIndex grows while max MCMAI at that value is still at or below
            // the target, then steps back once. For example, with a target first passed between 25
            // and 26: step 10 tests 5, 15, 25 and 35, then ends at 25. Step 1 tests 26 and ends at
            // 25 again. Steps 0.1 and 0.01 then refine it to the largest value, to hundredths,
            // whose max MCMAI does not pass the target.
            double[] siIncs = { 10, 1, .1, .01 };
            foreach (double inc in siIncs)
            {
                // Row 0 is read because maxmaiRowOnly leaves only the row with the highest MCMAI.
                while (_runGnyModelNaturalBase(getGnyDllInputLineBaseNatural(natSi), true)[0, (int)emGnyChars.MCMAI] <= trgMAI) { natSi += inc; }
                natSi -= inc;
            }

            return natSi;
        }

    }
}
