/*
 * Builds an in-memory dictionary of cutting-item terms from literals alone: each name and
 * description is a LocalizableString with English text and optional Russian entries, coded values
 * wrap their texts in BSU_PropertyCode objects, and each of the 104 BSU_Property entries takes its
 * name, description and code list. The 43 BSU_Class entries then pick their own properties by
 * position in the properties array. SetBaseClass calls then join the classes by position in the
 * classes array into a hierarchy. Both couplings work by index, not by name, so any edit to either
 * array must be checked against every list and call that points into it.
 */
using DORSANEX.ISO13399.BSU;
using DORSANEX.ISO13399.Common;
namespace DORSANEX.ISO13399.Generated
{
    /// <summary>
    /// Holds the fixed dictionary of cutting-item properties and classes. Nothing here is read from
    /// outside; all data comes from literals in this file.
    /// </summary>
    internal static class CuttingItemsDeclaration
    {
        /// <summary>
        /// Fills both outputs on every call with newly built objects. The properties array is
        /// assigned first because the class constructors index into it, and the parent links are
        /// set last because SetBaseClass needs every class to exist.
        /// </summary>
        internal static void GetDeclarations(out BSU_Class[] classes, out BSU_Property[] properties)
        {
            // Names (the *_def values) come first, then long descriptions, then coded-value texts.
            // Each holds English text plus an optional list of extra locales, and an empty list
            // means only the English text is given.
            var ccp_def = new LocalizableString("chamfer corner property", new LocaleString[] { 			});
            // Counting ccp_def as 0, these property names match the properties array one for one,
            // so cb_def feeds position 1 and bsr_def, the last, feeds 103. The array refers to
            // each name by variable, so only the array's own order decides the indices that class
            // lists use; this order just makes counting easy. cb_def becomes CB, an INT_TYPE entry
            // with no codes. Nine classes list it: the grooving and threading profiles, the
            // drilling insert, the shape-family classes 27, 33, 37 and 39, the round insert and
            // the specific profile insert.
            var cb_def = new LocalizableString("chip breaker face count", new [] { 			new LocaleString(@"ru", @"число граней стружколома") 			});
            // cbmd_def feeds CBMD at position 2, a STRING_TYPE entry with format "X17" and no
            // codes. Only the chip breaker class (classes position 1) lists it, together with LBB
            // at 4 and GAN at 56. GAN is built from gal_def, declared much further down, so the
            // chip breaker's three properties take their names from cbmd_def, lbb_def and gal_def.
            var cbmd_def = new LocalizableString("chip breaker manufacturers designation", new LocaleString[] { 			});
            // cbp_def feeds CBP at position 3, a BOOLEAN_TYPE entry. Its only user is the cutting
            // item type class (classes position 25), which also lists CTP (10) and ECC (23).
            // cbkr_def further down carries the same Russian text in a separate LocaleString, so
            // editing one leaves the other as it was.
            var cbp_def = new LocalizableString("chip breaker property", new [] { 			new LocaleString(@"ru", @"стружколом") 			});
            // lbb_def feeds LBB at position 4, the first REAL_MEASURE_TYPE entry in the array,
            // with unit "mm". The chip breaker class is the only list that points at index 4. If
            // another entry moved into that slot, the chip breaker would silently take that
            // property instead.
            var lbb_def = new LocalizableString("chip breaker width", new LocaleString[] { 			});
            // cea_def and cel_def feed CEA (position 5, unit "deg") and CEL (position 6, unit
            // "mm"). The drilling insert class at classes position 26 is the only list that
            // contains indices 5 and 6, so both terms reach the class hierarchy through that one
            // class.
            var cea_def = new LocalizableString("chisel edge angle", new LocaleString[] { 			});
            var cel_def = new LocalizableString("chisel edge length", new LocaleString[] { 			});
            // an_def, ann_def and ast_def feed AN, ANN and AS at positions 7, 8 and 9, all angles
            // in "deg". They map one to one onto the flank subclasses: flank major (classes 20)
            // lists 7, flank minor (21) lists 8 and flank wiper edge (22) lists 9. The wiper edge
            // class (10) lists 9 as well. Swapping two of these array entries would give each
            // flank the wrong angle without raising any error.
            var an_def = new LocalizableString("clearance angle major", new [] { 			new LocaleString(@"ru", @"главный задний угол") 			});
            var ann_def = new LocalizableString("clearance angle minor", new [] { 			new LocaleString(@"ru", @"вспомогательный задний угол") 			});
            // ast_def's property is coded "AS" with short name "as", so a search of the property
            // codes for "ast" finds nothing. Several entries further down also have a local
            // variable name that differs from their code.
            var ast_def = new LocalizableString("clearance angle wiper edge", new [] { 			new LocaleString(@"ru", @"зачистная кромка заднего угла резца") 			});
            // ctp_def feeds CTP at position 10, a BOOLEAN_TYPE entry with format "1". Like CBP, it
            // appears in no class list except the cutting item type class, which is the root of
            // the item type tree.
            var ctp_def = new LocalizableString("coating property", new [] { 			new LocaleString(@"ru", @"с покрытием") 			});
            // cnsc_def and cxsc_def feed CNSC (11) and CXSC (12). Both are
            // NON_QUANTITATIVE_INT_TYPE with format "NR1 S..1", and each gets its own nine code
            // objects, "0" through "8", declared later. The drilling insert class is the only
            // class that lists indices 11 and 12.
            var cnsc_def = new LocalizableString("coolant entry style code", new LocaleString[] { 			});
            var cxsc_def = new LocalizableString("coolant exit style code", new LocaleString[] { 			});
            var kch_def = new LocalizableString("corner chamfer angle", new [] { 			new LocaleString(@"ru", @"Угол скоса фаски") 			});
            var bch_def = new LocalizableString("corner chamfer length", new [] { 			new LocaleString(@"ru", @"длина фаски") 			});
            var chw_def = new LocalizableString("corner chamfer width", new [] { 			new LocaleString(@"ru", @"ширина фаски") 			});
            // cnc_def feeds CNC at position 16, an INT_TYPE entry with format "NR1 S..4". Index 16
            // is one of the most shared. Nine classes list it: the drilling, grooving and
            // threading profiles, shape-family classes 27, 33, 37 and 39, the non replaceable item
            // class and the specific profile insert. A change to this entry reaches every one of
            // them.
            var cnc_def = new LocalizableString("corner count", new LocaleString[] { 			});
            // cnid_def feeds CNID at position 17. The cutting corner class (classes 2) lists only
            // this index. Its children, chamfered corner (3) and rounded corner (4), list 13 to 15
            // and 18 but not 17, so they reach CNID, if at all, only through the parent link set
            // at the end. Index 17 is also listed by the ball nosed, grooving and threading
            // profiles and by the specific profile insert.
            var cnid_def = new LocalizableString("corner identity", new [] { 			new LocaleString(@"ru", @"идентификатор вершины резания") 			});
            // re_def feeds RE at position 18, a radius in "mm". It is listed by the rounded corner
            // class (4) and the ball nosed profile (14). The rounded corner property RCP at 79 is
            // a separate BOOLEAN_TYPE entry that the rounded corner class does not list.
            var re_def = new LocalizableString("corner radius", new [] { 			new LocaleString(@"ru", @"радиус скругления") 			});
            // cdx_def feeds CDX at position 19. It is one of six LEVEL_TYPE entries, with APMX,
            // TPX, TPN, TPIX and TPIN; most other sizes are REAL_MEASURE_TYPE. CDX is listed by
            // the grooving profile and the specific profile insert.
            var cdx_def = new LocalizableString("cutting depth maximum", new [] { 			new LocaleString(@"ru", @"максимальная глубина резания") 			});
            // krins_def feeds KRINS at 20, which only the wiper edge class (10) lists, beside AS,
            // BS and BSR. psirl_def and psirr_def on the next lines feed PSIRL (21) and PSIRR
            // (22). The major cutting edge class (8) and the specific profile insert list these
            // two as a pair.
            var krins_def = new LocalizableString("cutting edge angle major", new LocaleString[] { 			});
            var psirl_def = new LocalizableString("cutting edge angle major left hand", new LocaleString[] { 			});
            var psirr_def = new LocalizableString("cutting edge angle major right hand", new [] { 			new LocaleString(@"ru", @"правый главный угол режущей кромки") 			});
            // cecc_def feeds the property at position 23 whose code is "ECC" while its short name
            // stays "cecc". It is NON_QUANTITATIVE_CODE_TYPE with six one-letter codes. Two
            // classes list it: cutting edge condition (6) under the feature root and cutting item
            // type (25), which is itself the other root.
            var cecc_def = new LocalizableString("cutting edge condition code", new [] { 			new LocaleString(@"ru", @"код состояние режущей кромки") 			});
            // cedc_def feeds CEDC at position 24, an INT_TYPE count with format "NR1 S..4". Eight
            // classes list it: the drilling insert, shape-family classes 27, 33, 37 and 39, the
            // non replaceable item, the round insert and the specific profile insert.
            var cedc_def = new LocalizableString("cutting edge count", new [] { 			new LocaleString(@"ru", @"число режущих кромок") 			});
            // cecv_def feeds CECV (25), which the major cutting edge class and the specific
            // profile insert list. le_def and l_def feed LE (26) and L (28). Both sit in the major
            // cutting edge class, the four shape-family classes and the non replaceable class. The
            // specific profile insert lists neither of them, but it does list 25 and 27 on each
            // side of them.
            var cecv_def = new LocalizableString("cutting edge curvature", new [] { 			new LocaleString(@"ru", @"кривизна режущей кромки") 			});
            var le_def = new LocalizableString("cutting edge effective length", new [] { 			new LocaleString(@"ru", @"эффективная длина режущей кромки") 			});
            // ceid_def feeds CEID at position 27, the first entry of the cutting edge class (5),
            // which then lists 33, 34 and 35 for face land angle, size code and width. Its
            // description states a signed range, but CEID is built as plain INT_TYPE, and nothing
            // in this code compares a value with that range.
            var ceid_def = new LocalizableString("cutting edge identity", new [] { 			new LocaleString(@"ru", @"идентификатор режущей кромки") 			});
            var l_def = new LocalizableString("cutting edge length", new [] { 			new LocaleString(@"ru", @"длина режущей кромки") 			});
            // ctx_def and cty_def feed CTX (29) and CTY (30). CTY's short name is "ty", not "cty",
            // so a lookup by short name must use "ty". Both indices appear together in
            // shape-family classes 27, 33, 37 and 39, the non replaceable item class and the
            // specific profile insert.
            var ctx_def = new LocalizableString("cutting point translation X-direction", new LocaleString[] { 			});
            var cty_def = new LocalizableString("cutting point translation Y-direction", new LocaleString[] { 			});
            // cw_def feeds CW (31), which the grooving profile and the specific profile insert
            // list. apmx_def on the next line feeds APMX (32), a LEVEL_TYPE entry in "mm" that
            // only the grooving profile lists.
            var cw_def = new LocalizableString("cutting width", new LocaleString[] { 			});
            var apmx_def = new LocalizableString("depth of cut maximum", new [] { 			new LocaleString(@"ru", @"максимальная длина резания") 			});
            // angle_def feeds the entry coded "GB" at position 33, with short name "angle".
            // width_def, two lines down, feeds "BN" at 35, with short name "bn". With FLSC at 34
            // they form the face land group that only the cutting edge class lists. The short name
            // "width" belongs to FLW at position 39, not to this group.
            var angle_def = new LocalizableString("face land", new [] { 			new LocaleString(@"ru", @"face land angle") 			});
            var flsc_def = new LocalizableString("face land size code", new [] { 			new LocaleString(@"ru", @"код размера передней режущей кромки") 			});
            var width_def = new LocalizableString("face land width", new [] { 			new LocaleString(@"ru", @"Ширина передней фаски") 			});
            // d1_def feeds D1 (36), the hole diameter, which the fixing hole class (18) lists
            // together with IFS (55) and its eight mounting codes. fxhlp_def on the next line
            // feeds FXHLP (37), a BOOLEAN_TYPE entry that the fixing hole class does not list.
            // Seven insert-type classes list it instead: the drilling insert, shape families 27,
            // 33, 37 and 39, the round insert and the specific profile insert.
            var d1_def = new LocalizableString("fixing hole diameter", new [] { 			new LocaleString(@"ru", @"диаметр установочного отверстия") 			});
            var fxhlp_def = new LocalizableString("fixing hole property", new [] { 			new LocaleString(@"ru", @"установочное отверстие") 			});
            // flid_def feeds FLID (38), the only property of the flank class (19). The three flank
            // subclasses linked to it at the end each list one angle (7, 8 or 9) and not 38.
            var flid_def = new LocalizableString("flank identity", new [] { 			new LocaleString(@"ru", @"идентификатор задней поверхности") 			});
            // fltt_def feeds the entry coded "FLW" with short name "width" at position 39. Only
            // the drilling insert class lists it, so it is easy to confuse with the face land
            // width "BN" at 35 when searching by name.
            var fltt_def = new LocalizableString("fluted land", new LocaleString[] { 			});
            // gacirp_def feeds the entry coded "GACIRCP" at position 40, a BOOLEAN_TYPE. The two
            // nonequilateral families (37, 39) and the specific profile insert list it. The gauge
            // circle class (23) does not; it lists DG (41) and GADS (42), built from the next two
            // names.
            var gacirp_def = new LocalizableString("gauge circle property", new LocaleString[] { 			});
            var dg_def = new LocalizableString("gauge diameter", new LocaleString[] { 			});
            var gads_def = new LocalizableString("gauge distance", new LocaleString[] { 			});
            // gdsc_def feeds GDSC (43), a NON_QUANTITATIVE_INT_TYPE whose eleven codes run "1" to
            // "10" and then "99". Both the drilling profile (15) and the drilling insert (26) list
            // it, one under each root.
            var gdsc_def = new LocalizableString("grind style code", new LocaleString[] { 			});
            // hand_def feeds HAND (44), a code entry with "R", "L" and "N" and format "X1". Seven
            // classes list index 44: the drilling insert, shape families 27, 33, 37 and 39, the
            // non replaceable item and the specific profile insert. thdh_def further down feeds a
            // separate thread hand entry with its own codes.
            var hand_def = new LocalizableString("hand", new LocaleString[] { 			});
            // ic_def feeds IC (45), which only the inscribed circle class (24) lists. incl_def on
            // the next line feeds INCLP (46). Five classes list INCLP: the drilling insert, the
            // two equilateral families (27, 33), the round insert and the specific profile insert.
            var ic_def = new LocalizableString("inscribed circle diameter", new [] { 			new LocaleString(@"ru", @"диаметр вписанной окружности") 			});
            var incl_def = new LocalizableString("inscribed circle property", new [] { 			new LocaleString(@"ru", @"вписанная окружность") 			});
            // bw_def feeds BW (47), which the drilling insert and the specific profile insert
            // list. cdi_def on the next line feeds CDI (48), which the drilling profile and the
            // drilling insert list.
            var bw_def = new LocalizableString("insert body width", new LocaleString[] { 			});
            var cdi_def = new LocalizableString("insert cutting diameter", new [] { 			new LocaleString(@"ru", @"диаметр сверления") 			});
            // iic_def feeds the entry coded "INSD" at position 49, which only the round insert
            // class (41) lists. The code "IIC" belongs to another entry, position 53, built from
            // iis_def, so this variable's name does not point to the property with the matching
            // code.
            var iic_def = new LocalizableString("insert diameter", new [] { 			new LocaleString(@"ru", @"диаметр вставки") 			});
            // ih_def feeds IH (50), a REAL_MEASURE_TYPE entry in "mm". The two equilateral
            // families (27, 33) and the specific profile insert list it; the two nonequilateral
            // families do not.
            var ih_def = new LocalizableString("insert hand", new [] { 			new LocaleString(@"ru", @"индикатор положения вставки") 			});
            // eps_def feeds the entry coded "EPSR" whose short name is "espr", at position 51. Six
            // classes list it: shape families 27, 33, 37 and 39, the non replaceable item and the
            // specific profile insert.
            var eps_def = new LocalizableString("insert included angle", new LocaleString[] { 			});
            // noi_def feeds NOI (52), an INT_TYPE count. It is listed by the drilling insert,
            // shape families 27, 33, 37 and 39 and the specific profile insert, but not by the
            // round insert.
            var noi_def = new LocalizableString("insert index count", new [] { 			new LocaleString(@"ru", @"число индикаторов положения вставки") 			});
            // iis_def feeds the entry coded "IIC" at position 53, STRING_TYPE with format "X17"
            // and an empty code list. The drilling insert, the four shape families and the round
            // insert list it; the specific profile insert does not.
            var iis_def = new LocalizableString("insert interface code", new LocaleString[] { 			});
            // insl_def feeds INSL (54). It is listed by the ball nosed profile, the two
            // nonequilateral families (37, 39) and the specific profile insert.
            var insl_def = new LocalizableString("insert length", new [] { 			new LocaleString(@"ru", @"длина вставки") 			});
            // ifs_def feeds IFS (55), with eight codes "0" to "7". The fixing hole class is its
            // only user, where it sits beside D1.
            var ifs_def = new LocalizableString("insert mounting style code", new LocaleString[] { 			});
            // gal_def feeds the entry coded "GAN" at position 56, the third and last property of
            // the chip breaker class.
            var gal_def = new LocalizableString("insert rake angle", new [] { 			new LocaleString(@"ru", @"передний угол вставки") 			});
            // isc_def feeds the entry coded "SSC" at 57, a STRING_TYPE with format "X3" and no
            // codes. The drilling insert and the specific profile insert list it.
            var isc_def = new LocalizableString("insert seat size code", new [] { 			new LocaleString(@"ru", @"код величины посадки вставки") 			});
            // sc_def feeds SC (58), with sixteen one-letter shape codes. The four shape families
            // and the round insert list it; the drilling insert, non replaceable item and specific
            // profile insert do not.
            var sc_def = new LocalizableString("insert shape code", new [] { 			new LocaleString(@"ru", @"код формы вставки") 			});
            // s_def and s1_def feed S (59) and S1 (60). They always appear as a pair: in the
            // drilling insert, shape families 27, 33, 37 and 39, the round insert and the specific
            // profile insert.
            var s_def = new LocalizableString("insert thickness", new [] { 			new LocaleString(@"ru", @"толщина вставки") 			});
            var s1_def = new LocalizableString("insert thickness total", new LocaleString[] { 			});
            // w1_def feeds W1 (61). It is listed by the ball nosed profile, the drilling insert,
            // the two nonequilateral families and the specific profile insert.
            var w1_def = new LocalizableString("insert width", new [] { 			new LocaleString(@"ru", @"ширина вставки") 			});
            // iep_def feeds IEP (62), a BOOLEAN_TYPE that the drilling profile and the drilling
            // insert list. The interrupted cutting edge class (7) does not list it; that class has
            // an empty list.
            var iep_def = new LocalizableString("interrupted edge property", new [] { 			new LocaleString(@"ru", @"с прерывистой кромкой") 			});
            // m_def and m2_def feed M (63) and M2 (64). M2 is the only difference between the two
            // equilateral families. The nonequiangular list (classes 33) is the equiangular one
            // (27) with index 64 added, 25 entries against 24. The two nonequilateral families
            // list both M and M2.
            var m_def = new LocalizableString("m-dimension", new [] { 			new LocaleString(@"ru", @"параметр m") 			});
            var m2_def = new LocalizableString("m2-dimension", new LocaleString[] { 			});
            // mw_def and oaln_def feed MW (65) and OALN (66). These two, with SIG (67) and PL (68)
            // from the next names, are listed only by the drilling insert class, so removing that
            // class's list would leave all four unused by any class.
            var mw_def = new LocalizableString("margin width", new LocaleString[] { 			});
            var oaln_def = new LocalizableString("overall length minimum", new LocaleString[] { 			});
            // sig_def feeds SIG (67), in "deg" with format "NR2 S..3.6". It shares that format
            // with PAL, PAR, RA, RAL and RAR, while most other real-valued entries carry "NR2
            // S..3.3".
            var sig_def = new LocalizableString("point angle", new LocaleString[] { 			});
            var pl_def = new LocalizableString("point length", new LocaleString[] { 			});
            // pal_def and par_def feed PAL (69) and PAR (70). The grooving and threading profiles
            // and the specific profile insert list them together; the non replaceable item class
            // lists PAR without PAL.
            var pal_def = new LocalizableString("profile angle left hand", new LocaleString[] { 			});
            var par_def = new LocalizableString("profile angle right hand", new [] { 			new LocaleString(@"ru", @"правый профильный угол") 			});
            // pdx_def and pdy_def feed PDX (71) and PDY (72), which the threading profile and the
            // specific profile insert list. pna_def feeds PNA (73), which the grooving profile
            // lists as well. prfrad_def feeds PRFRAD (74), which only the specific profile insert
            // lists.
            var pdx_def = new LocalizableString("profile distance ex", new [] { 			new LocaleString(@"ru", @"профильное расстояние ex") 			});
            var pdy_def = new LocalizableString("profile distance ey", new LocaleString[] { 			});
            var pna_def = new LocalizableString("profile included angle", new [] { 			new LocaleString(@"ru", @"прилегающий профильный угол") 			});
            var prfrad_def = new LocalizableString("profile radius", new LocaleString[] { 			});
            // pfs_def feeds PFS (75), with ten codes "1" to "10". The grooving and threading
            // profiles and the specific profile insert list it.
            var pfs_def = new LocalizableString("profile style code", new [] { 			new LocaleString(@"ru", @"код типа профиля") 			});
            // ra_def feeds RA (76), which only the ball nosed profile lists. ral_def and rar_def
            // feed RAL (77) and RAR (78), which the grooving profile and the specific profile
            // insert list.
            var ra_def = new LocalizableString("relief angle", new [] { 			new LocaleString(@"ru", @"задний угол") 			});
            var ral_def = new LocalizableString("relief angle left hand", new LocaleString[] { 			});
            var rar_def = new LocalizableString("relief angle right hand", new LocaleString[] { 			});
            // rcp_def feeds RCP (79). Nine classes list it: the drilling, grooving and threading
            // profiles, the drilling insert, shape families 27, 33, 37 and 39 and the specific
            // profile insert. The rounded corner class (4) lists RE (18) instead.
            var rcp_def = new LocalizableString("rounded corner property", new [] { 			new LocaleString(@"ru", @"с закругленным углом") 			});
            // tg_def feeds TG (80). TG and TPI (94) are the only REAL_TYPE entries, and both carry
            // an empty unit string instead of "mm" or "deg". TG is listed by the threading profile
            // and the specific profile insert.
            var tg_def = new LocalizableString("taper gradient", new [] { 			new LocaleString(@"ru", @"конусный градиент") 			});
            // ztt_def feeds ZTT (81), an INT_TYPE count that only the threading profile lists.
            var ztt_def = new LocalizableString("taper thread count", new LocaleString[] { 			});
            // thft_def feeds THFT (82), with nineteen codes, which the threading profile and the
            // specific profile insert list. thdh_def feeds THDH (83), which only the threading
            // profile lists. Its codes "LH" and "RH" are separate objects from HAND's "L" and "R".
            var thft_def = new LocalizableString("thread form type", new [] { 			new LocaleString(@"ru", @"тип формы резьбы") 			});
            var thdh_def = new LocalizableString("thread hand", new LocaleString[] { 			});
            // hc_def, hb_def and ha_def feed HC, HB and HA at 84, 85 and 86, all in "mm". Only the
            // threading profile lists them; the specific profile insert skips from 82 to 87.
            var hc_def = new LocalizableString("thread height actual", new [] { 			new LocaleString(@"ru", @"фактическая высота резьбы") 			});
            var hb_def = new LocalizableString("thread height difference", new [] { 			new LocaleString(@"ru", @"разновысотность витков резьбы") 			});
            var ha_def = new LocalizableString("thread height theoretical", new [] { 			new LocaleString(@"ru", @"теоретическая высота резьбы") 			});
            // tp_def, tpx_def and tpn_def feed TP (87), TPX (88) and TPN (89), all in "mm". TPX
            // and TPN are LEVEL_TYPE while TP is REAL_MEASURE_TYPE. The threading profile and the
            // specific profile insert list all three.
            var tp_def = new LocalizableString("thread pitch", new [] { 			new LocaleString(@"ru", @"шаг резьбы") 			});
            var tpx_def = new LocalizableString("thread pitch maximum", new [] { 			new LocaleString(@"ru", @"максимальный шаг резьбы") 			});
            var tpn_def = new LocalizableString("thread pitch minimum", new [] { 			new LocaleString(@"ru", @"минимальный шаг резьбы") 			});
            // tpt_def feeds TPT (90), with codes "F" and "P", which the threading profile and the
            // specific profile insert list. tctr_def on the next line feeds TCTR (91), a
            // STRING_TYPE without codes that only the specific profile insert lists.
            var tpt_def = new LocalizableString("thread profile type", new LocaleString[] { 			});
            var tctr_def = new LocalizableString("thread tolerance class", new [] { 			new LocaleString(@"ru", @"поле допусков для резьбы") 			});
            // ttp_def feeds TTP (92), whose codes "INT" and "EXT" are both three characters under
            // format "X3". thl_def on the next line feeds THL (93). Both are listed by the
            // threading profile and the specific profile insert.
            var ttp_def = new LocalizableString("thread type", new [] { 			new LocaleString(@"ru", @"тип резьбы") 			});
            var thl_def = new LocalizableString("threading length", new LocaleString[] { 			});
            // tpi_def, tpix_def and tpin_def feed TPI (94), TPIX (95) and TPIN (96). The last two
            // are LEVEL_TYPE with an empty unit, unlike TPX and TPN in "mm". The threading profile
            // and the specific profile insert list all three.
            var tpi_def = new LocalizableString("threads per inch", new [] { 			new LocaleString(@"ru", @"число витков резьбы на дюйм") 			});
            var tpix_def = new LocalizableString("threads per inch maximum", new [] { 			new LocaleString(@"ru", @"максимальное число витков резьбы на дюйм") 			});
            var tpin_def = new LocalizableString("threads per inch minimum", new [] { 			new LocaleString(@"ru", @"минимальное число витков на дюйм") 			});
            // tce_def feeds TCE (97), with twenty-four one-letter codes. Nine classes list it: the
            // drilling, grooving and threading profiles, shape families 27, 33, 37 and 39, the
            // round insert and the specific profile insert.
            var tce_def = new LocalizableString("tipped cutting edge code", new [] { 			new LocaleString(@"ru", @"код армированной режущей кромки") 			});
            // tc_def feeds TC (98), the only STRING_TYPE entry with a code list; every other entry
            // with codes has a NON_QUANTITATIVE type. Shape families 27, 33, 37 and 39 and the
            // round insert list it.
            var tc_def = new LocalizableString("tolerance class insert", new LocaleString[] { 			});
            // nt_def feeds NT (99), an INT_TYPE count that the threading profile and the specific
            // profile insert list.
            var nt_def = new LocalizableString("tooth count", new [] { 			new LocaleString(@"ru", @"число зубцов") 			});
            // wt_def feeds WT (100), the only entry with unit "kg". Eight classes list it: the
            // drilling insert, shape families 27, 33, 37 and 39, the non replaceable item, the
            // round insert and the specific profile insert.
            var wt_def = new LocalizableString("weight of item", new [] { 			new LocaleString(@"ru", @"давление режущего элемента") 			});
            // bs_def, wep_def and bsr_def feed the last three entries, BS (101), WEP (102) and BSR
            // (103). BS and BSR go to the wiper edge class. WEP, a BOOLEAN_TYPE with format
            // "X0,1", goes to the four shape families and the specific profile insert instead.
            var bs_def = new LocalizableString("wiper edge length", new [] { 			new LocaleString(@"ru", @"длина зачистной кромки") 			});
            var wep_def = new LocalizableString("wiper edge property", new [] { 			new LocaleString(@"ru", @"зачистная кромка") 			});
            var bsr_def = new LocalizableString("wiper edge radius", new LocaleString[] { 			});
            // Class names start here and match the classes array one for one: cif_def is position
            // 0, cbkr_def is 1, and so on to spins_def at 42. cif_def names the feature root,
            // whose own property list is empty.
            var cif_def = new LocalizableString("cutting item feature", new [] { 			new LocaleString(@"ru", @"характеристика режущего элемента") 			});
            // cbkr_def names the chip breaker class (1). Its Russian text matches cbp_def's, but
            // the two LocaleString objects are separate.
            var cbkr_def = new LocalizableString("chip breaker", new [] { 			new LocaleString(@"ru", @"стружколом") 			});
            // corner_def names the cutting corner class (2). The chamfered corner (3) and rounded
            // corner (4) classes, named on the next two lines, link to it as their parent.
            var corner_def = new LocalizableString("cutting corner", new [] { 			new LocaleString(@"ru", @"угол при вершине резания") 			});
            var chcc_def = new LocalizableString("chamfered corner", new [] { 			new LocaleString(@"ru", @"скошенная вершина") 			});
            var rndc_def = new LocalizableString("rounded corner", new [] { 			new LocaleString(@"ru", @"скругленный угол") 			});
            // ctedg_def names the cutting edge class (5). The next five names, for classes 6 to
            // 10, all link to it as their parent.
            var ctedg_def = new LocalizableString("cutting edge", new [] { 			new LocaleString(@"ru", @"режущая кромка") 			});
            var ctec_def = new LocalizableString("cutting edge condition", new [] { 			new LocaleString(@"ru", @"ровная режущая кромка") 			});
            // ceint_def, and cemn_def two lines down, name classes 7 and 9, which have empty
            // property lists here. cemj_def between them names class 8, which has five entries.
            var ceint_def = new LocalizableString("cutting edge interrupted", new [] { 			new LocaleString(@"ru", @"прерывистая режущая кромка") 			});
            var cemj_def = new LocalizableString("cutting edge major", new [] { 			new LocaleString(@"ru", @"главная режущая кромка") 			});
            var cemn_def = new LocalizableString("cutting edge minor", new [] { 			new LocaleString(@"ru", @"вспомогательная режущая кромка") 			});
            var wpe_def = new LocalizableString("wiper edge", new [] { 			new LocaleString(@"ru", @"зачистная кромка") 			});
            // coating_def and material_def name classes 11 and 12. Both have empty property lists
            // and link straight to the feature root.
            var coating_def = new LocalizableString("cutting item coating", new [] { 			new LocaleString(@"ru", @"покрытие режущего элемента") 			});
            var material_def = new LocalizableString("cutting item material", new [] { 			new LocaleString(@"ru", @"материал режущего элемента") 			});
            // ciprf_def names the profile class (13). It lists nothing itself and is the parent of
            // the four profiles named next, 14 to 17: ball nosed, drilling, grooving and
            // threading.
            var ciprf_def = new LocalizableString("cutting item profile", new [] { 			new LocaleString(@"ru", @"профиль режущего элемента") 			});
            var bnprf_def = new LocalizableString("ball nosed profile", new [] { 			new LocaleString(@"ru", @"сферический профиль") 			});
            var drprf_def = new LocalizableString("drilling profile", new [] { 			new LocaleString(@"ru", @"профиль сверла") 			});
            var gpprf_def = new LocalizableString("grooving parting profile", new [] { 			new LocaleString(@"ru", @"профиль стружкоразделительной канавки") 			});
            var thprf_def = new LocalizableString("threading profile", new [] { 			new LocaleString(@"ru", @"профиль стружкоразделительный") 			});
            // fxhl_def names class 18, fixing hole. flnk_def on the next line names class 19,
            // flank, the parent of flank major, flank minor and flank wiper edge at 20 to 22.
            var fxhl_def = new LocalizableString("fixing hole", new [] { 			new LocaleString(@"ru", @"установочное отверстие") 			});
            var flnk_def = new LocalizableString("flank", new [] { 			new LocaleString(@"ru", @"задняя поверхность") 			});
            var flmj_def = new LocalizableString("flank major", new [] { 			new LocaleString(@"ru", @"главная задняя поверхность") 			});
            var flmn_def = new LocalizableString("flank minor", new [] { 			new LocaleString(@"ru", @"вспомогательная задняя поверхность") 			});
            var flew_def = new LocalizableString("flank wiper edge", new [] { 			new LocaleString(@"ru", @"зачистная кромка задней поверхности") 			});
            // gacirc_def names the gauge circle class (23), which lists DG and GADS. Its name and
            // description have empty locale lists.
            var gacirc_def = new LocalizableString("gauge circle", new LocaleString[] { 			});
            var insc_def = new LocalizableString("inscribed circle", new [] { 			new LocaleString(@"ru", @"вписанная окружность") 			});
            // cins_def names class 25, the root of the item type tree. Every class after it in the
            // array links back to it, directly or through one parent.
            var cins_def = new LocalizableString("cutting item type", new [] { 			new LocaleString(@"ru", @"тип режущего элемента") 			});
            // drlins_def names the drilling insert class (26), a direct child of 25. It has
            // twenty-seven property entries, the third-longest list after the specific profile
            // insert (52) and the threading profile (28).
            var drlins_def = new LocalizableString("drilling insert", new LocaleString[] { 			});
            // eqleqa_def names class 27. The five classes named next, hexagonal to triangular (28
            // to 32), link to it and list no properties of their own.
            var eqleqa_def = new LocalizableString("equilateral equiangular", new [] { 			new LocaleString(@"ru", @"равносторонний равноугольный") 			});
            var hexin_def = new LocalizableString("hexagonal insert", new [] { 			new LocaleString(@"ru", @"шестиугольная вставка") 			});
            var octins_def = new LocalizableString("octagonal insert", new [] { 			new LocaleString(@"ru", @"восьмиугольная вставка") 			});
            var pentins_def = new LocalizableString("pentagonal insert", new [] { 			new LocaleString(@"ru", @"пятиугольная вставка") 			});
            var sqins_def = new LocalizableString("square insert", new [] { 			new LocaleString(@"ru", @"квадратная вставка") 			});
            var trianins_def = new LocalizableString("triangular insert", new [] { 			new LocaleString(@"ru", @"треугольная вставка") 			});
            // eqlnqa_def names class 33, the parent of rhombic (34) and trigon (35), both with
            // empty lists.
            var eqlnqa_def = new LocalizableString("equilateral nonequiangular", new [] { 			new LocaleString(@"ru", @"равносторонний неравноугольный") 			});
            var rhmbins_def = new LocalizableString("rhombic insert", new [] { 			new LocaleString(@"ru", @"ромбическая вставка") 			});
            var trigins_def = new LocalizableString("trigon insert", new [] { 			new LocaleString(@"ru", @"трехгранная вставка") 			});
            // nrci_def names the non replaceable cutting item class (36), a direct child of the
            // type root with eleven entries. Unlike the shape families, it lists PAR (70) but not
            // SC (58) or S (59).
            var nrci_def = new LocalizableString("non replaceable cutting item", new LocaleString[] { 			});
            // nleqa_def names class 37, whose short name is "nqleqa". Its property list is the
            // same sequence of 26 indices as class 39's; the two arrays are separate but hold the
            // same property objects. Class 38, rectangular insert, links to it.
            var nleqa_def = new LocalizableString("nonequilateral equiangular", new [] { 			new LocaleString(@"ru", @"неравносторонний равноугольный") 			});
            var rectins_def = new LocalizableString("rectangular insert", new [] { 			new LocaleString(@"ru", @"прямоугольная вставка") 			});
            // nqlnqa_def names class 39, the parent of the parallelogram insert (40).
            var nqlnqa_def = new LocalizableString("nonequilateral nonequiangular", new [] { 			new LocaleString(@"ru", @"неравносторонний неравноугольный") 			});
            var parins_def = new LocalizableString("parallelogram insert", new [] { 			new LocaleString(@"ru", @"параллелограммная вставка") 			});
            // rndins_def names the round insert class (41). spins_def names the specific profile
            // insert (42), which has the longest list, fifty-two entries. Both link straight to
            // the type root.
            var rndins_def = new LocalizableString("round insert", new [] { 			new LocaleString(@"ru", @"круглая вставка") 			});
            var spins_def = new LocalizableString("specific profile insert", new [] { 			new LocaleString(@"ru", @"вставка фасонного профиля") 			});
            var cif_desc = new LocalizableString("characteristic of a cutting item that cannot exist independently of the cutting item", new [] { 			new LocaleString(@"ru", @"Характеристика режущего элемента, относящаяся только к данному элементу") 			});
            var cbkr_desc = new LocalizableString("modification of the face of a cutting item to control or break the chip", new [] { 			new LocaleString(@"ru", @"Передняя грань режущего элемента, предназначенная для регулирования отвода стружки") 			});
            var corner_desc = new LocalizableString("transition between two cutting edges", new [] { 			new LocaleString(@"ru", @"Сопряжение двух режущих кромок") 			});
            var chcc_desc = new LocalizableString("linear transition between two cutting edges", new [] { 			new LocaleString(@"ru", @"Линейное сопряжение двух режущих кромок") 			});
            var rndc_desc = new LocalizableString("curved transition between two cutting edges", new [] { 			new LocaleString(@"ru", @"Нелинейное сопряжение двух режущих кромок") 			});
            var ctedg_desc = new LocalizableString("junction between two surfaces that performs the cutting operation", new [] { 			new LocaleString(@"ru", @"Линия пересечения двух режущих поверхностей") 			});
            var ctec_desc = new LocalizableString("possession by the cutting edge of specific characteristics", new [] { 			new LocaleString(@"ru", @"Тип режущей кромки с конкретными характеристиками") 			});
            var ceint_desc = new LocalizableString("cutting edge with discontinuities of sufficient magnitude to prevent chip formation at the point where they occur", new [] { 			new LocaleString(@"ru", @"Режущая кромка с зазубринами, предотвращающими образование стружки в соответствующих точках") 			});
            var cemj_desc = new LocalizableString("junction between the face and the main flank that performs the cutting action to create the transient surface on a workpiece", new [] { 			new LocaleString(@"ru", @"Линия пересечения передней и главной задней поверхностей, по которой осуществляют операцию резания для получения обработанной поверхности заготовки") 			});
            var cemn_desc = new LocalizableString("junction between the face and the minor flank that does not contribute to the creation of the transient surface on the workpiece", new [] { 			new LocaleString(@"ru", @"Линия пересечения передней и вспомогательной задней поверхностей режущего инструмента, по которой не осуществляют операцию резания для получения обработанной поверхности заготовки") 			});
            var wpe_desc = new LocalizableString("cutting edge with a wiper configuration", new [] { 			new LocaleString(@"ru", @"Режущая кромка, которая не участвует в конфигурировании обработанной поверхности") 			});
            var coating_desc = new LocalizableString("additional material deposited on the surface of a cutting item", new [] { 			new LocaleString(@"ru", @"Дополнительный материал, наносимый на поверхность режущего элемента") 			});
            var material_desc = new LocalizableString("substance from which a cutting item is made", new [] { 			new LocaleString(@"ru", @"Вещество, из которого изготовлен режущий элемент") 			});
            var ciprf_desc = new LocalizableString("shape traced out by the cutting edges of a cutting item", new [] { 			new LocaleString(@"ru", @"Форма, описываемая режущими кромками режущего элемента") 			});
            var bnprf_desc = new LocalizableString("shape of the perimeter of a cutting item that creates a semi-spherical profile", new [] { 			new LocaleString(@"ru", @"Форма периметра режущего элемента, образующая профиль полусферы") 			});
            var drprf_desc = new LocalizableString("shape of the perimeter of a cutting item that creates a drilled hole", new [] { 			new LocaleString(@"ru", @"Форма периметра режущего элемента, которая создает просверленное отверстие") 			});
            var gpprf_desc = new LocalizableString("shape of the perimeter of a cutting item that creates the profile of a groove", new [] { 			new LocaleString(@"ru", @"Форма периметра режущего элемента, образующая профиль канавки") 			});
            var thprf_desc = new LocalizableString("shape of the perimeter of a cutting item that creates a screw thread", new [] { 			new LocaleString(@"ru", @"Форма периметра режущего элемента, нарезающего винтовую резьбу") 			});
            var fxhl_desc = new LocalizableString("hole through the body of a replaceable cutting item that is used for attaching the cutting item to a tool item", new [] { 			new LocaleString(@"ru", @"Отверстие, просверленное в корпусе сменной режущей пластины для ее крепления к режущему элементу инструмента") 			});
            var flnk_desc = new LocalizableString("surface or surfaces of a cutting item that pass over the transient surface of the workpiece", new [] { 			new LocaleString(@"ru", @"Одна или несколько поверхностей режущего элемента, движущихся над поверхностью резания заготовки") 			});
            var flmj_desc = new LocalizableString("surface of a cutting item that moves over the transient surface of the workpiece", new [] { 			new LocaleString(@"ru", @"Поверхность режущего элемента, движущаяся над поверхностью резания заготовки") 			});
            var flmn_desc = new LocalizableString("surface of a cutting item that does not move over the transient surface of the workpiece", new [] { 			new LocaleString(@"ru", @"Поверхность режущего элемента, не движущаяся над поверхностью резания заготовки") 			});
            var flew_desc = new LocalizableString("flank of a cutting item that has a wiper edge", new [] { 			new LocaleString(@"ru", @"Задняя поверхность режущего элемента с зачистной кромкой") 			});
            var gacirc_desc = new LocalizableString("circle established by a measurement device on a cutting item that does not have an inscribed circle", new LocaleString[] { 			});
            var insc_desc = new LocalizableString("circle to which all edges of an equilateral and round regular insert are tangential", new [] { 			new LocaleString(@"ru", @"Окружность, по отношению к которой все кромки равносторонней круглой вставки правильной формы являются касательными") 			});
            var cins_desc = new LocalizableString("family of items that can be held by a tool item or be part of a solid tool", new [] { 			new LocaleString(@"ru", @"Форма сменного режущего элемента, подходящая для установки на данный режущий инструмент") 			});
            var drlins_desc = new LocalizableString("type of cutting item that is used for drilling operations", new LocaleString[] { 			});
            var eqleqa_desc = new LocalizableString("type of cutting item of regular geometric shape with sides of equal length and equal included angles", new [] { 			new LocaleString(@"ru", @"Тип режущего элемента правильной геометрической формы со сторонами равной длины и равными прилежащими углами") 			});
            var hexin_desc = new LocalizableString("replaceable cutting item with six equal sides and six equal internal angles", new [] { 			new LocaleString(@"ru", @"Сменная режущая вставка с шестью равными сторонами и шестью равными внутренними углами") 			});
            var octins_desc = new LocalizableString("replaceable cutting item with eight equal sides and eight equal internal angles", new [] { 			new LocaleString(@"ru", @"Сменная режущая вставка с восемью равными сторонами и восемью равными внутренними углами") 			});
            var pentins_desc = new LocalizableString("replaceable cutting item with five equal sides and five equal internal angles", new [] { 			new LocaleString(@"ru", @"Сменная режущая вставка с пятью равными сторонами и пятью равными внутренними углами") 			});
            var sqins_desc = new LocalizableString("replaceable cutting item with four equal sides and four equal internal angles", new [] { 			new LocaleString(@"ru", @"Сменная режущая вставка с четырьмя равными сторонами и четырьмя равными внутренними углами") 			});
            var trianins_desc = new LocalizableString("replaceable cutting item with three equal sides and three equal internal angles", new [] { 			new LocaleString(@"ru", @"Сменная режущая вставка с тремя равными сторонами и тремя равными внутренними углами") 			});
            var eqlnqa_desc = new LocalizableString("type of cutting item of regular geometric shape with sides of equal length and non-equal included angles", new [] { 			new LocaleString(@"ru", @"Тип режущего элемента правильной геометрической формы со сторонами равной длины и неравными прилежащими углами") 			});
            var rhmbins_desc = new LocalizableString("replaceable cutting item with two cutting corners, four sides of equal length and four internal angles none of which are equal to 90°", new [] { 			new LocaleString(@"ru", @"Сменная режущая вставка с двумя режущими вершинами, четырьмя сторонами равной длины и четырьмя внутренними углами, ни один из которых не равен 90°") 			});
            var trigins_desc = new LocalizableString("replaceable cutting item with a generally triangular shape with enlarged included angles", new [] { 			new LocaleString(@"ru", @"Сменная режущая вставка обычно треугольной формы с увеличенными углами у вершин") 			});
            var nrci_desc = new LocalizableString("cutting item that is permanently fixed to, or part of, a tool item", new LocaleString[] { 			});
            var nleqa_desc = new LocalizableString("type of cutting item of regular geometric shape with sides of non-equal length and equal included angles", new [] { 			new LocaleString(@"ru", @"Тип режущего элемента правильной геометрической формы со сторонами разной длины и разными углами у вершин") 			});
            var rectins_desc = new LocalizableString("replaceable cutting item with four sides and four equal internal angles", new [] { 			new LocaleString(@"ru", @"Сменная режущая вставка с четырьмя сторонами и четырьмя равными внутренними углами") 			});
            var nqlnqa_desc = new LocalizableString("type of cutting item of regular geometric shape with sides of non-equal lengths and non-equal included angles", new [] { 			new LocaleString(@"ru", @"Тип режущего элемента неправильной геометрической формы со сторонами разной длины и разными прилежащими углами") 			});
            var parins_desc = new LocalizableString("replaceable cutting item with four sides and four internal angles none of wich are equal to 90°", new [] { 			new LocaleString(@"ru", @"Сменный режущий элемент с четырьмя гранями и четырьмя внутренними углами, ни один из которых не равен 90°") 			});
            var rndins_desc = new LocalizableString("type of cutting item with circular edges", new [] { 			new LocaleString(@"ru", @"Тип режущего элемента с круговыми кромками") 			});
            var spins_desc = new LocalizableString("type of cutting item that possess a defined profile shape", new [] { 			new LocaleString(@"ru", @"Тип режущего элемента с фасонным профилем") 			});

            // Description texts, passed to the property and class constructors next to the
            // matching *_def name.
            var ccp_desc = new LocalizableString("possession of a chamfered corner", new LocaleString[] { });
            // The property descriptions follow the properties array in the same order as the names
            // above, from cb_desc at position 1 to bsr_desc at 103. Counting to a description
            // therefore gives the array index of the entry it describes.
            var cb_desc = new LocalizableString("number of faces of a cutting item that have chip breakers", new [] { new LocaleString(@"ru", @"Число граней режущего элемента, оснащенного стружколомом") });
            var cbmd_desc = new LocalizableString("manufacturer’s identifier for a chip breaker", new LocaleString[] { });
            var cbp_desc = new LocalizableString("possession by a profile of a chip breaker", new [] { new LocaleString(@"ru", @"Профиль для удаления стружки") });
            var lbb_desc = new LocalizableString("width of a chip breaker measured at the mid-point of its length", new LocaleString[] { });
            var cea_desc = new LocalizableString("obtuse angle between the chisel edge and a line from the cutting reference point to the corresponding chisel edge corner; the angle is measured in a plane perpendicular to the tool item axis", new LocaleString[] { });
            var cel_desc = new LocalizableString("length of the edge formed by the intersection of the flanks", new LocaleString[] { });
            var an_desc = new LocalizableString("angle of the major flank of the insert measured from a plane tangential to the cutting edge and perpendicular to the XY-plane of the coordinate system", new [] { new LocaleString(@"ru", @"Угол наклона главной задней поверхности вставки, измеряемый между касательной плоскостью к режущей кромке и перпендикуляром к плоскости XY координатной системы") });
            var ann_desc = new LocalizableString("angle of the minor flank of the insert measured from a plane tangential to the minor cutting edge and perpendicular to the XY-plane of the coordinate system.", new [] { new LocaleString(@"ru", @"Угол наклона вспомогательной задней поверхности вставки, измеряемый между касательной плоскостью к вспомогательной режущей кромке и перпендикуляром к плоскости XY координатной системы") });
            var ast_desc = new LocalizableString("angle of the flank of the wiper edge of the insert measured from a plane tangential to the wiper edge and perpendicular to the XY-plane of the coordinate system", new [] { new LocaleString(@"ru", @"Угол наклона задней поверхности зачистнои кромки вставки, измеряемый между касательной плоскостью к зачистной кромке и перпендикуляром к плоскости XY координатной системы") });
            var ctp_desc = new LocalizableString("possession of a coating by a cutting item type", new [] { new LocaleString(@"ru", @"Тип режущего элемента с нанесенным покрытием") });
            var cnsc_desc = new LocalizableString("identifier for the arrangement for the entry of the coolant supply", new LocaleString[] { });
            var cxsc_desc = new LocalizableString("identifier for the arrangement for the entry of the coolant supply", new LocaleString[] { });
            var kch_desc = new LocalizableString("angle of a chamfer on a corner measured from the major cutting edge", new [] { new LocaleString(@"ru", @"Угол скоса, отсчитываемый от главной режущей кромки") });
            var bch_desc = new LocalizableString("nominal length of a chamfered corner measured in the XY-plane", new [] { new LocaleString(@"ru", @"Номинальная длина фаски, измеренная в плоскости XY") });
            var chw_desc = new LocalizableString("projected length of the chamfer on a corner of a cutting item measured in the XY-plane parallel to the X-axis", new [] { new LocaleString(@"ru", @"Длина проекции фаски режущего элемента, измеренная в плоскости XY в направлении, параллельном оси X") });
            var cnc_desc = new LocalizableString("number of corners that participate in the cutting process", new LocaleString[] { });
            // cnid_desc, like ceid_desc further down, states an allowed range only as text. CNID
            // is built as INT_TYPE with format "NR1 S..4", and nothing here compares a value with
            // that range.
            var cnid_desc = new LocalizableString("integer number in the range -n < 0 < +n that identifies a cutting corner", new [] { new LocaleString(@"ru", @"Целое число, входящее в диапазон -n<0<+n, идентифицирующее вершину резания") });
            var re_desc = new LocalizableString("nominal radius of a rounded corner measured in the XY-plane", new [] { new LocaleString(@"ru", @"Номинальный радиус закругленного угла, измеренного в плоскости XY") });
            var cdx_desc = new LocalizableString("maximum penetration of a cutting edge on the first infeed motion measured parallel to the feed direction.", new [] { new LocaleString(@"ru", @"Максимальное проникновение режущей кромки при первом углублении режущего элемента") });
            var krins_desc = new LocalizableString("angle between the major cutting edge and the wiper edge", new LocaleString[] { });
            var psirl_desc = new LocalizableString("angle in the XY-plane between the X-axis and the major cutting edge measured in a negative direction (clockwise)", new LocaleString[] { });
            var psirr_desc = new LocalizableString("angle in the XY-plane between the X-axis and the major cutting edge measured in a positive direction (counter clockwise)", new [] { new LocaleString(@"ru", @"Угол в плоскости XY между осью X и главной режущей кромкой, измеренный в положительном направлении (против часовой стрелки)") });
            var cecc_desc = new LocalizableString("identifier for the state of a cutting edge", new [] { new LocaleString(@"ru", @"Идентификатор состояния режущей кромки") });
            var cedc_desc = new LocalizableString("number of edges of a cutting profile that can participate in the cutting process", new [] { new LocaleString(@"ru", @"Число кромок профиля резания которые могут участвовать в процессе резания") });
            var cecv_desc = new LocalizableString("curvature of the major cutting edge measured in the xy-plane.", new [] { new LocaleString(@"ru", @"Кривизна главной режущей кромки, измеренная в плоскости XY") });
            var le_desc = new LocalizableString("portion of the length of a cutting edge of a cutting item that is intended to perform the cutting operation", new [] { new LocaleString(@"ru", @"Длина части режущей кромки режущего элемента, предназначенной для выполнения операции резания") });
            var ceid_desc = new LocalizableString("integer number in the range -n < 0 < +n that identifies a cutting edge.", new [] { new LocaleString(@"ru", @"Целое число, входящее в диапазон -n<0<+n, идентифицирующее режущую кромку") });
            var l_desc = new LocalizableString("theoretical length of the cutting edge of a cutting item over sharp corners", new [] { new LocaleString(@"ru", @"Теоретическая длина режущей кромки режущего элемента в заостренных вершинах") });
            var ctx_desc = new LocalizableString("difference in the direction of the x-axis between the cutting reference point and the theoretical sharp point", new LocaleString[] { });
            var cty_desc = new LocalizableString("difference in the direction of the y-axis between the cutting reference point and the theoretical sharp point", new LocaleString[] { });
            var cw_desc = new LocalizableString("width of the cut made by the cutting item(s) as it (they) penetrate(s) into the work surface", new LocaleString[] { });
            var apmx_desc = new LocalizableString("maximum engagement of the cutting edge or edges with the workpiece measured perpendicular to the feed motion", new [] { new LocaleString(@"ru", @"Максимальная длина соприкосновения режущей кромки (или нескольких режущих кромок) с обрабатываемой заготовкой, измеренная перпендикулярно к направлению подачи") });
            var angle_desc = new LocalizableString("angle of the face land measured from the xy-plane.", new [] { new LocaleString(@"ru", @"Угол передней фаски, определяемый от плоскости XY") });
            var flsc_desc = new LocalizableString("identifier for the width and the angle of a face land.", new [] { new LocaleString(@"ru", @"Идентификатор ширины и угла передней фаски") });
            var width_desc = new LocalizableString("projected length of the face land measured from a plane that is orthogonal to the xy-plane and passes through the cutting edge", new [] { new LocaleString(@"ru", @"Длина проекции передней фаски, определяемая от плоскости, перпендикулярной к плоскости XY и проходящей через режущую кромку") });
            var d1_desc = new LocalizableString("diameter of the hole through the body of an insert.", new [] { new LocaleString(@"ru", @"Диаметр сквозного отверстия в корпусе вставки") });
            var fxhlp_desc = new LocalizableString("possession by a cutting insert type of a hole through the body of the insert that is used for attaching the insert to a tool item", new [] { new LocaleString(@"ru", @"Элемент режущей вставки со сквозным отверстием в корпусе, которое используется для ее закрепления в режущем инструменте") });
            var flid_desc = new LocalizableString("ordinal number of a flank", new [] { new LocaleString(@"ru", @"Порядковый номер задней поверхности") });
            var fltt_desc = new LocalizableString("distance between the leading edge of the margin and the heel", new LocaleString[] { });
            var gacirp_desc = new LocalizableString("possession of a measuring device such as gauge roll or gauge ball to control dimensions of an item", new LocaleString[] { });
            var dg_desc = new LocalizableString("dimension of a measuring device such as cylinder or ball", new LocaleString[] { });
            var gads_desc = new LocalizableString("distance between the gauge diameter and the corner of an insert that has the primary included angle", new LocaleString[] { });
            var gdsc_desc = new LocalizableString("identifier for the general form of the cutting edges of a drilling profile, a drilling insert or a drill", new LocaleString[] { });
            // hand_desc reaches seven classes through HAND at position 44. Editing this one object
            // changes the text for all of them.
            var hand_desc = new LocalizableString("identifier used for the direction of rotation of rotating tool items and rotating adaptive items and for the position of the cutting edge of a stationary tool item, for the position of the connection used for a tool item or adaptive item with respect to the axis of the item, and for the orientation of a replaceable cutting item with respect to the insert reference system and for the orientation of a clamp", new LocaleString[] { });
            var ic_desc = new LocalizableString("diameter of a circle to which all edges of an equilateral insert are tangential.", new [] { new LocaleString(@"ru", @"Диаметр окружности, по отношению к которой все кромки равносторонней вставки являются касательными") });
            var incl_desc = new LocalizableString("possession by a cutting insert type of an inscribed circle", new [] { new LocaleString(@"ru", @"Режущая вставка, имеющая вписанную окружность") });
            var bw_desc = new LocalizableString("width of the portion of the cutting item which is mounted on the tool item", new LocaleString[] { });
            var cdi_desc = new LocalizableString("diameter of a drilling insert used for making a hole.", new [] { new LocaleString(@"ru", @"Диаметр вставки, используемой для высверливания отверстий") });
            var iic_desc = new LocalizableString("distance between two parallel tangents to the cutting edge of a round insert", new [] { new LocaleString(@"ru", @"Расстояние между двумя параллельными касательными к режущей кромке круглой вставки") });
            var ih_desc = new LocalizableString("identifier for the orientation of a replaceable cutting item with respect to the insert reference system", new [] { new LocaleString(@"ru", @"Идентификатор ориентации сменной режущей вставки относительно соответствующей системы координат вставки") });
            var eps_desc = new LocalizableString("angle between the major and the minor cutting edges of a cutting item", new LocaleString[] { });
            var noi_desc = new LocalizableString("number of equivalent positions in which a replaceable cutting item can be used", new [] { new LocaleString(@"ru", @"Число возможных для использования эквивалентных рабочих положений сменного режущего элемента") });
            var iis_desc = new LocalizableString("identifier for the condition that a particular replaceable cutting item can be mounted on a particular tool item", new LocaleString[] { });
            var insl_desc = new LocalizableString("distance between two sides of an insert when the inscribed circle cannot be used because of the shape of the insert", new [] { new LocaleString(@"ru", @"Наибольший размер сменного режущего элемента") });
            var ifs_desc = new LocalizableString("identifier for the method of holding a cutting item onto a tool item.", new LocaleString[] { });
            var gal_desc = new LocalizableString("angle of the rake measured from the XY-plane perpendicular to the cutting edge", new [] { new LocaleString(@"ru", @"Угол наклона к плоскости XY, перпендикулярной к режущей кромке") });
            var isc_desc = new LocalizableString("identifier for the size of a replaceable cutting item and the seat on a tool item or assembly item", new [] { new LocaleString(@"ru", @"Идентификатор сменного режущего элемента и величины его посадки при сборке режущего инструмента") });
            var sc_desc = new LocalizableString("identifier for the shape of a regular insert", new [] { new LocaleString(@"ru", @"Идентификатор правильной формы вставки") });
            var s_desc = new LocalizableString("distance between the bottom and the cutting edge of a replaceable cutting item.", new [] { new LocaleString(@"ru", @"Расстояние между нижней гранью и режущей кромкой сменного режущего элемента") });
            var s1_desc = new LocalizableString("distance between the bottom and the top surface of a replaceable cutting item, if the top surface is above or below the cutting edge", new LocaleString[] { });
            var w1_desc = new LocalizableString("distance between two sides of an insert when the inscribed circle cannot be used because of the shape of the insert", new [] { new LocaleString(@"ru", @"Расстояние между двумя боковыми сторонами вставки, когда форма вставки не позволяет использовать вписанную окружность") });
            var iep_desc = new LocalizableString("possession by a cutting item of an interrupted cutting edge", new [] { new LocaleString(@"ru", @"Вставка с прерывистой режущей кромкой") });
            var m_desc = new LocalizableString("distance between the nominal inscribed circle and the corner of an insert that has the primary included angle", new [] { new LocaleString(@"ru", @"Расстояние между номинальной вписанной окружностью и вершиной вставки, имеющей главный угол при вершине") });
            var m2_desc = new LocalizableString("distance between the nominal inscribed circle and the corner of an insert that has the secondary included angle", new LocaleString[] { });
            var mw_desc = new LocalizableString("dimension of the cylindrical leading edge of the fluted land measured perpendicular to the leading edge", new LocaleString[] { });
            var oaln_desc = new LocalizableString("least allowable length of an item after regrinding", new LocaleString[] { });
            var sig_desc = new LocalizableString("", new LocaleString[] { });
            var pl_desc = new LocalizableString("distance from the front point or chisel edge of the cutting tool to the point that forms the full cutting diameter, measured parallel to the tool axis", new LocaleString[] { });
            var pal_desc = new LocalizableString("angle measured in the XY-plane in a positive direction (counter-clockwise) between a plane parallel to the Y-axis and the left hand cutting edge of the profile of a cutting item", new LocaleString[] { });
            var par_desc = new LocalizableString("angle measured in the XY-plane in a negative direction (clockwise) between a plane parallel to the Y-axis and the right hand cutting edge of the profile of a cutting item", new [] { new LocaleString(@"ru", @"Угол между плоскостью, параллельной оси Y, и правой режущей кромкой профиля режущего элемента, измеренный в плоскости XY в отрицательном направлении (по часовой стрелке)") });
            var pdx_desc = new LocalizableString("distance measured in the XY-plane from the profile point of a threading insert to the side of the insert that is parallel to the YZ-plane", new [] { new LocaleString(@"ru", @"Расстояние на плоскости XY от профильной точки резьбонарезной вставки до поверхности вставки, параллельной плоскости YZ") });
            var pdy_desc = new LocalizableString("distance measured in the XY-plane from the profile point of a threading insert to a plane parallel to the XZ-plane that passes through the theoretical sharp corner of the sides of the insert", new LocaleString[] { });
            var pna_desc = new LocalizableString("angle subtended by the cutting edges of an irregular insert.", new [] { new LocaleString(@"ru", @"Угол, стягиваемый режущими кромками фасонной вставки") });
            var prfrad_desc = new LocalizableString("radius of curvature of a cutting profile", new LocaleString[] { });
            var pfs_desc = new LocalizableString("identifier for the profile of an irregular insert", new [] { new LocaleString(@"ru", @"Идентификатор профиля фасонной вставки") });
            var ra_desc = new LocalizableString("angle measured in the xy-plane between a plane parallel to the Y-axis and the relief edge of the profile of a cutting item", new [] { new LocaleString(@"ru", @"Угол между плоскостью, параллельной оси Y, и задней кромкой профиля режущего элемента, измеренный в плоскости XY") });
            var ral_desc = new LocalizableString("angle measured in the xy-plane in a negative direction (clockwise) between a plane parallel to the Y-axis and the left-hand relief edge of the profile of a cutting item", new LocaleString[] { });
            var rar_desc = new LocalizableString("angle measured in the xy-plane in a positive direction (counter-clockwise) between a plane parallel to the Y-axis and the right hand relief edge of the profile of a cutting item", new LocaleString[] { });
            var rcp_desc = new LocalizableString("possession of a corner with a constant radius", new [] { new LocaleString(@"ru", @"Свойство закругления с постоянным радиусом") });
            // tg_desc describes a ratio of two lengths. TG is built as REAL_TYPE with an empty
            // unit string, not as a measure in "mm".
            var tg_desc = new LocalizableString("ratio of the difference between the diameters of two sections to the distance between these sections", new [] { new LocaleString(@"ru", @"Угол наклона конической резьбы") });
            var ztt_desc = new LocalizableString("number of incomplete threads in the tapered section of a threading tool", new LocaleString[] { });
            var thft_desc = new LocalizableString("identifier for the cross-section shape of a thread profile", new [] { new LocaleString(@"ru", @"Идентификатор типа резьбы, создаваемой режущим элементом") });
            var thdh_desc = new LocalizableString("direction of the screwing motion of a screw thread", new LocaleString[] { });
            var hc_desc = new LocalizableString("distance along the axis of symmetry of the thread cutting profile from the actual cutting edge to the point where a normal to this axis meets the cutting profile at the maximum usable cutting edge length", new [] { new LocaleString(@"ru", @"Расстояние на оси симметрии профиля нарезаемой резьбы между действующей режущей кромкой и точкой, в которой перпендикуляр к этой оси совпадает с профилем резания на максимальной полезной длине режущей кромки") });
            var hb_desc = new LocalizableString("distance along the axis of symmetry of the thread cutting profile from the theoretical sharp point to the actual cutting edge", new [] { new LocaleString(@"ru", @"Расстояние на оси симметрии резьбонарезного профиля от теоретической вершины до действующей режущей кромки") });
            var ha_desc = new LocalizableString("distance along the axis of symmetry of the thread cutting profile from the theoretical sharp point to the point where a normal to this axis meets the cutting profile at the maximum usable cutting edge length", new [] { new LocaleString(@"ru", @"Расстояние на оси симметрии резьбонарезного профиля между теоретической вершиной резания и точкой, в которой перпендикуляр к этой оси совпадает с профилем резания на максимальной полезной длине режущей кромки") });
            var tp_desc = new LocalizableString("axial distance between a point on a thread flank and the equivalent point of the immediately adjacent and corresponding flank", new [] { new LocaleString(@"ru", @"Расстояние между соседними эквивалентными точками резания") });
            var tpx_desc = new LocalizableString("maximum thread pitch that a cutting item can produce", new [] { new LocaleString(@"ru", @"Максимальный шаг резьбы, доступный для режущего элемента") });
            var tpn_desc = new LocalizableString("minimum thread pitch which a cutting item can produce", new [] { new LocaleString(@"ru", @"Минимальный шаг резьбы, доступный для режущего элемента") });
            var tpt_desc = new LocalizableString("identifier for how much of the profile of a threading insert is used", new LocaleString[] { });
            var tctr_desc = new LocalizableString("identifier for the tolerances of a thread", new [] { new LocaleString(@"ru", @"Идентификатор допусков резьбы") });
            var ttp_desc = new LocalizableString("identifier for whether a thread is internal or external", new [] { new LocaleString(@"ru", @"Идентификатор, определяющий внутреннюю или внешнюю резьбу") });
            var thl_desc = new LocalizableString("length of that portion of a tool item or cutting item that can be used to produce a thread", new LocaleString[] { });
            // tpi_desc, tpix_desc and tpin_desc describe counts of threads per inch. TP, TPX and
            // TPN describe pitch as a distance in "mm". The threading and specific profile classes
            // list both groups side by side.
            var tpi_desc = new LocalizableString("number of threads in a one inch length of a thread", new [] { new LocaleString(@"ru", @"Число витков резьбы, которое может быть выполнено режущим элементом на одном дюйме длины заготовки") });
            var tpix_desc = new LocalizableString("maximum number of threads in a one inch length of a threaded workpiece that can be produced by a cutting item", new [] { new LocaleString(@"ru", @"Максимальное число витков резьбы, которое может быть выполнено режущим элементом на одном дюйме длины заготовки") });
            var tpin_desc = new LocalizableString("minimum number of threads in a one inch length of a threaded workpiece that can be produced by a cutting item", new [] { new LocaleString(@"ru", @"Минимальное число витков резьбы, которое может быть выполнено режущим элементом на одном дюйме длины заготовки") });
            var tce_desc = new LocalizableString("identifier for the style and the numbers of modified cutting edges composed of materials other than the main body of the cutting item", new [] { new LocaleString(@"ru", @"Идентификатор типа и числа модифицированных режущих кромок, изготовленных из материалов, отличающихся от материала корпуса режущей пластины") });
            var tc_desc = new LocalizableString("identifier for the tolerances of the inscribed circle, the insert thickness, and the m-dimension on a replaceable cutting item", new LocaleString[] { });
            var nt_desc = new LocalizableString("number of teeth per cutting edge on a threading insert", new [] { new LocaleString(@"ru", @"Число зубцов на режущей кромке резьбонарезной вставки") });
            var wt_desc = new LocalizableString("force exerted by the mass of an item", new [] { new LocaleString(@"ru", @"Усилие, создаваемое режущим элементом") });
            var bs_desc = new LocalizableString("measure of the length of a wiper edge of a cutting item.", new [] { new LocaleString(@"ru", @"Характеристика зачистной кромки режущего элемента") });
            var wep_desc = new LocalizableString("possession of a wiper edge on a cutting item.", new [] { new LocaleString(@"ru", @"Наличие зачистной кромки у режущего элемента") });
            var bsr_desc = new LocalizableString("measure of the radius of a curved wiper edge.", new LocaleString[] { });

            // Texts for the allowed coded values of enumerated properties, named
            // <property>_<code>. They are wrapped into BSU_PropertyCode objects below.
            var cnsc_0_def = new LocalizableString("without coolant", new LocaleString[] { });
            // The suffix in each cnsc_*_def name and the code text passed later to
            // BSU_PropertyCode are written separately. Renaming a variable does not change its
            // code text, and editing a code text does not rename the variable.
            var cnsc_1_def = new LocalizableString("axial concentric entry", new LocaleString[] { });
            var cnsc_2_def = new LocalizableString("radial entry", new LocaleString[] { });
            var cnsc_3_def = new LocalizableString("axial concentric and radial entry", new LocaleString[] { });
            var cnsc_4_def = new LocalizableString("axial concentric entry on circle", new LocaleString[] { });
            var cnsc_5_def = new LocalizableString("radial entry before adaptor", new LocaleString[] { });
            var cnsc_6_def = new LocalizableString("decentral over flange", new LocaleString[] { });
            var cnsc_7_def = new LocalizableString("decentral over flange and axial", new LocaleString[] { });
            var cnsc_8_def = new LocalizableString("decentral over slots on the shank", new LocaleString[] { });
            // The cxsc_*_def texts belong to CXSC at position 12. Their suffixes repeat those of
            // the cnsc texts above, but they go into different code objects and a different
            // property list.
            var cxsc_0_def = new LocalizableString("no coolant exit", new LocaleString[] { });
            var cxsc_1_def = new LocalizableString("axial concentric exit", new LocaleString[] { });
            var cxsc_2_def = new LocalizableString("radial exit", new LocaleString[] { });
            var cxsc_3_def = new LocalizableString("axial inclined exit", new LocaleString[] { });
            var cxsc_4_def = new LocalizableString("axial concentric on circle", new LocaleString[] { });
            var cxsc_5_def = new LocalizableString("axial inclined exit with nozzle, adjustable", new LocaleString[] { });
            var cxsc_6_def = new LocalizableString("decentral exit with nozzles, adjustable", new LocaleString[] { });
            var cxsc_7_def = new LocalizableString("decentral over slots on the shank", new LocaleString[] { });
            var cxsc_8_def = new LocalizableString("axial concentric or decentral with nozzles, adjustable", new LocaleString[] { });
            // The cecc texts go to ECC (23) in the order F, K, P, S, T, E. The list is passed in
            // that same order, not alphabetical.
            var cecc_F_def = new LocalizableString("sharp", new [] { new LocaleString(@"ru", @"острая") });
            var cecc_K_def = new LocalizableString("double chamfered", new [] { new LocaleString(@"ru", @"скошенная с двух сторон") });
            var cecc_P_def = new LocalizableString("double chamfered and rounded", new LocaleString[] { });
            var cecc_S_def = new LocalizableString("chamfered and rounded", new [] { new LocaleString(@"ru", @"скошенная и закругленная") });
            var cecc_T_def = new LocalizableString("chamfered", new LocaleString[] { });
            var cecc_E_def = new LocalizableString("rounded", new LocaleString[] { });
            // The gdsc codes run from 1 to 10 and then jump to 99. Nothing between 10 and 99 is
            // declared, so GDSC has eleven codes in all.
            var gdsc_1_def = new LocalizableString("super economic point", new LocaleString[] { });
            var gdsc_2_def = new LocalizableString("conventional point", new LocaleString[] { });
            var gdsc_3_def = new LocalizableString("triple flute point", new LocaleString[] { });
            var gdsc_4_def = new LocalizableString("four land point", new LocaleString[] { });
            var gdsc_5_def = new LocalizableString("point with four lands", new LocaleString[] { });
            var gdsc_6_def = new LocalizableString("four facet point", new LocaleString[] { });
            var gdsc_7_def = new LocalizableString("brade point", new LocaleString[] { });
            var gdsc_8_def = new LocalizableString("milling point without chisel edge", new LocaleString[] { });
            var gdsc_9_def = new LocalizableString("milling point with chisel edge", new LocaleString[] { });
            var gdsc_10_def = new LocalizableString("high positive point", new LocaleString[] { });
            var gdsc_99_def = new LocalizableString("special point", new LocaleString[] { });
            // The hand codes are one letter each and go to HAND, whose format is "X1".
            var hand_R_def = new LocalizableString("right hand", new LocaleString[] { });
            var hand_L_def = new LocalizableString("left hand", new LocaleString[] { });
            var hand_N_def = new LocalizableString("neutral (both) hand", new LocaleString[] { });
            // The ifs texts for 0 to 7 give IFS eight codes. The same digit texts also appear in
            // CNSC and CXSC, but as separate objects.
            var ifs_0_def = new LocalizableString("other clamping system", new LocaleString[] { });
            var ifs_1_def = new LocalizableString("without fixing hole", new LocaleString[] { });
            var ifs_2_def = new LocalizableString("cylindrical fixing hole", new LocaleString[] { });
            var ifs_3_def = new LocalizableString("partly cylindrical, 40 deg to 60 deg countersink on one or two sides", new LocaleString[] { });
            var ifs_4_def = new LocalizableString("partly cylindrical, 70 deg to 90 deg countersink on one or two sides", new LocaleString[] { });
            var ifs_5_def = new LocalizableString("notch clamping", new LocaleString[] { });
            var ifs_6_def = new LocalizableString("convex prismatic cross section", new LocaleString[] { });
            var ifs_7_def = new LocalizableString("concave prismatic section", new LocaleString[] { });
            // The sc texts give SC sixteen one-letter codes. They are declared in the same order
            // as the list later passed to SC.
            var sc_T_def = new LocalizableString("triangular 60° included angle", new LocaleString[] { });
            var sc_S_def = new LocalizableString("square", new [] { new LocaleString(@"ru", @"квадратная") });
            var sc_C_def = new LocalizableString("rhombic 80° included angle", new LocaleString[] { });
            var sc_D_def = new LocalizableString("rhombic 5° included angle", new [] { new LocaleString(@"ru", @"ромбическая с углом у вершины 55°") });
            var sc_E_def = new LocalizableString("rhombic 75° included angle", new LocaleString[] { });
            var sc_M_def = new LocalizableString("rhombic 86° included angle", new LocaleString[] { });
            var sc_V_def = new LocalizableString("rhombic 35° included angle", new [] { new LocaleString(@"ru", @"ромбическая с углом у вершины 35°") });
            var sc_L_def = new LocalizableString("rectangular", new [] { new LocaleString(@"ru", @"прямоугольная") });
            var sc_A_def = new LocalizableString("parallelogram 85° included angle", new LocaleString[] { });
            var sc_B_def = new LocalizableString("parallelogram 82° included angle", new LocaleString[] { });
            var sc_K_def = new LocalizableString("parallelogram 55° included angle", new LocaleString[] { });
            var sc_P_def = new LocalizableString("pentagonal", new LocaleString[] { });
            var sc_H_def = new LocalizableString("hexagonal", new LocaleString[] { });
            var sc_W_def = new LocalizableString("trigon", new [] { new LocaleString(@"ru", @"трехгранная") });
            var sc_O_def = new LocalizableString("octagonal", new LocaleString[] { });
            var sc_R_def = new LocalizableString("round", new [] { new LocaleString(@"ru", @"круглая") });
            // The pfs texts give PFS ten codes, "1" to "10". "10" is the only two-character code
            // in that list.
            var pfs_1_def = new LocalizableString("rectangular groove", new [] { new LocaleString(@"ru", @"прямоугольная канавка") });
            var pfs_2_def = new LocalizableString("rectangular one side full inclined groove", new [] { new LocaleString(@"ru", @"прямоугольная канавка, скошенная с одной стороны") });
            var pfs_3_def = new LocalizableString("triangular groove", new [] { new LocaleString(@"ru", @"треугольная канавка") });
            var pfs_4_def = new LocalizableString("rectangular groove 1 or 2, one side chamfered", new [] { new LocaleString(@"ru", @"прямоугольная канавка 1 или 2 с одной закругленной стороной") });
            var pfs_5_def = new LocalizableString("rectangular groove 1 or 2, both sides chamfered", new [] { new LocaleString(@"ru", @"прямоугольная канавка 1 или 2 с обеими скошенными сторонами") });
            var pfs_6_def = new LocalizableString("trapezoid groove", new [] { new LocaleString(@"ru", @"трапецеидальная канавка") });
            var pfs_7_def = new LocalizableString("trapezoid groove with curved top flat", new [] { new LocaleString(@"ru", @"трапецеидальная канавка с плоским выступом") });
            var pfs_8_def = new LocalizableString("trapezoid groove full rounded", new [] { new LocaleString(@"ru", @"полностью закругленная трапецеидальная канавка") });
            var pfs_9_def = new LocalizableString("triangular full rounded groove", new [] { new LocaleString(@"ru", @"треугольная закругленная канавка") });
            var pfs_10_def = new LocalizableString("full rounded groove", new [] { new LocaleString(@"ru", @"закругленная канавка") });
            // The thft texts give THFT nineteen codes. Most code texts pair letters with an angle
            // value, as in "M60", while "BUT", "VAM" and "NVAM" have no digits.
            var thft_M60_def = new LocalizableString("metric 60°", new LocaleString[] { });
            var thft_UN60_def = new LocalizableString("unified 60°", new LocaleString[] { });
            var thft_VP60_def = new LocalizableString("v-profile 60°", new LocaleString[] { });
            var thft_VP55_def = new LocalizableString("v-profile 55°", new LocaleString[] { });
            var thft_WH55_def = new LocalizableString("whitworth 55°", new LocaleString[] { });
            var thft_NPT60_def = new LocalizableString("national pipe thread 60°", new LocaleString[] { });
            var thft_RN30_def = new LocalizableString("round 30°", new LocaleString[] { });
            var thft_BSPT55_def = new LocalizableString("British standard pipe thread 55°", new LocaleString[] { });
            var thft_TP30_def = new LocalizableString("trapezoidal 30°", new LocaleString[] { });
            var thft_AC29_def = new LocalizableString("ACME 29°", new LocaleString[] { });
            var thft_STAC29_def = new LocalizableString("stub-ACME 29°", new LocaleString[] { });
            var thft_NJ60_def = new LocalizableString("UNJ 60°", new LocaleString[] { });
            var thft_MJ60_def = new LocalizableString("MJ 60°", new LocaleString[] { });
            var thft_NPTF60_def = new LocalizableString("NPTF 60°", new LocaleString[] { });
            var thft_BUT_def = new LocalizableString("API buttress", new LocaleString[] { });
            var thft_VAM_def = new LocalizableString("API VAM", new LocaleString[] { });
            var thft_NVAM_def = new LocalizableString("PI new VAM", new LocaleString[] { });
            var thft_APR60_def = new LocalizableString("API round 60°", new LocaleString[] { });
            var thft_APF60_def = new LocalizableString("API full form 60°", new LocaleString[] { });
            // The thdh texts repeat the English "left hand" and "right hand" of hand_L_def and
            // hand_R_def. They are separate objects, tied to "LH" and "RH" under THDH, not to "L"
            // and "R" under HAND.
            var thdh_LH_def = new LocalizableString("left hand", new LocaleString[] { });
            var thdh_RH_def = new LocalizableString("right hand", new LocaleString[] { });
            var tpt_F_def = new LocalizableString("full profile", new LocaleString[] { });
            var tpt_P_def = new LocalizableString("partial profile", new LocaleString[] { });
            // ttp_INT_def carries a Russian entry and ttp_EXT_def does not, so the two TTP codes
            // offer a different number of locales.
            var ttp_INT_def = new LocalizableString("internal thread", new [] { new LocaleString(@"ru", @"внутренняя резьба") });
            var ttp_EXT_def = new LocalizableString("external thread", new LocaleString[] { });
            var tce_S_def = new LocalizableString("solid", new [] { new LocaleString(@"ru", @"цельная") });
            var tce_F_def = new LocalizableString("full face — one sided", new [] { new LocaleString(@"ru", @"полнопрофильная - односторонняя") });
            var tce_E_def = new LocalizableString("full face — two sided", new LocaleString[] { });
            var tce_A_def = new LocalizableString("tipped — one sided — one corner", new LocaleString[] { });
            var tce_B_def = new LocalizableString("tipped — one sided — two corners", new LocaleString[] { });
            var tce_C_def = new LocalizableString("tipped — one sided — three corners", new LocaleString[] { });
            var tce_D_def = new LocalizableString("tipped — one sided — four corners", new [] { new LocaleString(@"ru", @"наплавленная - односторонняя - четыре угла") });
            var tce_G_def = new LocalizableString("tipped — one sided — five corners", new [] { new LocaleString(@"ru", @"наплавленная - односторонняя - пять углов") });
            var tce_H_def = new LocalizableString("tipped — one sided — six corners", new LocaleString[] { });
            var tce_J_def = new LocalizableString("tipped — one sided — eight corners", new [] { new LocaleString(@"ru", @"наплавленная - односторонняя - восемь углов") });
            var tce_K_def = new LocalizableString("tipped — two sided — one corner", new [] { new LocaleString(@"ru", @"наплавленная -двусторонняя - восемь углов") });
            var tce_L_def = new LocalizableString("tipped — two sided — two corners", new [] { new LocaleString(@"ru", @"наплавленная -двусторонняя - два угла") });
            var tce_M_def = new LocalizableString("tipped — two sided — three corners", new LocaleString[] { });
            var tce_N_def = new LocalizableString("tipped — two sided — four corners", new [] { new LocaleString(@"ru", @"наплавленная - двусторонняя - четыре угла") });
            var tce_P_def = new LocalizableString("tipped — two sided — five corners", new LocaleString[] { });
            var tce_Q_def = new LocalizableString("tipped — two sided — six corners", new [] { new LocaleString(@"ru", @"наплавленная -двусторонняя - шесть углов") });
            var tce_R_def = new LocalizableString("tipped — two sided — eight corners", new [] { new LocaleString(@"ru", @"наплавленная - двусторонняя - восемь углов") });
            var tce_T_def = new LocalizableString("tipped — full thickness — one corner", new LocaleString[] { });
            var tce_U_def = new LocalizableString("tipped — full thickness — two corners", new [] { new LocaleString(@"ru", @"наплавленная - полнотолщинная - два угла") });
            var tce_V_def = new LocalizableString("tipped — full thickness — three corners", new [] { new LocaleString(@"ru", @"наплавленная - полнотолщинная - три угла") });
            var tce_W_def = new LocalizableString("tipped — full thickness — four corners", new [] { new LocaleString(@"ru", @"наплавленная - полнотолщинная - четыре угла") });
            var tce_X_def = new LocalizableString("tipped — full thickness — five corners", new [] { new LocaleString(@"ru", @"наплавленная - полнотолщинная - пять углов") });
            var tce_Y_def = new LocalizableString("tipped — full thickness — six corners", new [] { new LocaleString(@"ru", @"наплавленная - полнотолщинная - шесть углов") });
            var tce_Z_def = new LocalizableString("tipped — full thickness — eight corners", new [] { new LocaleString(@"ru", @"наплавленная - полнотолщинная - восемь углов") });
            // The tc texts give TC twelve codes from A to U. B, D, I, and O through T are not
            // among them.
            var tc_A_def = new LocalizableString("insert tolerance class A", new LocaleString[] { });
            var tc_C_def = new LocalizableString("insert tolerance class C", new LocaleString[] { });
            var tc_E_def = new LocalizableString("insert tolerance class E", new LocaleString[] { });
            var tc_F_def = new LocalizableString("insert tolerance class F", new LocaleString[] { });
            var tc_G_def = new LocalizableString("insert tolerance class G", new LocaleString[] { });
            var tc_H_def = new LocalizableString("insert tolerance class H", new LocaleString[] { });
            var tc_J_def = new LocalizableString("insert tolerance class J", new LocaleString[] { });
            var tc_K_def = new LocalizableString("insert tolerance class K", new LocaleString[] { });
            var tc_L_def = new LocalizableString("insert tolerance class L", new LocaleString[] { });
            var tc_M_def = new LocalizableString("insert tolerance class M", new LocaleString[] { });
            var tc_N_def = new LocalizableString("insert tolerance class N", new LocaleString[] { });
            var tc_U_def = new LocalizableString("insert tolerance class U", new LocaleString[] { });

            // Each code object pairs the stored code text with its definition. Equal code texts
            // under different properties are still separate objects, such as "0" for coolant entry
            // and "0" for coolant exit. Never reuse one property's code object in another
            // property's list.
            var cnsc_0 = new BSU_PropertyCode("0", cnsc_0_def);
            // cnsc_1 to cnsc_8 join cnsc_0 in CNSC's list in suffix order, nine codes for position
            // 11.
            var cnsc_1 = new BSU_PropertyCode("1", cnsc_1_def);
            var cnsc_2 = new BSU_PropertyCode("2", cnsc_2_def);
            var cnsc_3 = new BSU_PropertyCode("3", cnsc_3_def);
            var cnsc_4 = new BSU_PropertyCode("4", cnsc_4_def);
            var cnsc_5 = new BSU_PropertyCode("5", cnsc_5_def);
            var cnsc_6 = new BSU_PropertyCode("6", cnsc_6_def);
            var cnsc_7 = new BSU_PropertyCode("7", cnsc_7_def);
            var cnsc_8 = new BSU_PropertyCode("8", cnsc_8_def);
            // cxsc_0 has the same text "0" as cnsc_0. The two objects differ by their definition
            // text and by the property list that holds them.
            var cxsc_0 = new BSU_PropertyCode("0", cxsc_0_def);
            var cxsc_1 = new BSU_PropertyCode("1", cxsc_1_def);
            var cxsc_2 = new BSU_PropertyCode("2", cxsc_2_def);
            var cxsc_3 = new BSU_PropertyCode("3", cxsc_3_def);
            var cxsc_4 = new BSU_PropertyCode("4", cxsc_4_def);
            var cxsc_5 = new BSU_PropertyCode("5", cxsc_5_def);
            var cxsc_6 = new BSU_PropertyCode("6", cxsc_6_def);
            var cxsc_7 = new BSU_PropertyCode("7", cxsc_7_def);
            var cxsc_8 = new BSU_PropertyCode("8", cxsc_8_def);
            // cecc_F's text "F" recurs in tpt_F, tce_F and tc_F: four separate objects in four
            // property lists.
            var cecc_F = new BSU_PropertyCode("F", cecc_F_def);
            var cecc_K = new BSU_PropertyCode("K", cecc_K_def);
            var cecc_P = new BSU_PropertyCode("P", cecc_P_def);
            var cecc_S = new BSU_PropertyCode("S", cecc_S_def);
            var cecc_T = new BSU_PropertyCode("T", cecc_T_def);
            var cecc_E = new BSU_PropertyCode("E", cecc_E_def);
            // gdsc_1 to gdsc_9, then gdsc_10 and gdsc_99, fill GDSC's list in that order.
            var gdsc_1 = new BSU_PropertyCode("1", gdsc_1_def);
            var gdsc_2 = new BSU_PropertyCode("2", gdsc_2_def);
            var gdsc_3 = new BSU_PropertyCode("3", gdsc_3_def);
            var gdsc_4 = new BSU_PropertyCode("4", gdsc_4_def);
            var gdsc_5 = new BSU_PropertyCode("5", gdsc_5_def);
            var gdsc_6 = new BSU_PropertyCode("6", gdsc_6_def);
            var gdsc_7 = new BSU_PropertyCode("7", gdsc_7_def);
            var gdsc_8 = new BSU_PropertyCode("8", gdsc_8_def);
            var gdsc_9 = new BSU_PropertyCode("9", gdsc_9_def);
            // Code texts may be more than one character, for example "10" and "99" here. Any
            // consumer that assumes single-character codes would cut these short.
            var gdsc_10 = new BSU_PropertyCode("10", gdsc_10_def);
            var gdsc_99 = new BSU_PropertyCode("99", gdsc_99_def);
            // hand_R, hand_L and hand_N go to HAND (44) in the order R, L, N.
            var hand_R = new BSU_PropertyCode("R", hand_R_def);
            var hand_L = new BSU_PropertyCode("L", hand_L_def);
            var hand_N = new BSU_PropertyCode("N", hand_N_def);
            // ifs_0 to ifs_7 make up IFS's eight-entry list for position 55.
            var ifs_0 = new BSU_PropertyCode("0", ifs_0_def);
            var ifs_1 = new BSU_PropertyCode("1", ifs_1_def);
            var ifs_2 = new BSU_PropertyCode("2", ifs_2_def);
            var ifs_3 = new BSU_PropertyCode("3", ifs_3_def);
            var ifs_4 = new BSU_PropertyCode("4", ifs_4_def);
            var ifs_5 = new BSU_PropertyCode("5", ifs_5_def);
            var ifs_6 = new BSU_PropertyCode("6", ifs_6_def);
            var ifs_7 = new BSU_PropertyCode("7", ifs_7_def);
            // sc_E has the text "E", as do cecc_E, tce_E and tc_E. Each of these belongs only to
            // its own property.
            var sc_T = new BSU_PropertyCode("T", sc_T_def);
            var sc_S = new BSU_PropertyCode("S", sc_S_def);
            var sc_C = new BSU_PropertyCode("C", sc_C_def);
            var sc_D = new BSU_PropertyCode("D", sc_D_def);
            var sc_E = new BSU_PropertyCode("E", sc_E_def);
            var sc_M = new BSU_PropertyCode("M", sc_M_def);
            var sc_V = new BSU_PropertyCode("V", sc_V_def);
            var sc_L = new BSU_PropertyCode("L", sc_L_def);
            var sc_A = new BSU_PropertyCode("A", sc_A_def);
            var sc_B = new BSU_PropertyCode("B", sc_B_def);
            var sc_K = new BSU_PropertyCode("K", sc_K_def);
            var sc_P = new BSU_PropertyCode("P", sc_P_def);
            var sc_H = new BSU_PropertyCode("H", sc_H_def);
            var sc_W = new BSU_PropertyCode("W", sc_W_def);
            var sc_O = new BSU_PropertyCode("O", sc_O_def);
            var sc_R = new BSU_PropertyCode("R", sc_R_def);
            // pfs_1 to pfs_10 make up PFS's list for position 75, with pfs_10 as its only
            // two-character code.
            var pfs_1 = new BSU_PropertyCode("1", pfs_1_def);
            var pfs_2 = new BSU_PropertyCode("2", pfs_2_def);
            var pfs_3 = new BSU_PropertyCode("3", pfs_3_def);
            var pfs_4 = new BSU_PropertyCode("4", pfs_4_def);
            var pfs_5 = new BSU_PropertyCode("5", pfs_5_def);
            var pfs_6 = new BSU_PropertyCode("6", pfs_6_def);
            var pfs_7 = new BSU_PropertyCode("7", pfs_7_def);
            var pfs_8 = new BSU_PropertyCode("8", pfs_8_def);
            var pfs_9 = new BSU_PropertyCode("9", pfs_9_def);
            var pfs_10 = new BSU_PropertyCode("10", pfs_10_def);
            // Thread form codes combine letters and digits, for example "BSPT55" is six characters
            // long.
            var thft_M60 = new BSU_PropertyCode("M60", thft_M60_def);
            // The thft code objects go to THFT (82) in the order they are declared here, nineteen
            // in all.
            var thft_UN60 = new BSU_PropertyCode("UN60", thft_UN60_def);
            var thft_VP60 = new BSU_PropertyCode("VP60", thft_VP60_def);
            var thft_VP55 = new BSU_PropertyCode("VP55", thft_VP55_def);
            var thft_WH55 = new BSU_PropertyCode("WH55", thft_WH55_def);
            var thft_NPT60 = new BSU_PropertyCode("NPT60", thft_NPT60_def);
            var thft_RN30 = new BSU_PropertyCode("RN30", thft_RN30_def);
            var thft_BSPT55 = new BSU_PropertyCode("BSPT55", thft_BSPT55_def);
            var thft_TP30 = new BSU_PropertyCode("TP30", thft_TP30_def);
            var thft_AC29 = new BSU_PropertyCode("AC29", thft_AC29_def);
            var thft_STAC29 = new BSU_PropertyCode("STAC29", thft_STAC29_def);
            var thft_NJ60 = new BSU_PropertyCode("NJ60", thft_NJ60_def);
            var thft_MJ60 = new BSU_PropertyCode("MJ60", thft_MJ60_def);
            var thft_NPTF60 = new BSU_PropertyCode("NPTF60", thft_NPTF60_def);
            var thft_BUT = new BSU_PropertyCode("BUT", thft_BUT_def);
            var thft_VAM = new BSU_PropertyCode("VAM", thft_VAM_def);
            var thft_NVAM = new BSU_PropertyCode("NVAM", thft_NVAM_def);
            var thft_APR60 = new BSU_PropertyCode("APR60", thft_APR60_def);
            var thft_APF60 = new BSU_PropertyCode("APF60", thft_APF60_def);
            // thdh_LH and thdh_RH are the two codes of THDH (83), which only the threading profile
            // lists.
            var thdh_LH = new BSU_PropertyCode("LH", thdh_LH_def);
            var thdh_RH = new BSU_PropertyCode("RH", thdh_RH_def);
            var tpt_F = new BSU_PropertyCode("F", tpt_F_def);
            var tpt_P = new BSU_PropertyCode("P", tpt_P_def);
            // ttp_INT and ttp_EXT go to TTP (92), and both are three characters long.
            var ttp_INT = new BSU_PropertyCode("INT", ttp_INT_def);
            var ttp_EXT = new BSU_PropertyCode("EXT", ttp_EXT_def);
            // tce_S to tce_Z make up TCE's list in this order: S, F and E first, then the tipped
            // codes A to Z.
            var tce_S = new BSU_PropertyCode("S", tce_S_def);
            var tce_F = new BSU_PropertyCode("F", tce_F_def);
            var tce_E = new BSU_PropertyCode("E", tce_E_def);
            var tce_A = new BSU_PropertyCode("A", tce_A_def);
            var tce_B = new BSU_PropertyCode("B", tce_B_def);
            var tce_C = new BSU_PropertyCode("C", tce_C_def);
            var tce_D = new BSU_PropertyCode("D", tce_D_def);
            var tce_G = new BSU_PropertyCode("G", tce_G_def);
            var tce_H = new BSU_PropertyCode("H", tce_H_def);
            var tce_J = new BSU_PropertyCode("J", tce_J_def);
            var tce_K = new BSU_PropertyCode("K", tce_K_def);
            var tce_L = new BSU_PropertyCode("L", tce_L_def);
            var tce_M = new BSU_PropertyCode("M", tce_M_def);
            var tce_N = new BSU_PropertyCode("N", tce_N_def);
            var tce_P = new BSU_PropertyCode("P", tce_P_def);
            var tce_Q = new BSU_PropertyCode("Q", tce_Q_def);
            var tce_R = new BSU_PropertyCode("R", tce_R_def);
            var tce_T = new BSU_PropertyCode("T", tce_T_def);
            var tce_U = new BSU_PropertyCode("U", tce_U_def);
            var tce_V = new BSU_PropertyCode("V", tce_V_def);
            var tce_W = new BSU_PropertyCode("W", tce_W_def);
            var tce_X = new BSU_PropertyCode("X", tce_X_def);
            var tce_Y = new BSU_PropertyCode("Y", tce_Y_def);
            var tce_Z = new BSU_PropertyCode("Z", tce_Z_def);
            // tc_A to tc_U go to TC (98), the STRING_TYPE entry, as twelve one-letter codes.
            var tc_A = new BSU_PropertyCode("A", tc_A_def);
            var tc_C = new BSU_PropertyCode("C", tc_C_def);
            var tc_E = new BSU_PropertyCode("E", tc_E_def);
            var tc_F = new BSU_PropertyCode("F", tc_F_def);
            var tc_G = new BSU_PropertyCode("G", tc_G_def);
            var tc_H = new BSU_PropertyCode("H", tc_H_def);
            var tc_J = new BSU_PropertyCode("J", tc_J_def);
            var tc_K = new BSU_PropertyCode("K", tc_K_def);
            var tc_L = new BSU_PropertyCode("L", tc_L_def);
            var tc_M = new BSU_PropertyCode("M", tc_M_def);
            var tc_N = new BSU_PropertyCode("N", tc_N_def);
            var tc_U = new BSU_PropertyCode("U", tc_U_def);

            // Classes below pick properties by their position in this array, so inserting,
            // removing or reordering an entry silently re-points every class list. For example,
            // the chamfered corner class takes positions 13, 14 and 15, which are KCH, BCH and
            // CHW. Add new properties at the end, or update every index in the class lists.
            properties = new BSU_Property[]
            {
                new BSU_Property("72550DF97C965", 1, ccp_def, "CCP", "ccp", "BOOLEAN_TYPE", "", "X1", ccp_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A85CC4F9", 1, cb_def, "CB", "cb", "INT_TYPE", "", "NR1 S..4", cb_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A86A4264", 1, cbmd_def, "CBMD", "cbmd", "STRING_TYPE", "", "X17", cbmd_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CED0217FA18", 2, cbp_def, "CBP", "cbp", "BOOLEAN_TYPE", "", "1", cbp_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A870948A", 1, lbb_def, "LBB", "lbb", "REAL_MEASURE_TYPE", "mm", "NR2..3.3", lbb_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71EAC82B2A50E", 2, cea_def, "CEA", "cea", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", cea_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71EAC82ADE5EA", 1, cel_def, "CEL", "cel", "REAL_MEASURE_TYPE", "mm", "NR2 S.3.3", cel_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD70308D3E3", 1, an_def, "AN", "an", "REAL_MEASURE_TYPE", "deg", "R2 S..3.3", an_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD7030E0A00", 1, ann_def, "ANN", "ann", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", ann_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD7031A98E9", 1, ast_def, "AS", "as", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", ast_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD703B84298", 1, ctp_def, "CTP", "ctp", "BOOLEAN_TYPE", "", "1", ctp_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CF2985DCED3", 1, cnsc_def, "CNSC", "cnsc", "NON_QUANTITATIVE_INT_TYPE", "", "NR1 S..1", cnsc_desc, new [] { cnsc_0, cnsc_1, cnsc_2, cnsc_3, cnsc_4, cnsc_5, cnsc_6, cnsc_7, cnsc_8 }),
                new BSU_Property("71CF2985FC5FC", 2, cxsc_def, "CXSC", "cxsc", "NON_QUANTITATIVE_INT_TYPE", "", "NR1 S..1", cxsc_desc, new [] { cxsc_0, cxsc_1, cxsc_2, cxsc_3, cxsc_4, cxsc_5, cxsc_6, cxsc_7, cxsc_8 }),
                new BSU_Property("71DD6C88F9210", 1, kch_def, "KCH", "kch", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", kch_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C895C25B", 1, bch_def, "BCH", "bch", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", bch_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C89A120F", 1, chw_def, "CHW", "chw", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", chw_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAE9B67E4C", 1, cnc_def, "CNC", "cnc", "INT_TYPE", "", "NR1 S..4", cnc_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C8802580", 1, cnid_def, "CNID", "cnid", "INT_TYPE", "", "NR1 S..4", cnid_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C8ACA503", 1, re_def, "RE", "re", "REAL_MEASURE_TYPE", "mm", "NR2 S.3.3", re_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEBD5A66A", 1, cdx_def, "CDX", "cdx", "LEVEL_TYPE", "mm", "NR2 S..3.3", cdx_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7AA02C1CC", 1, krins_def, "KRINS", "krins", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", krins_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7AA3440B4", 1, psirl_def, "PSIRL", "psirl", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", psirl_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7AA78C2F0", 2, psirr_def, "PSIRR", "psirr", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", psirr_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C90953D8", 1, cecc_def, "ECC", "cecc", "NON_QUANTITATIVE_CODE_TYPE", "", "A.1", cecc_desc, new [] { cecc_F, cecc_K, cecc_P, cecc_S, cecc_T, cecc_E }),
                new BSU_Property("71CEAE9B489F4", 1, cedc_def, "CEDC", "cedc", "INT_TYPE", "", "NR1 S..4", cedc_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C950E7CC", 2, cecv_def, "CECV", "cecv", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", cecv_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C958C615", 2, le_def, "LE", "le", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", le_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C8B86265", 2, ceid_def, "CEID", "ceid", "INT_TYPE", "", "NR1 S..4", ceid_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C95DA49B", 2, l_def, "L", "l", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", l_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71FD1E2EDD973", 1, ctx_def, "CTX", "ctx", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", ctx_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71FD1E2F66B38", 1, cty_def, "CTY", "ty", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", cty_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEBE2B825", 2, cw_def, "CW", "cw", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", cw_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D07576C0558", 1, apmx_def, "APMX", "apmx", "LEVEL_TYPE", "mm", "NR2 S..3.3", apmx_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C9332D2C", 1, angle_def, "GB", "angle", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", angle_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C9371B86", 1, flsc_def, "FLSC", "flsc", "STRING_TYPE", "", "X17", flsc_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD6C9394F40", 1, width_def, "BN", "bn", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", width_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A968C8FE", 1, d1_def, "D1", "d1", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", d1_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D1C829BC044", 2, fxhlp_def, "FXHLP", "fxhlp", "BOOLEAN_TYPE", "", "1", fxhlp_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD70158265C", 1, flid_def, "FLID", "flid", "INT_TYPE", "", "NR1 S..4", flid_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71EAC8210DF36", 1, fltt_def, "FLW", "width", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", fltt_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("72550A75A58F9", 1, gacirp_def, "GACIRCP", "gacirp", "BOOLEAN_TYPE", "", "1", gacirp_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71EBC1E1074AB", 1, dg_def, "DG", "dg", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", dg_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("72550A78BC664", 1, gads_def, "GADS", "gads", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", gads_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("72550E3BD998C", 1, gdsc_def, "GDSC", "gdsc", "NON_QUANTITATIVE_INT_TYPE", "", "NR1 S..2", gdsc_desc, new [] { gdsc_1, gdsc_2, gdsc_3, gdsc_4, gdsc_5, gdsc_6, gdsc_7, gdsc_8, gdsc_9, gdsc_10, gdsc_99 }),
                new BSU_Property("71CF29872F0AB", 1, hand_def, "HAND", "hand", "NON_QUANTITATIVE_CODE_TYPE", "", "X1", hand_desc, new [] { hand_R, hand_L, hand_N }),
                new BSU_Property("71CE7A96D9F7D", 1, ic_def, "IC", "ic", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", ic_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D1C82A5036D", 2, incl_def, "INCLP", "inclp", "BOOLEAN_TYPE", "", "1", incl_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A9751A90", 2, bw_def, "BW", "bw", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", bw_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CF30F02C968", 2, cdi_def, "CDI", "cdi", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", cdi_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D20799C721A", 1, iic_def, "INSD", "insd", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", iic_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A979F41C", 1, ih_def, "IH", "ih", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", ih_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A96BC122", 1, eps_def, "EPSR", "espr", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", eps_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7AA1998FF", 2, noi_def, "NOI", "noi", "INT_TYPE", "", "NR1 S..4", noi_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A9936610", 2, iis_def, "IIC", "iic", "STRING_TYPE", "", "X17", iis_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A9DFA23A", 1, insl_def, "INSL", "insl", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", insl_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A97711B8", 1, ifs_def, "IFS", "ifs", "NON_QUANTITATIVE_INT_TYPE", "", "NR1 S..4", ifs_desc, new [] { ifs_0, ifs_1, ifs_2, ifs_3, ifs_4, ifs_5, ifs_6, ifs_7 }),
                new BSU_Property("71CE7A9EDACA1", 1, gal_def, "GAN", "gan", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", gal_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEBF2A69F", 1, isc_def, "SSC", "ssc", "STRING_TYPE", "", "X3", isc_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A9F0C79F", 1, sc_def, "SC", "sc", "NON_QUANTITATIVE_CODE_TYPE", "", "X17", sc_desc, new [] { sc_T, sc_S, sc_C, sc_D, sc_E, sc_M, sc_V, sc_L, sc_A, sc_B, sc_K, sc_P, sc_H, sc_W, sc_O, sc_R }),
                new BSU_Property("71CE7A9F5308C", 1, s_def, "S", "s", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", s_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("72550E143C993", 1, s1_def, "S1", "s1", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", s1_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7A9FB11C3", 2, w1_def, "W1", "w1", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", w1_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD701175021", 1, iep_def, "IEP", "iep", "BOOLEAN_TYPE", "", "1", iep_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7AA0972DB", 1, m_def, "M", "m", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", m_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7AA05C819", 1, m2_def, "M2", "m2", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", m2_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71EAC828C8308", 1, mw_def, "MW", "mw", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", mw_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71EBC1E8857BE", 1, oaln_def, "OALN", "oaln", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", oaln_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DCCC4FEF366", 2, sig_def, "SIG", "sig", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.6", sig_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DCCFD064042", 1, pl_def, "PL", "pl", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", pl_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEBEAB020", 2, pal_def, "PAL", "pal", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.6", pal_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEBED837E", 2, par_def, "PAR", "par", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.6", par_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEBFEF1B4", 2, pdx_def, "PDX", "pdx", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", pdx_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEC0139BB", 1, pdy_def, "PDY", "pdy", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", pdy_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEBF0C234", 2, pna_def, "PNA", "pna", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", pna_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71E019EBAE1B1", 1, prfrad_def, "PRFRAD", "prfrad", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", prfrad_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEBDE5798", 2, pfs_def, "PFS", "pfs", "NON_QUANTITATIVE_INT_TYPE", "", "NR1 S..2", pfs_desc, new [] { pfs_1, pfs_2, pfs_3, pfs_4, pfs_5, pfs_6, pfs_7, pfs_8, pfs_9, pfs_10 }),
                new BSU_Property("71DD9D00193A7", 2, ra_def, "RA", "ra", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.6", ra_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7E6520B87", 2, ral_def, "RAL", "ral", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.6", ral_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7E6569AB5", 2, rar_def, "RAR", "rar", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.6", rar_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DD7011A3D86", 2, rcp_def, "RCP", "rcp", "BOOLEAN_TYPE", "", "1", rcp_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEC02FEBD", 2, tg_def, "TG", "tg", "REAL_TYPE", "", "NR2 S..3.3", tg_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DF154901E44", 1, ztt_def, "ZTT", "ztt", "INT_TYPE", "", "NR1 S..4", ztt_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D1A69F60053", 2, thft_def, "THFT", "thft", "NON_QUANTITATIVE_CODE_TYPE", "", "X17", thft_desc, new [] { thft_M60, thft_UN60, thft_VP60, thft_VP55, thft_WH55, thft_NPT60, thft_RN30, thft_BSPT55, thft_TP30, thft_AC29, thft_STAC29, thft_NJ60, thft_MJ60, thft_NPTF60, thft_BUT, thft_VAM, thft_NVAM, thft_APR60, thft_APF60 }),
                new BSU_Property("71E033FCBB61C", 2, thdh_def, "THDH", "thdh", "NON_QUANTITATIVE_CODE_TYPE", "", "X17", thdh_desc, new [] { thdh_LH, thdh_RH }),
                new BSU_Property("71DF5BE65F86F", 1, hc_def, "HC", "hc", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", hc_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DF5BE617131", 1, hb_def, "HB", "hb", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", hb_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71DF5BE5BCEBE", 1, ha_def, "HA", "ha", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", ha_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEC08D4B0", 2, tp_def, "TP", "tp", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", tp_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D1A6A283836", 2, tpx_def, "TPX", "tpx", "LEVEL_TYPE", "mm", "NR2 S..3.3", tpx_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D1A6A247E1F", 2, tpn_def, "TPN", "tpn", "LEVEL_TYPE", "mm", "NR2 S..3.3", tpn_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CEAEC114603", 2, tpt_def, "TPT", "tpt", "NON_QUANTITATIVE_CODE_TYPE", "", "X1", tpt_desc, new [] { tpt_F, tpt_P }),
                new BSU_Property("71DF153FA5F85", 1, tctr_def, "TCTR", "tctr", "STRING_TYPE", "", "X17", tctr_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D1A6A16E6ED", 2, ttp_def, "TTP", "ttp", "NON_QUANTITATIVE_CODE_TYPE", "", "X3", ttp_desc, new [] { ttp_INT, ttp_EXT }),
                new BSU_Property("72550E426D771", 1, thl_def, "THL", "thl", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", thl_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D1A6AAC8707", 2, tpi_def, "TPI", "tpi", "REAL_TYPE", "", "NR2 S..3.3", tpi_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D1A6AB8F739", 2, tpix_def, "TPIX", "tpix", "LEVEL_TYPE", "", "NR2 S..3.3", tpix_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71D1A6AB6FB19", 2, tpin_def, "TPIN", "tpin", "LEVEL_TYPE", "", "NR2 S..3.3", tpin_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7AA1E3D75", 1, tce_def, "TCE", "tce", "NON_QUANTITATIVE_CODE_TYPE", "", "X1", tce_desc, new [] { tce_S, tce_F, tce_E, tce_A, tce_B, tce_C, tce_D, tce_G, tce_H, tce_J, tce_K, tce_L, tce_M, tce_N, tce_P, tce_Q, tce_R, tce_T, tce_U, tce_V, tce_W, tce_X, tce_Y, tce_Z }),
                new BSU_Property("71CE7AA215888", 2, tc_def, "TC", "tc", "STRING_TYPE", "", "X17", tc_desc, new [] { tc_A, tc_C, tc_E, tc_F, tc_G, tc_H, tc_J, tc_K, tc_L, tc_M, tc_N, tc_U }),
                new BSU_Property("71CEAEBF8A68E", 2, nt_def, "NT", "nt", "INT_TYPE", "", "NR1 S..4", nt_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CED03C97AAB", 1, wt_def, "WT", "wt", "REAL_MEASURE_TYPE", "kg", "NR2 S..3.3", wt_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7AA249F88", 1, bs_def, "BS", "bs", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", bs_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CED022114EC", 2, wep_def, "WEP", "wep", "BOOLEAN_TYPE", "", "X0,1", wep_desc, new BSU_PropertyCode[] { }),
                new BSU_Property("71CE7AA2E50BE", 1, bsr_def, "BSR", "bsr", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", bsr_desc, new BSU_PropertyCode[] { })
            };

            // Each class lists its own properties as entries of the array above, so the same
            // BSU_Property object is shared by many classes. For example, CCP at position 0
            // appears in the drilling, grooving, equilateral and other classes. Position 103 (BSR)
            // is the last valid index; any higher index throws IndexOutOfRangeException when this
            // method runs.
            classes = new BSU_Class[]
            {
                new BSU_Class("71DD6C82F72DA", 2, cif_def, "cif", cif_desc, new BSU_Property[] { }),
                new BSU_Class("71DD6C870BCCA", 1, cbkr_def, "cbkr", cbkr_desc, new [] { properties[2], properties[4], properties[56] }),
                new BSU_Class("71DD6C87BB5E1", 1, corner_def, "corner", corner_desc, new [] { properties[17] }),
                new BSU_Class("71DD6C884C4BD", 1, chcc_def, "chcc", chcc_desc, new [] { properties[13], properties[14], properties[15] }),
                new BSU_Class("71DD6C8A9985E", 1, rndc_def, "rndc", rndc_desc, new [] { properties[18] }),
                new BSU_Class("71DD6C8B42A9E", 1, ctedg_def, "ctedg", ctedg_desc, new [] { properties[27], properties[33], properties[34], properties[35] }),
                new BSU_Class("71DD6C8C4F46C", 1, ctec_def, "ctec", ctec_desc, new [] { properties[23] }),
                new BSU_Class("71DD6C93E8F02", 1, ceint_def, "ceint", ceint_desc, new BSU_Property[] { }),
                new BSU_Class("71DD6C9466F30", 1, cemj_def, "cemj", cemj_desc, new [] { properties[21], properties[22], properties[25], properties[26], properties[28] }),
                new BSU_Class("71DD6C961D7FE", 1, cemn_def, "cemn", cemn_desc, new BSU_Property[] { }),
                new BSU_Class("71DD6C9A21689", 1, wpe_def, "wpe", wpe_desc, new [] { properties[9], properties[20], properties[101], properties[103] }),
                new BSU_Class("71DD9D01038CF", 1, coating_def, "coating", coating_desc, new BSU_Property[] { }),
                new BSU_Class("71DD703BE6B82", 1, material_def, "material", material_desc, new BSU_Property[] { }),
                new BSU_Class("71DD70030304C", 1, ciprf_def, "ciprf", ciprf_desc, new BSU_Property[] { }),
                new BSU_Class("71DD700BC8BE2", 2, bnprf_def, "bnprf", bnprf_desc, new [] { properties[17], properties[18], properties[54], properties[61], properties[76] }),
                new BSU_Class("71DD700BE1D04", 3, drprf_def, "drprf", drprf_desc, new [] { properties[0], properties[16], properties[43], properties[48], properties[62], properties[79], properties[97] }),
                new BSU_Class("71DD700BFD9B9", 3, gpprf_def, "gpprf", gpprf_desc, new [] { properties[0], properties[1], properties[16], properties[17], properties[19], properties[31], properties[32], properties[69], properties[70], properties[73], properties[75], properties[77], properties[78], properties[79], properties[97] }),
                new BSU_Class("71DD700C151B5", 3, thprf_def, "thprf", thprf_desc, new [] { properties[1], properties[16], properties[17], properties[69], properties[70], properties[71], properties[72], properties[73], properties[75], properties[79], properties[80], properties[81], properties[82], properties[83], properties[84], properties[85], properties[86], properties[87], properties[88], properties[89], properties[90], properties[92], properties[93], properties[94], properties[95], properties[96], properties[97], properties[99] }),
                new BSU_Class("71DD7014BF2A1", 1, fxhl_def, "fxhl", fxhl_desc, new [] { properties[36], properties[55] }),
                new BSU_Class("71DD70155A4B1", 2, flnk_def, "flnk", flnk_desc, new [] { properties[38] }),
                new BSU_Class("71DD7015F073B", 1, flmj_def, "flmj", flmj_desc, new [] { properties[7] }),
                new BSU_Class("71DD701618C71", 1, flmn_def, "flmn", flmn_desc, new [] { properties[8] }),
                new BSU_Class("71DD70163AA42", 1, flew_def, "flew", flew_desc, new [] { properties[9] }),
                new BSU_Class("72550A77D9DB9", 1, gacirc_def, "gacirc", gacirc_desc, new [] { properties[41], properties[42] }),
                new BSU_Class("71DD7032B51CD", 1, insc_def, "insc", insc_desc, new [] { properties[45] }),
                new BSU_Class("71D1AA6C8FC75", 2, cins_def, "cins", cins_desc, new [] { properties[3], properties[10], properties[23] }),
                new BSU_Class("72550E1361C6C", 1, drlins_def, "drlins", drlins_desc, new [] { properties[0], properties[1], properties[5], properties[6], properties[11], properties[12], properties[24], properties[37], properties[39], properties[43], properties[44], properties[46], properties[47], properties[48], properties[52], properties[53], properties[57], properties[59], properties[60], properties[61], properties[62], properties[65], properties[66], properties[67], properties[68], properties[79], properties[100] }),
                new BSU_Class("71D1AA486FF89", 4, eqleqa_def, "eqleqa", eqleqa_desc, new [] { properties[0], properties[1], properties[16], properties[24], properties[26], properties[28], properties[29], properties[30], properties[37], properties[44], properties[46], properties[50], properties[51], properties[52], properties[53], properties[58], properties[59], properties[60], properties[63], properties[79], properties[97], properties[98], properties[100], properties[102] }),
                new BSU_Class("71DD68D7A8E5F", 1, hexin_def, "hexin", hexin_desc, new BSU_Property[] { }),
                new BSU_Class("71DD68D7CB4FA", 1, octins_def, "octins", octins_desc, new BSU_Property[] { }),
                new BSU_Class("71DD68D80B094", 1, pentins_def, "pentins", pentins_desc, new BSU_Property[] { }),
                new BSU_Class("71DD68D829217", 1, sqins_def, "sqins", sqins_desc, new BSU_Property[] { }),
                new BSU_Class("71DD68D8446CE", 1, trianins_def, "trianins", trianins_desc, new BSU_Property[] { }),
                new BSU_Class("71D1AE11B8B77", 3, eqlnqa_def, "eqlnqa", eqlnqa_desc, new [] { properties[0], properties[1], properties[16], properties[24], properties[26], properties[28], properties[29], properties[30], properties[37], properties[44], properties[46], properties[50], properties[51], properties[52], properties[53], properties[58], properties[59], properties[60], properties[63], properties[64], properties[79], properties[97], properties[98], properties[100], properties[102] }),
                new BSU_Class("71DD68D301C30", 1, rhmbins_def, "rhmbins", rhmbins_desc, new BSU_Property[] { }),
                new BSU_Class("71DD68D73218C", 1, trigins_def, "trigins", trigins_desc, new BSU_Property[] { }),
                new BSU_Class("7224CCDD587CF", 2, nrci_def, "nrci", nrci_desc, new [] { properties[0], properties[16], properties[24], properties[26], properties[28], properties[29], properties[30], properties[44], properties[51], properties[70], properties[100] }),
                new BSU_Class("71D1AE120D96E", 3, nleqa_def, "nqleqa", nleqa_desc, new [] { properties[0], properties[1], properties[16], properties[24], properties[26], properties[28], properties[29], properties[30], properties[37], properties[40], properties[44], properties[51], properties[52], properties[53], properties[54], properties[58], properties[59], properties[60], properties[61], properties[63], properties[64], properties[79], properties[97], properties[98], properties[100], properties[102] }),
                new BSU_Class("71DD68D91938A", 1, rectins_def, "rectins", rectins_desc, new BSU_Property[] { }),
                new BSU_Class("71D1AA489FD6E", 4, nqlnqa_def, "nqlnqa", nqlnqa_desc, new [] { properties[0], properties[1], properties[16], properties[24], properties[26], properties[28], properties[29], properties[30], properties[37], properties[40], properties[44], properties[51], properties[52], properties[53], properties[54], properties[58], properties[59], properties[60], properties[61], properties[63], properties[64], properties[79], properties[97], properties[98], properties[100], properties[102] }),
                new BSU_Class("71DD68D966F52", 1, parins_def, "parins", parins_desc, new BSU_Property[] { }),
                new BSU_Class("71D1AA6635E76", 2, rndins_def, "rndins", rndins_desc, new [] { properties[1], properties[24], properties[37], properties[46], properties[49], properties[53], properties[58], properties[59], properties[60], properties[97], properties[98], properties[100] }),
                new BSU_Class("71DDA089C8D1E", 3, spins_def, "spins", spins_desc, new [] { properties[0], properties[1], properties[16], properties[17], properties[19], properties[21], properties[22], properties[24], properties[25], properties[27], properties[29], properties[30], properties[31], properties[37], properties[40], properties[44], properties[46], properties[47], properties[50], properties[51], properties[52], properties[54], properties[57], properties[59], properties[60], properties[61], properties[69], properties[70], properties[71], properties[72], properties[73], properties[74], properties[75], properties[77], properties[78], properties[79], properties[80], properties[82], properties[87], properties[88], properties[89], properties[90], properties[91], properties[92], properties[93], properties[94], properties[95], properties[96], properties[97], properties[99], properties[100], properties[102] })
            };

            // The parent links go by position in the classes array, so the order of that array
            // must stay in step with these calls. Only classes[0] (cutting item feature) and
            // classes[25] (cutting item type) get no parent here, so they are the two roots. Every
            // other class descends from one of them, such as chamfered corner -> cutting corner ->
            // feature.
            classes[1].SetBaseClass(classes[0]);
            // In every call here the parent's index is lower than the child's, which rules out a
            // cycle in the links; keep that rule when adding classes. Each parent is also linked
            // before its own children, as cutting corner (2) is here before chamfered (3) and
            // rounded (4) corner.
            classes[2].SetBaseClass(classes[0]);
            classes[3].SetBaseClass(classes[2]);
            classes[4].SetBaseClass(classes[2]);
            // The cutting edge class (5) joins the feature root. Five children, 6 to 10, then link
            // to it: edge condition, interrupted, major, minor and wiper edge.
            classes[5].SetBaseClass(classes[0]);
            classes[6].SetBaseClass(classes[5]);
            classes[7].SetBaseClass(classes[5]);
            classes[8].SetBaseClass(classes[5]);
            classes[9].SetBaseClass(classes[5]);
            classes[10].SetBaseClass(classes[5]);
            // Coating (11) and material (12) link straight to the feature root and list no
            // properties.
            classes[11].SetBaseClass(classes[0]);
            classes[12].SetBaseClass(classes[0]);
            // The profile class (13) joins the root, and then the ball nosed, drilling, grooving
            // and threading profiles (14 to 17) link to it. No chain here is longer than two
            // links, for example threading profile, then profile, then feature.
            classes[13].SetBaseClass(classes[0]);
            classes[14].SetBaseClass(classes[13]);
            classes[15].SetBaseClass(classes[13]);
            classes[16].SetBaseClass(classes[13]);
            classes[17].SetBaseClass(classes[13]);
            // The fixing hole class (18), with D1 and IFS, links straight to the feature root.
            classes[18].SetBaseClass(classes[0]);
            // The flank class (19) joins the root. Flank major, minor and wiper edge (20 to 22)
            // then link to it, each carrying one of the angles at positions 7 to 9.
            classes[19].SetBaseClass(classes[0]);
            classes[20].SetBaseClass(classes[19]);
            classes[21].SetBaseClass(classes[19]);
            classes[22].SetBaseClass(classes[19]);
            // Counting the calls so far, the feature root has ten direct children: 1, 2, 5, 11,
            // 12, 13, 18, 19, 23 and 24.
            classes[23].SetBaseClass(classes[0]);
            classes[24].SetBaseClass(classes[0]);
            // From here on the tree hangs under classes[25], the item type root. For example,
            // hexagonal insert (28) links to equilateral equiangular (27), which links to the type
            // root (25).
            classes[26].SetBaseClass(classes[25]);
            // Equilateral equiangular (27) joins the type root before its five shape children, 28
            // to 32, link to it.
            classes[27].SetBaseClass(classes[25]);
            classes[28].SetBaseClass(classes[27]);
            classes[29].SetBaseClass(classes[27]);
            classes[30].SetBaseClass(classes[27]);
            classes[31].SetBaseClass(classes[27]);
            classes[32].SetBaseClass(classes[27]);
            // Equilateral nonequiangular (33) joins the type root. Rhombic (34) and trigon (35)
            // then link to it.
            classes[33].SetBaseClass(classes[25]);
            classes[34].SetBaseClass(classes[33]);
            classes[35].SetBaseClass(classes[33]);
            // The non replaceable cutting item class (36) links straight to the type root and has
            // no children.
            classes[36].SetBaseClass(classes[25]);
            // Class 37, short name "nqleqa", joins the type root and takes rectangular insert (38)
            // as its child.
            classes[37].SetBaseClass(classes[25]);
            classes[38].SetBaseClass(classes[37]);
            // Class 39 joins the type root and takes parallelogram insert (40). Classes 37 and 39
            // list the same 26 property indices, so their children differ by parent link, not by
            // the parent's property list.
            classes[39].SetBaseClass(classes[25]);
            classes[40].SetBaseClass(classes[39]);
            // Round insert (41) and specific profile insert (42) link to the type root last. The
            // type root then has eight direct children: 26, 27, 33, 36, 37, 39, 41 and 42.
            classes[41].SetBaseClass(classes[25]);
            // A class appended after position 42 needs its own SetBaseClass call here; otherwise,
            // like the two roots, it gets no parent.
            classes[42].SetBaseClass(classes[25]);
        }
    }
}
