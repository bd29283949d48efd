/*
 * Rewrites the volume, product, removal and mean-annual-increment columns of a yield result table.
 * The table is a 2D double array: each row is one projection record, and columns are addressed by
 * casting emGnyChars values, or, in the discounted method, through
 * libGnyResultCharacteristics.charDictCodes. Every method skips rows whose SAGE is not positive.
 * Consecutive valid rows sharing a SAGE value are treated as one age seen before and after a
 * removal. Volumes come first from GALSALIA taper trees; the removal and cumulative columns are
 * then built from those volumes, and the MAI columns from the cumulative ones, so each later
 * method reads columns the earlier ones wrote. The class has no fields: all state travels in the
 * table passed by ref.
 */
using System;
using System.Collections.Generic;

namespace GnyAppBase
{
    public class pcGnyResultVolumeCompile
    {
        /// <summary>
        /// Returns the PrdYldSppCode stored for the given key in libGnyInputs.gnySpeciesDict, a
        /// value of the same kind as the PrdYldSppCode parameter of
        /// RecalculateVolumesUsingProductYields.
        /// </summary>
        public string GetGnySppConvertedToProdYldSpp(string gnySpp)
        {
            return libGnyInputs.gnySpeciesDict[gnySpp].PrdYldSppCode;
        }

        /// <summary>
        /// Walks the table once, top to bottom. The first row of each same-SAGE run gets TV, MV and
        /// BV from taper trees built on that row's diameters and heights; later rows in the run
        /// scale the previous row's per-stem volume by their own stem count. With addProducts, it
        /// also splits the merchantable volume into the MWST, MPLP, MSTD and MLOG columns and
        /// records one product collection per stand age in productsTable.
        /// </summary>
        public void RecalculateVolumesUsingProductYields(bool addProducts, bool addProductsWithRpspPltProductRatioEquations,
            bool IsPLT, bool isSoftwoodPCT,
            ref Dictionary<double, pcGnyResultProductCollection> productsTable, ref double[,] resultTable,
            string PrdYldSppCode, bool isMetric, int iProcessSingleRowId = 0)
        {
            bool SAEMethod = false;

            // Fallback volume equation for rows whose tree is below the taper calculator's minimum
            // dbh or height.
            GALSALIA.Trees.HonerVolumeCalculation HonerVolEq = new GALSALIA.Trees.HonerVolumeCalculation();

            // default volume calculator
            GALSALIA.Trees.treeVolumeWeiskOptions volumeCalculator = // std default using Plt mod when value is pos
                new GALSALIA.Trees.treeVolumeWeiskOptions(5.0, 3.0); // 5 meter = 16.4042 feet and 3 meters = 9.84252 feet

            // enable Plt modifier
            if (IsPLT)
            {
                // With IsPLT, taper parameters are picked Plt-first, and the Plt modifier follows
                // the global gnyOptions switch; otherwise the modifier is forced off.
                volumeCalculator.pltFlag = gnyOptions.EnablePltModiferForWeiskTaperEquations ? 1 : 0;
                volumeCalculator.taperParameterSelectPriority =
                    GALSALIA.Trees.emTaperParmSelectPriority.Plt_BaseIb_BaseOb_FiaOb;
            }
            else
            {
                volumeCalculator.pltFlag = 0; // do not use plt modifier
                volumeCalculator.taperParameterSelectPriority =
                    GALSALIA.Trees.emTaperParmSelectPriority.BaseIb_BaseOb_FiaOb; // use default FIA tapers when Plt=0
            }

            // A single instance is reused for the whole table. Its total, merch and board parts
            // hold the per-stem product volumes of the latest new-set row, and the following
            // same-age rows reuse them.
            pcGnyResultProductCollection productCollection = null;
            if (addProducts)
            {
                // Whatever dictionary the caller passed in is replaced, so productsTable ends up
                // holding only the stand ages seen in this call.
                productsTable = new Dictionary<double, pcGnyResultProductCollection>();
                productCollection =
                    new pcGnyResultProductCollection(
                        new pcGnyResultProduct(0, 0, 0, 0),
                        new pcGnyResultProduct(0, 0, 0, 0),
                        new pcGnyResultProduct(0, 0, 0, 0), 1.0, 1.0);
            }

            // Starts at 0, and only rows with a positive SAGE are processed, so the first
            // processed row always opens a new set.
            int resultSetId = 0;
            // Carried across rows: within a same-age run these keep the values read from the run's
            // first row.
            double diaTotCm = 0, diaMerCm = 0, diaBrdCm = 0, heightTotM = 0, heightMerM = 0, heightBrdM = 0;
            double diaProdBrdCm = 0;
            double heightProdBrdM = 0;
            double heightProdTotM = 0;
            double volProdMwst = 0, volProdPulp = 0, volProdStud = 0, volProdLogs = 0;
            double stemsMer = 0, stemsMerClass = 0, stemsTotClass = 0;
            double stemsBrd = 0, stemsBrdClass = 0;
            double stemsTot = 0;
            bool sameResultSet = false;
            // Mean diameter and height of the stems in each class alone (total-only, merch-only,
            // board), derived once per set from the class means and basal-area ratios.
            double heightProdMerM = 0d, diaProdMerCm = 0d, diaProdTotCm = 0d;
            // True while the current run of new-set rows is using Honer volumes instead of taper
            // volumes.
            bool localVolumeCalculatorActivated = false;

            // Applied only to per-stem volumes coming out of the tree and product calculators.
            double metricFactor = isMetric ? 1.0 : gnyConversionFactors.m3_ft3;//used to convert volumes only, heights and diameters assumed already converted or meet inout spec check
            int rStart = 0;
            int rFinish = resultTable.GetLength(0);
            // A positive, in-range iProcessSingleRowId limits the loop to that one row. The
            // default 0, or an out-of-range id, processes every row. A single row is always
            // treated as a new set because resultSetId starts at 0.
            if (iProcessSingleRowId > 0 && iProcessSingleRowId < rFinish)
            {
                rStart = iProcessSingleRowId;
                rFinish = iProcessSingleRowId + 1;
            }
            for (int r = rStart; r < rFinish; r++)
            {
                if (resultTable[r, (int)emGnyChars.SAGE] > 0) // if this is a valid row id
                {
                    // A row continues the current set only if it has the same integer SAGE as the
                    // last processed row.
                    if ((int)resultTable[r, (int)emGnyChars.SAGE] == resultSetId)
                        sameResultSet = true;
                    else
                    {
                        sameResultSet = false;
                        resultSetId = (int)resultTable[r, (int)emGnyChars.SAGE];
                    }

                    if (!sameResultSet)
                    {
                        // Only the first row of a set reads its own diameters and heights. Rows
                        // after a removal at the same age reuse them, because their volumes are
                        // scaled from the previous row rather than recomputed.
                        diaTotCm = resultTable[r, (int)emGnyChars.TD];
                        diaMerCm = resultTable[r, (int)emGnyChars.MD];
                        diaBrdCm = resultTable[r, (int)emGnyChars.BD];
                        heightTotM = resultTable[r, (int)emGnyChars.TH];
                        heightMerM = resultTable[r, (int)emGnyChars.MH];
                        heightBrdM = resultTable[r, (int)emGnyChars.BH];
                    }

                    // these are always there regardless
                    stemsTot = resultTable[r, (int)emGnyChars.TF];
                    // Stem counts are read on every row because the per-stem scaling and the class
                    // stem counts below depend on the current row's counts.
                    stemsMer = resultTable[r, (int)emGnyChars.MF];
                    stemsBrd = resultTable[r, (int)emGnyChars.BF];

                    if (addProducts)
                    {
                        // Clearing the product columns here makes the += at the end of the loop
                        // act as an assignment for this row.
                        if (diaTotCm > 0)
                        {
                            // clear these
                            resultTable[r, (int)emGnyChars.MPLP] = 0;
                            resultTable[r, (int)emGnyChars.MSTD] = 0;
                            resultTable[r, (int)emGnyChars.MLOG] = 0;
                            resultTable[r, (int)emGnyChars.MWST] = 0;
                            volProdPulp = 0;
                            volProdStud = 0;
                            volProdLogs = 0;
                            volProdMwst = 0;

                            // set base logs
                            if (sameResultSet)
                            {
                                // Turns cumulative stem counts into exclusive classes. For
                                // example, TF 1000, MF 700 and BF 300 give 300 stems that are
                                // total-only, 400 merch-but-not-board and 300 board stems.
                                stemsTotClass = stemsTot - stemsMer;
                                stemsMerClass = stemsMer - stemsBrd;
                                stemsBrdClass = stemsBrd;
                            }
                            else
                            {
                                heightProdMerM = 0;
                                diaProdMerCm = 0;
                                diaProdTotCm = 0;
                                diaProdBrdCm = 0;
                                heightProdBrdM = 0;
                                heightProdTotM = 0;
                                stemsTotClass = stemsTot - stemsMer;
                                stemsMerClass = stemsMer - stemsBrd;
                                stemsBrdClass = stemsBrd;
                                // compute and adjust according to barkfactors
                                if (diaBrdCm == 0 && diaMerCm == 0)
                                {
                                    diaProdMerCm = 0;
                                    heightProdMerM = 0;
                                    diaProdTotCm = diaTotCm;
                                    heightProdBrdM = 0;
                                    diaProdBrdCm = 0;
                                    heightProdTotM = heightTotM;
                                }
                                else
                                {
                                    if (diaBrdCm > 0)
                                    {
                                        diaProdBrdCm = diaBrdCm;
                                        heightProdBrdM = heightBrdM;

                                        // BBA/MBA is the board share of the merchantable basal
                                        // area. It weights the board class when the merch mean is
                                        // split into its board and merch-only parts.
                                        double bbaToMbaRatio = resultTable[r, (int)emGnyChars.BBA] / resultTable[r, (int)emGnyChars.MBA];
                                        if (bbaToMbaRatio > 0.95)
                                        {
                                            // When almost all merchantable basal area is board,
                                            // the merch-only class is too small to derive, so a
                                            // diameter is scaled down from 14.1 and the height
                                            // from the board height.
                                            diaProdMerCm = 14.1 * bbaToMbaRatio;
                                            heightProdMerM = heightProdBrdM * bbaToMbaRatio;
                                        }
                                        else
                                        {
                                            // test the ration here as well
                                            diaProdMerCm = (diaMerCm - diaBrdCm * bbaToMbaRatio) / (1 - bbaToMbaRatio);
                                            // The previous line solves the merch mean, taken as a
                                            // weighted mix, for the merch-only diameter. For
                                            // example, diaMer 15, diaBrd 20 and ratio 0.5 give (15
                                            // − 10) / 0.5 = 10, which is kept. A result outside
                                            // 9.1–14.1 is replaced by 9.1 + 5 × ratio.
                                            if (diaProdMerCm > 14.1 || diaProdMerCm < 9.1)
                                                diaProdMerCm = 9.1 + 5 * bbaToMbaRatio;
                                            // Same split for height, then bounded: at least 4.5 m,
                                            // and no taller than the board class height.
                                            heightProdMerM = (heightMerM - heightProdBrdM * bbaToMbaRatio) /
                                                (1 - bbaToMbaRatio);
                                            if (heightProdMerM < 4.5)
                                                heightProdMerM = 4.5;
                                            if (heightProdMerM > heightProdBrdM)
                                                heightProdMerM = heightProdBrdM;
                                        }
                                    }
                                    else
                                    {
                                        // Without board stems, the merch-only class is the whole
                                        // merchantable class.
                                        diaProdBrdCm = 0;
                                        heightProdBrdM = 0;
                                        diaProdMerCm = diaMerCm;
                                        heightProdMerM = heightMerM;
                                    }

                                    // Repeats the split one level down: MBA/TBA weights the
                                    // merchantable mean against the total mean to derive the
                                    // total-only class.
                                    double mbaToTbaRatio = resultTable[r, (int)emGnyChars.MBA] / resultTable[r, (int)emGnyChars.TBA];
                                    if (mbaToTbaRatio > 0.95)
                                    {
                                        diaProdTotCm = 9.1 * mbaToTbaRatio;
                                        heightProdTotM = heightProdMerM * mbaToTbaRatio;
                                    }
                                    else
                                    {
                                        diaProdTotCm = (diaTotCm - diaMerCm * mbaToTbaRatio) / (1 - mbaToTbaRatio);
                                        // The total-only diameter must fall in 4–9.1 cm; outside
                                        // that range it becomes 4 + 5.1 × ratio, with 4 as a
                                        // floor.
                                        if (diaProdTotCm > 9.1 || diaProdTotCm < 4.0)
                                            diaProdTotCm = 4 + 5.1 * mbaToTbaRatio;
                                        if (diaProdTotCm < 4)
                                            diaProdTotCm = 4;
                                        // The height is floored at 2.5 m and capped at the
                                        // merch-only class height.
                                        heightProdTotM = (heightTotM - heightMerM * mbaToTbaRatio) / (1 - mbaToTbaRatio);
                                        if (heightProdTotM < 2.5)
                                            heightProdTotM = 2.5;
                                        if (heightProdTotM > heightProdMerM)
                                            heightProdTotM = heightProdMerM;
                                    }
                                }
                            }
                        }
                    }

                    // total logs
                    if (resultTable[r, (int)emGnyChars.TD] > 0)
                    {
                        if (sameResultSet)
                        {
                            // Keeps the previous row's per-stem total volume. For example, TV 150
                            // over TF 1000 is 0.15 per stem, so TF 800 on this row gives TV 120.
                            resultTable[r, (int)emGnyChars.TV] = (resultTable[r - 1, (int)emGnyChars.TV] / resultTable[r - 1, (int)emGnyChars.TF]) * resultTable[r, (int)emGnyChars.TF];
                            if (addProducts && !addProductsWithRpspPltProductRatioEquations && SAEMethod)
                            {
                                volProdMwst += productCollection.total.mwst * stemsTotClass;
                                volProdPulp += productCollection.total.pulp * stemsTotClass;
                                volProdStud += productCollection.total.stud * stemsTotClass;
                                volProdLogs += productCollection.total.logs * stemsTotClass;
                            }
                        }
                        else
                        {
                            // Diameter and height are passed to the tree in metric form, or
                            // divided by the cm_in and m_ft factors otherwise.
                            double dbh = isMetric ? diaTotCm : diaTotCm / gnyConversionFactors.cm_in;
                            double ht = isMetric ? heightTotM : heightTotM / gnyConversionFactors.m_ft;
                            GALSALIA.Trees.Tree tree = new GALSALIA.Trees.Tree(PrdYldSppCode, dbh, ht, volumeCalculator);
                            // If the tree cannot compile its total sections, TV keeps whatever
                            // value the row already had.
                            if (tree.CompileSectionsTotal)
                            {
                                double honerVol = tree.TotVol_ib;
                                // Trees below the calculator's minimum dbh or height get a Honer
                                // volume instead, and the flag records that a Honer run is in
                                // progress.
                                if (dbh < volumeCalculator.minimumTreeDbhCm || ht < volumeCalculator.minimumTreeHeightM)
                                {
                                    // these rows failed and not consistent with the setts-spp group, so calc Honer
                                    honerVol = HonerVolEq.CalculateHonerVolume(dbh, ht, tree.Spp.honerSppCode);
                                    localVolumeCalculatorActivated = true;
                                }
                                else if (localVolumeCalculatorActivated)
                                {
                                    // First taper-valid row after a Honer run: the ratio of taper
                                    // to Honer volume at this tree rescales TV on every earlier
                                    // row from rStart, so the series joins smoothly. For example,
                                    // taper 0.30 and Honer 0.25 multiply those rows by 1.2.
                                    double scaleFactor =
                                        honerVol /
                                        HonerVolEq.CalculateHonerVolume(dbh, ht,
                                            tree.Spp.honerSppCode);
                                    for (int i = r - 1; i >= rStart; i--)
                                    {
                                        resultTable[i, (int)emGnyChars.TV] *= scaleFactor;
                                    }

                                    localVolumeCalculatorActivated = false;
                                }

                                // Per-stem volume times the row's total stem count.
                                resultTable[r, (int)emGnyChars.TV] = honerVol * metricFactor * resultTable[r, (int)emGnyChars.TF];

                                if (addProducts && !addProductsWithRpspPltProductRatioEquations && SAEMethod)
                                {
                                    tree = new GALSALIA.Trees.Tree(PrdYldSppCode, diaProdTotCm, heightProdTotM,
                                        volumeCalculator);
                                    if (tree.CompileSectionsMerch)
                                    {
                                        tree.Products.AssignmentMethod =
                                            GALSALIA.Trees.Products.emProductAssignmentMethod.MixedStrictDynamicMaxValue;
                                        if (tree.BuildProducts)
                                        {
                                            productCollection.total.mwst = tree.Products.totalMerchVolIbWst * metricFactor;
                                            productCollection.total.pulp = tree.Products.totalMerchVolIbPlp * metricFactor;
                                            productCollection.total.stud = tree.Products.totalMerchVolIbStd * metricFactor;
                                            productCollection.total.logs = tree.Products.totalMerchVolIbLog * metricFactor;

                                            volProdMwst += productCollection.total.mwst * stemsTotClass;
                                            volProdPulp += productCollection.total.pulp * stemsTotClass;
                                            volProdStud += productCollection.total.stud * stemsTotClass;
                                            volProdLogs += productCollection.total.logs * stemsTotClass;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // total merch
                    if (resultTable[r, (int)emGnyChars.MD] > 0)
                    {
                        if (sameResultSet)
                        {
                            // Same per-stem carry-over as TV, using MV and MF.
                            resultTable[r, (int)emGnyChars.MV] = (resultTable[r - 1, (int)emGnyChars.MV] / resultTable[r - 1, (int)emGnyChars.MF]) * resultTable[r, (int)emGnyChars.MF];
                            if (addProducts && !addProductsWithRpspPltProductRatioEquations)
                            {
                                // Merch-only stems reuse the per-stem merch-class product volumes
                                // computed on the set's first row.
                                volProdMwst += productCollection.merch.mwst * stemsMerClass;
                                volProdPulp += productCollection.merch.pulp * stemsMerClass;
                                volProdStud += productCollection.merch.stud * stemsMerClass;
                                volProdLogs += productCollection.merch.logs * stemsMerClass;
                            }
                        }
                        else
                        {
                            double dbh = isMetric ? diaMerCm : diaMerCm / gnyConversionFactors.cm_in;
                            double ht = isMetric ? heightMerM : heightMerM / gnyConversionFactors.m_ft;
                            GALSALIA.Trees.Tree tree = new GALSALIA.Trees.Tree(PrdYldSppCode, dbh, ht, volumeCalculator);
                            if (tree.CompileSectionsMerch)
                            {
                                // Merchantable volume is capped at the row's total volume, which
                                // was set just above.
                                resultTable[r, (int)emGnyChars.MV] = tree.MerVol_ib * metricFactor * resultTable[r, (int)emGnyChars.MF];
                                if (resultTable[r, (int)emGnyChars.MV] > resultTable[r, (int)emGnyChars.TV])
                                    resultTable[r, (int)emGnyChars.MV] = resultTable[r, (int)emGnyChars.TV];

                                if (addProducts && !addProductsWithRpspPltProductRatioEquations)
                                {
                                    // The product tree is built from the derived merch-only class
                                    // diameter and height, passed without the unit conversion
                                    // applied to the volume tree.
                                    tree = new GALSALIA.Trees.Tree(PrdYldSppCode, diaProdMerCm, heightProdMerM,
                                        volumeCalculator);
                                    if (tree.CompileSectionsMerch)
                                    {
                                        // Assigning the method before BuildProducts determines how
                                        // the stem's merchantable volume is divided into the four
                                        // products.
                                        tree.Products.AssignmentMethod =
                                            GALSALIA.Trees.Products.emProductAssignmentMethod.MixedStrictDynamicMaxValue;
                                        if (tree.BuildProducts)
                                        {
                                            // Per-stem product volumes are saved in the collection
                                            // so that same-age rows can reuse them.
                                            productCollection.merch.mwst = tree.Products.totalMerchVolIbWst * metricFactor;
                                            productCollection.merch.pulp = tree.Products.totalMerchVolIbPlp * metricFactor;
                                            productCollection.merch.stud = tree.Products.totalMerchVolIbStd * metricFactor;
                                            productCollection.merch.logs = tree.Products.totalMerchVolIbLog * metricFactor;

                                            // Adds this class's product volume, scaled by the
                                            // number of merch-only stems.
                                            volProdMwst += productCollection.merch.mwst * stemsMerClass;
                                            volProdPulp += productCollection.merch.pulp * stemsMerClass;
                                            volProdStud += productCollection.merch.stud * stemsMerClass;
                                            volProdLogs += productCollection.merch.logs * stemsMerClass;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // total cut
                    if (resultTable[r, (int)emGnyChars.BD] > 0)
                    {
                        if (sameResultSet)
                        {
                            // Same per-stem carry-over for board volume, using BV and BF.
                            resultTable[r, (int)emGnyChars.BV] = (resultTable[r - 1, (int)emGnyChars.BV] / resultTable[r - 1, (int)emGnyChars.BF]) * resultTable[r, (int)emGnyChars.BF];
                            if (addProducts && !addProductsWithRpspPltProductRatioEquations)
                            {
                                volProdMwst += productCollection.board.mwst * stemsBrdClass;
                                volProdPulp += productCollection.board.pulp * stemsBrdClass;
                                volProdStud += productCollection.board.stud * stemsBrdClass;
                                volProdLogs += productCollection.board.logs * stemsBrdClass;
                            }
                        }
                        else
                        {
                            double dbh = isMetric ? diaBrdCm : diaBrdCm / gnyConversionFactors.cm_in;
                            double ht = isMetric ? heightBrdM : heightBrdM / gnyConversionFactors.m_ft;
                            GALSALIA.Trees.Tree tree = new GALSALIA.Trees.Tree(PrdYldSppCode, dbh, ht, volumeCalculator);
                            tree.MerchCriteria.minTopDiaIbCm = 10.16; // use 4 inch topdia for totcuft
                            if (tree.CompileSectionsMerch)
                            {
                                // Unlike MV, BV is not capped against another column.
                                resultTable[r, (int)emGnyChars.BV] = tree.MerVol_ib * metricFactor * resultTable[r, (int)emGnyChars.BF];

                                if (addProducts && !addProductsWithRpspPltProductRatioEquations)
                                {
                                    tree = new GALSALIA.Trees.Tree(PrdYldSppCode, diaProdBrdCm, heightProdBrdM,
                                        volumeCalculator);
                                    if (tree.CompileSectionsMerch)
                                    {
                                        tree.Products.AssignmentMethod =
                                            GALSALIA.Trees.Products.emProductAssignmentMethod.MixedStrictDynamicMaxValue;
                                        if (tree.BuildProducts)
                                        {
                                            productCollection.board.mwst = tree.Products.totalMerchVolIbWst * metricFactor;
                                            productCollection.board.pulp = tree.Products.totalMerchVolIbPlp * metricFactor;
                                            productCollection.board.stud = tree.Products.totalMerchVolIbStd * metricFactor;
                                            productCollection.board.logs = tree.Products.totalMerchVolIbLog * metricFactor;

                                            volProdMwst += productCollection.board.mwst * stemsBrdClass;
                                            volProdPulp += productCollection.board.pulp * stemsBrdClass;
                                            volProdStud += productCollection.board.stud * stemsBrdClass;
                                            volProdLogs += productCollection.board.logs * stemsBrdClass;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // adjust total cuft to total volume
                    if (addProducts)
                    {
                        // Summed class product volumes are rescaled so that they add up to the
                        // row's MV. For example, products totalling 8 against an MV of 10 give a
                        // factor of 1.25.
                        double pVolTotal = volProdMwst + volProdPulp + volProdStud + volProdLogs;
                        double diVolTotal = resultTable[r, (int)emGnyChars.MV];
                        double scalFactor = 1;

                        // apply saved scaling factor
                        if (sameResultSet)
                        {
                            // Same-age rows refresh the factor stored for this age in
                            // productsTable, but only when both totals are positive; otherwise the
                            // stored factor is reused.
                            if (pVolTotal > 0 && diVolTotal > 0)
                                productsTable[resultSetId].scaleFactorPostCt = diVolTotal / pVolTotal;
                            scalFactor = productsTable[resultSetId].scaleFactorPostCt;
                        }
                        else
                        {
                            // On the first row of a set, the factor is stored on the shared
                            // collection, which is then added to productsTable under this age. A
                            // SAGE value that opens a second, non-adjacent set makes
                            // Dictionary.Add throw.
                            if (pVolTotal > 0 && diVolTotal > 0)
                                productCollection.scaleFactor = diVolTotal / pVolTotal;
                            scalFactor = productCollection.scaleFactor;
                            productsTable.Add(resultSetId, productCollection.Clone());
                        }

                        // apply scaling factor
                        volProdMwst *= scalFactor;
                        volProdPulp *= scalFactor;
                        volProdStud *= scalFactor;
                        volProdLogs *= scalFactor;

                        // test if we can use pctProd rations using pcProd vols
                        if ((IsPLT && addProductsWithRpspPltProductRatioEquations) ||
                            (gnyOptions.EnablePctProductsUsingPltRatioEquations && isSoftwoodPCT))
                        {
                            // In this branch, the taper-based product volumes are discarded, and
                            // MV is re-divided by fixed diameter equations. Their defaults, used
                            // below 10 cm, give a waste share of 0 and put all of MV into pulp.
                            double fYmwstTot = 1.0;
                            double fYmwstWood = 1.0;
                            double fYstudWood = 0.0;
                            double fYlogsWood = 0.0;

                            // The equations take the row's total mean diameter in cm, converted
                            // with in_cm when the table is not metric.
                            double xValue =
                                diaTotCm *
                                (isMetric
                                    ? 1.0
                                    : gnyConversionFactors.in_cm); // force diaTot into cm for Pct product equations

                            // just skip veery small rows
                            if (xValue >= 10)
                            {
                                // Both shares decline exponentially with diameter and are clamped
                                // to 0–1. The wood share is then raised to at least the total
                                // share so that the waste share, their difference, is never
                                // negative.
                                fYmwstTot = 3.433267 * Math.Exp(-0.186709 * xValue);
                                if (fYmwstTot > 1)
                                    fYmwstTot = 1;
                                if (fYmwstTot < 0)
                                    fYmwstTot = 0;

                                fYmwstWood = 9.323235 * Math.Exp(-0.233264 * xValue);
                                if (fYmwstWood > 1)
                                    fYmwstWood = 1;
                                if (fYmwstWood < 0)
                                    fYmwstWood = 0;

                                // test for errors
                                if (fYmwstWood < fYmwstTot)
                                    fYmwstWood = fYmwstTot;

                                // The remaining (1 − fYmwstWood) is split between logs and studs
                                // by the sigmoid fYstudWood, so all four shares sum to 1.
                                if (fYmwstWood < 1)
                                {
                                    fYstudWood = Math.Pow(1 - Math.Exp(-0.2878324 * xValue), 159.6134991);
                                    if (fYstudWood > 1)
                                        fYstudWood = 1;
                                    if (fYstudWood < 0)
                                        fYstudWood = 0;

                                    // At 20 cm: fYmwstTot ≈ 0.082, fYmwstWood ≈ 0.088 and the
                                    // sigmoid ≈ 0.603, so logs ≈ 0.550 and studs ≈ 0.362. MV then
                                    // splits about 0.006 waste, 0.082 pulp, 0.362 studs and 0.550
                                    // logs.
                                    fYlogsWood = ((1.0 - fYmwstWood) * fYstudWood);
                                    fYstudWood = 1.0 - fYmwstWood - fYlogsWood;
                                }
                            }

                            // compute value
                            volProdMwst = diVolTotal * (fYmwstWood - fYmwstTot);
                            // Pulp gets the total share, and waste gets the gap between the two
                            // shares.
                            volProdPulp = diVolTotal * fYmwstTot;

                            // test for errors and reapportion any remaining residual cubic feet to pulpwood - this will not
                            // change wst totals
                            if (diVolTotal - volProdMwst - volProdPulp > 0)
                            {
                                // Studs are taken only while MV is left after waste and pulp, and
                                // logs take whatever remains after studs. This keeps the four
                                // volumes from exceeding MV.
                                volProdStud = diVolTotal * fYstudWood;
                                if (diVolTotal - volProdMwst - volProdPulp - volProdStud > 0)
                                    volProdLogs = diVolTotal - volProdMwst - volProdPulp - volProdStud;
                                else
                                    volProdLogs = 0;
                            }
                            else
                            {
                                volProdStud = 0;
                                volProdLogs = 0;
                            }
                        }

                        // update results with final products volumes
                        if (libGnyInputs.usePltProductEligibility)
                        {
                            // Species flags in libGnyInputs.pltProductSppBreaks move ineligible
                            // volume down a grade: logs go to studs, and studs go to pulp. With
                            // neither grade allowed, both go to pulp.
                            var pltEligibilities = libGnyInputs.pltProductSppBreaks[PrdYldSppCode];
                            if (!pltEligibilities.Std && !pltEligibilities.Log)
                            {
                                volProdPulp += volProdStud + volProdLogs;
                                volProdStud = 0;
                                volProdLogs = 0;
                            }
                            else if (!pltEligibilities.Std)
                            {
                                volProdPulp += volProdStud;
                                volProdStud = 0;
                            }
                            else if (!pltEligibilities.Log)
                            {
                                volProdStud += volProdLogs;
                                volProdLogs = 0;
                            }
                        }

                        // These add to columns zeroed at the start of this row's product step.
                        resultTable[r, (int)emGnyChars.MWST] += volProdMwst; // wst
                        resultTable[r, (int)emGnyChars.MPLP] += volProdPulp; // plw
                        resultTable[r, (int)emGnyChars.MSTD] += volProdStud; // sw
                        resultTable[r, (int)emGnyChars.MLOG] += volProdLogs; // log
                    }
                }
            }
        }

        /// <summary>
        /// Rows that repeat the previous valid row's SAGE are treated as post-removal rows. The
        /// drop from the row above is written as removed volume, and every row gets its standing
        /// volume plus all removals so far as cumulative volume.
        /// </summary>
        public void RecalculateThiningAndCulmVol(ref double[,] resultTable)
        {
            // Never reset, so removals accumulate across every row of the table.
            double[] runningThinVol = new double[3];
            int rSetId = -1;

            for (int r = 0; r < resultTable.GetLength(0); r++)
            {
                if (resultTable[r, (int)emGnyChars.SAGE] > 0)
                {
                    // check if next row is new tree
                    if (rSetId == (int)resultTable[r, (int)emGnyChars.SAGE])
                    {
                        // For example, TV 200 followed by TV 150 at the same age records 50
                        // removed. TCV is 200 on both rows, and a later row with TV 180 gets TCV
                        // 230.
                        resultTable[r, (int)emGnyChars.TCTV] = resultTable[r - 1, (int)emGnyChars.TV] - resultTable[r, (int)emGnyChars.TV]; // WstThin = prev - curr
                        resultTable[r, (int)emGnyChars.MCTV] = resultTable[r - 1, (int)emGnyChars.MV] - resultTable[r, (int)emGnyChars.MV]; // PlwThin
                        resultTable[r, (int)emGnyChars.BCTV] = resultTable[r - 1, (int)emGnyChars.BV] - resultTable[r, (int)emGnyChars.BV]; // SwThin/BDFThin
                        runningThinVol[0] += resultTable[r, (int)emGnyChars.TCTV];
                        runningThinVol[1] += resultTable[r, (int)emGnyChars.MCTV];
                        runningThinVol[2] += resultTable[r, (int)emGnyChars.BCTV];
                    }

                    // Rows that are not post-removal keep their existing removal columns but still
                    // get cumulative values.
                    resultTable[r, (int)emGnyChars.TCV] = resultTable[r, (int)emGnyChars.TV] + runningThinVol[0]; // WstCul
                    resultTable[r, (int)emGnyChars.MCV] = resultTable[r, (int)emGnyChars.MV] + runningThinVol[1]; // PlwCul
                    resultTable[r, (int)emGnyChars.BCV] = resultTable[r, (int)emGnyChars.BV] + runningThinVol[2]; // SwCul/BdFCul

                    rSetId = (int)resultTable[r, (int)emGnyChars.SAGE];
                }
            }
        }

        /// <summary>
        /// Builds the cumulative columns for the four product volumes in the same way, but adds a
        /// removal only on the first repeat of an age.
        /// </summary>
        public void RecalculateCulmVolProducts(ref double[,] resultTable)
        {
            double[] runningThinVol = new double[4]; // for CuWst, CuPlw, BdFt, CuFt
            int rSetId = -1;
            int rSetIdPrev = -1;
            int rSetIdPrev2 = -1;

            for (int r = 0; r < resultTable.GetLength(0); r++)
            {
                if (resultTable[r, (int)emGnyChars.SAGE] > 0)
                {
                    rSetId = (int)resultTable[r, (int)emGnyChars.SAGE];
                    // check if next row is new tree
                    if (rSetIdPrev == rSetId && rSetIdPrev != rSetIdPrev2)
                    {
                        // For ages 30, 30, 30, only the second row counts: on the third row, the
                        // two previous rows also share age 30, so nothing is added.
                        runningThinVol[0] += resultTable[r - 1, (int)emGnyChars.MWST] - resultTable[r, (int)emGnyChars.MWST];
                        runningThinVol[1] += resultTable[r - 1, (int)emGnyChars.MPLP] - resultTable[r, (int)emGnyChars.MPLP];
                        runningThinVol[2] += resultTable[r - 1, (int)emGnyChars.MSTD] - resultTable[r, (int)emGnyChars.MSTD];
                        runningThinVol[3] += resultTable[r - 1, (int)emGnyChars.MLOG] - resultTable[r, (int)emGnyChars.MLOG];
                    }

                    // Cumulative product volume is the standing product volume plus all product
                    // removals so far.
                    resultTable[r, (int)emGnyChars.MCWST] = resultTable[r, (int)emGnyChars.MWST] + runningThinVol[0];
                    resultTable[r, (int)emGnyChars.MCPLP] = resultTable[r, (int)emGnyChars.MPLP] + runningThinVol[1];
                    resultTable[r, (int)emGnyChars.MCSTD] = resultTable[r, (int)emGnyChars.MSTD] + runningThinVol[2];
                    resultTable[r, (int)emGnyChars.MCLOG] = resultTable[r, (int)emGnyChars.MLOG] + runningThinVol[3];

                    rSetIdPrev2 = rSetIdPrev;
                    rSetIdPrev = rSetId;
                }
            }
        }

        /// <summary>
        /// Mean annual increment: each cumulative volume is divided by stand age. For example, TCV
        /// 230 at age 40 gives 5.75.
        /// </summary>
        public void RecalculateMAI(ref double[,] resultTable)
        {
            for (int r = 0; r < resultTable.GetLength(0); r++)
            {
                if (resultTable[r, (int)emGnyChars.SAGE] > 0)
                {
                    resultTable[r, (int)emGnyChars.TCMAI] = resultTable[r, (int)emGnyChars.TCV] / resultTable[r, (int)emGnyChars.SAGE];
                    resultTable[r, (int)emGnyChars.MCMAI] = resultTable[r, (int)emGnyChars.MCV] / resultTable[r, (int)emGnyChars.SAGE];
                    resultTable[r, (int)emGnyChars.BCMAI] = resultTable[r, (int)emGnyChars.BCV] / resultTable[r, (int)emGnyChars.SAGE];
                }
            }
        }

        /// <summary>
        /// Recomputes the three MAI columns from discounted volumes, overwriting what
        /// RecalculateMAI wrote. Standing volume and each of up to two treatment removals are
        /// discounted at rate df percent, and the sum is divided by age.
        /// </summary>
        public void RecalculateCulmMaiUsingDiscFactor(double df, ref double[,] resultTable, int TrtAge1, double BARem1, int TrtAge2, double BARem2)
        {
            // Column positions here come from charDictCodes instead of from casting the enum.
            int ageCol = libGnyResultCharacteristics.charDictCodes[emGnyChars.SAGE];
            int tclCol = libGnyResultCharacteristics.charDictCodes[emGnyChars.TCMAI];
            int mclCol = libGnyResultCharacteristics.charDictCodes[emGnyChars.MCMAI];
            int bclCol = libGnyResultCharacteristics.charDictCodes[emGnyChars.BCMAI];
            int totCol = libGnyResultCharacteristics.charDictCodes[emGnyChars.TV];
            int mclvCol = libGnyResultCharacteristics.charDictCodes[emGnyChars.MV];
            int bclvCol = libGnyResultCharacteristics.charDictCodes[emGnyChars.BV];
            // Set once at their treatment age and kept for every later row; they stay zero until
            // then.
            double[] thin1 = new double[3];
            double[] thin2 = new double[3];

            for (int r = 0; r < resultTable.GetLength(0); r++)
            {
                if (resultTable[r, ageCol] > 0)
                {
                    double sage = resultTable[r, ageCol];
                    // At row 0 the previous age is 0, so no treatment can match there.
                    double sageLast = r > 0 ? resultTable[r - 1, ageCol] : 0;
                    // Discount multiplier for the current age. For example, df 4 and age 50 give 1
                    // / 1.04^50 ≈ 0.141.
                    double mult = 1 / (Math.Pow(1 + (df / 100), sage));

                    // A removal is recognised when the row is at a treatment age, that treatment
                    // removed basal area, and the row above has the same age. When both treatment
                    // ages are equal, only the first is recorded.
                    if ((TrtAge1 == sage) && BARem1 > 0 && sage == sageLast)
                    {
                        thin1[0] = (resultTable[r - 1, totCol] - resultTable[r, totCol]) * mult;
                        thin1[1] = (resultTable[r - 1, mclvCol] - resultTable[r, mclvCol]) * mult;
                        thin1[2] = (resultTable[r - 1, bclvCol] - resultTable[r, bclvCol]) * mult;
                    }
                    else if (TrtAge2 == sage && BARem2 > 0 && sage == sageLast)
                    {
                        thin2[0] = (resultTable[r - 1, totCol] - resultTable[r, totCol]) * mult;
                        thin2[1] = (resultTable[r - 1, mclvCol] - resultTable[r, mclvCol]) * mult;
                        thin2[2] = (resultTable[r - 1, bclvCol] - resultTable[r, bclvCol]) * mult;
                    }

                    // For example, TV 180 at age 50 with mult 0.141 and a stored thin1 of 7 gives
                    // (25.4 + 7) / 50 ≈ 0.65.
                    resultTable[r, tclCol] = ((resultTable[r, totCol] * mult) + thin1[0] + thin2[0]) / sage;
                    resultTable[r, mclCol] = ((resultTable[r, mclvCol] * mult) + thin1[1] + thin2[1]) / sage;
                    resultTable[r, bclCol] = ((resultTable[r, bclvCol] * mult) + thin1[2] + thin2[2]) / sage;
                }
            }
        }
    }
}
