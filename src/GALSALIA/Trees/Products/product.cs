/*
 * Ties one product's definition to the merchantable stem sections it is cut from and to the logs
 * assigned to it, exposing the definition's limits and summaries of those logs. Every result
 * summary returns 0 while result is null, so callers may read them before any log is assigned.
 * LengthMaxPotentialWithinSectionRange checks any section list by ID range and diameter limits.
 * GetCountByLogLength tallies assigned logs by whole feet, and NameStr builds a metric or imperial
 * caption from the same limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALSALIA.Trees.Products
{
    /// <summary>
    /// A product of a tree's merchantable stem: its definition and the logs (result) assigned to it.
    /// </summary>
    public class product
    {
        public ProductDefinition definition;
        public treeSectionCollection merchSections;
        public productResultCollection result;
        public DateTime keyVarTimeStamp;

        public product(ProductDefinition iDefinition, treeSectionCollection iMerchSections)
        {
            definition = iDefinition;
            merchSections = iMerchSections;
            keyVarTimeStamp = DateTime.Now;
        }

        public emProductNames Name { get { return definition.name; } }
        public emProductGroups Group { get { return definition.group; } }
        public emProductSubGroups SubGroup { get { return definition.subgroup; } }
        public double MinTopDiamCm { get { return definition.minTopDiamCm; } }
        public double MaxButDiamCm { get { return definition.maxButDiamCm; } }
        public double BasePriceDollarsM3 { get { return definition.basePriceDollarsM3; } }
        public ProductLengthDefinitions LengthDef { get { return definition.lengthDef; } }
        public double MinDiffBtLogLengths { get { return LengthDef.minDiffBtLogLengths; } }

        public double LengthUsed { get { return result == null ? 0 : result.sumLength; } }
        public double SumVolumeIb { get { return result == null ? 0 : result.sumVolumeIb; } }
        public double TotalValue_dollars { get { return result == null ? 0 : result.sumValueDollars; } }
        public int lastSectionAssignedToProductResult { get { return result == null ? 0 : result.prodSectionEndIndex; } }

        public double LengthUsedInSectionRange(int iStartSection, int iEndSection)
        {
            return result == null ? 0 : result.sumLengthInSectionRange(iStartSection, iEndSection);
        }

        /// <summary>
        /// Length of the sections within the range whose diameters fit this product's top and butt limits.
        /// </summary>
        public double LengthMaxPotentialWithinSectionRange(int iStartSection, int iEndSection, treeSectionCollection iSections)
        {
            // A section counts only if its ID is inside the inclusive range, its top is at least
            // the minimum top and its bottom is at most the maximum butt; with no match the sum is
            // 0.
            return iSections.Where(s => s.sectionID >= iStartSection && s.sectionID <= iEndSection
                && s.topDiameterIbCm >= MinTopDiamCm && s.bottomDiameterIbCm <= MaxButDiamCm).Sum(s => s.lengthM);
        }

        /// <summary>
        /// Count of this product's logs by log length (no trim) in whole feet.
        /// </summary>
        public Dictionary<int, int> GetCountByLogLength()
        {
            Dictionary<int, int> output = new Dictionary<int, int>();
            if (result != null)
            {
                foreach (productResult res in result)
                {
                    // Trim is removed before converting metres to feet and rounding, e.g. a 5.03 m
                    // target with 0.15 m trim gives 4.88 * 3.28084 = 16.01, so the log counts
                    // under 16.
                    int lengthFt = (int)Math.Round((res.targetLoglength - LengthDef.trimLength) * 3.28084);
                    output[lengthFt] = output.ContainsKey(lengthFt) ? output[lengthFt] + 1 : 1;
                }
            }
            return output;
        }

        /// <summary>
        /// Caption of the product, e.g. "RS SwLogs" with its top and butt diameter limits.
        /// </summary>
        public string NameStr(emUnitSystems sys, treeSpecies spp, bool withCriteria)
        {
            string output = (spp == null ? "" : spp.code + " ") + Name.ToString();
            if (withCriteria)
            {
                // Imperial divides centimetres by 2.54, e.g. a 20.32 cm top limit prints as "8in";
                // metric multiplies by 1.
                double diamConv = sys == emUnitSystems.imperial ? 1 / 2.54 : 1;
                string unit = sys == emUnitSystems.imperial ? "in" : "cm";
                // The butt part is left out when MaxButDiamCm is 1000 or more, so only real butt
                // limits appear in the caption.
                output += "\n(" + (MinTopDiamCm * diamConv).ToString("0.#") + unit + " top"
                    + (MaxButDiamCm < 1000 ? ", " + (MaxButDiamCm * diamConv).ToString("0.#") + unit + " butt" : "") + ")";
            }
            return output;
        }
    }
}
