/*
 * Computes a tree's total volume from DBH, height and the species' Honer parameters. Merchantable
 * volume is then that total times a quadratic in a ratio R, built from top diameter, scaled DBH
 * and stump height, and clamped to the range 0 to total.
 */
using System;

namespace GALSALIA.Trees
{
    /// <summary>
    /// Metric Honer (1967) tree volumes in m3 per tree, as SGnyModel.VOLUME computes them per stand.
    /// </summary>
    public class HonerVolumeCalculation
    {
        public double CalculateHonerVolume(double dbhCm, double htM, string spp)
        {
            if (dbhCm <= 0 || htM <= 0)
                return 0;
            // spp must be a key of honerParmsDict, or the indexer throws KeyNotFoundException;
            // non-positive DBH or height returns 0 before this lookup.
            honerParameters p = libHonerParameters.honerParmsDict[spp];
            return 0.0043891 * Math.Pow(dbhCm, 2) * Math.Pow(1 - 0.04365 * p.ATAPER, 2) / (p.ATVOL + 0.3048 * (p.BTVOL / htM));
        }

        public double CalculateHonerMerchVolume(double dbhCm, double htM, string spp, double stumpHtM, double topDibCm)
        {
            double totVol = CalculateHonerVolume(dbhCm, htM, spp);
            if (totVol <= 0)
                return 0;
            honerParameters p = libHonerParameters.honerParmsDict[spp];
            double R = Math.Pow(topDibCm / (dbhCm * (1 - 0.04365 * p.ATAPER)), 2) * (1 + stumpHtM / htM);
            double merVol = totVol * (p.AMVOL + p.BMVOL * R + p.CMVOL * Math.Pow(R, 2));
            return Math.Max(0, Math.Min(merVol, totVol));
        }
    }
}
