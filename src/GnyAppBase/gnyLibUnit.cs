/*
 * Keeps a fixed table of measurement units. Each entry pairs an emGnyUnits value with a Metric,
 * Imperial or Null unit type and with short and long display names. The table is offered as an
 * ordered list and as a dictionary keyed by the enum value. In the list, the metric and imperial
 * forms of a quantity sit next to each other.
 */
using System.Collections.Generic;
using System.Linq;

namespace GnyAppBase {
    public class pcGnyUnit {
        /// <summary>
        /// Only stores its arguments; nothing checks that the names are non-empty or that the enum
        /// value is unique.
        /// </summary>
        public pcGnyUnit(emGnyUnits iunit, emUnitType unitType, string name, string nameLong, string description) {
            eName = iunit;
            UnitType = unitType;
            Name = name;
            NameLong = nameLong;
            Description = description;
        }
        public emGnyUnits eName { get; set; }
        public string Name { get; set; }
        public string NameLong { get; set; }
        public emUnitType UnitType { get; set; }
        public string Description { get; set; }
    }

    public static class gnyLibUnit {
        /// <summary>
        /// The first entry stands for emGnyUnits.Null and has empty strings. The yrs and % entries
        /// are also typed Null, and the board-foot units appear only as Imperial. Every Description
        /// is empty.
        /// </summary>
        public static List<pcGnyUnit> asList = new List<pcGnyUnit>
        {
            new pcGnyUnit(emGnyUnits.Null, emUnitType.Null, "", "", ""),

            new pcGnyUnit(emGnyUnits.yrs, emUnitType.Null, "yrs",
            "years", ""),

            new pcGnyUnit(emGnyUnits.m, emUnitType.Metric, "m", 
            "meters", ""),
            new pcGnyUnit(emGnyUnits.ft, emUnitType.Imperial, "ft",
            "feet", ""),

            new pcGnyUnit(emGnyUnits.stems_ha, emUnitType.Metric, "stems/ha", 
            "stems/hectare", ""),
            new pcGnyUnit(emGnyUnits.stems_ac, emUnitType.Imperial, "stems/ac", 
            "stems/acre", ""),

            new pcGnyUnit(emGnyUnits.cm, emUnitType.Metric, "cm",
            "centimeter", ""),
            new pcGnyUnit(emGnyUnits.@in, emUnitType.Imperial, "in",
            "inch", ""),

            new pcGnyUnit(emGnyUnits.m2_ha, emUnitType.Metric, "m²/ha", 
            "square meters / hectare", ""),
            new pcGnyUnit(emGnyUnits.ft2_ac, emUnitType.Imperial, "ft²/ac", 
            "square feet / acre", ""),

            new pcGnyUnit(emGnyUnits.m3_ha, emUnitType.Metric, "m³/ha", 
            "cubic meters / hectare", ""),
            new pcGnyUnit(emGnyUnits.ft3_ac, emUnitType.Imperial, "ft³/ac", 
            "cubic feet / acre", ""),

            new pcGnyUnit(emGnyUnits.fbm_ac, emUnitType.Imperial, "fbm/ac",
            "board feet / acre", ""),
            new pcGnyUnit(emGnyUnits.mfbm_ac, emUnitType.Imperial, "mfbm/ac", 
            "thousands of board feet / acre", ""),

            new pcGnyUnit(emGnyUnits.m3_ha_yr, emUnitType.Metric, "m³/ha/yr", 
            "cubic meters / hectare / year", ""),
            new pcGnyUnit(emGnyUnits.ft3_ac_yr, emUnitType.Imperial, "ft³/ac/yr", 
            "cubic feet / acre / year", ""),

            new pcGnyUnit(emGnyUnits.fbm_ac_yr, emUnitType.Imperial, "fbm/ac/yr",
            "board feet / acre / year", ""),
            new pcGnyUnit(emGnyUnits.mfbm_ac_yr, emUnitType.Imperial, "mfbm/ac/yr", 
            "thousands of board feet / acre / year", ""),

            new pcGnyUnit(emGnyUnits.pct, emUnitType.Null, "%", 
            "percent", ""),

            new pcGnyUnit(emGnyUnits.odt_ha, emUnitType.Metric, "odt/ha",
            "oven dry tonnes/hectare", ""),
            new pcGnyUnit(emGnyUnits.odt_ac, emUnitType.Imperial, "odt/ac", 
            "oven dry tonnes/acre", ""),

            new pcGnyUnit(emGnyUnits.tc_ha, emUnitType.Metric, "tc/ha",
            "tonnes carbon/hectare", ""),
            new pcGnyUnit(emGnyUnits.tc_ac, emUnitType.Imperial, "tc/ac",
            "tonnes carbon/acre", ""),
        };
        /// <summary>
        /// Built from asList during static initialization, which relies on asList being declared
        /// above it. A duplicated eName in the list would make ToDictionary throw when the class is
        /// first used. Asking for an enum value that is not in the list throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<emGnyUnits, pcGnyUnit> asDict = asList.ToDictionary(x => x.eName, x => x);
    }
}
