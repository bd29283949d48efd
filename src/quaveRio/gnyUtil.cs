using System;
using GALSALIA.Trees;
using GALSALIA.Trees.Products;

namespace quaveRio
{
    /// <summary>
    /// useful stand level functions
    /// </summary>
    public static class gnyUtil
    {
        /// <summary>
        /// Rows are 5-year steps: row = age / 5, and column 1 (SAGE) holds each row's age. Other
        /// ages interpolate between the row below and the row above. For age 12 that is rows 2 and
        /// 3, and with SAGE 15 in row 3 the weight is (5 - (15 - 12)) / 5 = 0.4. An age past the
        /// last row throws. spp is read only in the taper branch.
        /// </summary>
        public static double getCharValueAtSpecifiedAge(int ageInYrs, string chrName, string spp, double[,] iResultTable, emVolMethod volEq)
        {
            const int fivePerUnit = 5;
            int chrKey = gnyLib.gnyChrs[chrName];
            // With the taper method, TV and MV come from one tree built from the D and H columns,
            // times the F column. The first letter picks the set, so "MV" reads MD, MH and MF.
            if (volEq == emVolMethod.TaperEq && (chrName == "TV" || chrName == "MV"))// then we need to build trees
            {

                if (ageInYrs % fivePerUnit == 0)   // if 5 :when age = 5 yrs increment
                {
                    int iStart = ageInYrs / fivePerUnit;

                    double iSortDBH = iResultTable[iStart, gnyLib.gnyChrs[chrName.Substring(0, 1) + "D"]];
                    double iSortDBHT = iResultTable[iStart, gnyLib.gnyChrs[chrName.Substring(0, 1) + "H"]];
                    double iSortTPA = iResultTable[iStart, gnyLib.gnyChrs[chrName.Substring(0, 1) + "F"]];
                    Tree ti = new Tree(gnyLib.gnySpp[spp].gnyCode, iSortDBH, iSortDBHT, 1);
                    return chrName == "MV" ? ti.MerVol_ib * iSortTPA : ti.TotVol_ib * iSortTPA;

                }
                else// this assume age is a time in the middle of the period so compute a value
                {
                    int iStart = ageInYrs / fivePerUnit + 1;
                    double iSageNear = iResultTable[iStart, 1];
                    int iPrevRow = iStart - 1;

                    double iStartSortDBH = iResultTable[iPrevRow, gnyLib.gnyChrs[chrName.Substring(0, 1) + "D"]];
                    double iStartSortDBHT = iResultTable[iPrevRow, gnyLib.gnyChrs[chrName.Substring(0, 1) + "H"]];
                    double iStartSortTPA = iResultTable[iPrevRow, gnyLib.gnyChrs[chrName.Substring(0, 1) + "F"]];

                    Tree ti = new Tree(gnyLib.gnySpp[spp].gnyCode, iStartSortDBH, iStartSortDBHT, 1);
                    double iStartSortVol = chrName == "MV" ? ti.MerVol_ib * iStartSortTPA : ti.TotVol_ib * iStartSortTPA;

                    double iEndSortDBH = iResultTable[iStart, gnyLib.gnyChrs[chrName.Substring(0, 1) + "D"]];
                    double iEndSortDBHT = iResultTable[iStart, gnyLib.gnyChrs[chrName.Substring(0, 1) + "H"]];
                    double iEndSortTPA = iResultTable[iStart, gnyLib.gnyChrs[chrName.Substring(0, 1) + "F"]];
                    Tree tii = new Tree(gnyLib.gnySpp[spp].gnyCode, iEndSortDBH, iEndSortDBHT, 1);
                    double iEndSortVol = chrName == "MV" ? tii.MerVol_ib * iEndSortTPA : tii.TotVol_ib * iEndSortTPA;

                    // Interpolates the two computed volumes, not the diameters and heights behind
                    // them.
                    return iStartSortVol + (iEndSortVol - iStartSortVol) * ((fivePerUnit - (iSageNear - ageInYrs)) / fivePerUnit);
                }
            }

            if (ageInYrs % fivePerUnit == 0)
            {
                return iResultTable[ageInYrs / fivePerUnit, chrKey];
            }
            else// this assume age is a time in the middle of the period so compute a value
            {
                int iStart = ageInYrs / fivePerUnit + 1;
                double iStartVal = iResultTable[iStart - 1, chrKey];
                double iEndVal = iResultTable[iStart, chrKey];
                double iSageNear = iResultTable[iStart, 1];
                return iStartVal + (iEndVal - iStartVal) * ((fivePerUnit - (iSageNear - ageInYrs)) / fivePerUnit);
            }
        }
      
        /// <summary>
        /// Coarse-to-fine search: step by 10 while fDH stays at or under the target, back off one
        /// step, then repeat with 1, 0.1, 0.01 and 0.001. The result is the largest site index on
        /// that grid that does not overshoot, provided fDH rises with site index; otherwise the
        /// while loop never ends. The model works in feet, so height goes in as feet and the result
        /// is converted back to metres. At breast-height age 2 or less no search runs and the
        /// result is negative.
        /// </summary>
        public static double fSIm_sgny(double DHtM, double BHAge)
        {
            SGnyModel m = new SGnyModel();
            double i = -99;
            double DHtFt = DHtM * gnyConversionFactors.m_ft;
            if (BHAge > 2)
            {
                i = 10;
                foreach (double d in new double[] { 10, 1, 0.1, 0.01, 0.001 })
                {
                    while (m.fDH(i, BHAge) <= DHtFt) { i += d; }
                    i -= d;
                }
            }
            return i / gnyConversionFactors.m_ft;
        }

        /// <summary>
        /// Same search as fSIm_sgny, but the model takes and returns metres, so -99 comes back
        /// unchanged at breast-height age 2 or less.
        /// </summary>
        public static double fSIm_hgny(double DHtM, double BHAge)
        {
            HGnyModel m = new HGnyModel();
            double i = -99;
            if (BHAge > 2)
            {
                i = 10;
                foreach (double d in new double[] { 10, 1, 0.1, 0.01, 0.001 })
                {
                    while (m.fDH(i, BHAge) <= DHtM) { i += d; }
                    i -= d;
                }
            }
            return i;
        }
        /// <summary>
        /// Same coarse-to-fine search, over age instead of site index. Heights at or under 4.5 ft,
        /// breast height, give 0.
        /// </summary>
        public static double fBHAge_sgny(double DHtM, double siM)
        {
            SGnyModel m = new SGnyModel();
            double SIFt = siM * gnyConversionFactors.m_ft;
            double DHtFt = DHtM * gnyConversionFactors.m_ft;
            double iBHAge = 0; double AGEX = 130;
            if (DHtFt > 4.5)
            {
                iBHAge = 1;
                foreach (double d in new double[] { 10, 1, 0.1, 0.01, 0.001 })
                {
                    // The age guard ends the loop when the site curve never reaches the target
                    // height.
                    while (m.fDH(SIFt, iBHAge) <= DHtFt && iBHAge <= AGEX) { iBHAge += d; }
                    iBHAge = iBHAge - d;
                }
            }
            // Any age above 120 becomes 120, including a target the curve never reaches.
            if (iBHAge > AGEX - 10) { iBHAge = AGEX - 10; }
            return iBHAge;
        }
        /// <summary>
        /// get a stand age where mean ht species is avHtM
        /// </summary>
        /// <param name="DHtM"></param>
        /// <param name="siM"></param>
        /// <returns></returns>
        public static double fBHAge_hgny(double DHtM, double siM)
        {
            HGnyModel m = new HGnyModel(); double iBHAge = 0; double AGEX = 130;
            if (DHtM > 1.3)
            {
                iBHAge = 1;
                foreach (double d in new double[] { 10, 1, 0.1, 0.01, 0.001 })
                {
                    while (m.fDH(siM, iBHAge) <= DHtM && iBHAge <= AGEX) { iBHAge += d; }
                    iBHAge = iBHAge - d;
                }
            }
            if (iBHAge > AGEX - 10) { iBHAge = AGEX - 10; }
            return iBHAge;
        }
        /// <summary>
        /// compute the stump age for a given mean ht
        /// </summary>
        /// <param name="ahM"></param>
        /// <param name="siM"></param>
        /// <returns></returns>
        public static short getStumpAgeFronAvHtNat_sgny(double ahM, double siM, double sageLimit = 111)
        {
            SGnyModel m = new SGnyModel();
            double SIFt = siM * gnyConversionFactors.m_ft; double DHMAIFt = ahM * gnyConversionFactors.m_ft;
            //  solve for age at BH
            double iBHAge = fBHAge_sgny(m.fxAH_ReverseSolve(DHMAIFt) / gnyConversionFactors.m_ft, siM);
            //  solve for age in stump 
            double sageN = iBHAge + m.fYTBH(SIFt);
            if (sageN > sageLimit) { sageN = sageLimit; }
            return (short)Math.Round(sageN, 0);
        }
        /// <summary>
        /// get a stump stand age where mean ht species is avHtM
        /// </summary>
        /// <param name="ahM"></param>
        /// <param name="siM"></param>
        /// <returns></returns>
        public static short getStumpAgeFronAvHtNat_hgny(double ahM, double siM, double sageLimit = 111)
        {
            HGnyModel m = new HGnyModel();
            double sageN = fBHAge_hgny(m.fxAH_ReverseSolve(ahM), siM) + m.fYTBH(siM);
            if (sageN > sageLimit) { sageN = sageLimit; }
            return (short)Math.Round(sageN, 0);
        }
        /// <summary>
        /// Gets avHt given avht ant at a given stump age in yrs using the Sct 1 native Operational Curves
        /// </summary>
        /// <param name="sage"></param>
        /// <returns></returns>
        public static double getAvHtFronStumpAgeNat_sgny(double sage, double siM, double avHtLimit = 20)
        {
            SGnyModel m = new SGnyModel(); double SIFt = siM * gnyConversionFactors.m_ft;
            double ytbh = m.fYTBH(SIFt);
            if (ytbh < sage)// compute the MAI Height Given  
            {
                double iBHstandAgeYr = sage - ytbh;
                double iDHtFt = m.fDH(SIFt, iBHstandAgeYr);
                double AHFt = m.fAH(iDHtFt);
                double avHtM = AHFt / gnyConversionFactors.m_ft;
                if (avHtM > avHtLimit) { avHtM = avHtLimit; }
                if (avHtM < 1.3) { avHtM = 0; }
                return avHtM;
            }
            return 0;
        }
        /// <summary>
        /// Gets avHt given avht ant at a given stump age in yrs using the Sct 1 native Operational Curves
        /// </summary>
        /// <param name="sage"></param>
        /// <returns></returns>
        public static double getAvHtFronStumpAgeNat_hgny(double sage, double siM, double avHtLimit = 20)
        {
            HGnyModel m = new HGnyModel();
            double ytbh = m.fYTBH(siM);
            if (ytbh < sage)// compute the MAI Height Given  
            {
                double iBHstandAgeYr = sage - ytbh;
                double iDHtM = m.fDH(siM, iBHstandAgeYr);
                double MaxAHt = m.fAH(iDHtM);
                if (MaxAHt > avHtLimit) { MaxAHt = avHtLimit; }
                if (MaxAHt < 1.3) { MaxAHt = 0; }
                return MaxAHt;
            }
            return 0;
        }
        /// <summary>
        /// get the years to breast height year puls plt for a given site index
        /// </summary>
        /// <param name="si"></param>
        /// <returns></returns>
        public static double getModelRunPltYtbhValue(double si)
        {
            string sVars = "0\tY\tN\tRS\t0\t" + si.ToString("0.00") + "\t0\t" + 2.4 + "\t" + 2.4 + "\t120\t0\t0\t0\t0\t0\t0\t0\t0\t100";
            SGnyModel md = new SGnyModel();
            md.SGny(sVars);
            return md.LastModelRun_Ytbh;
        }
        /// <summary>
        /// gets the max lc values that will be observed with model run using specified parameteres
        /// </summary>
        /// <param name="si"></param>
        /// <param name="spp"></param>
        /// <returns></returns>
        public static double getModelRunBaseNaturalLcValue_sgny(double si, string spp)
        {
            double lcValue = -1.0;
            string sVars = "0\tY\tY\t" + spp + "\t0\t" + si.ToString("0.00") + "\t0\t0\t0\t120\t0\t0\t0\t0\t0\t0\t0\t0\t100";
            SGnyModel md = new SGnyModel();
            double[,] iResultTable = null;
            md.SGny(sVars, ref iResultTable);
            // Keeps the largest column 26 value over all rows, and an empty table leaves -1.
            // Relies on SGny filling iResultTable through ref.
            for (int i = 0; i < iResultTable.GetLength(0); i++)
            {
                if (iResultTable[i, 26] > lcValue) { lcValue = iResultTable[i, 26]; }
            }
            return lcValue;
        }
        /// <summary>
        /// gets the max lc values that will be observed with model run using specified parameteres
        /// </summary>
        /// <param name="si"></param>
        /// <param name="spp"></param>
        /// <returns></returns>
        public static double getModelRunBaseNaturalLcValue_hgny(double si, string spp)
        {
            double lcValue = -1.0;
            string sVars = "0\tY\tY\t" + spp + "\t0\t" + si.ToString("0.00") + "\t0\t0\t0\t120\t0\t0\t0\t0\t0\t0\t0\t0\t100";
            HGnyModel md = new HGnyModel();
            double[,] iResultTable = null;
            md.HGny(sVars, ref iResultTable);
            for (int i = 0; i < iResultTable.GetLength(0); i++)
            {
                if (iResultTable[i, 26] > lcValue) { lcValue = iResultTable[i, 26]; }
            }
            return lcValue;
        }
        /// <summary>
        ///get merchantable volume at a given age for specified site and stocking
        /// </summary>
        /// <param name="si"></param>
        /// <param name="stk"></param>
        /// <returns></returns>
        public static double getGnyVol_sgny(double si, double stk, int age)
        {
            string sVars = string.Format("0\tY\tY\tRS\t0\t{0}\t0\t0\t0\t120\t0\t0\t0\t0\t0\t0\t0\t0\t{1}", si, stk);
            SGnyModel md = new SGnyModel();
            md.SGny(sVars);
            // Species is fixed in the parameter string ("RS" here, "SM" in the hgny version). The
            // empty spp works because HonerEq never reaches the species lookup. age must fall
            // within the result table.
            return getCharValueAtSpecifiedAge(age, "MV", "", md.LastModelRun_ResultTable, emVolMethod.HonerEq);
        }
        /// <summary>
        ///get merchantable volume at a given age for specified site and stocking
        /// </summary>
        /// <param name="si"></param>
        /// <param name="stk"></param>
        /// <returns></returns>
        public static double getGnyVol_hgny(double si, double stk, int age)
        {
            string sVars = string.Format("0\tY\tY\tSM\t0\t{0}\t0\t0\t0\t120\t0\t0\t0\t0\t0\t0\t0\t0\t{1}", si, stk);
            HGnyModel md = new HGnyModel();
            md.HGny(sVars);
            return getCharValueAtSpecifiedAge(age, "MV", "", md.LastModelRun_ResultTable, emVolMethod.HonerEq);
        }
    }
}
