/*
 * Carries dead organic matter (DOM) carbon pools for one species forward through time, driven by
 * the live biomass pools that feed them. Initial, current and previous copies of both pool sets
 * are kept. The constructor clones the initial pools into the current ones and leaves the previous
 * ones null. IncDomPools is the only public entry. A period of zero years or less applies a
 * harvest transfer. A positive period splits the change in live pools into equal yearly steps and
 * runs the one-year growth update once per year. Each update first snapshots the current pools as
 * previous, then builds the new DOM values from that snapshot and the new live pools.
 */
using GALSALIA.Carbon;
using System.Collections.Generic;

namespace GnyAppBase
{
    public class pcCarbonEquDOM
    {
        /// <summary>
        /// dm fields hold DOM pools and lv fields hold live biomass pools. The Ini objects are
        /// never changed here, the Cur DOM object is updated field by field, and Prv is a snapshot
        /// taken at the start of each update.
        /// </summary>
        private pcGnyCarbonCbmDomPools dmIni;
        private pcGnyCarbonCbmDomPools dmCur;
        private pcGnyCarbonCbmDomPools dmPrv;
        private pcGnyCarbonCbmBiomassPools lvIni;
        private pcGnyCarbonCbmBiomassPools lvCur;
        private pcGnyCarbonCbmBiomassPools lvPrv;

        public pcCarbonEquDOM(
            pcGnySpecies spp,
            Dictionary<emGnyChars, double> decayRates,
            pcGnyCarbonCbmDomPools iniDom,
            pcGnyCarbonCbmBiomassPools iniLvBM)
        {
            this.Spp = spp;
            this.DomDecayRates = decayRates;
            dmIni = iniDom;
            lvIni = iniLvBM;

            // initalize pools
            dmCur = dmIni.Clone();
            // Both current pools are clones, so the in-place updates to dmCur never reach the
            // objects exposed through the Initial properties.
            lvCur = lvIni.Clone();

            // The previous pools stay null until the first IncDomPools call, so both Previous
            // properties return null before then.
            dmPrv = null;
            lvPrv = null;
        }
        public pcGnySpecies Spp { get; private set; }
        public pcGnyCarbonCbmDomPools CbmDomPoolsInitial { get => dmIni; }
        public pcGnyCarbonCbmDomPools CbmDomPoolsCurrent { get => dmCur; }
        public pcGnyCarbonCbmDomPools CbmDomPoolsPrevious { get => dmPrv; }
        public pcGnyCarbonCbmBiomassPools CbmLvPoolsInitial { get => lvIni; }
        public pcGnyCarbonCbmBiomassPools CbmLvPoolsCurrent { get => lvCur; }
        public pcGnyCarbonCbmBiomassPools CbmLvPoolsPrevious { get => lvPrv; }


        /// <summary>
        /// Keyed by decay pool code. The updates read it with the indexer, so every code they use
        /// must be present or a KeyNotFoundException is thrown.
        /// </summary>
        public Dictionary<emGnyChars, double> DomDecayRates { get; private set; }

        /// <summary>
        /// Updates the CBM pools - non-harvest (growth) increment
        /// </summary>
        private void updateCbmPools_NoHarvest(pcGnyCarbonCbmBiomassPools iCbmLvBM)
        {
            var decayRate = DomDecayRates;

            // current pools become previous pools
            lvPrv = lvCur.Clone();
            // The new live pools are stored by reference. The DOM snapshot on the next line must
            // be taken before any dmCur field changes, because every formula below reads last
            // year's values from dmPrv.
            lvCur = iCbmLvBM;
            dmPrv = dmCur.Clone();

            // Snag stem input is a share of merchantable stem and bark plus last year's snags, and
            // the decay rate is then removed. For example, MerchStemBark 100 and SnagStem 10 give
            // 0.67 + 10 = 10.67, and a decay rate of 0.05 leaves 10.1365.
            double snagStemIn = lvCur.MerchStemBark * 0.0067 + dmPrv.SnagStem;
            dmCur.SnagStem = snagStemIn * (1d - decayRate[emGnyChars.CDSNS]);

            // The loss is negative, so adding it takes 3.2% out of SnagStem, and subtracting it
            // from Medium below adds the same amount there.
            double snagStemLoss = dmCur.SnagStem * -0.032;
            dmCur.SnagStem += snagStemLoss;

            double snagBranchIn = (lvCur.Other * 0.04 * 0.25) + dmPrv.SnagBranch;
            dmCur.SnagBranch = snagBranchIn * (1d - decayRate[emGnyChars.CDSNB]);

            // The same pattern applies here: 10% of the decayed branch snags leaves this pool and
            // is added to FastAG below.
            double snagBranchLoss = dmCur.SnagBranch * -0.1;
            dmCur.SnagBranch += snagBranchLoss;

            // The foliage turnover share depends on species group: 0.15 when SppGrp is "SW" and
            // 0.95 otherwise. Half of the fine-root turnover lands here and the other half goes to
            // VFastBG.
            double vFastAgIn = (lvCur.Foliage * (Spp.SppGrp == "SW" ? 0.15 : 0.95)) + (lvCur.FineRoot * 0.641 * 0.5) + dmPrv.VFastAG;
            dmCur.VFastAG = vFastAgIn * (1d - decayRate[emGnyChars.CDVFA]);

            double vFastBgIn = (lvCur.FineRoot * 0.641 * 0.5) + dmPrv.VFastBG;
            dmCur.VFastBG = vFastBgIn * (1d - decayRate[emGnyChars.CDVFB]);

            double fastAgIn = (lvCur.Other * 0.04 * 0.75) + (lvCur.CoarseRoot * 0.02 * 0.5) + dmPrv.FastAG;
            // Subtracting the negative branch-snag loss adds it to FastAG after decay, so that
            // transfer is not decayed this year.
            dmCur.FastAG = fastAgIn * (1d - decayRate[emGnyChars.CDFA]) - snagBranchLoss;

            double fastBgIn = (lvCur.CoarseRoot * 0.02 * 0.5) + dmPrv.FastBG;
            dmCur.FastBG = fastBgIn * (1d - decayRate[emGnyChars.CDFB]);

            // Medium receives no live input, only its own undecayed remainder plus the snag-stem
            // transfer.
            dmCur.Medium = dmPrv.Medium * (1d - decayRate[emGnyChars.CDMED]) - snagStemLoss;
            // SlowAG collects the decayed share of each above-ground input, computed on the
            // pre-decay amount (for example fastAgIn times CDFA) and times a transfer fraction,
            // which is 0.185 for the very fast pool and 0.17 elsewhere. The undecayed part of last
            // year's SlowAG is then added.
            dmCur.SlowAG = dmPrv.Medium * decayRate[emGnyChars.CDMED] * 0.17
                                + fastAgIn * decayRate[emGnyChars.CDFA] * 0.17
                                + vFastAgIn * decayRate[emGnyChars.CDVFA] * 0.185
                                + snagStemIn * decayRate[emGnyChars.CDSNS] * 0.17
                                + snagBranchIn * decayRate[emGnyChars.CDSNB] * 0.17
                                + dmPrv.SlowAG * (1d - decayRate[emGnyChars.CDSA]);

            // 0.6% of SlowAG moves to SlowBG, again as a negative loss that is subtracted on the
            // receiving side.
            var snagDecayLossSlowAG = dmCur.SlowAG * -0.006;
            dmCur.SlowAG += snagDecayLossSlowAG;

            // SlowBG receives the decayed share of the below-ground inputs, the SlowAG transfer
            // and its own undecayed remainder.
            dmCur.SlowBG = fastBgIn * decayRate[emGnyChars.CDFB] * 0.17
                                + vFastBgIn * decayRate[emGnyChars.CDVFB] * 0.17
                                - snagDecayLossSlowAG
                                + dmPrv.SlowBG * (1d - decayRate[emGnyChars.CDSB]);
        }

        /// <summary>
        /// Applies incremental physical transfers of live biomass to 
        /// dead organic matter on a non-growth event (i.e. harvest)
        /// </summary>
        private void postHarvestPhysicalTransfers(pcGnyCarbonCbmBiomassPools iCbmLvBM)
        {
            // hRatio is the fraction of live biomass removed. It is measured on merchantable stem
            // and bark when the new value exceeds Other, and on total above-ground carbon
            // otherwise. For example, stem falling from 100 to 40 gives 1 - 0.4 = 0.6. It must be
            // computed against lvCur before lvCur is replaced below.
            double hRatio = iCbmLvBM.MerchStemBark > iCbmLvBM.Other
                ? 1d - (iCbmLvBM.MerchStemBark / lvCur.MerchStemBark)
                : 1d - (iCbmLvBM.TotalAGC / lvCur.TotalAGC);

            // Clamping to 0..1 means a stand whose biomass rose transfers nothing, and no more
            // than the whole previous pool is ever moved.
            if (hRatio > 1d) { hRatio = 1d; }
            if (hRatio < 0d) { hRatio = 0d; }

            // current pools become previous pools
            lvPrv = lvCur.Clone();
            lvCur = iCbmLvBM;
            // No decay is applied on a harvest step; only the transfers below change the DOM
            // pools.
            dmPrv = dmCur.Clone();

            // apply non-growth harvest physical transfers
            dmCur.SnagStem -= dmPrv.SnagStem * hRatio;
            dmCur.SnagBranch -= dmPrv.SnagBranch * hRatio;
            // Removed foliage goes wholly to VFastAG. Removed fine and coarse roots split evenly
            // between the above-ground and below-ground pools.
            dmCur.VFastAG += (lvPrv.Foliage * hRatio) + (lvPrv.FineRoot * 0.5 * hRatio);
            dmCur.VFastBG += (lvPrv.FineRoot * 0.5 * hRatio);
            // Snag carbon subtracted above is added back here (branches) and in Medium (stems).
            // The DOM total therefore grows only by the removed foliage, Other and roots. Removed
            // merchantable stem and bark enters no DOM pool.
            dmCur.FastAG += (dmPrv.SnagBranch * hRatio)
                                      + (lvPrv.Other * 0.5 * hRatio)
                                      + (lvPrv.CoarseRoot * 0.5 * hRatio);
            dmCur.FastBG += (lvPrv.CoarseRoot * 0.5 * hRatio);
            dmCur.Medium += (lvPrv.Other * 0.5 * hRatio)
                                      + (dmPrv.SnagStem * hRatio);
        }

        /// <summary>
        /// Updates dead organic matter carbon pools for harvest and non-harvest 
        /// (growth) events
        /// </summary>
        public void IncDomPools(pcGnyCarbonCbmBiomassPools iCbmLvBM, int perLenYrs)
        {
            // A period of zero years or less is treated as a harvest row, with no growth.
            if (perLenYrs <= 0)
            {
                postHarvestPhysicalTransfers(iCbmLvBM);
            }
            else
            {
                // The change from the current live pools to the target is divided into equal
                // yearly steps. For example, going from 10 to 25 over 5 years adds 3 per year, so
                // after the loop lvCur matches the target.
                pcGnyCarbonCbmBiomassPools growthInc = (iCbmLvBM - lvCur).Clone(1d / perLenYrs);

                for (int i = 0; i < perLenYrs; i++)
                {
                    // Each call replaces lvCur, so every iteration builds on the pools left by the
                    // previous one.
                    updateCbmPools_NoHarvest(lvCur + growthInc);
                }
            }
        }

    }
}
