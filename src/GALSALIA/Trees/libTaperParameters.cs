/*
 * Holds two static lookup tables keyed by taper species code. The first gives Kozak taper
 * parameter sets, each with up to three fitted variants: inside bark, outside bark and outside
 * bark refit. The second gives bark parameters that turn an outside-bark diameter into an
 * inside-bark one. Both lookups trim and upper-case the code before searching, so " rs" finds RS.
 * A missed taper lookup returns null, which callers such as Tree.TaperParams pass on. A missed
 * bark lookup returns the OH row instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALSALIA.Trees
{
    /// <summary>
    /// Kozak (2004) taper parameters for the Acadian region (Li et al. 2012; MacFarlane and Weiskittel 2016, ob_fia = refit with FIA data).
    /// Key variable is the taper species code (treeSpecies.tprEqSppCode).
    /// </summary>
    public static class libTaperParameters
    {
        /// <summary>
        /// Keys must be trimmed upper-case codes, because getTaperParameterSet normalises its input
        /// that way and could never reach any other key. The sets differ in which variants they
        /// fill. BF, BS, EH, JP, NS, RP, RS, WP and WS have ib, ob and ob_fia. RM and WB have ib
        /// and ob with identical numbers. TL has ob and ob_fia. BE, BC, BP, OH, RO, SB, SM, TA, WA
        /// and YB have only ob. b7 is nonzero in every BS, JP, RS and WS variant and in NS ob_fia,
        /// and 0 everywhere else.
        /// </summary>
        public static Dictionary<string, taperParameterSet> taperParmsDict = new Dictionary<string, taperParameterSet>()
        {
            {"BE",new taperParameterSet(){ spp="BE",
                ob=new taperParameters(new taperParametersBase(){ spp="BE", a0=1.0693567631, a1=0.9975021951, a2=-0.01282775, b1=0.3921013594, b2=-1.054622304, b3=0.7758393514, b4=4.1034897617, b5=0.1185960455, b6=-1.080697381, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"BC",new taperParameterSet(){ spp="BC",
                ob=new taperParameters(new taperParametersBase(){ spp="BC", a0=0.9802172591, a1=0.9900811022, a2=0.0215023934, b1=0.6092829761, b2=-0.54627086, b3=0.5221909952, b4=1.6561496035, b5=0.040879378, b6=-0.302807393, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"BF",new taperParameterSet(){ spp="BF",
                ib=new taperParameters(new taperParametersBase(){ spp="BF", a0=0.88075316, a1=1.01488665, a2=0.01958804, b1=0.41951756, b2=-0.67232564, b3=0.54329725, b4=1.48181152, b5=0.06470371, b6=-0.34684837, b7=0 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="BF", a0=0.7909, a1=0.9745, a2=0.1198, b1=0.2688, b2=-0.55134, b3=0.5612, b4=0.9007, b5=0.1257, b6=-0.6708, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="BF", a0=0.87045800178728, a1=0.998148536293802, a2=0.0584816955042306, b1=0.302539012401385, b2=-0.605787065734974, b3=0.588861845770261, b4=0.8826608914125, b5=0.103280103524893, b6=-0.57432603217401, b7=0 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"BP",new taperParameterSet(){ spp="BP",
                ob=new taperParameters(new taperParametersBase(){ spp="BP", a0=1.0036248405, a1=0.744246238, a2=0.2876417207, b1=0.6634046516, b2=-2.004812235, b3=0.7507983401, b4=3.9248261105, b5=0.0276793767, b6=-0.130928845, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"BS",new taperParameterSet(){ spp="BS",
                ib=new taperParameters(new taperParametersBase(){ spp="BS", a0=0.80472902, a1=1.00804553, a2=0.05601099, b1=0.35533529, b2=-0.41320046, b3=0.41527304, b4=1.11652424, b5=0.0990167, b6=-0.40992056, b7=0.11394943 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="BS", a0=0.858, a1=0.9611, a2=0.105, b1=0.2604, b2=-0.3409, b3=0.4797, b4=0.5008, b5=0.1097, b6=-0.4952, b7=0.0969 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="BS", a0=0.896382313496267, a1=0.979157280469517, a2=0.07070415827334, b1=0.288205614793081, b2=-0.303580327062765, b3=0.435229599780184, b4=0.287092390832665, b5=0.0861036484421037, b6=-0.407747649433411, b7=0.371113950891855 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"EH",new taperParameterSet(){ spp="EH",
                ib=new taperParameters(new taperParametersBase(){ spp="EH", a0=0.960235102, a1=1.00821143, a2=-0.025167937, b1=0.825260258, b2=1.962520834, b3=0.415234319, b4=-5.061571874, b5=0.009839526, b6=-0.095533007, b7=0 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="EH", a0=0.8681, a1=0.916, a2=0.1558, b1=0.4067, b2=-0.6163, b3=0.4177, b4=3.6257, b5=0.1686, b6=-0.8829, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="EH", a0=0.846409603849866, a1=0.984317716125905, a2=0.0807523481457474, b1=0.445438700558324, b2=-0.671467572085628, b3=0.504954501484816, b4=2.48940465528, b5=0.124152912027385, b6=-0.722954836646604, b7=0 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"JP",new taperParameterSet(){ spp="JP",
                ib=new taperParameters(new taperParametersBase(){ spp="JP", a0=0.931552701, a1=1.008192708, a2=-0.004177373, b1=0.431297353, b2=-0.863672736, b3=0.511698303, b4=2.232484834, b5=0.059865263, b6=-0.331897255, b7=0.039630786 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="JP", a0=1.0214, a1=0.9817, a2=0.0147, b1=0.3753, b2=-0.7954, b3=0.499, b4=2.0407, b5=0.0768, b6=-0.3335, b7=0.0408 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="JP", a0=0.842483072142665, a1=0.99279768524928, a2=0.0739425827838225, b1=0.37221919371203, b2=-0.723225866494174, b3=0.453434142074953, b4=1.33754275322832, b5=0.073372838152118, b6=-0.3105255908992, b7=0.396398949039286 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"NS",new taperParameterSet(){ spp="NS",
                ib=new taperParameters(new taperParametersBase(){ spp="NS", a0=0.9308817, a1=0.97360573, a2=0.03522864, b1=0.65078104, b2=-0.30355787, b3=0.37832812, b4=1.18815216, b5=0.03111631, b6=-0.03172809, b7=0 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="NS", a0=1.0513, a1=0.9487, a2=0.0374, b1=0.611, b2=-0.3001, b3=0.3731, b4=1.1255, b5=0.0318, b6=-0.0297, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="NS", a0=0.950952303433305, a1=0.99162401049595, a2=0.0357175689757522, b1=0.507484658718266, b2=-0.44046929698967, b3=0.405856745795155, b4=1.2849978191539, b5=0.0143964536822362, b6=-0.0785889411281423, b7=0.169725200257675 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"OH",new taperParameterSet(){ spp="OH",
                ob=new taperParameters(new taperParametersBase(){ spp="OH", a0=0.947211744, a1=0.971353083, a2=0.063182322, b1=0.633614831, b2=-0.549156049, b3=0.439010965, b4=3.187595496, b5=0.079154063, b6=-0.41277508, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"RM",new taperParameterSet(){ spp="RM",
                ib=new taperParameters(new taperParametersBase(){ spp="RM", a0=0.745826994, a1=1.0092251371, a2=0.0890931039, b1=0.5861620841, b2=-0.865905462, b3=0.6539243149, b4=3.0603989176, b5=0.0827619274, b6=-0.64859681, b7=0 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="RM", a0=0.745826994, a1=1.0092251371, a2=0.0890931039, b1=0.5861620841, b2=-0.865905462, b3=0.6539243149, b4=3.0603989176, b5=0.0827619274, b6=-0.64859681, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"RO",new taperParameterSet(){ spp="RO",
                ob=new taperParameters(new taperParametersBase(){ spp="RO", a0=1.1751352376, a1=1.02249704, a2=-0.069888591, b1=0.4505675893, b2=-0.902884964, b3=0.5812519636, b4=3.6267479819, b5=0.1656137742, b6=-1.114281314, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"RP",new taperParameterSet(){ spp="RP",
                ib=new taperParameters(new taperParametersBase(){ spp="RP", a0=0.9717883, a1=1.00113806, a2=-0.01597933, b1=0.51143292, b2=-0.9739954, b3=0.25844201, b4=4.75315518, b5=0.05846224, b6=-0.12372176, b7=0 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="RP", a0=1.0962, a1=1.006, a2=-0.0352, b1=0.5, b2=-0.9959, b3=0.3007, b4=4.6358, b5=0.0473, b6=-0.05, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="RP", a0=1.06470820904747, a1=0.994899036827748, a2=-0.0123828485987216, b1=0.458957297467137, b2=-1.04575412640177, b3=0.361452014890273, b4=4.00047777431758, b5=0.0543368451581955, b6=-0.128025447306836, b7=0 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"RS",new taperParameterSet(){ spp="RS",
                ib=new taperParameters(new taperParametersBase(){ spp="RS", a0=0.89797987, a1=1.00579742, a2=0.01667313, b1=0.49500865, b2=-0.63375155, b3=0.3836274, b4=1.41380994, b5=0.08866994, b6=-0.29753964, b7=0.15192029 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="RS", a0=0.8758, a1=0.992, a2=0.0633, b1=0.4128, b2=-0.6877, b3=0.4413, b4=1.1818, b5=0.1131, b6=-0.4356, b7=0.1042 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="RS", a0=0.886886241411388, a1=0.995431239145283, a2=0.0541365481351767, b1=0.411160410244944, b2=-0.658022227353248, b3=0.418213595349517, b4=1.09113756405639, b5=0.102379812299201, b6=-0.40367256147942, b7=0.104842994095004 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"SB",new taperParameterSet(){ spp="SB",
                ob=new taperParameters(new taperParametersBase(){ spp="SB", a0=0.8471057131, a1=0.9875376729, a2=0.0769690406, b1=0.9322599144, b2=-0.954580316, b3=0.48553875, b4=3.0294545606, b5=0.0767610836, b6=-0.238398236, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"SM",new taperParameterSet(){ spp="SM",
                ob=new taperParameters(new taperParametersBase(){ spp="SM", a0=1.0517056747, a1=0.96129896, a2=0.0386037512, b1=0.8556437779, b2=-0.249723079, b3=0.4149367053, b4=1.2548340569, b5=0.0412998707, b6=-0.113500099, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"TA",new taperParameterSet(){ spp="TA",
                ob=new taperParameters(new taperParametersBase(){ spp="TA", a0=0.5586975794, a1=0.9047841359, a2=0.3075094544, b1=0.7131251715, b2=-0.588345303, b3=0.4292045831, b4=2.8516108932, b5=0.0381609362, b6=-0.13426388, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"TL",new taperParameterSet(){ spp="TL",
                ob=new taperParameters(new taperParametersBase(){ spp="TL", a0=0.7387, a1=0.9716, a2=0.1431, b1=0.271, b2=-0.4958, b3=0.6508, b4=-0.3887, b5=0.1324, b6=-0.7035, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="TL", a0=0.762977580507808, a1=0.979320525735404, a2=0.122788251183516, b1=0.245935863173793, b2=-0.564901857800367, b3=0.666790795105499, b4=-0.0728778930339496, b5=0.143651487515151, b6=-0.791188036888163, b7=0 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"WA",new taperParameterSet(){ spp="WA",
                ob=new taperParameters(new taperParametersBase(){ spp="WA", a0=0.8550736297, a1=0.9768941226, a2=0.0770356694, b1=0.7819090026, b2=-0.791762733, b3=0.476698925, b4=3.5003928402, b5=0.0859040469, b6=-0.487974342, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"WB",new taperParameterSet(){ spp="WB",
                ib=new taperParameters(new taperParametersBase(){ spp="WB", a0=0.7161229027, a1=0.9811224473, a2=0.1382539493, b1=0.4782152412, b2=0.3091537448, b3=0.3266307618, b4=-0.302056097, b5=0.0858585241, b6=-0.278661048, b7=0 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="WB", a0=0.7161229027, a1=0.9811224473, a2=0.1382539493, b1=0.4782152412, b2=0.3091537448, b3=0.3266307618, b4=-0.302056097, b5=0.0858585241, b6=-0.278661048, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }},
            {"WP",new taperParameterSet(){ spp="WP",
                ib=new taperParameters(new taperParametersBase(){ spp="WP", a0=1.04881379, a1=1.00779696, a2=-0.04595353, b1=0.38085445, b2=-0.85956463, b3=0.34380669, b4=4.60836993, b5=0.111855, b6=-0.5523203, b7=0 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="WP", a0=1.0202, a1=0.985, a2=0.0149, b1=0.3697, b2=-0.7512, b3=0.3536, b4=3.8496, b5=0.1074, b6=-0.5131, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="WP", a0=0.961977278802905, a1=0.985977453808376, a2=0.0333180987707418, b1=0.383416881614619, b2=-0.753661988626837, b3=0.392529765236197, b4=3.4224381734935, b5=0.100601541094101, b6=-0.485617012177084, b7=0 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"WS",new taperParameterSet(){ spp="WS",
                ib=new taperParameters(new taperParametersBase(){ spp="WS", a0=0.75826241, a1=0.98481863, a2=0.09956165, b1=0.36505143, b2=-0.51501314, b3=0.55913869, b4=0.75846281, b5=0.07011851, b6=-0.44928376, b7=0.07830011 }, emTaperParmSet.BaseIb, emBarkCode.ib),
                ob=new taperParameters(new taperParametersBase(){ spp="WS", a0=0.7317, a1=0.9577, a2=0.1593, b1=0.2638, b2=-0.4246, b3=0.5505, b4=-0.1269, b5=0.1145, b6=-0.6249, b7=0.088 }, emTaperParmSet.BaseOb, emBarkCode.ob),
                ob_fia=new taperParameters(new taperParametersBase(){ spp="WS", a0=0.725059647049259, a1=0.999930744977476, a2=0.11890841412387, b1=0.286031149725587, b2=-0.417052954651359, b3=0.581226449067082, b4=-0.562751307358532, b5=0.101380520664108, b6=-0.563774194060357, b7=0.096121529684134 }, emTaperParmSet.FiaOb, emBarkCode.ob) }},
            {"YB",new taperParameterSet(){ spp="YB",
                ob=new taperParameters(new taperParametersBase(){ spp="YB", a0=1.1263776728, a1=0.9485083275, a2=0.0371321602, b1=0.7662525552, b2=-0.028147685, b3=0.2334044323, b4=4.8569609081, b5=0.0753180483, b6=-0.205052535, b7=0 }, emTaperParmSet.BaseOb, emBarkCode.ob) }}
        };

        /// <summary>
        /// Returns the taper parameter set of a taper species code, or null where the species has none.
        /// </summary>
        public static taperParameterSet getTaperParameterSet(string SPP)
        {
            // Trim and ToUpper are applied to both the key check and the read, so "bf", " BF " and
            // "Bf" all return the BF set; a null code skips the lookup entirely.
            if (SPP != null && taperParmsDict.ContainsKey(SPP.Trim().ToUpper()))
                return taperParmsDict[SPP.Trim().ToUpper()];
            // Reached for null or any code outside the 22 keys, e.g. a species whose tprEqSppCode
            // has no row; Tree then gets no taper parameters and compiles no sections.
            return null;
        }
    }

    /// <summary>
    /// Bark parameters: inside-bark diameter = dob * (1 - pct/100) where pct is not 0, else b0 * dob^b1.
    /// </summary>
    public class barkParameters
    {
        /// <summary>
        /// Repeats the dictionary key of its row.
        /// </summary>
        public string spp;
        /// <summary>
        /// The rows using a percentage are BE 7, BC 10, BP 18, RO 11 and SB 12, each with b0 = b1 =
        /// 1. Every other row has pct 0. By the summary's formula, BP at 30 cm outside bark gives
        /// 30 * 0.82 = 24.6 cm inside bark.
        /// </summary>
        public double pct;
        /// <summary>
        /// Coefficient and exponent of the power form. By the summary's formula, BF at 20 cm gives
        /// 0.878 * 20^1.025 ≈ 18.9 cm inside bark.
        /// </summary>
        public double b0;
        public double b1;
    }

    /// <summary>
    /// Bark lookup by taper species code that always falls back to the OH row instead of returning
    /// null.
    /// </summary>
    public static class libBarkParameters
    {
        /// <summary>
        /// Holds the same 22 codes as taperParmsDict, as trimmed upper-case keys. The OH row must
        /// stay, because getBarkParameters reads it directly on a miss and the indexer would throw
        /// KeyNotFoundException without it. YB carries the same numbers as OH, so a miss behaves
        /// like YB.
        /// </summary>
        public static Dictionary<string, barkParameters> barkParmsDict = new Dictionary<string, barkParameters>()
        {
            {"BE",new barkParameters(){ spp="BE", pct=7, b0=1, b1=1 }},
            {"BC",new barkParameters(){ spp="BC", pct=10, b0=1, b1=1 }},
            {"BF",new barkParameters(){ spp="BF", pct=0, b0=0.878, b1=1.025 }},
            {"BP",new barkParameters(){ spp="BP", pct=18, b0=1, b1=1 }},
            {"BS",new barkParameters(){ spp="BS", pct=0, b0=0.871, b1=1.026 }},
            {"EH",new barkParameters(){ spp="EH", pct=0, b0=0.8916, b1=1.0121 }},
            {"JP",new barkParameters(){ spp="JP", pct=0, b0=0.916, b1=1.01 }},
            {"NS",new barkParameters(){ spp="NS", pct=0, b0=0.8558, b1=1.0363 }},
            {"OH",new barkParameters(){ spp="OH", pct=0, b0=0.8688, b1=1.0275 }},
            {"RM",new barkParameters(){ spp="RM", pct=0, b0=0.9214, b1=1.0117 }},
            {"RO",new barkParameters(){ spp="RO", pct=11, b0=1, b1=1 }},
            {"RP",new barkParameters(){ spp="RP", pct=0, b0=0.928, b1=0.999 }},
            {"RS",new barkParameters(){ spp="RS", pct=0, b0=0.864, b1=1.029 }},
            {"SB",new barkParameters(){ spp="SB", pct=12, b0=1, b1=1 }},
            {"SM",new barkParameters(){ spp="SM", pct=0, b0=0.9383, b1=1.0064 }},
            {"TA",new barkParameters(){ spp="TA", pct=0, b0=0.8449, b1=1.0332 }},
            {"TL",new barkParameters(){ spp="TL", pct=0, b0=1.5106, b1=0.8134 }},
            {"WA",new barkParameters(){ spp="WA", pct=0, b0=0.8834, b1=1.0188 }},
            {"WB",new barkParameters(){ spp="WB", pct=0, b0=0.8969, b1=1.0179 }},
            {"WP",new barkParameters(){ spp="WP", pct=0, b0=0.926, b1=1 }},
            {"WS",new barkParameters(){ spp="WS", pct=0, b0=0.8619239, b1=1.0324892 }},
            {"YB",new barkParameters(){ spp="YB", pct=0, b0=0.8688, b1=1.0275 }}
        };

        /// <summary>
        /// Returns the bark parameters of a taper species code; a species without its own row uses the OH row.
        /// </summary>
        public static barkParameters getBarkParameters(string spp)
        {
            // Normalises the code as getTaperParameterSet does, so case and surrounding spaces
            // never cause a miss.
            if (spp != null && barkParmsDict.ContainsKey(spp.Trim().ToUpper()))
                return barkParmsDict[spp.Trim().ToUpper()];
            // A null or unknown code gets OH's b0 = 0.8688 and b1 = 1.0275 instead of null. The
            // object returned is the shared table entry, so changing its fields changes them for
            // every later lookup.
            return barkParmsDict["OH"];
        }
    }
}
