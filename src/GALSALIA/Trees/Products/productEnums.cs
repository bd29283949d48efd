/*
 * Declares the enumerations for tree products: product names, groups and subgroups, destination
 * mill, assignment method, unit names and unit systems. None sets explicit values, so members are
 * numbered from zero in the order listed, and reordering them changes each member's number.
 */
namespace GALSALIA.Trees.Products
{
    public enum emProductNames
    {
        SwLogs,
        SwStud,
        SwPulp,
        S2Pulp,
        PiLogs,
        PiPulp,
        PoPulp,
        HwLogs,
        HwPulp,
        HwVeneer,
        EhLogs
    }

    public enum emProductGroups
    {
        sawlog,
        pulp
    }

    public enum emProductSubGroups
    {
        log,
        stud,
        pulp,
        veneer
    }

    public enum emProductDestinationMill
    {
        /// <summary>
        /// The only member, so it is also the value default(emProductDestinationMill) gives.
        /// </summary>
        Unknown
    }

    public enum emProductAssignmentMethod
    {
        StrictLogLength_BaseLength,
        StrictLogLength_MaxValueLength,
        StrictLogLength_MaxLength,
        StrictLogLength_MinLength,
        VeryLogLengthToMinamizeWaste,
        VeryLogLengthToMaximizeValue,
        MixedStrictDynamicMinWaste,
        MixedStrictDynamicMaxValue
    }

    public enum emUnitNames
    {
        feet,
        meters
    }

    public enum emUnitSystems
    {
        imperial,
        metric
    }
}
