using System.Collections.Generic;
using System.Linq;

namespace GALSALIA.Trees
{
    /// <summary>
    /// A short piece of the stem; sectionID is its index in the tree's section list.
    /// </summary>
    public class treeSection
    {
        public int sectionID;
        public double lengthM;
        public double bottomDiameterIbCm;
        public double topDiameterIbCm;
        public double volumeibM3;
    }

    public class treeSectionCollection : List<treeSection>
    {
        public double SumLength { get { return this.Sum(s => s.lengthM); } }

        /// <summary>
        /// Length from the first section up to the first section whose top is below the given inside bark diameter.
        /// </summary>
        public double SumLengthToMinDiam(double minDiamCm)
        {
            // Stops at the first section under the limit, so later sections are not counted even
            // if they are wider. An empty collection gives 0.
            return this.TakeWhile(s => s.topDiameterIbCm >= minDiamCm).Sum(s => s.lengthM);
        }

        public double SumLengthInSectionRange(int iStartSection, int iEndSection)
        {
            // Both ends are inclusive, and sections are matched on sectionID rather than list
            // position.
            return this.Where(s => s.sectionID >= iStartSection && s.sectionID <= iEndSection).Sum(s => s.lengthM);
        }

        /// <summary>
        /// Index of the section in which the given length, measured from the first section, ends.
        /// </summary>
        public int GetSectionIdOfSpecificCulmLengthFromFirstSection(double lengthM)
        {
            double culmLength = 0;
            foreach (treeSection s in this)
            {
                culmLength += s.lengthM;
                // A length landing exactly on a boundary returns the lower section: with 1 m
                // sections, 2.0 returns the second section's ID.
                if (culmLength >= lengthM)
                    return s.sectionID;
            }
            // Beyond the total length this returns Count - 1 as a list position. An empty
            // collection gives -1.
            return this.Count - 1;
        }
    }
}
