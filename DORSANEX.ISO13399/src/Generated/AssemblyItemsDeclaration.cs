/*
 * Builds a new catalogue of assembly-item classes and their properties and returns it through two
 * out arrays. Construction runs in strict layers. First come English texts, some with Russian
 * LocaleString entries, wrapped in LocalizableString objects. Next come BSU_PropertyCode entries
 * that pair a short code with its localized name. Then the fourteen-element property array is
 * built, followed by the forty-seven-element class array, whose constructors pick properties by
 * array position. Last, SetBaseClass calls hang every class except the first under a parent, again
 * by position. Inserting, removing or reordering an element shifts every index reference after it.
 */
using DORSANEX.ISO13399;
using DORSANEX.ISO13399.BSU;
using DORSANEX.ISO13399.Common;

namespace DORSANEX.ISO13399.Generated
{
    /// <summary>
    /// Holds no state of its own. Its method creates every object with new on each call, so two
    /// calls return different instances. A caller that needs shared references must keep the arrays
    /// it receives.
    /// </summary>
    internal static class AssemblyItemsDeclaration
    {
        /// <summary>
        /// Assigns properties before classes because the class initializers read properties[...].
        /// Both out parameters are assigned once construction completes. The property indices used
        /// later are: 0 ADJBY, 1 DINN, 2 DIOUT, 3 HAND, 4 HTH, 5 SSC, 6 SC, 7 LTH, 8 PNES, 9 PNFX,
        /// 10 SCTY, 11 SFDM, 12 SFTL, 13 SPCF.
        /// </summary>
        internal static void GetDeclarations(out BSU_Class[] classes, out BSU_Property[] properties)
        {
            // Uses the single-argument LocalizableString form, so this name carries only the
            // English text with no Russian entry. The same form is used wherever no _ru variable
            // is built just before a name or definition.
            var property_Adjustability_LName = new LocalizableString("Adjustability");
            // Each Russian text is wrapped in a LocaleString tagged "ru" and declared just before
            // its LocalizableString. The local has to exist before it can be passed as the second
            // constructor argument. Here, as in several names, the Russian text repeats the
            // English term and adds the Russian in parentheses.
            var property_DINN_LName_ru = new LocaleString("ru", "diameter inner (внутренний диаметр)");
            // DINN is referenced by four classes, more than any other property: the nozzle and the
            // flat wire compression, helical coil and helical disk springs.
            var property_DINN_LName = new LocalizableString("diameter inner", property_DINN_LName_ru);
            var property_DIOUT_LName_ru = new LocaleString("ru", "diameter outer (наружный диаметр)");
            // DIOUT is referenced by three classes: the flat wire compression, helical coil and
            // helical disk springs. Each of these also takes DINN.
            var property_DIOUT_LName = new LocalizableString("diameter outer", property_DIOUT_LName_ru);
            // HAND is attached to two classes, the lever top clamp and the insert wedge. It is one
            // of the coded properties, with the three values R, L and N.
            var property_HAND_LName_ru = new LocaleString("ru", "hand (рука)");
            var property_HAND_LName = new LocalizableString("hand", property_HAND_LName_ru);
            // HTH is a millimetre measure used only by the leaf spring, together with LTH.
            var property_HTH_LName_ru = new LocaleString("ru", "height (высота)");
            var property_HTH_LName = new LocalizableString("height", property_HTH_LName_ru);
            // SSC is the only property typed STRING_TYPE. It gets no value list, so its values are
            // not limited to predefined codes. The nest is the only class that takes it.
            var property_SSC_LName_ru = new LocaleString("ru", "insert seat size code");
            var property_SSC_LName = new LocalizableString("insert seat size code", property_SSC_LName_ru);
            // The insert shape code SC has the longest value list in the file, with sixteen codes.
            // Like SSC, it is attached only to the nest.
            var property_SC_LName_ru = new LocaleString("ru", "insert shape code (код формы вставки)");
            var property_SC_LName = new LocalizableString("insert shape code", property_SC_LName_ru);
            // LTH is shared by three classes: the centre pin, the flat wire compression spring and
            // the leaf spring.
            var property_LTH_LName_ru = new LocaleString("ru", "length (длина)");
            var property_LTH_LName = new LocalizableString("length", property_LTH_LName_ru);
            // PNES and PNFX both belong only to the centre pin class.
            var property_PNES_LName_ru = new LocaleString("ru", "pin end shape (форма конца штифта)");
            var property_PNES_LName = new LocalizableString("pin end shape", property_PNES_LName_ru);
            var property_PNFX_LName_ru = new LocaleString("ru", "pin fixing method (метод фиксации штифта)");
            var property_PNFX_LName = new LocalizableString("pin fixing method", property_PNFX_LName_ru);
            // SCTY is used only by the helical coil spring. It carries four codes describing the
            // cross-section shape.
            var property_SCTY_LName_ru = new LocaleString("ru", "section style (стиль сечения)");
            var property_SCTY_LName = new LocalizableString("section style", property_SCTY_LName_ru);
            // SFDM and SFTL are the two shaft measures of the centre pin, both in millimetres.
            var property_SFDM_LName_ru = new LocaleString("ru", "shaft diameter (диаметр стержня)");
            var property_SFDM_LName = new LocalizableString("shaft diameter", property_SFDM_LName_ru);
            // Shaft length, and its definition further down, get no Russian entry, unlike the
            // neighbouring shaft diameter pair. SFTL therefore has English text only.
            var property_SFTL_LName = new LocalizableString("shaft length");
            // The spring coefficient is the only measure not in millimetres; it is declared with
            // the unit "N/m". Only the spring class takes it.
            var property_SPCF_LName_ru = new LocaleString("ru", "spring coefficient (коэффициент пружины)");
            var property_SPCF_LName = new LocalizableString("spring coefficient", property_SPCF_LName_ru);
            // Each property has one definition object holding the English definition and, where
            // present, its Russian LocaleString. The definition object is passed to BSU_Property
            // directly after the format string.
            var property_ADJBY_LDefinition = new LocalizableString("indicator for if an item is adjustable");
            var property_DINN_LDefinition_ru = new LocaleString("ru", "Расстояние между параллельными линиями, касательными к внутренней поверхности цилиндрического объекта");
            var property_DINN_LDefinition = new LocalizableString("distance between parallel tangents to the inner surface of a cylindrical object", property_DINN_LDefinition_ru);
            var property_DIOUT_LDefinition_ru = new LocaleString("ru", "Расстояние между касательными, параллельными наружной поверхности цилиндрического объекта");
            var property_DIOUT_LDefinition = new LocalizableString("distance between parallel tangents to the outer surface of a cylindrical object", property_DIOUT_LDefinition_ru);
            // The HAND definition covers several uses: rotating items, stationary cutting edges,
            // connections, replaceable cutting items and clamps. Its three codes R, L and N are
            // the only values offered for all of these uses.
            var property_HAND_LDefinition_ru = new LocaleString("ru", "Идентификатор, используемый для установления направления вращения инструментов и адаптивных элементов, а также позиций режущей кромки стационарного инструмента и соединения, использованного для инструмента или адаптивного элемента относительно оси элемента и для ориентации сменного режущего элемента относительно системы координат вставки, а также для ориентации зажима");
            var property_HAND_LDefinition = new LocalizableString("identifier used for the direction of rotation of rotating tool items and rotating adaptive items and for the position of the cutting edge of a stationary tool item, for the position of the connection used for a tool item or adaptive item with respect to the axis of the item, and for the orientation of a replaceable cutting item with respect to the insert reference system and for the orientation of a clamp", property_HAND_LDefinition_ru);
            var property_HTH_LDefinition_ru = new LocaleString("ru", "Наибольший размер объекта выше базового уровня");
            var property_HTH_LDefinition = new LocalizableString("largest dimension of an object above a base level", property_HTH_LDefinition_ru);
            var property_SC_LDefinition_ru = new LocaleString("ru", "Идентификатор формы стандартной вставки");
            var property_SC_LDefinition = new LocalizableString("identifier for the shape of a regular insert", property_SC_LDefinition_ru);
            var property_SSC_LDefinition_ru = new LocaleString("ru", "Идентификатор размера сменного режущего элемента и его посадки на инструмент (резец) или элемент сборки");
            var property_SSC_LDefinition = new LocalizableString("identifier for the size of a replaceable cutting item and the seat on a tool item or an assembly item", property_SSC_LDefinition_ru);
            var property_LTH_LDefinition_ru = new LocaleString("ru", "Расстояние между концами объекта или признак");
            var property_LTH_LDefinition = new LocalizableString("distance between the ends of an object or feature", property_LTH_LDefinition_ru);
            var property_PNES_LDefinition_ru = new LocaleString("ru", "Идентификатор формы верхнего окончания жесткого центровочного штифта");
            var property_PNES_LDefinition = new LocalizableString("identifier for the form of the top termination of a rigid centre pin", property_PNES_LDefinition_ru);
            var property_PNFX_LDefinition_ru = new LocaleString("ru", "Метод крепления жесткого центровочного штифта с помощью отдельного инструмента (резца)");
            var property_PNFX_LDefinition = new LocalizableString("mechanism for securing a rigid centre pin in a tool item", property_PNFX_LDefinition_ru);
            var property_SCTY_LDefinition_ru = new LocaleString("ru", "Описание формы поперечного сечения детали или признак");
            var property_SCTY_LDefinition = new LocalizableString("description of the shape of the cross section of an object or feature", property_SCTY_LDefinition_ru);
            var property_SFDM_LDefinition_ru = new LocaleString("ru", "Ширина основной функциональной части цилиндрического объекта");
            var property_SFDM_LDefinition = new LocalizableString("width of the main functional portion of a cylindrical object", property_SFDM_LDefinition_ru);
            var property_SFTL_LDefinition = new LocalizableString("longitudinal dimension of the main functional portion of a cylindrical object");
            // Only the spring coefficient definition carries a _0 suffix on both its Russian and
            // English locals. Local names have no effect at run time. The English object is the
            // one passed to SPCF.
            var property_SPCF_LDefinition_ru_0 = new LocaleString("ru", "Отношение между приложенным усилием и упругой обратной деформацией");
            var property_SPCF_LDefinition_0 = new LocalizableString("ratio between the applied force and the reciprocal of the deflection", property_SPCF_LDefinition_ru_0);
            // Value-list names are numbered to match the codes built from them.
            // property_ADJBY_LValueList_N_LName is paired with property_ADJBY_LValueList_N. For N
            // = 1, the code "1" gets the name "radial adjustable". None of the adjustability names
            // has a Russian entry.
            var property_ADJBY_LValueList_0_LName = new LocalizableString("not adjustable");
            var property_ADJBY_LValueList_1_LName = new LocalizableString("radial adjustable");
            var property_ADJBY_LValueList_2_LName = new LocalizableString("axial adjustable");
            var property_ADJBY_LValueList_3_LName = new LocalizableString("radial and axial adjustable");
            // All three HAND value names carry Russian text. Entry 2 names the neutral case, in
            // which both hands apply.
            var property_HAND_LValueList_0_LName_ru = new LocaleString("ru", "правостороннее направление вращения");
            var property_HAND_LValueList_0_LName = new LocalizableString("right hand", property_HAND_LValueList_0_LName_ru);
            var property_HAND_LValueList_1_LName_ru = new LocaleString("ru", "левостороннее направление вращение");
            var property_HAND_LValueList_1_LName = new LocalizableString("left hand", property_HAND_LValueList_1_LName_ru);
            var property_HAND_LValueList_2_LName_ru = new LocaleString("ru", "нейтральное двустороннее направление вращения");
            var property_HAND_LValueList_2_LName = new LocalizableString("neutral (both) hand", property_HAND_LValueList_2_LName_ru);
            // The insert shape list runs from entry 0 to entry 15. Entries 0, 2, 4, 5, 8, 9, 11,
            // 12, 14 and 15 are English-only. Entries 1, 3, 6, 7, 10 and 13 also carry Russian
            // text. Where a name gives an angle, it is the included angle of the shape; for
            // example, entry 3 is a rhombus with 55°.
            var property_SC_LValueList_0_LName = new LocalizableString("triangular 60° included angle");
            var property_SC_LValueList_1_LName_ru = new LocaleString("ru", "квадратная форма");
            var property_SC_LValueList_1_LName = new LocalizableString("square", property_SC_LValueList_1_LName_ru);
            var property_SC_LValueList_2_LName = new LocalizableString("rhombic 80° included angle");
            var property_SC_LValueList_3_LName_ru = new LocaleString("ru", "ромб с прилежащим углом 55°");
            var property_SC_LValueList_3_LName = new LocalizableString("rhombic 55° included angle", property_SC_LValueList_3_LName_ru);
            var property_SC_LValueList_4_LName = new LocalizableString("rhombic 75° included angle");
            var property_SC_LValueList_5_LName = new LocalizableString("rhombic 86° included angle");
            var property_SC_LValueList_6_LName_ru = new LocaleString("ru", "ромб с прилежащим углом 35°");
            var property_SC_LValueList_6_LName = new LocalizableString("rhombic 35° included angle", property_SC_LValueList_6_LName_ru);
            var property_SC_LValueList_7_LName_ru = new LocaleString("ru", "прямоугольная форма");
            var property_SC_LValueList_7_LName = new LocalizableString("rectangular", property_SC_LValueList_7_LName_ru);
            var property_SC_LValueList_8_LName = new LocalizableString("parallelogram 85° included angle");
            var property_SC_LValueList_9_LName = new LocalizableString("parallelogram 82° included angle");
            var property_SC_LValueList_10_LName_ru = new LocaleString("ru", "параллелограмм с прилежащим углом 55°");
            var property_SC_LValueList_10_LName = new LocalizableString("parallelogram 55° included angle", property_SC_LValueList_10_LName_ru);
            var property_SC_LValueList_11_LName = new LocalizableString("pentagonal");
            var property_SC_LValueList_12_LName = new LocalizableString("hexagonal");
            var property_SC_LValueList_13_LName_ru = new LocaleString("ru", "тригон");
            var property_SC_LValueList_13_LName = new LocalizableString("trigon", property_SC_LValueList_13_LName_ru);
            var property_SC_LValueList_14_LName = new LocalizableString("octagonal");
            var property_SC_LValueList_15_LName = new LocalizableString("round");
            // Pin end shape offers two values, both with Russian text. They become the codes "cyl"
            // and "con".
            var property_PNES_LValueList_0_LName_ru = new LocaleString("ru", "цилиндрическая");
            var property_PNES_LValueList_0_LName = new LocalizableString("cylindrical", property_PNES_LValueList_0_LName_ru);
            var property_PNES_LValueList_1_LName_ru = new LocaleString("ru", "коническая");
            var property_PNES_LValueList_1_LName = new LocalizableString("conical", property_PNES_LValueList_1_LName_ru);
            // Pin fixing method values are English-only. Entry 0 represents having no fixing
            // method as an ordinary listed value.
            var property_PNFX_LValueList_0_LName = new LocalizableString("no fixing method");
            var property_PNFX_LValueList_1_LName = new LocalizableString("threaded hole");
            var property_PNFX_LValueList_2_LName = new LocalizableString("external thread");
            var property_PNFX_LValueList_3_LName = new LocalizableString("groove for locking pin");
            // Section style names are English-only. They are paired with the four-character codes
            // CIRC, SQUA, TECT and PROF, in that order.
            var property_SCTY_LValueList_0_LName = new LocalizableString("circular");
            var property_SCTY_LValueList_1_LName = new LocalizableString("square");
            var property_SCTY_LValueList_2_LName = new LocalizableString("rectangular");
            var property_SCTY_LValueList_3_LName = new LocalizableString("profiled");
            // Each BSU_PropertyCode pairs the stored code string with its display name.
            // Adjustability uses the digit strings "0" to "3", which match their position in the
            // list. So the code for "radial and axial adjustable" is "3".
            var property_ADJBY_LValueList_0 = new BSU_PropertyCode("0", property_ADJBY_LValueList_0_LName);
            var property_ADJBY_LValueList_1 = new BSU_PropertyCode("1", property_ADJBY_LValueList_1_LName);
            var property_ADJBY_LValueList_2 = new BSU_PropertyCode("2", property_ADJBY_LValueList_2_LName);
            var property_ADJBY_LValueList_3 = new BSU_PropertyCode("3", property_ADJBY_LValueList_3_LName);
            // HAND codes are the single letters R, L and N. The letters R and L also occur in the
            // insert shape list, meaning round and rectangular there. A code is therefore only
            // meaningful together with the property it belongs to.
            var property_HAND_LValueList_0 = new BSU_PropertyCode("R", property_HAND_LValueList_0_LName);
            var property_HAND_LValueList_1 = new BSU_PropertyCode("L", property_HAND_LValueList_1_LName);
            var property_HAND_LValueList_2 = new BSU_PropertyCode("N", property_HAND_LValueList_2_LName);
            // Each insert shape code is a letter that appears once within this list. The order
            // here fixes the order of the trailing arguments passed to the SC property, from "T"
            // at entry 0 to "R" at entry 15, which is not alphabetical.
            var property_SC_LValueList_0 = new BSU_PropertyCode("T", property_SC_LValueList_0_LName);
            var property_SC_LValueList_1 = new BSU_PropertyCode("S", property_SC_LValueList_1_LName);
            var property_SC_LValueList_2 = new BSU_PropertyCode("C", property_SC_LValueList_2_LName);
            var property_SC_LValueList_3 = new BSU_PropertyCode("D", property_SC_LValueList_3_LName);
            var property_SC_LValueList_4 = new BSU_PropertyCode("E", property_SC_LValueList_4_LName);
            var property_SC_LValueList_5 = new BSU_PropertyCode("M", property_SC_LValueList_5_LName);
            var property_SC_LValueList_6 = new BSU_PropertyCode("V", property_SC_LValueList_6_LName);
            var property_SC_LValueList_7 = new BSU_PropertyCode("L", property_SC_LValueList_7_LName);
            var property_SC_LValueList_8 = new BSU_PropertyCode("A", property_SC_LValueList_8_LName);
            var property_SC_LValueList_9 = new BSU_PropertyCode("B", property_SC_LValueList_9_LName);
            var property_SC_LValueList_10 = new BSU_PropertyCode("K", property_SC_LValueList_10_LName);
            var property_SC_LValueList_11 = new BSU_PropertyCode("P", property_SC_LValueList_11_LName);
            var property_SC_LValueList_12 = new BSU_PropertyCode("H", property_SC_LValueList_12_LName);
            var property_SC_LValueList_13 = new BSU_PropertyCode("W", property_SC_LValueList_13_LName);
            var property_SC_LValueList_14 = new BSU_PropertyCode("O", property_SC_LValueList_14_LName);
            var property_SC_LValueList_15 = new BSU_PropertyCode("R", property_SC_LValueList_15_LName);
            // Pin end shape codes are three-letter lowercase abbreviations, unlike the uppercase
            // letters used for HAND and SC.
            var property_PNES_LValueList_0 = new BSU_PropertyCode("cyl", property_PNES_LValueList_0_LName);
            var property_PNES_LValueList_1 = new BSU_PropertyCode("con", property_PNES_LValueList_1_LName);
            // Pin fixing codes mix cases. Entry 0 is "no", and the uppercase two-letter codes TH,
            // ET and GL stand for threaded hole, external thread and locking-pin groove.
            var property_PNFX_LValueList_0 = new BSU_PropertyCode("no", property_PNFX_LValueList_0_LName);
            var property_PNFX_LValueList_1 = new BSU_PropertyCode("TH", property_PNFX_LValueList_1_LName);
            var property_PNFX_LValueList_2 = new BSU_PropertyCode("ET", property_PNFX_LValueList_2_LName);
            var property_PNFX_LValueList_3 = new BSU_PropertyCode("GL", property_PNFX_LValueList_3_LName);
            var property_SCTY_LValueList_0 = new BSU_PropertyCode("CIRC", property_SCTY_LValueList_0_LName);
            var property_SCTY_LValueList_1 = new BSU_PropertyCode("SQUA", property_SCTY_LValueList_1_LName);
            var property_SCTY_LValueList_2 = new BSU_PropertyCode("TECT", property_SCTY_LValueList_2_LName);
            var property_SCTY_LValueList_3 = new BSU_PropertyCode("PROF", property_SCTY_LValueList_3_LName);
            // Builds the property array; its positions are what the class initializers rely on.
            // Each BSU_Property gets, in order: an identifier string, an integer (1 or 2 here),
            // the localized name, an uppercase code, the same code in lowercase, a data type name,
            // a unit, a format string, the localized definition, and then zero or more value
            // codes. The unit is "mm" for the measures, "N/m" for SPCF and empty for the rest.
            // Coded properties pass their whole list in index order; SC, for example, passes
            // sixteen codes. Measures and SSC pass none.
            properties = new BSU_Property[]
            {
                new BSU_Property("71EBBA9E78025", 2, property_Adjustability_LName, "ADJBY", "adjby", "NON_QUANTITATIVE_INTERGER_TYPE", "", "NR1 S.4", property_ADJBY_LDefinition, property_ADJBY_LValueList_0, property_ADJBY_LValueList_1, property_ADJBY_LValueList_2, property_ADJBY_LValueList_3),
                new BSU_Property("71FAD51836C93", 1, property_DINN_LName, "DINN", "dinn", "REAL_MEASURE_TYPE", "mm", "NR2 S.3.3", property_DINN_LDefinition),
                new BSU_Property("71FAD51880679", 1, property_DIOUT_LName, "DIOUT", "diout", "REAL_MEASURE_TYPE", "mm", "NR2 S.3.3", property_DIOUT_LDefinition),
                new BSU_Property("71CF29872F0AB", 1, property_HAND_LName, "HAND", "hand", "NON_QUANTITATIVE_CODE_TYPE", "", "X1", property_HAND_LDefinition, property_HAND_LValueList_0, property_HAND_LValueList_1, property_HAND_LValueList_2),
                new BSU_Property("71EC61D8F250D", 1, property_HTH_LName, "HTH", "hth", "REAL_MEASURE_TYPE", "mm", "NR2 S.3.3", property_HTH_LDefinition),
                new BSU_Property("71CEAEBF2A69F", 1, property_SSC_LName, "SSC", "ssc", "STRING_TYPE", "", "X17", property_SSC_LDefinition),
                new BSU_Property("71CE7A9F0C79F", 1, property_SC_LName, "SC", "sc", "NON_QUANTITATIVE_CODE_TYPE", "", "X17", property_SC_LDefinition, property_SC_LValueList_0, property_SC_LValueList_1, property_SC_LValueList_2, property_SC_LValueList_3, property_SC_LValueList_4, property_SC_LValueList_5, property_SC_LValueList_6, property_SC_LValueList_7, property_SC_LValueList_8, property_SC_LValueList_9, property_SC_LValueList_10, property_SC_LValueList_11, property_SC_LValueList_12, property_SC_LValueList_13, property_SC_LValueList_14, property_SC_LValueList_15),
                new BSU_Property("71EC61D6B66E6", 1, property_LTH_LName, "LTH", "lth", "REAL_MEASURE_TYPE", "mm", "NR2 S.3.3", property_LTH_LDefinition),
                new BSU_Property("71EC5E54A9B4F", 1, property_PNES_LName, "PNES", "pnes", "NON_QUANTITATIVE_CODE_TYPE", "", "X17", property_PNES_LDefinition, property_PNES_LValueList_0, property_PNES_LValueList_1),
                new BSU_Property("71FAD53253A1B", 2, property_PNFX_LName, "PNFX", "pnfx", "NON_QUANTITATIVE_CODE_TYPE", "", "X2", property_PNFX_LDefinition, property_PNFX_LValueList_0, property_PNFX_LValueList_1, property_PNFX_LValueList_2, property_PNFX_LValueList_3),
                new BSU_Property("71EC65A21E9D4", 2, property_SCTY_LName, "SCTY", "scty", "NON_QUANTITATIVE_CODE_TYPE", "", "X4", property_SCTY_LDefinition, property_SCTY_LValueList_0, property_SCTY_LValueList_1, property_SCTY_LValueList_2, property_SCTY_LValueList_3),
                new BSU_Property("71FAD52B8F653", 1, property_SFDM_LName, "SFDM", "sfdm", "REAL_MEASURE_TYPE", "mm", "NR2 S.3.3", property_SFDM_LDefinition),
                new BSU_Property("71FAD52C3FC9E", 1, property_SFTL_LName, "SFTL", "sftl", "REAL_MEASURE_TYPE", "mm", "NR2 S.3.3", property_SFTL_LDefinition),
                new BSU_Property("71FAE06BBB597", 1, property_SPCF_LName, "SPCF", "spcf", "REAL_MEASURE_TYPE", "N/m", "NR2 S.3.3", property_SPCF_LDefinition_0),
            };

            // Class names and definitions use the same LocalizableString and optional ru
            // LocaleString pattern as the properties. This pair belongs to classes[0]. Every other
            // class is attached to it, either directly or through one intermediate parent.
            var class_astp_LName = new LocalizableString("assembly item type");
            var class_astp_LDefinition = new LocalizableString("family of objects that enable the combination of items to form a cutting tool");
            // The following classes carry no Russian entries: assembly item type, bush, driving
            // key, driving ring, externally threaded fastener component, insert clamp, insert
            // clamping system, lever insert clamping, pin, screw thread lining, sleeve, spring,
            // cup spring, flat wire compression spring and leaf spring. Every other class has
            // Russian text for both its name and its definition.
            var class_bearing_LName_ru = new LocaleString("ru", "bearing (подшипник)");
            var class_bearing_LName = new LocalizableString("bearing", class_bearing_LName_ru);
            var class_bearing_LDefinition_ru = new LocaleString("ru", "Деталь, предназначенная для уменьшения нагрузки на поверхность трения между двумя поверхностями");
            var class_bearing_LDefinition = new LocalizableString("object to support a load and reduce the friction between two surfaces", class_bearing_LDefinition_ru);
            var class_bush_LName = new LocalizableString("bush");
            var class_bush_LDefinition = new LocalizableString("hollow cylindrical object that fits in a hole");
            // The centre pin class receives five properties, more than any other class: LTH, PNES,
            // PNFX, SFDM and SFTL, which are properties 7, 8, 9, 11 and 12.
            var class_ctpn_LName_ru = new LocaleString("ru", "center pin (центровочный штифт)");
            var class_ctpn_LName = new LocalizableString("centre pin", class_ctpn_LName_ru);
            var class_ctpn_LDefinition_ru = new LocaleString("ru", "Жесткая деталь, закрепленная на инструменте, который размещает и удерживает вставку (режущую деталь) и/или шайбу с помощью центрального отверстия");
            var class_ctpn_LDefinition = new LocalizableString("elongated rigid object secured to the tool item that locates and holds an insert and or a shim by its central hole", class_ctpn_LDefinition_ru);
            var class_cndf_LName_ru = new LocaleString("ru", "coolant deflector (отражатель СОЖ)");
            var class_cndf_LName = new LocalizableString("coolant deflector", class_cndf_LName_ru);
            var class_cndf_LDefinition_ru = new LocaleString("ru", "Устройство, предназначенное для изменения направления потока подаваемой смазочно-охлаждающей жидкости");
            var class_cndf_LDefinition = new LocalizableString("device to change the direction of flow of a coolant supply", class_cndf_LDefinition_ru);
            // The driving key and driving ring definitions both describe transmitting torque
            // between components of an assembly. Both classes are attached directly to the root.
            var class_key_LName = new LocalizableString("driving key");
            var class_key_LDefinition = new LocalizableString("object that fits in slots in components of an assembly to transmit torque from one component to the other and or to locate the two components");
            var class_drvrn_LName = new LocalizableString("driving ring");
            var class_drvrn_LDefinition = new LocalizableString("annular-shaped object with integral keys or keyways that transmits torque from one component of an assembly to another");
            // The externally threaded fastener component, at class index 7, becomes the parent of
            // the six screw classes declared after it. These are the deflection, differential,
            // eccentric, insert, lever and shim screws, at indices 8 to 13.
            var class_etfc_LName = new LocalizableString("externally threaded fastener component");
            var class_etfc_LDefinition = new LocalizableString("component class representing an externally threaded fastener");
            var class_dflscw_LName_ru = new LocaleString("ru", "deflection screw (винт упругой деформации)");
            var class_dflscw_LName = new LocalizableString("deflection screw", class_dflscw_LName_ru);
            var class_dflscw_LDefinition_ru = new LocaleString("ru", "Винт, имеющий стержень с конической частью, которая может упруго деформироваться для того, чтобы опираться на вставку и удерживать ее в определенном положении");
            var class_dflscw_LDefinition = new LocalizableString("screw with a conical portion of the shaft that can deflect to bear on the insert to hold it in place", class_dflscw_LDefinition_ru);
            var class_dfscw_LName_ru = new LocaleString("ru", "differential screw (дифференциальный винт)");
            var class_dfscw_LName = new LocalizableString("differential screw", class_dfscw_LName_ru);
            var class_dfscw_LDefinition_ru = new LocaleString("ru", "Крепежная деталь с наружной резьбой без головки, стержень которой состоит из двух частей с левой и правой резьбой разного шага (один из которых больше другого), предназначенная для крепления клиньев вставки");
            var class_dfscw_LDefinition = new LocalizableString("externally threaded fastener without a head with double-threaded shank with right-hand and left-hand threaded portions mainly used for fastening insert wedges", class_dfscw_LDefinition_ru);
            var class_ecscw_LName_ru = new LocaleString("ru", "eccentric_screw (эксцентриковый винт)");
            var class_ecscw_LName = new LocalizableString("eccentric screw", class_ecscw_LName_ru);
            var class_ecscw_LDefinition_ru = new LocaleString("ru", "Крепежная деталь с наружной резьбой и круглой головкой, не концентричной стержню детали");
            var class_ecscw_LDefinition = new LocalizableString("externally threaded fastener with a round head that is not concentric with the shank", class_ecscw_LDefinition_ru);
            var class_inscw_LName_ru = new LocaleString("ru", "insert_screw (винт для вставки)");
            var class_inscw_LName = new LocalizableString("insert screw", class_inscw_LName_ru);
            var class_inscw_LDefinition_ru = new LocaleString("ru", "Винт с потайной опорной поверхностью, предназначенный для удерживания режущего элемента на инструментальном изделии (резце)");
            var class_inscw_LDefinition = new LocalizableString("screw with countersunk bearing surface used mainly for holding a cutting item on a tool item", class_inscw_LDefinition_ru);
            var class_lvscw_LName_ru = new LocaleString("ru", "lever screw (винт для рычага прижима вставки)");
            var class_lvscw_LName = new LocalizableString("lever screw", class_lvscw_LName_ru);
            var class_lvscw_LDefinition_ru = new LocaleString("ru", "Крепежная деталь с наружной резьбой без головки, стержень которой имеет суженную часть, предназначенную для удерживания рычага вставки в контакте с ней");
            var class_lvscw_LDefinition = new LocalizableString("externally threaded fastener without a head and with a waist used for holding an insert lever in contact with the insert", class_lvscw_LDefinition_ru);
            var class_shmscw_LName_ru = new LocaleString("ru", "hollow screw (полый винт)");
            var class_shmscw_LName = new LocalizableString("shim screw", class_shmscw_LName_ru);
            var class_shmscw_LDefinition_ru = new LocaleString("ru", "Крепежная деталь с наружной резьбой, предназначенная для удерживания шайбы в углублении, имеющем в середине сквозное резьбовое отверстие, в которое может проходить винт для вставки, предназначенный для удерживания вставки в определенном положении");
            var class_shmscw_LDefinition = new LocalizableString("externally threaded fastener for holding a shim in a pocket with a central-threaded-through hole into which an insert screw can go to hold the insert", class_shmscw_LDefinition_ru);
            // Insert clamp, at index 14, is the parent of the four clamp objects at indices 15 to
            // 18. These are the cantilever, floating wedge, lever top and wedge clamps.
            var class_insclp_LName = new LocalizableString("insert clamp");
            var class_insclp_LDefinition = new LocalizableString("object to apply a clamping force to an insert");
            var class_cantclp_LName_ru = new LocaleString("ru", "cantilever clamp (кронштейный зажим)");
            var class_cantclp_LName = new LocalizableString("cantilever clamp", class_cantclp_LName_ru);
            var class_cantclp_LDefinition_ru = new LocaleString("ru", "Деталь с удлиненным плечом рычага, предназначенная для приложения усилия, направленного на вставку");
            var class_cantclp_LDefinition = new LocalizableString("rigid object with an extended arm to apply a downward force to an insert", class_cantclp_LDefinition_ru);
            var class_flwdclp_LName_ru = new LocaleString("ru", "floating wedge clamp (плавающий клиновой зажим)");
            var class_flwdclp_LName = new LocalizableString("floating wedge clamp", class_flwdclp_LName_ru);
            var class_flwdclp_LDefinition_ru = new LocaleString("ru", "Деталь, предназначенная для приложения усилия, направленного на вставку, путем перемещения зажима вдоль поверхности клина");
            var class_flwdclp_LDefinition = new LocalizableString("object to apply a downward force on an insert by movement of part of the object along the surface of a wedge", class_flwdclp_LDefinition_ru);
            var class_lvtclp_LName_ru = new LocaleString("ru", "lever top clamp (верхний рычажный зажим)");
            var class_lvtclp_LName = new LocalizableString("lever top clamp", class_lvtclp_LName_ru);
            var class_lvtclp_LDefinition_ru = new LocaleString("ru", "Деталь, предназначенная для приложения усилия, направленного на вставку, с помощью рычага");
            var class_lvtclp_LDefinition = new LocalizableString("object to apply a downward force on an insert by the action of a lever", class_lvtclp_LDefinition_ru);
            var class_wdgclp_LName_ru = new LocaleString("ru", "wedge clamp (клиновой зажим)");
            var class_wdgclp_LName = new LocalizableString("wedge clamp", class_wdgclp_LName_ru);
            var class_wdgclp_LDefinition_ru = new LocaleString("ru", "Деталь, имеющая форму клина, предназначенная для приложения усилия, направленного вниз на вставку, и прижимания вставки к центровочному штифту");
            var class_wdgclp_LDefinition = new LocalizableString("object with the shape of a wedge that applies a downward force to an insert and presses the insert against the centre pin", class_wdgclp_LDefinition_ru);
            // Insert clamping system, at index 19, is the parent of the nine classes at indices 20
            // to 28. Each of their definitions describes an assembly that holds a cutting item,
            // most by applying a holding force.
            var class_insclps_LName = new LocalizableString("insert clamping system");
            var class_insclps_LDefinition = new LocalizableString("family of assemblies of objects for holding a cutting item on a tool item");
            var class_ctlclp_LName_ru = new LocaleString("ru", "cantilever clamping (кронштейный зажим)");
            var class_ctlclp_LName = new LocalizableString("cantilever clamping", class_ctlclp_LName_ru);
            var class_ctlclp_LDefinition_ru = new LocaleString("ru", "Устройство, предназначенное для приложения удерживающего усилия с помощью жесткого консольного рычага");
            var class_ctlclp_LDefinition = new LocalizableString("assembly for applying a holding force by a rigid cantilever arm", class_ctlclp_LDefinition_ru);
            var class_dfscp_LName_ru = new LocaleString("ru", "deflection screw clamping (зажим отклонением винта)");
            var class_dfscp_LName = new LocalizableString("deflection screw clamping", class_dfscp_LName_ru);
            var class_dfscp_LDefinition_ru = new LocaleString("ru", "Устройство, предназначенное для приложения удерживающего усилия путем отклонения симметричного винта, вызванного препятствием в виде инструмента");
            var class_dfscp_LDefinition = new LocalizableString("assembly for applying a holding force by the bending of a symmetric screw caused by interference with the tool item", class_dfscp_LDefinition_ru);
            var class_ecscp_LName_ru = new LocaleString("ru", "eccentric screw clamping (зажим эксцентриковым винтом)");
            var class_ecscp_LName = new LocalizableString("eccentric screw clamping", class_ecscp_LName_ru);
            var class_ecscp_LDefinition_ru = new LocaleString("ru", "Устройство, предназначенное для приложения удерживающего усилия путем эксцентричного вращения части винта");
            var class_ecscp_LDefinition = new LocalizableString("assembly for applying a holding force by the eccentric rotation of a portion of a screw", class_ecscp_LDefinition_ru);
            var class_fwgcp_LName_ru = new LocaleString("ru", "floating wedge clamping (зажим плавающим клином)");
            var class_fwgcp_LName = new LocalizableString("floating wedge clamping", class_fwgcp_LName_ru);
            var class_fwgcp_LDefinition_ru = new LocaleString("ru", "Устройство, предназначенное для приложения удерживающего усилия путем одновременного приложения усилия, направленного вниз, и бокового перемещения, приведенного в действие поверхностью клина");
            var class_fwgcp_LDefinition = new LocalizableString("assembly for applying a holding force by the combined effect of a downward force and the lateral movement actuated by the surface of a wedge", class_fwgcp_LDefinition_ru);
            var class_scwcp_LName_ru = new LocaleString("ru", "insert screw clamping (зажим винтом для вставки)");
            var class_scwcp_LName = new LocalizableString("insert screw clamping", class_scwcp_LName_ru);
            var class_scwcp_LDefinition_ru = new LocaleString("ru", "Устройство, предназначенное для приложения удерживающего усилия с помощью опорной поверхности симметричного винта, действующего на поверхность отверстия режущего элемента");
            var class_scwcp_LDefinition = new LocalizableString("assembly for applying a holding force by the bearing surface of a symmetric screw acting on the surface of a hole in the cutting item", class_scwcp_LDefinition_ru);
            var class_intclp_LName_ru = new LocaleString("ru", "integrated clamping (встроенный зажим)");
            var class_intclp_LName = new LocalizableString("integrated clamping", class_intclp_LName_ru);
            var class_intclp_LDefinition_ru = new LocaleString("ru", "Устройство, предназначенное для удерживания режущего элемента в инструменте (резце) путем отклонения (упругой деформации) части этого инструмента");
            var class_intclp_LDefinition = new LocalizableString("assembly for holding a cutting item in a tool item by the deflection of part of the tool item", class_intclp_LDefinition_ru);
            var class_lvicp_LName = new LocalizableString("lever insert clamping");
            var class_lvicp_LDefinition = new LocalizableString("assembly for applying a holding force by the action of the end of a lever pressing on the inside of a hole in the cutting item");
            var class_lvtcp_LName_ru = new LocaleString("ru", "lever top clamping (зажим рычагом сверху)");
            var class_lvtcp_LName = new LocalizableString("lever top clamping", class_lvtcp_LName_ru);
            var class_lvtcp_LDefinition_ru = new LocaleString("ru", "Устройство, предназначенное для приложения удерживающего усилия на верхнюю поверхность режущего элемента путем вращения рычага вокруг своей оси поворота");
            var class_lvtcp_LDefinition = new LocalizableString("assembly for applying a holding force on the top surface of a cutting item by the rotation of a lever about a pivot", class_lvtcp_LDefinition_ru);
            var class_wgcp_LName_ru = new LocaleString("ru", "wedge clamping (зажим клином)");
            var class_wgcp_LName = new LocalizableString("wedge clamping", class_wgcp_LName_ru);
            var class_wgcp_LDefinition_ru = new LocaleString("ru", "Устройство, предназначенное для приложения удерживающего усилия путем бокового перемещения одной или более клиновых поверхностей");
            var class_wgcp_LDefinition = new LocalizableString("assembly for applying a holding force by the lateral movement of one or more wedge surfaces", class_wgcp_LDefinition_ru);
            // Insert lever, insert shim and insert wedge are attached directly to the root, not to
            // the insert clamp group. The wedge also carries the HAND property, as the lever top
            // clamp does.
            var class_lvr_LName_ru = new LocaleString("ru", "insert lever (рычаг прижима вставки)");
            var class_lvr_LName = new LocalizableString("insert lever", class_lvr_LName_ru);
            var class_lvr_LDefinition_ru = new LocaleString("ru", "Деталь, поворачивающаяся вокруг своей оси с целью приложения усилия для удерживания вставки на инструменте (резце)");
            var class_lvr_LDefinition = new LocalizableString("object that rotates about a pivot to apply a force to hold an insert onto a tool item", class_lvr_LDefinition_ru);
            var class_shim_LName_ru = new LocaleString("ru", "insert shim (шайба для вставки)");
            var class_shim_LName = new LocalizableString("insert shim", class_shim_LName_ru);
            var class_shim_LDefinition_ru = new LocaleString("ru", "Деталь, расположенная между режущим элементом и инструментом (резцом)");
            var class_shim_LDefinition = new LocalizableString("object placed between a cutting item and a tool item", class_shim_LDefinition_ru);
            var class_wedge_LName_ru = new LocaleString("ru", "insert wedge (клин для вставки)");
            var class_wedge_LName = new LocalizableString("insert wedge", class_wedge_LName_ru);
            var class_wedge_LDefinition_ru = new LocaleString("ru", "Деталь, имеющая не менее двух поверхностей, расположенных наклонно друг к другу, предназначенная для удерживания вставки");
            var class_wedge_LDefinition = new LocalizableString("object with at least two surfaces inclined to each other used for holding an insert", class_wedge_LDefinition_ru);
            // Nest is the only class given the insert seat size code and the insert shape code,
            // properties 5 and 6.
            var class_nest_LName_ru = new LocaleString("ru", "nest (гнездо)");
            var class_nest_LName = new LocalizableString("nest", class_nest_LName_ru);
            var class_nest_LDefinition_ru = new LocaleString("ru", "Устройство, имеющее опорную поверхность или углубление, принимающие и позиционирующие сменный режущий элемент без его фиксации");
            var class_nest_LDefinition = new LocalizableString("assembly item that contains a seat or pocket that cradles and positions a replaceable cutting item but does not lock the replaceable cutting item by itself", class_nest_LDefinition_ru);
            // Nozzle receives ADJBY and DINN, properties 0 and 1. It is the only class that uses
            // ADJBY.
            var class_nzl_LName_ru = new LocaleString("ru", "nozzle (сопло)");
            var class_nzl_LName = new LocalizableString("nozzle", class_nzl_LName_ru);
            var class_nzl_LDefinition_ru = new LocaleString("ru", "Деталь с отверстием, предназначенная для направления потока жидкости или газа");
            var class_nzl_LDefinition = new LocalizableString("object with an aperture to direct the flow of a liquid or a gas", class_nzl_LDefinition_ru);
            // Pin, retaining ring, screw thread lining, sealing ring, sleeve and spacer declare no
            // properties. Each is attached directly to the root class.
            var class_pin_LName = new LocalizableString("pin");
            var class_pin_LDefinition = new LocalizableString("thin rod-shaped object with parallel or tapered form");
            var class_rtrg_LName_ru = new LocaleString("ru", "retaining ring (стопорное кольцо)");
            var class_rtrg_LName = new LocalizableString("retaining ring", class_rtrg_LName_ru);
            var class_rtrg_LDefinition_ru = new LocaleString("ru", "Деталь, имеющая кольцеобразную форму без зазора, входящая в паз, предназначенная для предотвращения разделения двух компонентов");
            var class_rtrg_LDefinition = new LocalizableString("annular-shaped object that fits into a groove to prevent the separation of two components", class_rtrg_LDefinition_ru);
            var class_threadlining_LName = new LocalizableString("screw thread lining");
            var class_threadlining_LDefinition = new LocalizableString("helical coil that modifies an existing internal thread");
            var class_slrg_LName_ru = new LocaleString("ru", "sealing ring (уплотнительное кольцо)");
            var class_slrg_LName = new LocalizableString("sealing ring", class_slrg_LName_ru);
            var class_slrg_LDefinition_ru = new LocaleString("ru", "Деталь, имеющая кольцеобразную форму, предназначенная для предотвращения проникновения жидкости или газа");
            var class_slrg_LDefinition = new LocalizableString("annular-shaped object that prevents the passage of a fluid or gas", class_slrg_LDefinition_ru);
            var class_sleeve_LName = new LocalizableString("sleeve");
            var class_sleeve_LDefinition = new LocalizableString("cylindrical object with an inner surface that can be cylindrical or tapered or profiled that fits over a shaft");
            var class_spcr_LName_ru = new LocaleString("ru", "spacer (распорка)");
            var class_spcr_LName = new LocalizableString("spacer", class_spcr_LName_ru);
            var class_spcr_LDefinition_ru = new LocaleString("ru", "Деталь, предназначенная для удерживания двух компонентов на определенном расстоянии друг от друга");
            var class_spcr_LDefinition = new LocalizableString("object that separates two components at a defined distance", class_spcr_LDefinition_ru);
            // Spring becomes classes[40], the parent of the six spring kinds at indices 41 to 46.
            // It is the only class given the spring coefficient SPCF, property 13.
            var class_spring_LName = new LocalizableString("spring");
            var class_spring_LDefinition = new LocalizableString("object that can store elastic energy by deforming under an applied load and can release the energy and return to its original shape or position when the load is removed");
            var class_spcp_LName = new LocalizableString("cup spring");
            var class_spcp_LDefinition = new LocalizableString("object where elastic energy is stored in the deflection of an annulus");
            // Spring kinds differ in the properties they take. The flat wire compression spring
            // gets DINN, DIOUT and LTH. The helical coil spring gets DINN, DIOUT and SCTY. The
            // helical disk spring gets DINN and DIOUT, and the leaf spring gets HTH and LTH. Cup
            // and gas springs declare none.
            var class_spfwc_LName = new LocalizableString("flat wire compression spring");
            var class_spfwc_LDefinition = new LocalizableString("cylindrical spring formed from waved strip");
            var class_spgs_LName_ru = new LocaleString("ru", "gas spring (газовая пружина)");
            var class_spgs_LName = new LocalizableString("gas spring", class_spgs_LName_ru);
            var class_spgs_LDefinition_ru = new LocaleString("ru", "Деталь, аккумулирующая упругую энергию в сжатом газе");
            var class_spgs_LDefinition = new LocalizableString("object where elastic energy is stored in a compressed gas", class_spgs_LDefinition_ru);
            var class_sphc_LName_ru = new LocaleString("ru", "helical coil spring (цилиндрическая винтовая пружина)");
            var class_sphc_LName = new LocalizableString("helical coil spring", class_sphc_LName_ru);
            var class_sphc_LDefinition_ru = new LocaleString("ru", "Деталь, аккумулирующая упругую энергию в винтовой проволоке прямоугольного или круглого поперечного сечения");
            var class_sphc_LDefinition = new LocalizableString("object where elastic energy is stored in a helix of either rectangular or circular cross-section wire", class_sphc_LDefinition_ru);
            var class_sphd_LName_ru = new LocaleString("ru", "helical disk spring (цилиндрическая тарельчатая пружина)");
            var class_sphd_LName = new LocalizableString("helical disk spring", class_sphd_LName_ru);
            var class_sphd_LDefinition_ru = new LocaleString("ru", "Цилиндрическая пружина, образованная двумя пересекающимися спиральными дисками");
            var class_sphd_LDefinition = new LocalizableString("cylindrical spring formed from two intersecting coiled disks", class_sphd_LDefinition_ru);
            var class_splf_LName = new LocalizableString("leaf spring");
            var class_splf_LDefinition = new LocalizableString("object where elastic energy is stored in the deflection of a bent strip");
            // Builds the class array. Each BSU_Class gets an identifier string, an integer (1 or 2
            // here), the localized name, a short code, the localized definition, and then the
            // properties it declares, chosen by index from the property array. For example, the
            // "ctpn" entry passes properties[7], [8], [9], [11] and [12], which resolve to LTH,
            // PNES, PNFX, SFDM and SFTL. SetBaseClass also relies on position in this array.
            classes = new BSU_Class[]
            {
                new BSU_Class("71CE7A795C05C", 1, class_astp_LName, "astp", class_astp_LDefinition),
                new BSU_Class("71EC56BC68ED7", 1, class_bearing_LName, "bearing", class_bearing_LDefinition),
                new BSU_Class("71EC61E259139", 1, class_bush_LName, "bush", class_bush_LDefinition),
                new BSU_Class("71FAD519268DE", 1, class_ctpn_LName, "ctpn", class_ctpn_LDefinition, properties[7], properties[8], properties[9], properties[11], properties[12]),
                new BSU_Class("71ED80E62E75A", 1, class_cndf_LName, "cndf", class_cndf_LDefinition),
                new BSU_Class("71EC56B51596E", 1, class_key_LName, "key", class_key_LDefinition),
                new BSU_Class("71EC56B58A355", 1, class_drvrn_LName, "drvrn", class_drvrn_LDefinition),
                new BSU_Class("71FA4B678C52A", 2, class_etfc_LName, "etfc", class_etfc_LDefinition),
                new BSU_Class("71FC030E04050", 2, class_dflscw_LName, "dflscw", class_dflscw_LDefinition),
                new BSU_Class("71FAE07C0A4A6", 2, class_dfscw_LName, "dfscw", class_dfscw_LDefinition),
                new BSU_Class("71FAE07B90EEC", 2, class_ecscw_LName, "ecscw", class_ecscw_LDefinition),
                new BSU_Class("71ED798F61BC2", 2, class_inscw_LName, "inscw", class_inscw_LDefinition),
                new BSU_Class("71FAE07BCAC80", 2, class_lvscw_LName, "lvscw", class_lvscw_LDefinition),
                new BSU_Class("71FC81BA3ECE9", 2, class_shmscw_LName, "shmscw", class_shmscw_LDefinition),
                new BSU_Class("71ED80DF6F976", 2, class_insclp_LName, "insclp", class_insclp_LDefinition),
                new BSU_Class("71FAD54E002D6", 1, class_cantclp_LName, "cantclp", class_cantclp_LDefinition),
                new BSU_Class("71FAD54E5A5BF", 1, class_flwdclp_LName, "flwdclp", class_flwdclp_LDefinition),
                new BSU_Class("71FAD54E2FE26", 1, class_lvtclp_LName, "lvtclp", class_lvtclp_LDefinition, properties[3]),
                new BSU_Class("71FAD54EABA17", 1, class_wdgclp_LName, "wdgclp", class_wdgclp_LDefinition),
                new BSU_Class("71EC56BAC1A7E", 1, class_insclps_LName, "insclps", class_insclps_LDefinition),
                new BSU_Class("71EC56D6D0499", 1, class_ctlclp_LName, "ctlclp", class_ctlclp_LDefinition),
                new BSU_Class("71EC56D97E8B0", 1, class_dfscp_LName, "dfscp", class_dfscp_LDefinition),
                new BSU_Class("71EC56D908782", 1, class_ecscp_LName, "ecscp", class_ecscp_LDefinition),
                new BSU_Class("71EC56D7601AD", 1, class_fwgcp_LName, "fwgcp", class_fwgcp_LDefinition),
                new BSU_Class("71EC56D8A655A", 1, class_scwcp_LName, "scwcp", class_scwcp_LDefinition),
                new BSU_Class("71FAD547E744B", 1, class_intclp_LName, "intclp", class_intclp_LDefinition),
                new BSU_Class("71EC6588A8C9E", 1, class_lvicp_LName, "lvicp", class_lvicp_LDefinition),
                new BSU_Class("71EC56D71B815", 1, class_lvtcp_LName, "lvtcp", class_lvtcp_LDefinition),
                new BSU_Class("71EC56D828198", 1, class_wgcp_LName, "wgcp", class_wgcp_LDefinition),
                new BSU_Class("71ED80DFB6371", 1, class_lvr_LName, "lvr", class_lvr_LDefinition),
                new BSU_Class("71EC56BD5DCD8", 1, class_shim_LName, "shim", class_shim_LDefinition),
                new BSU_Class("71EC56B608ADC", 1, class_wedge_LName, "wedge", class_wedge_LDefinition, properties[3]),
                new BSU_Class("71EAD70F1B95A", 1, class_nest_LName, "nest", class_nest_LDefinition, properties[5], properties[6]),
                new BSU_Class("71ED80E1EC9F6", 1, class_nzl_LName, "nzl", class_nzl_LDefinition, properties[0], properties[1]),
                new BSU_Class("71EC56B5B6465", 1, class_pin_LName, "pin", class_pin_LDefinition),
                new BSU_Class("71EC5A6E9F6F0", 1, class_rtrg_LName, "rtrg", class_rtrg_LDefinition),
                new BSU_Class("71EC56BA2E64E", 1, class_threadlining_LName, "threadlining", class_threadlining_LDefinition),
                new BSU_Class("71EC5A6E85D77", 1, class_slrg_LName, "slrg", class_slrg_LDefinition),
                new BSU_Class("71EC56BBA9A2E", 1, class_sleeve_LName, "sleeve", class_sleeve_LDefinition),
                new BSU_Class("71EC5A6CFD68B", 1, class_spcr_LName, "spcr", class_spcr_LDefinition),
                new BSU_Class("71EC56BA16ACB", 1, class_spring_LName, "spring", class_spring_LDefinition, properties[13]),
                new BSU_Class("71EC56E165BC7", 1, class_spcp_LName, "spcp", class_spcp_LDefinition),
                new BSU_Class("71EC56E106606", 1, class_spfwc_LName, "spfwc", class_spfwc_LDefinition, properties[1], properties[2], properties[7]),
                new BSU_Class("71EC56E1C4C7D", 1, class_spgs_LName, "spgs", class_spgs_LDefinition),
                new BSU_Class("71EC56E04199D", 1, class_sphc_LName, "sphc", class_sphc_LDefinition, properties[1], properties[2], properties[10]),
                new BSU_Class("71EC56E0D4D19", 1, class_sphd_LName, "sphd", class_sphd_LDefinition, properties[1], properties[2]),
                new BSU_Class("71EC56E223664", 1, class_splf_LName, "splf", class_splf_LDefinition, properties[4], properties[7]),
            };

            // Parent links are set only after the whole array is initialized, since the slots are
            // filled only when the initializer completes. classes[0] never receives a base class
            // here, so it is the single root. Indices 1 to 6 hang directly from it.
            classes[1].SetBaseClass(classes[0]);

            classes[2].SetBaseClass(classes[0]);

            classes[3].SetBaseClass(classes[0]);

            classes[4].SetBaseClass(classes[0]);

            classes[5].SetBaseClass(classes[0]);

            classes[6].SetBaseClass(classes[0]);

            // classes[7] is itself a child of the root. The six screw classes that follow name it
            // as their parent by index, so it must keep its position.
            classes[7].SetBaseClass(classes[0]);

            // Each screw class at indices 8 to 13 gets classes[7] as its parent. For example, the
            // deflection screw at index 8 forms the chain deflection screw → externally threaded
            // fastener component → assembly item type.
            classes[8].SetBaseClass(classes[7]);

            classes[9].SetBaseClass(classes[7]);

            classes[10].SetBaseClass(classes[7]);

            classes[11].SetBaseClass(classes[7]);

            classes[12].SetBaseClass(classes[7]);

            classes[13].SetBaseClass(classes[7]);

            // Index 14, insert clamp, starts the next two-level branch. It is attached to the root
            // here, then becomes the parent of indices 15 to 18.
            classes[14].SetBaseClass(classes[0]);

            classes[15].SetBaseClass(classes[14]);

            classes[16].SetBaseClass(classes[14]);

            // The lever top clamp at index 17 is the only one of these four clamp objects that
            // declares a property, HAND.
            classes[17].SetBaseClass(classes[14]);

            classes[18].SetBaseClass(classes[14]);

            // Index 19, insert clamping system, is attached to the root and then serves as the
            // parent for the nine assemblies at indices 20 to 28.
            classes[19].SetBaseClass(classes[0]);

            // From here through index 28, every class points at classes[19]. A clamping assembly
            // added to the array needs its own matching call here to receive that parent.
            classes[20].SetBaseClass(classes[19]);

            classes[21].SetBaseClass(classes[19]);

            classes[22].SetBaseClass(classes[19]);

            classes[23].SetBaseClass(classes[19]);

            classes[24].SetBaseClass(classes[19]);

            classes[25].SetBaseClass(classes[19]);

            classes[26].SetBaseClass(classes[19]);

            classes[27].SetBaseClass(classes[19]);

            classes[28].SetBaseClass(classes[19]);

            // Indices 29 to 39, from insert lever to spacer, all point straight at the root,
            // forming a flat group with no intermediate parent.
            classes[29].SetBaseClass(classes[0]);

            classes[30].SetBaseClass(classes[0]);

            classes[31].SetBaseClass(classes[0]);

            classes[32].SetBaseClass(classes[0]);

            classes[33].SetBaseClass(classes[0]);

            classes[34].SetBaseClass(classes[0]);

            classes[35].SetBaseClass(classes[0]);

            classes[36].SetBaseClass(classes[0]);

            classes[37].SetBaseClass(classes[0]);

            classes[38].SetBaseClass(classes[0]);

            classes[39].SetBaseClass(classes[0]);

            // classes[40], spring, is attached to the root before its children are wired. This
            // follows the same pattern as indices 7, 14 and 19.
            classes[40].SetBaseClass(classes[0]);

            // The six spring kinds at indices 41 to 46 each receive classes[40] as their parent.
            // For example, the helical coil spring at index 44 forms the chain helical coil spring
            // → spring → assembly item type.
            classes[41].SetBaseClass(classes[40]);

            classes[42].SetBaseClass(classes[40]);

            classes[43].SetBaseClass(classes[40]);

            classes[44].SetBaseClass(classes[40]);

            classes[45].SetBaseClass(classes[40]);

            // This call covers index 46, the last element of the 47-entry array. A class appended
            // after it would need its own SetBaseClass call.
            classes[46].SetBaseClass(classes[40]);
        }
    }
}
