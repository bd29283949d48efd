using System.Windows.Forms;
using GnyAppBase;

namespace JALTAVIK
{
    partial class frMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bnRun = new System.Windows.Forms.Button();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.gbSessionSavedInputScenarios = new System.Windows.Forms.GroupBox();
            this.lsSessionSavedInputScenarios = new System.Windows.Forms.ListBox();
            this.gbSamplePltScenarios = new System.Windows.Forms.GroupBox();
            this.lsSamplePltScenarios = new System.Windows.Forms.ListBox();
            this.gbInputs = new System.Windows.Forms.GroupBox();
            this.ckInputsAutoRefresh = new System.Windows.Forms.CheckBox();
            this.pnInputs = new System.Windows.Forms.Panel();
            this.tlpInputs = new System.Windows.Forms.TableLayoutPanel();
            this.ssMain = new System.Windows.Forms.StatusStrip();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.ofdMain = new System.Windows.Forms.OpenFileDialog();
            this.sfdMain = new System.Windows.Forms.SaveFileDialog();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.SuspendLayout();
            this.gbSessionSavedInputScenarios.SuspendLayout();
            this.gbSamplePltScenarios.SuspendLayout();
            this.gbInputs.SuspendLayout();
            this.pnInputs.SuspendLayout();
            this.SuspendLayout();
            // 
            // bnRun
            // 
            this.bnRun.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bnRun.Location = new System.Drawing.Point(12, 733);
            this.bnRun.Name = "bnRun";
            this.bnRun.Size = new System.Drawing.Size(155, 23);
            this.bnRun.TabIndex = 7;
            this.bnRun.Text = "Run";
            this.bnRun.UseVisualStyleBackColor = true;
            // 
            // scMain
            // 
            this.scMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scMain.Location = new System.Drawing.Point(0, 28);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.gbSessionSavedInputScenarios);
            this.scMain.Panel1.Controls.Add(this.gbSamplePltScenarios);
            this.scMain.Panel1.Controls.Add(this.gbInputs);
            this.scMain.Panel1.Controls.Add(this.bnRun);
            this.scMain.Size = new System.Drawing.Size(800, 760);
            this.scMain.SplitterDistance = 181;
            this.scMain.TabIndex = 15;
            // 
            // gbSessionSavedInputScenarios
            // 
            this.gbSessionSavedInputScenarios.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSessionSavedInputScenarios.Controls.Add(this.lsSessionSavedInputScenarios);
            this.gbSessionSavedInputScenarios.Location = new System.Drawing.Point(3, 530);
            this.gbSessionSavedInputScenarios.Name = "gbSessionSavedInputScenarios";
            this.gbSessionSavedInputScenarios.Size = new System.Drawing.Size(175, 118);
            this.gbSessionSavedInputScenarios.TabIndex = 10;
            this.gbSessionSavedInputScenarios.TabStop = false;
            this.gbSessionSavedInputScenarios.Text = "Current Session Saved Input Scenarios";
            // 
            // lsSessionSavedInputScenarios
            // 
            this.lsSessionSavedInputScenarios.BackColor = System.Drawing.SystemColors.Control;
            this.lsSessionSavedInputScenarios.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsSessionSavedInputScenarios.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lsSessionSavedInputScenarios.FormattingEnabled = true;
            this.lsSessionSavedInputScenarios.Location = new System.Drawing.Point(3, 16);
            this.lsSessionSavedInputScenarios.Name = "lsSessionSavedInputScenarios";
            this.lsSessionSavedInputScenarios.Size = new System.Drawing.Size(169, 99);
            this.lsSessionSavedInputScenarios.TabIndex = 0;
            // 
            // gbSamplePltScenarios
            // 
            this.gbSamplePltScenarios.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSamplePltScenarios.Controls.Add(this.lsSamplePltScenarios);
            this.gbSamplePltScenarios.Location = new System.Drawing.Point(3, 651);
            this.gbSamplePltScenarios.Name = "gbSamplePltScenarios";
            this.gbSamplePltScenarios.Size = new System.Drawing.Size(175, 76);
            this.gbSamplePltScenarios.TabIndex = 8;
            this.gbSamplePltScenarios.TabStop = false;
            this.gbSamplePltScenarios.Text = "Sample Plt Scenarios";
            // 
            // lsSamplePltScenarios
            // 
            this.lsSamplePltScenarios.BackColor = System.Drawing.SystemColors.Control;
            this.lsSamplePltScenarios.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsSamplePltScenarios.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lsSamplePltScenarios.FormattingEnabled = true;
            this.lsSamplePltScenarios.Location = new System.Drawing.Point(3, 16);
            this.lsSamplePltScenarios.Name = "lsSamplePltScenarios";
            this.lsSamplePltScenarios.Size = new System.Drawing.Size(169, 57);
            this.lsSamplePltScenarios.TabIndex = 0;
            // 
            // gbInputs
            // 
            this.gbInputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbInputs.Controls.Add(this.ckInputsAutoRefresh);
            this.gbInputs.Controls.Add(this.pnInputs);
            this.gbInputs.Location = new System.Drawing.Point(3, 0);
            this.gbInputs.Name = "gbInputs";
            this.gbInputs.Size = new System.Drawing.Size(178, 524);
            this.gbInputs.TabIndex = 0;
            this.gbInputs.TabStop = false;
            this.gbInputs.Text = "Inputs";
            // 
            // ckInputsAutoRefresh
            // 
            this.ckInputsAutoRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ckInputsAutoRefresh.AutoSize = true;
            this.ckInputsAutoRefresh.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckInputsAutoRefresh.Location = new System.Drawing.Point(84, 501);
            this.ckInputsAutoRefresh.Name = "ckInputsAutoRefresh";
            this.ckInputsAutoRefresh.Size = new System.Drawing.Size(88, 17);
            this.ckInputsAutoRefresh.TabIndex = 1;
            this.ckInputsAutoRefresh.Text = "Auto Refresh";
            this.ckInputsAutoRefresh.UseVisualStyleBackColor = true;
            // 
            // pnInputs
            // 
            this.pnInputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnInputs.AutoScroll = true;
            this.pnInputs.Controls.Add(this.tlpInputs);
            this.pnInputs.Location = new System.Drawing.Point(0, 11);
            this.pnInputs.Name = "pnInputs";
            this.pnInputs.Size = new System.Drawing.Size(175, 484);
            this.pnInputs.TabIndex = 0;
            // 
            // tlpInputs
            // 
            this.tlpInputs.AutoScroll = true;
            this.tlpInputs.ColumnCount = 1;
            this.tlpInputs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpInputs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpInputs.Location = new System.Drawing.Point(0, 0);
            this.tlpInputs.Name = "tlpInputs";
            this.tlpInputs.RowCount = 1;
            this.tlpInputs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpInputs.Size = new System.Drawing.Size(175, 484);
            this.tlpInputs.TabIndex = 0;
            // 
            // ssMain
            // 
            this.ssMain.Location = new System.Drawing.Point(0, 791);
            this.ssMain.Name = "ssMain";
            this.ssMain.Size = new System.Drawing.Size(800, 22);
            this.ssMain.TabIndex = 17;
            this.ssMain.Text = "statusStrip1";
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(800, 25);
            this.tsMain.TabIndex = 16;
            this.tsMain.Text = "toolStrip1";
            // 
            // ofdMain
            // 
            this.ofdMain.DefaultExt = "gny";
            this.ofdMain.FileName = "*.gny";
            // 
            // sfdMain
            // 
            this.sfdMain.DefaultExt = "gny";
            // 
            // ttMain
            // 
            this.ttMain.AutomaticDelay = 15000;
            this.ttMain.AutoPopDelay = 15000;
            this.ttMain.InitialDelay = 500;
            this.ttMain.ReshowDelay = 100;
            // 
            // frMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 813);
            this.Controls.Add(this.scMain);
            this.Controls.Add(this.ssMain);
            this.Controls.Add(this.tsMain);
            this.Name = "frMain";
            this.Text = "Beta2022: Nova Scotia Growth Model Interface";
            this.Load += new System.EventHandler(frMain_Load);
            this.scMain.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.gbSessionSavedInputScenarios.ResumeLayout(false);
            this.gbSamplePltScenarios.ResumeLayout(false);
            this.gbInputs.ResumeLayout(false);
            this.gbInputs.PerformLayout();
            this.pnInputs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.Button bnRun;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.GroupBox gbSessionSavedInputScenarios;
        private System.Windows.Forms.ListBox lsSessionSavedInputScenarios;
        private System.Windows.Forms.GroupBox gbSamplePltScenarios;
        private System.Windows.Forms.ListBox lsSamplePltScenarios;
        private System.Windows.Forms.GroupBox gbInputs;
        private CheckBox ckInputsAutoRefresh;
        private System.Windows.Forms.Panel pnInputs;
        private System.Windows.Forms.StatusStrip ssMain;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.OpenFileDialog ofdMain;
        private System.Windows.Forms.SaveFileDialog sfdMain;
        private TableLayoutPanel tlpInputs;
        private System.Windows.Forms.ToolTip ttMain;

        public class lsDragItem
        {
            public pcGnyResult gnyRunResult;
            public int Index;
            public object Item;
            public ListBox Ls;

            public lsDragItem(ListBox ls, int index, object item, pcGnyResult iGnyRunResult)
            {
                Ls = ls;
                Index = index;
                Item = item;
                gnyRunResult = iGnyRunResult;
            }
        }
    }
}
