/*
 * Holds a fixed in-memory table of tree species entries keyed by two-letter upper-case codes, plus
 * a list of the same entries and a lookup method. Both fields are filled once while the class is
 * statically initialized: the dictionary first, then the list copied from its values, in textual
 * order. Callers either enumerate the list or pass a code to getTreeSpecies, which normalizes the
 * code, searches the dictionary and returns null on a miss. Nothing here changes the table after
 * initialization, but both fields are public, non-readonly and mutable, so outside code can add,
 * remove or replace entries, or swap either collection entirely.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALSALIA.Trees
{
    /// <summary>
    /// Has no instance state; all data lives in the two static fields below. The dictionary is
    /// built by a collection initializer, which calls Add for each pair, so a repeated key would
    /// throw ArgumentException during type initialization. That would surface as a
    /// TypeInitializationException on the first touch of any member, including getTreeSpecies and
    /// treeSpeciesList, and every later access would fail the same way. Any new entry must
    /// therefore use a key not already present.
    /// </summary>
    public static class libTreeSpp
    {
        /// <summary>
        /// Each entry's key equals its first constructor argument. The second, third and fourth
        /// string arguments always name keys of this same dictionary, so getTreeSpecies can resolve
        /// them. Each referenced entry names itself in that same position, so one hop always ends
        /// the chain: "FF" gives "BF" as its second argument, and "BF" gives "BF" again. The sixth
        /// argument is "HW" or "SW" in every entry. Wherever a code argument is empty, the integer
        /// after it is 0, as in "NC" and "ME". New entries should keep these patterns so lookups
        /// through the referenced codes still resolve.
        /// </summary>
        public static Dictionary<string, treeSpecies> treeSpeciesDict = new Dictionary<string, treeSpecies>()
                                        {        {"NC",new treeSpecies("NC","OH","OH","WB","Noncommercial","HW","","","NC",49,"",0,0,"","")},{"OH",new treeSpecies("OH","OH","OH","WB","Other Hardwood","HW","","","OH",102,"OH",59,0,"","")}
                                                ,{"OS",new treeSpecies("OS","JP","OS","JP","Other Softwood","SW","","","OS",101,"OS",60,0,"","")}
                                                ,{"SF",new treeSpecies("SF","BF","SF","BF","Silver Fir","SW","Abies","amabilis","SF",43,"",0,11,"ABAM","Pacific silver fir")}
                                                ,{"BF",new treeSpecies("BF","BF","BF","BF","Balsam Fir","SW","Abies","balsamea","BF",24,"BF",8,12,"ABBA","balsam fir")}
                                                ,{"BR",new treeSpecies("BR","BF","BR","BF","Bristle Cone Fir","SW","Abies","bracteata","BR",42,"",0,14,"ABBR","bristlecone fir")}
                                                ,{"WF",new treeSpecies("WF","BF","WF","BF","White Fir","SW","Abies","concolor","WF",46,"",0,15,"ABCO","white fir")}
                                                ,{"FF",new treeSpecies("FF","BF","BF","BF","Fraser Fir","SW","Abies","fraseri","FF",57,"",0,16,"ABFR","fraser fir")}
                                                ,{"GF",new treeSpecies("GF","BF","GF","BF","Grand Fir","SW","Abies","grandis","GF",41,"",0,17,"ABGR","grand fir")}
                                                ,{"AF",new treeSpecies("AF","BF","AF","BF","Alpine Fir","SW","Abies","lasiocarpa","AF",40,"",0,19,"ABLA","alpine fir")}
                                                ,{"KF",new treeSpecies("KF","BF","KF","BF","Korean Fir","SW","Abies","spp.","KF",58,"",0,10,"ABIES","fir spp.")}
                                                ,{"VF",new treeSpecies("VF","BF","VF","BF","Veitchi Fir","SW","Abies","veitchii","VF",59,"",0,10,"ABIES","fir spp.")}
                                                ,{"ME",new treeSpecies("ME","OH","OH","WB","Box Elder","HW","Acer","negundo","",0,"ME",55,313,"ACNE2","boxelder")}
                                                ,{"ST",new treeSpecies("ST","OH","ST","WB","Striped Maple","HW","Acer","pensylvanicum","ST",91,"ST",79,315,"ACPE","striped maple")}
                                                ,{"RM",new treeSpecies("RM","RM","RM","RM","Red Maple","HW","Acer","rubrum","RM",37,"RM",66,316,"ACRU","red maple")}
                                                ,{"SM",new treeSpecies("SM","SM","SM","SM","Sugar Maple","HW","Acer","saccharum","SM",36,"SM",75,318,"ACSA3","sugar maple")}
                                                ,{"MT",new treeSpecies("MT","OH","MT","WB","Mountain Maple","HW","Acer","spicatum","MT",90,"MM",57,319,"ACSP2","mountain maple")}
                                                ,{"AL",new treeSpecies("AL","OH","AL","WB","Speckled Alder","HW","Alnus","spp.","AL",92,"AL",2,350,"ALNUS","alder spp.")}
                                                ,{"SB",new treeSpecies("SB","SB","SB","WB","Serviceberry Shadbush","HW","Amelanchier","spp.","SB",97,"SB",71,356,"AMELA","serviceberry spp.")}
                                                ,{"YB",new treeSpecies("YB","YB","YB","YB","Yellow Birch","HW","Betula","alleghaniensis","YB",35,"YB",92,371,"BEAL2","yellow birch")}
                                                ,{"WB",new treeSpecies("WB","WB","WB","WB","White Birch","HW","Betula","papyrifera","WB",33,"WB",84,375,"BEPA","paper birch")}
                                                ,{"EB",new treeSpecies("EB","WB","EB","WB","European Birch","HW","Betula","pendula","EB",39,"",0,370,"BETUL","birch spp.")}
                                                ,{"GB",new treeSpecies("GB","WB","GB","WB","Grey Birch","HW","Betula","populifolia","GB",34,"GB",36,379,"BEPO","gray birch")}
                                                ,{"DR",new treeSpecies("DR","OH","OH","WB","Dogwood-Round-leaved","HW","Cornus","spp.","",0,"DR",26,490,"CORNU", "dogwood spp.")}
                                                ,{"HT",new treeSpecies("HT","OH","OH","WB","Hawthorne","HW","Crataegus","spp.","",0,"HT",44,500,"CRATA", "hawthorn spp.")}
                                                ,{"BE",new treeSpecies("BE","BE","BE","BE","American Beech","HW","Fagus","grandifolia","BE",31,"BE",7,531,"FAGR","american beech")}
                                                ,{"EE",new treeSpecies("EE","BE","EE","BE","European Beech","HW","Fagus","sylvatica","EE",32,"",0,0,"","")}
                                                ,{"WA",new treeSpecies("WA","WA","WA","WA","White Ash","HW","Fraxinus","americana","WA",38,"WA",83,541,"FRAM2","white ash")}
                                                ,{"BA",new treeSpecies("BA","WA","BA","WA","Black Ash","HW","Fraxinus","nigra","BA",48,"BA",4,543,"FRNI","black ash")}
                                                ,{"WH",new treeSpecies("WH","OH","WH","WB","Witch Hazel","HW","Hamamelis","virginiana","WH",89,"",0,7331,"HAVI4","american witchhazel")}
                                                ,{"EL",new treeSpecies("EL","TL","EL","JP","European Larch","SW","Larix","decidua","EL",20,"EL",31,6212,"LADE2","european larch")}
                                                ,{"JL",new treeSpecies("JL","TL","JL","JP","Japanese Larch","SW","Larix","kaempferi","JL",21,"JL",47,74,"LAKA2","Japanese larch")}
                                                ,{"TL",new treeSpecies("TL","TL","TL","JP","Tamarack Larch","SW","Larix","laricina","TL",19,"TL",82,71,"LALA","tamarack")}
                                                ,{"WL",new treeSpecies("WL","TL","TL","JP","Western Larch","SW","Larix","occidentalis","",0,"WL",88,73,"LAOC","western larch")}
                                                ,{"SL",new treeSpecies("SL","TL","SL","JP","Siberian Larch", "SW", "Larix", "sibirica", "SL",73,"",0,75,"LASI3", "Siberian larch")}
                                                ,{"JE",new treeSpecies("JE","TL","JE","JP","Japanese X European Larch", "SW", "Larix", "spp.","JE",75,"",0,70,"LARIX","larch spp.")}
                                                ,{"HL",new treeSpecies("HL","TL","HL","JP","Hybrid Larch","SW","Larix", "spp.","HL",70,"", 0,70, "LARIX","larch spp.")}
                                                ,{"EJ",new treeSpecies("EJ","TL","EJ","JP","European X Japanese Larch", "SW", "Larix", "spp.","EJ",74,"",0,70,"LARIX","larch spp.")}
                                                ,{"DH",new treeSpecies("DH","TL","DH","JP","Dahurian Larch", "SW", "Larix", "spp.","DH",71,"",0,70,"LARIX","larch spp.")}
                                                ,{"DK",new treeSpecies("DK","TL","DK","JP","Dunkeld Larch","SW","Larix","spp.","DK",72,"",0,70,"LARIX","larch spp.")}
                                                ,{"AM",new treeSpecies("AM","OH","OH","WB","Apple","HW","Malus","spp.","",0,"AP",3,660,"MALUS","apple spp.")}
                                                ,{"IW",new treeSpecies("IW","SM","IW","SM","Ironwood","HW","Ostrya","virginiana","IW",50,"IW",46,701,"OSVI","eastern hophornbeam")}
                                                ,{"NS",new treeSpecies("NS","NS","NS","NS","Norway Spruce","SW","Picea","abies","NS",4,"NS",58,91,"PIAB","norway spruce")}
                                                ,{"EN",new treeSpecies("EN","WS","EN","WS","Englemann Spruce","SW","Picea","engelmannii","EN",8,"",0,93,"PIEN", "englemann Spruce")}
                                                ,{"WS",new treeSpecies("WS","WS","WS","WS","White Spruce","SW","Picea","glauca","WS",2,"WS",91,94,"PIGL","white spruce")}
                                                ,{"BS",new treeSpecies("BS","BS","BS","BS","Black Spruce","SW","Picea","mariana","BS",3,"BS",12,95,"PIMA","black spruce")}
                                                ,{"SS",new treeSpecies("SS","WS","SS","WS","Siberian Spruce","SW","Picea","obovata","SS",5,"",0,90,"PICEA","spruce spp.")}
                                                ,{"RS",new treeSpecies("RS","RS","RS","RS","Red Spruce","SW","Picea","rubens","RS",1,"RS",69,97,"PIRU","red spruce")}
                                                ,{"SK",new treeSpecies("SK","WS","SK","WS","Sitka Spruce","SW","Picea","sitchensis","SK",7,"",0,98,"PISI","Sitka spruce")}
                                                ,{"SV",new treeSpecies("SV","WS","SV","WS","Servian Spruce","SW","Picea","spp.","SV",6,"",0,90,"PICEA","spruce spp.")}                                                
                                                ,{"JP",new treeSpecies("JP","JP","JP","JP","Jack Pine","SW","Pinus","banksiana","JP",13,"JP",48,105,"PIBA2","jack pine")}
                                                ,{"LP",new treeSpecies("LP","JP","LP","JP","Lodgepole Pine","SW","Pinus","contorta","LP",15,"",0,108,"PICO","lodgepole pine")}
                                                ,{"MP",new treeSpecies("MP","JP","MP","JP","Mugo Pine", "SW", "Pinus", "mugo","MP",18,"",0,100,"PIMU80", "pine spp.")}
                                                ,{"AP",new treeSpecies("AP","JP","AP","JP","Austrian Pine","SW","Pinus","nigra","AP",17,"PA",62,136,"PINI","Austrian pine")}
                                                ,{"PR",new treeSpecies("PR","RP","PR","RP","Ponderosa Pine","SW","Pinus","ponderosa","PR",14,"",0,122,"PIPO","ponderosa pine")}
                                                ,{"RP",new treeSpecies("RP","RP","RP","RP","Red Pine","SW","Pinus","resinosa","RP",11,"RP",68,125,"PIRE","red pine")}
                                                ,{"PP",new treeSpecies("PP","RP","PP","RP","Pitch Pine","SW","Pinus","rigida","PP",16,"",0,126,"PIRI","pitch pine")}
                                                ,{"WP",new treeSpecies("WP","WP","WP","WP","White Pine","SW","Pinus","strobus","WP",10,"WP",89,129,"PIST","eastern white pine")}
                                                ,{"SP",new treeSpecies("SP","RP","SP","RP","Scots Pine","SW","Pinus","sylvestris","SP",12,"SP",76,130,"PISY","scotch pine")}
                                                ,{"HP",new treeSpecies("HP","BP","HP","TA","Hybrid Poplar", "HW", "Populus", "×brayshawii","HP",47,"",0,740,"POBR7","poplar spp.")}
                                                ,{"BP",new treeSpecies("BP","BP","BP","TA","Balsam Poplar","HW","Populus","balsamifera","BP",28,"BP",10,741,"POBA2","balsam poplar")}
                                                ,{"LT",new treeSpecies("LT","BP","LT","LT","Large Tooth Aspen","HW","Populus","grandidentata","LT",27,"LA",50,743,"POGR4", "bigtooth aspen")}
                                                ,{"CP",new treeSpecies("CP","BP","CP","TA","Carolina Poplar","HW","Populus","spp.","CP",29,"",0,740,"POPUL", "poplar spp.")}
                                                ,{"TA",new treeSpecies("TA","TA","TA","TA","Trembling Aspen","HW","Populus","tremuloides","TA",26,"TA",80,746,"POTR5", "quaking aspen")}
                                                ,{"PC",new treeSpecies("PC","OH","PC","WB","Pin Cherry","HW","Prunus","pensylvanica","PC",94,"PC",63,761,"PRPE2","pin cherry")}
                                                ,{"BC",new treeSpecies("BC","BC","WB","WB","Black Cherry","HW","Prunus","serotina","",0,"BC",6,762,"PRSE2","black cherry")}
                                                ,{"CC",new treeSpecies("CC","OH","CC","WB","Choke Cherry","HW","Prunus","virginiana","CC",93,"CC",17,763,"PRVI","common chokecherry")}
                                                ,{"DF",new treeSpecies("DF","BF","DF","BF","Douglas Fir","SW","Pseudotsuga","menziesii","DF",25,"DF",24,202,"PSME","Douglas-fir")}
                                                 ,{"WO",new treeSpecies("WO","RO","WO","RO","White Oak","HW","Quercus","alba","WO",45,"",0,802,"QUAL","white oak")}
                                                ,{"BO",new treeSpecies("BO","RO","BO","RO","Burr Oak","HW","Quercus","macrocarpa","BO",44,"",0,823,"QUMA2","bur oak")}
                                                ,{"EO",new treeSpecies("EO","RO","WO","RO","English Oak","HW","Quercus","robur","",0,"EO",32,800,"QUERC","oak spp.")}
                                                ,{"RO",new treeSpecies("RO","RO","RO","RO","Red Oak","HW","Quercus","rubra","RO",30,"RO",67,833,"QURU","northern red oak")}
                                                ,{"WI",new treeSpecies("WI","OH","WI","WB","Willow","HW","Salix","spp.","WI",96,"WI",87,920,"SALIX","willow spp.")}
                                                ,{"MA",new treeSpecies("MA","OH","MA","WB","Mountain Ash","HW","Sorbus","decora","MA",98,"MA",54,937,"SODE3","northern mountain ash")}
                                                ,{"EC",new treeSpecies("EC","EH","EC","EH","Eastern Cedar","SW","Thuja","occidentalis","EC",23,"EC",29,241,"THOC2","northern white-cedar")}
                                                ,{"EH",new treeSpecies("EH","EH","EH","EH","Eastern Hemlock","SW","Tsuga","canadensis","EH",22,"EH",30,261,"TSCA","eastern hemlock")}
                                                 ,{"WE",new treeSpecies("WE","WA","WA","WA","American Elm","HW","Ulmus","americana","",0,"WE",85,972,"ULAM","american elm")}

                                        };





        /// <summary>
        /// Built once from the dictionary's values during type initialization. It relies on being
        /// declared after treeSpeciesDict, because static field initializers run in textual order
        /// and the dictionary would still be null here otherwise. ToList copies the references into
        /// a new list, so later additions to or removals from the dictionary do not appear here.
        /// Both collections still hold the same treeSpecies objects, so changes made to an entry's
        /// state are visible through either. The order follows the dictionary's enumeration order,
        /// which Dictionary does not guarantee.
        /// </summary>
        public static List<treeSpecies> treeSpeciesList = treeSpeciesDict.Values.ToList();
        
        /// <summary>
        /// Returns the shared treeSpecies instance stored in the table, not a copy, so changes made
        /// through the result are seen by every other caller and through treeSpeciesList. An
        /// unknown code returns null instead of throwing, so callers must check the result before
        /// using it. A null SPP throws NullReferenceException from Trim before any lookup happens.
        /// </summary>
        public static treeSpecies getTreeSpecies(string SPP)
        {
            // Trims surrounding whitespace and upper-cases the code, so input such as " wp" or "Wp
            // " resolves to the "WP" entry. The keys are stored upper-case with no spaces, so this
            // normalization is enough to match them. An empty or all-blank code normalizes to an
            // empty string, which is not a key, so it returns null. The same normalization is
            // repeated for the indexer, which is then guaranteed to find the key that ContainsKey
            // just confirmed.
            if (treeSpeciesDict.ContainsKey(SPP.Trim().ToUpper()))
                return treeSpeciesDict[SPP.Trim().ToUpper()];
            else
                return null;
        }
    }
}
