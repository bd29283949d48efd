namespace GALSALIA.Trees
{
    /// <summary>
    /// Structure for crown width parameters; b0, c1 and c2 are null where the equation has no such term.
    /// </summary>
    public class crownWidthParameters
    {
        public string spp;
        /// <summary>
        /// Species whose coefficients this row repeats unchanged; null on a species' own row.
        /// </summary>
        public string subst_spp;
        public double a0;
        public double a1;
        public double? b0;
        public double b1;
        public double c0;
        public double? c1;
        public double? c2;
    }
}
