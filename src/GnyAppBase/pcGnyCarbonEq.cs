/*
 * Defines the per-species coefficient sets that the live biomass equations read. A Lambert set
 * holds the multiplier and the DBH and height exponents for one above-ground component. A Li set
 * holds coefficients for total root biomass and for its fine-root proportion. pcGnyCarbonEq
 * bundles one Lambert set each for bark, branches, foliage and wood with a single root set and the
 * species identifiers. All parameter sets are fixed at construction.
 */
namespace GnyAppBase
{
    /// <summary>
    /// Parameters for the live tree biomass equation (multiplier, DBH and height coefficients)
    /// </summary>
    public class pcGnyCarbonEqLambertParameterSet
    {
        public pcGnyCarbonEqLambertParameterSet(double b1, double b2, double b3)
        {
            this.B1 = b1;
            this.B2 = b2;
            this.B3 = b3;
        }

        /// <summary>
        /// Multiplier
        /// </summary>
        public double B1 { get; private set; }

        /// <summary>
        /// DBH coefficient
        /// </summary>
        public double B2 { get; private set; }

        /// <summary>
        /// Height coefficient
        /// </summary>
        public double B3 { get; private set; }
    }

    /// <summary>
    /// Parameters for live tree below ground biomass fraction model
    /// </summary>
    public class pcGnyCarbonEqLiParameterSet
    {
        public pcGnyCarbonEqLiParameterSet(double a_r, double b_r, double c_r, double d_r, double e_r)
        {
            this.A_r = a_r;
            this.B_r = b_r;
            this.C_r = c_r;
            this.D_r = d_r;
            this.E_r = e_r;
        }

        /// <summary>
        /// A_r and B_r give total root biomass as a power of above-ground biomass. C_r, D_r and E_r
        /// give the fine-root proportion as C_r + D_r·e^(E_r·root biomass).
        /// </summary>
        public double A_r { get; private set; }
        public double B_r { get; private set; }
        public double C_r { get; private set; }
        public double D_r { get; private set; }
        public double E_r { get; private set; }
    }

    /// <summary>
    /// Parameters for calculation of live tree carbon
    /// </summary>
    public class pcGnyCarbonEq
    {
        public pcGnyCarbonEq(string species, string speciesCode, string gnyModelSppCode, 
            pcGnyCarbonEqLambertParameterSet bark, 
            pcGnyCarbonEqLambertParameterSet branches, 
            pcGnyCarbonEqLambertParameterSet foliage, 
            pcGnyCarbonEqLambertParameterSet wood,
            pcGnyCarbonEqLiParameterSet roots, 
            double softwood,
            double hardwood)
        {
            this.Species = species;
            this.SpeciesCode = speciesCode;
            this.GnyModelSppCode = gnyModelSppCode;
            this.Bark = bark;
            this.Branches = branches;
            this.Foliage = foliage;
            this.Wood = wood;
            this.Roots = roots;
            this.Softwood = softwood;
            this.Hardwood = hardwood;
        }

        public string Species { get; set; }
        public string SpeciesCode { get; set; }
        public string GnyModelSppCode { get; set; }

        /// <summary>
        /// The parameter sets have private setters and stay fixed after construction, while the
        /// identifiers, Softwood and Hardwood remain publicly settable.
        /// </summary>
        public pcGnyCarbonEqLambertParameterSet Bark { get; private set; }
        public pcGnyCarbonEqLambertParameterSet Branches { get; private set; }
        public pcGnyCarbonEqLambertParameterSet Foliage { get; private set; }
        public pcGnyCarbonEqLambertParameterSet Wood { get; private set; }
        public pcGnyCarbonEqLiParameterSet Roots { get; private set; }

        public double Softwood { get; set; }
        public double Hardwood { get; set; }

    }
}
