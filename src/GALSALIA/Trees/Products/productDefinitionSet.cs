using System.Collections.Generic;

namespace GALSALIA.Trees.Products
{
    /// <summary>
    /// productDefinitionSet class (class type), relies on productDefinition class, adds SPP to the product defitions
    /// </summary>
    public class productDefinitionSet
    {
        public string spp = "";
        public List<ProductDefinition> prodDefs;   //the set of product defitions for a given spp

        public productDefinitionSet()
        {

        }

        /// <summary>
        /// A null prodDefs in the JSON throws in the foreach. Each entry is converted from inches
        /// and feet to internal units.
        /// </summary>
        public productDefinitionSet(productDefinitionSetJson iPdsj)
        {
            spp = iPdsj.spp;
            prodDefs = new List<ProductDefinition>();
            foreach(ProductDefinitionJson curDefJson in iPdsj.prodDefs)
            {
                prodDefs.Add(new ProductDefinition(curDefJson));
            }
        }
    }

    public class productDefinitionSetJson
    {
        public string spp = "";
        public List<ProductDefinitionJson> prodDefs;
        public productDefinitionSetJson()
        {

        }
        /// <summary>
        /// Each definition is exported in inches and feet with rounding.
        /// </summary>
        public productDefinitionSetJson(productDefinitionSet iPDS)
        {
            spp = iPDS.spp;
            prodDefs = new List<ProductDefinitionJson>();
            foreach(ProductDefinition curDef in iPDS.prodDefs)
            {
                prodDefs.Add(curDef.getAsJsonExportObject());
            }
        }
    }
}
