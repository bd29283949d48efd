/*
 * Describes one result characteristic: an identifier, a utilization and stand characteristic pair,
 * metric and imperial units, a conversion factor, a number format, a chart color and a data field
 * name. The constructor resolves description texts and unit objects from static lookup tables, and
 * the getters build names and a sentence-style description from the stored values.
 * DescriptionTrimmed wraps that description into lines of at most 40 characters and, for a known
 * unit system, appends unit labels from GetDescriptionUnit.
 */
namespace GnyAppBase
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;    

    public class pcGnyResultChar
    {
        public pcGnyResultChar(emGnyChars iEname, bool iEnabled, emGnyCharsUtil iUtilization, emGnyCharsStand iStandChar, emGnyUnits iUnitsMet, emGnyUnits iUnitsImp, double iImpConvFact, string iNumFormat, Color iChartColor, string IpspDataFieldName)
        {
            this.ename = iEname;
            // A key missing from either description table gives an empty string, which Description
            // uses to leave out the " for ..." clause.
            this.DescriptionUtilizationChar = libGnyResultCharacteristics.baseUtilizationCharacteristicsDescriptions.ContainsKey(iUtilization) ? libGnyResultCharacteristics.baseUtilizationCharacteristicsDescriptions[iUtilization] : "";
            this.DescriptionStandChar = libGnyResultCharacteristics.baseStandCharacteristicsDescriptions.ContainsKey(iStandChar) ? libGnyResultCharacteristics.baseStandCharacteristicsDescriptions[iStandChar] : "";
            this.enabled = iEnabled;
            this.eutilization = iUtilization;
            this.estandCharacteristic = iStandChar;
            // Units are looked up with no ContainsKey check, unlike the two descriptions above.
            this.unitsMet = gnyLibUnit.asDict[iUnitsMet];
            this.unitsImp = gnyLibUnit.asDict[iUnitsImp];
            this.imperialConversionFactor = iImpConvFact;
            this.numFormat = iNumFormat;
            this.chartColor = iChartColor;
            this.pspDataFieldName = IpspDataFieldName;
        }

        public int index { get { return (int)ename; } }

        public emGnyChars ename { get; set; }

        public string DescriptionUtilizationChar { get; set; }

        public string DescriptionStandChar { get; set; }

        public bool enabled { get; set; }

        public emGnyCharsUtil eutilization { get; set; }

        public string utilization
        {
            get
            {
                // Utilization value 0 gives an empty string, so nameLong then holds just the stand
                // characteristic.
                return (int)eutilization == 0 ? "" : eutilization.ToString();
            }
        }

        public emGnyCharsStand estandCharacteristic { get; set; }

        public string standCharacteristic { get { return estandCharacteristic.ToString(); } }

        public pcGnyUnit unitsMet { get; set; }

        public pcGnyUnit unitsImp { get; set; }

        public double imperialConversionFactor { get; set; }

        public string numFormat { get; set; }

        public Color chartColor { get; set; }

        public string pspDataFieldName { get; set; }

        public string name { get { return ename.ToString(); } }

        /// <summary>
        /// For example, utilization Merch with stand Volume gives "MerchVolume".
        /// </summary>
        public string nameLong { get { return this.utilization + this.standCharacteristic; } }

        public string Description
        {
            get
            {
                // Joins the stand description, an optional " for " plus the utilization
                // description, and a product volume criteria text (only for Merch or Board
                // combined with Volume), then ends with a period.
                return this.DescriptionStandChar
                       + (this.DescriptionUtilizationChar == "" ? "" : " for " + this.DescriptionUtilizationChar)
                       + ((this.eutilization == emGnyCharsUtil.Merch) && (this.estandCharacteristic == emGnyCharsStand.Volume) ? " " + libGnyResultCharacteristics.DescMerchProductVolCriteria : "")
                       + ((this.eutilization == emGnyCharsUtil.Board) && (this.estandCharacteristic == emGnyCharsStand.Volume) ? " " + libGnyResultCharacteristics.DescBoardProductVolCriteria : "")
                       + ".";
            }
        }

        public List<string> GetDescriptionUnit(emUnitType unitType)
        {
            List<string> lret = new List<string>();

            // A Null metric unit gives an empty list.
            if (this.unitsMet.eName != emGnyUnits.Null)
            {
                // Unknown lists both systems only when the two unit objects differ; otherwise it
                // falls through to the final branch and shows the metric label alone.
                if ((unitType == emUnitType.Unknown) && (this.unitsImp != this.unitsMet))
                {
                    lret.Add("[units: metric: " + this.unitsMet.Name + "]");
                    lret.Add("[units: imperial: " + this.unitsImp.Name + "]");
                }
                else if (unitType == emUnitType.Metric)
                {
                    lret.Add("[units: " + this.unitsMet.Name + "]");
                }
                else if (unitType == emUnitType.Imperial)
                {
                    lret.Add("[units: " + this.unitsImp.Name + "]");
                }
                else
                {
                    lret.Add("[units: " + this.unitsMet.Name + "]");
                }
            }
            return lret;
        }

        public string DescriptionTrimmed(emUnitType unitType)
        {
            string sDesc = this.Description;
            // The placeholder is replaced only for Metric or Imperial; Unknown keeps the "(ha|ac)"
            // text.
            if (sDesc.Contains("unit area (ha|ac)"))
            {
                if (unitType == emUnitType.Metric) sDesc = sDesc.Replace("unit area (ha|ac)", "hectare");
                else if (unitType == emUnitType.Imperial) sDesc = sDesc.Replace("unit area (ha|ac)", "acre");
            };
            // Each match skips leading whitespace and greedily captures up to 40 characters that
            // are followed by whitespace or the end, so lines break at the last space that fits.
            var words = Regex.Matches(sDesc, @"\s*(.{1,40})(?=\s|$)")
                   .Cast<Match>()
                   .Select(m => m.Groups[1].Value)
                   .ToList();

            if ((unitType != emUnitType.Unknown) && (this.unitsMet.eName != emGnyUnits.Null))
            {
                // The empty entry becomes a blank line between the wrapped text and the unit
                // labels.
                words.Add("");
                words.AddRange(this.GetDescriptionUnit(unitType));
            }
            return (string.Join(Environment.NewLine, words));
        }
    }
}
