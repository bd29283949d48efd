/*
 * Wraps one named input of a larger input form: it holds the input's metric and imperial value
 * lists, its defaults and its unit conversion factor, and binds them to a WinForms ComboBox, Label
 * and Panel. Values are stored in metric and converted on the fly with a single multiplicative
 * factor whenever the shared Metric input reads "N". Each input holds a reference to the shared
 * pcGnyInputCollection and reaches its sibling inputs through it by emGnyInputs key. When a bound
 * control changes, input_Changed validates the new text and applies cross-input rules (treatment
 * ages, natural versus planted stand, species group, LandCap/SiteIndex switching, volume method
 * choices). It then raises gnyInputChanged. The valCtrl, pnInput and labCtrl controls must be
 * assigned before the input is used interactively, because the change handler and most accessors
 * read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

namespace GnyAppBase
{
    /// <summary>
    /// One input of the collection, identified by ename; its rules in input_Changed are chosen by
    /// that name, so several instances of this class cooperate through the shared collection.
    /// </summary>
    public class pcGnyInput  // define class
    {
        /// <summary>
        /// Enabled state given to the constructor; the Enabled getter reports it only until a
        /// control is bound, and the Enabled setter never writes it.
        /// </summary>
        private bool _enabled;
        /// <summary>
        /// Backing field for valCtrl; the numeric getters and error-flag helpers read it directly,
        /// so they need a bound control.
        /// </summary>
        private ComboBox _valCtrl;
        /// <summary>
        /// Shared collection of all inputs; its inputsUpdating flag is the re-entry guard for every
        /// input's change handler, and its Items dictionary is how rules reach sibling inputs.
        /// </summary>
        private pcGnyInputCollection _allInputs;
        private pcGnyResultCharCollection _resultChars;
        /// <summary>
        /// Background colour used to flag invalid text; valClearErrFlag only resets a control whose
        /// colour is exactly this one.
        /// </summary>
        private Color valFailBgColor = Color.Salmon;
        private Color valPassBgColor = SystemColors.Window;

        /// <summary>
        /// Builds the value lists before any control exists: the metric list is given or expanded
        /// from a pattern, the imperial list is derived entry by entry, and the current list starts
        /// as metric. iValues must have at least one entry because its first element is read.
        /// </summary>
        public pcGnyInput(pcGnyInputCollection iAllInputs, pcGnyResultCharCollection iResultChars, emGnyInputType iType, emGnyInputs iName, emGnyUnits iMetUnits, emGnyUnits iImpUnits, bool iIsFixedValueList, string[] iValues, string iDefaultValue = "", string iInitialValue = "", bool iEnabled = true, double iImpConversionFactor = 1.0, string iNumFormat = "0")
        {
            ename = iName;
            Description = libGnyInputs.baseInputsDescriptions.ContainsKey(ename) ? libGnyInputs.baseInputsDescriptions[ename] : "";
            eType = iType;
            isFixedValuesList = iIsFixedValueList;
            UnitMetric = gnyLibUnit.asDict[iMetUnits];
            UnitImperial = gnyLibUnit.asDict[iImpUnits];
            imperialConversionFactor = iImpConversionFactor;
            numFormat = iNumFormat;
            valuesMetric = iValues;
            _enabled = iEnabled;
            _allInputs = iAllInputs;
            _resultChars = iResultChars;
            // A first entry starting with "|" or containing "+|" is treated as a pattern for
            // libGnyInputs.CreateItemList, formatted with numFormat, instead of as a literal
            // value.
            if (valuesMetric[0].StartsWith("|") || valuesMetric[0].Contains("+|"))
                valuesMetric = libGnyInputs.CreateItemList(valuesMetric[0], numFormat).ToArray();
            // Non-numeric entries such as "none" pass through toImp unchanged, so both lists keep
            // the same length and order.
            valuesImperial = valuesMetric.Select(v => toImp(v)).ToArray();
            values = valuesMetric.ToArray();
            // An empty default falls back to the first list entry, and an empty initial value then
            // falls back to that default (through the defaultValue getter, which converts only
            // when the input is in imperial mode).
            defaultValueMetric = iDefaultValue == "" ? values[0] : iDefaultValue;
            initalValueMetric = iInitialValue == "" ? defaultValue : iInitialValue;
        }

        //-----------------------------------
        // Event handling...
        //-----------------------------------
        public event EventHandler<pcGnyInputChangedEventArgs> gnyInputChanged;
        /// <summary>
        /// Copies the delegate to a local first so a subscriber removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnGnyInputChanged(pcGnyInputChangedEventArgs e)
        {
            EventHandler<pcGnyInputChangedEventArgs> handler = gnyInputChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        //-----------------------------------
        // Basic fields...
        //-----------------------------------
        public emGnyInputs ename { get; }
        /// <summary>
        /// String form of the enum name; input_Changed compares against it to choose which rules
        /// run.
        /// </summary>
        public string name { get { return ename.ToString(); } }
        public string Description { get; private set; } // Loaded in constructor
        public emGnyInputType eType { get; }
        public bool isFixedValuesList { get; }  // !metric values = imperial values...
        public string[] valuesMetric { get; } // The list of valid metric values... To make a spinner avoid using quotes on these values.
        public string[] valuesImperial { get; } // The list of valid imperial values... To make a spinner avoid using quotes on these values.
        /// <summary>
        /// Replaced as a whole: unitSyncActiveValueList swaps it between the metric and imperial
        /// lists, and updateSpecies assigns new lists for LandCap and SiteIndex.
        /// </summary>
        public string[] values { get; set; }    // The current list of valid values... To make a spinner avoid using quotes on these values.
        public pcGnyUnit UnitMetric { get; set; }
        public pcGnyUnit UnitImperial { get; set; }
        public string initalValueMetric { get; set; }    // The default metric value...
        public string defaultValueMetric { get; set; } // The default metric value...
        /// <summary>
        /// Imperial value = metric value × this factor; a factor of exactly 1 disables conversion
        /// in toMet and toImp and excludes the input from updateUnits.
        /// </summary>
        public double imperialConversionFactor { get; }
        public string numFormat { get; }

        /// <summary>
        /// Splits the description into lines of at most 40 characters that end before whitespace or
        /// at the end of the text, skipping leading whitespace, then optionally appends a blank
        /// line and the unit names.
        /// </summary>
        public string DescriptionTrimmed(bool includeUnits)
        {
            List<string> lines = Regex.Matches(this.Description, "\\s*(.{1,40})(?=\\s|$)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            if (includeUnits && UnitMetric.eName != emGnyUnits.Null)
            { 
                lines.Add("");
                // Two unit lines are shown only when the imperial unit differs from the metric
                // one; otherwise a single "Units:" line is enough.
                if (UnitImperial != UnitMetric)
                { 
                    lines.Add("Units Metric: " + this.UnitMetric.Name);
                    lines.Add("Units Imperial: " + this.UnitImperial.Name);
                }
                else
                    lines.Add("Units: " + this.UnitMetric.Name);
            }
            return String.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// An input counts as fully initialized once its panel is assigned; isMetric and isNat
        /// ignore the Metric and Natural inputs until then, and unit syncing is skipped.
        /// </summary>
        public bool isFullyInitalized { get { return (pnInput != null); } }
        /// <summary>
        /// Reads the stored metric value and converts it on each read, so the result follows the
        /// current unit mode without any stored imperial copy.
        /// </summary>
        public string initalValue
        {
            get
            {
                return isMetric ? initalValueMetric : this.toImp(initalValueMetric);
            }

        }

        public string defaultValue
        {
            get
            {
                return isMetric ? defaultValueMetric : this.toImp(defaultValueMetric);
            }
        }

        /// <summary>
        /// The getter prefers the live control state. The setter greys the label and enables or
        /// disables the control and panel, touching only those that are already bound.
        /// </summary>
        public bool Enabled
        {
            get { return valCtrl == null ? _enabled : valCtrl.Enabled; }
            set
            {
                if (labCtrl != null) labCtrl.ForeColor = value ? Color.Black : Color.Gray;
                if (valCtrl != null) valCtrl.Enabled = value;
                if (pnInput != null) pnInput.Enabled = value;
            }
        }

        /// <summary>
        /// Needs pnInput assigned; reading or writing this before the panel is set dereferences
        /// null.
        /// </summary>
        public bool Visible
        {
            get { return this.pnInput.Visible; }
            set { this.pnInput.Visible = value; }
        }

        /// <summary>
        /// Setter: for DropDownList controls only entries of the current values list are accepted
        /// and anything else throws KeyNotFoundException; free-text controls accept any string.
        /// </summary>
        public string ValueCurrent
        {
            get { return valCtrl.Text; }
            set {
                if (valCtrl.DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    if (values.Contains(value))
                        valCtrl.Text = value;
                    else
                        throw new KeyNotFoundException();
                }
                else
                    valCtrl.Text = value;

                // Any change handler raised by the Text assignment has already run by this point,
                // so ValuePrevious is brought in step here even when that handler returned early
                // because an update was already in progress.
                ValuePrevious = valCtrl.Text;
            }
        }

        /// <summary>
        /// Scratch slot used by updateState: PPEStockAdj parks its value here before being forced
        /// to "N" for natural stands, and "Y" is restored from it when switching back.
        /// </summary>
        public string ValueStateChangeHolding { get; set; }
        /// <summary>
        /// Holds the last committed text; input_Changed compares the current text against it to
        /// skip no-op events, and passes it as the old value in the event data.
        /// </summary>
        public string ValuePrevious { get; private set; } //Only set from inside this class!                                       
                                                    
        public void ValueSetDefault()
        {
            // Uses defaultValue, so the default arrives already converted to the current unit
            // system; on a DropDownList control it throws if that text is not in values.
            ValueCurrent = this.defaultValue;
            valClearErrFlag(); // Changin to default value prevents calling input_Changed();
        }

        /// <summary>
        /// Parses the control text in the current culture; any non-numeric text, such as "none" or
        /// a placeholder entry, yields 0.0 rather than an error.
        /// </summary>
        public double getValAsDouble
        {
            get
            {
                double val;
                if (double.TryParse(_valCtrl.Text, out val))
                    return val;
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// Integer parse of the control text, so "12.5" or "none" both give 0; the treatment-age
        /// rules use this value.
        /// </summary>
        public int getValAsInt
        {
            get
            {
                int val;
                if (int.TryParse(_valCtrl.Text, out val))
                    return val;
                else
                    return 0;
            }
        }

        public double defaultValueAsDouble
        {
            get
            {
                double val;
                if (double.TryParse(defaultValue, out val))
                    return val;
                else
                    return 0.0;
            }
        }

        /// <summary>
        /// In metric mode the parsed metric default is multiplied by the factor; in imperial mode
        /// defaultValue is already converted. For example, with a factor of 0.5 and a metric
        /// default of "4", the result is 2. The result is unrounded, so callers format it with
        /// numFormat.
        /// </summary>
        public double defaultValueAsDoubleImperial {
            get
            {
                return isMetric ? defaultValueAsDouble * imperialConversionFactor : defaultValueAsDouble;
            }
        }

        /// <summary>
        /// Rebuilds the dropdown from values, keeping only numeric entries strictly above minVal
        /// and strictly below maxVal; a bound of zero or less means no bound. "none" survives the
        /// bounds but is dropped when includeNone is false. Example: values none,10,15,20 with
        /// minVal 15 leaves none,20.
        /// </summary>
        private void valuesReloadToCombobox(double minVal=-1.0, double maxVal=-1.0, bool includeNone=true)
        {
            // The text is saved before clearing because rebuilding the item list can reset the
            // selection; it is written back at the end through ValueCurrent.
            this.ValuePrevious = this.ValueCurrent;
            this.valCtrl.Items.Clear();
            List<string> sP = values.ToList<string>(); // Start as all then filter...
            // When a bound is active, other non-numeric entries (placeholders and the like) fail
            // the parse and are filtered out along with out-of-range values.
            if (minVal > 0.0) sP = sP.Where(v => ((v=="none") || (Double.TryParse(v, out var tD) && tD > minVal))).ToList();
            if (maxVal > 0.0) sP = sP.Where(v => ((v=="none") || (Double.TryParse(v, out var tD) && tD < maxVal))).ToList();
            if (!includeNone) sP = sP.Where(v => v != "none").ToList();
            this.valCtrl.Items.AddRange(sP.ToArray<string>());
            // Restoring goes through the ValueCurrent setter, which checks against values rather
            // than against the filtered items.
            this.ValueCurrent = this.ValuePrevious;
        }

        /// <summary>
        /// Recomputed on every access from the current values list; non-numeric entries are
        /// skipped, so placeholders and "none" never affect the range.
        /// </summary>
        public List<double> getValuesASListDouble
        {
            get { return values.Where(v => { return Double.TryParse(v, out var tD); }).Select(v => Double.Parse(v)).ToList(); }
        }
         
        /// <summary>
        /// Falls back to 9999999 when the list has no numeric entries, so range checks against it
        /// then reduce to a parse check.
        /// </summary>
        public double getMaxValue()
        {
            return getValuesASListDouble.Count > 0 ? getValuesASListDouble.Max() : +9999999;
        }
        /// <summary>
        /// Mirror of getMaxValue with a -9999999 fallback for lists without numeric entries.
        /// </summary>
        public double getMinValue()
        {
            return getValuesASListDouble.Count > 0 ? getValuesASListDouble.Min() : -9999999;
        }
           

        //-----------------------------------
        // GUI fields...
        //-----------------------------------
        public Label labCtrl { get; set; }
        /// <summary>
        /// Assigning a control subscribes input_Changed to SelectedIndexChanged for DropDownList
        /// style and to TextChanged otherwise, so DropDownStyle must be set before assignment. Each
        /// assignment adds another subscription.
        /// </summary>
        public ComboBox valCtrl
        {
            get { return _valCtrl; }
            set
            {
                // Set the _valCtrl
                _valCtrl = value;
                // Set the change event to refresh the input...
                if (_valCtrl.DropDownStyle == ComboBoxStyle.DropDownList)
                    _valCtrl.SelectedIndexChanged += input_Changed;
                else
                    _valCtrl.TextChanged += input_Changed;

                // Init the ValuePrevious incase not set by Value Current....
                this.ValuePrevious = _valCtrl.Text;
            }
        }

        /// <summary>
        /// Assigning this panel is what makes isFullyInitalized true.
        /// </summary>
        public Panel pnInput { get; set; }

        //-----------------------------------
        // Process Control Components Fields
        //-----------------------------------
        public pcGnyInputCollection SetAllInputReference {
            set { this._allInputs = value; }
        }

        public pcGnyResultCharCollection SetResultCharsReference
        {
            set { this._resultChars = value; }
        }      

        //---------------------------------------------
        // Helpers to check on certain groups of inputs
        //---------------------------------------------
        private bool isInitalized(emGnyInputs e) { return this._allInputs != null && this._allInputs.Items[e].isFullyInitalized; }
        /// <summary>
        /// Any value other than "N" on the Metric input, including empty text, counts as metric.
        /// </summary>
        public bool isMetric { get { return !isInitalized(emGnyInputs.Metric) || this._allInputs?.Items[emGnyInputs.Metric]?.ValueCurrent != "N"; } }
        /// <summary>
        /// Same rule as isMetric applied to the Natural input: only "N" means not natural.
        /// </summary>
        public bool isNat { get { return !isInitalized(emGnyInputs.Natural) || this._allInputs?.Items[emGnyInputs.Natural]?.ValueCurrent != "N"; } }
        /// <summary>
        /// Membership test on this input's current text, so it is meaningful only on the Species
        /// input; the prevWas variants test ValuePrevious instead.
        /// </summary>
        public bool isSoftwood { get { return libGnyInputs.softwoodSpeciesCodeList.Contains(this.ValueCurrent); } }
        public bool isHardwood { get { return libGnyInputs.hardwoodSpeciesCodeList.Contains(this.ValueCurrent); } }
        public bool prevWasSoftwood { get { return libGnyInputs.softwoodSpeciesCodeList.Contains(this.ValuePrevious); } }
        public bool prevWasHardwood { get  {return libGnyInputs.hardwoodSpeciesCodeList.Contains(this.ValuePrevious); } }

        //--------------
        // Unit methods
        //--------------
        private string toMet(string iVal)
        {
            double val;
            if ((imperialConversionFactor == 1) || !double.TryParse(iVal, out val)) return iVal;
            return (val / imperialConversionFactor).ToString(numFormat);
        }
        /// <summary>
        /// Multiplies by the factor and formats with numFormat. For example, "10" with a factor of
        /// 2 and format "0" gives "20". Text that fails to parse is returned unchanged.
        /// </summary>
        private string toImp(string iVal)
        {
            double val;
            if ((imperialConversionFactor == 1) || !double.TryParse(iVal, out val)) return iVal;
            return (val * imperialConversionFactor).ToString(numFormat);
        }

        //-------------------
        //Private Methods...
        //-------------------
        private void unitSyncActiveValue()
        {
            ValueCurrent = (isMetric ? toMet(ValueCurrent) : toImp(ValueCurrent));
        }
        /// <summary>
        /// Skipped until the panel is bound. It swaps the current list to match isMetric and
        /// refills the dropdown, then writes the old text back so unitSyncActiveValue can convert
        /// it next.
        /// </summary>
        private void unitSyncActiveValueList()
        {
            if (!this.isFullyInitalized) return;

            this.values = this.isMetric ? valuesMetric.ToArray() : valuesImperial.ToArray();
            this.ValuePrevious = this.ValueCurrent;
            this._valCtrl.Items.Clear();
            this._valCtrl.Items.AddRange(this.values.ToArray());
            this.ValueCurrent = this.ValuePrevious;
        }
        
        /// <summary>
        /// The list is swapped before the value is converted so the ValueCurrent setter validates
        /// the converted value against the new list.
        /// </summary>
        public void unitSyncInput()
        {
            unitSyncActiveValueList();
            unitSyncActiveValue();
        } 
        /// <summary>
        /// Only resets the failure colour, leaving any other background colour alone.
        /// </summary>
        private void valClearErrFlag()
        {
            if (_valCtrl.BackColor == this.valFailBgColor)
                _valCtrl.BackColor = this.valPassBgColor;
        }
        private void valSetErrFlag()
        {
            _valCtrl.BackColor = this.valFailBgColor;
        }
        /// <summary>
        /// Shared change handler. Validation failures flag the control and return without raising
        /// the event or updating ValuePrevious, so the next change is still compared with the last
        /// accepted value.
        /// </summary>
        protected void input_Changed(object sender, EventArgs e)
        {
            // Ignores events where the text did not actually change, such as a value being re-set
            // to itself.
            if (this.ValueCurrent == this.ValuePrevious) return;
            if (_allInputs.inputsUpdating) return; //stops update loop for chained update events, may be cleaner ways to handle this but this is fairly simple.
            // While this flag is set, text written into other inputs' controls below does not run
            // their own rules. Every return path must clear it, as each early return does.
            _allInputs.inputsUpdating = true;
            valClearErrFlag();
            // Plot must be a whole number; anything else is flagged and the change is not
            // propagated.
            if (name == "Plot")
            {
                int temp;
                if (!int.TryParse(_valCtrl.Text, out temp))
                {
                    valSetErrFlag();
                    _allInputs.inputsUpdating = false;
                    return;
                }
                else
                    this._valCtrl.SelectionLength = 0;
            }
            //Do with all valCtrl inputs
            if (name == "Metric" && this.ValueCurrent != this.ValuePrevious)
            {
                updateUnits();
            }
            if (name == "Natural")
            {
                updateState();
            }
            if (name == "Species")
            {
                updateSpecies();
            }
            // Choosing the "<SiteIndex>" entry hands entry over to the SiteIndex input. Any other
            // text must parse and lie within the numeric range of the list; for example, "16" is
            // rejected when the largest numeric entry is 15.
            if (name == "LandCap")
            {
                if (this._valCtrl.Text == "<SiteIndex>")
                {
                    switchLcSi(false);
                }
                else
                {
                    double tempVal;
                    if (!Double.TryParse(_valCtrl.Text, out tempVal) || tempVal < getMinValue() || tempVal > getMaxValue())
                    {
                        valSetErrFlag();
                        _allInputs.inputsUpdating = false;
                        return;                        
                    }
                }
            }            
            // Mirror of the LandCap rule: "<LandCapibility>" hands entry back to LandCap, and
            // other text is range-checked.
            if (name == "SiteIndex")
            {
                if (this._valCtrl.Text == "<LandCapibility>")
                {
                    switchLcSi(true);
                }
                else
                {
                    double tempVal;
                    if (!Double.TryParse(_valCtrl.Text, out tempVal) || tempVal < getMinValue() || tempVal > getMaxValue())
                    {
                        valSetErrFlag();
                        _allInputs.inputsUpdating = false;
                        return;
                    }
                }
            }
            // Both spacing inputs are checked only against their own list's numeric range.
            if (name == "SpacingX" || name == "SpacingY")
            {
                //Validate new value...
                double tempVal;
                if (!Double.TryParse(_valCtrl.Text, out tempVal) || tempVal < getMinValue() || tempVal > getMaxValue())
                {
                    valSetErrFlag();
                    _allInputs.inputsUpdating = false;
                    return;
                }
            }
            // A non-numeric rotation age is replaced by the default rather than flagged.
            if (name == "RotationAge")
            {
                double tempVal;
                if (!Double.TryParse(_valCtrl.Text, out tempVal))
                    _valCtrl.Text = this.defaultValue;
            }
            // Non-numeric text is normalised to "none", which clears every treatment. A real age
            // limits TreatmentAge2 to later ages, then enables either the PCT path or the
            // basal-area removal path, and finally pushes RotationAge out if needed.
            if (name == "TreatmentAge1")
            {
                
                double tempVal;
                if(!Double.TryParse(_valCtrl.Text, out tempVal))
                    _valCtrl.Text = "none";

                if (_valCtrl.Text == "none")
                {               
                    clearAllTreatments();
                }
                else
                {
                    // The exclusive lower bound means TreatmentAge2 can only offer ages strictly
                    // greater than this one.
                    _allInputs.Items[emGnyInputs.TreatmentAge2].valuesReloadToCombobox(this.getValAsInt, -1.0);
                    _allInputs.Items[emGnyInputs.TreatmentAge2].Enabled = true;
                    // Natural stands treated before age 20 get PCTSpacing in place of
                    // BARem1/Ct1TrailAdj; a non-numeric PCTSpacing is replaced by its default.
                    if (_allInputs.Items[emGnyInputs.Natural].valCtrl.Text == "Y" && this.getValAsInt < 20) //Switch
                    {
                        _allInputs.Items[emGnyInputs.PCTSpacing].Enabled = true;
                        if(!Double.TryParse(_allInputs.Items[emGnyInputs.PCTSpacing].valCtrl.Text, out var tD))
                            _allInputs.Items[emGnyInputs.PCTSpacing].ValueSetDefault();
                        _allInputs.Items[emGnyInputs.BARem1].Enabled = false;
                        _allInputs.Items[emGnyInputs.Ct1TrailAdj].Enabled = false;
                    }
                    else
                    {
                        _allInputs.Items[emGnyInputs.BARem1].Enabled = true;
                        _allInputs.Items[emGnyInputs.Ct1TrailAdj].Enabled = true;
                        if(!Double.TryParse(_allInputs.Items[emGnyInputs.BARem1].valCtrl.Text, out var tD))
                            _allInputs.Items[emGnyInputs.BARem1].ValueSetDefault();
                        _allInputs.Items[emGnyInputs.PCTSpacing].Enabled = false;
                    }
                    // Minimum gap between treatment and rotation: 15 years for natural stands; for
                    // planted ones 5 when SiteIndex > 21 or LandCap > 10, 10 when SiteIndex > 17
                    // or LandCap > 6, else 15. A placeholder in either control parses as 0 and so
                    // does not count toward these thresholds.
                    int treatmentPeriodLength = 15;
                    if (_allInputs.Items[emGnyInputs.Natural].valCtrl.Text == "N") //Switch
                    {
                        if (_allInputs.Items[emGnyInputs.SiteIndex].getValAsDouble > 21.0 || _allInputs.Items[emGnyInputs.LandCap].getValAsDouble > 10.0)
                            treatmentPeriodLength = 5;
                        else if (_allInputs.Items[emGnyInputs.SiteIndex].getValAsDouble > 17.0 || _allInputs.Items[emGnyInputs.LandCap].getValAsDouble > 6.0)
                            treatmentPeriodLength = 10;
                        else
                            treatmentPeriodLength = 15;
                    }
                    // Example: planted, SiteIndex 19, LandCap 5, treatment at 30 gives a period of
                    // 10, so a rotation age of 35 is raised to 40.
                    if (_allInputs.Items[emGnyInputs.RotationAge].getValAsInt < (this.getValAsInt + treatmentPeriodLength))
                        _allInputs.Items[emGnyInputs.RotationAge].ValueCurrent = (this.getValAsInt + treatmentPeriodLength).ToString();
                }
                // PCTSpacing may have been enabled or disabled above, which changes the volume
                // method choices.
                this.updateVolCalcMethod();
            }
            // Normalises non-numeric text to "none". "none" disables and clears the second
            // treatment's inputs and lifts the upper bound on TreatmentAge1; a real age enables
            // them, limits TreatmentAge1 to earlier ages and applies the same rotation-age push as
            // the first treatment.
            if (name == "TreatmentAge2")
            {
                double tempVal;
                if(!Double.TryParse(_valCtrl.Text, out tempVal))
                        _valCtrl.Text = "none";

                if (_valCtrl.Text == "none")
                {
                    _allInputs.Items[emGnyInputs.BARem2].Enabled = false;
                    _allInputs.Items[emGnyInputs.Ct2TrailAdj].Enabled = false;
                    _allInputs.Items[emGnyInputs.BARem2].valCtrl.Text = "none";
                    _allInputs.Items[emGnyInputs.TreatmentDbh2].valCtrl.Text = "none";
                    _allInputs.Items[emGnyInputs.TreatmentAge1].valuesReloadToCombobox();
                }
                else
                {
                    if(!Double.TryParse(_allInputs.Items[emGnyInputs.BARem2].valCtrl.Text, out var tD))
                        _allInputs.Items[emGnyInputs.BARem2].ValueSetDefault();
                    _allInputs.Items[emGnyInputs.BARem2].Enabled = true;
                    _allInputs.Items[emGnyInputs.Ct2TrailAdj].Enabled = true;
                    _allInputs.Items[emGnyInputs.TreatmentAge1].valuesReloadToCombobox(-1.0, this.getValAsInt);
                    int treatmentPeriodLength = 15;
                    if (_allInputs.Items[emGnyInputs.Natural].valCtrl.Text == "N") //Switch
                    {
                        if (_allInputs.Items[emGnyInputs.SiteIndex].getValAsDouble > 21.0 || _allInputs.Items[emGnyInputs.LandCap].getValAsDouble > 10.0)
                            treatmentPeriodLength = 5;
                        else if (_allInputs.Items[emGnyInputs.SiteIndex].getValAsDouble > 17.0 || _allInputs.Items[emGnyInputs.LandCap].getValAsDouble > 6.0)
                            treatmentPeriodLength = 10;
                        else
                            treatmentPeriodLength = 15;
                    }
                    if (_allInputs.Items[emGnyInputs.RotationAge].getValAsInt < (this.getValAsInt + treatmentPeriodLength))
                        _allInputs.Items[emGnyInputs.RotationAge].ValueCurrent = (this.getValAsInt + treatmentPeriodLength).ToString();
                }
            }
            // In a natural stand, clearing BARem1 switches the first treatment to PCT, and
            // PCTSpacing is filled with its default if it was "none".
            if (name == "BARem1" && this._valCtrl.Text == "none" && _allInputs.Items[emGnyInputs.Natural].valCtrl.Text == "Y")
            {
                _allInputs.Items[emGnyInputs.BARem1].Enabled = false;
                _allInputs.Items[emGnyInputs.Ct1TrailAdj].Enabled = false;
                _allInputs.Items[emGnyInputs.PCTSpacing].Enabled = true;
                // The nested if/else is the whole body of this if. On the imperial side the metric
                // default is converted and formatted by hand with the input's numFormat.
                if (_allInputs.Items[emGnyInputs.PCTSpacing].valCtrl.Text == "none")
                    if (_allInputs.Items[emGnyInputs.Metric].valCtrl.Text == "Y")
                    {
                        _allInputs.Items[emGnyInputs.PCTSpacing].valCtrl.Text = (_allInputs.Items[emGnyInputs.PCTSpacing].defaultValue);
                    }
                    else {
                        _allInputs.Items[emGnyInputs.PCTSpacing].valCtrl.Text = (_allInputs.Items[emGnyInputs.PCTSpacing].defaultValueAsDoubleImperial).ToString(_allInputs.Items[emGnyInputs.PCTSpacing].numFormat);
                    }
                    
            }
            // A non-numeric BARem2 is treated as dropping the second treatment: the control is set
            // to "none", disabled, and TreatmentAge2 is set to "none".
            if (name == "BARem2") { 
                double tempVal;
                if (!Double.TryParse(_valCtrl.Text, out tempVal))
                {
                    _valCtrl.Text = "none";
                    _valCtrl.Enabled = false;
                    _allInputs.Items[emGnyInputs.TreatmentAge2].valCtrl.Text = "none";
                }
            }
            // Reverse of the BARem1 rule: clearing PCTSpacing in a natural stand re-enables BARem1
            // and Ct1TrailAdj, fills BARem1 with its default if empty, and refreshes the volume
            // methods.
            if (name == "PCTSpacing" && _valCtrl.Text == "none" && _allInputs.Items[emGnyInputs.Natural].valCtrl.Text == "Y")
            { 
                _allInputs.Items[emGnyInputs.PCTSpacing].Enabled = false;
                _allInputs.Items[emGnyInputs.BARem1].Enabled = true;
                _allInputs.Items[emGnyInputs.Ct1TrailAdj].Enabled = true;
                if(_allInputs.Items[emGnyInputs.BARem1].valCtrl.Text == "none")
                    _allInputs.Items[emGnyInputs.BARem1].valCtrl.Text = _allInputs.Items[emGnyInputs.BARem1].defaultValue;
               this.updateVolCalcMethod();
            }
            // Stocking text must parse and stay within the list's numeric range.
            if (name == "Stocking") 
            {
                //Validate new value...
                double tempVal;
                if (!Double.TryParse(_valCtrl.Text, out tempVal) || tempVal < getMinValue() || tempVal > getMaxValue())
                {
                    valSetErrFlag();
                    _allInputs.inputsUpdating = false;
                    return;
                }
            }
            // Unless the collection suppresses events, dependent static inputs are refreshed
            // first, then subscribers receive the label text, old value, new value and time. This
            // reads labCtrl, so a label must be bound.
            if (!this._allInputs.supressInputChangedEvent)
            {
                this._allInputs.UpdateStaticCharacteristicInputs();
                pcGnyInputChangedEventArgs inputEventData = new pcGnyInputChangedEventArgs(this.labCtrl.Text, this.ValuePrevious, this.ValueCurrent, DateTime.Now);
                this.OnGnyInputChanged(inputEventData);
            }

            // Commits the accepted text as the new baseline and clears any highlighted selection
            // before releasing the re-entry flag.
            this.ValuePrevious = this._valCtrl.Text;
            this._valCtrl.SelectionLength = 0;
            _allInputs.inputsUpdating = false;
        }

        /// <summary>
        /// Inputs with a factor of 1 look the same in both systems, so only the others are
        /// re-synced.
        /// </summary>
        private void updateUnits()
        {
            //Switch values in static parameters
            foreach (pcGnyInput igi in _allInputs.Items.Values)
            {
                if (igi.imperialConversionFactor != 1.0)
                    igi.unitSyncInput();
            }
        }

        /// <summary>
        /// Applies the consequences of the Natural input. Switching either way first clears all
        /// treatments. Natural stands disable spacing, force PPEStockAdj to "N" and keep rotation
        /// at 80 or more; planted stands require a softwood species, re-enable spacing and PPE
        /// options and cap rotation at 60.
        /// </summary>
        private void updateState()
        {
            pcGnyInput iInput = _allInputs.Items[emGnyInputs.Natural];

            //Switching to... clear all treatments.
            clearAllTreatments();            

            if (iInput.ValueCurrent == "Y")
            {
                _allInputs.Items[emGnyInputs.SpacingX].Enabled = false;
                _allInputs.Items[emGnyInputs.SpacingY].Enabled = false;
                // PCTSpacing is enabled only if TreatmentAge1 still holds an integer age.
                if (Int32.TryParse(_allInputs.Items[emGnyInputs.TreatmentAge1].valCtrl.Text, out var selTr1Age))
                    _allInputs.Items[emGnyInputs.PCTSpacing].Enabled = true;
                    
                // The current PPEStockAdj value is parked before being forced to "N", so the
                // planted branch can restore "Y" later.
                _allInputs.Items[emGnyInputs.PPEStockAdj].ValueStateChangeHolding = _allInputs.Items[emGnyInputs.PPEStockAdj].ValueCurrent;
                _allInputs.Items[emGnyInputs.PPEStockAdj].ValueCurrent = "N";
                _allInputs.Items[emGnyInputs.PPEStockAdj].Enabled = false;
                _allInputs.Items[emGnyInputs.PltPostEstabStkModel].Enabled = false;

                updateVolCalcMethod();

                // The rotation control text is written directly, so RotationAge's own handler is
                // held off by inputsUpdating and its ValuePrevious is left as it was.
                if (Int32.TryParse(_allInputs.Items[emGnyInputs.RotationAge].valCtrl.Text, out var selRotationAge) && selRotationAge < 80)
                    _allInputs.Items[emGnyInputs.RotationAge].valCtrl.Text = "80";
            }
            else
            {
                // Planted stands need a softwood species; any other selection is replaced by "RS".
                if (!_allInputs.Items[emGnyInputs.Species].isSoftwood)
                    _allInputs.Items[emGnyInputs.Species].ValueCurrent = "RS";
                _allInputs.Items[emGnyInputs.SpacingX].Enabled = true;
                _allInputs.Items[emGnyInputs.SpacingY].Enabled = true;
                _allInputs.Items[emGnyInputs.PCTSpacing].Enabled = false;

                if (Double.TryParse(_allInputs.Items[emGnyInputs.SpacingX].ValueCurrent, out var tempSpcx) && Double.TryParse(_allInputs.Items[emGnyInputs.SpacingY].ValueCurrent, out var tempSpcy))
                {
                    // Both spacings are validated against SpacingX's range, and if either is out
                    // of range or non-numeric, both are reset to defaults together.
                    double maxVal = _allInputs.Items[emGnyInputs.SpacingX].getMaxValue();
                    double minVal = _allInputs.Items[emGnyInputs.SpacingX].getMinValue();
                    //Validate new value...
                    if (tempSpcx < minVal || tempSpcy < minVal || tempSpcx > maxVal || tempSpcy > maxVal)
                    { 
                        this._allInputs.Items[emGnyInputs.SpacingX].ValueSetDefault();
                        this._allInputs.Items[emGnyInputs.SpacingY].ValueSetDefault();
                    }
                }
                else
                { 
                    this._allInputs.Items[emGnyInputs.SpacingX].ValueSetDefault();
                    this._allInputs.Items[emGnyInputs.SpacingY].ValueSetDefault();
                }

                updateVolCalcMethod();
                
                if (_allInputs.Items[emGnyInputs.PPEStockAdj].ValueStateChangeHolding == "Y")
                    _allInputs.Items[emGnyInputs.PPEStockAdj].ValueCurrent = "Y";
                _allInputs.Items[emGnyInputs.PPEStockAdj].Enabled = true;
                _allInputs.Items[emGnyInputs.PltPostEstabStkModel].Enabled = true;
                if (Int32.TryParse(_allInputs.Items[emGnyInputs.RotationAge].valCtrl.Text, out var selRotationAge) && selRotationAge > 60)
                    _allInputs.Items[emGnyInputs.RotationAge].valCtrl.Text = "60";
            }
        }

        /// <summary>
        /// Handles a Species change. Group entries "[Softwood]" and "[Hardwood]" are replaced by
        /// "RS" and "SM", and a hardwood choice forces a natural stand. When the species group
        /// changes, the LandCap and SiteIndex lists and defaults are rebuilt.
        /// </summary>
        private void updateSpecies()
        {
            pcGnyInput iInput = _allInputs.Items[emGnyInputs.Species];
            if (iInput._valCtrl.Text == "[Softwood]")
                iInput._valCtrl.Text = "RS";
            if (iInput._valCtrl.Text == "[Hardwood]")
                iInput._valCtrl.Text = "SM";

            var newSpType = iInput.isSoftwood ? "SW" : (this.isHardwood ? "HW" : "");
            var prevSpType = iInput.prevWasSoftwood ? "SW" : (iInput.prevWasHardwood ? "HW" : "");
            // newSpType and prevSpType are "SW", "HW" or empty; any difference between them counts
            // as a group change.
            bool spTypeChange = newSpType != prevSpType;
            // Natural's own handler is held off while inputsUpdating is set, so updateState is
            // called here explicitly after forcing "Y".
            if (newSpType == "HW" && _allInputs.Items[emGnyInputs.Natural]._valCtrl.Text == "N")
            {   //Hardwood natural stand is default
                _allInputs.Items[emGnyInputs.Natural].ValueCurrent = "Y";
                this.updateState();
            }
            updateVolCalcMethod();
            pcGnyInput iLc = _allInputs.Items[emGnyInputs.LandCap];
            pcGnyInput iSi = _allInputs.Items[emGnyInputs.SiteIndex];
            // The new lists are built from CreateItemList patterns that include the placeholder
            // entry for switching between the two inputs. They are written to values only, and
            // each control's text is reset to the converted default.
            if (spTypeChange)
            {
                if (newSpType == "HW")
                {
                    iLc.defaultValueMetric = "3.0";
                    iLc.values = libGnyInputs.CreateItemList("<SiteIndex>+|1:5:0.5|", iLc.numFormat).ToArray();
                    iSi.defaultValueMetric = "15.00";
                    iSi.values = libGnyInputs.CreateItemList("<LandCapibility>+|10:28:1.00|", iSi.numFormat).ToArray();
                }
                else
                {
                    iLc.defaultValueMetric = "5.0";
                    iLc.values = libGnyInputs.CreateItemList("<SiteIndex>+|1:15:0.5|", iLc.numFormat).ToArray();
                    iSi.defaultValueMetric = "15.00";
                    iSi.values = libGnyInputs.CreateItemList("<LandCapibility>+|10:40:1.00|", iSi.numFormat).ToArray();
                }
                //LC
                iLc.valCtrl.Items.Clear();
                iLc.valCtrl.Items.AddRange(iLc.values);
                iLc.valCtrl.Text = iLc.defaultValue;
                //SI
                iSi.valCtrl.Items.Clear();
                iSi.valCtrl.Items.AddRange(iSi.values);
                iSi.valCtrl.Text = iSi.defaultValue;
            }
        }
       
        /// <summary>
        /// Makes one of LandCap/SiteIndex editable and the other read-only. If the input being
        /// disabled is showing the switch placeholder, its previous value is restored so the
        /// placeholder is not left as its value.
        /// </summary>
        public void switchLcSi(bool toLc)
        {
            pcGnyInput iLc = _allInputs.Items[emGnyInputs.LandCap];
            pcGnyInput iSi = _allInputs.Items[emGnyInputs.SiteIndex];
            if (toLc)
            {
                if (iSi.valCtrl.Text == "<LandCapibility>")
                {
                    iSi.ValueCurrent = iSi.ValuePrevious;
                    // Reached from the SiteIndex handler, so valCtrl here is SiteIndex's own
                    // control. BeginInvoke queues the text reset to run after the current event
                    // handling returns, repeating the restore once the selection event is over.
                    valCtrl.BeginInvoke((System.Windows.Forms.MethodInvoker)(() => { valCtrl.Text = iSi.ValuePrevious; }));
                }
                iSi.Enabled = false;
                iLc.Enabled = true;            
            }
            else
            {
                if (iLc.valCtrl.Text == "<SiteIndex>")
                {
                    iLc.ValueCurrent = iLc.ValuePrevious;
                    // Same deferred restore for LandCap when called from the LandCap handler.
                    valCtrl.BeginInvoke((System.Windows.Forms.MethodInvoker)(() => { valCtrl.Text = iLc.ValuePrevious; }));
                }
                iLc.Enabled = false;
                iSi.Enabled = true;
            }
        }

        /// <summary>
        /// Disables every input that depends on a first treatment and rebuilds both treatment-age
        /// lists. For planted stands the first treatment age must be above 15; natural stands are
        /// not bounded. All treatment texts are then set to "none".
        /// </summary>
        private void clearAllTreatments()
        {
            this._allInputs.Items[emGnyInputs.BARem1].Enabled = false;
            this._allInputs.Items[emGnyInputs.PCTSpacing].Enabled = false;
            this._allInputs.Items[emGnyInputs.Ct1TrailAdj].Enabled = false;
            this._allInputs.Items[emGnyInputs.TreatmentAge2].Enabled = false;
            this._allInputs.Items[emGnyInputs.BARem2].Enabled = false;
            this._allInputs.Items[emGnyInputs.Ct2TrailAdj].Enabled = false;

            //Reset lists for treatment Inputs....
            this._allInputs.Items[emGnyInputs.TreatmentAge1].valuesReloadToCombobox(this.isNat ? -1 : 15, -1.0);
            this._allInputs.Items[emGnyInputs.TreatmentAge2].valuesReloadToCombobox();

            this._allInputs.Items[emGnyInputs.TreatmentAge1].valCtrl.Text = "none";
            this._allInputs.Items[emGnyInputs.BARem1].valCtrl.Text = "none";
            this._allInputs.Items[emGnyInputs.PCTSpacing].valCtrl.Text = "none";
            this._allInputs.Items[emGnyInputs.TreatmentAge2].valCtrl.Text = "none";
            this._allInputs.Items[emGnyInputs.BARem2].valCtrl.Text = "none";
            this._allInputs.Items[emGnyInputs.TreatmentDbh1].valCtrl.Text = "none";
            this._allInputs.Items[emGnyInputs.TreatmentDbh2].valCtrl.Text = "none";

            //Update volCalc Method inputs...
            this.updateVolCalcMethod();
        }
        /// <summary>
        /// Rebuilds the VolCalcMethod choices in one of three cases. Planted stands get every
        /// method, with "prdYldWeisRatioEq" used when empty. Natural softwood stands with PCT
        /// enabled and the option flag set get every method, with a "prd" method forced. All other
        /// stands lose entries containing "prd", and "yldWeis" is used when the text is empty or
        /// still names a removed method.
        /// </summary>
        private void updateVolCalcMethod()
        {
            pcGnyInput iVolCalc = _allInputs.Items[emGnyInputs.VolCalcMethod];
            // Clearing the items does not clear the text, so the checks below decide whether the
            // existing text can stay.
            iVolCalc.valCtrl.Items.Clear();
            if (!this._allInputs.Items[emGnyInputs.Natural].isNat)
            {
                iVolCalc.valCtrl.Items.AddRange(iVolCalc.values);
                if (iVolCalc.valCtrl.Text == "")
                    iVolCalc.valCtrl.Text = "prdYldWeisRatioEq";
            }
            else if (gnyOptions.EnablePctProductsUsingPltRatioEquations && this._allInputs.Items[emGnyInputs.PCTSpacing].Enabled && this._allInputs.Items[emGnyInputs.Species].isSoftwood)
            {
                iVolCalc.valCtrl.Items.AddRange(iVolCalc.values);
                if (iVolCalc.valCtrl.Text == "" || !iVolCalc.valCtrl.Text.Contains("prd"))
                    iVolCalc.valCtrl.Text = "prdYldWeisRatioEq";
            }
            else
            {
                iVolCalc.valCtrl.Items.AddRange(iVolCalc.values.Where(x => !x.Contains("prd")).ToArray());
                if (iVolCalc.valCtrl.Text == "" || iVolCalc.valCtrl.Text.Contains("prd"))
                    iVolCalc.valCtrl.Text = "yldWeis";
            }
        }

    }
}
