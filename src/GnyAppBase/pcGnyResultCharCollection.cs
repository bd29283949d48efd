using System;
using System.Collections.Generic;
using System.Linq;

namespace GnyAppBase
{
    /// <summary>
    /// This class represents the collection of base stand result characteristics that are
    ///  displayed in the stand results table and can be configured that are displayed in the estimated result dropdown list and
    ///  the summary table and summary graph. 
    /// </summary>
    public class pcGnyResultCharCollection
    {

        /// <summary>
        /// The result characteristics collection.
        /// </summary>
        public List<pcGnyResultChar> Items
        {
            // Returns the internal list itself, so changes made by callers alter the collection.
            get { return _items; }
        }

        /// <summary>
        /// Lists the enabled result chracteristuics
        /// </summary>
        public List<pcGnyResultChar> ItemsEnabled {
            // Builds a new list on each read, in Items order. Callers that read it repeatedly rely
            // on enabled flags not changing in between.
            get { return _items.Where(x => x.enabled).ToList(); }
        }

        /// <summary>
        /// The result characteristics collection.
        /// </summary>
        private List<pcGnyResultChar> _items = new List<pcGnyResultChar>();

        /// <summary>
        /// Constructor. Builds result Characteristic collection
        /// </summary>
        public pcGnyResultCharCollection()
        {
            // The items are the same objects as in baseCharacteristics, so toggling enabled here
            // changes them for every collection built from that list.
            foreach (pcGnyResultChar rc in libGnyResultCharacteristics.baseCharacteristics)
            {
                _items.Add(rc);
            }
        }

        /// <summary>
        /// Lists of emGnyChars base stand results
        /// </summary>
        public List<emGnyChars> BaseEmCharList
        {
            get
            {
                // A new list on each read; BaseCharList keeps only the Items whose ename is in it.
                return new List<emGnyChars> { emGnyChars.TD, emGnyChars.MD, emGnyChars.BD, emGnyChars.TBA, emGnyChars.MBA, emGnyChars.BBA, emGnyChars.TF, emGnyChars.MF, emGnyChars.BF, emGnyChars.TH, emGnyChars.MH, emGnyChars.BH,
                                             emGnyChars.TV, emGnyChars.MV, emGnyChars.BV, emGnyChars.TCTV, emGnyChars.MCTV, emGnyChars.BCTV, emGnyChars.TCV, emGnyChars.MCV, emGnyChars.BCV, emGnyChars.TCMAI, emGnyChars.MCMAI, emGnyChars.BCMAI, emGnyChars.TDH, emGnyChars.MDH, emGnyChars.BDH};
            }
        }
        /// <summary>
        /// Base stand characteristics
        /// </summary>
        public List<string> BaseCharList
        {
            // One stand characteristic string per matching item, in Items order, so a name shared
            // by several items repeats.
            get { return _items.Where(x => BaseEmCharList.Contains(x.ename)).Select(x => x.estandCharacteristic.ToString()).ToList(); }
        }


        /// <summary>
        /// List of All productsemGnyChars
        /// </summary>
        public List<emGnyChars> ProductsEmCharListAll
        {
            get
            {
                return new List<emGnyChars> { emGnyChars.MWST, emGnyChars.MPLP, emGnyChars.MSTD, emGnyChars.MLOG,
                                             emGnyChars.MCWST, emGnyChars.MCPLP, emGnyChars.MCSTD, emGnyChars.MCLOG};
            }
        }

        /// <summary>
        /// List of emGnyChars base products results
        /// </summary>
        public List<emGnyChars> ProductsEmCharList
        {
            get
            {
                // A subset of ProductsEmCharListAll; EnableProductChars reads and sets only these
                // three.
                return new List<emGnyChars> {
                                             emGnyChars.MPLP, emGnyChars.MSTD, emGnyChars.MLOG };
            }
        }
        /// <summary>
        /// Base stand productcharacteristics
        /// </summary>
        public List<string> ProductsCharList
        {
            get { return _items.Where(x => ProductsEmCharList.Contains(x.ename)).Select(x => x.estandCharacteristic.ToString()).ToList(); }
        }
        /// <summary>
        /// Enable or disable is one or more productscharactersitcs are enabled in the collection
        /// </summary>
        public bool EnableProductChars
        {
            // Reads true when any listed item is enabled. Setting writes the same value to all of
            // them.
            get { return _items.Where(x => x.enabled && ProductsEmCharList.Contains(x.ename)).Any(); }
            set
            {
                foreach (pcGnyResultChar p in _items)
                {
                    if (ProductsEmCharList.Contains(p.ename))
                    {
                        p.enabled = value;
                    }

                }
            }
        }

        /// <summary>
        /// List of emGnyChars base productscarbon content results
        /// </summary>
        public List<emGnyChars> CarbonLvEmCharList
        {
            get
            {
                return new List<emGnyChars> { emGnyChars.TCMS, emGnyChars.TCBR, emGnyChars.TCBK, emGnyChars.TCFG, emGnyChars.TCCR, emGnyChars.TCFR };
            }
        }

        /// <summary>
        /// List of emGnyChars base productscarbon content results
        /// </summary>
        public List<emGnyChars> CarbonDmEmCharList
        {
            get
            {
                return new List<emGnyChars> { emGnyChars.CDSNS, emGnyChars.CDSNB, emGnyChars.CDVFA, emGnyChars.CDVFB, emGnyChars.CDFA, emGnyChars.CDFB, emGnyChars.CDMED, emGnyChars.CDSA, emGnyChars.CDSB };
            }
        }


        /// <summary>
        /// List of emGnyChars base productscarbon content results
        /// </summary>
        public List<emGnyChars> CarbonEmCharList
        {
            get
            {
                // Union drops duplicates. The two lists share no entries, so all 15 remain, with
                // the live pools first.
                return CarbonLvEmCharList.Union(CarbonDmEmCharList).ToList();
            }
        }
        /// <summary>
        /// Base carbon content characteristics
        /// </summary>
        public List<string> CarbonCharList
        {
            get { return _items.Where(x => CarbonEmCharList.Contains(x.ename)).Select(x => x.estandCharacteristic.ToString()).ToList(); }
        }
        /// <summary>
        /// Enable or disable is one or more carbon content chars are enabled in the collection
        /// </summary>
        public bool EnableCarbonChars
        {
            get { return _items.Where(x => x.enabled && CarbonEmCharList.Contains(x.ename)).Any(); }
            set
            {
                foreach (pcGnyResultChar p in _items)
                {
                    if (CarbonEmCharList.Contains(p.ename))
                    {
                        p.enabled = value;
                    }

                }
            }
        }
        /// <summary>
        /// Enable or disable is one or more liiving carbon content chars are enabled in the collection
        /// </summary>
        public bool EnableLivingCarbonChars
        {
            get { return _items.Where(x => x.enabled && CarbonLvEmCharList.Contains(x.ename)).Any(); }
            set
            {
                foreach (pcGnyResultChar p in _items)
                {
                    if (CarbonLvEmCharList.Contains(p.ename))
                    {
                        p.enabled = value;
                    }
                }
            }
        }
        /// <summary>
        /// Enable or disable is one or more dead carbon content chars are enabled in the collection
        /// </summary>
        public bool EnableDeadCarbonChars
        {
            get { return _items.Where(x => x.enabled && CarbonDmEmCharList.Contains(x.ename)).Any(); }
            set
            {
                foreach (pcGnyResultChar p in _items)
                {
                    if (CarbonDmEmCharList.Contains(p.ename))
                    {
                        p.enabled = value;
                    }

                }
            }
        }


        /// <summary>
        /// Returns result characteristic from its ename
        /// </summary>
        /// <param name="iResultCharName"></param>
        /// <returns></returns>
        public pcGnyResultChar GetResultChar(emGnyChars iResultCharName)
        {
            // The first match wins; null when no item has that ename.
            foreach (pcGnyResultChar x in _items)
            {
                if (x.ename == iResultCharName)
                {
                    return x;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns result characteristic from its long name
        /// </summary>
        /// <param name="iResultCharNameLong"></param>
        /// <returns></returns>
        public pcGnyResultChar GetResultCharFromNameLong(string iResultCharNameLong)
        {
            foreach (pcGnyResultChar x in _items)
            {
                // Exact, case-sensitive match against utilization plus stand characteristic; null
                // when none match.
                if (x.nameLong == iResultCharNameLong)
                {
                    return x;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the characteristic from the utilization and stand characteristic, which together form its long name. E.g 'Total Volume Upper Stem'
        /// </summary>
        /// <param name="iUtilization"></param>
        /// <param name="iStandChar"></param>
        /// <returns></returns>
        public pcGnyResultChar GetResultChar(string iUtilization, string iStandChar)
        {
            return GetResultCharFromNameLong(iUtilization + iStandChar);
        }

        /// <summary>
        /// Returns result characteristic from one of its names - ename, Utill + estand , name long e.g 'Total Volume Upper Stem'
        /// </summary>
        /// <param name="iResultCharName"></param>
        /// <returns></returns>
        public pcGnyResultChar GetResultChar(string iResultCharName)
        {
            emGnyChars e;
            // Enum.TryParse also accepts numeric strings, so "3" resolves through the enum value,
            // and an undefined number finds no item and gives null. Names are case-sensitive.
            if (Enum.TryParse(iResultCharName, out e))
            {
                return GetResultChar(e);
            }
            else
            {
                return GetResultCharFromNameLong(iResultCharName);
            }
        }

        /// <summary>
        /// Gets the value of the characteristic when specified age (ageInYrs) is reached and handles interpolation if the age is in between years 
        /// </summary>
        /// <param name="iCharName"></param>
        /// <param name="ageInYrs">age in years within the current period yo reurn the characteristci value for</param>
        /// <param name="iResultTable"></param>
        /// <returns></returns>
        public double GetCharValueAtSpecifiedAge(emGnyChars iCharName, int ageInYrs, double[,] iResultTable, bool useAgeAtBreastHeight = false, bool useLastAgeOccurance = false)
        {
            // Enum values double as column indexes, so SAGE or BAGE names the age column.
            int iResultTableAgeCol = (int)emGnyChars.SAGE;
            if (useAgeAtBreastHeight) iResultTableAgeCol = (int)emGnyChars.BAGE;
            double _ret = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ename == iCharName)
                {
                    for (int row = 0; row < iResultTable.GetLength(0); row++)
                    {
                        // Rows must be in ascending age order, because the first row at or past
                        // the requested age ends the search. An age beyond the last row, or an
                        // unknown characteristic, returns 0.
                        if (iResultTable[row, iResultTableAgeCol] >= ageInYrs)
                        {
                            if (iResultTable[row, iResultTableAgeCol] == ageInYrs)
                            {
                                _ret = iResultTable[row, Items[i].index];

                                if (useLastAgeOccurance)
                                {
                                    // After a thin the same age appears on consecutive rows; this
                                    // moves to the last of them.
                                    while (row + 1 < iResultTable.GetLength(0) && iResultTable[row + 1, iResultTableAgeCol] == iResultTable[row, iResultTableAgeCol]) { ++row; }
                                    _ret = iResultTable[row, Items[i].index];
                                }
                            }
                            else if (iResultTable[row, iResultTableAgeCol] > ageInYrs)
                            {
                                // Linear interpolation that assumes rows are 5 years apart. With
                                // ages 40 and 45 and a request for 42, the fraction is (5 - 3) / 5
                                // = 0.4 of the way from the earlier value.
                                _ret = iResultTable[row - 1, Items[i].index] + (iResultTable[row, Items[i].index] - iResultTable[row - 1, Items[i].index]) * ((5 - (iResultTable[row, iResultTableAgeCol] - ageInYrs))/5);
                            }
                            break;
                        }
                    }
                
        
                    break;
                }
            }

            return _ret;
        }

        /// <summary>
        /// Unparsable names return 0. This overload always uses the first row of a repeated age.
        /// </summary>
        public double GetCharValueAtSpecifiedAge(string iCharName, int ageInYrs, double[,] iResultTable, bool useAgeAtBreastHeight = false)
        {
            emGnyChars e;
            if (Enum.TryParse(iCharName, out e))
            {
                return GetCharValueAtSpecifiedAge(e , ageInYrs, iResultTable, useAgeAtBreastHeight);
            }
            else
            {
                return 0;
            }
        }



        /// <summary>
        /// Returns the result collection as a table with the values of the enabled characteristics
        /// </summary>
        /// <param name="iResultTable"></param>
        /// <returns></returns>
        public System.Data.DataTable GetResultAsDatatable(double[,] iResultTable)
        {
            System.Data.DataTable ret = new System.Data.DataTable();
            //add columns headers
            foreach (pcGnyResultChar x in ItemsEnabled)
            {
                ret.Columns.Add(x.utilization + x.standCharacteristic);
            }

            for (int row = 0; row < iResultTable.GetLength(0); row++)
            {
                // Rows after row 0 with age 0 or less are left out, so the DataTable holds only
                // processed periods.
                if (row == 0 || iResultTable[row, (int)emGnyChars.SAGE] > 0) // also include initial row
                { 
                    System.Data.DataRow r = ret.NewRow();
                    for (int i = 0; i < ItemsEnabled.Count; i++)
                    {
                        // Values are stored as strings formatted with numFormat.
                        r[i] = iResultTable[row,(int)(ItemsEnabled[i].ename)].ToString(ItemsEnabled[i].numFormat);
                    }
                    ret.Rows.Add(r);
                }
            }

            return ret;
        }

        /// <summary>
        /// For each stored result, adds one column per enabled characteristic named "&lt;long
        /// name&gt;(&lt;result name&gt;)". Values go to the DataTable row with the same number as
        /// the result-table row, and an empty row is added when the table is too short.
        /// </summary>
        public System.Data.DataTable GetResultAsDatatable(double[,] iResultTable, GnyAppBase.pcGnyResultCollection iResultCollection)
        {
            System.Data.DataTable ret = GetResultAsDatatable(iResultTable);
            if (iResultCollection != null)
            {
                if (iResultCollection.Items.Count > 0)
                {
                    //for each result in the collction
                    foreach (string aResultName in (iResultCollection.Items.Keys))
                    {
                        //for each active characteristic
                        foreach (pcGnyResultChar x in ItemsEnabled)
                        {
                            string colName = x.utilization + x.standCharacteristic + "(" + aResultName + ")";
                            ret.Columns.Add(colName);
                            for (int row = 0; row < iResultCollection.Items[aResultName].ResultTable.GetLength(0); row++)
                            {
                                if (row == 0 || iResultCollection.Items[aResultName].ResultTable[row, (int)emGnyChars.SAGE] > 0) // also include initial row
                                {
                                    //add new row if needed
                                    if (row >= ret.Rows.Count)
                                    {
                                        ret.Rows.Add(new object[] { });
                                    }
                                    //assign value
                                    ret.Rows[row][colName] = iResultCollection.Items[aResultName].ResultTable[row, x.index].ToString(x.numFormat);
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }
    }
}
