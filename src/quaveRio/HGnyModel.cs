/*
 * Simulates the growth and yield of one stand described by a single delimited text line. It
 * produces a 41-row table in five-year age steps holding diameters, basal areas, stem counts,
 * heights, standing, removed and cumulative volumes, and mean annual increments. The public HGny
 * overloads turn the delimiter into tabs and call HGnyMain, which fixes the model variant and runs
 * the private HGny simulation. That simulation parses the fields and derives the site index when
 * it is not given, then walks the rows. Each row grows the stand, splits totals into merchantable
 * and sawlog parts, computes volumes, and may trigger up to two thinnings through ADJUST. The two
 * control-parameter fields are read during the run, so set them before calling HGny.
 */
using System;
using System.Linq;

namespace quaveRio
{
    /// <summary>
    /// Holds the two stocking-adjustment percentages and a copy of the last run's results. The
    /// setControlParameter methods change those fields, and nothing in the class resets them, so
    /// each setting applies to every later HGny call on the same instance.
    /// </summary>
    public class HGnyModel 
    {
        /// <summary>
        /// Percentage taken off stocking after the first commercial thin. For example, 10 makes
        /// post_stock 0.9, so each later row's stocking is the input fraction times 0.9. A value of
        /// 0 or below adds no reduction.
        /// </summary>
        public double controlParam_postCt1TrailAdjToStocking;
        /// <summary>
        /// Percentage taken off stocking after the second commercial thin. It is compounded with
        /// any reduction from the first thin rather than replacing it.
        /// </summary>
        public double controlParam_postCt2TrailAdjToStocking;

        //debug variables
        public double LastModelRun_Ytbh { get; private set; }
        /// <summary>
        /// Holds a clone of the 41×54 table from the last run that reached the end, so later edits
        /// to the table returned through ref do not reach it. An early return for an unknown land
        /// capability class leaves the previous value in place.
        /// </summary>
        public double[,] LastModelRun_ResultTable { get; private set; }

        /// <summary>
        /// Restores a 10 percent reduction after the first thin and none after the second.
        /// </summary>
        public void setControlParameterDefaultValues()
        {
            this.controlParam_postCt1TrailAdjToStocking = 10;
            this.controlParam_postCt2TrailAdjToStocking = 0;

        }

        /// <summary>
        /// Sets both adjustments to zero, so stocking stays at the input value after both thins.
        /// </summary>
        public void setControlParameterWith2022ModelUpdates()
        {
            //use the new parameter values from the model update
            this.controlParam_postCt1TrailAdjToStocking = 0;
            this.controlParam_postCt2TrailAdjToStocking = 0;
        }

        /// <summary>
        /// -1 acts as "leave unchanged" for each argument; any other value, including 0, is stored.
        /// For example, setControlParameterValues(mCT2Trails: 5) changes only the second-thin
        /// percentage.
        /// </summary>
        public void setControlParameterValues(double mCT1Trail = -1, double mCT2Trails = -1)
        {
            //use this variable in place of the 10% reduction in the model

            if (mCT1Trail != -1)
                this.controlParam_postCt1TrailAdjToStocking = mCT1Trail;
            if (mCT2Trails != -1)
                this.controlParam_postCt2TrailAdjToStocking = mCT2Trails;

        }

        /// <summary>
        /// mTable is replaced by the table that HGnyMain returns; mPLOT and mYTBH are not read
        /// here.
        /// </summary>
        public void HGny(string ls_LineInput, ref double[,] mTable, int mPLOT, double mYTBH, char inputStringDelimiter = '\t')
        {
            mTable = HGnyMain(ls_LineInput, inputStringDelimiter);
        }

        public void HGny(string ls_LineInput, ref double[,] mTable, char inputStringDelimiter = '\t')
        {
            mTable = HGnyMain(ls_LineInput, inputStringDelimiter);
        }
        /// <summary>
        /// Discards the returned table; the caller can still read the results through
        /// LastModelRun_ResultTable and LastModelRun_Ytbh.
        /// </summary>
        public void HGny(string ls_LineInput, char inputStringDelimiter = '\t')
        {
            HGnyMain(ls_LineInput, inputStringDelimiter);
        }

        /// <summary>
        /// Normalises the delimiter and fixes the model variant before running the simulation. The
        /// 41×29 array is returned unchanged, all zeros, only when the simulation returns early.
        /// Otherwise the private HGny replaces it through ref with its own 41×54 table.
        /// </summary>
        private double[,] HGnyMain(string ls_InputLine, char inputStringDelimiter = '\t')
        {
            string MFn;
            double[,] mTable = new double[41, 29];
            double mYTBH = 0;
            int mPLOT = 0;
            // Every private equation below receives this string as MFn, so within a run only their
            // "2005-HW-SPP" branches, or the shared "2005-HW" | "2005-HW-SPP" branches, are taken.
            MFn = "2005-HW-SPP";
            if (inputStringDelimiter != '\t')
            {
                // Turns every occurrence of the chosen delimiter into a tab, because the parser
                // splits only on '\t'.
                ls_InputLine = ls_InputLine.Replace(inputStringDelimiter, '\t');
            }
            HGny(ls_InputLine, MFn, ref mTable, mPLOT, mYTBH);

            return mTable;
        }

        /// <summary>
        /// Runs the whole simulation for one input line. Its local variables carry stand state from
        /// row to row. li_last_ICK holds the thinning state, post_stock the compounded stocking
        /// multiplier, and the pre_/cut_/sum_cut_ variables the volumes removed by commercial
        /// thins.
        /// </summary>
        private void HGny(string ls_LineInput, string MFn, ref double[,] mTable, int mPLOT, double mYTBH)
        {
            int li_Stand_Cn = 0;
            string ls_Sample_Unit_Cn = null;
            string ls_asc = null;
            double li_LCAP = 0;
            //'        LAND CAPABILITY CLASS
            double SIB = 0;
            double ld_IX1 = 0;
            double ld_IX2 = 0;
            double ld_out_age = 0;
            //'        FINAL AGE OF THE RUN
            double ld_RDBH = 0;
            double ld_CT1_OUT = 0;
            //'        YEARS OF COMMERCIAL THIN 1
            double ld_CT2_OUT = 0;
            //'        YEARS OF COMMERCIAL THIN 2
            double ld_CT1_TDBH = 0;
            //'        DIAMETER TRIGGER OF COMMERCIAL THIN 1
            double ld_CT2_TDBH = 0;
            //'        DIAMETER TRIGGER OF COMMERCIAL THIN 2
            double ld_ct1ho = 0;
            //'        BASAL AREA REMOVAL OF COMMERCIAL THIN 1
            double ld_ct2ho = 0;
            //'        BASAL AREA REMOVAL OF COMMERCIAL THIN 2
            double ld_ISD = 0;
            //'        SPACING OF PRE-COMMERCIAL THIN
            double lr_input_stock = 0;
            double post_stock = 0;
            double Tstock = 0;
            double ld_TD_IN = 0;
            double ld_TF = 0;
            double ld_BA = 0;
            double ld_MH = 0;
            double ld_MD = 0;
            double ld_MF = 0;
            double ld_MBA = 0;
            double ld_BH = 0;
            double ld_BD = 0;
            double ld_BF = 0;
            double ld_BBA = 0;
            double ld_TV = 0;
            double ld_MV = 0;
            double ld_BV = 0;
            double ld_ytbh = 0;
            double ld_DH = 0;
            //'        DOMINANT SITE HEIGHT
            double ld_AH = 0;
            double ld_bump_age = 0;
            double ld_SP = 0;
            double pre_tot_ft = 0, pre_mrch_ft = 0, pre_saw_bf = 0;
            double cut_tot_ft = 0, cut_mrch_ft = 0, cut_saw_bf = 0;
            double sum_cut_tot_ft = 0, sum_cut_mrch_ft = 0, sum_cut_saw_bf = 0;
            int li_cut_Tree_Stat = 0;
            int li_last_ICK = 0;
            double lr_bd_limit = 0;
            string ls_swtnpm_flag = null;
            string ls_trail_adj = null;
            // loi is the last row index. With five-year steps the table reaches an age of about
            // 200 at most.
            int loi = 40;

            // Columns 1–30 are written per row and columns 31–53 are cleared per row. Column 0 is
            // never written.
            double[,] LO_OUT = new double[41, 54];

            int loi1 = 0, loi2 = 0, li_row = 0, li_first_row = 0;
            // Rows the run never reaches stay zero, as do columns that a row does not write.
            for (loi1 = 0; loi1 < LO_OUT.GetLength(0); loi1++)
            {
                for (loi2 = 0; loi2 < LO_OUT.GetLength(1); loi2++)
                {
                    LO_OUT[loi1, loi2] = 0;
                }
            }
            //'
            //'>READ IN INPUT LINE

            string[] strSplit;
            // Field layout by index: 0 stand number, 1 unit flag, 3 species code, 4 land
            // capability class, 5 site index, 6 stems, 7–8 IX values, 9 final age, 10 RDBH, 11–12
            // thinning ages, 13–14 diameter triggers, 15–16 percent basal area removed, 17
            // spacing, 18 stocking percent. Field 2 is not read. Too few fields throw
            // IndexOutOfRangeException, and non-numeric text throws from int.Parse or
            // double.Parse, which use the current culture.
            strSplit = ls_LineInput.Split('\t');




            li_Stand_Cn = int.Parse(strSplit[0]);
            ls_Sample_Unit_Cn = strSplit[1];
            ls_asc = strSplit[3];
            li_LCAP = double.Parse(strSplit[4]);
            SIB = double.Parse(strSplit[5]);
            ld_TF = double.Parse(strSplit[6]);
            ld_IX1 = double.Parse(strSplit[7]);
            ld_IX2 = double.Parse(strSplit[8]);
            ld_out_age = double.Parse(strSplit[9]);
            ld_RDBH = double.Parse(strSplit[10]);
            ld_CT1_OUT = double.Parse(strSplit[11]);
            ld_CT2_OUT = double.Parse(strSplit[12]);
            ld_CT1_TDBH = double.Parse(strSplit[13]);
            ld_CT2_TDBH = double.Parse(strSplit[14]);
            ld_ct1ho = double.Parse(strSplit[15]);
            ld_ct2ho = double.Parse(strSplit[16]);
            ld_ISD = double.Parse(strSplit[17]);
            // Stocking arrives as a percent and is held as a fraction, so 100 becomes 1.0. Row
            // stocking column 3 multiplies it back by 100.
            lr_input_stock = double.Parse(strSplit[18]) / 100;
            // With the variant that HGnyMain passes, the sawlog diameter limit is 15.
            if (MFn == "1997-HW")
            {
                lr_bd_limit = 11;
            }
            else
            {
                lr_bd_limit = 15;
            }
            // "T" makes TOT2MERCH and MERCH2SAW recompute all of their outputs. The thinning
            // checks below may set "F" for one pass.
            ls_swtnpm_flag = "T";
            ls_trail_adj = "T";

            // The site index is looked up only when field 5 is zero, by exact match on land
            // capability class in half steps. Examples: species RO with class 3 gives 17.2, and LT
            // with class 3 gives 14.6. The RO/WA/SM/YB/BE group accepts classes up to 5, LT/TA up
            // to 6 and RM/WB up to 4. A species outside these groups keeps SIB 0 and the run
            // continues.
            if (SIB == 0)
            {
                if (ls_asc == "RO" | ls_asc == "WA" | ls_asc == "SM" | ls_asc == "YB" | ls_asc == "BE")
                {
                    if (li_LCAP == 0)
                    {
                        SIB = 0;
                    }
                    else if (li_LCAP == 0.5)
                    {
                        SIB = 4.65;
                    }
                    else if (li_LCAP == 1)
                    {
                        SIB = 9.3;
                    }
                    else if (li_LCAP == 1.5)
                    {
                        SIB = 11.25;
                    }
                    else if (li_LCAP == 2)
                    {
                        SIB = 13.2;
                    }
                    else if (li_LCAP == 2.5)
                    {
                        SIB = 15.2;
                    }
                    else if (li_LCAP == 3)
                    {
                        SIB = 17.2;
                    }
                    else if (li_LCAP == 3.5)
                    {
                        SIB = 19.5;
                    }
                    else if (li_LCAP == 4)
                    {
                        SIB = 21.8;
                    }
                    else if (li_LCAP == 4.5)
                    {
                        SIB = 25.05;
                    }
                    else if (li_LCAP == 5)
                    {
                        SIB = 28.3;
                    }
                    else
                    {
                        // Any class value not listed, such as 2.25 or 6 for this group, ends the
                        // run with nothing written. The caller then gets HGnyMain's zero table,
                        // and LastModelRun_* keep their previous values.
                        return;
                    }
                }
                else if (ls_asc == "LT" | ls_asc == "TA")
                {
                    if (li_LCAP == 0)
                    {
                        SIB = 0;
                    }
                    else if (li_LCAP == 0.5)
                    {
                        SIB = 4.3;
                    }
                    else if (li_LCAP == 1)
                    {
                        SIB = 8.6;
                    }
                    else if (li_LCAP == 1.5)
                    {
                        SIB = 10.1;
                    }
                    else if (li_LCAP == 2)
                    {
                        SIB = 11.6;
                    }
                    else if (li_LCAP == 2.5)
                    {
                        SIB = 13.1;
                    }
                    else if (li_LCAP == 3)
                    {
                        SIB = 14.6;
                    }
                    else if (li_LCAP == 3.5)
                    {
                        SIB = 16.05;
                    }
                    else if (li_LCAP == 4)
                    {
                        SIB = 17.5;
                    }
                    else if (li_LCAP == 4.5)
                    {
                        SIB = 19;
                    }
                    else if (li_LCAP == 5)
                    {
                        SIB = 20.5;
                    }
                    else if (li_LCAP == 5.5)
                    {
                        SIB = 22.15;
                    }
                    else if (li_LCAP == 6)
                    {
                        SIB = 23.8;
                    }
                    else
                    {
                        // Same early return as the first species group, for LT/TA classes not
                        // listed.
                        return;
                    }
                }
                else if (ls_asc == "RM" | ls_asc == "WB")
                {
                    if (li_LCAP == 0)
                    {
                        SIB = 0;
                    }
                    else if (li_LCAP == 0.5)
                    {
                        SIB = 4.75;
                    }
                    else if (li_LCAP == 1)
                    {
                        SIB = 9.5;
                    }
                    else if (li_LCAP == 1.5)
                    {
                        SIB = 11.7;
                    }
                    else if (li_LCAP == 2)
                    {
                        SIB = 13.9;
                    }
                    else if (li_LCAP == 2.5)
                    {
                        SIB = 16.35;
                    }
                    else if (li_LCAP == 3)
                    {
                        SIB = 18.8;
                    }
                    else if (li_LCAP == 3.5)
                    {
                        SIB = 22.35;
                    }
                    else if (li_LCAP == 4)
                    {
                        SIB = 25.9;
                    }
                    else
                    {
                        // Same early return for RM/WB classes not listed, including anything above
                        // 4.
                        return;
                    }
                }
            }
            //'
            //'>CONVERT INPUT UNITS FOR THE MODEL

            if (ls_Sample_Unit_Cn == "N")
            {
                // Only the "N" flag converts inputs here. The same flag divides the output columns
                // back at the end, so the model always runs in the units IMPIN produces.
                IMPIN(ref ld_TF, ref ld_IX1, ref ld_IX2, ref ld_TD_IN, ref ld_RDBH, ref ld_CT1_TDBH, ref ld_CT2_TDBH, ref ld_ISD, ref li_LCAP, ref SIB);
            }
            //'
            //'>ALIGN THE STARTING AGE WITH THE FINAL AGE

            if (ld_out_age != 0)
            {
                // Aligns the start age so that five-year steps land exactly on the final age. For
                // final age 62 the loop stops at -3 and the start becomes 2, giving ages 2, 7, …,
                // 62. For final age 60 it stops at 0 and the start becomes 5.
                ld_bump_age = ld_out_age;
                while (ld_bump_age > 0)
                {
                    ld_bump_age -= 5;
                }
                ld_bump_age += 5;
            }
            else
            {
                // With final age 0 the run starts at 5, and the break check (age ≥ final age) ends
                // the run after its first modelled row.
                ld_bump_age = 5;
            }

            // Only a negative final age can leave a start age at or below zero; this loop lifts it
            // back above zero.
            while (ld_bump_age <= 0)
            {
                ld_bump_age += 5;
            }
            //'
            //'>IF INITIAL STAND AGE IS LESS THAN BREAST HEIGHT AGE - BUMP

            ld_ytbh = fYTBH(SIB, MFn);
            // Moves the start forward until breast-height age (age − ytbh + 1) exceeds 2, because
            // fDH returns 0 at 2 or less. Example: with ytbh 2.94, age 2 gives 0.06, so the start
            // moves to 7 (5.06).
            while (ld_bump_age - ld_ytbh + 1 <= 2)
            {
                ld_bump_age += 5;
            }
            //'
            //'>INITIAL DOMINANT HEIGHT

            while (ld_AH < 1.3 && ld_bump_age <= loi * 5)
            {
                // Keeps moving the start forward until average height reaches 1.3 or the age
                // passes loi×5. If it never does, li_first_row exceeds 40, the main loop does not
                // run, and the result is an all-zero 41×54 table.
                ld_DH = fDH(SIB, ld_bump_age - ld_ytbh + 1, MFn);
                ld_AH = fAH(ld_DH, li_last_ICK, MFn);
                if (ld_AH < 1.3)
                {
                    ld_bump_age += 5;
                }
            }
            //'
            //'>BEGIN RUNNING

            li_first_row = (int)(ld_bump_age / 5);
            // The starting row is the age divided by 5 and truncated: age 2 gives row 0, 7 gives
            // row 1 and 12 gives row 2. li_row advances on every pass, but the age holds still on
            // the pass right after a thinning, so each thin uses extra rows.
            for (li_row = li_first_row; li_row <= loi; li_row++)
            {
                // Stocking is rebuilt from the input each row. post_stock applies only strictly
                // between 0 and 1, so an adjustment of 100 percent (post_stock 0) changes nothing.
                Tstock = lr_input_stock;
                //'
                //'>APPLY POST-THINNING TRAIL ADJUSTMENT TO STOCKING
                if (post_stock > 0 & post_stock < 1)
                {
                    Tstock *= post_stock;
                }
                //'
                //'>DOMINANT AND AVERAGE HEIGHT

                ld_DH = fDH(SIB, ld_bump_age - ld_ytbh + 1, MFn);
                // fAH reads li_last_ICK before this row changes it. In states 1 and 3 the cut-tree
                // coefficients are therefore already in use.
                ld_AH = fAH(ld_DH, li_last_ICK, MFn);

                // li_last_ICK works as a state machine. 0 means not yet thinned and 1 means the
                // first thin has just been applied. 2 means growing after the first thin, 3 means
                // the second thin has just been applied and 4 means growing after it. States 1 and
                // 3 each last one pass, which writes the post-thin row at the same age.
                if (li_last_ICK == 1)
                {
                    // After a spacing thin (ISD > 0), "F" makes the next TOT2MERCH call keep the
                    // current MD, MF and MBA and update only MH. This happens when merchantable
                    // stems are zero or fewer than the cut-tree equation gives.
                    if ((ld_MF == 0 | ld_MF < fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn)) & ld_ISD > 0)
                    {
                        ls_swtnpm_flag = "F";
                    }

                    // The square root turns merchantable basal area divided by merchantable stems
                    // into a per-stem diameter, the inverse of the relation in fTBA.
                    if ((ld_MD == 0 | ld_MD > Math.Pow(fMBA(ld_TD_IN, ld_BA, li_last_ICK, MFn) / fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn) / 0.00007854, 0.5)) & ld_ISD > 0)
                    {
                        ls_swtnpm_flag = "F";
                    }

                    // For a commercial thin (ct1ho > 0), "F" makes the next MERCH2SAW call keep
                    // BD, BF and BBA and update only BH. This happens when sawlog values are zero
                    // or differ from the cut-tree estimates in the direction tested.
                    if ((ld_BF == 0 | ld_BF < fBF(Math.Pow(fMBA(ld_TD_IN, ld_BA, li_last_ICK, MFn) / fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn) / 0.00007854, 0.5), fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn), li_last_ICK, MFn)) & ld_ct1ho > 0)
                    {
                        ls_trail_adj = "F";
                    }
                    if ((ld_BD == 0 | ld_BD > fBD(Math.Pow(fMBA(ld_TD_IN, ld_BA, li_last_ICK, MFn) / fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn) / 0.00007854, 0.5), li_last_ICK, MFn)) & ld_ct1ho > 0)
                    {
                        ls_trail_adj = "F";
                    }
                    if ((ld_BBA == 0 | ld_BBA < 0.00007854 * Math.Pow(fBD(Math.Pow(fMBA(ld_TD_IN, ld_BA, li_last_ICK, MFn) / fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn) / 0.00007854, 0.5), li_last_ICK, MFn), 2) * fBF(Math.Pow(fMBA(ld_TD_IN, ld_BA, li_last_ICK, MFn) / fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn) / 0.00007854, 0.5), fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn), li_last_ICK, MFn)) & ld_ct1ho > 0)
                    {
                        ls_trail_adj = "F";
                    }

                    // The next pass grows from the post-thin diameter, stems and basal area left
                    // by ADJUST. This pass used them directly.
                    li_last_ICK = 2;
                }
                else if (li_last_ICK == 3)
                {
                    // The second thin runs the sawlog checks only; the merchantable flag is left
                    // as it is. ld_ct1ho now holds the second thin's removal because it was copied
                    // before ADJUST.
                    if ((ld_BF == 0 | ld_BF < fBF(Math.Pow(fMBA(ld_TD_IN, ld_BA, li_last_ICK, MFn) / fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn) / 0.00007854, 0.5), fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn), li_last_ICK, MFn)) & ld_ct1ho > 0)
                    {
                        ls_trail_adj = "F";
                    }

                    if ((ld_BD == 0 | ld_BD > fBD(Math.Pow(fMBA(ld_TD_IN, ld_BA, li_last_ICK, MFn) / fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn) / 0.00007854, 0.5), li_last_ICK, MFn)) & ld_ct1ho > 0)
                    {
                        ls_trail_adj = "F";
                    }

                    if ((ld_BBA == 0 | ld_BBA < 0.00007854 * Math.Pow(fBD(Math.Pow(fMBA(ld_TD_IN, ld_BA, li_last_ICK, MFn) / fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn) / 0.00007854, 0.5), li_last_ICK, MFn), 2) * fBF(Math.Pow(fMBA(ld_TD_IN, ld_BA, li_last_ICK, MFn) / fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn) / 0.00007854, 0.5), fMF(ld_TD_IN, ld_TF, li_last_ICK, MFn), li_last_ICK, MFn)) & ld_ct1ho > 0)
                    {
                        ls_trail_adj = "F";
                    }

                    // Growth resumes on the next pass in state 4.
                    li_last_ICK = 4;
                }
                else if (li_last_ICK == 2 | li_last_ICK == 4)
                {
                    // Order matters. The diameter gains an increment that depends on the current
                    // basal area. Stems are then capped by the maximum for the new diameter, and
                    // basal area is rebuilt from both.
                    ld_TD_IN = fdTD(SIB, ld_BA, ls_asc, MFn) + ld_TD_IN;
                    ld_TF = fTFt(ld_TF, ld_TD_IN, ld_BA, ls_asc, MFn);
                    //'TOTAL FORM FACTOR
                    ld_BA = fTBA(ld_TD_IN, ld_TF, MFn);
                    //'BASAL AREA
                }
                else
                {
                    // Before any thin, diameter, stems and basal area come straight from average
                    // height and site index each row rather than being accumulated.
                    ld_TD_IN = fTD(ld_AH, SIB, MFn);
                    ld_TF = fTF(ld_TD_IN, ls_asc, MFn);
                    ld_BA = fTBA(ld_TD_IN, ld_TF, MFn);
                }
                //'
                //'>>CONVERT TOTALS TO MERCH AND SAW
                TOT2MERCH(ld_AH, ld_TD_IN, ld_TF, ld_BA, ref ld_MH, ref ld_MD, ref ld_MF, ref ld_MBA, ref ls_swtnpm_flag, li_last_ICK, MFn);
                // Takes the merchantable values that TOT2MERCH has just set, so it must follow
                // that call. Volume then uses both sets and already scales TV, MV and BV by
                // Tstock.
                MERCH2SAW(ld_MH, ld_MD, ld_MF, ld_MBA, ref ld_BH, ref ld_BD, ref ld_BF, ref ld_BBA, ref ls_trail_adj, li_last_ICK, MFn, lr_bd_limit);
                //'
                //'>>VOLUMES
                Volume(ref ld_TD_IN, ref ld_AH, ref ld_TF, ref ld_TV, ref ld_MD, ref ld_MH, ref ld_MF, ref ld_MV, ref ld_BD, ref ld_BH, ref ld_BF, ref ld_BV, ref ls_asc, ref Tstock, ref MFn);

                // The previous row has the same age only on the pass right after a thinning. If
                // that pre-thin row had the lower sawlog volume, its sawlog values are restored.
                // BBA is divided by Tstock because column 9 stores it already scaled by stocking.
                if (li_row > 1 && LO_OUT[li_row - 1, 1] == ld_bump_age)
                {
                    if (LO_OUT[li_row - 1, 18] < ld_BV)
                    {
                        ld_BD = LO_OUT[li_row - 1, 6];
                        ld_BBA = LO_OUT[li_row - 1, 9] / Tstock;
                        ld_BF = LO_OUT[li_row - 1, 12];
                        ld_BH = LO_OUT[li_row - 1, 15];
                        ld_BV = LO_OUT[li_row - 1, 18];
                    }
                }

                // Set only by commercial thins. The volume removed is the pre-thin volume saved
                // when the thin was triggered minus this post-thin row's volume, and the removals
                // also build up in the sum_cut_ totals.
                if (li_cut_Tree_Stat != 0)
                //THIS IS FOR THE VOLUMES REMOVED AT THINNING
                {
                    cut_tot_ft = pre_tot_ft - ld_TV;
                    cut_mrch_ft = pre_mrch_ft - ld_MV;
                    cut_saw_bf = pre_saw_bf - ld_BV;
                    sum_cut_tot_ft += cut_tot_ft;
                    sum_cut_mrch_ft += cut_mrch_ft;
                    sum_cut_saw_bf += cut_saw_bf;
                    li_cut_Tree_Stat = 0;
                }

                //
                //'OUTPUT
                //'
                LO_OUT[li_row, 1] = ld_bump_age;
                // Age since breast height, which can be fractional because ytbh comes from a
                // regression.
                LO_OUT[li_row, 2] = ld_bump_age - ld_ytbh;
                LO_OUT[li_row, 3] = Tstock * 100;
                LO_OUT[li_row, 4] = ld_TD_IN;
                LO_OUT[li_row, 5] = ld_MD;
                LO_OUT[li_row, 6] = ld_BD;
                // Columns 7–12 are scaled by stocking here. Volumes in columns 16–18 were already
                // scaled inside Volume, so they are stored as they are.
                LO_OUT[li_row, 7] = ld_BA * Tstock;
                LO_OUT[li_row, 8] = ld_MBA * Tstock;
                LO_OUT[li_row, 9] = ld_BBA * Tstock;
                LO_OUT[li_row, 10] = ld_TF * Tstock;
                LO_OUT[li_row, 11] = ld_MF * Tstock;
                LO_OUT[li_row, 12] = ld_BF * Tstock;
                LO_OUT[li_row, 13] = ld_AH;
                LO_OUT[li_row, 14] = ld_MH;
                LO_OUT[li_row, 15] = ld_BH;
                LO_OUT[li_row, 16] = ld_TV;
                LO_OUT[li_row, 17] = ld_MV;
                LO_OUT[li_row, 18] = ld_BV;
                LO_OUT[li_row, 19] = cut_tot_ft;
                LO_OUT[li_row, 20] = cut_mrch_ft;
                LO_OUT[li_row, 21] = cut_saw_bf;
                // Standing volume plus everything removed so far, so a thin does not lower these
                // cumulative columns.
                LO_OUT[li_row, 22] = ld_TV + sum_cut_tot_ft;
                LO_OUT[li_row, 23] = ld_MV + sum_cut_mrch_ft;
                LO_OUT[li_row, 24] = ld_BV + sum_cut_saw_bf;
                // Mean annual increment: for example, a cumulative 300 at age 60 gives 5.
                LO_OUT[li_row, 25] = (ld_TV + sum_cut_tot_ft) / ld_bump_age;
                LO_OUT[li_row, 26] = (ld_MV + sum_cut_mrch_ft) / ld_bump_age;
                LO_OUT[li_row, 27] = (ld_BV + sum_cut_saw_bf) / ld_bump_age;
                LO_OUT[li_row, 28] = ld_DH;

                // Dominant height is repeated only where merchantable, or in the next column
                // sawlog, height is positive; otherwise it is 0.
                LO_OUT[li_row, 29] = ld_MH > 0 ? ld_DH : 0;
                LO_OUT[li_row, 30] = ld_BH > 0 ? ld_DH : 0;
                //'
                //'>>ZERO OUT TOTALS
                LO_OUT[li_row, 31] = 0;
                // Columns 31–53 are cleared on every row written.
                LO_OUT[li_row, 32] = 0;
                LO_OUT[li_row, 33] = 0;
                LO_OUT[li_row, 34] = 0;
                LO_OUT[li_row, 35] = 0;
                LO_OUT[li_row, 36] = 0;
                LO_OUT[li_row, 37] = 0;
                LO_OUT[li_row, 38] = 0;
                LO_OUT[li_row, 39] = 0;
                LO_OUT[li_row, 40] = 0;
                LO_OUT[li_row, 41] = 0;
                LO_OUT[li_row, 42] = 0;
                LO_OUT[li_row, 43] = 0;
                LO_OUT[li_row, 44] = 0;
                LO_OUT[li_row, 45] = 0;
                LO_OUT[li_row, 46] = 0;
                LO_OUT[li_row, 47] = 0;
                LO_OUT[li_row, 48] = 0;
                LO_OUT[li_row, 49] = 0;
                LO_OUT[li_row, 50] = 0;
                LO_OUT[li_row, 51] = 0;
                LO_OUT[li_row, 52] = 0;
                LO_OUT[li_row, 53] = 0;


                // Runs once, on the first modelled row, and fills rows 0 to li_first_row−1 by
                // linear scaling from zero. When the first row is 0 the inner loop does not run,
                // so there is no division by zero.
                if (li_row == li_first_row)
                //THIS IS TO FILL IN THE ROWS FROM YEAR 0 UP TO THE FIRST MODELLED AGE
                {
                    for (int i = 0; i <= li_first_row - 1; i++)
                    {
                        LO_OUT[i, 1] = i * 5;
                        LO_OUT[i, 2] = 0;
                        LO_OUT[i, 3] = Tstock * 100;
                        // Example: with first row 3 and diameter 9 there, row 1 gets 3 and row 2
                        // gets 6. Merchantable and sawlog columns stay 0 in these rows.
                        LO_OUT[i, 4] = LO_OUT[li_first_row, 4] / li_first_row * i;
                        // Basal area for a filled row comes from its scaled diameter and the first
                        // row's stem column, rather than being scaled directly.
                        LO_OUT[i, 7] = fTBA(LO_OUT[i, 4], LO_OUT[li_first_row, 10], MFn) * Tstock;
                        LO_OUT[i, 10] = LO_OUT[li_first_row, 10];
                        LO_OUT[i, 13] = LO_OUT[li_first_row, 13] / li_first_row * i;
                        LO_OUT[i, 16] = LO_OUT[li_first_row, 16] / li_first_row * i;
                        LO_OUT[i, 22] = LO_OUT[li_first_row, 22] / li_first_row * i;
                        LO_OUT[i, 25] = LO_OUT[li_first_row, 25] / li_first_row * i;
                        LO_OUT[i, 28] = LO_OUT[li_first_row, 28] / li_first_row * i;
                    }
                }

                // After a commercial thin, the post-thin row is copied into the next row with its
                // removal columns cleared, so removals appear once. Example: the pre-thin row r,
                // the post-thin row r+1 and the copy r+2 all share the same age. No copy is made
                // when the post-thin row is already row 40.
                if (cut_tot_ft > 0 && li_row < loi)
                {
                    //'FILL IN POINT IN TIME BEFORE AND AFTER CTHIN AND ALL CT'S
                    li_row += 1;
                    for (int i = 0; i < LO_OUT.GetLength(1); i++)
                    {
                        LO_OUT[li_row, i] = LO_OUT[li_row - 1, i];
                    }
                    LO_OUT[li_row, 19] = 0;
                    LO_OUT[li_row, 20] = 0;
                    LO_OUT[li_row, 21] = 0;
                    cut_tot_ft = 0;
                    cut_mrch_ft = 0;
                    cut_saw_bf = 0;
                }

                // Checked after the row is written, so the final age always gets a row. A thin
                // triggered at the final age is never applied.
                if (ld_bump_age >= ld_out_age) break;

                // The first thin fires on age when a thinning age is set; otherwise it fires on
                // diameter. The diameter trigger is compared in model units, after IMPIN.
                if (li_last_ICK == 0)
                {
                    if (ld_CT1_OUT > 0 & ld_bump_age >= ld_CT1_OUT)
                    {
                        li_last_ICK += 1;
                        // ADJUST removes ld_ct1ho percent of basal area when it is positive. When
                        // it is zero, ADJUST instead respaces the stand to ld_ISD.
                        ADJUST(ref ld_TD_IN, ref ld_BA, ref ld_TF, ref ld_AH, ref ld_ct1ho, ref ld_ISD, ref ld_SP);
                        // Only commercial thins save pre-thin volumes and set stocking
                        // adjustments. A spacing-only thin leaves li_cut_Tree_Stat at 0, so no
                        // removal is recorded.
                        if (ld_ct1ho > 0)
                        {
                            li_cut_Tree_Stat = 1;
                            //'FOR COMMERCIAL THIN FACTOR
                            pre_tot_ft = ld_TV;
                            pre_mrch_ft = ld_MV;
                            pre_saw_bf = ld_BV;
                            // For example, 10 gives post_stock 0.9. This replaces any earlier
                            // value rather than compounding.
                            if (controlParam_postCt1TrailAdjToStocking > 0)
                            {
                                post_stock = (100 - controlParam_postCt1TrailAdjToStocking) / 100;
                            }
                        }
                    }
                    else if (ld_CT1_TDBH > 0 & ld_TD_IN >= ld_CT1_TDBH)
                    {
                        // The diameter trigger is checked only when the age trigger does not fire
                        // this row.
                        li_last_ICK += 1;
                        ADJUST(ref ld_TD_IN, ref ld_BA, ref ld_TF, ref ld_AH, ref ld_ct1ho, ref ld_ISD, ref ld_SP);
                        if (ld_ct1ho > 0)
                        {
                            li_cut_Tree_Stat = 1;
                            //'FOR COMMERCIAL THIN FACTOR
                            pre_tot_ft = ld_TV;
                            pre_mrch_ft = ld_MV;
                            pre_saw_bf = ld_BV;
                            if (controlParam_postCt1TrailAdjToStocking > 0)
                            {
                                post_stock = (100 - controlParam_postCt1TrailAdjToStocking) / 100;
                            }
                        }
                    }
                }
                else if (li_last_ICK == 2 && ld_ct2ho > 0)
                {
                    // The second thin needs state 2 and a positive ct2ho. The value is copied into
                    // ld_ct1ho because ADJUST and the state-3 checks read that variable.
                    if (ld_CT2_OUT > 0 & ld_bump_age >= ld_CT2_OUT)
                    {
                        ld_ct1ho = ld_ct2ho;
                        ADJUST(ref ld_TD_IN, ref ld_BA, ref ld_TF, ref ld_AH, ref ld_ct1ho, ref ld_ISD, ref ld_SP);
                        li_last_ICK += 1;
                        if (ld_ct1ho > 0)
                        {
                            li_cut_Tree_Stat = 1;
                            //'FOR COMMERCIAL THIN FACTOR
                            pre_tot_ft = ld_TV;
                            pre_mrch_ft = ld_MV;
                            pre_saw_bf = ld_BV;
                            if (controlParam_postCt2TrailAdjToStocking > 0)
                            {

                                // Compounds with the first thin's multiplier. Example: 10 percent
                                // then 5 percent gives 0.9 × 0.95 = 0.855. Without a first
                                // reduction, the second stands alone.
                                if (post_stock == 0)
                                {
                                    post_stock = (100 - controlParam_postCt2TrailAdjToStocking) /
                                                 100;
                                }
                                else
                                {
                                    post_stock *= ((100 - controlParam_postCt2TrailAdjToStocking) /
                                                   100);
                                }
                            }
                        }

                    }
                    else if (ld_CT2_TDBH > 0 & ld_TD_IN >= ld_CT2_TDBH)
                    {
                        ld_ct1ho = ld_ct2ho;
                        ADJUST(ref ld_TD_IN, ref ld_BA, ref ld_TF, ref ld_AH, ref ld_ct1ho, ref ld_ISD, ref ld_SP);
                        li_last_ICK += 1;
                        if (ld_ct1ho > 0)
                        {
                            li_cut_Tree_Stat = 1;
                            //'FOR COMMERCIAL THIN FACTOR
                            pre_tot_ft = ld_TV;
                            pre_mrch_ft = ld_MV;
                            pre_saw_bf = ld_BV;
                            if (controlParam_postCt2TrailAdjToStocking > 0)
                            {

                                // Same compounding as the age-triggered branch: a fresh multiplier
                                // when none is set, otherwise the two multiply.
                                if (post_stock == 0)
                                {
                                    post_stock = (100 - controlParam_postCt2TrailAdjToStocking) /
                                                 100;
                                }
                                else
                                {
                                    post_stock *= (100 - controlParam_postCt2TrailAdjToStocking) / 100;
                                }
                            }
                        }

                    }
                }

                // Holds the age in states 1 and 3 so that the next row shows the same age after
                // thinning.
                if (li_last_ICK != 1 & li_last_ICK != 3)
                {
                    ld_bump_age += 5;
                }
            }

            // Divides all 41 rows back to the input units: diameters by 2.54 and heights by
            // 0.3048, with the other columns using their own fixed factors. Unreached zero rows
            // stay zero.
            if (ls_Sample_Unit_Cn == "N")
            {
                for (int i = 0; i < LO_OUT.GetLength(0); i++)
                {
                    LO_OUT[i, 4] /= 2.54;
                    LO_OUT[i, 5] /= 2.54;
                    LO_OUT[i, 6] /= 2.54;
                    LO_OUT[i, 7] /= 0.229568;
                    LO_OUT[i, 8] /= 0.229568;
                    LO_OUT[i, 9] /= 0.229568;
                    LO_OUT[i, 10] /= 2.47105;
                    LO_OUT[i, 11] /= 2.47105;
                    LO_OUT[i, 12] /= 2.47105;
                    LO_OUT[i, 13] /= 0.3048;
                    LO_OUT[i, 14] /= 0.3048;
                    LO_OUT[i, 15] /= 0.3048;
                    LO_OUT[i, 16] /= 0.069972;
                    LO_OUT[i, 17] /= 0.069972;
                    LO_OUT[i, 18] /= 0.0139607;
                    LO_OUT[i, 19] /= 0.069972;
                    LO_OUT[i, 20] /= 0.069972;
                    LO_OUT[i, 21] /= 0.0139607;
                    LO_OUT[i, 22] /= 0.069972;
                    LO_OUT[i, 23] /= 0.069972;
                    LO_OUT[i, 24] /= 0.0139607;
                    LO_OUT[i, 25] /= 0.069972;
                    LO_OUT[i, 26] /= 0.069972;
                    LO_OUT[i, 27] /= 0.0139607;
                    LO_OUT[i, 28] /= 0.3048;
                    LO_OUT[i, 29] /= 0.3048;
                    LO_OUT[i, 30] /= 0.3048;
                }

            }

            // The caller's array is replaced through ref by this 41×54 table.
            mTable = LO_OUT;
            mPLOT = li_Stand_Cn;
            mYTBH = ld_ytbh;

            LastModelRun_Ytbh = ld_ytbh;
            // Array.Clone copies the doubles, so the stored table is independent of the one just
            // returned.
            LastModelRun_ResultTable = (double[,])LO_OUT.Clone();

        }

        /// <summary>
        /// Derives merchantable height, diameter, stems and basal area from the totals. MH, MD, MF
        /// and MBA are ref parameters carrying the previous row's values, which the rules below
        /// compare against.
        /// </summary>
        private void TOT2MERCH(double AH, double TD, double TF, double TBA, ref double MH, ref double MD, ref double MF, ref double MBA, ref string ls_pre_pct_merch, int ICK, string MFn)
        {
            // At a diameter of 7.5 or below, in model units, all merchantable values are cleared,
            // and the next row starts fresh.
            if (TD <= 7.5)
            {
                MH = 0;
                MD = 0;
                MF = 0;
                MBA = 0;
            }
            else
            {
                // "F" is a one-pass hold set by the thinning checks. Only MH may change here, and
                // the flag is reset to "T" for later rows.
                if (ls_pre_pct_merch == "F")
                {
                    if (MH < fMH(TD, AH, ICK, MFn))
                    {
                        MH = fMH(TD, AH, ICK, MFn);
                        //'BOLES
                    }
                    ls_pre_pct_merch = "T";
                }
                else
                {
                    // MH never falls: a new estimate replaces it only when larger.
                    if (MH < fMH(TD, AH, ICK, MFn))
                    {
                        MH = fMH(TD, AH, ICK, MFn);
                        //'BOLES
                    }
                    if (ICK == 0)
                    {
                        // Once positive, merchantable stems never rise. Example: MF 800 with an
                        // estimate of 900 stays 800, while an estimate of 700 replaces it.
                        if (MF <= 0 || MF > fMF(TD, TF, ICK, MFn))
                        {
                            MF = fMF(TD, TF, ICK, MFn);
                        }
                        MBA = fMBA(TD, TBA, ICK, MFn);
                        // The diameter is derived from basal area per stem rather than from fMD.
                        // The ICK == 0 branch and the other branch run the same steps; only the
                        // value of ICK passed to the equations differs.
                        MD = Math.Pow(MBA / MF / 0.00007854, 0.5);
                    }
                    else
                    {
                        if (MF <= 0 || MF > fMF(TD, TF, ICK, MFn))
                        {
                            MF = fMF(TD, TF, ICK, MFn);
                        }
                        MBA = fMBA(TD, TBA, ICK, MFn);
                        MD = Math.Pow(MBA / MF / 0.00007854, 0.5);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as TOT2MERCH one level down, from merchantable to sawlog values. BH and BD,
        /// BF and BBA are ref values from the previous row.
        /// </summary>
        private void MERCH2SAW(double MH, double MD, double MF, double MBA, ref double BH, ref double BD, ref double BF, ref double BBA, ref string ls_pre_ct_sawlog, int ICK, string MFn, double lr_bd_limit)
        {
            // At a merchantable diameter at or below the limit, all sawlog values are cleared. The
            // limit is 15 for the 2005 variants and 11 for "1997-HW".
            if (MD <= lr_bd_limit)
            {
                BH = 0;
                BD = 0;
                BF = 0;
                BBA = 0;
            }
            else
            {
                // One-pass hold: only BH may grow, then the flag returns to "T".
                if (ls_pre_ct_sawlog == "F")
                {
                    if (BH < fBH(MD, MH, ICK, MFn))
                    {
                        BH = fBH(MD, MH, ICK, MFn);
                        //'BOLES
                    }
                    ls_pre_ct_sawlog = "T";
                }
                else
                {
                    if (BH < fBH(MD, MH, ICK, MFn))
                    {
                        BH = fBH(MD, MH, ICK, MFn);
                        //'BOLES
                    }
                    if (ICK == 0)
                    {
                        // Sawlog basal area is rebuilt from the diameter and stems using the same
                        // relation as fTBA. Both ICK branches are identical apart from the ICK
                        // value passed on.
                        BD = fBD(MD, ICK, MFn);
                        BF = fBF(MD, MF, ICK, MFn);
                        BBA = (0.00007854 * (Math.Pow(BD, 2)) * BF);
                    }
                    else
                    {
                        BD = fBD(MD, ICK, MFn);
                        BF = fBF(MD, MF, ICK, MFn);
                        BBA = (0.00007854 * (Math.Pow(BD, 2)) * BF);
                    }
                }
            }
        }

        /// <summary>
        /// Converts input fields in place. Diameters and diameter triggers are multiplied by 2.54
        /// (inches to centimetres) and stems by 2.471 (per acre to per hectare). SIB is divided
        /// only when LCAP is 0, because site indexes taken from the class lookup are used as is.
        /// </summary>
        private void IMPIN(ref double TF, ref double IX1, ref double IX2, ref double TD, ref double RDBH, ref double TDBH, ref double TDBH2, ref double ISD, ref double LCAP, ref double SIB)
        {
            IX1 = IX1 / gnyConversionFactors.m_ft;
            IX2 = IX2 / gnyConversionFactors.m_ft;
            ISD = ISD / gnyConversionFactors.m_ft;
            TF = TF * 2.471;
            TD = TD * 2.54;
            RDBH = RDBH * 2.54;
            TDBH = TDBH * 2.54;
            TDBH2 = TDBH2 * 2.54;
            if (LCAP == 0)
            {
                SIB = SIB / gnyConversionFactors.m_ft;
            }
        }

        /// <summary>
        /// Applies a thinning to diameter, basal area and stems, and sets spacing. A positive IBA
        /// gives a commercial thin by percent of basal area; otherwise the stand is respaced to
        /// ISD.
        /// </summary>
        private void ADJUST(ref double TD, ref double TBA, ref double TF, ref double AH, ref double IBA, ref double ISD, ref double SP)
        {
            //'MATCH CODE WITH CALIBRATION

            //' *** ENTER WITH THE FOLLOWING PER ACRE VALUES:
            //' TBA, TD, TF, SP, IBA, ISD
            //        ' *** RETURNED ARE REVISED PER ACRE VALUES:
            //'     TBA, TD, TF, SP
            double lc_TBA = TBA;
            // The pre-thin values are kept for the ratio test in the respacing loop.
            double lc_TF = TF;
            double lc_TD = TD;

            if (IBA > 0)
            {
                // Example: basal area 30 with IBA 25 becomes 30 × 0.75 = 22.5.
                TBA = TBA * ((100 - IBA) / 100);
                TD = AITDCT(TD, IBA);
                // Stems are back-calculated from the reduced basal area and the new diameter, so
                // the three values stay consistent under fTBA's relation.
                TF = TBA / (0.00007854 * (Math.Pow(TD, 2)));
                // Example: 1600 stems gives a spacing of √(10000/1600) = 2.5.
                SP = Math.Pow(10000 / TF, 0.5);
            }
            else
            {
                // Respacing: spacing 2.5 gives 10000/6.25 = 1600 stems.
                TF = (10000 / (ISD * ISD));
                TD = AITDPC(TD, ISD);
                TBA = (0.00007854 * (Math.Pow(TD, 2)) * TF);
                // Shrinks the diameter by 1 percent while it stays at or above its pre-thin value
                // and the basal-area removal percent is below half the stem removal percent.
                // Example: 20 percent of basal area against 50 percent of stems gives 40, so the
                // loop continues.
                while (TD >= lc_TD && (((lc_TBA - TBA) / lc_TBA * 100) / ((lc_TF - TF) / lc_TF * 100) * 100) < 50)
                {
                    TD *= 0.99;
                    TBA = (0.00007854 * (Math.Pow(TD, 2)) * TF);

                }
                // A respaced stand's spacing is the requested spacing itself.
                SP = ISD;
            }
        }

        /// <summary>
        /// Computes per-unit-area total, merchantable and sawlog volumes from species coefficients.
        /// Each volume is a per-stem volume times stems times stocking.
        /// </summary>
        private void Volume(ref double TD, ref double AH, ref double TF, ref double TV, ref double MD, ref double MH, ref double MF, ref double MV, ref double BD, ref double BH, ref double BF, ref double BV, ref string SP1, ref double STOCK, ref string MFn)
        {
            double V1 = 0;
            double V2 = 0;
            double V3 = 0;
            double IV = 0;
            double JK = 0;
            double W = 0;
            double X = 0;
            double Z = 0;
            double Y = 0;
            double SPX = 0;
            double U = 0;
            double H1 = 0;
            double H2 = 0;

            // RM/SM and WA use identical coefficients. A species code not listed leaves every
            // coefficient at 0.
            if (SP1 == "RO")
            {
                U = 1.512;
                W = 336.509;
                X = 0.145;
                Y = 0.9057;
                Z = -0.0708;
                SPX = -0.8375;
            }
            else if (SP1 == "RM" | SP1 == "SM")
            {
                U = 1.046;
                W = 383.972;
                X = 0.145;
                Y = 0.9057;
                Z = -0.0708;
                SPX = -0.8375;
            }
            else if (SP1 == "YB")
            {
                U = 1.449;
                W = 344.754;
                X = 0.181;
                Y = 0.8778;
                Z = -0.2417;
                SPX = -0.5247;
            }
            else if (SP1 == "WB")
            {
                U = 2.222;
                W = 300.373;
                X = 0.176;
                Y = 0.9087;
                Z = -0.3049;
                SPX = -0.5107;
            }
            else if (SP1 == "TA" | SP1 == "LT")
            {
                U = -0.312;
                W = 436.638;
                X = 0.127;
                Y = 0.9354;
                Z = 0.0957;
                SPX = -1.1613;
            }
            else if (SP1 == "WA")
            {
                U = 1.046;
                W = 383.972;
                X = 0.145;
                Y = 0.9057;
                Z = -0.0708;
                SPX = -0.8375;
            }
            else if (SP1 == "BE")
            {
                U = 0.959;
                W = 334.829;
                X = 0.145;
                Y = 0.9057;
                Z = -0.0708;
                SPX = -0.8375;
            }
            //'

            IV = (0.0043891 * (Math.Pow(TD, 2)) * (Math.Pow(1 - (0.04365 * X), 2)) / (U + (0.3048 * W / AH)));
            // Total volume uses the full stem count; stocking scales it here, so callers must not
            // scale it again.
            TV = TF * IV * STOCK;

            // Merchantable volume needs both a positive height and a positive diameter; otherwise
            // it is 0, as are stands cleared by TOT2MERCH.
            if (MH > 0 & MD > 0)
            {
                V2 = (0.0043891 * (Math.Pow(MD, 2)) * (Math.Pow(1 - (0.04365 * X), 2)) / (U + (0.3048 * W / MH)));

                H1 = 0.15;
                H2 = 7;
                // JK grows as the diameter shrinks, and V1 is a quadratic in JK that scales the
                // per-stem volume V2 into the merchantable part.
                JK = Math.Pow(H2, 2) / (Math.Pow(MD, 2) * Math.Pow(1 - (0.04365 * X), 2)) * (1 + (H1 / MH));
                V1 = Y + Z * JK + SPX * Math.Pow(JK, 2);
                V3 = V2 * V1;
                MV = V3 * MF * STOCK;
            }
            else
            {
                MV = 0;
            }

            if (BH > 0 & BD > 0)
            {
                V2 = (0.0043891 * (Math.Pow(BD, 2)) * (Math.Pow(1 - (0.04365 * X), 2)) / (U + (0.3048 * W / BH)));

                H1 = 0.15;
                // The sawlog JK uses H2 = 10 for "1997-HW" and 20.32 for the other variants; the
                // rest of the calculation mirrors the merchantable one.
                if (MFn == "1997-HW")
                {
                    H2 = 10;
                }
                else
                {
                    H2 = 20.32;
                }
                JK = Math.Pow(H2, 2) / (Math.Pow(BD, 2) * Math.Pow(1 - (0.04365 * X), 2)) * (1 + (H1 / BH));
                V1 = Y + Z * JK + SPX * Math.Pow(JK, 2);
                V3 = V2 * V1;
                BV = V3 * BF * STOCK;
            }
            else
            {
                BV = 0;
            }
        }

        /// <summary>
        /// Polynomial in site index. Example: SIB 17.2 gives 10.5513 − 13.0118 + 5.403 ≈ 2.94. MFn
        /// is not read.
        /// </summary>
        public double fYTBH(double SIB, string MFn = "2005-HW-SPP")
        {
            //'YEARS TO BREAST HEIGHT
            return 10.5513 - 0.7565 * SIB + 0.0339 * Math.Pow(SIB, 1.7826);
        }

        /// <summary>
        /// The first factor's argument equals fYTBH + 51 and the second's equals BHAge + fYTBH + 1,
        /// so BHAge 50 makes the ratio 1 and returns exactly SIB. Smaller ages return a fraction of
        /// SIB.
        /// </summary>
        public double fDH(double SIB, double BHAge, string MFn = "2005-HW-SPP")
        {
            //'INITIAL DOMINANT HEIGHT - AGE
            double lr_DH = 0;

            // At a breast-height age of 2 or less the height is 0; the start-age loop in HGny
            // relies on this.
            if (BHAge > 2)
            {
                lr_DH = SIB * Math.Pow(1 - Math.Exp(-0.0192 * (60.5513 - 0.7565 * SIB + 0.0339 * Math.Pow(SIB, 1.7826) + 1)), - 1.076) * Math.Pow(1 - Math.Exp(-0.0192 * (BHAge + (10.5513 - 0.7565 * SIB + 0.0339 * Math.Pow(SIB, 1.7826) + 1))), 1.076);
            }
            else
            {
                lr_DH = 0;
            }
            return lr_DH;
        }

        /// <summary>
        /// Linear in dominant height, with separate coefficients once ICK is above 0. An MFn not
        /// listed returns 0.
        /// </summary>
        public double fAH(double DH, int ICK = 0, string MFn = "2005-HW-SPP")
        {
            //'INITIAL HEIGHT -- DOMINANT HEIGHT OF DIAMETER LARGER THAN AH DIAMETER

            double lr_AH = 0;
            if (MFn == "1997-HW")
            {
                lr_AH = -0.465739 + (DH * 0.94505);
            }
            else if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0)
                {
                    // CUT TREES
                    lr_AH = -0.397905 + (DH * 0.962011);
                }
                else
                {
                    lr_AH = -0.751988 + (DH * 0.965373);
                }
            }
            return lr_AH;
        }

        /// <summary>
        /// Inverts fAH for the same variant and ICK. Example: DH 20 with ICK 0 gives AH 18.555472
        /// in fAH, and solving that AH here returns 20.
        /// </summary>
        public double fxAH_ReverseSolve(double AH, int ICK = 0, string MFn = "2005-HW-SPP")
        {
            //solving for dominant height given the AH

            var lr_DH = 0.0;
            if (MFn == "1997-HW")
            {
                var a = -0.465739;
                var b = 0.94505;
                lr_DH = (AH - a) / b;
            }
            else if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0)
                {
                    var a = -0.397905;
                    var b = 0.962011;
                    // CUT TREES
                    lr_DH = (AH - a) / b;
                }
                else
                {
                    var a = -0.751988;
                    var b = 0.965373;
                    lr_DH = (AH - a) / b;
                }
            }
            return lr_DH;
        }

        /// <summary>
        /// Diameter as a power of average height whose coefficient and exponent both shift linearly
        /// with site index.
        /// </summary>
        private double fTD(double AH, double SIB, string MFn)
        {
            double lr_TD = 0;
            double a = 0;
            double lr_b1 = 0;
            double lr_b2 = 0;
            double lr_b3 = 0;
            if (MFn == "1997-HW")
            {
                lr_TD = 0.357182 * Math.Pow(AH, 1.338085);
            }
            else if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                a = 0.306813;
                lr_b1 = 0.000443;
                lr_b2 = 1.671265;
                lr_b3 = -0.017015;
                lr_TD = (a + SIB * lr_b1) * Math.Pow(AH, (lr_b2 + SIB * lr_b3));
            }
            return lr_TD;
        }

        /// <summary>
        /// Maximum stems for a diameter on a log10 scale. In the species variant, RO/WA/SM/YB/BE
        /// add 0.048983 and LT/TA add 0.116856 to the log, while RM/WB and unlisted codes add
        /// nothing.
        /// </summary>
        private double fTF(double TD, string SP1, string MFn)
        {
            double lr_F = 0;
            double a = 0;
            double lr_b1 = 0;
            double lr_b2 = 0;
            double lr_b3 = 0;
            double lr_b4 = 0;
            double lr_b5 = 0;

            if (MFn == "1997-HW")
            {
                lr_F = Math.Pow(10, (5.126578 - (1.611001 * Math.Log10(TD))));
            }
            else if (MFn == "2005-HW")
            {
                lr_F = Math.Pow(10, (5.2048 - (1.688 * Math.Log10(TD))));
            }
            else if (MFn == "2005-HW-SPP")
            {
                if (SP1 == "RO" | SP1 == "WA" | SP1 == "SM" | SP1 == "YB" | SP1 == "BE")
                {
                    lr_b1 = 1;
                    lr_b2 = 0;
                }
                else if (SP1 == "LT" | SP1 == "TA")
                {
                    lr_b1 = 0;
                    lr_b2 = 1;
                }
                else if (SP1 == "RM" | SP1 == "WB")
                {
                    lr_b1 = 0;
                    lr_b2 = 0;
                }
                a = 5.155702;
                lr_b3 = -1.688040;
                lr_b4 = 0.048983;
                lr_b5 = 0.116856;
                lr_F = Math.Pow(10, a + (lr_b3 * Math.Log10(TD))
                     + (lr_b4 * lr_b1)
                       + (lr_b5 * lr_b2));
            }
            return lr_F;
        }

        /// <summary>
        /// Caps stems at fTF's maximum for the new diameter. Example: 1200 stems against a maximum
        /// of 1000 returns 1000.
        /// </summary>
        private double fTFt(double TF, double TD, double TBA, string SP1, string MFn)
        {
            double lr_F = 0;
            double lr_TFX = 0;
            // A zero stem count is first rebuilt from basal area and diameter, so the cap has a
            // value to compare against.
            if (TF == 0)
            {
                TF = TBA / ((Math.Pow(TD, 2)) * 0.00007854);
            }
            lr_TFX = fTF(TD, SP1, MFn);
            if (TF > lr_TFX)
            {
                lr_F = lr_TFX;
            }
            else
            {
                lr_F = TF;
            }
            return lr_F;
        }

        /// <summary>
        /// Basal area from diameter and stems; the other equations invert this relation.
        /// </summary>
        private double fTBA(double TD, double TF, string MFn)
        {
            return 0.00007854 * (Math.Pow(TD, 2)) * TF;
        }

        /// <summary>
        /// Multiplies average height by a factor that depends on diameter, with separate
        /// coefficients once ICK is above 0. An MFn not listed gives a factor of 0.
        /// </summary>
        private double fMH(double TD, double AH, int ICK, string MFn)
        {
            double lr_temp = 0;
            if (MFn == "1997-HW")
            {
                lr_temp = Math.Pow(1 + Math.Exp(-0.197080469 * TD), 0.489554121);
            }
            else if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0)
                {
                    lr_temp = Math.Pow(1 + Math.Exp(-0.203454 * TD), 0.510930);
                }
                else
                {
                    lr_temp = Math.Pow(1 + Math.Exp(-0.298815 * TD), 0.840933);
                }
            }
            return AH * lr_temp;
        }

        /// <summary>
        /// Solves the cut-tree fMH form for the diameter in its exponential. If MH equals AH,
        /// Math.Log(0) makes the result +Infinity; if MH is below AH the result is NaN.
        /// </summary>
        private double fMHx(double AH, double MH)
        {
            return (
                Math.Log(
                    Math.Pow((MH / AH), (1 / 0.510930)) - 1
                )
                / -0.203454
            );
        }

        /// <summary>
        /// Diameter-based form with separate cut-tree coefficients; "1997-HW" is linear instead.
        /// </summary>
        private double fMD(double TD, int ICK, string MFn)
        {
            double lr_MD = 0;
            double lr_temp = 0;
            if (MFn == "1997-HW")
            {
                lr_MD = 5.9041 + (TD * 0.76293);
            }
            else if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0) // CUT TREE
                {
                    lr_temp = Math.Pow(1 + Math.Exp(-0.300412 * TD), 3.328653);
                }
                else
                {
                    lr_temp = Math.Pow(1 + Math.Exp(-0.209496 * TD), 2.516098);
                }
                lr_MD = TD * lr_temp;
            }
            return lr_MD;
        }

        /// <summary>
        /// Solves the cut-tree fMD form for the value in its exponential; a ratio at or below 1
        /// gives +Infinity or NaN.
        /// </summary>
        private double fMDx(double TD, double MD)
        {
            return (
               Math.Log(
                   Math.Pow((MD / TD), (1 / 3.328653)) - 1
               )
               / -0.300412
           );
        }

        /// <summary>
        /// Only the 2005 variants are implemented; "1997-HW" returns 0 merchantable stems.
        /// </summary>
        private double fMF(double TD, double TF, int ICK, string MFn)
        {
            double lr_MF = 0;
            double lr_temp = 0;
            if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0)
                {
                    // CUT TREE
                    lr_temp = Math.Pow(1 - Math.Exp(-0.352694 * TD), 20.322701);
                }
                else
                {
                    lr_temp = Math.Pow(1 - Math.Exp(-0.201679 * TD), 5.836399);
                }
                lr_MF = TF * lr_temp;
            }
            return lr_MF;
        }

        /// <summary>
        /// Solves the cut-tree fMF form for the diameter; a ratio MF/TF at or above 1 gives a
        /// non-finite result.
        /// </summary>
        private double fMFx(double TF, double MF)
        {
            return (
             Math.Log(
                 -1 * Math.Pow((MF / TF), (1 / 20.322701)) + 1
             )
             / -0.352694
         );
        }

        /// <summary>
        /// The factor lies between 0 and 1 for positive diameters, so merchantable basal area never
        /// exceeds total basal area.
        /// </summary>
        private double fMBA(double TD, double TBA, int ICK, string MFn)
        {
            double lr_temp = 0;
            if (MFn == "1997-HW")
            {
                lr_temp = Math.Pow(1 - Math.Exp(-0.374584768 * TD), 10.855823566);
            }
            else if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0)
                {
                    // CUT TREES
                    lr_temp = Math.Pow(1 - Math.Exp(-0.532097 * TD), 57.391984);
                }
                else
                {
                    lr_temp = Math.Pow(1 - Math.Exp(-0.338262 * TD), 7.442224);
                }
            }
            return TBA * lr_temp;
        }

        /// <summary>
        /// Solves the cut-tree fMBA form for the diameter; a ratio at or above 1 gives a non-finite
        /// result.
        /// </summary>
        private double fMBAx(double TBA, double MBA)
        {
            return (
             Math.Log(
                 -1 * Math.Pow((MBA / TBA), (1 / 57.391984)) + 1
             )
             / -0.532097
         );
        }

        /// <summary>
        /// Sawlog height as merchantable height times a factor of at least 1, using the
        /// merchantable diameter.
        /// </summary>
        private double fBH(double MD, double MH, int ICK, string MFn)
        {
            //'BOLE HEIGHT - MERCH HEIGHT
            double lr_bh = 0;
            double lr_temp = 0;
            if (MFn == "1997-HW")
            {
                lr_temp = Math.Pow(1 + Math.Exp(-0.143387893 * MD), 0.377415145);
            }
            else if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0)
                {
                    lr_temp = Math.Pow(1 + Math.Exp(-0.116309 * MD), 0.759465);
                }
                else
                {
                    lr_temp = Math.Pow(1 + Math.Exp(-0.088345 * MD), 0.556279);
                }
            }
            lr_bh = MH * lr_temp;
            return lr_bh;
        }

        /// <summary>
        /// Solves the cut-tree fBH form for the merchantable diameter; a ratio BH/MH at or below 1
        /// gives +Infinity or NaN.
        /// </summary>
        private double fBHx(double MH, double BH)
        {
            return (
             Math.Log(
                 Math.Pow((BH / MH), (1 / 0.759465)) - 1
             )
             / -0.116309
         );
        }

        /// <summary>
        /// Sawlog diameter from merchantable diameter, with separate cut-tree coefficients;
        /// "1997-HW" is linear.
        /// </summary>
        private double fBD(double MD, int ICK, string MFn)
        {
            double lr_BD = 0;
            double lr_temp = 0;
            if (MFn == "1997-HW")
            {
                lr_BD = 0.832332 * MD + 5.214265;
            }
            else if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0)
                {
                    lr_temp = Math.Pow(1 + Math.Exp(-0.110443 * MD), 3.517808);
                }
                else
                {
                    lr_temp = Math.Pow(1 + Math.Exp(-0.068190 * MD), 1.824495);
                }
                lr_BD = MD * lr_temp;
            }
            return lr_BD;
        }

        /// <summary>
        /// Solves the cut-tree fBD form for the value in its exponential.
        /// </summary>
        private double fBDx(double MD, double BD)
        {
            return (
            Math.Log(
                Math.Pow((BD / MD), (1 / 3.517808)) - 1
            )
            / -0.110443
        );
        }

        /// <summary>
        /// Like fMBA one level down: a factor between 0 and 1 applied to merchantable basal area.
        /// </summary>
        private double fBBA(double MD, double MBA, int ICK, string MFn)
        {
            double lr_temp = 0;
            if (MFn == "1997-HW")
            {
                lr_temp = Math.Pow(1 - Math.Exp(-0.3994689 * MD), 143.75231029);
            }
            else if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0)
                {
                    // CUT TREES
                    lr_temp = Math.Pow(1 - Math.Exp(-0.176860 * MD), 44.453166);
                }
                else
                {
                    lr_temp = Math.Pow(1 - Math.Exp(-0.146275 * MD), 21.398758);
                }
            }
            return MBA * lr_temp;
        }

        /// <summary>
        /// Solves the cut-tree fBBA form for the merchantable diameter.
        /// </summary>
        private double fBBAx(double MBA, double BBA)
        {
            return (
            Math.Log(
                -1 * Math.Pow((BBA / MBA), (1 / 44.453166)) + 1
            )
            / -0.176860
        );
        }

        /// <summary>
        /// Only the 2005 variants are implemented; other variants return 0 sawlog stems.
        /// </summary>
        private double fBF(double MD, double MF, int ICK, string MFn)
        {
            double lr_BF = 0;
            double lr_temp = 0;
            if (MFn == "2005-HW" | MFn == "2005-HW-SPP")
            {
                if (ICK > 0)
                {
                    lr_temp = Math.Pow(1 - Math.Exp(-0.155644 * MD), 45.877877);
                }
                else
                {
                    lr_temp = Math.Pow(1 - Math.Exp(-0.112841 * MD), 18.010694);
                }
                lr_BF = MF * lr_temp;
            }
            return lr_BF;
        }

        /// <summary>
        /// Solves the cut-tree fBF form for the merchantable diameter.
        /// </summary>
        private double fBFx(double MF, double BF)
        {
            return (
         Math.Log(
             -1 * Math.Pow((BF / MF), (1 / 45.877877)) + 1
         )
         / -0.155644
     );
        }

        /// <summary>
        /// Diameter increment per step, declining exponentially as basal area rises. In the species
        /// variant, RO/WA/SM/YB/BE add 0.306196 and LT/TA add 0.515384; RM/WB and unlisted codes
        /// add nothing.
        /// </summary>
        private double fdTD(double SIB, double TBA, string SP1, string MFn)
        {
            double lr_TD23 = 0;
            double lr_b1 = 0;
            double lr_b2 = 0;
            double lr_b3 = 0;
            double a = 0;
            double lr_b4 = 0;
            double lr_b5 = 0;
            double lr_sp1 = 0;
            double lr_sp2 = 0;
            if (MFn == "1997-HW")
            {
                a = -0.717880;
                lr_b1 = 0.183536;
                lr_b2 = -0.006150;
                lr_b3 = -0.001410;
                lr_TD23 = (a + SIB * lr_b1) * Math.Exp((lr_b2 + SIB * lr_b3) * TBA);
            }else if (MFn == "2005-HW")
            {
                a = -0.557823;
                lr_b1 = 0.172822;
                lr_b2 = -0.030346;
                lr_b3 = -0.000595;
                lr_TD23 = (a + SIB * lr_b1) * Math.Exp((lr_b2 + SIB * lr_b3) * TBA);
            }
        else if (MFn== "2005-HW-SPP")
            {
                if (SP1 == "RO" | SP1 == "WA" | SP1 == "SM" | SP1 == "YB" | SP1 == "BE")
                {
                    lr_sp1 = 1;
                    lr_sp2 = 0;
                }
                else if (SP1 == "LT" | SP1 == "TA")
                {
                    lr_sp1 = 0;
                    lr_sp2 = 1;
                }
                else if (SP1 == "RM" | SP1 == "WB")
                {
                    lr_sp1 = 0;
                    lr_sp2 = 0;
                }
                a = 0.663631;
                lr_b1 = 0.097132;
                lr_b2 = -0.062518;
                lr_b3 = 0.000496;
                lr_b4 = 0.306196;
                lr_b5 = 0.515384;
                lr_TD23 = (a + SIB * lr_b1) * Math.Exp((lr_b2 + SIB * lr_b3) * TBA) + lr_b4 * lr_sp1 + lr_b5 * lr_sp2;
            }
            return lr_TD23;
        }

        /// <summary>
        /// Diameter after respacing. Example: TD 10 with ISD 2.5 gives 10 + 2.61 + 1.14 − 0.668 =
        /// 13.082.
        /// </summary>
        private double AITDPC(double TD, double ISD)
        {
            return TD + ((0.261 * TD + 0.456 * ISD - 0.668));
        }

        /// <summary>
        /// Diameter after a commercial thin. Example: TD 20 with IBA 30 gives 2.204 + 21.32 +
        /// 0.5406 = 24.0646.
        /// </summary>
        private double AITDCT(double TD, double IBA)
        {
            return 2.204 + 1.066 * TD + 0.01802 * IBA;
        }

        /// <summary>
        /// Linear in spacing and in the natural log of diameter. Math.Log makes a diameter of 0
        /// give +Infinity.
        /// </summary>
        private double fRemRatPCT(double TD, double ISD)
        {
            return 114.82644 + -1.0858771 * ISD + -15.698853 * Math.Log(TD);
        }

        /// <summary>
        /// Linear in percent basal area removed and in the natural log of diameter.
        /// </summary>
        private double fRemRatCT(double TD, double IBA)
        {
            return -14.714223 + 0.667001 * IBA + 22.438357 * Math.Log(TD);
        }

    }


}
