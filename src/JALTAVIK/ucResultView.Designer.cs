using System.Windows.Forms;
namespace JALTAVIK
{
	partial class ucResultView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.DataVisualization.Charting.Chart chtResults;
		internal DataGridView dgvOut;
		private System.Windows.Forms.GroupBox gbResultDisplayOptions;
		private System.Windows.Forms.GroupBox gbResultOptionsStanChars;
		private System.Windows.Forms.CheckedListBox clbStandCharacteristics;
		private System.Windows.Forms.GroupBox gbResultOptionsUtil;
		private System.Windows.Forms.CheckedListBox clbUtilization;
		private System.Windows.Forms.GroupBox gbInputsUsed;
		private System.Windows.Forms.SplitContainer scMain;
		private System.Windows.Forms.RichTextBox rtbInputsUsed;
		private System.Windows.Forms.GroupBox gbResultRunCompare;
		private System.Windows.Forms.CheckedListBox clbResultRunCompare;
		private System.Windows.Forms.ToolStrip tsChart;
		private System.Windows.Forms.ToolStrip tsTable;
		private System.Windows.Forms.SplitContainer scDisplayOpts;
		private System.Windows.Forms.SplitContainer scResults;
		private System.Windows.Forms.SplitContainer scChartTable;

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
				
		#region Component Designer generated code
	
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			#region Local Variables
            var chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            var legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            var series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
			#endregion

			#region Add Widgets

            tsChart = new System.Windows.Forms.ToolStrip();
            this.chtResults = new System.Windows.Forms.DataVisualization.Charting.Chart();
			this.tsTable = new System.Windows.Forms.ToolStrip();
            this.dgvOut = new System.Windows.Forms.DataGridView();

			this.gbResultDisplayOptions = new System.Windows.Forms.GroupBox();
			this.gbResultRunCompare = new System.Windows.Forms.GroupBox();
			this.clbResultRunCompare = new System.Windows.Forms.CheckedListBox();
			this.gbResultOptionsStanChars = new System.Windows.Forms.GroupBox();
            this.clbStandCharacteristics = new System.Windows.Forms.CheckedListBox();
            this.gbResultOptionsUtil = new System.Windows.Forms.GroupBox();
            this.clbUtilization = new System.Windows.Forms.CheckedListBox();
            this.gbInputsUsed = new System.Windows.Forms.GroupBox();
            this.rtbInputsUsed = new System.Windows.Forms.RichTextBox();
			
			this.scMain = new System.Windows.Forms.SplitContainer();
			this.scDisplayOpts = new System.Windows.Forms.SplitContainer();
			this.scResults = new System.Windows.Forms.SplitContainer();
			this.scChartTable = new System.Windows.Forms.SplitContainer();
			#endregion
			
			this.SuspendLayout();
			this.gbInputsUsed.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
			this.scMain.Panel1.SuspendLayout();
			this.scMain.Panel2.SuspendLayout();
			this.scMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chtResults)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvOut)).BeginInit();
			this.gbResultOptionsStanChars.SuspendLayout();
			this.gbResultOptionsUtil.SuspendLayout();
			this.gbResultDisplayOptions.SuspendLayout();
			this.gbResultRunCompare.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.scDisplayOpts)).BeginInit();
			this.scDisplayOpts.Panel1.SuspendLayout();
			this.scDisplayOpts.Panel2.SuspendLayout();
			this.scDisplayOpts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.scResults)).BeginInit();
			this.scResults.Panel1.SuspendLayout();
			this.scResults.Panel2.SuspendLayout();
			this.scResults.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.scChartTable)).BeginInit();
			this.scChartTable.Panel1.SuspendLayout();
			this.scChartTable.Panel2.SuspendLayout();
			this.scChartTable.SuspendLayout();
			
			#region Begin init for table results tab
			// 
            // chtResults
            // 
            this.chtResults.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);            
            chartArea1.Name = "ChartArea1";
            this.chtResults.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chtResults.Legends.Add(legend1);
            this.chtResults.Location = new System.Drawing.Point(3, 37);
            this.chtResults.Name = "chtResults";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chtResults.Series.Add(series1);
            this.chtResults.Size = new System.Drawing.Size(994, 325);
            this.chtResults.TabIndex = 0;
            this.chtResults.Text = "chart1";
			// 
			// tsTable
			// 
			this.tsTable.Location = new System.Drawing.Point(0, 0);
			this.tsTable.Name = "tsTable";
			this.tsTable.Size = new System.Drawing.Size(1000, 25);
			this.tsTable.TabIndex = 11;
			this.tsTable.Text = "toolStrip1";
			// 
			// dgvOut
			// 
			this.dgvOut.AllowUserToAddRows = false;
			this.dgvOut.AllowUserToDeleteRows = false;
			this.dgvOut.AllowUserToResizeRows = false;
			this.dgvOut.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right);
			this.dgvOut.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvOut.Location = new System.Drawing.Point(3, 41);
			this.dgvOut.Name = "dgvOut";
			this.dgvOut.Size = new System.Drawing.Size(994, 269);
			this.dgvOut.TabIndex = 10;
			#endregion 
			
			#region gbResultDisplayOptions
			this.gbResultDisplayOptions.Controls.Add(this.scDisplayOpts);
			this.gbResultDisplayOptions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbResultDisplayOptions.Location = new System.Drawing.Point(0, 0);
			this.gbResultDisplayOptions.Name = "gbResultDisplayOptions";
			this.gbResultDisplayOptions.Size = new System.Drawing.Size(1000, 152);
			this.gbResultDisplayOptions.TabIndex = 14;
			this.gbResultDisplayOptions.TabStop = false;
			this.gbResultDisplayOptions.Text = "Results Display Options:";
			#endregion
			
			#region Begin init for results options tab
			this.gbResultRunCompare.Controls.Add(this.clbResultRunCompare);
			this.gbResultRunCompare.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbResultRunCompare.Location = new System.Drawing.Point(0, 0);
			this.gbResultRunCompare.Name = "gbResultRunCompare";
			this.gbResultRunCompare.Size = new System.Drawing.Size(994, 40);
			this.gbResultRunCompare.TabIndex = 14;
			this.gbResultRunCompare.TabStop = false;
			this.gbResultRunCompare.Text = "Model Runs Saved For Comparision";
			this.gbResultRunCompare.Visible = false;
			//
			// clbResultRunCompare
			//
			this.clbResultRunCompare.BackColor = System.Drawing.SystemColors.Control;
			this.clbResultRunCompare.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.clbResultRunCompare.CheckOnClick = true;
			this.clbResultRunCompare.Dock = System.Windows.Forms.DockStyle.Fill;
			this.clbResultRunCompare.FormattingEnabled = true;
			this.clbResultRunCompare.Location = new System.Drawing.Point(3, 16);
			this.clbResultRunCompare.MultiColumn = true;
			this.clbResultRunCompare.Name = "clbResultRunCompare";
			this.clbResultRunCompare.Size = new System.Drawing.Size(988, 21);
			this.clbResultRunCompare.TabIndex = 0;
			this.clbResultRunCompare.MouseUp += new System.Windows.Forms.MouseEventHandler(this.resultOptionsCheckListBox_MouseUp);
			//
			// gbResultOptionsStanChars
			//
			this.gbResultOptionsStanChars.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right);
            this.gbResultOptionsStanChars.Controls.Add(this.clbStandCharacteristics);
            this.gbResultOptionsStanChars.Location = new System.Drawing.Point(77, 3);
            this.gbResultOptionsStanChars.Name = "gbResultOptionsStanChars";
            this.gbResultOptionsStanChars.Size = new System.Drawing.Size(917, 83);
            this.gbResultOptionsStanChars.TabIndex = 13;
            this.gbResultOptionsStanChars.TabStop = false;
            this.gbResultOptionsStanChars.Text = "Stand Characteristics";
			// 
            // clbStandCharacteristics
            // 
            this.clbStandCharacteristics.BackColor = System.Drawing.SystemColors.Control;
            this.clbStandCharacteristics.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.clbStandCharacteristics.CheckOnClick = true;
            this.clbStandCharacteristics.ColumnWidth = 80;
            this.clbStandCharacteristics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbStandCharacteristics.FormattingEnabled = true;
            this.clbStandCharacteristics.Items.AddRange(new object[] {
            "StumpAge",
            "BreastHtAge",
            "Stocking",
            "DomHeight",
            "AvgHeight",
            "DiameterBH",
            "Stems",
            "BasalArea",
            "Volume",
            "ThinVol",
            "CulmVol",
            "CulmMAI"});
			
            this.clbStandCharacteristics.Location = new System.Drawing.Point(3, 16);
            this.clbStandCharacteristics.MultiColumn = true;
            this.clbStandCharacteristics.Name = "clbStandCharacteristics";
            this.clbStandCharacteristics.Size = new System.Drawing.Size(911, 64);
            this.clbStandCharacteristics.TabIndex = 13;
            this.clbStandCharacteristics.MouseUp+=new MouseEventHandler(this.resultOptionsCheckListBox_MouseUp);
			//
			// gbResultOptionsUtil
			//
			this.gbResultOptionsUtil.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left));
			this.gbResultOptionsUtil.Controls.Add(this.clbUtilization);
            this.gbResultOptionsUtil.Location = new System.Drawing.Point(5, 3);
            this.gbResultOptionsUtil.Name = "gbResultOptionsUtil";
            this.gbResultOptionsUtil.Size = new System.Drawing.Size(66, 83);
            this.gbResultOptionsUtil.TabIndex = 12;
            this.gbResultOptionsUtil.TabStop = false;
            this.gbResultOptionsUtil.Text = "Utilization";
			//
			// clbUtilization
			//
			this.clbUtilization.BackColor = System.Drawing.SystemColors.Control;
            this.clbUtilization.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.clbUtilization.CheckOnClick = true;
            this.clbUtilization.ColumnWidth = 60;
            this.clbUtilization.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbUtilization.FormattingEnabled = true;
            this.clbUtilization.Items.AddRange(new object[] {
            "Total",
            "Merch",
            "Board"});
			
            this.clbUtilization.Location = new System.Drawing.Point(3, 16);
            this.clbUtilization.Name = "clbUtilization";
            this.clbUtilization.Size = new System.Drawing.Size(60, 64);
            this.clbUtilization.TabIndex = 11;
            this.clbUtilization.MouseUp+=new MouseEventHandler(this.resultOptionsCheckListBox_MouseUp);
			//
            // gbInputsUsed
            // 
            this.gbInputsUsed.Controls.Add(this.rtbInputsUsed);
            this.gbInputsUsed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbInputsUsed.Location = new System.Drawing.Point(0, 0);
            this.gbInputsUsed.Name = "gbInputsUsed";
            this.gbInputsUsed.Size = new System.Drawing.Size(1000, 73);
            this.gbInputsUsed.TabIndex = 16;
            this.gbInputsUsed.TabStop = false;
            this.gbInputsUsed.Text = "Growth and Yield Model Inputs Used To Generate Results";
			// 
            // rtbInputsUsed
            // 
            this.rtbInputsUsed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbInputsUsed.Location = new System.Drawing.Point(3, 16);
            this.rtbInputsUsed.Name = "rtbInputsUsed";
            this.rtbInputsUsed.ReadOnly = true;
            this.rtbInputsUsed.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtbInputsUsed.Size = new System.Drawing.Size(994, 54);
            this.rtbInputsUsed.TabIndex = 0;
            this.rtbInputsUsed.Text = "";
            this.rtbInputsUsed.WordWrap = false;
			# endregion

			#region Containers Start Pass
			// 
			// SPLIT CONTAINER SETUP OUTER MAIN
			// 
			this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.scMain.Location = new System.Drawing.Point(0, 0);
			this.scMain.Name = "scMain";
			this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
			
			this.scMain.Panel1.Controls.Add(this.gbInputsUsed);
			this.scMain.Panel1Collapsed = true;
			this.scMain.Panel2.Controls.Add(this.scResults);
			this.scMain.Size = new System.Drawing.Size(1000, 838);
			this.scMain.SplitterDistance = 73;
			this.scMain.SplitterWidth = 1;
			this.scMain.TabIndex = 17;
			// 
			// 			SPLIT CONTAINER SETUP DISPLAY OPTIONS
			// 
			this.scDisplayOpts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scDisplayOpts.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.scDisplayOpts.Location = new System.Drawing.Point(3, 16);
			this.scDisplayOpts.Name = "scDisplayOpts";
			this.scDisplayOpts.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.scDisplayOpts.Panel1.Controls.Add(this.gbResultOptionsStanChars);
			this.scDisplayOpts.Panel1.Controls.Add(this.gbResultOptionsUtil);
			this.scDisplayOpts.Panel2.Controls.Add(this.gbResultRunCompare);
			this.scDisplayOpts.Size = new System.Drawing.Size(994, 133);
			this.scDisplayOpts.SplitterDistance = 89;
			this.scDisplayOpts.TabIndex = 17;
			
			
			// 
			// 			SPLIT CONTAINER SETUP RESULTS
			// 
			this.scResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scResults.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.scResults.Location = new System.Drawing.Point(0, 0);
			this.scResults.Name = "scResults";
			this.scResults.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.scResults.Panel1.Controls.Add(this.gbResultDisplayOptions);
			this.scResults.Panel2.Controls.Add(this.scChartTable);
			this.scResults.Size = new System.Drawing.Size(1000, 838);
			this.scResults.SplitterDistance = 152;
			this.scResults.TabIndex = 16;
            this.Margin = new System.Windows.Forms.Padding(1);
            this.scChartTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scChartTable.Location = new System.Drawing.Point(0, 0);
			this.scChartTable.Name = "scChartTable";
			this.scChartTable.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.scChartTable.Panel1.Controls.Add(this.chtResults);
			this.scChartTable.Panel1.Controls.Add(this.tsChart);
			this.scChartTable.Panel2.Controls.Add(this.dgvOut);
			this.scChartTable.Panel2.Controls.Add(this.tsTable);
			this.scChartTable.Size = new System.Drawing.Size(1000, 682);
			this.scChartTable.SplitterDistance = 365;
			this.scChartTable.TabIndex = 16;
			#endregion
			
			#region Widget Boundry Logic
			//
			// tsChart
			//
			this.tsChart.Location = new System.Drawing.Point(0, 0);
			this.tsChart.Name = "tsChart";
			this.tsChart.Size = new System.Drawing.Size(1000, 25);
			this.tsChart.TabIndex = 1;
			this.tsChart.Text = "toolStrip1";
			
			//
			// ucResultView
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.scMain);
			this.Name = "ucResultView";
			this.Size = new System.Drawing.Size(1000, 838);
			this.Load += new System.EventHandler(this.ucResultView_Load);
			this.gbInputsUsed.ResumeLayout(false);
			this.scMain.Panel1.ResumeLayout(false);
			this.scMain.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
			this.scMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chtResults)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvOut)).EndInit();
			this.gbResultOptionsStanChars.ResumeLayout(false);
			this.gbResultOptionsUtil.ResumeLayout(false);
			this.gbResultDisplayOptions.ResumeLayout(false);
			this.gbResultRunCompare.ResumeLayout(false);
			this.scDisplayOpts.Panel1.ResumeLayout(false);
			this.scDisplayOpts.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.scDisplayOpts)).EndInit();
			this.scDisplayOpts.ResumeLayout(false);
			this.scResults.Panel1.ResumeLayout(false);
			this.scResults.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.scResults)).EndInit();
			this.scResults.ResumeLayout(false);
			this.scChartTable.Panel1.ResumeLayout(false);
			this.scChartTable.Panel1.PerformLayout();
			this.scChartTable.Panel2.ResumeLayout(false);
			this.scChartTable.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.scChartTable)).EndInit();
			this.scChartTable.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
