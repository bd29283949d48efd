/*
 * Projects a forest stand in five-year steps and fills a 41-row by 54-column yield table, for
 * either natural stands (NAT "Y") or plantations. The public controlParam_ fields pick fitted
 * equation variants by name. Callers set them with one of the three setControlParameter methods,
 * then call an SGny overload, which resets them to the defaults when it finishes, so settings must
 * be applied again before each run. The text overload parses a delimited line into the 19 inputs
 * of the main SGny. The main SGny converts metric input with METRIN, finds a start age and initial
 * diameter, loops over table rows calling the density, basal-area, diameter, height and VOLUME
 * functions, applies thinnings through ADJUST and converts back with MTROUT. Results go to the ref
 * table and to the LastModelRun_ properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace quaveRio
{
    public class SGnyModel
    {

        /// <summary>
        /// Percentage cut from stocking after a first thinning that removes basal area. The field
        /// starts at 0; setControlParameterDefaultValues makes it 10, which becomes a 0.9
        /// multiplier on RATIO for every later row.
        /// </summary>
        public double controlParam_postCt1TrailAdjToStocking;
        /// <summary>
        /// Same for the second thinning. When both are positive their factors multiply, e.g. 10 and
        /// 5 give 0.9 × 0.95 = 0.855.
        /// </summary>
        public double controlParam_postCt2TrailAdjToStocking = 0;

        /// <summary>
        /// Years-to-breast-height from the last run that reached the end of SGny, after any
        /// controlParam_FixedYtbhValue override.
        /// </summary>
        public double LastModelRun_Ytbh { get; private set; }
        /// <summary>
        /// Initial plantation diameter in cm. Only plantation runs (NAT "N") set it; natural-stand
        /// runs leave the earlier value in place.
        /// </summary>
        public double LastModelRun_PlantationInitialDbhValueCm { get; private set; }
        /// <summary>
        /// PAge, truncated to int, at which that initial plantation diameter applies.
        /// </summary>
        public int LastModelRun_PlantationInitialDbhStumpAgeYears { get; private set; }
        /// <summary>
        /// Value copy of the table from the last run that reached the end of SGny. An early return
        /// leaves the previous copy here.
        /// </summary>
        public double[,] LastModelRun_ResultTable { get; private set; }

        /// <summary>
        /// Each string below names an equation variant and is compared by exact text. Most
        /// functions fall back to their legacy formula on an unmatched name, but fdTDt yields 0
        /// instead.
        /// </summary>
        public string controlParam_nat_tf_model = "fTF";
        public string controlParam_plt_ah_model = "fAHt";
        public string controlParam_plt_tf_model = "fTFt";
        public string controlParam_plt_td_model = "fTDt";
        public string controlParam_pltini_td_model = "fTDt";
        public string controlParam_pltct_td_model = "fTDct";
        public string controlParam_plt_TfMfRatio_model = "fMFt";
        public string controlParam_plt_TbaMbaRatio_model = "fMBAt";
        public string controlParam_plt_MfBfRatio_model = "fBFt";
        public string controlParam_plt_MbaBbaRatio_model = "fBBAt";
        /// <summary>
        /// The four -1 values mean off. The height cap applies only when above 0, the fixed YTBH
        /// only in 1 to 10 and the fixed initial diameter only above 0, and any positive age
        /// satisfies the start-age floor.
        /// </summary>
        public double controlParam_DomHeightLimitFt = -1;
        public double controlParam_FixedYtbhValue = -1;
        public double controlParam_FixedInitialPltDbhValueCm = -1;
        public double controlParam_FixedStartAge = -1;
        /// <summary>
        /// "none" keeps the post-establishment factor at 1. "fSTK2020a" and "fSTK2022a" select the
        /// age tables in fSTK_postEstabPlantation.
        /// </summary>
        public string controlParam_plt_PostEstablishmentStockingAdjustmentModel = "none";

        /// <summary>
        /// Restores the legacy equation set. SGny calls this at its end, so it also undoes whatever
        /// was set before that run.
        /// </summary>
        public void setControlParameterDefaultValues()
        {
            //Default 2017 version
            controlParam_nat_tf_model = "fTF";
            controlParam_plt_ah_model = "fAHt";
            controlParam_plt_tf_model = "fTFt";
            controlParam_plt_td_model = "fTDt";
            controlParam_pltini_td_model = "fTDt";
            controlParam_pltct_td_model = "fTDct";
            controlParam_plt_TfMfRatio_model = "fMFt";
            controlParam_plt_TbaMbaRatio_model = "fMBAt";
            controlParam_plt_MfBfRatio_model = "fBFt";
            controlParam_plt_MbaBbaRatio_model = "fBBAt";
            controlParam_plt_PostEstablishmentStockingAdjustmentModel = "none";
            controlParam_postCt1TrailAdjToStocking = 10;
            controlParam_postCt2TrailAdjToStocking = 0;
            controlParam_DomHeightLimitFt = -1;
            controlParam_FixedYtbhValue = -1;
            controlParam_FixedInitialPltDbhValueCm = -1;
            controlParam_FixedStartAge = -1;
        }

        //Preferred 2022 version with model updates
        public void setControlParameterWith2022ModelUpdates()
        {
            // Switches every equation to its 2022a variant and enables fSTK2022a. Because pltct_td
            // becomes "fTDt2022a", post-thinning diameter growth for plantations goes through
            // fdTDt. The first-thinning stocking cut drops to 0.
            controlParam_nat_tf_model = "fTF2022a";
            controlParam_plt_ah_model = "fAHt2022a";
            controlParam_plt_tf_model = "fTFt2022a";
            controlParam_plt_td_model = "fTDt2022a";
            controlParam_pltini_td_model = "fTDt2022a";
            controlParam_pltct_td_model = "fTDt2022a";
            controlParam_plt_TfMfRatio_model = "fMFt2022a";
            controlParam_plt_TbaMbaRatio_model = "fMBAt2022a";
            controlParam_plt_MfBfRatio_model = "fBFt2022a";
            controlParam_plt_MbaBbaRatio_model = "fBBAt2022a";
            controlParam_plt_PostEstablishmentStockingAdjustmentModel = "fSTK2022a";
            controlParam_postCt1TrailAdjToStocking = 0;
            controlParam_postCt2TrailAdjToStocking = 0;
            controlParam_DomHeightLimitFt = -1;
            controlParam_FixedYtbhValue = -1;
            controlParam_FixedInitialPltDbhValueCm = -1;
            controlParam_FixedStartAge = -1;
        }

        /// <summary>
        /// Changes only the parameters passed. An empty string or -1 means keep the current value,
        /// so neither "" nor -1 can be stored through this method. Call it after a preset method,
        /// because the presets overwrite every field.
        /// </summary>
        public void setControlParameterValues(string mTF = "", string mAHt = "", string mTFt = "", string mTDt = "", string mTDti = "", string mTDct = "", string mMFt = "", string mMBAt = "", string mBFt = "", string mBBAt = "", string mPESA = "", double mCT1Trail = -1, double mCT2Trails = -1, double mDomHtLimit = -1, double mFixedYTBH = -1, double mIniPltDbhCm = -1, double mIniStartAge = -1)
        {
            if (mTF != "")
            {
                controlParam_nat_tf_model = mTF;
            }
            if (mAHt != "")
            {
                controlParam_plt_ah_model = mAHt;
            }
            if (mTFt != "")
            {
                controlParam_plt_tf_model = mTFt;
            }
            if (mTDt != "")
            {
                controlParam_plt_td_model = mTDt;
            }
            if (mTDti != "")
            {
                controlParam_pltini_td_model = mTDti;
            }
            if (mTDct != "")
            {
                controlParam_pltct_td_model = mTDct;
            }
            if (mMFt != "")
            {
                controlParam_plt_TfMfRatio_model = mMFt;
            }
            if (mMBAt != "")
            {
                controlParam_plt_TbaMbaRatio_model = mMBAt;
            }
            if (mBFt != "")
            {
                controlParam_plt_MfBfRatio_model = mBFt;
            }
            if (mBBAt != "")
            {
                controlParam_plt_MbaBbaRatio_model = mBBAt;
            }
            if (mPESA != "")
            {
                controlParam_plt_PostEstablishmentStockingAdjustmentModel = mPESA;
            }
            // Since -1 is the sentinel, 0 is accepted here and switches the trail adjustment off.
            if (mCT1Trail != -1)
            {
                controlParam_postCt1TrailAdjToStocking = mCT1Trail;
            }
            if (mCT2Trails != -1)
            {
                controlParam_postCt2TrailAdjToStocking = mCT2Trails;
            }
            if (mDomHtLimit != -1)
            {
                controlParam_DomHeightLimitFt = mDomHtLimit;
            }
            if (mFixedYTBH != -1)
            {
                controlParam_FixedYtbhValue = mFixedYTBH;
            }
            if (mIniPltDbhCm != -1)
            {
                controlParam_FixedInitialPltDbhValueCm = mIniPltDbhCm;
            }
            if (mIniStartAge != -1)
            {
                controlParam_FixedStartAge = mIniStartAge;
            }
        }

        //Translated from KWCALC.FOR
        public void SGny(string ls_LineInput, char inputStringDelimiter = '\t')
        {
            // Passing a null table means the result is reachable only through
            // LastModelRun_ResultTable.
            double[,] tempTable = null;
            SGny(ls_LineInput, ref tempTable, inputStringDelimiter);
        }

        //Translated from KWCALC.FOR
        public void SGny(string ls_LineInput, ref double[,] mTable, char inputStringDelimiter = '\t')
        {
            int PLOT = 0;
            string MET = null;
            string NAT = null;
            string SP1 = null;
            double LCAP = 0;
            double SIB = 0;
            double TFin = 0;
            double IX1 = 0;
            double IX2 = 0;
            double RAGE = 0;
            double RDBH = 0;
            double TAGE = 0;
            double TAGE2 = 0;
            double TDBH = 0;
            double TDBH2 = 0;
            double IBA = 0;
            double IBA2 = 0;
            double ISD = 0;
            double STOCK = 0;

            //Split the input string
            string[] ls_LineInputParts = ls_LineInput.Split(inputStringDelimiter);

            // Fields come in a fixed order: PLOT, MET, NAT, SP1, LCAP, SIB, TFin, IX1, IX2, RAGE,
            // RDBH, TAGE, TAGE2, TDBH, TDBH2, IBA, IBA2, ISD, STOCK. A line with fewer than 19
            // fields throws IndexOutOfRangeException, and int.Parse and double.Parse read numbers
            // in the current culture.
            PLOT = int.Parse(ls_LineInputParts[0]);
            MET = ls_LineInputParts[1];
            NAT = ls_LineInputParts[2];
            SP1 = ls_LineInputParts[3];
            LCAP = double.Parse(ls_LineInputParts[4]);
            SIB = double.Parse(ls_LineInputParts[5]);
            TFin = double.Parse(ls_LineInputParts[6]);
            IX1 = double.Parse(ls_LineInputParts[7]);
            IX2 = double.Parse(ls_LineInputParts[8]);
            RAGE = double.Parse(ls_LineInputParts[9]);
            RDBH = double.Parse(ls_LineInputParts[10]);
            TAGE = double.Parse(ls_LineInputParts[11]);
            TAGE2 = double.Parse(ls_LineInputParts[12]);
            TDBH = double.Parse(ls_LineInputParts[13]);
            TDBH2 = double.Parse(ls_LineInputParts[14]);
            IBA = double.Parse(ls_LineInputParts[15]);
            IBA2 = double.Parse(ls_LineInputParts[16]);
            ISD = double.Parse(ls_LineInputParts[17]);
            STOCK = double.Parse(ls_LineInputParts[18]);

            SGny(PLOT, MET, NAT, SP1, LCAP, SIB, TFin, IX1, IX2, RAGE, RDBH, TAGE, TAGE2, TDBH, TDBH2, IBA, IBA2, ISD, STOCK, ref mTable);
        }

        /// <summary>
        /// Inputs are imperial unless MET is "Y", in which case METRIN converts them first. STOCK
        /// is a percentage. TAGE and TAGE2 are the ages that trigger ADJUST, IBA and IBA2 the
        /// basal-area removal percentages of those thinnings, and ISD the spacing used when a
        /// thinning has no removal percentage.
        /// </summary>
        public void SGny(int PLOT, string MET, string NAT, string SP1, double LCAP, double SIB, double TFin, double IX1, double IX2, double RAGE, double RDBH, double TAGE, double TAGE2, double TDBH, double TDBH2, double IBA, double IBA2, double ISD, double STOCK, ref double[,] mTable)
        {
            //Declare local variables
            string mUnit = null;
            double PAge = 0;
            double STOCKDEC = 0;
            double Saf = 0;
            double StockTrailAdj = 0;
            double RATIO = 0;
            double PCP = 0;
            double MD = 0;
            double BD = 0;
            double PTD = 0;
            double MF = 0;
            double BF = 0;
            double PAH = 0;
            double MH = 0;
            double BH = 0;
            double PBA = 0;
            double MBA = 0;
            double BBA = 0;
            double TV = 0;
            double MV = 0;
            double BV = 0;
            double SYTBH = 0;
            // A shift of -2 years is added to the breast-height age that plantations pass to fTDt.
            double fOffsetKf = -2;
            double CKBA = 0;
            double PTDTX = 0;
            double PHT = 0;
            double PHTNext = 0;
            double PAHNext = 0;
            double PTDX = 0;
            double NPTD = 0;
            double NPT = 0;
            double NPM = 0;
            double NPB = 0;
            double NPT1 = 0;
            double NPM1 = 0;
            double NPB1 = 0;
            double KNPT = 0;
            double KNPM = 0;
            double KNPB = 0;
            double PLOTAGE = 0;
            int CPT = 0;
            // CKPT is the thinning stage: 0 before any thinning, 1 right after the first ADJUST, 2
            // from the next computed row, 3 right after the second ADJUST and 4 after that. CPT
            // flags that the next row must book removed volume.
            int CKPT = 0;

            //New variables implemented in C#
            double[] mSiArrImperial = getSiImperial();
            double[] mSiArrMetric = getSiMetric();

            // Lookup from LCAP to a site value, used only when SIB arrives as 0.
            Dictionary<double, double> mSiDictImperial = getSiImperialDict();
            Dictionary<double, double> mSiDictMetric = getSiMetricDict();

            // Forty five-year steps; together with row 0 for age 0, the table covers ages up to
            // 200.
            int dim1_len = 40; //Length of 1st dimension
            // Column 0 is never written. Columns 1-30 hold results, and columns 31-53 are set to 0
            // in each computed row.
            double[,] TABLE = new double[dim1_len + 1, 54];

            int dim1_ind = 0;
            int dim2_ind = 0;

            //Used in the for loop
            int jj = 0;
            int I = 0;
            int KI = 0;
            int PINC = 0;

            //Zero the Table array
            for (dim1_ind = 0; dim1_ind < TABLE.GetLength(0); dim1_ind++)
            {
                for (dim2_ind = 0; dim2_ind < TABLE.GetLength(1); dim2_ind++)
                {
                    TABLE[dim1_ind, dim2_ind] = 0.0;
                }
            }

            //Set MET and METRIC
            if (MET == "Y" || MET == "y")
            {
                // Normalizes MET to "Y" or "N". mUnit is always the opposite, so mUnit "Y" marks
                // imperial input throughout the method.
                MET = "Y";
                mUnit = "N"; //Y is METRIC
            }
            else
            {
                MET = "N";
                mUnit = "Y";
            }

            //Set NAT
            if (!(NAT == "Y" || NAT == "y"))
            {
                NAT = "N";
            }
            else
            {
                NAT = "Y";
            }

            //Get SIB
            if (SIB == 0)
            {
                // LCAP must exactly equal one of the half-step keys 0, 0.5 ... 13, or the
                // dictionary throws KeyNotFoundException. For example, LCAP 4 gives 44.61 for
                // imperial runs and 13.60 for metric ones.
                SIB = mUnit == "Y" ? mSiDictImperial[LCAP] : mSiDictMetric[LCAP];
            }

            // Converts the stocking percent to a fraction, e.g. STOCK 85 gives 0.85. This is the
            // base of RATIO in every row.
            STOCKDEC = STOCK / 100d;


            //If plantation (NAT=N) then calculate IX1, IX2 or TFin
            if (NAT == "N")
            {
                // For plantations, a density TFin yields equal square spacings; otherwise the two
                // spacings yield the density. 43560 is square feet per acre, so TFin 680 gives IX1
                // = sqrt(64.06) ≈ 8.0 ft.
                if (TFin != 0)
                {
                    if (mUnit == "Y")
                    {
                        IX1 = Math.Pow((43560 / TFin), 0.5); //Equivalent of SQRT
                    }
                    else
                    {
                        // A metric density per hectare becomes per acre by dividing by 2.47, and
                        // the spacing in feet becomes metres through gnyConversionFactors.m_ft.
                        IX1 = Math.Pow((43560 / (TFin / 2.47)), 0.5) / gnyConversionFactors.m_ft; //Equivalent of SQRT
                    }

                    IX2 = IX1;
                }
                else
                {
                    // The two spacings must lie within a factor of two of each other, e.g. 6 and
                    // 12 pass but 5 and 12 do not. If they fail, the method returns at once,
                    // leaving mTable, the LastModelRun_ properties and the control parameters as
                    // they were.
                    if (((IX1 / IX2) >= 0.50) && ((IX2 / IX1) >= 0.50))
                    {
                        if (mUnit == "Y")
                        {
                            TFin = 43560 / (IX1 * IX2);
                        }
                        else
                        {
                            TFin = 43560 / (IX1 * gnyConversionFactors.m_ft * IX2 * gnyConversionFactors.m_ft) * 2.47;
                        }
                    }
                    else
                    {
                        //Feet or meters?
                        return;
                    }
                }
            }

            //Get age 
            if (RAGE != 0)
            {
                // With a rotation age given, the start is RAGE - 200, and the loop below adds 5
                // until it is positive. For RAGE up to 200 the start lands in (0, 5]: RAGE 62
                // gives -138, then 2, and RAGE 60 gives 5.
                PAge = RAGE - (dim1_len * 5);
            }
            else
            {
                PAge = 5;
            }

            while (PAge <= 0)
            {
                PAge += 5;
            }

            if (RAGE == 0)
            {
                // Without a rotation age, the run can go to the end of the table at age 200.
                RAGE = dim1_len * 5;
            }
            else
            {
                // With a rotation age, the diameter stop is fixed at 20 for imperial input or 50
                // for metric input. The metric value becomes about 19.7 after METRIN divides it by
                // 2.54.
                RDBH = mUnit == "Y" ? 20 : 50;
            }

            // Natural stands get no spacing input. The start age is advanced until fDH is
            // positive, and average height and diameter follow from fAH and fTD. fTF with zero
            // density and basal area returns its maximum density for that diameter, and a square
            // spacing is derived from that density.
            if (NAT == "Y")
            {
                //Yfit Tbh call
                SYTBH = fYTBH(mUnit == "N" ? SIB * gnyConversionFactors.m_ft : SIB);
                PHT = fDH(mUnit == "N" ? SIB * gnyConversionFactors.m_ft : SIB, PAge - SYTBH);
                while (PHT == 0)
                {
                    PAge += 5;
                    PHT = fDH(mUnit == "N" ? SIB * gnyConversionFactors.m_ft : SIB, PAge - SYTBH);
                }
                PAH = fAH(PHT);

                PCP = fTD(PAH);
                TFin = fTF(0, PCP, 0, controlParam_nat_tf_model);

                if (mUnit == "Y")
                {
                    IX1 = Math.Pow((43560 / TFin), 0.5);
                }
                if (mUnit == "N")
                {
                    IX1 = Math.Pow((43560 / TFin), 0.5) / gnyConversionFactors.m_ft;
                    // Metric runs store TFin per hectare here, so METRIN's division by 2.471
                    // brings it back to per acre.
                    TFin = TFin * 2.471;
                }
                IX2 = IX1;

            }

            // From here on every quantity is imperial; MTROUT converts the table back at the end.
            if (MET == "Y")
            {
                METRIN(ref SIB, ref TFin, ref IX1, ref IX2, ref PCP, ref RDBH, ref TDBH, ref TDBH2, ref ISD);
            }

            // PLOTAGE is the geometric mean spacing, e.g. 8 and 10 ft give sqrt(80) ≈ 8.94. fTDt
            // receives it as its SP argument, and ADJUST replaces it after a thinning.
            PLOTAGE = Math.Pow((IX1 * IX2), 0.5);
            // Recomputed from the now-imperial SIB. A fixed override counts only when it lies
            // between 1 and 10.
            SYTBH = fYTBH(SIB);

            if ((controlParam_FixedYtbhValue >= 1) && (controlParam_FixedYtbhValue <= 10))
            {
                SYTBH = controlParam_FixedYtbhValue;
            }

            // fDH returns 0 for breast-height ages of 2 or less, so the start age is pushed on in
            // 5-year steps past that.
            while ((PAge - SYTBH) <= 2)
            {
                PAge += 5;
            }

            PHT = fDH(SIB, PAge - SYTBH);
            if (NAT == "Y")
            {
                PAH = fAH(PHT);
            }
            else
            {
                PAH = fAHt(PHT, SP1, controlParam_plt_ah_model);
            }

            // The start age also advances until average height reaches 4.5 and PAge reaches
            // controlParam_FixedStartAge; the default of -1 never holds it back.
            while (PAH < 4.5 || PAge < controlParam_FixedStartAge)
            {
                PAge += 5;
                PHT = fDH(SIB, PAge - SYTBH);

                if (NAT == "Y")
                {
                    PAH = fAH(PHT);
                } else
                {
                    PAH = fAHt(PHT, SP1, controlParam_plt_ah_model);
                }
            }

            // PTD begins at the input density and is capped each row by fTF or fTFt.
            PTD = TFin;

            // Natural stands take the initial diameter from average height. Plantations use, in
            // order, a fixed cm value, fTDt on the shifted breast-height age, or a 5-year
            // increment at zero basal area scaled by breast-height age over 5.
            if (NAT == "Y")
            {
                PCP = fTD(PAH);
            }
            else
            {
                if (controlParam_FixedInitialPltDbhValueCm > 0)
                {
                    PCP = controlParam_FixedInitialPltDbhValueCm / 2.54;
                }
                else if (controlParam_pltini_td_model == "fTDt")
                {
                    PCP = fTDt(SIB, PAge - SYTBH + fOffsetKf, PLOTAGE);
                }
                else if (controlParam_pltini_td_model == "fTDct")
                {
                    PCP = fTDct(SIB, 0);
                    // Example: an increment of 0.8 with PAge - SYTBH = 12 gives 12 × 0.16 = 1.92.
                    PCP = (PAge - SYTBH) * (PCP / 5);
                }
                else
                {
                    PCP = fdTDt(SIB, 0, SP1, controlParam_pltini_td_model);
                    PCP = (PAge - SYTBH) * (PCP / 5);
                }

                LastModelRun_PlantationInitialDbhValueCm = PCP * 2.54;
                LastModelRun_PlantationInitialDbhStumpAgeYears = (int)PAge;
            }

            // The first row index is the start age divided by 5 and truncated, e.g. PAge 17 starts
            // at row 3. Rows before it are filled by interpolation once that row is written.
            PINC = (int)(PAge / 5);
            KI = PINC;

            for (; KI <= dim1_len; KI++)
            {
                // RATIO restarts from STOCKDEC each row. It is then reduced by the
                // post-establishment factor (plantations only) and by the post-thinning trail
                // factor, each applied only when strictly between 0 and 1.
                RATIO = STOCKDEC;
                if (NAT == "N")
                {
                    // With fSTK2022a, BS at age 30 gives 1 - 0.137 = 0.863, so STOCK 100 becomes a
                    // RATIO of 0.863.
                    Saf = fSTK_postEstabPlantation(NAT, PAge, SP1, SIB, controlParam_plt_PostEstablishmentStockingAdjustmentModel);
                    if (Saf > 0 && Saf < 1)
                    {
                        RATIO *= Saf;
                    }
                }
                if (StockTrailAdj > 0 & StockTrailAdj < 1)
                {
                    RATIO *= StockTrailAdj;
                }

                // Density is held at or below the maximum for the current diameter. The previous
                // row's PBA lets the function derive a density when PTD is 0.
                if (NAT == "Y")
                {
                    PTD = fTF(PTD, PCP, PBA, controlParam_nat_tf_model);
                }
                else
                {
                    PTD = fTFt(PTD, PCP, PBA, controlParam_plt_tf_model);
                }

                // Basal area comes from diameter and density, e.g. diameter 6 with 500 stems gives
                // 0.005454 × 36 × 500 ≈ 98.2.
                PBA = fTBA(PCP, PTD);

                // Natural stands use the fMBA, fMD, fMF chain only before their first thinning.
                // After it, and for all plantations, the ratio functions apply and MD is
                // back-solved from MBA and MF.
                if (CKPT == 0 && NAT == "Y")
                {
                    MBA = fMBA(PCP, PBA);
                    MD = fMD(PCP, MBA / PBA);
                    MF = fMF(PTD, MD, MBA);
                }
                else
                {
                    MBA = fMBAt(PCP, PBA, controlParam_plt_TbaMbaRatio_model);
                    // In the row recomputed at the thinning age (CKBA == PAge), the value may not
                    // exceed the one stored in the preceding row.
                    if (CKBA == PAge && MBA > TABLE[KI - 1, 8])
                    {
                        MBA = TABLE[KI - 1, 8];
                    }
                    MF = fMFt(PTD, PCP, MBA, controlParam_plt_TfMfRatio_model);
                    if (CKBA == PAge && MF > TABLE[KI - 1, 11])
                    {
                        MF = TABLE[KI - 1, 11];
                    }

                    if (MF <= 1)
                    {
                        MD = 0;
                    }
                    else
                    {
                        // Example: MBA 50 and MF 300 give sqrt(50 / 1.6362) ≈ 5.53.
                        MD = Math.Pow((MBA / (MF * 0.005454)), 0.5);
                    }
                }

                MH = fMH(PAH, MBA / PBA);

                // MH never drops below the preceding row's value; BH is held the same way below.
                if ((KI > 1) && (MH <= TABLE[KI - 1, 14]))
                {
                    MH = TABLE[KI - 1, 14];
                }

                if (CKPT == 0 && NAT == "Y")
                {
                    BBA = fBBA(MBA, MF, MD);
                    BD = fBD(MD, BBA);
                    BF = fBF(MD, MF, BD, BBA);
                }
                else
                {
                    BBA = fBBAt(MD, MBA, controlParam_plt_MbaBbaRatio_model);
                    if (CKBA == PAge && BBA > TABLE[KI - 1, 9])
                    {
                        BBA = TABLE[KI - 1, 9];
                    }

                    BF = fBFt(MD, MF, controlParam_plt_MfBfRatio_model);
                    if (CKBA == PAge && BF > TABLE[KI - 1, 12])
                    {
                        BF = TABLE[KI - 1, 12];
                    }

                    if (BF <= 1)
                    {
                        BD = 0;
                    }
                    else
                    {
                        BD = Math.Pow((BBA / (BF * 0.005454)), 0.5);
                    }
                }

                // Equal counts force equal basal areas, keeping BBA consistent when the count
                // function returns all of MF.
                if (BF == MF)
                {
                    BBA = MBA;
                }

                BH = fBH(MH, MBA, BBA);

                if ((KI > 1) && (BH <= TABLE[KI - 1, 15]))
                {
                    BH = TABLE[KI - 1, 15];
                }

                // Moves CKPT from 1 to 2, or from 3 to 4, in the first row computed after each
                // ADJUST. The growth branches keyed to CKPT 2 therefore start with that recomputed
                // row.
                if (CKPT == 1 || CKPT == 3)
                {
                    CKPT += 1;
                }

                // VOLUME writes TV, MV and BV through ref, each scaled by RATIO.
                VOLUME(PCP, PAH, PTD, ref TV, MD, MH, MF, ref MV, BD, BH, BF, ref BV, SP1, RATIO, MET);

                // The row after a thinning books the drop from the saved pre-thinning volumes as
                // removed volume and adds it to the running KNP totals.
                if (CPT != 0)
                {
                    NPT1 = NPT - TV;
                    NPM1 = NPM - MV;
                    NPB1 = NPB - BV;
                    KNPT += NPT1;
                    KNPM += NPM1;
                    KNPB += NPB1;
                    CPT = 0;
                }

                // NPTD is the diameter increment to the next age. Before any thinning, natural
                // stands use the change in fTD between this and the next average height. After a
                // spacing thinning (ISD > 0, CKPT 2) they step along fTDt's age axis from PTDTX,
                // and otherwise they use fTDct.
                if (NAT == "Y")
                {
                    if (CKPT == 0)
                    {
                        PHTNext = fDH(SIB, PAge + 5 - SYTBH);
                        PAHNext = fAH(PHTNext);
                        NPTD = fTD(PAHNext) - PCP;
                    }
                    else if (ISD > 0 && CKPT == 2)
                    {
                        // PTDTX is the equivalent fTDt age found by fTDtx after ADJUST, so the
                        // curve continues from the thinned diameter.
                        PTDX = fTDt(SIB, PTDTX, PLOTAGE);
                        NPTD = fTDt(SIB, PTDTX + 5, PLOTAGE) - PTDX;
                        PTDTX += 5;
                    }
                    else
                    {
                        NPTD = fTDct(SIB, PBA);
                    }
                }
                else
                {
                    // Plantations choose the increment model by name: plt_td before any thinning
                    // and pltct_td afterwards. Names other than "fTDt" and "fTDct" go to fdTDt.
                    if (CKPT == 0)
                    {
                        if (controlParam_plt_td_model == "fTDt")
                        {
                            PTDX = fTDt(SIB, PAge - SYTBH + fOffsetKf, PLOTAGE);
                            NPTD = fTDt(SIB, PAge - SYTBH + fOffsetKf + 5, PLOTAGE) - PTDX;
                            PTDTX += 5;
                        }
                        else if (controlParam_plt_td_model == "fTDct")
                        {
                            NPTD = fTDct(SIB, PBA);
                        }
                        else
                        {
                            NPTD = fdTDt(SIB, PBA, SP1, controlParam_plt_td_model);
                        }
                    }
                    else
                    {
                        if (controlParam_pltct_td_model == "fTDt")
                        {
                            PTDX = fTDt(SIB, PTDTX, PLOTAGE);
                            NPTD = fTDt(SIB, PTDTX + 5, PLOTAGE) - PTDX;
                            PTDTX += 5;
                        }
                        else if (controlParam_pltct_td_model == "fTDct")
                        {
                            NPTD = fTDct(SIB, PBA);
                        }
                        else
                        {
                            NPTD = fdTDt(SIB, PBA, SP1, controlParam_pltct_td_model);
                        }
                    }
                }

                // Column layout: 1 age, 2 age minus SYTBH, 3 stocking percent, 4-6 diameters, 7-9
                // basal areas and 10-12 densities scaled by RATIO, 13-15 heights, 16-18 volumes,
                // 19-21 removed volumes, 22-24 cumulative volumes, 25-27 cumulative volume over
                // age, and 28-30 PHT, where 29 and 30 hold it only when MH or BH is positive.
                TABLE[KI, 1] = PAge;
                TABLE[KI, 2] = PAge - SYTBH;
                TABLE[KI, 3] = RATIO * 100;
                TABLE[KI, 4] = PCP;
                TABLE[KI, 5] = MD;
                TABLE[KI, 6] = BD;
                TABLE[KI, 7] = PBA * RATIO;
                TABLE[KI, 8] = MBA * RATIO;
                TABLE[KI, 9] = BBA * RATIO;
                TABLE[KI, 10] = PTD * RATIO;
                TABLE[KI, 11] = MF * RATIO;
                TABLE[KI, 12] = BF * RATIO;
                TABLE[KI, 13] = PAH;
                TABLE[KI, 14] = MH;
                TABLE[KI, 15] = BH;
                TABLE[KI, 16] = TV;
                TABLE[KI, 17] = MV;
                TABLE[KI, 18] = BV;
                TABLE[KI, 19] = NPT1;
                TABLE[KI, 20] = NPM1;
                TABLE[KI, 21] = NPB1;
                TABLE[KI, 22] = TV + KNPT;
                TABLE[KI, 23] = MV + KNPM;
                TABLE[KI, 24] = BV + KNPB;
                TABLE[KI, 25] = (TV + KNPT) / PAge;
                TABLE[KI, 26] = (MV + KNPM) / PAge;
                TABLE[KI, 27] = (BV + KNPB) / PAge;
                TABLE[KI, 28] = PHT;
                TABLE[KI, 29] = MH > 0 ? PHT : 0;
                TABLE[KI, 30] = BH > 0 ? PHT : 0;

                for (int ii = 31; ii <= 53; ii++)
                {
                    TABLE[KI, ii] = 0;
                }

                // Rows before the start age are filled once, linearly from age 0. With PINC 5, row
                // 2 gets age 10 and 2/5 of row 5's diameter, height, volume and cumulative values,
                // plus its own basal area from that diameter at row 5's density. The other columns
                // in those rows stay 0.
                if (KI == PINC)
                {
                    for (jj = 0; jj <= (PINC - 1); jj++)
                    {
                        TABLE[jj, 1] = jj * 5;
                        TABLE[jj, 2] = 0;
                        TABLE[jj, 3] = RATIO * 100;
                        TABLE[jj, 4] = TABLE[PINC, 4] / PINC * jj;
                        TABLE[jj, 7] = fTBA(TABLE[jj, 4], TABLE[PINC, 10]) * RATIO;
                        TABLE[jj, 10] = TABLE[PINC, 10];
                        TABLE[jj, 13] = TABLE[PINC, 13] / PINC * jj;
                        TABLE[jj, 16] = TABLE[PINC, 16] / PINC * jj;
                        TABLE[jj, 22] = TABLE[PINC, 22] / PINC * jj;
                        TABLE[jj, 25] = TABLE[PINC, 25] / PINC * jj;
                        TABLE[jj, 28] = TABLE[PINC, 28] / PINC * jj;
                    }
                }

                // A row that booked removals is copied to the next index with its removals zeroed,
                // so a thinning age shows a removal row followed by a plain row. The for loop's
                // own increment then moves past the copy.
                if (NPT1 > 0 && KI < dim1_len)
                {
                    KI += 1;
                    for (I = 0; I <= 53; I++)
                    {
                        TABLE[KI, I] = TABLE[(KI - 1), I];
                    }
                    TABLE[KI, 19] = 0;
                    TABLE[KI, 20] = 0;
                    TABLE[KI, 21] = 0;
                    NPT1 = 0;
                    NPM1 = 0;
                    NPB1 = 0;
                }

                // Stops at the rotation age, at the diameter limit RDBH, or past age 200; rows
                // after the stop stay 0.
                if (PAge >= RAGE | PCP >= RDBH || PAge > (dim1_len * 5))
                {
                    break;
                }

                // At the first thinning age the stand is changed in place and PAge is not
                // advanced, so the next row recomputes the same age for the thinned stand. PTDTX
                // and CKBA anchor the post-thinning growth and caps.
                if (CKPT == 0 && TAGE > 0 && PAge >= TAGE)
                {
                    CKPT += 1;
                    ADJUST(ref PCP, ref PBA, ref PTD, ref PAH, ref IBA, ref IBA2, ref CKPT, ref ISD, ref PLOTAGE, NAT);
                    PTDTX = fTDtx(PCP, SIB, PLOTAGE);
                    CKBA = PAge;
                    // Only a basal-area removal books volume. The pre-thinning volumes are kept
                    // for that booking, and the trail factor is set, e.g. a setting of 10 gives
                    // 0.9.
                    if (IBA > 0)
                    {
                        CPT = 1;
                        NPT = TV;
                        NPM = MV;
                        NPB = BV;
                        if (controlParam_postCt1TrailAdjToStocking > 0)
                        {
                            StockTrailAdj = (100 - controlParam_postCt1TrailAdjToStocking) / 100d;
                        }
                    }
                }
                else if (CKPT == 2 && TAGE2 > 0 && PAge >= TAGE2)
                {
                    // The second thinning works the same way from CKPT 2, and its trail factor
                    // multiplies any factor left by the first.
                    CKPT += 1;
                    ADJUST(ref PCP, ref PBA, ref PTD, ref PAH, ref IBA, ref IBA2, ref CKPT, ref ISD, ref PLOTAGE, NAT);
                    PTDTX = fTDtx(PCP, SIB, PLOTAGE);
                    CKBA = PAge;
                    if (IBA2 > 0)
                    {
                        CPT = 1;
                        NPT = TV;
                        NPM = MV;
                        NPB = BV;
                        if (controlParam_postCt2TrailAdjToStocking > 0)
                        {
                            if (StockTrailAdj == 0)
                            {
                                StockTrailAdj = (100 - controlParam_postCt2TrailAdjToStocking) / 100d;
                            }
                            else
                            {
                                StockTrailAdj *= (100 - controlParam_postCt2TrailAdjToStocking) / 100d;
                            }
                        }
                    }
                }
                else
                {
                    // Normal growth step. In the first row after a spacing thinning only 85% of
                    // the increment is added, in later rows after it 96%, and otherwise the full
                    // increment.
                    if (ISD > 0 && CKPT == 2 && CKBA == PAge)
                    {
                        PCP += NPTD * 0.85; //Was 0.96. Changed per J For 115(4):pp270-284
                    }
                    else if (ISD > 0 && CKPT == 2)
                    {
                        PCP += NPTD * 0.96;
                    }
                    else
                    {
                        PCP += NPTD;
                    }

                    // Height at the next age comes from fDH, capped by
                    // controlParam_DomHeightLimitFt when that is positive.
                    PHT = fDH(SIB, PAge + 5 - SYTBH);
                    if (controlParam_DomHeightLimitFt > 0 && PHT > controlParam_DomHeightLimitFt)
                    {
                        PHT = controlParam_DomHeightLimitFt;
                    }

                    if (NAT == "Y")
                    {
                        PAH = fAH(PHT);
                    }
                    else
                    {
                        PAH = fAHt(PHT, SP1, controlParam_plt_ah_model);
                    }

                    if (CKPT == 1)
                    {
                        if (IBA != 0)
                        {
                            if (PAH >= 30)
                            {
                                PAH = fAHtAdj(PAH, IBA);
                            }
                        }
                    }
                    PAge += 5;
                }
            }

            // Only metric runs convert back. Volume columns 16-27 are left alone because VOLUME
            // already computes them in metric when MET is "Y".
            if (MET == "Y")
            {
                MTROUT(ref TABLE, ref SIB, ref IX1, ref IX2, ref ISD, ref RDBH, ref TDBH, ref TDBH2);
            }

            // mTable receives the working array itself, while LastModelRun_ResultTable gets a copy
            // of its values, so later edits through mTable do not reach the stored copy.
            mTable = TABLE;
            LastModelRun_Ytbh = SYTBH;
            LastModelRun_ResultTable = (double[,])TABLE.Clone();

            //Reset to defaults when done, in case the model controls were modified before this method was called
            setControlParameterDefaultValues();
        }

        /// <summary>
        /// Returns a new fixed 14-element array on each call.
        /// </summary>
        private double[] getSiImperial()
        {
            double[] mArr = { 12, 27.19, 33.28, 38.98, 44.61, 50.45, 55.97, 61.19, 66.95, 72.3, 77.34, 82.53, 87.4, 92.06 };

            return mArr;
        }

        private double[] getSiMetric()
        {
            double[] mArr = { 12, 27.19, 33.28, 38.98, 44.61, 50.45, 55.97, 61.19, 66.95, 72.3, 77.34, 82.53, 87.4, 92.06 };

            return mArr;
        }

        /// <summary>
        /// Imperial site values keyed by LCAP in half steps from 0 to 13. Lookups must match a key
        /// exactly.
        /// </summary>
        private Dictionary<double, double> getSiImperialDict()
        {
            Dictionary<double, double> mDict = new Dictionary<double, double>()
            {
                {0.0, 12.00 },
                {0.5, 19.60 },
                {1.0, 27.19 },
                {1.5, 30.23 },
                {2.0, 33.26 },
                {2.5, 36.06 },
                {3.0, 38.87 },
                {3.5, 41.74 },
                {4.0, 44.61 },
                {4.5, 47.53 },
                {5.0, 50.45 },
                {5.5, 53.20 },
                {6.0, 55.96 },
                {6.5, 58.56 },
                {7.0, 61.17 },
                {7.5, 64.06 },
                {8.0, 66.94 },
                {8.5, 69.62 },
                {9.0, 72.29 },
                {9.5, 74.80 },
                {10.0, 77.31 },
                {10.5, 79.92 },
                {11.0, 82.52 },
                {11.5, 84.95 },
                {12.0, 87.38 },
                {12.5, 89.71 },
                {13.0, 92.04 }
            };

            return mDict;
        }

        /// <summary>
        /// Metric counterpart of the imperial table: each value is the imperial one divided by 3.28
        /// and rounded, e.g. 27.19 / 3.28 ≈ 8.29.
        /// </summary>
        private Dictionary<double, double> getSiMetricDict()
        {
            Dictionary<double, double> mDict = new Dictionary<double, double>()
            {
                {0.0, 3.66 },
                {0.5, 5.98 },
                {1.0, 8.29 },
                {1.5, 9.22 },
                {2.0, 10.14 },
                {2.5, 11.00 },
                {3.0, 11.85 },
                {3.5, 12.73 },
                {4.0, 13.60 },
                {4.5, 14.49 },
                {5.0, 15.38 },
                {5.5, 16.22 },
                {6.0, 17.06 },
                {6.5, 17.86 },
                {7.0, 18.65 },
                {7.5, 19.53 },
                {8.0, 20.41 },
                {8.5, 21.23 },
                {9.0, 22.04 },
                {9.5, 22.81 },
                {10.0, 23.57 },
                {10.5, 24.37 },
                {11.0, 25.16 },
                {11.5, 25.90 },
                {12.0, 26.64 },
                {12.5, 27.35 },
                {13.0, 28.06 }
            };

            return mDict;
        }

        //Subroutine MTROUT. This one is called once
        private void MTROUT(ref double[,] TABLE, ref double SIB, ref double IX1, ref double IX2, ref double ISD, ref double RDBH, ref double TDBH, ref double TDBH2)
        {
            // Converts every row to metric in place, including rows left at 0: diameters × 2.54,
            // basal areas × 0.229568, densities × 2.47105 and heights × 0.3048. Columns 1-3 and
            // 16-27 are not touched.
            int I = 0;

            for (I = 0; I < TABLE.GetLength(0); I++)
            {
                TABLE[I, 4] = TABLE[I, 4] * 2.54;
                TABLE[I, 5] = TABLE[I, 5] * 2.54;
                TABLE[I, 6] = TABLE[I, 6] * 2.54;
                TABLE[I, 7] = TABLE[I, 7] * 0.229568;
                TABLE[I, 8] = TABLE[I, 8] * 0.229568;
                TABLE[I, 9] = TABLE[I, 9] * 0.229568;
                TABLE[I, 10] = TABLE[I, 10] * 2.47105;
                TABLE[I, 11] = TABLE[I, 11] * 2.47105;
                TABLE[I, 12] = TABLE[I, 12] * 2.47105;
                TABLE[I, 13] = TABLE[I, 13] * 0.3048;
                TABLE[I, 14] = TABLE[I, 14] * 0.3048;
                TABLE[I, 15] = TABLE[I, 15] * 0.3048;
                TABLE[I, 28] = TABLE[I, 28] * 0.3048;
                TABLE[I, 29] = TABLE[I, 29] * 0.3048;
                TABLE[I, 30] = TABLE[I, 30] * 0.3048;
            }

            SIB = SIB / 3.28;
            IX1 = IX1 / 3.28;
            IX2 = IX2 / 3.28;
            ISD = ISD / 3.28;
            RDBH = RDBH * 2.54;
            TDBH = TDBH * 2.54;
            TDBH2 = TDBH2 * 2.54;
        }

        //Subroutine METRIN
        private void METRIN(ref double SIB, ref double TF, ref double IX1, ref double IX2, ref double TD, ref double RDBH, ref double TDBH, ref double TDBH2, ref double ISD)
        {
            // Reverses MTROUT's conversions for the inputs: lengths to feet through
            // gnyConversionFactors.m_ft, densities per hectare to per acre by /2.471, and
            // diameters from cm to inches by /2.54.
            SIB = SIB * gnyConversionFactors.m_ft;
            IX1 = IX1 * gnyConversionFactors.m_ft;
            IX2 = IX2 * gnyConversionFactors.m_ft;
            ISD = ISD * gnyConversionFactors.m_ft;
            TF = TF / 2.471;
            TD = TD / 2.54;
            RDBH = RDBH / 2.54;
            TDBH = TDBH / 2.54;
            TDBH2 = TDBH2 / 2.54;
        }

        //This is the instance where SP was used to pass
        private void ADJUST(ref double TD, ref double TBA, ref double TF, ref double AH, ref double IBA, ref double IBA2, ref int ICK, ref double ISD, ref double SP, string NAT)
        {
            // ICK is CKPT already incremented by the caller, so 1 means the first thinning and 3
            // the second. With a removal percentage, basal area is cut by that percent and
            // diameter rises by fTDAICTNAT, halved for plantations and for the second thinning.
            // Density is then recomputed from the new basal area and diameter, and SP becomes the
            // matching square spacing.
            if ((IBA > 0) && (ICK == 1) && (NAT == "Y"))
            {
                // Example for a natural stand: TBA 120 with IBA 30 gives 84, and TD 6 rises by
                // 1.037 to 7.037. TF = 84 / (0.005454 × 49.51) ≈ 311, so SP = sqrt(43560 / 311) ≈
                // 11.8.
                TBA = TBA * ((100 - IBA) / 100);
                TD = fTDAICTNAT(TD, IBA) + TD;
                AH = fAHtAdj(AH, IBA);
                TF = TBA / (Math.Pow(TD, 2) * 0.005454);
                SP = Math.Pow(43560 / TF, 0.5);
                return;
            }
            else if ((IBA > 0) && (ICK == 1) && (NAT == "N"))
            {
                TBA = TBA * ((100 - IBA) / 100);
                TD = fTDAICTNAT(TD, IBA) / 2 + TD;
                AH = fAHtAdj(AH, IBA);
                TF = TBA / (Math.Pow(TD, 2) * 0.005454);
                SP = Math.Pow(43560 / TF, 0.5);
                return;
            }

            if (IBA2 > 0 && ICK == 3)
            {
                TBA = TBA * ((100 - IBA2) / 100);
                TD = fTDAICTNAT(TD, IBA2) / 2 + TD;
                AH = fAHtAdj(AH, IBA2);
                TF = TBA / (Math.Pow(TD, 2) * 0.005454);
                SP = Math.Pow(43560 / TF, 0.5);
                return;
            }

            // Without a removal percentage the stand is respaced to ISD. ISD 10 gives 435.6 stems,
            // and TD 3 grows by 0.5 × (1.791 + 0.218) ≈ 1.00 before basal area is recomputed.
            TF = 43560 / (ISD * ISD);
            TD = fTDAIPCT(TD, ISD) + TD;
            TBA = 0.005454 * Math.Pow(TD, 2) * TF;
            SP = ISD;
        }

        //Function fSTK_postEstabPlantation
        private double fSTK_postEstabPlantation(string NAT, double SAGE, string SP1, double SIB, string modelVersion)
        {
            // Returns a multiplier for RATIO, where 1 means no reduction; SGny applies only values
            // strictly between 0 and 1.
            double mReturn = 1.0;

            if (NAT == "Y" || modelVersion == "none")
            {
                //Risk-free if NAT ==Y. Same with no updates.
                mReturn = 1.0;
            }
            else if (modelVersion == "fSTK2020a")
            {
                //2019 version
                Dictionary<string, List<double>> modelParams = new Dictionary<string, List<double>>() {
                { "RS", new List<double>(){ 1.00, 1.00, 1.00, 1.00, 1.00, 1.00, 0.99, 0.96, 0.94, 0.94} },
                { "WS", new List<double>(){ 1.00, 1.00, 1.00, 0.99, 0.98, 0.96, 0.92, 0.87, 0.82, 0.79} },
                { "NS", new List<double>(){ 1.00, 1.00, 1.00, 0.99, 0.97, 0.93, 0.89, 0.85, 0.83, 0.82} }
            };


                // One table entry per 5 years from age 5, clamped at the last entry. Age 30 gives
                // index 5, so RS 1.00 and WS 0.96, and ages of 50 and over use index 9. Species
                // codes without their own row use the RS values.
                int stockingAgeIndex = (int)(SAGE / 5) - 1;

                if (stockingAgeIndex >= modelParams["RS"].Count)
                {
                    stockingAgeIndex = modelParams["RS"].Count - 1;
                }

                if (modelParams.Keys.Contains(SP1))
                {
                    mReturn = modelParams[SP1][stockingAgeIndex];
                }
                else
                {
                    //Species without their own parameters use the RS parameters
                    mReturn = modelParams["RS"][stockingAgeIndex];
                }
            }
            else if (modelVersion == "fSTK2022a" && SAGE >= 20)
            {
                //SAGE = Stocking age
                double ageLim = SAGE > 50 ? 50 : SAGE;

                // Under fSTK2022a, ages below 20 keep 1. From age 20, a loss fraction linear in
                // age (capped at 50) is clamped to 0-0.30 and returned as 1 minus it. BS at 30:
                // -0.1555 + 0.2925 = 0.137, giving 0.863; BS at 60 uses age 50 and hits the 0.30
                // cap, giving 0.70.
                if (SP1 == "BS")
                {
                    mReturn = -0.15546902680046 + (ageLim * 0.00974902473361606);
                }
                else if (SP1 == "WS")
                {
                    mReturn = -0.166102194207095 + (ageLim * 0.00784572503969901);
                }
                else if (SP1 == "NS")
                {
                    mReturn = -0.0145250111453841 + (ageLim * 0.00392791149902765);
                }
                else if (SP1 == "RP")
                {
                    mReturn = 0.0516673469210291 + (ageLim * -0.000171069342962373);
                }
                else
                {
                    mReturn = -0.0646397754877286 + (ageLim * 0.00267113267612153);
                }

                //Limit to 0-30%
                if (mReturn < 0)
                {
                    mReturn = 0;
                }
                if (mReturn > 0.30)
                {
                    mReturn = 0.30;
                }

                //This one is the Prob of NOT
                mReturn = 1 - mReturn;
            }

            return mReturn;
        }

        //Function fYTBH(SIB)
        public double fYTBH(double SIB)
        {
            // Cubic in SIB, e.g. SIB 60 gives 44.07 - 98.13 + 79.92 - 21.81 ≈ 4.04 years.
            double mRetVal = 0;

            mRetVal = 44.07021 - (1.63556 * SIB) + (0.0222 * Math.Pow(SIB, 2)) - (0.0001009870 * Math.Pow(SIB, 3));

            return mRetVal;
        }


        //Function fDH(SIB, BAGE)
        public double fDH(double SIB, double BAGE)
        {
            // Returns 0 for BAGE of 2 or less, and the callers rely on that to push the start age
            // forward. The two exponent terms cancel at BAGE 50, since 0.019070142 × 50 =
            // 0.9535071, so the height there equals SIB.
            if (BAGE > 2.0)
            {
                return 4.5 + (SIB - 4.5) * (Math.Pow((1 - Math.Exp(-0.9535071)), (-3.063581805 * Math.Pow(SIB, -0.228589318)))) * (Math.Pow((1 - (Math.Exp(-0.019070142 * BAGE))), (3.063581805 * Math.Pow(SIB, -0.228589318))));
            }

            return 0;
        }

        public double fAH(double DH)
        {
            // Quadratic in DH; fxAH_ReverseSolve inverts it.
            return -1.466091 + (0.861959 * DH) + (0.00108537 * Math.Pow(DH, 2));
        }

        public double fxAH_ReverseSolve(double AH)
        {
            double mC = 0.00108537;
            double mB = 0.861959;
            double mA = -1.466091;

            // Positive root of the fAH quadratic solved for DH. AH 40 gives DH ≈ 45.5, and
            // fAH(45.5) ≈ 40.
            return (-mB + Math.Sqrt(mB * mB - 4 * mC * (mA - AH))) / (2 * mC);
        }

        //Function fAHt(DH) (plantation)
        //DH comes in imperial, mDM is computed to metric
        private double fAHt(double DH, string SP1, string modelVersion)
        {
            // The 2022a and 2020a variants work in metres with a separate term or line for RP,
            // then convert back. Any other name uses the fAH quadratic.
            if (modelVersion == "fAHt2022a")
            {
                double mDM = DH / gnyConversionFactors.m_ft; //Unit is m
                double pVar_RP = SP1 == "RP" ? 1.0 : 0;
                double[] modelParams = new double[] { -0.53391803, 0.94291819, 0.03660371, 0.03998594 };

                return (modelParams[0] + (modelParams[1] * mDM) + (modelParams[2] * pVar_RP) + (modelParams[3] * mDM * pVar_RP)) * gnyConversionFactors.m_ft;
            }
            else if (modelVersion == "fAHt2020a")
            {
                double mDM = DH / gnyConversionFactors.m_ft; //Unit is m
                double mA1 = -1;

                if (SP1 == "RP")
                {
                    mA1 = -0.4973143 + (0.9829041 * mDM);
                }
                else
                {
                    mA1 = -0.533918 + (0.9429182 * mDM);
                }

                return mA1 * gnyConversionFactors.m_ft;
            }
            else
            {
                return -1.466091 + (0.861959 * DH) + (0.00108537 * Math.Pow(DH, 2));
            }
        }

        private double fAHtAdj(double AH, double IBA)
        {
            // Linear adjustment that raises average height with the removal percentage, e.g. AH 40
            // and IBA 30 give -3.498 + 42.559 + 2.25 ≈ 41.31.
            return -3.497963 + (AH * 1.063977) + (IBA * 0.0750000);
        }

        //Function fTD(AH)
        private double fTD(double AH)
        {
            // Polynomial in height above 4.5; at AH 4.5 it returns 0.286385.
            return (0.286385) + (0.134989 * (AH - 4.5)) - (0.00137156 * Math.Pow(AH - 4.5, 2)) + (0.0000546409 * Math.Pow(AH - 4.5, 3)) - (0.000000820707 * Math.Pow(AH - 4.5, 4)) + (0.00000000724082 * Math.Pow(AH - 4.5, 5)) - (0.0000000000372075 * Math.Pow(AH - 4.5, 6)) + (0.000000000000102997 * Math.Pow(AH - 4.5, 7)) - (0.000000000000000118654 * Math.Pow(AH - 4.5, 8));
        }


        //Function fTDt(SIB, BAGE, SP)
        private double fTDt(double SIB, double BAGE, double SP)
        {
            // Rises with BAGE toward an asymptote set linearly by SP and SIB. fTDtx is its inverse
            // in BAGE.
            return (0.016384) + (1.057711 * ((0.963860501 * SP) + (0.063249499 * SIB) - 0.179264128) * (Math.Pow((1 - Math.Exp(-0.029174191 * BAGE)), 0.789203213)));
        }

        //Function fTDtX(TD, SIB, SP)
        private double fTDtx(double TD, double SIB, double SP)
        {
            // Solves fTDt for BAGE given TD, so growth can continue from a changed diameter. For a
            // diameter at or above the asymptote, the logarithm's argument is not positive and
            // Math.Log returns NaN or negative infinity.
            double mNum = (TD - 0.016384) / 1.057711;
            double mDenom = (0.963860501 * SP) + (0.063249499 * SIB) - 0.179264128;

            return System.Math.Log(1 - Math.Pow(mNum / mDenom, (1 / 0.789203213))) / -0.029174191;
        }

        //Function fTDct(SIB, TBA)
        private double fTDct(double SIB, double TBA)
        {
            //Labeled as SI but documentation only mentions site index in feet. Other functions with "SIB" argument appear to
            //have control flow to convert from imperial to metric internally. Not the case here so make an internal change to metric value.

            double[] modelParams = new double[] { 0.195, 0.854, -0.033 };

            // Works in metric: SIB in metres by /3.28, basal area by /4.356, and the cm result
            // back to inches. The increment falls exponentially with basal area, e.g. SIB 60 and
            // TBA 0 give (0.195 × 18.29 + 0.854) / 2.54 ≈ 1.74.
            SIB /= 3.28;
            TBA /= 4.356;

            return ((modelParams[0] * SIB) + modelParams[1]) * Math.Exp(modelParams[2] * TBA) / 2.54; //Metric
        }

        //Function fdTDt(SIB, TBA, SP)
        //SP1: species are grouped into caged-browsing pressure-type groups
        private double fdTDt(double SIB, double TBA, string SP1, string modelVersion)
        {
            double mRet = 0;

            //Labeled as SI but documentation only mentions site index in feet. Other functions with "SIB" argument appear to
            //have control flow to convert from imperial to metric internally. Not the case here so make to internal change to metric value.
            SIB /= 3.28;
            TBA /= 4.356;

            // Each named version uses the same exponential-in-basal-area form with its own
            // parameters and species dummies. An unmatched name leaves 0, which becomes 0 after
            // the division.
            if (modelVersion == "fTDt2022a")
            {
                double[] modelParams = new double[] { 0.18480737, 1.01000939, -0.02668517, -0.6005673, -0.40517823 };
                double pVar_BS = SP1 == "BS" ? 1 : 0;
                double pVar_WS = SP1 == "WS" ? 1 : 0;

                mRet = ((modelParams[0] * SIB) + modelParams[1]) * Math.Exp(modelParams[2] * TBA) + (pVar_BS * modelParams[3]) + (pVar_WS * modelParams[4]);
            }
            else if (modelVersion == "fTDt2020c")
            {
                double[] modelParams = new double[] { 0.1848191, 1.0098497, -0.0266865, -0.6005336, -0.4051496 };

                double pVar_BS = SP1 == "BS" ? 1 : 0;
                double pVar_WS = SP1 == "WS" ? 1 : 0;

                mRet = ((modelParams[0] * SIB) + modelParams[1]) * Math.Exp(modelParams[2] * TBA) + (pVar_BS * modelParams[3]) + (pVar_WS * modelParams[4]);
            }
            else if (modelVersion == "fTDt2020ci")
            {
                double[] modelParams = new double[] { 0.2432618, -0.4056781, -0.0273229 };

                mRet = ((modelParams[0] * SIB) + modelParams[1]) * Math.Exp(modelParams[2] * TBA);
            }
            else if (modelVersion == "fTDt2020b")
            {
                double[] modelParams = new double[] { 0.29318321, -0.35316227, -0.02658148, -0.66479324, -0.4237452 };

                double pVar_BS = SP1 == "BS" ? 1 : 0;
                double pVar_WS = SP1 == "WS" ? 1 : 0;

                mRet = ((modelParams[0] * SIB) + modelParams[1]) * Math.Exp(modelParams[2] * TBA) + (pVar_BS * modelParams[3]) + (pVar_WS * modelParams[4]);
            }
            //LED base model. Yielded bad results with SCALE in original testing.
            else if (modelVersion == "fTDt2020a")
            {
                double[] modelParams = new double[] { 0.19649211, 1.04396609, -0.02553497, -0.52912418, 0.25881833 };

                double pVar_BS = SP1 == "BS" ? 1 : 0;
                double pVar_Pine = (SP1 == "RP" || SP1 == "WP") ? 1 : 0;

                mRet = ((modelParams[0] * SIB) + modelParams[1]) * Math.Exp(modelParams[2] * TBA) + (pVar_BS * modelParams[3]) + (pVar_Pine * modelParams[4]);
            }
            else if (modelVersion == "fTDt2019a")
            {
                double[] modelParams = new double[] { 0.18367587, 1.18192285, -0.02355323, -0.5882815 };

                double pVar_BS = SP1 == "BS" ? 1 : 0;

                mRet = ((modelParams[0] * SIB) + modelParams[1]) * Math.Exp(modelParams[2] * TBA) + (pVar_BS * modelParams[3]);
            }
            mRet = mRet / 2.54; //Metric

            return mRet;
        }

        //Function fTDAIPCT(TD, ISD)
        private double fTDAIPCT(double TD, double ISD)
        {
            // Diameter gain after respacing; it rises with both the current diameter and the
            // spacing.
            return 0.5 * ((0.0597 * TD * ISD) + 0.218);
        }

        //Function fTDAICTNAT(TD, IBA)
        private double fTDAICTNAT(double TD, double IBA)
        {
            // Diameter gain after a basal-area removal, e.g. TD 6 and IBA 30 give 0.787 + 0.25 ≈
            // 1.037.
            return 0.00437 * TD * IBA + 0.2500;
        }

        //Function fTF(TF, TD, TBA) override
        private double fTF(double TF, double TD, double TBA, string modelVersion)
        {
            //Declare local variables
            double mTFR = 0;
            double mDR = 0;

            // A zero density with a known basal area is first back-solved from fTBA's formula.
            if ((TF == 0) & (TBA > 0))
            {
                TF = TBA / (Math.Pow(TD, 2) * 0.005454);
            }

            // mDR is the maximum density for diameter TD. The 2022a and 2019a variants are fitted
            // on centimetres and converted with stemsPha_stemsPac, while the legacy one works in
            // inches, e.g. TD 5 gives 10^3.2011 ≈ 1589.
            if (modelVersion == "fTF2022a" || modelVersion == "fTF2019a")
            {
                double mYTD = TD * 2.54;
                mDR = Math.Pow(10, 5.686293 - 1.893102 * Math.Log10(mYTD)); //Log10
                mDR *= gnyConversionFactors.stemsPha_stemsPac; //Metric
            }
            else
            {
                mDR = Math.Pow(10, 4.48307261 - 1.8340673 * Math.Log10(TD)); //Log10
            }

            if ((TF == 0) & (TBA == 0))
            {
                TF = mDR;
            }

            // Returns the lesser of the current density and that maximum. With no density and no
            // basal area, the result is the maximum itself.
            if (TF > mDR)
            {
                mTFR = mDR;
            }
            else
            {
                mTFR = TF;
            }

            return mTFR;
        }

        //Function fTFt(TF, TD, TBA) override
        private double fTFt(double TF, double TD, double TBA, string modelVersion)
        {
            //Declare local variables
            double mTFR = 0;
            double mDR = 0;

            // Same capping as fTF. The legacy maximum is the mean of two log-log lines in inches.
            if ((TF == 0) & (TBA > 0))
            {
                TF = TBA / (Math.Pow(TD, 2) * 0.005454);
            }

            if (modelVersion == "fTFt2022a")
            {
                double mYTD = TD * 2.54;
                mDR = Math.Pow(10, (5.56979 - 1.76055 * Math.Log10(mYTD)));
                mDR *= gnyConversionFactors.stemsPha_stemsPac; //Metric
            }
            else if (modelVersion == "fTFt2019a")
            {
                double mYTD = TD * 2.54;
                mDR = Math.Pow(10, (5.569587 - 1.75679 * Math.Log10(mYTD)));
                mDR *= gnyConversionFactors.stemsPha_stemsPac; //Metric
            }
            else
            {
                double mA1 = Math.Pow(10, 4.62277 - 1.87401 * Math.Log10(TD)); //Log10
                mDR = (Math.Pow(10, 4.48307261 - 1.8340673 * Math.Log10(TD)) + mA1) / 2;
            }

            if ((TF == 0) & (TBA == 0))
            {
                TF = mDR;
            }

            if (TF > mDR)
            {
                mTFR = mDR;
            }
            else
            {
                mTFR = TF;
            }

            return mTFR;
        }

        //Function fTBA(TD, TF)
        private double fTBA(double TD, double TF)
        {
            // Forward form of the basal-area back-solves in fTF, fTFt, fMF and ADJUST.
            return 0.005454 * Math.Pow(TD, 2) * TF;
        }

        //Function fMH(AH, RATIO)
        private double fMH(double AH, double RATIO)
        {
            //Declare local variables
            double mMH = 0;

            //The original compares double to 1. Explicit comparison works here
            if ((RATIO == 1) | (AH > 80))
            {
                // Equal to AH when RATIO is 1 or AH exceeds 80, and 0 when RATIO is 0. Otherwise
                // the fitted surface is used and raised to AH when lower, unless it is exactly 0.
                mMH = AH;
            }
            else
            {
                //The original compares double to 0. Explicit comparison works here
                if (RATIO == 0)
                {
                    mMH = 0;
                }
                else
                {
                    mMH = -15.277829 + (1.4316388 * AH) - (0.53584452 * AH * RATIO) + (185.70383 * Math.Pow(RATIO, 4)) + (0.000000046086744 * Math.Pow(AH / RATIO, 3)) - (134.91889 * Math.Pow(RATIO, 5)) - (68.753896 * Math.Pow(RATIO, 2)) + (31.713797 * Math.Pow(RATIO, 0.5)) + (0.030025568 * AH / RATIO);
                }

                //The original compares double to 0. Explicit comparison works here
                if ((mMH != 0) && (mMH < AH))
                {
                    mMH = AH;
                }
            }

            return mMH;
        }

        //Function fMD (TD, RATIO)
        private double fMD(double TD, double RATIO)
        {
            //Declare local variables
            double mMD = 0;

            // Returns TD when RATIO ≥ 1 or TD ≥ 8, and 0 for RATIO ≤ 0 or TD ≤ 1. Otherwise a
            // quadratic applies, e.g. TD 5 gives 3.075 + 1.531 + 1.003 ≈ 5.61. Any result below
            // 3.6 becomes 0.
            if (RATIO >= 1)
            {
                mMD = TD;
            }
            else if (RATIO <= 0)
            {
                mMD = 0;
            }
            else if (TD >= 8)
            {
                mMD = TD;
            }
            else if (TD <= 1)
            {
                mMD = 0;
            }
            else
            {
                mMD = 3.0746534 + (0.30615578 * TD) + (0.040103103 * Math.Pow(TD, 2));
            }

            if (mMD < 3.6)
            {
                mMD = 0;
            }

            return mMD;
        }

        //Function fMF(TF, MD, MBA)
        private double fMF(double TF, double MD, double MBA)
        {
            //Declare local variables
            double mMF = 0;

            // Count from basal area and diameter, capped at the total TF; an MD of 0 gives 0.
            if (MD != 0)
            {
                mMF = MBA / (0.005454 * Math.Pow(MD, 2));
            }
            else
            {
                mMF = 0;
            }

            if (mMF > TF)
            {
                mMF = TF;
            }

            return mMF;
        }

        private double fMFt(double TF, double TD, double MBA, string modelVersion)
        {
            //Declare local variables
            double mMF = 0;
            double mF = 0;

            // Fraction of TF set by diameter: 0 below 2.8, otherwise a version-specific curve
            // (centimetres for 2022a and 2019a). Any MBA under 1 forces the count to 0.
            if (TD < 2.8)
            {
                mF = 0;
            }
            else if (modelVersion == "fMFt2022a")
            {
                double mA3 = -0.5137051;
                double mA4 = 77.3944949;
                double mTDM = TD * 2.54;
                mF = Math.Pow(1 - Math.Exp(mA3 * mTDM), mA4);

                if (mF < 0)
                {
                    mF = 0;
                }
            }
            else if (modelVersion == "fMFt2019a")
            {
                double mA3 = -0.5202181;
                double mA4 = 81.7979994;
                double mTDM = TD * 2.54;
                mF = Math.Pow(1 - Math.Exp(mA3 * mTDM), mA4);

                if (mF < 0)
                {
                    mF = 0;
                }
            }
            else
            {
                mF = Math.Pow(1 - Math.Exp(-0.505737453 * (TD - 2.4)), 1.272646184);
            }

            mMF = mF * TF;

            if (MBA < 1)
            {
                mMF = 0;
            }

            return mMF;
        }

        private double fMBA(double TD, double TBA)
        {
            //Declare local variables
            double mMBA = 0;
            double mF = 0;

            // Share of TBA: all of it from TD 8, none at 2.8 or less, and a polynomial clamped to
            // at most 1 in between, with shares under 0.05 dropped. Results under 1 become 0.
            if (TD >= 8)
            {
                mF = 1;
            }
            else if (TD <= 2.8)
            {
                mF = 0;
            }
            else
            {
                mF = -0.82932659 + 0.71839461 * TD - 0.10184704 * Math.Pow(TD, 2) + 0.0054868242 * Math.Pow(TD, 3) - 0.0000066210904 * Math.Pow(TD, 5);

                if (mF > 1)
                {
                    mF = 1;
                }

                if (mF < 0.05)
                {
                    mF = 0;
                }
            }

            mMBA = mF * TBA;

            if (mMBA < 1)
            {
                mMBA = 0;
            }
            return mMBA;
        }

        private double fMBAt(double TD, double TBA, string modelVersion)
        {
            //Declare local variables
            double mMBA = 0;
            double mF = 0;

            // Share of TBA by version curve; 0 below TD 2.8 and for results under 1.
            if (TD < 2.8)
            {
                mF = 0;
            }
            else if (modelVersion == "fMBAt2022a")
            {
                double mA3 = -0.6459655;
                double mA4 = 140.4437701;
                double mTDM = TD * 2.54;
                mF = Math.Pow(1 - Math.Exp(mA3 * mTDM), mA4);

                if (mF < 0)
                {
                    mF = 0;
                }
            }
            else if (modelVersion == "fMBAt2019a")
            {
                double mA3 = -0.648818;
                double mA4 = 143.601381;
                double mTDM = TD * 2.54;
                mF = Math.Pow(1 - Math.Exp(mA3 * mTDM), mA4);

                if (mF < 0)
                {
                    mF = 0;
                }
            }
            else
            {
                mF = 1 - Math.Exp(-0.949286627 * (TD - 2.4));

                if (mF < 0)
                {
                    mF = 0;
                }
            }

            mMBA = mF * TBA;

            if (mMBA < 1)
            {
                mMBA = 0;
            }
            return mMBA;
        }

        private double fBH(double MH, double MBA, double BBA)
        {
            //Declare local variables
            double mBH = 0;
            double mRatio = 0;

            // Uses BBA/MBA. The result is 0 when that ratio is not positive, including MBA 0, and
            // MH when it is 1 or more. Otherwise a polynomial is raised to MH when lower or when
            // MH exceeds 80, so BH is either 0 or at least MH.
            if (MBA > 0)
            {
                mRatio = BBA / MBA;
            }

            if (mRatio <= 0)
            {
                mBH = 0;
            }
            else if (mRatio >= 1)
            {
                mBH = MH;
            }
            else
            {
                if (MH == 0)
                {
                    mBH = 0;
                }
                else
                {
                    mBH = 9.3709292 + 0.046206221 * Math.Pow(MH, 2) - 0.00074921477 * Math.Pow(MH, 3) + 0.0000040028957 * Math.Pow(MH, 4) - 2.8348874 * mRatio - 3.1858712 * Math.Pow(mRatio, 5);
                }

                if (mBH < MH | MH > 80)
                {
                    mBH = MH;
                }
            }

            return mBH;
        }

        private double fBD(double MD, double BBA)
        {
            //Declare local variables
            double mRetVal = 0;
            double a = 0;
            double b = 0;
            double c = 0;
            double d = 0;
            double e = 0;

            mRetVal = 0;

            // MD of 10 or more is returned as is; otherwise a rational fit times MD is used.
            // Results of 5.6 or less, and any result when BBA ≤ 0, are set to 0. Anything below MD
            // is then raised to MD and set back to 0 if MD is under 5.6.
            if (MD >= 10)
            {
                mRetVal = MD;
            }
            else if (MD == 0)
            {
                mRetVal = 0;
            }
            else
            {
                a = 1 / MD;
                b = Math.Pow(MD, 10);
                c = Math.Pow(MD, 0.1);
                d = Math.Pow(MD, 0.5);
                e = 1 / Math.Pow(MD, 6);

                mRetVal = (-8.5204673 + 7.0903534 * a - 0.000000000000000000012249943 * b + 7.6542127 * c - 0.2563372 * d - 493.03614 * e + 55803.496 * (1 / Math.Pow(MD, 10))) * MD;
            }

            if (BBA <= 0 | mRetVal <= 5.6)
            {
                mRetVal = 0;
            }

            if (mRetVal < MD)
            {
                mRetVal = MD;

                if (mRetVal < 5.6)
                {
                    mRetVal = 0;
                }
            }

            return mRetVal;
        }

        private double fBF(double MD, double MF, double BD, double BBA)
        {
            //Declare local variables
            double mRetVal = 0;
            mRetVal = 0;

            // MD ≥ 10 gives all of MF, and BD ≤ 5 gives 0. Otherwise the count comes from BBA and
            // BD, never above MF.
            if (MD >= 10)
            {
                mRetVal = MF;
            }
            else if (BD <= 5)
            {
                mRetVal = 0;
            }
            else
            {
                mRetVal = BBA / (0.005454 * Math.Pow(BD, 2));
            }

            if (mRetVal > MF)
            {
                mRetVal = MF;
            }

            return mRetVal;
        }

        private double fBFt(double MD, double MF, string modelVersion)
        {
            //Declare local variables
            double mRetVal = 0;
            mRetVal = 0;

            // Fraction of MF: 0 when MD ≤ 4.5, otherwise the 2022a curve on centimetres or the
            // legacy curve in inches, floored at 0.
            if (MD <= 4.5)
            {
                mRetVal = 0;
            }
            else if (modelVersion == "fBFt2022a")
            {
                double mA3 = -0.4576779;
                double mA4 = 497.0174235;
                double mMDM = MD * 2.54;
                mRetVal = Math.Pow(1 - Math.Exp(mA3 * mMDM), mA4);

                if (mRetVal < 0)
                {
                    mRetVal = 0;
                }
            }
            else
            {
                mRetVal = 1 - Math.Exp(-0.395102665 * (MD - 4.425711477));


                if (mRetVal < 0)
                {
                    mRetVal = 0;
                }
            }

            return (mRetVal * MF);
        }

        private double fBBA(double MBA, double MF, double MD)
        {
            //Declare local variables
            double mRetVal = 0;
            double F = 0;
            double a = 0;
            double b = 0;
            double c = 0;
            double d = 0;
            double e = 0;

            // Share of MBA from a rational fit in MD, kept within 0 to MBA. Non-positive MBA or MF
            // gives 0.
            if (MBA <= 0)
            {
                F = 0;
            }
            else if (MF <= 0)
            {
                F = 0;
            }
            else
            {
                a = 1 / Math.Pow(MD, 6);
                b = Math.Pow(MD, 10);
                c = 1 / Math.Pow(MD, 5);
                d = Math.Pow(MD, 9);
                e = Math.Pow(MD, 2);

                F = 1.0794209 + 21281.691 * a - 0.00000000000088421416 * b - 6064.0629 * c + 0.000000000011016046 * d - 0.00050860475 * e - 394808.99 * (1 / Math.Pow(MD, 10));
            }

            mRetVal = F * MBA;

            if (mRetVal > MBA)
            {
                mRetVal = MBA;
            }

            if (mRetVal < 0)
            {
                mRetVal = 0;
            }

            return mRetVal;
        }

        private double fBBAt(double MD, double MBA, string modelVersion)
        {
            //Declare local variables
            double mRetVal = 0;
            double F = 0;

            // Fraction of MBA: 0 when MD ≤ 4.5, otherwise a version curve, floored at 0.
            if (MD <= 4.5)
            {
                F = 0;
            }
            else if (modelVersion == "fBBAt2022a")
            {
                double mA3 = -0.5761575;
                double mA4 = 1745.1488099;
                double mMDM = MD * 2.54;
                F = Math.Pow(1 - Math.Exp(mA3 * mMDM), mA4);
            }
            else
            {
                F = 1 - Math.Exp(-0.63777207 * (MD - 4.368490128));
            }

            if (F < 0)
            {
                F = 0;
            }

            return F * MBA;
            
        }

        private void VOLUME(double TD, double AH, double TF, ref double TV, double MD, double MH, double MF, ref double MV, double BD, double BH, double BF, ref double BV, string SP1, double STOCK, string MET)
        {
            // Sets TV for one row, and sets MV and BV only when their height and diameter are
            // positive. Each volume is scaled by its density and by the stocking fraction passed
            // as STOCK. B0-B5 are chosen by SP1 from nine codes. In metric runs the inputs are
            // first converted to cm, m and per-hectare density, and the metric forms are used.
            double R = 0;
            double B0 = 0;
            double B1 = 0;
            double B2 = 0;
            double B3 = 0;
            double B4 = 0;
            double B5 = 0;
            // Top diameters depend on units: 7.62 and 10.16 cm match 3 and 4 inches.
            double ISPCD = MET == "Y" ? 0.15 : 0.5;
            double TS1 = MET == "Y" ? 7.62 : 3;
            double TS2 = MET == "Y" ? 10.16 : 4;

            if (SP1 == "WP")
            {
                B0 = .691;
                B1 = 363.676;
                B2 = .184;
                B3 = .9735;
                B4 = -.2348;
                B5 = -.7378;
            }
            if (SP1 == "RP")
            {
                B0 = .710;
                B1 = 355.623;
                B2 = .151;
                B3 = .9672;
                B4 = -.0393;
                B5 = -.0523;
            }
            if (SP1 == "BS")
            {
                B0 = 1.588;
                B1 = 333.364;
                B2 = .164;
                B3 = .9526;
                B4 = -0.1027;
                B5 = -.8199;
            }
            if (SP1 == "RS")
            {
                B0 = 1.226;
                B1 = 315.832;
                B2 = .169;
                B3 = .9644;
                B4 = -.0995;
                B5 = -.7658;
            }
            if (SP1 == "WS")
            {
                B0 = 1.440;
                B1 = 342.175;
                B2 = .176;
                B3 = .9611;
                B4 = -.2456;
                B5 = -.6801;
            }
            if (SP1 == "NS")
            {
                //  #NOT USED IN VT
                B0 = 0.694;
                B1 = 343.896;
                B2 = .118;
                B3 = .9658;
                B4 = -.1278;
                B5 = -.8108;
            }
            if (SP1 == "BF")
            {
                //  #NOT USED IN VT
                B0 = 2.139;
                B1 = 301.634;
                B2 = .152;
                B3 = .9352;
                B4 = -.0395;
                B5 = -.8147;
            }
            if (SP1 == "EH")
            {
                //  #NOT USED IN VT
                B0 = 1.112;
                B1 = 350.092;
                B2 = .155;
                B3 = .9645;
                B4 = -.1616;
                B5 = -.7945;
            }
            if (SP1 == "JP")
            {
                //  #NOT USED IN VT
                B0 = .897;
                B1 = 348.530;
                B2 = .151;
                B3 = .9635;
                B4 = -.1500;
                B5 = -.8081;
            }
            if (MET == "Y")
            {
                TD *= 2.54;
                MD *= 2.54;
                BD *= 2.54;
                AH *= 0.3048;
                MH *= 0.3048;
                BH *= 0.3048;
                TF *= 2.47105;
                MF *= 2.47105;
                BF *= 2.47105;
            }
            if (MET == "Y")
            {
                TV = TF * STOCK * (.0043891 * Math.Pow(TD, 2) * Math.Pow(1 - .04365 * B2, 2) / (B0 + .3048 * (B1 / AH)));
            }
            else
            {
                // Imperial example: TF 500, STOCK 1, TD 6 and AH 50 with RS give 500 × 36 / (1.226
                // + 6.317) ≈ 2386.
                TV = TF * STOCK * (Math.Pow(TD, 2) / (B0 + B1 / AH));
            }

            // MV is floored at 0 and capped at TV; BV is treated the same way, with MV as its cap.
            if (MH > 0 && MD > 0)
            {
                if (MET == "Y")
                {
                    R = Math.Pow(TS1 / (MD * (1 - .04365 * B2)), 2) * (1 + ISPCD / MH);
                    MV = MF * STOCK * (.0043891 * Math.Pow(MD, 2) * Math.Pow(1 - .04365 * B2, 2) / (B0 + .3048 * (B1 / MH))) *
                         (B3 + B4 * R + B5 * Math.Pow(R, 2));
                }
                else
                {
                    R = Math.Pow(TS1 / MD, 2) * (1 + ISPCD / MH);
                    // R grows as MD nears the top diameter TS1, and the quadratic factor then
                    // shrinks the volume. MD 6 with MH 50 gives R = 0.25 × 1.01 = 0.2525 and a
                    // factor of 0.9604 - 0.0419 - 0.0502 ≈ 0.868.
                    MV = MF * STOCK * (Math.Pow(MD, 2) / (B0 + B1 / MH)) * (0.9604 - 0.166 * R - 0.7868 * Math.Pow(R, 2));
                }

                if (MV < 0)
                {
                    MV = 0;
                }
                if (MV > TV)
                {
                    MV = TV;
                }
            }

            if (BH > 0 && BD > 0)
            {
                if (MET == "Y")
                {
                    R = Math.Pow(TS2 / (BD * (1 - .04365 * B2)), 2) * (1 + ISPCD / BH);
                    BV = BF * STOCK * (.0043891 * Math.Pow(BD, 2) * Math.Pow(1 - .04365 * B2, 2) / (B0 + .3048 * (B1 / BH))) *
                         (B3 + B4 * R + B5 * Math.Pow(R, 2));
                }
                else
                {
                    R = Math.Pow(TS2 / BD, 2) * (1 + ISPCD / BH);
                    BV = BF * STOCK * (Math.Pow(BD, 2) / (B0 + B1 / BH)) * (0.9604 - 0.166 * R - 0.7868 * Math.Pow(R, 2));
                }

                if (BV < 0)
                {
                    BV = 0;
                }
                if (BV > MV)
                {
                    BV = MV;
                }
            }
        }
    }
}
