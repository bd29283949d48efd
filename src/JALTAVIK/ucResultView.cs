/*
 * Shows one growth and yield model run as a line chart (chtResults) and a table (dgvOut), with
 * checked list boxes that pick which utilization levels and stand characteristics appear. Table
 * columns and chart series are named by joining a utilization and a characteristic (for example
 * "Merch" + "Volume" = "MerchVolume"); columns and series of a compared saved run add "(runName)".
 * xUpdateResults rebuilds both views from gnyResultChars.GetResultAsDatatable, then
 * updateResultViewColumns sets visibility from the check boxes and updateChartScale fits the Y
 * axis. The owner must assign gnyResultChars, gnyRunResult and gnyToolTip before the control
 * loads, because the Load handler uses them without null checks. Run comparison keeps saved runs
 * in gnySavedRunResult; they are added by drag-drop and removed through a context menu.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GnyAppBase;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace JALTAVIK
{
	public partial class ucResultView : System.Windows.Forms.UserControl {
		
		// added to clarify results in the graph
		private class pcChtDataPointHolder 
		{
			/// <summary>
			/// The series point being highlighted; its marker is changed while the mouse is over
			/// it.
			/// </summary>
			public DataPoint point;
			/// <summary>
			/// The marker style before highlighting, written back when the mouse moves on.
			/// </summary>
			public MarkerStyle origionalMarkerStyle;
			public int markerSize;
			/// <summary>
			/// Takes the point's current marker style and size before chtResults_MouseMove changes
			/// them to a diamond of size 15.
			/// </summary>
			public pcChtDataPointHolder(DataPoint p) 
			{
				point = p;
				origionalMarkerStyle = p.MarkerStyle;
				markerSize = p.MarkerSize;
			}
		}

		/// <summary>
		/// The last point highlighted by chtResults_MouseMove, or null before the first hit; the
		/// next mouse move restores its marker and clears its label.
		/// </summary>
		private pcChtDataPointHolder _prevPoint = null;

		#region Local Variables/Serialized Objects
        public frMain gnyMainView;
        /// <summary>
        /// A shared menu owned by the caller; it is cleared and refilled on each right-click in the
        /// run compare list, and when it is null that right-click does nothing.
        /// </summary>
        public ContextMenu gnyContextMenu;
        /// <summary>
        /// A shared tooltip; its Tag holds the index of the list item whose description is showing,
        /// so the MouseMove handlers can hide it once the pointer leaves that item.
        /// </summary>
        public ToolTip gnyToolTip;

        /// <summary>
        /// Decides which characteristics and utilizations are enabled, builds the result tables and
        /// supplies each series' colour, number format and units.
        /// </summary>
        public pcGnyResultCharCollection gnyResultChars;
        /// <summary>
        /// The run being displayed; its ResultTable feeds both the table and the chart.
        /// </summary>
        public pcGnyResult gnyRunResult;
        /// <summary>
        /// Saved runs keyed by scenario name, shown next to the current run when comparison is on;
        /// xRunCompareInit creates it if it is still null.
        /// </summary>
        public pcGnyResultCollection gnySavedRunResult;

        /// <summary>
        /// A snapshot of check states under the keys "util", "chrs" and "runs", each a list of
        /// bools by item index; xTransferResultViewOptionChecks fills it and the Load handler
        /// replays it.
        /// </summary>
        private Dictionary<string, List<bool>> gnyResultOptionsCheckedState;

		/// <summary>
		/// When true, the table leaves out compared-run columns, while the chart always gets them;
		/// the "Filter Data" combo box switches it and rebuilds the results.
		/// </summary>
		bool rt_SupressRunCompareColumns = true;

		#endregion

		#region Initialization

		/// <summary>
		/// All other setup waits for the Load event, since the fields that drive the lists are
		/// assigned after construction.
		/// </summary>
		public ucResultView(){
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Fills the option lists, attaches the description tooltips, restores or sets default
		/// checks, sets up the chart and toolstrips, draws any result already present, and hides
		/// the run compare widgets.
		/// </summary>
		private void ucResultView_Load(object sender, EventArgs e) {
              #region Prep UI Controls

			// updated GUI Controls
            clbUtilization.Items.Clear();
            // ckAddUtilization does not check for duplicates, so the list is cleared just before
            // it runs.
            ckAddUtilization();
            // IndexFromPoint returns -1 when the pointer is over no item, which also differs from
            // the stored index and hides the tooltip.
            clbUtilization.MouseMove += (s1,e1) => {
				var itemMouseIndex = (s1  as CheckedListBox).IndexFromPoint(e1.Location);
				if (gnyToolTip.Tag != null && (int)gnyToolTip.Tag != itemMouseIndex) gnyToolTip.Active = false;
			};
			// A right-click on an item shows its description; other buttons fall through to
			// CheckOnClick and the MouseUp handler.
			clbUtilization.MouseDown += (s1, e1) => {
				if (e1.Button != MouseButtons.Right) 
					return;
            	var o = s1 as CheckedListBox;
				var itemIndex = o.IndexFromPoint(e1.Location);
				// A click in empty space below the items gives -1 and shows nothing.
				if (itemIndex < 0) return;

				gnyToolTip.Active = true;
				// Stores the index so the MouseMove handler can tell when the pointer leaves this
				// item.
				gnyToolTip.Tag = itemIndex;
				string s = o.Items[itemIndex].ToString();

				emGnyCharsUtil e2;
				// Item text that parses as an emGnyCharsUtil value with a known description is
				// replaced by that description; any other text is shown as it is.
				if(Enum.TryParse(s, out e2) && libGnyResultCharacteristics.baseUtilizationCharacteristicsDescriptions.ContainsKey(e2)){
				    s = libGnyResultCharacteristics.baseUtilizationCharacteristicsDescriptions[e2];
                    s = libGnyResultCharacteristics.DescriptionTrimmer(s);
				}
                gnyToolTip.Show(s, o);
			};

            // Overrides the designer's column width of 80 and replaces its fixed item list with
            // the enabled characteristics, in the order base, products, carbon.
            clbStandCharacteristics.Items.Clear();
            clbStandCharacteristics.ColumnWidth = 83;
            ckAddStandCharBase();
            ckAddStandCharProducts();
            ckAddStandCharCarbon();
			clbStandCharacteristics.MouseMove += (s1,e1) => {
				var itemMouseIndex = (s1  as CheckedListBox).IndexFromPoint(e1.Location);
				if (gnyToolTip.Tag != null && (int)gnyToolTip.Tag != itemMouseIndex) gnyToolTip.Active = false;
			};
			// Works like the utilization handler, but adds the unit of area for the run and the
			// unit lines of the characteristic.
			clbStandCharacteristics.MouseDown += (s1, e1) => {
				if (e1.Button != MouseButtons.Right) 
					return;
                var o = s1 as CheckedListBox;
				var itemIndex = o.IndexFromPoint(e1.Location);
				if (itemIndex < 0) return;

				gnyToolTip.Active = true;
				gnyToolTip.Tag = itemIndex;
				string s = o.Items[itemIndex].ToString();

				emGnyCharsStand estand;
				if (Enum.TryParse(s, out estand) && libGnyResultCharacteristics.baseStandCharacteristicsDescriptions.ContainsKey(estand)){
					s = libGnyResultCharacteristics.baseStandCharacteristicsDescriptions[estand];
					// The placeholder "unit area (ha|ac)" becomes "hectare" or "acre" for the
					// run's unit type; any other unit type leaves it unchanged.
					if(s.Contains("unit area (ha|ac)")){
						switch(gnyRunResult.GetUnitType){
							case emUnitType.Metric:
								s = s.Replace("unit area (ha|ac)", "hectare");
							break;
							case emUnitType.Imperial:
								s = s.Replace("unit area (ha|ac)", "acre");
							break;
						}
					}
					s = libGnyResultCharacteristics.DescriptionTrimmer(s);
                    // Unit description lines, when present, are added after a blank line.
                    var k = libGnyResultCharacteristics.baseCharacteristics.Where(c => c.estandCharacteristic == estand).FirstOrDefault();
					if (k != null) {
						var r = k.GetDescriptionUnit(gnyRunResult.GetUnitType);
						if (r.Count > 0) {
							s += Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, r);
						}
                    }
                }
                gnyToolTip.Show(s, o);
			};


			// restore selected checked items
			if (gnyResultOptionsCheckedState == null){
                // With no saved snapshot the defaults are Merch and Volume; each is checked only
                // if present, since an item appears only when gnyResultChars enables it.
                for(int i=0; i<clbUtilization.Items.Count; i++){
                    if(new []{"Merch"}.Contains(clbUtilization.Items[i].ToString()))
                        clbUtilization.SetItemChecked(i, true);
                }

                for(int i=0; i<clbStandCharacteristics.Items.Count; i++){
                    if(new []{"Volume"}.Contains(clbStandCharacteristics.Items[i].ToString()))
                        clbStandCharacteristics.SetItemChecked(i, true);
                }
			}else{
				// Restores by index, so it relies on the lists holding the same items in the same
				// order as when xTransferResultViewOptionChecks read them.
				for(int i=0; i<clbUtilization.Items.Count; i++){
					if(gnyResultOptionsCheckedState["util"][i])
						clbUtilization.SetItemChecked(i, true);
				}
				// Filters the stand list to the checked utilizations before the saved stand
				// indexes are applied, so those indexes refer to the same filtered list.
				updateVisibleStandCharCheckBoxes();

				for(int i=0; i<clbStandCharacteristics.Items.Count; i++){
					if(gnyResultOptionsCheckedState["chrs"][i]){
						clbStandCharacteristics.SetItemChecked(i, true);
					}
				}

				// Saved run checks are applied only if the compare group is already visible,
				// because "runs" is stored only under that same condition.
				if(this.gbResultRunCompare.Visible){
					for(int i=0; i<clbResultRunCompare.Items.Count; i++){
						if(gnyResultOptionsCheckedState["runs"][i]){
							clbResultRunCompare.SetItemChecked(i, true);
						}
					}
				}

			}

			// init check state so that UI matches the inputs
			updateVisibleStandCharCheckBoxes();
			
			// set the general attributes of the inputs used rich text box
            this.rtbInputsUsed.WordWrap = true;
            // The designer made this box single-line with no scroll bars; at runtime it wraps and
            // scrolls vertically.
            this.rtbInputsUsed.Multiline = true;
            this.rtbInputsUsed.ScrollBars = RichTextBoxScrollBars.Vertical;

            // write all the inputs used to the inputs used text box
            StringBuilder sInputLineNonDefaults = new StringBuilder();
            sInputLineNonDefaults.Append(@"{\rtf1\ansi");

            foreach (pcGnyInput i in libGnyInputs.baseInputs.Values){
                if (i.Enabled == true && i.defaultValue != "none"){
                    sInputLineNonDefaults.Append(@"\b " + i.name.Trim() + @" : \b0 ");
                    sInputLineNonDefaults.Append(i.defaultValue);
                    sInputLineNonDefaults.Append(", ");
                }
            }
            sInputLineNonDefaults.Append(@"}");

			// standardize the toolstrip layout
			initChartToolstrip();

			#endregion

			// Setup the chart area attributes
			chtResults.MouseMove += new MouseEventHandler(chtResults_MouseMove);
            // The designer's placeholder series is removed; xUpdateResults adds one series per
            // result column.
            chtResults.Series.Clear();
            // The name "gnyModel" is used by xUpdateResults, updateChartScale and the mouse hit
            // test, so all of them must change with it.
            chtResults.ChartAreas[0].Name = "gnyModel";
            chtResults.ChartAreas[0].AxisX.Title = "Stump Age (years)";
            chtResults.ChartAreas[0].AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chtResults.ChartAreas[0].AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            
			// setup chart area's legends
            chtResults.Legends[0].Enabled = true;
            // The legend is docked below the plot area and drawn outside it, so it never covers
            // lines.
            chtResults.Legends[0].Docking = Docking.Bottom;
            chtResults.Legends[0].DockedToChartArea = chtResults.ChartAreas[0].Name;
            chtResults.Legends[0].IsDockedInsideChartArea = false;

			// Ctrl+C and the first copy button include headers; the second button switches this
			// off only while it copies.
			dgvOut.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;

 			// A result table is drawn only when one is already set; otherwise the first
 			// xUpdateResults call comes from the owner.
 			if (gnyRunResult != null && gnyRunResult.ResultTable != null) {
				xUpdateResults();
			}

			// Runs after the first xUpdateResults, so the combo box's starting selection, which is
			// set before its handler is attached, does not trigger another rebuild.
			initTableToolstrip();

			// Ensure run compare widgets are not visible to start out
			gbResultRunCompare.Visible = false;
			// The designer leaves Panel2 open; it is collapsed here, and xRunCompareInit(true)
			// opens it again.
			scDisplayOpts.Panel2Collapsed = true;
			scResults.SplitterDistance -= 25;	// start results table view a little higher to use extra space saved from not drawing the run compare options
			
			
			// Setup run compare drag-drop on the UI
			clbResultRunCompare.AllowDrop = true;
			// Right-click removal, drag-over acceptance and drop all apply to the run compare list
			// only.
			clbResultRunCompare.MouseDown += new MouseEventHandler(clbResultRunCompare_MouseDown);
			clbResultRunCompare.DragEnter += new DragEventHandler(clbResultRunCompare_DragEnter);
			clbResultRunCompare.DragDrop += new DragEventHandler(clbResultRunCompare_DragDrop);
			// end of run comparision related UI features

             scResults.SplitterDistance = 140;
        }

        #region Stand/Utilization Characteristics Controls
        // These subs add or remove metrics from the global metric object collection
        private void ckAddStandCharCarbon()
        {
            // Each carbon pool characteristic is added under its enum name, once only, and only if
            // gnyResultChars marks it enabled; the order here fixes the order in the list.
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.LvMainStemC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.LvMainStemC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.LvMainStemC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.LvBranchesC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.LvBranchesC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.LvBranchesC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.LvBarkC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.LvBarkC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.LvBarkC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.LvFoliageC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.LvFoliageC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.LvFoliageC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.LvCrsRootsC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.LvCrsRootsC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.LvCrsRootsC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.LvFinRootsC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.LvFinRootsC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.LvFinRootsC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DmSngStmC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DmSngStmC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DmSngStmC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DmSngBrnC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DmSngBrnC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DmSngBrnC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DmVFastAgC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DmVFastAgC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DmVFastAgC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DmVFastBgC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DmVFastBgC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DmVFastBgC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DmFastAgC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DmFastAgC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DmFastAgC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DmFastBgC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DmFastBgC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DmFastBgC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DmMediumC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DmMediumC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DmMediumC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DmSlowAgC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DmSlowAgC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DmSlowAgC));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DmSlowBgC)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DmSlowBgC)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DmSlowBgC));
                }
            }
        }
        /// <summary>
        /// Walks backward so that RemoveAt does not shift items not yet checked; anything matching
        /// gnyResultChars.CarbonCharList is removed, checked or not.
        /// </summary>
        private void ckRemoveStandCharCarbon()
        {
            for (int i = clbStandCharacteristics.Items.Count - 1; i >= 0; i--)
            {
                if (gnyResultChars.CarbonCharList.Contains(clbStandCharacteristics.Items[i]))
                {
                    clbStandCharacteristics.Items.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Adds up to three product volume items in a fixed order, skipping any already listed or
        /// not enabled.
        /// </summary>
        private void ckAddStandCharProducts()
        {
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.PulpVol)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.PulpVol)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.PulpVol));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.StudVol)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.StudVol)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.StudVol));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.LogsVol)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.LogsVol)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.LogsVol));
                }
            }
        }
        /// <summary>
        /// Walks backward for the same reason as ckRemoveStandCharCarbon, matching items against
        /// ProductsCharList.
        /// </summary>
        private void ckRemoveStandCharProducts()
        {
            for (int i = clbStandCharacteristics.Items.Count - 1; i >= 0; i--)
            {
                if (gnyResultChars.ProductsCharList.Contains(clbStandCharacteristics.Items[i]))
                {
                    clbStandCharacteristics.Items.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Adds the twelve base characteristics in the designer's order, each only if enabled and
        /// not already listed.
        /// </summary>
        private void ckAddStandCharBase()
        {
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.StumpAge)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.StumpAge)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.StumpAge));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.BreastHtAge)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.BreastHtAge)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.BreastHtAge));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.Stocking)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.Stocking)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.Stocking));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DomHeight)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DomHeight)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DomHeight));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.AvgHeight)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.AvgHeight)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.AvgHeight));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.DiameterBH)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.DiameterBH)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.DiameterBH));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.Stems)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.Stems)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.Stems));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.BasalArea)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.BasalArea)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.BasalArea));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.Volume)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.Volume)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.Volume));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.ThinVol)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.ThinVol)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.ThinVol));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.CulmVol)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.CulmVol)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.CulmVol));
                }
            }
            if (!clbStandCharacteristics.Items.Contains(String.Format("{0}", emGnyCharsStand.CulmMAI)))
            {
                if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.estandCharacteristic).Contains(emGnyCharsStand.CulmMAI)){
                    clbStandCharacteristics.Items.Add(String.Format("{0}", emGnyCharsStand.CulmMAI));
                }
            }
        }
        /// <summary>
        /// Walks backward, removing items found in BaseCharList.
        /// </summary>
        private void ckRemoveStandCharBase()
        {
            for (int i = clbStandCharacteristics.Items.Count - 1; i >= 0; i--)
            {
                if (gnyResultChars.BaseCharList.Contains(clbStandCharacteristics.Items[i]))
                {
                    clbStandCharacteristics.Items.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Adds up to four utilization levels in the order Total, Merch, Board, Carbon, each only
        /// if some enabled characteristic uses it; there is no duplicate check.
        /// </summary>
        private void ckAddUtilization()
        {
            if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.eutilization).Contains(emGnyCharsUtil.Total))
            {
                clbUtilization.Items.Add(String.Format("{0}", emGnyCharsUtil.Total));
            }
            if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.eutilization).Contains(emGnyCharsUtil.Merch))
            {
                clbUtilization.Items.Add(String.Format("{0}", emGnyCharsUtil.Merch));
            }
            if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.eutilization).Contains(emGnyCharsUtil.Board))
            {
                clbUtilization.Items.Add(String.Format("{0}", emGnyCharsUtil.Board));
            }
            if (gnyResultChars.Items.Where(x => x.enabled == true).Select(x => x.eutilization).Contains(emGnyCharsUtil.Carbon))
            {
                clbUtilization.Items.Add(String.Format("{0}", emGnyCharsUtil.Carbon));
            }
        }
        /// <summary>
        /// Only sets checks and never clears them; items re-added by the add methods start
        /// unchecked, so this re-checks those whose text was checked before.
        /// </summary>
        private void ckApplyCheckState(List<string> ck){
			for (int i = clbStandCharacteristics.Items.Count - 1; i >= 0; i--){
				if(ck.Contains(clbStandCharacteristics.Items[i])){
					clbStandCharacteristics.SetItemChecked(i, true);
				}
			}
        }
        #endregion

        #region Getter Main Result Display Control
        /// <summary>
        /// Builds a new dictionary on each call, using the same keys as the snapshot, so another
        /// view can copy these lists' checks with xTransferResultViewOptionChecks.
        /// </summary>
        public Dictionary<string, CheckedListBox> xGetResultViewOptionsChecklistbox{
			get{
                return new Dictionary<string, CheckedListBox>{
                    {"util", clbUtilization},{"chrs", clbStandCharacteristics},{"runs", clbResultRunCompare}
                };
			}
		}

        /// <summary>
        /// Copies the check state of each item by index; "runs" is stored only when this control's
        /// own compare group is visible, matching the guard in the Load handler.
        /// </summary>
        public void xTransferResultViewOptionChecks(Dictionary<string, CheckedListBox> d){
            gnyResultOptionsCheckedState = new Dictionary<string, List<bool>>();
            List<bool> l = new List<bool>();
            for (int i=0; i<d["util"].Items.Count; i++){
                l.Add(d["util"].GetItemChecked(i));
            }
            gnyResultOptionsCheckedState.Add("util", l);

            l = new List<bool>();
            for (int i=0; i<d["chrs"].Items.Count; i++){
                l.Add(d["chrs"].GetItemChecked(i));
            }
            gnyResultOptionsCheckedState.Add("chrs", l);

			if(this.gbResultRunCompare.Visible){
				 l = new List<bool>();
				for (int i=0; i<d["runs"].Items.Count;i++){
					l.Add(d["runs"].GetItemChecked(i));
				}
				gnyResultOptionsCheckedState.Add("runs", l);
			}
        }

		#endregion

		/// <summary>
		/// Rebuilds the whole display: the inputs text, product items, table data, run compare list
		/// and chart series, then applies visibility and axis scaling through
		/// updateResultViewColumns.
		/// </summary>
		public void xUpdateResults() {
           
            // write output to the sum and sticker text box (on the outputs tab)
            rtbInputsUsed.Rtf = gnyRunResult.InputLineUsedFormattedRtf;

			// Product items are turned off and removed each time and come back only when the
			// volume method starts with "prdYldWeis" and the run is a PLT run, or a softwood PCT
			// run with the global option on.
			gnyResultChars.EnableProductChars = false;
			ckRemoveStandCharProducts();
			if (gnyRunResult.inputsUsedOptional != null && gnyRunResult.inputsUsedOptional.ContainsKey(emGnyInputs.VolCalcMethod)) {
				if (gnyRunResult.inputsUsedOptional[emGnyInputs.VolCalcMethod].StartsWith("prdYldWeis")){ // only available w/ carter equations
					if (gnyRunResult.IsPLT || (gnyOptions.EnablePctProductsUsingPltRatioEquations && gnyRunResult.IsSoftwoodPCT)) {
						gnyResultChars.EnableProductChars = true;
						ckAddStandCharProducts();
					}
				}
			}

			// Filters the stand list again now that the product items may have changed.
			updateVisibleStandCharCheckBoxes();
			// Load the stand table output datasource
			DataTable result;
			// The table includes the saved runs' columns only when the filter combo box asks for
			// compared runs.
			if(rt_SupressRunCompareColumns){
				result = gnyResultChars.GetResultAsDatatable(gnyRunResult.ResultTable, null);
			} else {
				result = gnyResultChars.GetResultAsDatatable(gnyRunResult.ResultTable, gnySavedRunResult);
			}
            // Old columns are cleared first so that none are left from an earlier data source with
            // different columns.
            dgvOut.Columns.Clear();
            dgvOut.DataSource = result;
			
            // set manual sort mode of table columns
            foreach (DataGridViewColumn c in dgvOut.Columns)
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
			
			// BEGIN: Quick fix for display of run comparison results in the UI
			if(this.gbResultRunCompare.Visible && gnySavedRunResult != null){
				// add to the list box the ids of the saved run scenarios
				Dictionary<string, bool> b = new Dictionary<string, bool>();
				// Records each run's check by name before the list is rebuilt, so saved runs keep
				// their checks across refreshes.
				for(var i=0; i<clbResultRunCompare.Items.Count; i++){
					b.Add(clbResultRunCompare.Items[i].ToString(), clbResultRunCompare.GetItemChecked(i));
				}
				clbResultRunCompare.Items.Clear();
				// Entry 0 is always the current run and is checked again on every rebuild; loops
				// elsewhere start at index 1 to reach only the saved runs.
				clbResultRunCompare.Items.Add("Run0:CurrentlyActiveRun");
				clbResultRunCompare.SetItemChecked(0, true);
				
				// Saved runs are listed in collection order; any run not in the old list starts
				// unchecked.
				foreach (string key in gnySavedRunResult.Items.Keys) {
					if(b.Keys.Contains(key) && b[key]){
						clbResultRunCompare.Items.Add(key, true);
					}else{
						clbResultRunCompare.Items.Add(key, false);
					}
				}
			}
			
			// END: quick run compare fix
			
			// initialize a few result for drawing the charts
            ChartArea ca = chtResults.ChartAreas[0];
            // The existing area is kept, with its axis titles and grid colours, while the
            // collection is cleared and refilled, and all series are dropped.
            ca.Name = "gnyModel";
            ca.AxisX.Minimum = 0;
            chtResults.ChartAreas.Clear();
            chtResults.ChartAreas.Add(ca);
            chtResults.Series.Clear();			

			// The chart always gets every saved run's columns; updateResultViewColumns later
			// disables the series that should not show.
			DataTable resultChart = gnyResultChars.GetResultAsDatatable(gnyRunResult.ResultTable, gnySavedRunResult);
			// Points are added one by one below, so no data binding is used.
			chtResults.DataSource = null;

			// Counts columns whose names contain "Age" and end in ")", which marks the start of a
			// compared run's columns; each later series takes its line dash from the count so far.
			// For example, after one such column the count is 1 and the lines are dashed.
			int ruleCounter = 0;
			foreach (DataColumn dc in resultChart.Columns) {
			
				// determine the metric line type (used primarily for run comparing)
				if(dc.ColumnName.Contains("Age") && dc.ColumnName.EndsWith(")")){
					ruleCounter += 1;
				}


				// dynamically determine the x value column to reference
				string xValColFieldReference = "StumpAge";
				// A compared column takes its X values from that run's own age column. For
				// "MerchVolume(A)", Split gives "MerchVolume", Replace leaves "(A)", and the X
				// column is "StumpAge(A)"; a column without a suffix uses "StumpAge".
				if(dc.ColumnName.EndsWith(")")){
					xValColFieldReference += dc.ColumnName.Replace(dc.ColumnName.Split('(')[0],"");
				}

				// add a new chart series with x and y values pased from resultChart
				Series s = chtResults.Series.Add(dc.ColumnName);
				s.ChartArea = ca.Name;
				s.XValueType = ChartValueType.Double;
				s.YValueType = ChartValueType.Double;

				foreach (DataRow r in resultChart.Rows){
					double xVal, yVal;
					// Rows whose X or Y cell does not parse as a double, such as empty cells, are
					// skipped, so a series can have fewer points than the table has rows.
					if(double.TryParse(r[xValColFieldReference].ToString(), out xVal) && double.TryParse(r[dc.ColumnName].ToString(), out yVal)){
						s.Points.Add(new DataPoint(xVal, yVal));
					}
				}

				s.ChartType = SeriesChartType.Line;
				// The colour is looked up by the name before any run suffix, so a characteristic
				// has the same colour in every run and only the dash style tells runs apart.
				s.BorderColor = gnyResultChars.GetResultChar(dc.ColumnName.Split('(')[0]).chartColor;
				s.Color = gnyResultChars.GetResultChar(dc.ColumnName.Split('(')[0]).chartColor;
				// Counts 0 through 4 map to Solid, Dash, Dot, DashDot and DashDotDot; higher
				// counts fall back to Solid.
				if(ruleCounter == 0) { s.BorderDashStyle = ChartDashStyle.Solid; }
				else if(ruleCounter == 1) { s.BorderDashStyle = ChartDashStyle.Dash; }
				else if(ruleCounter == 2) { s.BorderDashStyle = ChartDashStyle.Dot; }
				else if(ruleCounter == 3) { s.BorderDashStyle = ChartDashStyle.DashDot; }
				else if(ruleCounter == 4) { s.BorderDashStyle = ChartDashStyle.DashDotDot; }
				else{s.BorderDashStyle = ChartDashStyle.Solid; }

				s.Label = "";
				s.BorderWidth = 2;

			}

            // Every series starts enabled; this call hides the ones not selected and rescales the
            // Y axis.
            updateResultViewColumns();
        }

        /// <summary>
        /// Adds two copy buttons and the run filter combo box to the table toolstrip.
        /// </summary>
        private void initTableToolstrip()
		{
			tsTable.GripStyle = ToolStripGripStyle.Hidden;

			ToolStripButton b = new ToolStripButton("Copy Selected Cells to Clipboard - with Headers");
			b.Name = "tsbnCopySelectedCellsToClipboardWithHeaders";
			b.DisplayStyle = ToolStripItemDisplayStyle.Image;
			b.Image = Properties.Resources.copy;
			b.Click += (s,e)=>{
				// copy with headers
				this.dgvOut.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
				// Holding Ctrl copies the whole grid; otherwise only the current selection is
				// copied.
				if (Control.ModifierKeys == Keys.Control) {this.dgvOut.SelectAll();}
				Clipboard.SetDataObject(this.dgvOut.GetClipboardContent());
			};
			tsTable.Items.Add(b);
			
			b = new ToolStripButton("Copy All Cells to Clipboard - without Headers");
			b.Name = "tsbnCopyAllCellsToClipboardWithoutHeaders";
			b.DisplayStyle = ToolStripItemDisplayStyle.Image;
			b.Image = Properties.Resources.copy;
			b.Click += (s,e)=>{
				// copy without headers
				this.dgvOut.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
				// The reverse of the first button: it copies the whole grid unless Ctrl is held,
				// and afterwards restores the header mode set in Load.
				if (Control.ModifierKeys != Keys.Control) {this.dgvOut.SelectAll();}
				Clipboard.SetDataObject(this.dgvOut.GetClipboardContent());
				this.dgvOut.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
			};
			tsTable.Items.Add(b);
			
			// add separator
			tsTable.Items.Add(new ToolStripSeparator());
			
			// add selected runs compare datagrid output manager
			ToolStripLabel l = new ToolStripLabel("Filter Data:");
			l.Name = "tslbFilterDataColumns";
			tsTable.Items.Add(l);
			
			ToolStripComboBox cb = new ToolStripComboBox("Filter Data Columns");
			cb.Name = "tscbFilterDataColumns";
			cb.DropDownStyle = ComboBoxStyle.DropDownList;
			cb.Items.Add("Show Only Currently Active Run");
			cb.Items.Add("Show Current + Compare Runs");
			// The selection is set before the handler is attached, so setting it starts no
			// rebuild.
			cb.SelectedIndex = cb.Items.IndexOf("Show Only Currently Active Run");
			// Only the exact text "Show Current + Compare Runs" brings compared columns into the
			// table; any other choice hides them.
			cb.SelectedIndexChanged += (s,e)=>{
				if((s as ToolStripComboBox).Text == "Show Current + Compare Runs"){
					rt_SupressRunCompareColumns = false;
				}else{
					rt_SupressRunCompareColumns = true;
				}
				xUpdateResults();
			};
			cb.Width = 200;
			tsTable.Items.Add(cb);
			tsTable.Items.Add(new ToolStripSeparator());
		}
		
		/// <summary>
		/// Adds one button that renders the chart as a bitmap through a memory stream and puts the
		/// image on the clipboard.
		/// </summary>
		private void initChartToolstrip(){
			ToolStripButton imageClipboard = new ToolStripButton("Copy Chart Image to Clipboard");
			imageClipboard.Name = "tsbnCopyChartImageToClipboard";
			imageClipboard.DisplayStyle = ToolStripItemDisplayStyle.Image;
			imageClipboard.Image = Properties.Resources.imageArrow;
			imageClipboard.Click += (s, e)=>{
				using (MemoryStream memStream = new MemoryStream()) {
					chtResults.SaveImage(memStream, ChartImageFormat.Bmp);
					Clipboard.SetImage(new Bitmap(memStream));
				}
			};
			tsChart.Items.Add(imageClipboard);
		}
		
		#region Results Table Run Comparision
		

		// Whoever would like to further refine this to make it easier to understand the code for additional devs is more than encouraged to add clean code specific to the results table run comparison code
		public bool xRunCompareEnable {
			// The compare group's visibility doubles as the enabled state of comparison.
			get {
				return this.gbResultRunCompare.Visible;
			}
			// Each set runs xRunCompareInit, which moves the splitter by 25 pixels each time it
			// runs.
			set{
				xRunCompareInit(value);
			}
		}
		
		/// <summary>
		/// Turning comparison on shows the compare list, makes sure a saved run collection exists
		/// and refreshes; turning it off hides the list and clears every saved run. It always
		/// returns true.
		/// </summary>
		private bool xRunCompareInit(bool b){
			
			
			if(b){
				
				// make the scenario comparing table elements visible
				this.gbResultRunCompare.Visible = true;
				scDisplayOpts.Panel2Collapsed = false;
				scResults.SplitterDistance += 25;
				if(this.gnySavedRunResult == null){
					this.gnySavedRunResult = new pcGnyResultCollection();
				}
				
				// refresh the output results table
				xUpdateResults();
				
			}else{
				
				// collapse the results table into it's no comparison output format
				this.gbResultRunCompare.Visible = false;
				scDisplayOpts.Panel2Collapsed = true;

				scResults.SplitterDistance -= 25;	// start results table view a little higher to use extra space saved from not drawing the run compare options
				
				// Clears every list entry and its saved run, then refreshes; with the group
				// hidden, xUpdateResults does not rebuild the list.
				xRunCompareRemoveRuns();
				
				
			}
			
			return true;
		}
		
		/// <summary>
		/// Starts at 1 to skip the current run entry, so only saved scenario names are returned.
		/// </summary>
		public List<string> xRunCompareGetScenariosLoaded(){
			List<string> l = new List<string>();
			for (int i=1; i<clbResultRunCompare.Items.Count; i++){
				l.Add(clbResultRunCompare.Items[i].ToString());
			}
			return l;
		}
		
		/// <summary>
		/// Walks backward so that removing items does not skip any; with checkedOnly it removes
		/// only checked entries, and each one is removed from both gnySavedRunResult and the list
		/// before one final refresh.
		/// </summary>
		public void xRunCompareRemoveRuns(bool checkedOnly = false){
			for(int i=clbResultRunCompare.Items.Count-1; i>=0; i--){
				if(!checkedOnly || (checkedOnly && clbResultRunCompare.GetItemChecked(i))){
					gnySavedRunResult.Items.Remove(clbResultRunCompare.Items[i].ToString());
					clbResultRunCompare.Items.Remove(clbResultRunCompare.Items[i]);
				}
			}
			xUpdateResults();
		}
		
		#endregion
		
		#region Results Table's Drag-Drop Input File Managmenet
		/// <summary>
		/// Only saved runs, at index 1 or above, get the menu, so the current run entry cannot be
		/// removed; the menu is rebuilt for the item under the pointer.
		/// </summary>
		private void clbResultRunCompare_MouseDown(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right && gnyContextMenu != null) {
				CheckedListBox clb = (CheckedListBox)sender;
				int itemIndex = clb.IndexFromPoint(e.Location);
				if (itemIndex >= 1){
					string t = clb.Items[itemIndex].ToString();
					gnyContextMenu.MenuItems.Clear();
					
					MenuItem m = new MenuItem("Remove: '" + t + "'", new EventHandler(clbResultRunCompare_MenuItemClicked));
					// The run name is stored in the tag for the click handler; "Remove All" has no
					// tag.
					m.Tag = t;
					gnyContextMenu.MenuItems.Add(m);
					
					m = new MenuItem("Remove All", new EventHandler(clbResultRunCompare_MenuItemClicked));
					gnyContextMenu.MenuItems.Add(m);
					
					gnyContextMenu.Show(clb, e.Location);
				}
			}
		}
		
		/// <summary>
		/// Chooses the action by menu text. "Remove: ..." deletes the tagged run if it still
		/// exists, and "Remove All" empties the collection; xUpdateResults then rebuilds the list
		/// from what remains.
		/// </summary>
		private void clbResultRunCompare_MenuItemClicked(object sender, EventArgs e){
			MenuItem m = sender as MenuItem;
			string s = (string)m.Tag;

			if (m.Text.StartsWith("Remove:") && gnySavedRunResult.Items.ContainsKey(s)) {
				gnySavedRunResult.Items.Remove(s);
				xUpdateResults();
			} else if(m.Text.StartsWith("Remove All")) {
				gnySavedRunResult.Items.Clear();
				xUpdateResults();
			}

		}
		
		/// <summary>
		/// A dropped run is stored as a clone under its scenario name; a name already in use is
		/// refused with an error box and nothing changes.
		/// </summary>
		private void clbResultRunCompare_DragDrop(object sender, DragEventArgs e) {
			frMain.lsDragItem item = (frMain.lsDragItem)e.Data.GetData(typeof(frMain.lsDragItem));
			string name = item.gnyRunResult.ScenarioData.scenarioName;
			if (!gnySavedRunResult.Items.ContainsKey(name)) {
				gnySavedRunResult.Items.Add(name, item.gnyRunResult.Clone());
				xUpdateResults();
			} else {
				MessageBox.Show("'" + name + "' Name has already been used" + "\n" + "Operation Aborted!", "Compare Model Runs", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Only frMain.lsDragItem data is accepted, and it is shown as a move; anything else gets
		/// no drop effect.
		/// </summary>
		private void clbResultRunCompare_DragEnter(object sender, DragEventArgs e) {
			e.Effect = e.Data.GetDataPresent(typeof(frMain.lsDragItem)) ? DragDropEffects.Move : DragDropEffects.None;
		}
		#endregion

		#region Results Display Controls
        /// <summary>
        /// Rebuilds the stand list from the checked utilizations, then re-checks items by name.
        /// Total, Merch or Board bring in the base items, Merch also the products, and Carbon the
        /// carbon pools; for example, with only Carbon checked, only carbon items remain.
        /// </summary>
        private void updateVisibleStandCharCheckBoxes()
        {
            // save the selections
            List<string> ckU = clbUtilization.CheckedItems.Cast<string>().ToList();
            // Checks are saved by text, since removing and re-adding items changes their indexes.
            List<string> ckG = clbStandCharacteristics.CheckedItems.Cast<string>().ToList();

            // remove
            ckRemoveStandCharBase();
            ckRemoveStandCharProducts();
            ckRemoveStandCharCarbon();
            // add
            if (ckU.Intersect(new string[]{
                                string.Format("{0}", emGnyCharsUtil.Total),
                                string.Format("{0}", emGnyCharsUtil.Merch),
                                string.Format("{0}", emGnyCharsUtil.Board)}).Any()) {
                ckAddStandCharBase();
            }
            if (ckU.Contains(string.Format("{0}", emGnyCharsUtil.Merch)))
            {
                ckAddStandCharProducts();
            }
            if (ckU.Contains(string.Format("{0}", emGnyCharsUtil.Carbon)))
            {
                ckAddStandCharCarbon();
            }
            //set
            ckApplyCheckState(ckG);
        }

        /// <summary>
        /// Sets column and series visibility from the checks. For each unchecked utilization, every
        /// column with its prefix is hidden; for each checked one, each stand item's column and
        /// series follows that item's check. Run compare entries then decide which compared columns
        /// and series show.
        /// </summary>
        private void updateResultViewColumns(){
            if (this.dgvOut.ColumnCount > 0){

                // iterate items for which util option selected is FALSE
                for (int i = 0; i < this.clbUtilization.Items.Count; i++){
                    if (this.clbUtilization.GetItemChecked(i) == false) {
                        // iterate unique properties managed by GnyResultChar
                        foreach (string str in gnyResultChars.Items.Select(x => x.standCharacteristic).Distinct()) {
                            // determine the combine field name of the resulting util+stat option
                            string s = this.clbUtilization.Items[i].ToString() + str;
							// Combinations missing from the table are skipped; when present, a
							// series with the same name is expected.
							if (dgvOut.Columns.Contains(s)){
	                            // Turn off the column for the util+stat option being iterated
	                            this.dgvOut.Columns[s].Visible = false;
								// turn off the series for the util+stat option being iterated (turn it off on the graph)
	                            this.chtResults.Series[s].Enabled = false;
	                            // A matching series with the prefix "v:" is switched along with
	                            // the main one, when it exists.
	                            if (this.chtResults.Series.FindByName("v:" + s) != null){
									this.chtResults.Series["v:" + s].Enabled = false;
								}
								// handle processing of comparision widget
								if(this.gbResultRunCompare.Visible){
									// Compared-run table columns are touched only when they are in
									// the table, which is when the filter flag is false; their
									// chart series are always present.
									for(int j = 1; j < clbResultRunCompare.Items.Count; j++){
										string k = s + "(" + clbResultRunCompare.Items[j].ToString() + ")";
										if(rt_SupressRunCompareColumns == false){
											this.dgvOut.Columns[k].Visible = false;
										}
										this.chtResults.Series[k].Enabled = false;
									}
								}
							}
                        }
                    } else { // means util under iteration is checked on
                        // iterate the 'Checked' stand metrics checkboxes under the checked util being iterating
                        for (int j = 0; j < this.clbStandCharacteristics.Items.Count; j++){
                            // format string to enable the logc below to determine compared columns or graphs
                            string s = this.clbStandCharacteristics.Items[j].ToString();
                            // Names found in utilCharNameDict are already full column names and
                            // are used as they are; any other name is prefixed with the
                            // utilization, so "Volume" under "Merch" becomes "MerchVolume".
                            if (!libGnyResultCharacteristics.utilCharNameDict.ContainsKey(s)){
                                s = this.clbUtilization.Items[i].ToString() + s;
                            }
							if (dgvOut.Columns.Contains(s)){
	                            // for the selected u+s combination being iterated
	                            if (this.clbStandCharacteristics.GetItemChecked(j) == true){
	                                // determine and set datagridview's column visibility
	                                this.dgvOut.Columns[s].Visible = true;
									
									// determine and set the column's tooltip 
									if(libGnyResultCharacteristics.utilCharNameDict.ContainsKey(s)){
										// The header tooltip gives the characteristic's
										// description in the run's units.
										this.dgvOut.Columns[s].HeaderCell.ToolTipText = libGnyResultCharacteristics.utilCharNameDict[s].DescriptionTrimmed(gnyRunResult.GetUnitType);
									}
									
	                                this.chtResults.Series[s].Enabled = true;
	                                if (this.chtResults.Series.FindByName("v:" + s) != null){
										this.chtResults.Series["v:" + s].Enabled = true;
									}
									
									// handle processing of comparision widget
									if(this.gbResultRunCompare.Visible){
										// hide the currently active run when it is not checked in the run compare list
										if(!clbResultRunCompare.GetItemChecked(0)){
											if(rt_SupressRunCompareColumns == false){
												this.dgvOut.Columns[s].Visible = false;
											}
											this.chtResults.Series[s].Enabled = false;
										}
										// process the versioned runs graphs and puts
										for(int k = 1; k < clbResultRunCompare.Items.Count; k++){
											// Each saved run's column follows its check in the
											// compare list, but only for characteristics that are
											// checked.
											string m = s + "(" + clbResultRunCompare.Items[k].ToString() + ")";
											if(clbResultRunCompare.GetItemChecked(k)){
												if(rt_SupressRunCompareColumns == false){
													this.dgvOut.Columns[m].Visible = true;
												}
												this.chtResults.Series[m].Enabled = true;
											}else{
												if(rt_SupressRunCompareColumns == false){
													this.dgvOut.Columns[m].Visible = false;
												}
												this.chtResults.Series[m].Enabled = false;
											}
										}
									}
	                            }else{ // don't check the given util|char combination
	                                // update dgv
	                                this.dgvOut.Columns[s].Visible = false;
	                                // update graph
	                                this.chtResults.Series[s].Enabled = false;
	                                if (this.chtResults.Series.FindByName("v:" + s) != null){
										this.chtResults.Series["v:" + s].Enabled = false;
									}
								    // handle processing of comparision widget
									if(this.gbResultRunCompare.Visible){
										for(int k = 1; k < clbResultRunCompare.Items.Count; k++){
											string m = s + "(" + clbResultRunCompare.Items[k].ToString() + ")";
											if(rt_SupressRunCompareColumns == false){
												this.dgvOut.Columns[m].Visible = false;
											}
											this.chtResults.Series[m].Enabled = false;
										}
									}
	                            }
							}
	                        // Keeps the StumpAge column visible whatever the checks above did to
	                        // it.
	                        this.dgvOut.Columns["StumpAge"].Visible = true;
	                    }
                    }
                }

				// show the age column of a compared run only when its age structure differs
				if(this.gbResultRunCompare.Visible && rt_SupressRunCompareColumns == false){
					// A compared run's age column is shown only if that run is checked and the age
					// structures of the runs differ, since matching ages would repeat the current
					// StumpAge column.
					for(int r = 1; r < clbResultRunCompare.Items.Count; r++){
						string ageCol = "StumpAge(" + clbResultRunCompare.Items[r].ToString() + ")";
						foreach(string c in new string[]{ageCol}){
							if(dgvOut.Columns.Contains(c)){
								if(clbResultRunCompare.GetItemChecked(r)){
									if(!allSavedScenariosHaveSameAgeStructure()){
										this.dgvOut.Columns[c].Visible = true;
									}else{
										this.dgvOut.Columns[c].Visible = false;
									}
								}else{
									this.dgvOut.Columns[c].Visible = false;
								}
							}
						}
					}
				}
            }
            // The axis is rescaled after every visibility pass, even when the table has no
            // columns.
            updateChartScale();
        }

		/// <summary>
		/// Returns true when every saved run has the same uAgeString as the current run, and also
		/// when there are no saved runs.
		/// </summary>
		private bool allSavedScenariosHaveSameAgeStructure(){
			string ageString = gnyRunResult.uAgeString;
			foreach(pcGnyResult r in gnySavedRunResult.Items.Values){
				if(r.uAgeString != ageString){
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sets the Y axis maximum to the largest Y value of any enabled series with points in a
		/// visible area, with five equal intervals. For example, a largest value of 437.5 gives a
		/// maximum of 437.5 and an interval of 87.5; with nothing visible the floor of 1 gives an
		/// interval of 0.2.
		/// </summary>
		private void updateChartScale(){
			// scale the y axis to the largest visible value
			double maxY = 1;
			foreach(Series s in chtResults.Series){
				if(chtResults.ChartAreas[s.ChartArea].Visible && s.Enabled && s.Points.Count > 0 && s.Points.FindMaxByValue("Y1").YValues[0] > maxY){
					maxY = s.Points.FindMaxByValue("Y1").YValues[0];
				}
			}
			chtResults.ChartAreas["gnyModel"].AxisY.Maximum = maxY;
			chtResults.ChartAreas["gnyModel"].AxisY.Interval = maxY / 5;
			chtResults.ChartAreas["gnyModel"].AxisY.LabelStyle.Format = "{#,##0}";
		}

		/// <summary>
		/// Shared by all three option lists. Ctrl+click leaves only the clicked item checked and
		/// Shift+click checks all; a plain click keeps the toggle made by CheckOnClick. Afterwards
		/// the stand list is filtered again and visibility refreshed.
		/// </summary>
		private void resultOptionsCheckListBox_MouseUp(object sender, MouseEventArgs e){
			CheckedListBox clb = (CheckedListBox)sender;
			if(Control.ModifierKeys == Keys.Control){
				// check only the selected item
				if(clb.SelectedItem != null){
					for(int i = 0; i < clb.Items.Count; i++){
						if(clb.Items[i].ToString() == clb.SelectedItem.ToString()){
							clb.SetItemChecked(i, true);
						}else{
							clb.SetItemChecked(i, false);
						}
					}
				}
			}else if(Control.ModifierKeys == Keys.Shift){
				// check all items
				for(int i = 0; i < clb.Items.Count; i++){
					clb.SetItemChecked(i, true);
				}
			}
			updateVisibleStandCharCheckBoxes();
			updateResultViewColumns();
		}

		/// <summary>
		/// Restores the previous highlight, then, if the pointer is over a data point in
		/// "gnyModel", enlarges it to a diamond and labels it with the series name, its Y value and
		/// the unit for the run's measurement system.
		/// </summary>
		private void chtResults_MouseMove(object sender, MouseEventArgs e){
			// restore the previously highlighted point
			if(_prevPoint != null){
				_prevPoint.point.MarkerStyle = _prevPoint.origionalMarkerStyle;
				_prevPoint.point.MarkerSize = _prevPoint.markerSize;
				_prevPoint.point.Label = "";
			}
			try{
				var hit = chtResults.HitTest(e.X, e.Y, ChartElementType.DataPoint);
				if(hit.ChartElementType == ChartElementType.DataPoint && hit.ChartArea.Name == "gnyModel"){
					DataPoint p = hit.Object as DataPoint;
					if(p != null){
						// The point's original marker is saved before it is changed, so the next
						// mouse move can restore it.
						_prevPoint = new pcChtDataPointHolder(p);
						string seriesName = hit.Series.Name;
						// Splits the series name into a five-character utilization and the
						// characteristic before any run suffix; for example, "MerchVolume(A)"
						// gives "Merch" and "Volume".
						pcGnyResultChar c = gnyResultChars.GetResultChar(seriesName.Substring(0, 5), seriesName.Substring(5, seriesName.Length - 5).Split('(')[0]);
						// "#VALY" is the chart's keyword for the point's Y value, formatted with
						// the characteristic's numFormat; the metric unit name is used when the
						// run's Metric input is "Y", otherwise the imperial one.
						p.Label = seriesName + "\n#VALY{" + c.numFormat + "} " + (gnyRunResult.inputsUsedRequired[emGnyInputs.Metric] == "Y" ? c.unitsMet.Name : c.unitsImp.Name);
						p.MarkerStyle = MarkerStyle.Diamond;
						p.MarkerSize = 15;
					}
				}
			}catch{
				// hovering over elements that are not result points is ignored
			}
		}
		#endregion
		#endregion
	}
}
