/*
 * Checks how a tree's stem is cut into products: BuiltTree compiles the merchantable sections of a
 * tree and then builds its product set with a chosen assignment method, which the tests inspect
 * for volume totals, log lengths and report tables. The remaining tests cover the per-species
 * product definitions, their JSON round trip and equality of length definitions.
 */
using System.Data;
using System.Linq;
using GALSALIA.Trees;
using GALSALIA.Trees.Products;
using Xunit;

namespace daldevelGnyApp.Tests
{
    public class ProductTests
    {
        /// <summary>
        /// Sections must compile before products can be built, so both steps are asserted in that
        /// order; the method is set between them because BuildProducts uses it.
        /// </summary>
        static Tree BuiltTree(double dbhCm, double htM, emProductAssignmentMethod method)
        {
            Tree t = new Tree("RS", dbhCm, htM, 0);
            Assert.True(t.CompileSectionsMerch);
            t.Products.AssignmentMethod = method;
            Assert.True(t.BuildProducts);
            return t;
        }

        [Fact]
        public void RedSpruceProductsAddUpToTheMerchantableVolume()
        {
            productSet p = BuiltTree(30, 20, emProductAssignmentMethod.MixedStrictDynamicMaxValue).Products;
            Assert.True(p.merchLengthM > 8);
            Assert.True(p.totalMerchVolIbLog > 0);
            // Pulp, stud, log and waste volumes must add up to the merchantable inside-bark volume
            // to nine decimal places.
            Assert.Equal(p.merchVolumeIb, p.totalMerchVolIbPlp + p.totalMerchVolIbStd + p.totalMerchVolIbLog + p.totalMerchVolIbWst, 9);
            Assert.True(p.totalValueDollars > 0);
            product logs = p.productDict[emProductNames.SwLogs];
            // The first log starts at section 0 and targets its base length plus trim.
            Assert.Equal(0, logs.result[0].prodSectionStartIndex);
            Assert.Equal(logs.LengthDef.baseLength + logs.LengthDef.trimLength, logs.result[0].targetLoglength, 9);
        }

        [Fact]
        public void ShortStemGoesTheDynamicPath()
        {
            // A 14 cm, 10 m tree has under 8 m of merchantable stem, yields no logs and falls back
            // to the combination search, which must find at least one combination and use some
            // volume.
            productSet p = BuiltTree(14, 10, emProductAssignmentMethod.MixedStrictDynamicMaxValue).Products;
            Assert.True(p.merchLengthM < 8);
            Assert.True(p.productAllocStats.combinationsFound > 0);
            Assert.True(p.totalMerchVolIbUtilized > 0);
            Assert.Equal(0, p.totalMerchVolIbLog);
        }

        [Fact]
        public void StrictLogLengthGivesLogsOfOneLengthAndRebuildsOnChange()
        {
            Tree t = BuiltTree(30, 20, emProductAssignmentMethod.MixedStrictDynamicMaxValue);
            // Taken before switching methods so the strict rebuild can be shown to change the
            // log-length summary.
            string mixed = t.Products.GetCountByLogLengthSummary(emProductSubGroups.log);
            t.Products.AssignmentMethod = emProductAssignmentMethod.StrictLogLength_BaseLength;
            Assert.True(t.BuildProducts);
            foreach (product p in t.Products.Where(p => p.result != null && p.result.Count > 0))
                Assert.Equal(new[] { (int)System.Math.Round(p.LengthDef.baseLength * 3.28084) }, p.GetCountByLogLength().Keys);
            Assert.NotEqual(mixed, t.Products.GetCountByLogLengthSummary(emProductSubGroups.log));
        }

        [Fact]
        public void EachSpeciesGetsItsProducts()
        {
            // Product lists are fixed per species code and in this order, for example RS gets
            // logs, stud and pulp while TA gets only PoPulp.
            Assert.Equal(new[] { emProductNames.SwLogs, emProductNames.SwStud, emProductNames.SwPulp }, libProductDefinitions.getProductDef("RS").prodDefs.Select(d => d.name).ToArray());
            Assert.Equal(new[] { emProductNames.SwStud, emProductNames.SwPulp }, libProductDefinitions.getProductDef("BF").prodDefs.Select(d => d.name).ToArray());
            Assert.Equal(new[] { emProductNames.PoPulp }, libProductDefinitions.getProductDef("TA").prodDefs.Select(d => d.name).ToArray());
            Assert.Equal(new[] { emProductNames.HwLogs, emProductNames.HwPulp }, libProductDefinitions.getProductDef("SM").prodDefs.Select(d => d.name).ToArray());
        }

        [Fact]
        public void ReportTotalRowIsTheSumOfItsRows()
        {
            DataTable dt = BuiltTree(30, 20, emProductAssignmentMethod.MixedStrictDynamicMaxValue).Products.rptLogs_ProductBylength("vol_ib", emUnitSystems.metric);
            DataRow total = dt.Rows[dt.Rows.Count - 1];
            Assert.Equal("Total", total[0]);
            // The first row is skipped and the last is the total, so Skip(1).Take(Count - 2)
            // covers the rows in between; each column's total must equal their sum.
            for (int c = 1; c < dt.Columns.Count; c++)
                Assert.Equal(dt.Rows.Cast<DataRow>().Skip(1).Take(dt.Rows.Count - 2).Sum(r => (double)r[c]), (double)total[c], 9);
            // The Total column must equal the sum of the value columns between the label column
            // and itself.
            Assert.Equal(Enumerable.Range(1, dt.Columns.Count - 2).Sum(c => (double)total[c]), (double)total["Total"], 9);
        }

        [Fact]
        public void ProductDefinitionSurvivesJsonExport()
        {
            ProductDefinition d = libProductDefinitions.getProductDef("RS").prodDefs[1];
            // Rebuilt from its own export object, the definition must keep name, subgroup,
            // diameter limits to two decimals, length options and base price.
            ProductDefinition back = new ProductDefinition(d.getAsJsonExportObject());
            Assert.Equal(d.name, back.name);
            Assert.Equal(d.subgroup, back.subgroup);
            Assert.Equal(d.minTopDiamCm, back.minTopDiamCm, 2);
            Assert.Equal(d.maxButDiamCm, back.maxButDiamCm, 2);
            Assert.Equal(d.lengthDef.lengthOptionsFt(true), back.lengthDef.lengthOptionsFt(true));
            Assert.Equal(d.basePriceDollarsM3, back.basePriceDollarsM3);
        }

        [Fact]
        public void LengthDefinitionsCompareTheirLengthOptions()
        {
            // Two definitions that differ only in length options, {8} versus {8, 10}, must compare
            // unequal through ==, != and both Equals overloads.
            var a = new ProductLengthDefinitions(emUnitNames.feet, 8, 0.5, new double[] { 8 }, null);
            var b = new ProductLengthDefinitions(emUnitNames.feet, 8, 0.5, new double[] { 8, 10 }, null);
            Assert.True(a == new ProductLengthDefinitions(emUnitNames.feet, 8, 0.5, new double[] { 8 }, null));
            Assert.True(a != b);
            Assert.False(a.Equals(b));
            Assert.False(a.Equals((object)b));
        }
    }
}
