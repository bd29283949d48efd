using System;
using System.Collections.Generic;
using System.Linq;

namespace GALSALIA.Trees.Products
{
    /// <summary>
    /// 
    //contains all the logic taht defines what species get which sets of products (and product defitinions)
    //contains a dictionary with keys of the sppd codes, and values of productDefinitionSet defitions (which is a simple
    //list of product definitionss, each product definition class, contained in productDefinition.cs script)
    /// </summary>
    public static class libProductDefinitions
    {
        /// <summary>
        /// Both caches stay null until first use; createLib and ImportLib always set them together,
        /// so the list holds the same sets as the dictionary's values.
        /// </summary>
        private static List<productDefinitionSet> _list;
        private static Dictionary<string, productDefinitionSet> _dict;


        //subroutine to create the library of spp and default product definitions
        private static void createLib()
        {
            // Builds one default set per species, in the order of libTreeSpp.treeSpeciesList, so
            // productDefList follows that order.
            List<productDefinitionSet> retList = new List<productDefinitionSet>();
            foreach (treeSpecies curSpp in libTreeSpp.treeSpeciesList)
            {
                retList.Add(_getDefaultProductSet(curSpp.code));
            }

            Dictionary<string, productDefinitionSet> retDict = new Dictionary<string, productDefinitionSet>();
            foreach (productDefinitionSet curSet in retList)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so every species code
                // must be unique. Keys are stored exactly as the species codes are written, while
                // getProductDef looks up trimmed upper-case text.
                retDict.Add(curSet.spp, curSet);
            }

            // The caches are assigned only after both are fully built, so an exception while
            // building leaves them null and the next access tries again.
            _list = retList;
            _dict = retDict;
        }

        //imports an existing (user-defined) productDefSet dict for substitution in lieu of the default productDefSet
        //added as GUI handling in Verion 1.7.1 (2025-05-15) "PDF v2"
        public static bool ImportLib(Dictionary<string, productDefinitionSet> iProdDefs)
        {
            // The caller's dictionary itself becomes the cache, so later edits to it show through
            // productDefDict. The list is a snapshot of its values taken now. Keys are not
            // normalised here, so getProductDef only finds entries whose keys are already trimmed
            // and upper-case.
            _dict = iProdDefs;
            _list = _dict.Values.ToList();
            return true;
        }

        public static List<productDefinitionSet> productDefList
        {
            get
            {
                if(_list == null)
                {
                    createLib();
                }
                return _list;
            }
        }

        public static Dictionary<string, productDefinitionSet> productDefDict
        {
            get
            {
                if (_dict == null)
                {
                    createLib();
                }
                return _dict;
            }
        }

        public static List<productDefinitionSetJson> productDefListJson
        {
            get
            {
                // Each get builds new JSON objects from the current sets; changing them does not
                // touch the library.
                if (_list == null)
                {
                    createLib();
                }
                List<productDefinitionSetJson> retList = new List<productDefinitionSetJson>();
                foreach (productDefinitionSet curPDS in libProductDefinitions.productDefList)
                {
                    retList.Add(new productDefinitionSetJson(curPDS));
                }
                return retList;
            }
        }

        /// <summary>
        /// Returns null when no set exists for the code. A null SPP throws NullReferenceException
        /// at Trim. " rm " and "RM" find the same entry.
        /// </summary>
        public static productDefinitionSet getProductDef(string SPP)
        {
            if(_dict == null)
            {
                createLib();
            }

            if (_dict.ContainsKey(SPP.Trim().ToUpper()))
            {
                return _dict[SPP.Trim().ToUpper()];
            }
            else
            {
                return null;
            }
        }

        //subroutine to make product defs, collapsing program space as possible, a true catch all
        private static productDefinitionSet _getDefaultProductSet(string iSpp)
        {
            // The first matching branch wins, so explicit code lists take precedence over the
            // genus tests after them. For example, RP, JP and LP get studs and pine pulp, and
            // never the pine logs of the later Pinus branch.
            productDefinitionSet retProdDef = new productDefinitionSet();
            retProdDef.spp = iSpp;
            retProdDef.prodDefs = new List<ProductDefinition>();
            // Throws KeyNotFoundException for a code missing from treeSpeciesDict; createLib takes
            // its codes from treeSpeciesList, so both must hold the same codes.
            treeSpecies sppDef = libTreeSpp.treeSpeciesDict[iSpp];

            // A species flagged neither softwood nor hardwood leaves here with an empty prodDefs
            // list.
            if (sppDef.isSoftwood) {
                if(sppDef.isIn("RS,WS,BS,DF")){
                    //spruce and douglas fir have sawlogs, studs and pulp
                    retProdDef.prodDefs.Add(_getDefaultProductDef_SwLog(0));
                    retProdDef.prodDefs.Add(_getDefaultProductDef_SwStud(1));
                    retProdDef.prodDefs.Add(_getDefaultProductDef_SwPulp(2));
                }else if (sppDef.isIn("BF,EC") || sppDef.snGenus == "Picea" || sppDef.snGenus == "Abies")
                {
                    //fir, eastern cedar, and remaining spruce/fir spp have only swStuds above pulp
                    retProdDef.prodDefs.Add(_getDefaultProductDef_SwStud(0));
                    retProdDef.prodDefs.Add(_getDefaultProductDef_SwPulp(1));
                }else if(sppDef.isIn("EH") )
                {
                    //eastern hemlock, the label is special, but there are no Studs
                    retProdDef.prodDefs.Add(_getDefaultProductDef_EhLog(0));
                    retProdDef.prodDefs.Add(_getDefaultProductDef_S2Pulp(1));
                }else if(sppDef.isIn("TL") || sppDef.snGenus == "Larix")
                {
                    //tamarack, larch
                    retProdDef.prodDefs.Add(_getDefaultProductDef_S2Pulp(1));
                }else if (sppDef.isIn("RP,JP,LP"))
                {
                    retProdDef.prodDefs.Add(_getDefaultProductDef_SwStud(0));
                    retProdDef.prodDefs.Add(_getDefaultProductDef_PiPulp(1));
                }else if (sppDef.isIn("WP")|| sppDef.snGenus == "Pinus")
                {
                    //pinus strobus and remaining pinus spp
                    retProdDef.prodDefs.Add(_getDefaultProductDef_PiLog(0));
                    retProdDef.prodDefs.Add(_getDefaultProductDef_PiPulp(1));
                }
                else
                {
                    retProdDef.prodDefs.Add(_getDefaultProductDef_S2Pulp(2));
                }
                
            }
            else if(sppDef.isHardwood)
            {
                // BP is tested before the Populus genus, so it gets pulp only even if its genus
                // differs.
                if (sppDef.isIn("BP") || sppDef.snGenus == "Populus")
                {
                    //populus spp, BP + EA
                    retProdDef.prodDefs.Add(_getDefaultProductDef_PoPulp(0));
                }
                else if (sppDef.isIn("GB"))
                {
                    //gray birch
                    retProdDef.prodDefs.Add(_getDefaultProductDef_HwPulp(0));
                }
                else if(sppDef.isIn("RM,WB,EB"))
                {
                    retProdDef.prodDefs.Add(_getDefaultProductDef_HwLog(0));
                    retProdDef.prodDefs.Add(_getDefaultProductDef_HwPulp(1));
                }
                else if (sppDef.isIn("SM,YB,BE,EE,BA,WA,IW"))
                {
                    retProdDef.prodDefs.Add(_getDefaultProductDef_HwLog(1));
                    retProdDef.prodDefs.Add(_getDefaultProductDef_HwPulp(2));
                }
                else if (sppDef.isIn("RO,BC,WE")|| sppDef.snGenus == "Quercus")
                {
                    retProdDef.prodDefs.Add(_getDefaultProductDef_HwLog(0));
                    retProdDef.prodDefs.Add(_getDefaultProductDef_HwPulp(1));
                }
                else
                {
                    retProdDef.prodDefs.Add(_getDefaultProductDef_HwPulp(2));
                }
            }
            return retProdDef;
        }

        //block of subroutines that define various characteristics of  the product of interest
        //private so that the library of pre-defined product definitions has to be used
        private static ProductDefinition _getDefaultProductDef_HwVeneer(int priorityIndex)
        {
            // Each builder returns a new instance, so sets never share a ProductDefinition or
            // length definition.
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.sawlog;
            retPrdDef.subgroup = emProductSubGroups.veneer;
            retPrdDef.name = emProductNames.HwVeneer;

            // 25.4 cm is a 10 in minimum top.
            retPrdDef.minTopDiamCm = 25.4;
            // 9999 stands for no upper butt limit. JSON export writes any value above 1000 as
            // 9999, and import maps it back to 9999, so the value survives a round trip.
            retPrdDef.maxButDiamCm = 9999;

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 250.38;      //250 is the custom 3/4" veneer rule product price; version 1.7.1, added default workaround, for the PDF abilties just added in 1.7.1

            // Base 8 ft with a 0.5 ft (6 in) trim; the constructor stores these in metres, e.g. 8
            // ft = 2.4384 m.
            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 8, 0.5, new double[] { 8 }, null);
            return retPrdDef;
        }
        private static ProductDefinition _getDefaultProductDef_SwLog(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.sawlog;
            retPrdDef.subgroup = emProductSubGroups.log;
            retPrdDef.name = emProductNames.SwLogs;

            retPrdDef.minTopDiamCm = 6*2.54;        //6in = 15.24cm
            retPrdDef.maxButDiamCm = 9999;

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 70.52;       //as per parameters for Adopted Cut initial impact process for the Woodland cfi bill              4-2-2025

            // Options 10, 12 and 16 ft are stored as 3.048, 3.6576 and 4.8768 m; no premiums, so
            // max-value length selection falls back to the 16 ft base.
            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 16, 0.5, new double[] { 10, 12, 16 }, null);
            return retPrdDef;
        }
        private static ProductDefinition _getDefaultProductDef_EhLog(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.sawlog;
            retPrdDef.subgroup = emProductSubGroups.log;
            retPrdDef.name = emProductNames.EhLogs;

            retPrdDef.minTopDiamCm = 8*2.54;        //8in = 20.32cm
            retPrdDef.maxButDiamCm = 9999;

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 220.8375;        //$195/mbf, @ 2025$, increased 13.22% due to input materials cost increase (AWR log group, 10yr study)

            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 8, 0.5, new double[] { 8, 10 }, null);     //base case 8 log added in version 1.6.4
            return retPrdDef;
        }
        private static ProductDefinition _getDefaultProductDef_PiLog(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.sawlog;
            retPrdDef.subgroup = emProductSubGroups.log;
            retPrdDef.name = emProductNames.PiLogs;

            retPrdDef.minTopDiamCm = 8 * 2.54;        //8in = 20.32cm
            retPrdDef.maxButDiamCm = 9999;

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 51.599999999999994;        //as of Version 1.7.1, adopt the stumpage based price approach.

            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 16, 0.5, new double[] { 12, 16 }, null);
            return retPrdDef;
        }

        private static ProductDefinition _getDefaultProductDef_HwLog(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.sawlog;
            retPrdDef.subgroup = emProductSubGroups.log;
            retPrdDef.name = emProductNames.HwLogs;

            retPrdDef.minTopDiamCm = 8 * 2.54;        //8in = 20.32cm
            retPrdDef.maxButDiamCm = 9999;

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            //as of Version 1.7.1, this value is converted to a stumpage based price, based on the 10 year average relationship between HwLogs and HwPulp output prices
            retPrdDef.basePriceDollarsM3 = 44.14621225498852;

            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 8, 0.5, new double[] { 7,8 }, null);  //the method assumes 8 logs for every odd logs, as it works in 16ft multiples of length
            return retPrdDef;
        }

        private static ProductDefinition _getDefaultProductDef_SwStud(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.sawlog;
            retPrdDef.subgroup = emProductSubGroups.stud;
            retPrdDef.name = emProductNames.SwStud;

            retPrdDef.minTopDiamCm = 4 * 2.54;        //a 4in top dia piece is the smallest possible stud
            retPrdDef.maxButDiamCm = 35.56;                     //14in = 35.56cm

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 64.5;                // as per parameters for Adopted Cut initial impact process for the Woodland cfi bill              4-2-2025

            // 4.0/12 must stay a floating division; 4/12 in integer arithmetic would be 0 and drop
            // the 4 in trim.
            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 8, 4.0/12, new double[] { 8, 9, 10 }, null);
            return retPrdDef;
        }
        private static ProductDefinition _getDefaultProductDef_SwPulp(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.pulp;
            retPrdDef.subgroup = emProductSubGroups.pulp;
            retPrdDef.name = emProductNames.SwPulp;        //by default, assume softwoods are pulp

            retPrdDef.minTopDiamCm = 3 * 2.54;        //a 3 in top dia piece is the smallest possible pulp piece
            retPrdDef.maxButDiamCm = 50.8;                         //20in = 50.8cm

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 34.4;                //this is the Pulpwood value omitting the potential price premium from bolts                4-2-2025        

            // Pulp carries no trim, so lengths with and without trim are equal.
            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 8, 0, new double[] { 8, 10, 12 }, null);
            return retPrdDef;
        }

        private static ProductDefinition _getDefaultProductDef_S2Pulp(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.pulp;
            retPrdDef.subgroup = emProductSubGroups.pulp;
            retPrdDef.name = emProductNames.S2Pulp;        //by default, assume softwoods are pulp

            retPrdDef.minTopDiamCm = 3 * 2.54;        //a 3 in top dia piece is the smallest possible pulp piece
            retPrdDef.maxButDiamCm = 50.8;                         //20in = 50.8cm

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 30.099999999999998; //the bolt / bonus concept is currently not applied

            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 8, 0, new double[] { 8, 10, 12 }, null);
            return retPrdDef;
        }


        private static ProductDefinition _getDefaultProductDef_PiPulp(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.pulp;
            retPrdDef.subgroup = emProductSubGroups.pulp;
            retPrdDef.name = emProductNames.PiPulp;        //by default, assume softwoods are pulp

            retPrdDef.minTopDiamCm = 3 * 2.54;        //a 3 in top dia piece is the smallest possible pulp piece
            retPrdDef.maxButDiamCm = 50.8;                         //20in = 50.8cm

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 30.099999999999998; //the bolt / bonus concept is currently not applied

            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 8, 0, new double[] { 8, 10, 12 }, null);
            return retPrdDef;
        }
        private static ProductDefinition _getDefaultProductDef_PoPulp(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.pulp;
            retPrdDef.subgroup = emProductSubGroups.pulp;
            retPrdDef.name = emProductNames.PoPulp;

            retPrdDef.minTopDiamCm = 3 * 2.54;        //a 3 in top dia piece is the smallest possible pulp piece
            retPrdDef.maxButDiamCm = 50.8;                         //20in = 50.8cm

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 30.099999999999998; //the bolt / bonus concept is currently not applied

            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 8, 0, new double[] { 8, 10, 12 }, null);
            return retPrdDef;
        }
        private static ProductDefinition _getDefaultProductDef_HwPulp(int priorityIndex)
        {
            ProductDefinition retPrdDef = new ProductDefinition();
            retPrdDef.priorityIndex = priorityIndex;

            retPrdDef.group = emProductGroups.pulp;
            retPrdDef.subgroup = emProductSubGroups.pulp;
            retPrdDef.name = emProductNames.HwPulp;

            retPrdDef.minTopDiamCm = 3.5 * 2.54;        //a 3.5 in top dia piece is the smallest possible pulp piece
            // 22 * 2.54 = 55.88 cm, 2 in more than the softwood pulp limit.
            retPrdDef.maxButDiamCm = 22 * 2.54;                         //22in = 55.88cm

            retPrdDef.destinationMill = emProductDestinationMill.Unknown;

            retPrdDef.basePriceDollarsM3 = 52.00000000000001;      //   is used as a stumpage based price as of v1.7.1

            retPrdDef.lengthDef = new ProductLengthDefinitions(emUnitNames.feet, 8, 0, new double[] { 8, 10, 12 }, null);
            return retPrdDef;
        }

    }
}
