/*
 * Holds the candidate products for one tree's merchantable stem sections and assigns those
 * sections to logs of specific products and lengths. The public buildProducts(DateTime) decides
 * whether a rebuild is needed, and the private buildProducts then picks among three passes: a
 * strict fixed-length pass, a dynamic pass that searches length combinations, or a strict pass
 * followed by a dynamic pass over the remaining sections. The passes write into each product's
 * result collection. The totals, summaries and the two DataTable reports all read those results,
 * so they reflect the most recent build. productAllocationStats records search counters and solve
 * time for the last build.
 */
namespace GALSALIA.Trees.Products;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALSALIA.Trees;

/// <summary>
/// The list order acts as the product priority: both getHighestValueProduct overloads return the
/// first product that qualifies, so reordering the list changes which product wins a log.
/// </summary>
public class productSet : List<product> {
    /// <summary>
    /// Backing field for PulpOnly; when true, the non-pulp products are moved out of the list into
    /// inactiveProducts.
    /// </summary>
    private bool pulpOnly;
    public treeSpecies treeSpp;
    public DateTime treeTimeStamp;
    /// <summary>
    /// Shared stem sections that every product was built with and that all passes index by
    /// position; most totals return 0 while this is null.
    /// </summary>
    public treeSectionCollection merchSections;
    /// <summary>
    /// Build stamp compared against the latest product keyVarTimeStamp; resetting it to 1900-01-01
    /// makes the next buildProducts(DateTime) call rebuild whenever any product stamp is later than
    /// that date.
    /// </summary>
    private DateTime _productSetkeyVarTimeStamp = new(1900, 1, 1, 0, 0, 0);
    private emProductAssignmentMethod assignmentMethod = emProductAssignmentMethod.MixedStrictDynamicMaxValue;
    /// <summary>
    /// Products set aside by PulpOnly = true, kept so that setting PulpOnly back to false can put
    /// them back; null while nothing is set aside.
    /// </summary>
    private List<product> inactiveProducts;
    /// <summary>
    /// Replaced with a fresh instance at the start of every build; the dynamic pass updates its
    /// counters.
    /// </summary>
    public productAllocationStats productAllocStats;

    protected productSet() {
    }

    /// <summary>
    /// Creates one product for each definition stored under the species code, in the definitions'
    /// order, which becomes the priority order used when logs are assigned.
    /// </summary>
    public productSet(DateTime iTreeTimeStamp, treeSpecies iTreeSpp, treeSectionCollection iMerchSections) {
        this.treeTimeStamp = iTreeTimeStamp;
        this.treeSpp = iTreeSpp;
        this.merchSections = iMerchSections;

        foreach (var pdef in libProductDefinitions.getProductDef(treeSpp.code).prodDefs) {
            this.Add(new(pdef, merchSections));
        }
    }

    /// <summary>
    /// Invalidates the last build by resetting the build stamp; the sender and event arguments are
    /// ignored, so callers pass null.
    /// </summary>
    private void _keyProductSetPropertyChanged(object sender, EventArgs e) {
        this._productSetkeyVarTimeStamp = new(1900, 1, 1, 0, 0, 0);
    }

    public emProductAssignmentMethod AssignmentMethod {
        get {
            return this.assignmentMethod;
        }
        set {
            // Only a real change invalidates the build, so assigning the same method again keeps
            // the existing results valid.
            if (this.assignmentMethod != value) {
                this.assignmentMethod = value;
                this._keyProductSetPropertyChanged(null, null);
            }
        }
    }

    public bool PulpOnly {
        get {
            return this.pulpOnly;
        }
        set {
            if (this.pulpOnly != value) {
                this.pulpOnly = value;
                this._keyProductSetPropertyChanged(null, null);
                // Every product whose Group is not pulp is collected first and then removed in one
                // RemoveAll, which avoids changing the list while it is being enumerated.
                if (this.pulpOnly) {
                    this.inactiveProducts = new();
                    foreach (var product in this) {
                        if (product.Group != emProductGroups.pulp) {
                            this.inactiveProducts.Add(product);
                        }
                    }
                    this.RemoveAll(this.inactiveProducts.Contains);
                } else {
                    // The set-aside products are reinserted at index 0, ahead of the remaining
                    // pulp products, which puts them first in priority order.
                    if (this.inactiveProducts != null) {
                        this.InsertRange(0, this.inactiveProducts);
                        this.inactiveProducts = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Total length of all merchantable sections, or 0 when there are no sections.
    /// </summary>
    public double merchLengthM {
        get {
            return this.merchSections != null ? this.merchSections.Sum(p => p.lengthM) : 0;
        }
    }

    public double merchVolumeIb {
        get {
            return this.merchSections != null ? this.merchSections.Sum(p => p.volumeibM3) : 0;
        }
    }

    /// <summary>
    /// Built fresh on every read; Dictionary.Add throws if two products share a Name.
    /// </summary>
    public Dictionary<emProductNames, product> productDict {
        get {
            var output = new Dictionary<emProductNames, product>();
            foreach (var product in this) {
                output.Add(product.Name, product);
            }
            return output;
        }
    }

    /// <summary>
    /// For each subgroup, merges the per-length log counts of every product in that subgroup, e.g.
    /// {16:2} and {16:1, 12:3} combine to {16:3, 12:3}. Subgroups with no logs are left out, and
    /// the whole merge is recomputed on every read.
    /// </summary>
    private Dictionary<emProductSubGroups, Dictionary<int, int>> productLogCountBySubgroupDict {
        get {
            var output = new Dictionary<emProductSubGroups, Dictionary<int, int>>();
            foreach (var subgrp in (emProductSubGroups[]) Enum.GetValues(typeof(emProductSubGroups))) {
                var logCountDict = new Dictionary<int, int>();
                foreach (var product in this) {
                    if (product.SubGroup == subgrp) {
                        // The first non-empty product dictionary is adopted as the accumulator
                        // itself, and later products' counts are added into it.
                        var tempDict = product.GetCountByLogLength();
                        if (logCountDict.Count == 0) {
                            logCountDict = tempDict;
                        } else {
                            foreach (var f in tempDict.Keys) {
                                if (logCountDict.ContainsKey(f)) {
                                    logCountDict[f] += tempDict[f];
                                } else {
                                    logCountDict.Add(f, tempDict[f]);
                                }
                            }
                        }
                    }
                }
                if (logCountDict != null && logCountDict.Count > 0){
                    output.Add(subgrp, logCountDict);
                }
            }
            return output;
        }
    }

    /// <summary>
    /// Snapshot of each product's current result keyed by Name. With clone set, each non-null
    /// collection is replaced by its clone, so that the dynamic pass can restore the state that
    /// existed on entry before every trial.
    /// </summary>
    private Dictionary<emProductNames, productResultCollection> getDictPrdResults(bool clone = false) {
        var resDict = new Dictionary<emProductNames, productResultCollection>();
        foreach (var product in this) {
            if (clone) {
                resDict.Add(product.Name, product.result == null ? null : product.result.clone);
            } else {
                resDict.Add(product.Name, product.result);
            }
        }
        return resDict;
    }

    /// <summary>
    /// Returns the first product, in list order, whose minimum top diameter is at most the log's
    /// top diameter, whose maximum butt diameter is at least the log's butt diameter, and whose
    /// untrimmed length options contain the exact length; returns null when none fit.
    /// </summary>
    private product getHighestValueProduct(double topDiamCm, double butDiamCm, double logLengthM) {
        foreach (var product in this) {
            if (topDiamCm >= product.MinTopDiamCm && butDiamCm <= product.MaxButDiamCm && product.LengthDef.lengthOptions(false).Contains(logLengthM)) {
                return product;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first product whose merchantable length, measured up to that product's minimum
    /// top diameter, exceeds its minimum log length; returns null when none qualify.
    /// </summary>
    private product getHighestValueProduct() {
        foreach (var product in this) {
            if (this.merchSections.SumLengthToMinDiam(product.MinTopDiamCm) > product.LengthDef.min) {
                return product;
            }
        }
        return null;
    }

    /// <summary>
    /// Union of all products' length options, deduplicated by exact double equality and sorted
    /// ascending; for example {5, 2.5} and {2.5, 3} give [2.5, 3, 5].
    /// </summary>
    public List<double> getDistinctLogLengthsAcrossAllProducts(bool iUseTrim) {
        var output = new List<double>();
        foreach (var product in this) {
            foreach (var ltrim in product.LengthDef.lengthOptions(iUseTrim)) {
                if (!output.Contains(ltrim)) {
                    output.Add(ltrim);
                }
            }
        }
        output.Sort();
        return output;
    }

    /// <summary>
    /// Smallest MinDiffBtLogLengths over the products; Min throws on an empty set.
    /// </summary>
    private double minDiffBtLogLengths => this.Min(p => p.MinDiffBtLogLengths);

    /// <summary>
    /// Latest keyVarTimeStamp over the products; Max throws on an empty set.
    /// </summary>
    private DateTime maxProductKeyVarTimeStamp => this.Max(p => p.keyVarTimeStamp);

    public double totalValueDollars {
        get {
            return this.merchSections != null ? this.Sum(p => p.TotalValue_dollars) : 0;
        }
    }

    public double totalMerchLengthUtilized {
        get {
            return this.merchSections != null ? this.Sum(p => p.LengthUsed) : 0;
        }
    }

    /// <summary>
    /// Length used by all products within the inclusive section range; the min-waste dynamic search
    /// uses it as its score.
    /// </summary>
    public double totalMerchLengthUtilizedInSectionRange(int iStartSection, int iEndSection) {
        return this.merchSections != null ? this.Sum(p => p.LengthUsedInSectionRange(iStartSection, iEndSection)) : 0;
    }

    /// <summary>
    /// Merchantable length minus the length all products use.
    /// </summary>
    public double totalMerchLengthNotUtilized {
        get {
            return this.merchSections != null ? this.merchLengthM - this.totalMerchLengthUtilized : 0;
        }
    }

    public double totalMerchVolIbUtilized {
        get {
            return this.merchSections != null ? this.Sum(p => p.SumVolumeIb) : 0;
        }
    }

    public double totalMerchVolIbNotUtilized {
        get {
            return this.merchSections != null ? this.merchVolumeIb - this.totalMerchVolIbUtilized : 0;
        }
    }

    /// <summary>
    /// Highest section index that any product result reaches; the mixed build starts its dynamic
    /// pass one section after it.
    /// </summary>
    public int lastSectionAssignedToProductResult {
        get {
            return this.merchSections != null ? this.Max(p => p.lastSectionAssignedToProductResult) : 0;
        }
    }

    /// <summary>
    /// Potential length for ip within the range minus the length every product, ip included,
    /// already uses there. The strict pass checks this before and after each log it adds, so the
    /// value shrinks as logs are placed.
    /// </summary>
    public double lengthMaxAvailableForProductInSectionRange(int iStartSection, int iEndSection, product ip) {
        if (this.merchSections == null)
            return 0;
        var output = ip.LengthMaxPotentialWithinSectionRange(iStartSection, iEndSection, this.merchSections);
        foreach (var product in this) {
            output -= product.LengthUsedInSectionRange(iStartSection, iEndSection);
        }
        return output;
    }

    /// <summary>
    /// Formats the merged counts as "count@lengthft" pairs joined by commas, e.g. "3@16ft, 3@12ft",
    /// or returns "No Logs" when there are no sections or no logs for the subgroup.
    /// </summary>
    public string GetCountByLogLengthSummary(emProductSubGroups sg) {
        if (this.merchSections != null && this.productLogCountBySubgroupDict.ContainsKey(sg) && this.productLogCountBySubgroupDict[sg].Count > 0) {
            return string.Join(", ", (from x in this.productLogCountBySubgroupDict[sg] select x.Value.ToString("0") + "@" + x.Key.ToString("0") + "ft").ToList());
        } else {
            return "No Logs";
        }
    }

    public double totalMerchVolIbPlp {
        get {
            return this.merchSections != null ? this.Where(p => p.SubGroup == emProductSubGroups.pulp).Sum(s => s.SumVolumeIb) : 0;
        }
    }

    public double totalMerchVolIbStd {
        get {
            return this.merchSections != null ? this.Where(p => p.SubGroup == emProductSubGroups.stud).Sum(s => s.SumVolumeIb) : 0;
        }
    }

    /// <summary>
    /// Volume assigned to products in the log subgroup; the pulp and stud totals above follow the
    /// same pattern for their subgroups.
    /// </summary>
    public double totalMerchVolIbLog {
        get {
            return this.merchSections != null ? this.Where(p => p.SubGroup == emProductSubGroups.log).Sum(s => s.SumVolumeIb) : 0;
        }
    }

    /// <summary>
    /// Volume not assigned to any product.
    /// </summary>
    public double totalMerchVolIbWst {
        get {
            return this.merchSections != null ? this.totalMerchVolIbNotUtilized : 0;
        }
    }

    /// <summary>
    /// Builds a table with one row per distinct untrimmed log length and one column per product.
    /// Each cell sums the chosen statistic: "vol_ib", "log_cnt", "log_len" or "log_val". Any other
    /// value for iStat leaves every cell at 0 and the label cell empty.
    /// </summary>
    public System.Data.DataTable rptLogs_ProductBylength(string iStat = "vol_ib", emUnitSystems sys = emUnitSystems.imperial, bool includeTotals = true) {
        var dt = new DataTable();
        DataRow nextRow = null;
        var unitsLabel = "m";
        double uConv = 1;

        if (sys == emUnitSystems.imperial) {
            unitsLabel = "ft";
            // Feet per metre. Only the log-length labels are converted; summed values are added as
            // stored in the results.
            uConv = 3.28084;
        }

        var ColNam_logLength = "Log(" + unitsLabel + ")\n(No Trim Allowance)";
        dt.Columns.Add(ColNam_logLength, typeof(string));

        // Product columns default to 0 so that cells can be accumulated by casting to double
        // without first checking for DBNull.
        foreach (var product in this) {
            var colNam = product.NameStr(sys, this.treeSpp, true);
            dt.Columns.Add(colNam, typeof(double));
            dt.Columns[colNam].DefaultValue = 0;
        }

        if (includeTotals) {
            dt.Columns.Add("Total", typeof(double));
        }

        //header row
        nextRow = dt.NewRow();
        // The label row gets DBNull in every column except the last. The totals step relies on
        // DBNull in column 1 to recognise this row and skip it.
        for (int i = 0; i <= dt.Columns.Count - 1 - 1; i++) {
            nextRow[i] = DBNull.Value;
        }
        nextRow[0] = "";

        if (iStat == "vol_ib") {
            nextRow[0] = "Sum Volume(m³) ib";
        } else if (iStat == "log_cnt") {
            nextRow[0] = "Count Logs";
        } else if (iStat == "log_len") {
            nextRow[0] = "Sum Log Lengths(m)";
        } else if (iStat == "log_val") {
            nextRow[0] = "Sum Log Value($)";
        }
        dt.Rows.Add(nextRow);

        // Each log is matched to a row by removing the product's trim from its target length and
        // comparing the result exactly with the untrimmed length; a log whose difference is not
        // exactly equal is not counted in any row.
        foreach (var logLength in getDistinctLogLengthsAcrossAllProducts(false)) {
            nextRow = dt.NewRow();
            nextRow[0] = (logLength * uConv).ToString("#.00");
            foreach (var product in this) {
                if (product.result != null) {
                    var resNam = product.NameStr(sys, this.treeSpp, true);
                    foreach (var res in product.result) {
                        if (res.targetLoglength - product.LengthDef.trimLength == logLength) {
                            if (iStat == "vol_ib") {
                                nextRow[resNam] = (double)nextRow[resNam] + res.sumVolumeIb;
                            } else if (iStat == "log_cnt") {
                                nextRow[resNam] = (double)nextRow[resNam] + 1;
                            } else if (iStat == "log_len") {
                                nextRow[resNam] = (double)nextRow[resNam] + res.sumLength;
                            } else if (iStat == "log_val") {
                                nextRow[resNam] = (double)nextRow[resNam] + res.valueDollars;
                            }
                        }
                    }
                }
            }
            dt.Rows.Add(nextRow);
        }

        //totals row
        if (includeTotals) {
            // The totals row starts at each product column's default of 0. It is then filled while
            // all rows, itself included, are walked.
            dt.Rows.Add(dt.NewRow());
            var rtot = dt.Rows[dt.Rows.Count - 1];
            rtot[ColNam_logLength] = "Total";
            for (int r = 0; r <= dt.Rows.Count - 1; r++) {
                nextRow = dt.Rows[r];
                // The label row has DBNull in column 1, so its Total is left empty.
                if (nextRow[1] == DBNull.Value) {
                    nextRow["Total"] = DBNull.Value;
                } else {
                    double totRow = 0;
                    // Sums product columns only, stopping before the Total column. Every row
                    // except the totals row also adds into the totals row, and the totals row's
                    // own Total becomes the sum of its column totals.
                    for (int c1 = 1; c1 <= dt.Columns.Count - 1 - 1; c1++) {

                        // by values
                        totRow += (double)nextRow[c1];
                        if (r < dt.Rows.Count - 1) {
                            rtot[c1] = (double)nextRow[c1] + (double)rtot[c1];
                        }
                    }

                    // by values
                    nextRow["Total"] = totRow;
                }
            }
        }

        return dt;
    }

    /// <summary>
    /// Same as the product report, but the columns bin logs by top diameter inside bark into steps
    /// of 2 inches (or their metric equivalent) from 4 to 20, plus an open bin below and an open
    /// bin above. Rows are still distinct untrimmed log lengths.
    /// </summary>
    public System.Data.DataTable rptLogs_2inTopDibClassBylength(string iStat = "vol_ib", emUnitSystems sys = emUnitSystems.imperial, bool includeTotals = true) {
        var dt = new DataTable();
        DataRow nextRow = null;
        var unitsLabel = "m";
        var unitsDiamLabel = "cm";
        var uConv = 1d;
        var uConvDiam = 1d;

        if (sys == emUnitSystems.imperial) {
            unitsLabel = "ft";
            unitsDiamLabel = "in";
            uConv = 3.28084;
            // In imperial units, 4, 20 and 2 inches come out as about 4, 20 and 2. In metric they
            // are about 10.16, 50.8 and 5.08 cm, and the column names are those values rounded to
            // whole numbers.
            uConvDiam = 1 / 2.54;
        }

        var ColNam_logLength = "Log(" + unitsLabel + ")\n(No Trim Allowance)";
        dt.Columns.Add(ColNam_logLength, typeof(string));

        // diamMin is itself a multiple of diamStep, so the floored bin values computed per log
        // line up with the internal column names.
        var diamMin = 4 * 2.54 * uConvDiam;
        var diamMax = 20 * 2.54 * uConvDiam;
        var diamStep = 2 * 2.54 * uConvDiam;
        // Captions store each bin's numeric lower bound, with "0" for the open lower bin and "999"
        // for the open upper bin, separately from the display name.
        var ColNam_SmallestDiaBin = "<" + diamMin.ToString("#0") + unitsDiamLabel;
        dt.Columns.Add(ColNam_SmallestDiaBin, typeof(double));
        dt.Columns[ColNam_SmallestDiaBin].Caption = "0";
        dt.Columns[ColNam_SmallestDiaBin].DefaultValue = 0;

        for (double dia = diamMin; dia <= diamMax; dia += diamStep) {
            var ColNam_InternalDiaBin = dia.ToString("#0") + unitsDiamLabel;
            dt.Columns.Add(ColNam_InternalDiaBin, typeof(double));
            dt.Columns[ColNam_InternalDiaBin].Caption = dia.ToString();
            dt.Columns[ColNam_InternalDiaBin].DefaultValue = 0;
        }

        // Named from the unformatted diamMax, unlike the internal bins, which use "#0".
        var ColNam_LargestDiaBin = diamMax.ToString() + unitsDiamLabel + "+";
        dt.Columns.Add(ColNam_LargestDiaBin, typeof(double));
        dt.Columns[ColNam_LargestDiaBin].Caption = "999";
        dt.Columns[ColNam_LargestDiaBin].DefaultValue = 0;

        if (includeTotals) {
            dt.Columns.Add("Total", typeof(double));
        }

        //header row
        nextRow = dt.NewRow();
        for (int i = 0; i <= dt.Columns.Count - 1 - 1; i++) {
            nextRow[i] = DBNull.Value;
        }
        nextRow[0] = "";

        if (iStat == "vol_ib") {
            nextRow[0] = "Sum Volume(m³) ib";
        } else if (iStat == "log_cnt") {
            nextRow[0] = "Count Logs";
        } else if (iStat == "log_len") {
            nextRow[0] = "Sum Log Lengths(m)";
        } else if (iStat == "log_val") {
            nextRow[0] = "Sum Log Value($)";
        }
        dt.Rows.Add(nextRow);

        foreach (var logLength in getDistinctLogLengthsAcrossAllProducts(false)) {
            nextRow = dt.NewRow();
            nextRow[ColNam_logLength] = (logLength * uConv).ToString("#.00");
            foreach (var product in this) {
                if (product.result != null) {
                    foreach (var res in product.result) {
                        if (res.targetLoglength - product.LengthDef.trimLength == logLength) {
                            // Floors the converted top diameter to a multiple of the step and
                            // rounds to 3 decimals before naming the bin. For example, 23 cm in
                            // imperial is about 9.06 in; divided by 2 and floored that gives 4,
                            // times 2 gives 8, so the log goes in the "8in" column.
                            var topDiaLog = Math.Round(Math.Floor(res.minTopDiaIbCm * uConvDiam / diamStep) * diamStep, 3);
                            var colBin = topDiaLog.ToString("#0") + unitsDiamLabel;
                            // Diameters under the smallest edge go to the "<" bin, and those over
                            // the largest edge go to the "+" bin. A value equal to diamMax stays
                            // in its own named column.
                            if (topDiaLog < Math.Round(diamMin, 3)) {
                                colBin = ColNam_SmallestDiaBin;
                            } else if (topDiaLog > Math.Round(diamMax, 3)) {
                                colBin = ColNam_LargestDiaBin;
                            }

                            if (iStat == "vol_ib") {
                                nextRow[colBin] = (double)nextRow[colBin] + res.sumVolumeIb;
                            } else if (iStat == "log_cnt") {
                                nextRow[colBin] = (double)nextRow[colBin] + 1;
                            } else if (iStat == "log_len") {
                                nextRow[colBin] = (double)nextRow[colBin] + res.sumLength;
                            } else if (iStat == "log_val") {
                                nextRow[colBin] = (double)nextRow[colBin] + res.valueDollars;
                            }
                        }
                    }
                }
            }
            dt.Rows.Add(nextRow);
        }

        //totals row
        if (includeTotals) {
            dt.Rows.Add(dt.NewRow());
            var rtot = dt.Rows[dt.Rows.Count - 1];
            rtot[ColNam_logLength] = "Total";
            for (int r = 0; r <= dt.Rows.Count - 1; r++) {
                nextRow = dt.Rows[r];
                // Column 1 here is the smallest-diameter bin, which holds DBNull only in the label
                // row.
                if (nextRow[1] == DBNull.Value) {
                    nextRow["Total"] = DBNull.Value;
                } else {
                    double totRow = 0;
                    for (int c1 = 1; c1 <= dt.Columns.Count - 1 - 1; c1++) {
                        totRow += (double)nextRow[c1];
                        if (r < dt.Rows.Count - 1) {
                            rtot[c1] = (double)nextRow[c1] + (double)rtot[c1];
                        }
                    }
                    nextRow["Total"] = totRow;
                }
            }
        }

        return dt;
    }

    /// <summary>
    /// Rebuilds when the passed tree stamp differs from treeTimeStamp, or when any product changed
    /// after the last build or after a method or pulp-only change reset the stamp. It stores the
    /// latest product stamp before building and returns true in every case.
    /// </summary>
    public bool buildProducts(DateTime iTreeTimeStamp) {
        if (treeTimeStamp != iTreeTimeStamp || this.maxProductKeyVarTimeStamp > this._productSetkeyVarTimeStamp) {
            this._productSetkeyVarTimeStamp = this.maxProductKeyVarTimeStamp;
            this.buildProducts();
        }
        
        return true;
    }

    /// <summary>
    /// Builds product sets
    /// </summary>
    /// <remarks></remarks>
    private bool buildProducts() {
        // Does nothing when there are no sections. Otherwise it clears every product result and
        // picks the pass or passes from AssignmentMethod.
        var treeSections = this.merchSections;
        
        if (treeSections != null) {
            foreach (var product in this) {
                product.result = null;
            }
            
            this.productAllocStats = new() {solveStartTime = DateTime.Now};
            
            // With only one distinct log length across all products, there is nothing to choose
            // between, so the strict base-length pass runs whatever the chosen method.
            if (this.getDistinctLogLengthsAcrossAllProducts(false).Count == 1) {
                this.calcProducts_strictLogLength(lenOption: emProductAssignmentMethod.StrictLogLength_BaseLength);
            } else if (this.AssignmentMethod is emProductAssignmentMethod.StrictLogLength_BaseLength or emProductAssignmentMethod.StrictLogLength_MaxValueLength or emProductAssignmentMethod.StrictLogLength_MaxLength or emProductAssignmentMethod.StrictLogLength_MinLength) {
                this.calcProducts_strictLogLength(lenOption: this.assignmentMethod);
            } else if (this.AssignmentMethod is emProductAssignmentMethod.VeryLogLengthToMinamizeWaste or emProductAssignmentMethod.VeryLogLengthToMaximizeValue) {
                this.calcProducts_dynamicLengths();
            } else if (this.AssignmentMethod is emProductAssignmentMethod.MixedStrictDynamicMinWaste or emProductAssignmentMethod.MixedStrictDynamicMaxValue) {
                // 8 m of stem is kept back for the dynamic pass; stems no longer than this, and
                // pulp-only sets, get the dynamic pass alone.
                const double lengthToReserveForDynamicAsMinimum = 2 * 4;
                if (this.merchLengthM <= lengthToReserveForDynamicAsMinimum) {
                    this.calcProducts_dynamicLengths(); // no multiple or fixed lenngths so just do dynamic
                } else {
                    if (this.pulpOnly) {
                        this.calcProducts_dynamicLengths(); // just do dynamic
                    } else {
                        #region mixed method

                        // Cumulative length for the strict pass and the section index where it
                        // ends, counted from the first section. For example, a 20 m stem gives 12
                        // m.
                        var SectionLengthinRange_ForTopEnd = this.merchLengthM - lengthToReserveForDynamicAsMinimum;
                        var EndingSectionIndex_forTopEnd = treeSections.GetSectionIdOfSpecificCulmLengthFromFirstSection(SectionLengthinRange_ForTopEnd);

                        //check if len avail for top end is enough for highest value product
                        var highestValueProductFor4footLongAtMinTopDiam = this.getHighestValueProduct();
                        // The length option with the highest price premium for that product,
                        // limited to its merchantable length up to its minimum top diameter.
                        var hvpPremiumLength = highestValueProductFor4footLongAtMinTopDiam.LengthDef.getLengthOptionWithHighestPricePremium(true, this.merchSections.SumLengthToMinDiam(highestValueProductFor4footLongAtMinTopDiam.MinTopDiamCm));

                        // Extends the strict range one following section at a time until it is at
                        // least the premium length plus 0.25. For example, a 12 m range and a 14.6
                        // m premium length keep growing until the range reaches 14.85.
                        while (SectionLengthinRange_ForTopEnd < hvpPremiumLength + 0.25) {
                            SectionLengthinRange_ForTopEnd += treeSections[EndingSectionIndex_forTopEnd + 1].lengthM;
                            EndingSectionIndex_forTopEnd += 1;
                        }

                        // Only the selected product is placed, at its maximum-value lengths,
                        // within sections 0 through the extended end index.
                        this.calcProducts_strictLogLength(iEndSection: EndingSectionIndex_forTopEnd, lenOption: emProductAssignmentMethod.StrictLogLength_MaxValueLength, ProductFilterIndex: this.IndexOf(highestValueProductFor4footLongAtMinTopDiam));

                        // Both mixed branches make the same call. Inside the dynamic pass,
                        // AssignmentMethod decides whether value or used length is maximised. The
                        // strict results are appended to, not cleared.
                        if (this.AssignmentMethod == emProductAssignmentMethod.MixedStrictDynamicMaxValue) {
                            this.calcProducts_dynamicLengths(this.lastSectionAssignedToProductResult + 1, iAppendToExistingResults: true);
                        } else if (this.AssignmentMethod == emProductAssignmentMethod.MixedStrictDynamicMinWaste) {
                            this.calcProducts_dynamicLengths(this.lastSectionAssignedToProductResult + 1, iAppendToExistingResults: true);
                        }

                        #endregion
                    }
                }
            }
            
            this.productAllocStats.solveEndTime = DateTime.Now;
            this.productAllocStats.solvedSuccessfully = true;
        }
        
        return true;
    }

    /// <summary>
    /// Places whole logs of each product in list order, with every log starting where the previous
    /// one ended. A product filter of -1 means all products, and a start or end of -1 means the
    /// full section range.
    /// </summary>
    public bool calcProducts_strictLogLength(int iStartSection = -1, int iEndSection = -1, emProductAssignmentMethod lenOption = emProductAssignmentMethod.StrictLogLength_BaseLength, bool iAppendToExistingResults = false, int ProductFilterIndex = -1) {
        var treeSections = this.merchSections;
        
        if (iStartSection == -1) {
            iStartSection = 0;
        }
        
        if (iEndSection == -1) {
            iEndSection = treeSections.Count - 1;
        }

        var proposedFirstProductStartingSection = iStartSection;
        
        for (var prdind = 0; prdind < this.Count; prdind++) {
            if (ProductFilterIndex == -1 || ProductFilterIndex == prdind) {
                var product = this[prdind];
                
                // Results are reset per product unless appending. In append mode an existing
                // collection is added to.
                if (product.result == null || iAppendToExistingResults == false) {
                    product.result = new();
                }

                // Lengths come from the product's length definition for the currently available
                // length and option, with trim included. Each length is repeated while the
                // remaining available length is strictly greater than it.
                foreach (var logLength in product.LengthDef.getLogLengthSet(this.lengthMaxAvailableForProductInSectionRange(iStartSection, iEndSection, product), true, lenOption)) {
                    while (this.lengthMaxAvailableForProductInSectionRange(iStartSection, iEndSection, product) > logLength)
                    {
                        var res = new productResult {
                            sections = new(),
                            prodSectionStartIndex = proposedFirstProductStartingSection
                        };

                        // Adds sections from the current start until their summed length reaches
                        // the log length. If the end of the range is reached first, no log is
                        // recorded for that attempt.
                        for (var secIndex = proposedFirstProductStartingSection; secIndex <= iEndSection; secIndex++) {
                            var section = treeSections[secIndex];
                            res.sections.Add(section);
                            if (res.sections.SumLength >= logLength) {
                                res.targetLoglength = logLength;
                                // Price per m³ is the base price plus any premium stored at the
                                // same index as the trimmed length in the product's length
                                // options.
                                res.priceDollarsM3 = product.BasePriceDollarsM3;
                                if (product.LengthDef.lengthOptionsPricePremium != null && product.LengthDef.lengthOptionsPricePremium.Count > 0) {
                                    res.priceDollarsM3 = res.priceDollarsM3 + product.LengthDef.lengthOptionsPricePremium[product.LengthDef.lengthOptions(true).IndexOf(logLength)];
                                }
                                res.prodSectionStartIndex = proposedFirstProductStartingSection;
                                // The section that completes the length stays in this log's
                                // sections, but the end index stops one before it, and the next
                                // log starts at that section.
                                res.prodSectionEndIndex = secIndex-1;
                                product.result.Add(res);
                                proposedFirstProductStartingSection = secIndex;
                                break;
                            }
                        }
                    }
                }
                // The next product starts after the last section this product's results reach.
                // When that index is 0 or below, the start carried from the last placed log is
                // kept.
                if (product.result.prodSectionEndIndex > 0) {
                    proposedFirstProductStartingSection = product.result.prodSectionEndIndex + 1;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Searches combinations of log lengths that fit the section range. Each candidate ordering is
    /// laid out from the range start, each log is given to the first product that fits it, and the
    /// best-scoring assignment is kept. When appending, results that existed on entry are restored
    /// before every trial.
    /// </summary>
    public bool calcProducts_dynamicLengths(int iStartSection = -1, int iEndSection = -1, bool iAppendToExistingResults = false) {
        var treeSections = this.merchSections;

        if (iStartSection == -1)
            iStartSection = 0;
        if (iEndSection == -1)
            iEndSection = treeSections.Count - 1;

        Dictionary<emProductNames, productResultCollection> prodResultsOnEntry = null;
        if (iAppendToExistingResults)
            prodResultsOnEntry = this.getDictPrdResults(true);

        // Builds the multiset of lengths to combine: each distinct length repeated as many times
        // as it fits in the range. For example, with 10 m and lengths 2.5 and 5 this gives [2.5,
        // 2.5, 2.5, 2.5, 5, 5].
        var prodLogLengths = this.getDistinctLogLengthsAcrossAllProducts(false);
        var remSectionLen = treeSections.SumLengthInSectionRange(iStartSection, iEndSection);
        var vectProdLens = new List<double>();

        foreach (var l in prodLogLengths) {
            for (int cnt = 0; cnt < Math.Floor(remSectionLen / l); cnt++) {
                vectProdLens.Add(l);
            }
        }

        // Number of longest logs that fit, truncated; in the example above, 10 / 5 gives 2.
        var maxSteps = (int)(remSectionLen / prodLogLengths.Max());
        var poss = new List<List<double>>();
        setLogic.GetCombination(vectProdLens, poss, maxSteps);
        // Assigned rather than added to, so only this call's count is kept, while the other
        // counters accumulate.
        this.productAllocStats.combinationsFound = poss.Count;
        double maxTotal = 0;
        double curTotal = 0;
        // Starts as the current results. If no trial scores above 0, this state is written back at
        // the end.
        var bestResults = this.getDictPrdResults();

        foreach (var pos in poss) {
            // A combination is feasible when its total length fits the range and covers at least
            // half of it.
            if (pos.Sum() <= remSectionLen && pos.Sum() >= remSectionLen / 2) {
                this.productAllocStats.combinationsFeasible += 1;
                // In min-waste mode, a combination shorter than the used length found by the last
                // trial is skipped. The other modes evaluate every feasible combination.
                if (!(this.AssignmentMethod is emProductAssignmentMethod.VeryLogLengthToMinamizeWaste or emProductAssignmentMethod.MixedStrictDynamicMinWaste) || curTotal <= pos.Sum()) {
                    this.productAllocStats.combinationsEvaluated += 1;
                    
                    var ll_main = new List<List<double>>();
                    ll_main.Add(pos);

                    // In max-value mode every ordering is tried, because the product chosen for a
                    // log depends on the diameters at its position.
                    if (this.AssignmentMethod is emProductAssignmentMethod.VeryLogLengthToMaximizeValue or emProductAssignmentMethod.MixedStrictDynamicMaxValue) {
                        // this might be exponentially slower
                        ll_main = setLogic.GeneratePermutations(pos);
                        // Removes duplicate orderings, keeping only the last occurrence of each
                        // sequence. This compares every pair, so cost grows with the square of the
                        // permutation count.
                        ll_main = ll_main.Where((xs, n) => !ll_main.Skip(n + 1).Any(ys => xs.SequenceEqual(ys))).ToList();
                    }
                    
                    foreach (var pt in ll_main) {
                        this.productAllocStats.combinationPermutationsEvaluated += 1;                        
                        var proposedFirstProductStartingSection = iStartSection;
                        // Every product's result is reassigned before the logs are laid out, so
                        // collections saved in bestResults by earlier trials are not added to.
                        foreach (var prd in this) {
                            if (iAppendToExistingResults && prodResultsOnEntry[prd.Name] != null) {
                                prd.result = prodResultsOnEntry[prd.Name].clone;
                            } else {
                                prd.result = null;
                            }
                        }
                        // Lays the lengths out in order, with each log starting at the section
                        // where the previous log or skipped stretch stopped.
                        foreach (var logLen in pt) {
                            var res = new productResult();
                            res.sections = new();
                            for (int secIndex = proposedFirstProductStartingSection; secIndex <= iEndSection; secIndex++) {
                                var section = treeSections[secIndex];
                                res.sections.Add(section);
                                // Once enough untrimmed length is gathered, the log's top and butt
                                // diameters decide which product, if any, can take it.
                                if (res.sections.SumLength >= logLen) {
                                    var prod = this.getHighestValueProduct(res.minTopDiaIbCm, res.maxButDiaIbCm, logLen);
                                    if (prod != null) {
                                        if (prod.result == null) {
                                            prod.result = new();
                                        }
                                        
                                        // Adds sections until the length covers the trim as well,
                                        // stopping at the end of the range even if it falls short.
                                        while (res.sumLength < logLen + prod.LengthDef.trimLength) {
                                            secIndex += 1;
                                            if (secIndex > iEndSection) {
                                                break;
                                            }
                                            res.sections.Add(treeSections[secIndex]);
                                        }
                                        
                                        // Target length and premium lookup both use the trimmed
                                        // length, while product selection used the untrimmed one.
                                        res.targetLoglength = logLen + prod.LengthDef.trimLength;
                                        res.priceDollarsM3 = prod.BasePriceDollarsM3;
                                        if (prod.LengthDef.lengthOptionsPricePremium != null && prod.LengthDef.lengthOptionsPricePremium.Count > 0) {
                                            res.priceDollarsM3 = res.priceDollarsM3 + prod.LengthDef.lengthOptionsPricePremium[prod.LengthDef.lengthOptions(true).IndexOf(res.targetLoglength)];
                                        }
                                        res.prodSectionStartIndex = proposedFirstProductStartingSection;
                                        res.prodSectionEndIndex = secIndex - 1;
                                        
                                        prod.result.Add(res);
                                        proposedFirstProductStartingSection = secIndex;
                                        break;
                                    } else {
                                        // When no product fits, the gathered sections are left
                                        // unassigned and the next length starts from the section
                                        // that completed them.
                                        proposedFirstProductStartingSection = secIndex;
                                        break;
                                    }
                                }
                            }
                        }
                        // The score is used length within the range for min-waste modes, and total
                        // value across all products, appended results included, for max-value
                        // modes.
                        if (this.AssignmentMethod is emProductAssignmentMethod.VeryLogLengthToMinamizeWaste or emProductAssignmentMethod.MixedStrictDynamicMinWaste) {
                            curTotal = this.totalMerchLengthUtilizedInSectionRange(iStartSection, iEndSection);
                        } else if (this.AssignmentMethod is emProductAssignmentMethod.VeryLogLengthToMaximizeValue or emProductAssignmentMethod.MixedStrictDynamicMaxValue) {
                            curTotal = this.totalValueDollars;
                        }
                        // Only a strictly higher score replaces the best, so among equal scores
                        // the earliest trial wins.
                        if (curTotal > maxTotal) {
                            maxTotal = curTotal;
                            bestResults = this.getDictPrdResults();
                        }
                    }
                }
            }
        }

        // Writes the best trial's results back to each product, matched by Name.
        for (var prdInd = 0; prdInd < this.Count; prdInd++) {
            var product = this[prdInd];
            product.result = bestResults[product.Name];
        }
        
        return true;
    }
}

/// <summary>
/// Counters and timings from the last build, read through getStatsSummaryString.
/// </summary>
public class productAllocationStats {
    public int combinationsFound;
    public int combinationsFeasible;
    public int combinationsEvaluated;
    public int combinationPermutationsEvaluated;
    /// <summary>
    /// 1900-01-01 marks a time that has not been recorded yet.
    /// </summary>
    public DateTime solveStartTime = new DateTime(1900, 1, 1);
    public DateTime solveEndTime = new DateTime(1900, 1, 1);
    public bool solvedSuccessfully;

    private double solveTimeInSeconds {
        get {
            double output = -1;
            // Returns -1 until both start and end times are later than the marker date.
            if (this.solveStartTime > new DateTime(1900, 1, 1) && this.solveEndTime > new DateTime(1900, 1, 1)) {
                output = (this.solveEndTime - this.solveStartTime).TotalSeconds;
            }
            return output;
        }
    }

    public string getStatsSummaryString {
        get {
            var output = "na";
            // Builds that found no combinations, such as strict-only ones, report "na" for every
            // counter but still show the time. Unsolved builds report just "na".
            if (this.combinationsFound == 0 && this.solvedSuccessfully) {
                output = "c=na; cf=na; ce=na; pe=na; time=" + this.solveTimeInSeconds.ToString("#0.00") + "s";
            }
            // c is combinations found, cf feasible, ce evaluated, and pe orderings evaluated,
            // followed by the solve time in seconds.
            if (this.combinationsFound > 0 && this.solvedSuccessfully) {
                output = "c=" + this.combinationsFound.ToString("#0") + "; cf=" + this.combinationsFeasible.ToString("#0") + "; ce=" + this.combinationsEvaluated.ToString("#0") + "; pe=" + this.combinationPermutationsEvaluated.ToString("#0") + "; time=" + this.solveTimeInSeconds.ToString("#0.00") + "s";
            }
            return output;
        }
    }
}
