/*
 * Walks a growth and yield result table row by row and writes live and dead organic matter carbon
 * per hectare into each processed row. Two live biomass equation objects are reused across rows.
 * lMer is fed last-year DBH, height and density. lTot is fed current values and holds lMer as its
 * merchantable partner, so lTot.GetCbmPools yields the CBM live pools. Those pools drive a single
 * pcCarbonEquDOM that carries DOM forward between rows, starting from the supplied pools or the
 * species-group defaults. The final DOM state is cloned onto the result.
 */
using GALSALIA.Carbon.PerHa;
using GALSALIA.Trees;

namespace GnyAppBase
{
    public class pcGnyResultCarbonCompile
    {
        public void CalculateCarbonYields(pcGnyResult gr, pcGnyCarbonCbmDomPools iDom = null)
        {
            pcGnySpecies gnySpp = libGnyInputs.gnySpeciesDict[gr.GetSpp];
            pcGnyCarbonEq sppParm = libGnyResultCarbon.GnySppParmDict[gr.GetSpp];

            // Both start with zero size, so their carbon reads as zero until a row with a positive
            // DBH reinitializes them.
            pcCarbonEquLiveBM lMer = new pcCarbonEquLiveBM(
                spp: gnySpp,
                sppParm: sppParm,
                dbhObCm: 0d,
                totalHtM: 0d,
                treeFreqPerHa: 0d,
                merEq: null);

            pcCarbonEquLiveBM lTot = new pcCarbonEquLiveBM(
                spp: gnySpp,
                sppParm: sppParm,
                dbhObCm: 0d,
                totalHtM: 0d,
                treeFreqPerHa: 0d,
                merEq: lMer);

            var DecayRates = libGnyResultCarbon.DecayRatesNS;

            // A non-null iDom replaces the species-group default pools. pcCarbonEquDOM clones it,
            // so the source object is not changed.
            var initialDOM = iDom != null ? iDom : libGnyResultCarbon.DomPoolsInitilization[gnySpp.SppGrp];

            // Live pools start at zero, so the whole live biomass of the first period is spread
            // over its years as growth.
            pcGnyCarbonCbmBiomassPools initialZeroBM =
                new pcGnyCarbonCbmBiomassPools(0d, 0d, 0d, 0d, 0d);

            var dMm = new pcCarbonEquDOM(
                spp: gnySpp,
                decayRates: DecayRates,
                iniDom: initialDOM,
                iniLvBM: initialZeroBM
                );

            // Results are computed in metric and scaled by tnMetPha_tnImpPac on output when the
            // result is not metric.
            double metricMultiplier = gr.isMetric
                ? 1d
                : gnyConversionFactors.tnMetPha_tnImpPac;

            bool thinEvent = false;
            double dbh = 0d;
            double ht = 0d;
            double tph = 0d;

            double dbh_ly = 0d;
            double ht_ly = 0d;
            double tph_ly = 0d;

            int age = 0;
            int age_ly = 0;
            int perLen_yrs = 0;

            bool thinEvent_ly = false;

            for (int yr = 0, cnt = gr.ResultTable.GetLength(0); yr < cnt; yr++)
            {
                // Row 0 is always written but never updates DOM, so it records zero live carbon
                // and the initial DOM pools. Later rows are used only when the stand age is
                // positive.
                if (yr == 0 || gr.ResultTable[yr, emGnyTable.StdAge.ToInt()] > 0)
                {
                    if (yr > 0)
                    {
                        // A row repeating the previous age is a thin row. age_ly is set to age
                        // first, so perLen_yrs is 0 and IncDomPools applies the harvest transfers.
                        // For example, ages 20 then 20 give a period of 0.
                        if ((int)gr.ResultTable[yr, emGnyTable.StdAge.ToInt()] == age)
                        {
                            // thinEvent_ly keeps whether the previous row was also a thin row, and
                            // in that case this row's DOM update is skipped.
                            thinEvent_ly = thinEvent;
                            thinEvent = true;

                            age_ly = age;
                            perLen_yrs = age - age_ly;
                        }
                        else
                        {
                            // no thin event calculate & accumilate dom
                            thinEvent_ly = false;
                            thinEvent = false;

                            // The period is the age difference. For example, previous age 20 and
                            // this row's age 25 give 5 yearly growth steps. For the first data
                            // row, age is still 0, so the period is the full age.
                            age_ly = age;
                            age = (int)gr.ResultTable[yr, emGnyTable.StdAge.ToInt()];
                            perLen_yrs = age - age_ly;
                        }

                        // Imperial table values are divided by the conversion factors to give
                        // centimetres, metres and stems per hectare.
                        dbh = gr.ResultTable[yr, emGnyTable.DBHob.ToInt()]
                            / (gr.isMetric ? 1d : gnyConversionFactors.cm_in);

                        dbh_ly = gr.ResultTable[yr, emGnyTable.DBHobLY.ToInt()]
                            / (gr.isMetric ? 1d : gnyConversionFactors.cm_in);

                        ht = gr.ResultTable[yr, emGnyTable.HTtot.ToInt()]
                            / (gr.isMetric ? 1d : gnyConversionFactors.m_ft);

                        ht_ly = gr.ResultTable[yr, emGnyTable.HTtotLY.ToInt()]
                            / (gr.isMetric ? 1d : gnyConversionFactors.m_ft);

                        tph = gr.ResultTable[yr, emGnyTable.Density.ToInt()]
                            / (gr.isMetric ? 1d : gnyConversionFactors.ha_ac);

                        tph_ly = gr.ResultTable[yr, emGnyTable.DensityLY.ToInt()]
                            / (gr.isMetric ? 1d : gnyConversionFactors.ha_ac);

                        // accumilate DOM 
                        if (!thinEvent_ly)
                        {
                            // With a DBH of zero, neither equation is reinitialized, so the pools
                            // passed on reflect the last tree state given.
                            if (dbh > 0)
                            {
                                lTot.ReInitalize(dbh, ht, tph);
                                // lMer gets last-year values, so the merchantable pool comes from
                                // last year's tree while the other pools use this year's.
                                lMer.ReInitalize(dbh_ly, ht_ly, tph_ly);
                            }

                            // lTot always has lMer as MerEq, so GetCbmPools returns pools rather
                            // than null here.
                            dMm.IncDomPools(lTot.GetCbmPools(), perLen_yrs);
                        }
                    }

                    // Both branches write the same columns from the same values.
                    if (thinEvent)
                    {
                        gr.ResultTable[yr, emGnyTable.LvCbmStemLv.ToInt()] = lTot.LvStem_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmBranchesLv.ToInt()] = lTot.LvBranches_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmBarkLv.ToInt()] = lTot.LvBark_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmLeavesLv.ToInt()] = lTot.LvFoliage_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmCoarseRootsLv.ToInt()] = lTot.LvCoarseRoots_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmFineRootsLv.ToInt()] = lTot.LvFineRoots_tcpha * metricMultiplier;

                        gr.ResultTable[yr, emGnyTable.DmCbmSnagStem.ToInt()] = dMm.CbmDomPoolsCurrent.SnagStem * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmSnagBranches.ToInt()] = dMm.CbmDomPoolsCurrent.SnagBranch * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmVFastAG.ToInt()] = dMm.CbmDomPoolsCurrent.VFastAG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmVFastBG.ToInt()] = dMm.CbmDomPoolsCurrent.VFastBG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmFastAG.ToInt()] = dMm.CbmDomPoolsCurrent.FastAG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmFastBG.ToInt()] = dMm.CbmDomPoolsCurrent.FastBG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmMedium.ToInt()] = dMm.CbmDomPoolsCurrent.Medium * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmSlowAG.ToInt()] = dMm.CbmDomPoolsCurrent.SlowAG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmSlowBG.ToInt()] = dMm.CbmDomPoolsCurrent.SlowBG * metricMultiplier;
                    }
                    else
                    {
                        gr.ResultTable[yr, emGnyTable.LvCbmStemLv.ToInt()] = lTot.LvStem_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmBranchesLv.ToInt()] = lTot.LvBranches_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmBarkLv.ToInt()] = lTot.LvBark_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmLeavesLv.ToInt()] = lTot.LvFoliage_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmCoarseRootsLv.ToInt()] = lTot.LvCoarseRoots_tcpha * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.LvCbmFineRootsLv.ToInt()] = lTot.LvFineRoots_tcpha * metricMultiplier;

                        gr.ResultTable[yr, emGnyTable.DmCbmSnagStem.ToInt()] = dMm.CbmDomPoolsCurrent.SnagStem * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmSnagBranches.ToInt()] = dMm.CbmDomPoolsCurrent.SnagBranch * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmVFastAG.ToInt()] = dMm.CbmDomPoolsCurrent.VFastAG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmVFastBG.ToInt()] = dMm.CbmDomPoolsCurrent.VFastBG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmFastAG.ToInt()] = dMm.CbmDomPoolsCurrent.FastAG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmFastBG.ToInt()] = dMm.CbmDomPoolsCurrent.FastBG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmMedium.ToInt()] = dMm.CbmDomPoolsCurrent.Medium * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmSlowAG.ToInt()] = dMm.CbmDomPoolsCurrent.SlowAG * metricMultiplier;
                        gr.ResultTable[yr, emGnyTable.DmCbmSlowBG.ToInt()] = dMm.CbmDomPoolsCurrent.SlowBG * metricMultiplier;
                    }
                }
            }

            // The clone is independent of dMm's pools and has the type iDom takes, so it can start
            // another run.
            gr.EndingCbmDomPoolState = dMm.CbmDomPoolsCurrent.Clone();
        }
    }
}
