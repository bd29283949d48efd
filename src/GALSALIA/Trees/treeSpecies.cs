/*
 * Holds a fixed table of per-species coefficient rows keyed by two-letter code, and a record type
 * describing one tree species. libHonerParameters builds its dictionary once, when the static
 * class is first used, and exposes it as a shared, writable static field. treeSpecies is filled
 * entirely through its constructor and turns a group string into a softwood/hardwood enum. It also
 * offers a comma-list membership test on its code. It stores an honerSppCode string but does no
 * lookup in the table itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALSALIA.Trees
{
    /// <summary>
    /// Each row carries three groups of numbers (ATVOL/BTVOL, ATAPER, AMVOL/BMVOL/CMVOL), each
    /// paired with a SUBST code that is either two spaces or the key of another row; every
    /// non-blank code used is itself a key. Blank is exactly two spaces, not an empty string, so a
    /// blank test must compare with "  " or trim first. Many rows copy the numbers of the row they
    /// name (SS, SV, SK and EN repeat WS), but not all do: EH names OS for ATAPER yet holds 0.155
    /// against 0.176. BE, SM and BP name themselves in one SUBST column.
    /// </summary>
    public static class libHonerParameters
    {
        /// <summary>
        /// Lookups use the default case-sensitive comparer, so "rs" finds nothing, and the indexer
        /// throws KeyNotFoundException for an absent key where TryGetValue returns false instead.
        /// Adding a row whose key already exists makes the initializer's Add throw while the type
        /// is being initialised, which breaks every later use of the class. The species field
        /// repeats the key in each row. frisSppId rises down the table but skips numbers (no 9, and
        /// 50 jumps to 57), so it cannot serve as a list position.
        /// </summary>
        public static Dictionary<string, honerParameters> honerParmsDict = new Dictionary<string, honerParameters>()
        {
          {"RS",new honerParameters(){ species="RS", frisSppId=1, ATVOL=  1.226   ,BTVOL= 315.832  ,TVOLSUBST="  " ,ATAPER=0.169   ,ATAPERSUBST="  " ,AMVOL=0.9644   ,BMVOL= -0.0995 ,CMVOL=  -0.7658 ,MVOLSUBST="  " }},
          {"WS",new honerParameters(){ species="WS", frisSppId=2, ATVOL=  1.44    ,BTVOL= 342.175  ,TVOLSUBST="  " ,ATAPER=0.176   ,ATAPERSUBST="  " ,AMVOL=0.9611   ,BMVOL= -0.2456 ,CMVOL=  -0.6801 ,MVOLSUBST="  " }},
          {"BS",new honerParameters(){ species="BS", frisSppId=3, ATVOL=  1.588   ,BTVOL= 333.364  ,TVOLSUBST="  " ,ATAPER=0.164   ,ATAPERSUBST="  " ,AMVOL=0.9526   ,BMVOL= -0.1027 ,CMVOL=  -0.8199 ,MVOLSUBST="  " }},
          {"NS",new honerParameters(){ species="NS", frisSppId=4, ATVOL=  0.694   ,BTVOL= 343.896  ,TVOLSUBST="LP" ,ATAPER=0.118   ,ATAPERSUBST="LP" ,AMVOL=0.9658   ,BMVOL= -0.1278 ,CMVOL=  -0.8108 ,MVOLSUBST="LP" }},
          {"SS",new honerParameters(){ species="SS", frisSppId=5, ATVOL=  1.44    ,BTVOL= 342.175  ,TVOLSUBST="WS" ,ATAPER=0.176   ,ATAPERSUBST="WS" ,AMVOL=0.9611   ,BMVOL= -0.2456 ,CMVOL=  -0.6801 ,MVOLSUBST="WS" }},
          {"SV",new honerParameters(){ species="SV", frisSppId=6, ATVOL=  1.44    ,BTVOL= 342.175  ,TVOLSUBST="WS" ,ATAPER=0.176   ,ATAPERSUBST="WS" ,AMVOL=0.9611   ,BMVOL= -0.2456 ,CMVOL=  -0.6801 ,MVOLSUBST="WS" }},
          {"SK",new honerParameters(){ species="SK", frisSppId=7, ATVOL=  1.44    ,BTVOL= 342.175  ,TVOLSUBST="WS" ,ATAPER=0.176   ,ATAPERSUBST="WS" ,AMVOL=0.9611   ,BMVOL= -0.2456 ,CMVOL=  -0.6801 ,MVOLSUBST="WS" }},
          {"EN",new honerParameters(){ species="EN", frisSppId=8, ATVOL=  1.44    ,BTVOL= 342.175  ,TVOLSUBST="WS" ,ATAPER=0.176   ,ATAPERSUBST="WS" ,AMVOL=0.9611   ,BMVOL= -0.2456 ,CMVOL=  -0.6801 ,MVOLSUBST="WS" }},
          {"WP",new honerParameters(){ species="WP", frisSppId=10, ATVOL= 0.691   ,BTVOL= 363.676  ,TVOLSUBST="  " ,ATAPER=0.184   ,ATAPERSUBST="  " ,AMVOL=0.9735   ,BMVOL= -0.2348 ,CMVOL=  -0.7378 ,MVOLSUBST="  " }},
          {"RP",new honerParameters(){ species="RP", frisSppId=11, ATVOL= 0.71    ,BTVOL= 355.623  ,TVOLSUBST="  " ,ATAPER=0.151   ,ATAPERSUBST="  " ,AMVOL=0.9672   ,BMVOL= -0.0393 ,CMVOL=  -1.0523 ,MVOLSUBST="  " }},
          {"SP",new honerParameters(){ species="SP", frisSppId=12, ATVOL= 0.71    ,BTVOL= 355.623  ,TVOLSUBST="RP" ,ATAPER=0.151   ,ATAPERSUBST="RP" ,AMVOL=0.9672   ,BMVOL= -0.0393 ,CMVOL=  -1.0523 ,MVOLSUBST="RP" }},
          {"JP",new honerParameters(){ species="JP", frisSppId=13, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="  " ,ATAPER=0.151   ,ATAPERSUBST="  " ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="  " }},
          {"PR",new honerParameters(){ species="PR", frisSppId=14, ATVOL= 0.71    ,BTVOL= 355.623  ,TVOLSUBST="RP" ,ATAPER=0.151   ,ATAPERSUBST="RP" ,AMVOL=0.9672   ,BMVOL= -0.0393 ,CMVOL=  -1.0523 ,MVOLSUBST="RP" }},
          {"LP",new honerParameters(){ species="LP", frisSppId=15, ATVOL= 0.694   ,BTVOL= 343.896  ,TVOLSUBST="  " ,ATAPER=0.118   ,ATAPERSUBST="  " ,AMVOL=0.9658   ,BMVOL= -0.1278 ,CMVOL=  -0.8108 ,MVOLSUBST="  " }},
          {"PP",new honerParameters(){ species="PP", frisSppId=16, ATVOL= 0.694   ,BTVOL= 343.896  ,TVOLSUBST="LP" ,ATAPER=0.118   ,ATAPERSUBST="LP" ,AMVOL=0.9658   ,BMVOL= -0.1278 ,CMVOL=  -0.8108 ,MVOLSUBST="LP" }},
          {"AP",new honerParameters(){ species="AP", frisSppId=17, ATVOL= 0.71    ,BTVOL= 355.623  ,TVOLSUBST="RP" ,ATAPER=0.151   ,ATAPERSUBST="RP" ,AMVOL=0.9672   ,BMVOL= -0.0393 ,CMVOL=  -1.0523 ,MVOLSUBST="RP" }},
          {"MP",new honerParameters(){ species="MP", frisSppId=18, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"TL",new honerParameters(){ species="TL", frisSppId=19, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"EL",new honerParameters(){ species="EL", frisSppId=20, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"JL",new honerParameters(){ species="JL", frisSppId=21, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"EH",new honerParameters(){ species="EH", frisSppId=22, ATVOL= 1.112   ,BTVOL= 350.092  ,TVOLSUBST="  " ,ATAPER=0.155   ,ATAPERSUBST="OS" ,AMVOL=0.9645   ,BMVOL= -0.1616 ,CMVOL=  -0.7945 ,MVOLSUBST="OS" }},
          {"EC",new honerParameters(){ species="EC", frisSppId=23, ATVOL= 4.167   ,BTVOL= 244.906  ,TVOLSUBST="  " ,ATAPER=0.155   ,ATAPERSUBST="OS" ,AMVOL=0.9645   ,BMVOL= -0.1616 ,CMVOL=  -0.7945 ,MVOLSUBST="OS" }},
          {"BF",new honerParameters(){ species="BF", frisSppId=24, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="  " ,ATAPER=0.152   ,ATAPERSUBST="  " ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="  " }},
          {"DF",new honerParameters(){ species="DF", frisSppId=25, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="BF" ,ATAPER=0.152   ,ATAPERSUBST="BF" ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="BF" }},
          {"TA",new honerParameters(){ species="TA", frisSppId=26, ATVOL= 0.312   ,BTVOL= 436.683  ,TVOLSUBST="  " ,ATAPER=0.127   ,ATAPERSUBST="BP" ,AMVOL=0.9354   ,BMVOL=  0.0957 ,CMVOL=  -1.1613 ,MVOLSUBST="BP" }},
          {"LT",new honerParameters(){ species="LT", frisSppId=27, ATVOL= 0.42    ,BTVOL= 394.644  ,TVOLSUBST="BP" ,ATAPER=0.127   ,ATAPERSUBST="BP" ,AMVOL=0.9354   ,BMVOL=  0.0957 ,CMVOL=  -1.1613 ,MVOLSUBST="BP" }},
          {"BP",new honerParameters(){ species="BP", frisSppId=28, ATVOL= 0.42    ,BTVOL= 394.644  ,TVOLSUBST="  " ,ATAPER=0.127   ,ATAPERSUBST="BP" ,AMVOL=0.9354   ,BMVOL=  0.0957 ,CMVOL=  -1.1613 ,MVOLSUBST="BP" }},
          {"CP",new honerParameters(){ species="CP", frisSppId=29, ATVOL= 0.42    ,BTVOL= 394.644  ,TVOLSUBST="BP" ,ATAPER=0.127   ,ATAPERSUBST="BP" ,AMVOL=0.9354   ,BMVOL=  0.0957 ,CMVOL=  -1.1613 ,MVOLSUBST="BP" }},
          {"RO",new honerParameters(){ species="RO", frisSppId=30, ATVOL= 1.512   ,BTVOL= 336.509  ,TVOLSUBST="  " ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"BE",new honerParameters(){ species="BE", frisSppId=31, ATVOL= 0.959   ,BTVOL= 334.829  ,TVOLSUBST="BE" ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"EE",new honerParameters(){ species="EE", frisSppId=32, ATVOL= 0.959   ,BTVOL= 334.829  ,TVOLSUBST="BE" ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"WB",new honerParameters(){ species="WB", frisSppId=33, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="  " ,ATAPER=0.176   ,ATAPERSUBST="  " ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="  " }},
          {"GB",new honerParameters(){ species="GB", frisSppId=34, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"YB",new honerParameters(){ species="YB", frisSppId=35, ATVOL= 1.449   ,BTVOL= 344.754  ,TVOLSUBST="  " ,ATAPER=0.181   ,ATAPERSUBST="  " ,AMVOL=0.8778   ,BMVOL= -0.2417 ,CMVOL=  -0.5247 ,MVOLSUBST="  " }},
          {"SM",new honerParameters(){ species="SM", frisSppId=36, ATVOL= 1.046   ,BTVOL= 383.972  ,TVOLSUBST="SM" ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"RM",new honerParameters(){ species="RM", frisSppId=37, ATVOL= 1.046   ,BTVOL= 383.972  ,TVOLSUBST="SM" ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"WA",new honerParameters(){ species="WA", frisSppId=38, ATVOL= 1.046   ,BTVOL= 383.972  ,TVOLSUBST="SM" ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"EB",new honerParameters(){ species="EB", frisSppId=39, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"AF",new honerParameters(){ species="AF", frisSppId=40, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="BF" ,ATAPER=0.152   ,ATAPERSUBST="BF" ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="BF" }},
          {"GF",new honerParameters(){ species="GF", frisSppId=41, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="BF" ,ATAPER=0.152   ,ATAPERSUBST="BF" ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="BF" }},
          {"BR",new honerParameters(){ species="BR", frisSppId=42, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="BF" ,ATAPER=0.152   ,ATAPERSUBST="BF" ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="BF" }},
          {"SF",new honerParameters(){ species="SF", frisSppId=43, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="BF" ,ATAPER=0.152   ,ATAPERSUBST="BF" ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="BF" }},
          {"BO",new honerParameters(){ species="BO", frisSppId=44, ATVOL= 1.512   ,BTVOL= 336.509  ,TVOLSUBST="RO" ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"WO",new honerParameters(){ species="WO", frisSppId=45, ATVOL= 1.512   ,BTVOL= 336.509  ,TVOLSUBST="RO" ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"WF",new honerParameters(){ species="WF", frisSppId=46, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="BF" ,ATAPER=0.152   ,ATAPERSUBST="BF" ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="BF" }},
          {"HP",new honerParameters(){ species="HP", frisSppId=47, ATVOL= 0.42    ,BTVOL= 394.644  ,TVOLSUBST="BP" ,ATAPER=0.127   ,ATAPERSUBST="BP" ,AMVOL=0.9354   ,BMVOL=  0.0957 ,CMVOL=  -1.1613 ,MVOLSUBST="BP" }},
          {"BA",new honerParameters(){ species="BA", frisSppId=48, ATVOL= 1.877   ,BTVOL= 332.585  ,TVOLSUBST="  " ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"NC",new honerParameters(){ species="NC", frisSppId=49, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="BF" ,ATAPER=0.152   ,ATAPERSUBST="BF" ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="BF" }},
          {"IW",new honerParameters(){ species="IW", frisSppId=50, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"FF",new honerParameters(){ species="FF", frisSppId=57, ATVOL= 1.046   ,BTVOL= 383.972  ,TVOLSUBST="SM" ,ATAPER=0.145   ,ATAPERSUBST="OH" ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="OH" }},
          {"KF",new honerParameters(){ species="KF", frisSppId=58, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="BF" ,ATAPER=0.152   ,ATAPERSUBST="BF" ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="BF" }},
          {"VF",new honerParameters(){ species="VF", frisSppId=59, ATVOL= 2.139   ,BTVOL= 301.634  ,TVOLSUBST="BF" ,ATAPER=0.152   ,ATAPERSUBST="BF" ,AMVOL=0.9352   ,BMVOL= -0.0395 ,CMVOL=  -0.8147 ,MVOLSUBST="BF" }},
          {"HL",new honerParameters(){ species="HL", frisSppId=70, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"DH",new honerParameters(){ species="DH", frisSppId=71, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"DK",new honerParameters(){ species="DK", frisSppId=72, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"SL",new honerParameters(){ species="SL", frisSppId=73, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"EJ",new honerParameters(){ species="EJ", frisSppId=74, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"JE",new honerParameters(){ species="JE", frisSppId=75, ATVOL= 0.897   ,BTVOL= 348.53   ,TVOLSUBST="JP" ,ATAPER=0.151   ,ATAPERSUBST="JP" ,AMVOL=0.9635   ,BMVOL= -0.15   ,CMVOL=  -0.8081 ,MVOLSUBST="JP" }},
          {"WH",new honerParameters(){ species="WH", frisSppId=89, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"MT",new honerParameters(){ species="MT", frisSppId=90, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"ST",new honerParameters(){ species="ST", frisSppId=91, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"AL",new honerParameters(){ species="AL", frisSppId=92, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"CC",new honerParameters(){ species="CC", frisSppId=93, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"PC",new honerParameters(){ species="PC", frisSppId=94, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"WI",new honerParameters(){ species="WI", frisSppId=96, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"SB",new honerParameters(){ species="SB", frisSppId=97, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"MA",new honerParameters(){ species="MA", frisSppId=98, ATVOL= 2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="WB" ,AMVOL=0.9087   ,BMVOL= -0.3049 ,CMVOL=  -0.5107 ,MVOLSUBST="WB" }},
          {"OS",new honerParameters(){ species="OS", frisSppId=101, ATVOL=1.44    ,BTVOL= 342.175  ,TVOLSUBST="WS" ,ATAPER=0.176   ,ATAPERSUBST="  " ,AMVOL=0.9645   ,BMVOL= -0.1616 ,CMVOL=  -0.7945 ,MVOLSUBST="  " }},
          {"OH",new honerParameters(){ species="OH", frisSppId=102, ATVOL=2.222   ,BTVOL= 300.373  ,TVOLSUBST="WB" ,ATAPER=0.176   ,ATAPERSUBST="  " ,AMVOL=0.9057   ,BMVOL= -0.0708 ,CMVOL=  -0.8375 ,MVOLSUBST="  " }}
    };

    }

    /// <summary>
    /// Record for one tree species whose fields are all public. The constructor sets them once and
    /// checks none of the values.
    /// </summary>
    public class treeSpecies
    {
        /// <summary>
        /// Compared as stored by isIn, with no upper-casing on this side, so it must already be
        /// upper case to match anything.
        /// </summary>
        public string code;
        public string name;
        public string snGenus;
        public string snSpecies;
        /// <summary>
        /// The constructor only ever assigns SW or HW here; isSoftwood and isHardwood read this
        /// field.
        /// </summary>
        public emTreeSppGroup group;
        /// <summary>
        /// Code and index arrive as two separate arguments and are stored as given. Nothing here
        /// checks that rPspCodeIdx corresponds to rPspCode, and the same holds for the iPsp and fia
        /// pairs below.
        /// </summary>
        public string rPspCode;
        public int rPspCodeIdx;
        public string iPspCode;
        public int iPspCodeIdx;
        public int fiaCodeIdx;
        public string fiaPlantCode;
        public string fiaCommonName;
        public string tprEqSppCode;
        /// <summary>
        /// Filled from hCode. The constructor does not check it against the keys of
        /// libHonerParameters.honerParmsDict, so a later lookup by this value can miss.
        /// </summary>
        public string honerSppCode;
        public string gnyModelSppCode;

        /// <summary>
        /// The parameter order differs from the field order: the three model codes (tCode, hCode,
        /// gCode) come straight after cde and before the name, so positional callers must follow
        /// this signature, not the field list. Every argument is stored unchanged except grp, which
        /// is mapped to the enum.
        /// </summary>
        public treeSpecies(string cde, string tCode, string hCode, string gCode, string nam, string grp, string gen, string spp, string rCode, int rIdx, string iCode, int iIdx, int fIdx, string fCode, string fName)
        {
            code = cde;
            name = nam;
            snGenus = gen;
            // The group test is an exact, case-sensitive match. "SW" gives SW, while "HW", "sw",
            // null or any other text all give HW, so a misspelt softwood group is treated as
            // hardwood.
            snSpecies = spp;            if (grp == "SW")
            { group = emTreeSppGroup.SW; }
            else
            { group = emTreeSppGroup.HW; }
            // The reference-code pairs are copied as given, with no range check on the indexes.
            rPspCode = rCode;
            rPspCodeIdx = rIdx;
            iPspCode = iCode;
            iPspCodeIdx = iIdx;
            fiaCodeIdx = fIdx;
            fiaPlantCode = fCode;
            fiaCommonName = fName;
            // tprEqSppCode, honerSppCode and gnyModelSppCode take the second, third and fourth
            // constructor arguments, in that order.
            tprEqSppCode = tCode;
            honerSppCode = hCode;
            gnyModelSppCode = gCode;

        }

        /// <summary>
        /// True only when group is SW. Because the constructor assigns just SW or HW, this and
        /// isHardwood are opposites unless group is later set to some other value.
        /// </summary>
        public bool isSoftwood { get { return group == emTreeSppGroup.SW; } }
        /// <summary>
        /// True only when group is HW, which includes every species whose grp argument was not
        /// exactly "SW".
        /// </summary>
        public bool isHardwood { get { return group == emTreeSppGroup.HW; } }

        /// <summary>
        /// Tests whether this species' code appears in a comma-separated list, ignoring the case of
        /// the list but not of code.
        /// </summary>
        public bool isIn(string iCodeListCommaDelimited)
        {
            // The list is upper-cased, split on commas, and each piece is compared exactly with
            // code, with no trimming. For example, isIn("rs,ws") on code "WS" becomes "RS,WS",
            // then {"RS","WS"}, and returns true. isIn("RS, WS") returns false for "WS" because
            // the piece is " WS". A null list throws NullReferenceException on ToUpper.
            return iCodeListCommaDelimited.ToUpper().Split(',').Contains(code);
        }


    }

}
