/*
 * Helpers that read rectangular double arrays by column or by row, find the row holding a column's
 * largest value, turn a jagged sequence into a padded 2-D array and map enum values to columns.
 * Column and row reads go through GetColumn and GetRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GnyAppBase
{
    internal static class MiscExtensions
    {
        /// <summary>
        /// Each emGnyChars value, cast to int, is used as a column index, so every value of that
        /// enum must be below the source's column count or GetColumn throws.
        /// </summary>
        public static Dictionary<emGnyChars, List<double>> ToGnyCharDict(this double[,] source)
        {
            var d = new Dictionary<emGnyChars, List<double>>();

            foreach (emGnyChars e in Enum.GetValues(typeof(emGnyChars)))
            {
                d.Add(e, source.GetColumn((int) e).ToList());
            }

            return d;
        }
        public static double Pow(this double value, double exponent)
        {
            return Math.Pow(value, exponent);
        }
        public static T[,] To2DArray<T>(this IEnumerable<IEnumerable<T>> source)
        {
            var A = source.Select(x => x.ToArray()).ToArray();
            // The width is the longest row, and shorter rows are left with default(T) at the end.
            // For example, {{1,2},{3}} becomes a 2×2 array with 0 at [1,1]. An empty source makes
            // Max throw.
            var B = new T[A.Length, A.Max(x => x.Length)];
            for (var i = 0; i < A.Length; i++)
            {
                for (var j = 0; j < A[i].Length; j++)
                {
                    B[i, j] = A[i][j];
                }

            }
            return B;
        }
        public static double[] GetColumn(this double[,] source, int columnNumber)
        {
            return Enumerable.Range(0, source.GetLength(0))
                             .Select(x => source[x, columnNumber])
                             .ToArray();
        }
        public static double[] GetRow(this double[,] source, int rowNumber)
        {
            return Enumerable.Range(0, source.GetLength(1))
                             .Select(x => source[rowNumber, x])
                             .ToArray();
        }
        public static int GetRowIndexOfMaxValue(this double[,] source, int columnNumber)
        {
            var col = source.GetColumn(columnNumber).ToList();
            // IndexOf returns the first match, so a tie picks the earliest row. An array with no
            // rows makes Max throw.
            return col.IndexOf(col.Max());
        }
        /// <summary>
        /// Returns a 1×n copy of the first row whose value in the column is highest. For example,
        /// column values 3, 7, 7 select row 1.
        /// </summary>
        public static double[,] FilterRowsByMaxValueOfSpecfiedColumn(this double[,] source, int columnNumber)
        {
            var col = source.GetColumn(columnNumber).ToList();
            var index = col.IndexOf(col.Max());
            var row = source.GetRow(index);
            var a = new double[1, row.Length];
            for (var x = 0; x < row.Length; x++)
                a[0, x] = row[x];
            return a;
        }
    }
}
