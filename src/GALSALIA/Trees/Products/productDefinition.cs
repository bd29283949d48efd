using System;
using System.Collections.Generic;
using System.Linq;

namespace GALSALIA.Trees.Products
{
    //the productDefinition class (class type), is a "type of product" definition. For example - hardwood sawlog
    public class ProductDefinition
    {
        public emProductNames name;              
        public emProductGroups group;                //sawlog,pulp,firewood,bolt, veneer, etc.
        public emProductSubGroups subgroup;                //log, stud, firewood, bolt, pulp, etc.
        /// <summary>
        /// Order of preference within a species set, as assigned by libProductDefinitions.
        /// </summary>
        public int priorityIndex;
        public double minTopDiamCm;
        public double maxButDiamCm;
        public ProductLengthDefinitions lengthDef;
        public emProductDestinationMill destinationMill;
        /// <summary>
        /// Price per cubic metre of inside-bark volume; productResult multiplies it by volumeibM3.
        /// </summary>
        public double basePriceDollarsM3;

        public ProductDefinition()
        {
            
        }
        public ProductDefinition(ProductDefinitionJson iDefJson)
        {
            // On a failed parse, Enum.TryParse leaves the field at the enum's zero value and no
            // error is raised; matching is case-sensitive.
            Enum.TryParse(iDefJson.name, out name);
            Enum.TryParse(iDefJson.group, out group);
            Enum.TryParse(iDefJson.subgroup, out subgroup);
            priorityIndex = iDefJson.priorityIndex;
            // JSON holds inches and this class holds cm, e.g. 3.5 in becomes 8.89 cm.
            minTopDiamCm = iDefJson.minTopDiamIn * 2.54;
            // Any butt limit above 1000 in is read as the 9999 no-limit value; otherwise 20 in
            // becomes 50.8 cm.
            maxButDiamCm = iDefJson.maxButDiamIn > 1000 ? 9999 : iDefJson.maxButDiamIn * 2.54;
            // Trim comes in inches and is passed in feet, then stored in metres: 6 in becomes 0.5
            // ft, then 0.1524 m. The premium list is always passed as an array, so it replaces the
            // default list even when empty. Null lists throw at ToArray.
            lengthDef = new ProductLengthDefinitions(emUnitNames.feet,
                iDefJson.logBaseLengthFt, iDefJson.logTrimLengthIn * (1 / 12.0),
                iDefJson.logLengthOptionsFt.ToArray(), iDefJson.logLengthOptionsPricePremiumsInDollars.ToArray());
            Enum.TryParse(iDefJson.destinationMill, out destinationMill);
            basePriceDollarsM3 = iDefJson.basePriceDollarsM3;
        }

        /// <summary>
        /// Reverses the import conversions with rounding, so a round trip is not exact. A price of
        /// 44.14621225498852 exports as 44.15. A 16 ft base goes 4.8768 m then 16.0 ft. Length
        /// options are exported without trim.
        /// </summary>
        public ProductDefinitionJson getAsJsonExportObject()
        {
            return new ProductDefinitionJson()
            {
                name            = name.ToString(),
                group           = group.ToString(),
                subgroup        = subgroup.ToString(),
                priorityIndex   = priorityIndex,
                minTopDiamIn    = Math.Round(minTopDiamCm * (1 / 2.54),2),
                maxButDiamIn    = maxButDiamCm > 1000 ? 9999 : Math.Round(maxButDiamCm * (1 / 2.54), 2),
                logBaseLengthFt = Math.Round(lengthDef.baseLength * 3.28084,1),
                logTrimLengthIn = Math.Round(lengthDef.trimLength * (1 / 0.0254),1),
                logLengthOptionsFt = lengthDef.lengthOptionsFt(false),
                logLengthOptionsPricePremiumsInDollars = lengthDef.lengthOptionsPricePremium,
                destinationMill = destinationMill.ToString(),
                basePriceDollarsM3 = Math.Round(basePriceDollarsM3,2)
            };
        }


    }
    /// <summary>
    /// Units are fixed by the field names: inches for diameters and trim, feet for lengths.
    /// Premiums are passed through without conversion.
    /// </summary>
    public class ProductDefinitionJson
    {
        public string name;
        public string group;
        public string subgroup;
        public int priorityIndex;
        public double minTopDiamIn;
        public double maxButDiamIn;
        public double logBaseLengthFt;
        public double logTrimLengthIn;
        /// <summary>
        /// Lists start empty so a newly constructed instance converts without null lists.
        /// </summary>
        public List<double> logLengthOptionsFt = new List<double>();
        public List<double> logLengthOptionsPricePremiumsInDollars = new List<double>();
        public string destinationMill;
        public double basePriceDollarsM3;
    }

    /// <summary>
    /// All lengths are held in metres. Premiums are held as given and match _lengthOptions by
    /// index.
    /// </summary>
    public class ProductLengthDefinitions
    {
        //length options, stored in meters
        public double baseLength;
        public double trimLength;
        private List<double> _lengthOptions = new List<double>();       //the length of each differnet log; the trim needs to be added at run time
        private List<double> _lengthOptionsPricePremium = new List<double>();       //the relative price of each length option, the higher, the more the log is worth per volume

        public ProductLengthDefinitions()
        {

        }
        public ProductLengthDefinitions(emUnitNames units, double iBaseLength, double iTrimLength, double[] iLengthOptions, double[] iLengthOptionsPricePremium_DollarsPerCubicMeter)        
        {
            // Only feet are converted; any other unit is taken as metres unchanged.
            double conversionFactor = 1.0;
            if (units == emUnitNames.feet)
            {
                conversionFactor = 1 / 3.28084;
                // convert source units from feet to meters
            }

            baseLength = iBaseLength * conversionFactor;
            trimLength = iTrimLength * conversionFactor;


            _lengthOptions = new List<double>();
            foreach(double curLength in iLengthOptions)
            {
                _lengthOptions.Add(curLength * conversionFactor);
            }
            //now handle the optional price premium
            if(iLengthOptionsPricePremium_DollarsPerCubicMeter != null)
            {
                _lengthOptionsPricePremium = new List<double>();
                foreach(double curLengthprice in iLengthOptionsPricePremium_DollarsPerCubicMeter)
                {
                    // conversion factor is not applied to price premium!!!!
                    _lengthOptionsPricePremium.Add(curLengthprice);
                }
            }
        }

        /// <summary>
        /// Metres; with trim, 16 ft + 0.5 ft gives 4.8768 + 0.1524 = 5.0292 m.
        /// </summary>
        public List<double> lengthOptions(bool iUseTrim)
        {
            List<double> output = new List<double>();
            foreach(double curLength in _lengthOptions)
            {
                if(iUseTrim)
                {
                    output.Add(curLength + trimLength);
                }
                else
                {
                    output.Add(curLength);
                }
            }
            return output;
        }
        /// <summary>
        /// Feet rounded to one decimal; 10 ft with a 4 in trim gives 10.3.
        /// </summary>
        public List<double> lengthOptionsFt(bool iUseTrim)
        {
            List<double> output = new List<double>();
            foreach (double curLength in _lengthOptions)
            {
                if (iUseTrim)
                {
                    output.Add( Math.Round( ( curLength + trimLength) * 3.28084,1));
                }
                else
                {
                    output.Add(Math.Round( curLength * 3.28084,1));
                }
            }
            return output;
        }

        public List<double> lengthOptionsPricePremium
        {
            get { return _lengthOptionsPricePremium; }
        }

        /// <summary>
        /// In metres without trim; 0 when there are no options.
        /// </summary>
        public double max
        {
            get
            {
                if(_lengthOptions != null && _lengthOptions.Count > 0)
                {
                    return _lengthOptions.Max();
                }
                else
                {
                    return 0;
                }
            }
        }
        public double min
        {
            get
            {
                if (_lengthOptions != null && _lengthOptions.Count > 0)
                {
                    return _lengthOptions.Min();
                }
                else
                {
                    return 0;
                }
            }
        }

        public double maxWithTrim
        {
            get
            {
                if (_lengthOptions != null && _lengthOptions.Count > 0)
                {
                    return lengthOptions(true).Max();
                }
                else
                {
                    return 0;
                }
            }
        }
        public double minWithTrim
        {
            get
            {
                if (_lengthOptions != null && _lengthOptions.Count > 0)
                {
                    return lengthOptions(true).Min();
                }
                else
                {
                    return 0;
                }
            }
        }

        //produces every length option
        //for example with logs of lengths 12 ft and 16 ft, and target length of 100 ft, the output would be
        //    12, 16, 12, 16, 12, 16, 12, 16
        public List<double> lengthOptionsExpanded(double iTargetTotalLength_Meters, bool iUseTrim)
        {
            // Each option is repeated floor(target / option) + 1 times, so each run reaches past
            // the target. Example: 3.6576 m and 4.8768 m with a 30.48 m target give 9 and 7
            // copies. Returns null only when _lengthOptions is null.
            List<double> output = null;

            if(_lengthOptions != null)
            {
                output = new List<double>();
                foreach(double curLengthOption in lengthOptions(iUseTrim))
                {
                    for(int i = 0; i < Math.Floor(iTargetTotalLength_Meters / curLengthOption) + 1; i++)
                    {
                        output.Add(curLengthOption);
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Returns one length repeated floor(target / interval) + 1 times, or null if the interval
        /// is not positive. Example: 8 ft base + 0.5 ft trim = 2.5908 m, target 10 m gives 4 logs.
        /// </summary>
        public List<double> getLogLengthSet(double iTargetTotalLength_Meters, bool iUseTrim, emProductAssignmentMethod iLenOption)
        {
            List<double> logLengths = null;

            double intervalValue = 0;

            //hanle the differing length excahnge options
            if(iLenOption == emProductAssignmentMethod.StrictLogLength_BaseLength)
            {
                intervalValue = baseLength;
            }
            else if (iLenOption == emProductAssignmentMethod.StrictLogLength_MaxValueLength)
            {
                // IndexOf returns the first maximum, so on tied premiums the earlier option wins.
                // The counts must match for the indexes to line up.
                if (_lengthOptionsPricePremium.Count == _lengthOptions.Count)               //handle for definitions w/o price premiums
                {
                    intervalValue = _lengthOptions[_lengthOptionsPricePremium.IndexOf(_lengthOptionsPricePremium.Max())];
                }
                else
                {
                    intervalValue = baseLength;                         //default to baseLenght if length options do not have premium definintions
                }
            }
            else if (iLenOption == emProductAssignmentMethod.StrictLogLength_MaxLength)
            {
                // Max and Min throw InvalidOperationException when there are no length options.
                intervalValue = _lengthOptions.Max();
            }
            else if (iLenOption == emProductAssignmentMethod.StrictLogLength_MinLength)
            {
                intervalValue = _lengthOptions.Min();
            }
            else
            {
            //otherwise base the log lengths on the intervalValue provided (base length)
                intervalValue = baseLength;
            }

            if (iUseTrim)
            {
                intervalValue = intervalValue + trimLength;
            }

            if (intervalValue > 0)
            {
                logLengths = new List<double>();
                for (int i = 0; i < Math.Floor(iTargetTotalLength_Meters / intervalValue)+1; i++)
                {
                    logLengths.Add(intervalValue);
                }
            }
            //create new single set of a single length
            return logLengths;
        }

        /// <summary>
        /// Result is in metres; with 8, 12 and 16 ft it is 1.2192 m. Returns 9999 when fewer than
        /// two distinct lengths exist.
        /// </summary>
        private double getMinDiffBtLogLengths()     //eg if there are 8, 12, and 16 ft log lengths, the difference is 4
        {
            double retVal = 9999;
            double delta = 0;
            foreach (double curVal1 in _lengthOptions)
            {
                foreach (double curVal2 in _lengthOptions)
                {
                    delta = Math.Abs(curVal1 - curVal2);
                    if (delta > 0)
                    {
                        if(delta < retVal)
                            retVal = delta;
                    }
                }
            }
            return retVal;
        }
        public double minDiffBtLogLengths
        {
            get
            {
                return getMinDiffBtLogLengths();
            }
        }


        /// <summary>
        /// returns the log length option (with trim, as applicable) with the highest price premium, presumably best paid per m3. only cosiders lengths under or equal to the iMaxLoglength value
        /// is used in the SpecialLengthsFirst processing, will revert to base length if no price premiums are given, then
        /// </summary>
        /// <param name="iUseTrim"></param>
        /// <param name="iMaxLogLength"></param>
        /// <returns></returns>
        public double getLengthOptionWithHighestPricePremium(bool iUseTrim, double iMaxLogLength)
        {
            // The baseLength fallback carries no trim. It is returned when there are no premiums,
            // or when no option fits under iMaxLogLength with a premium above 0.
            double retLogLength = baseLength;
            double trimToAdd = iUseTrim ? trimLength : 0;
     
            if(_lengthOptionsPricePremium.Count > 0)
            {
                double highestPremium = 0;
                for (int i = 0; i < _lengthOptionsPricePremium.Count; i++)
                {
                    // Indexes _lengthOptions by premium position, so the premium list must not be
                    // longer than the option list. The strict > keeps the earlier of two equal
                    // premiums.
                    if(( _lengthOptions[i]+trimToAdd <= iMaxLogLength) && (_lengthOptionsPricePremium[i] > highestPremium ))
                    {
                        retLogLength = _lengthOptions[i] + trimToAdd;
                        highestPremium = _lengthOptionsPricePremium[i];
                    }
                }
            }


            return retLogLength;
        }

        /// <summary>
        /// Compares the fields with exact double equality, and list order matters: {8,10} differs
        /// from {10,8}.
        /// </summary>
        public static bool operator ==(ProductLengthDefinitions a, ProductLengthDefinitions b)
        {
            //this operator is only used by Disturbance dictionary and only considers whether the area calcualted (containing successfully compiled products) should subject to the area cost!!

            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.baseLength == b.baseLength && a.trimLength == b.trimLength && a._lengthOptions.SequenceEqual(b._lengthOptions) && a._lengthOptionsPricePremium.SequenceEqual(b._lengthOptionsPricePremium);
        }

        public static bool operator !=(ProductLengthDefinitions a, ProductLengthDefinitions b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            ProductLengthDefinitions p = obj as ProductLengthDefinitions; //can't use the "Is" because we need the typecast to occur for the output object to be used, rather than done in this method
            if ((object)p == null)
            {
                return false;
            }
            else
            {
                return this.baseLength == p.baseLength && this.trimLength == p.trimLength && this._lengthOptions.SequenceEqual(p._lengthOptions) && this._lengthOptionsPricePremium.SequenceEqual(p._lengthOptionsPricePremium);
            }
        }

        public bool Equals(ProductLengthDefinitions p)
        {
            // If parameter is null, return false:
            if ((object)p == null)
            {
                return false;
            }
            else
            {
                return this.baseLength == p.baseLength && this.trimLength == p.trimLength && this._lengthOptions.SequenceEqual(p._lengthOptions) && this._lengthOptionsPricePremium.SequenceEqual(p._lengthOptionsPricePremium);
            }
        }

        public override int GetHashCode()
        {
            return new
            {
                baseLength,
                trimLength,
                _lengthOptions,
                _lengthOptionsPricePremium
            }
            .GetHashCode();
        }

    }

    public class productResult
    {
        public treeSectionCollection sections;
        public int prodSectionStartIndex;
        public int prodSectionEndIndex;
        public double targetLoglength;
        public double priceDollarsM3;

        /// <summary>
        /// Sums every section in sections, not just those between the start and end indexes.
        /// </summary>
        public double sumVolumeIb
        {
            get
            {
                return sections.Sum(s => s.volumeibM3);
            }
        }
        public double sumLength
        {
            get
            {
                return sections.Sum(s => s.lengthM);
            }
        }

        /// <summary>
        /// This proc takes in an input range of sections (loosely edited from a product result, but could be beyond the results of a specific prod result)
        /// and determines the lengths of the sections that are found within the range.
        /// use to calc the effective length of a prod result operating on a subset of its sections
        ///    this is used in the "PreExtractFirst_UseWybridPriceIfPriceFirstIsNotApplicable" process to determine what is the effective sec length when various a 
        ///    combination of prod results is used within a section range
        /// added 2025-10-30 in version 2.4.0.0
        /// </summary>
        public double sumLengthInSectionRange(int iStartSection, int iEndSection)
        {
            // Filters on each section's sectionID, inclusive at both ends, not on its position in
            // the list.
            return sections.Where(s => s.sectionID >= iStartSection && s.sectionID <= iEndSection).Sum(s => s.lengthM);
        }

        public double minTopDiaIbCm
        {
            get
            {
                // Min and Max throw InvalidOperationException on an empty sections collection.
                return sections.Min(s => s.topDiameterIbCm);
            }
        }

        public double minTopDiaIbIn
        {
            get
            {
                return minTopDiaIbCm * (1 / 2.54);
            }
        }
         public int minTopDiaIb2inCls
        {
            get
            {
                // Floors to an even 2 in class: 7.9 in gives 6, 8.0 in gives 8.
                return (int) Math.Floor(minTopDiaIbIn / 2) * 2;
            }
        }

        public double maxButDiaIbCm
        {
            get
            {
                return sections.Max(s => s.bottomDiameterIbCm);
            }
        }
        public double maxButDiaIbIn
        {
            get
            {
                return maxButDiaIbCm * (1/2.54);
            }
        }

        //below ttribtues were added in verion 1.7.2 and refactored in 2.1.0
        /// <summary>
        /// this is the dollar value of this product result 
        /// calculated as the product %IB Vol * ($/m3)
        /// </summary>
        public double valueDollars
        {
            get
            {
                // E.g. 0.35 m3 at 44.15 $/m3 gives 15.45 $.
                return sumVolumeIb * priceDollarsM3;
            }
        }

        /// <summary>
        /// returns a copy of this object
        /// </summary>
        public productResult clone
        {
            get
            {
                // sections is assigned by reference, so the copy and the original share one
                // treeSectionCollection.
                return new productResult()
                {
                    sections = this.sections,
                    prodSectionStartIndex = this.prodSectionStartIndex,
                    prodSectionEndIndex = this.prodSectionEndIndex,
                    targetLoglength = this.targetLoglength,
                    priceDollarsM3 = this.priceDollarsM3
                };
            }
        }
    }

    //list of product results (a list is produced over the multiple passes required to get to a completed section)
    public class productResultCollection : List<productResult>
    {
        public double sumVolumeIb
        {
            get
            {
                if(this.Count!= 0)
                {
                    return this.Sum(s => s.sumVolumeIb);
                }
                return 0;
            }
        }
        public double sumLength
        {
            get
            {
                if(this.Count != 0)
                {
                    return this.Sum(s => s.sumLength);
                }
                return 0;
            }
        }

        /// <summary>
        /// Calculated as product sum of volume IB and value/m3 from every item contained in this list
        /// added in version 1.7.2 (2025-06-04)
        /// refactored version 2.1.0 (2025-09-10)
        /// </summary>
        public double sumValueDollars
        {
            get
            {
                if (this.Count != 0)
                {
                    return this.Sum(s => s.valueDollars);
                }
                return 0;
            }
        }

        //this proc passes a section range onto the indidual prod results, summing up 
        //the len give back for the product refined by the input section range
        //added in verion 1.6.3
        public double sumLengthInSectionRange(int iStartSection, int iEndSection)
        {
            if (this.Count != 0)
            {
                return this.Sum(s => s.sumLengthInSectionRange(iStartSection, iEndSection));
            }
            return 0;
        }

        //left inclusive
        public int prodSectionStartIndex
        {
            get
            {
                if (this.Count != 0)
                {
                    // The Count guards return 0 for an empty list, where Min and Max would
                    // otherwise throw.
                    return this.Min(s => s.prodSectionStartIndex);
                }
                return 0;
            }
        }
        //right inclusive
        public int prodSectionEndIndex
        {
            get
            {
                if (this.Count != 0)
                {
                    return this.Max(s => s.prodSectionEndIndex);
                }
                return 0;
            }
        }


        /// <summary>
        /// returns a deep copy of this object
        /// </summary>
        public productResultCollection clone
        {
            get
            {
                productResultCollection output = new productResultCollection();
                foreach(productResult curRes in this)
                {
                    output.Add(curRes.clone);
                }
                return output;
            }
        }
    }
}
