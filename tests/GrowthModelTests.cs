using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using quaveRio;
using Xunit;

namespace daldevelGnyApp.Tests
{
    public class GrowthModelTests
    {
        internal const string PltRs = "3,Y,N,RS,0,17.00,0,2.40,2.40,40,0,0,0,0,0,0,0,0,85";
        const string PltRsThinned = "3,Y,N,RS,0,17.00,0,2.40,2.40,45,0,25,0,0,0,30,0,0,85";

        internal static double[,] RunSGny(string line)
        {
            double[,] t = null;
            new SGnyModel().SGny(line, ref t, ',');
            return t;
        }

        static List<int> Rows(double[,] t)
        {
            return Enumerable.Range(1, t.GetLength(0) - 1).Where(r => t[r, 1] > 0).ToList();
        }

        [Fact]
        public void SGnyPlantedRedSpruceGrowsFrom5To40()
        {
            double[,] t = RunSGny(PltRs);
            List<int> rows = Rows(t);
            Assert.Equal(new double[] { 5, 10, 15, 20, 25, 30, 35, 40 }, rows.Select(r => t[r, 1]));
            for (int i = 1; i < rows.Count; i++)
                Assert.True(t[rows[i], 17] >= t[rows[i - 1], 17]);
            Assert.True(t[rows.Last(), 17] > t[rows[3], 17]);
        }

        [Fact]
        public void SGnyThinningRepeatsTreatmentAgeWithLessBasalArea()
        {
            double[,] t = RunSGny(PltRsThinned);
            List<int> at25 = Rows(t).Where(r => t[r, 1] == 25).ToList();
            Assert.True(at25.Count >= 2);
            Assert.True(t[at25.Last(), 7] < t[at25.First(), 7]);
            Assert.True(t[at25.Last(), 10] < t[at25.First(), 10]);
        }

        [Fact]
        public void HGnyNaturalSugarMapleGivesAgesAndVolumes()
        {
            double[,] t = null;
            new HGnyModel().HGny("1,Y,Y,SM,0,15.00,0,0,0,80,0,0,0,0,0,0,0,0,100", ref t, ',');
            List<int> rows = Rows(t);
            Assert.Equal(80, t[rows.Last(), 1]);
            Assert.True(t[rows.Last(), 16] > t[rows.First(), 16]);
            Assert.True(t[rows.Last(), 17] > 0);
        }

        [Fact]
        public void SGnyImperialInputGivesFeetWhereMetricGivesMetres()
        {
            double[,] m = RunSGny(PltRs);
            double[,] i = RunSGny("3,N,N,RS,0,55.77,0,7.87,7.87,40,0,0,0,0,0,0,0,0,85");
            foreach (int r in Rows(m))
                Assert.Equal(m[r, 13] * 3.28084, i[r, 13], 1);
        }

        [Fact]
        public void SGnyNaturalStartsFromTheNaturalDensityInEitherUnit()
        {
            const string nat = "1,Y,Y,RS,0,17.00,0,0,0,80,0,0,0,0,0,0,0,0,100";
            double[,] m = RunSGny(nat);
            double[,] i = RunSGny("1,N,Y,RS,0,55.77,0,0,0,80,0,0,0,0,0,0,0,0,100");
            Assert.InRange(m[1, 10] / i[1, 10], 2.46, 2.48);

            SGnyModel s = new SGnyModel();
            s.setControlParameterWith2022ModelUpdates();
            double[,] t = null;
            s.SGny(nat, ref t, ',');
            Assert.NotEqual(m[1, 10], t[1, 10]);
        }

        [Fact]
        public void HGnyImperialSecondThinTriggersAtTheSameDiameter()
        {
            double[,] m = null, i = null;
            new HGnyModel().HGny("1,Y,Y,SM,0,17.00,0,0,0,100,0,0,0,18,24,30,30,0,100", ref m, ',');
            new HGnyModel().HGny("1,N,Y,SM,0,55.77,0,0,0,100,0,0,0,7.087,9.449,30,30,0,100", ref i, ',');
            Assert.Equal(Rows(m).Select(r => m[r, 1]), Rows(i).Select(r => i[r, 1]));
        }

        [Fact]
        public async Task HGnyWithoutSiteIndexEndsWithNoRows()
        {
            double[,] t = null;
            Task run = Task.Run(() => new HGnyModel().HGny("1,Y,Y,SM,0,0,0,0,0,80,0,0,0,0,0,0,0,0,100", ref t, ','));
            Assert.Same(run, await Task.WhenAny(run, Task.Delay(10000)));
            Assert.Empty(Rows(t));
        }

        [Fact]
        public void LandCapabilityStandsForItsSiteIndex()
        {
            double[,] lc = RunSGny("3,Y,Y,RS,6,0,0,0,0,60,0,0,0,0,0,0,0,0,100");
            double[,] si = RunSGny("3,Y,Y,RS,0,17.06,0,0,0,60,0,0,0,0,0,0,0,0,100");
            Assert.Equal(si.Cast<double>(), lc.Cast<double>());

            double[,] hlc = null, hsi = null;
            new HGnyModel().HGny("1,Y,Y,SM,3,0,0,0,0,80,0,0,0,0,0,0,0,0,100", ref hlc, ',');
            new HGnyModel().HGny("1,Y,Y,SM,0,17.20,0,0,0,80,0,0,0,0,0,0,0,0,100", ref hsi, ',');
            Assert.Equal(hsi.Cast<double>(), hlc.Cast<double>());
        }
    }
}
