/*
 * Builds the catalogue of cutting-tool adaptive item data as two arrays: sixty-two property
 * descriptions and six classes that group them. All of it happens in one static method, in a fixed
 * order. It creates the localized names and definitions first, then the value codes for the three
 * coded properties, then the property table. Last come the classes, which pick their members by
 * position in that table. Once the class array exists, the five specific classes are linked to the
 * general adaptive item type class as their base. Because membership is by index, the order of the
 * property rows is part of the contract between the two arrays.
 */
namespace DORSANEX.ISO13399.Generated
{
    using System;

    using DORSANEX.ISO13399.BSU;
    using DORSANEX.ISO13399.Common;

    /// <summary>
    /// Declares the adaptive item classes and their properties.
    /// </summary>
    internal static class AdaptiveItemsDeclaration
    {
        /// <summary>
        /// Takes no input and has no branches, so both out arrays are assigned on every call. Each
        /// call builds new LocalizableString, BSU_PropertyCode, BSU_Property and BSU_Class objects
        /// rather than reusing earlier ones. The returned properties array and the property lists
        /// inside the classes hold the same instances, so properties[24] and the CCMS entry in a
        /// class list are one object. Callers get the classes already linked to their base, since
        /// the SetBaseClass calls run before the method returns.
        /// </summary>
        internal static void GetDeclarations(out BSU_Class[] classes, out BSU_Property[] properties)
        {
            // Display names, one per property row, declared in the same order as the rows of the
            // property table: adcName feeds row 0, atcName row 1, and so on down to wtName in row
            // 61. Each variable's prefix is the lowercase symbol later passed for its row, which
            // is the quickest way to match a name to its row when editing. Each LocalizableString
            // gets an English default text plus an array of LocaleString entries. Here that array
            // holds one "ru" entry, whose text for most names repeats the English wording.
            LocalizableString adcName = new LocalizableString("adaptor clamp", new[] { new LocaleString("ru", "adaptor clamp") });
            // Row 1. Like row 0, it is a STRING_TYPE row with an empty unit, and both rows are
            // listed only in the general adaptive item type class.
            LocalizableString atcName = new LocalizableString("adaptor tool clamp", new[] { new LocaleString("ru", "adaptor tool clamp") });
            // Row 2 is the first REAL_MEASURE_TYPE row, measured in mm, and it appears only in the
            // converter class list.
            LocalizableString aspName = new LocalizableString("adjusting screw protrusion", new[] { new LocaleString("ru", "adjusting screw protrusio") });
            LocalizableString blqName = new LocalizableString("balance quality code", new[] { new LocaleString("ru", "balance quality code") });
            // bbdName is the first of nine names built with Array.Empty, so it carries no locale
            // entry beyond the English default. The nine are bbd, htb, wb, lsc, lscx, csp, dkty,
            // lfn and h, and the same nine also get an empty array for their definitions.
            // Array.Empty returns one cached empty array per element type, so these objects share
            // it instead of each allocating an array.
            LocalizableString bbdName = new LocalizableString("balanced by design", Array.Empty<LocaleString>());
            LocalizableString bdName = new LocalizableString("body diameter", new[] { new LocaleString("ru", "body diameter") });
            LocalizableString bdxName = new LocalizableString("body diameter maximum", new[] { new LocaleString("ru", "body diameter maximum") });
            // Row 7 is one of four rows measured in deg. The others are the rotation angles kapr,
            // phi and rho in rows 41, 46 and 48.
            LocalizableString bhtaName = new LocalizableString("body half taper angle", new[] { new LocaleString("ru", "body half tamper angle") });
            // Row 8 is the first row whose second constructor argument is 2 instead of 1. The
            // thirteen such rows are htb, lb, lbx, wb, hf, kapr, oah, oal, oaw, phi, lpr, rho and
            // rpmx; the other forty-nine rows pass 1.
            LocalizableString htbName = new LocalizableString("body height", Array.Empty<LocaleString>());
            // Rows 9 and 10, lb and lbx, are listed for the converter, driver, extender and
            // reducer classes.
            LocalizableString lbName = new LocalizableString("body length", new[] { new LocaleString("ru", "body length") });
            LocalizableString lbxName = new LocalizableString("body length maximum", new[] { new LocaleString("ru", "body length maximum") });
            LocalizableString bmcName = new LocalizableString("body material code", new[] { new LocaleString("ru", "body material code") });
            LocalizableString btelName = new LocalizableString("body taper end length", new[] { new LocaleString("ru", "body taper end length") });
            LocalizableString wbName = new LocalizableString("body width", Array.Empty<LocaleString>());
            // Row 14 is a STRING_TYPE row listed only for the converter class.
            LocalizableString cascName = new LocalizableString("cartridge size code", new[] { new LocaleString("ru", "cartridge size code") });
            // Row 15 is the one row whose unit is MPa. It is listed for converter, driver,
            // extender and reducer.
            LocalizableString mxcName = new LocalizableString("clamping force maximum", new[] { new LocaleString("ru", "clamping force maximum") });
            LocalizableString lscName = new LocalizableString("clamping length", Array.Empty<LocaleString>());
            LocalizableString lscxName = new LocalizableString("clamping length maximum", Array.Empty<LocaleString>());
            // Row 18 is declared as LEVEL_TYPE, while its neighbours lsc and lscx in rows 16 and
            // 17 are REAL_MEASURE_TYPE. The eight LEVEL_TYPE rows are lscn, dcbx, dcbn, dcon,
            // rpmx, dix, lin and lux.
            LocalizableString lscnName = new LocalizableString("clamping length minimum", new[] { new LocaleString("ru", "clamping length minimum") });
            LocalizableString wscName = new LocalizableString("clamping width", new[] { new LocaleString("ru", "clamping width") });
            LocalizableString cbdpName = new LocalizableString("connection bore depth", new[] { new LocaleString("ru", "connection bore depth") });
            LocalizableString dcbName = new LocalizableString("connection bore diameter", new[] { new LocaleString("ru", "connection bore diameter") });
            // Rows 22 and 23, dcbx and dcbn, are both LEVEL_TYPE in mm. They are the two rows the
            // collet class takes from the converter's range.
            LocalizableString dcbxName = new LocalizableString("connection bore diameter maximum", new[] { new LocaleString("ru", "connection bore diameter maximum") });
            LocalizableString dcbnName = new LocalizableString("connection bore diameter minimum", new[] { new LocaleString("ru", "connection bore diameter minimum") });
            // Rows 24 and 25, ccms and ccws, are the only string rows whose format is X14 rather
            // than X17. They are also the only rows listed both in the base class and in a
            // subclass, namely collet.
            LocalizableString ccmsName = new LocalizableString("connection code machine side", new[] { new LocaleString("ru", "connection code machine side") });
            LocalizableString ccwsName = new LocalizableString("connection code workpiece side", new[] { new LocaleString("ru", "connection code workpiece side") });
            // Row 26 is the only INT_TYPE row and is listed for the converter class only. Across
            // the whole table there are eleven STRING_TYPE rows, five BOOLEAN_TYPE, three
            // NON_QUANTITATIVE_CODE_TYPE, eight LEVEL_TYPE and thirty-four REAL_MEASURE_TYPE rows
            // besides this one.
            LocalizableString cconwsName = new LocalizableString("connection count workpiece side", new[] { new LocaleString("ru", "connection count workpiece side") });
            // Row 27 is a LEVEL_TYPE row in mm that sits in the base class list, unlike the other
            // seven LEVEL_TYPE rows, which all belong to the converter range.
            LocalizableString dconName = new LocalizableString("connection diameter", new[] { new LocaleString("ru", "connection diameter") });
            LocalizableString crksName = new LocalizableString("connection retention knob thread size", new[] { new LocaleString("ru", "connection retaining knob thread size") });
            LocalizableString czcName = new LocalizableString("connection size code", new[] { new LocaleString("ru", "connection size code") });
            // Row 30 is one of the three coded rows. Its code array holds metricCode, inchCode and
            // neitherMetricNorInchCode in that order. It is one of two coded rows in the base
            // class list, the other being side in row 54.
            LocalizableString cubName = new LocalizableString("connection unit basis", new[] { new LocaleString("ru", "connection unit basis") });
            LocalizableString dcsfmsName = new LocalizableString("contact surface diameter machine side", new[] { new LocaleString("ru", "contact surface diameter machine side") });
            LocalizableString dcsfwsName = new LocalizableString("contact surface diameter workpiece side", new[] { new LocaleString("ru", "contact surface diameter workpiece side") });
            // Row 33 is a BOOLEAN_TYPE row with the X1 format and an empty unit, listed only in
            // the base class.
            LocalizableString cspName = new LocalizableString("coolant supply property", Array.Empty<LocaleString>());
            LocalizableString dpcName = new LocalizableString("damping property", new[] { new LocaleString("ru", "damping property") });
            // Row 35 is the boolean row whose format string differs from the X1 used by the other
            // four boolean rows. Its value is passed on unchanged.
            LocalizableString dcpName = new LocalizableString("data chip provision", new[] { new LocaleString("ru", "data chip provision") });
            // Row 36 is the coded row listed in the converter range. It takes woodruffCode,
            // parallelSidesCode and tenonCode, in that order, as its allowed codes.
            LocalizableString dktyName = new LocalizableString("driving key type", Array.Empty<LocaleString>());
            LocalizableString hfName = new LocalizableString("functional height", new[] { new LocaleString("ru", "functional height") });
            LocalizableString lfName = new LocalizableString("functional length", new[] { new LocaleString("ru", "functional length") });
            LocalizableString lfnName = new LocalizableString("functional length minimum", Array.Empty<LocaleString>());
            LocalizableString wfName = new LocalizableString("functional width", new[] { new LocaleString("ru", "functional width") });
            // Rows 41, 46 and 48 hold the three rotation angles kapr, phi and rho. All three are
            // in deg and pass 2 as their second argument, and they are listed for converter,
            // driver and reducer but not for extender.
            LocalizableString kaprName = new LocalizableString("kappa", new[] { new LocaleString("ru", "kappa") });
            LocalizableString kypName = new LocalizableString("keyway property", new[] { new LocaleString("ru", "keyway property") });
            LocalizableString oahName = new LocalizableString("overall height", new[] { new LocaleString("ru", "overall height") });
            LocalizableString oalName = new LocalizableString("overall length", new[] { new LocaleString("ru", "overall length") });
            LocalizableString oawName = new LocalizableString("overall width", new[] { new LocaleString("ru", "overall width") });
            // The "ru" entry for phi contains Cyrillic letters, unlike the other name entries in
            // this block, which use Latin text. It is stored as given.
            LocalizableString phiName = new LocalizableString("phi", new[] { new LocaleString("ru", "phi (фита)") });
            LocalizableString lprName = new LocalizableString("protruding length", new[] { new LocaleString("ru", "protruding length") });
            LocalizableString rhoName = new LocalizableString("rho", new[] { new LocaleString("ru", "rho") });
            // The "ru" entry here is worded differently from the English default, so locale
            // entries are independent text rather than copies of the default.
            LocalizableString rpmxName = new LocalizableString("rotational speed maximum", new[] { new LocaleString("ru", "revolutions per minute maximum") });
            // Row 50 belongs to the base class. The following three rows, 51 to 53 (h, ls and b),
            // are listed for converter, driver and reducer.
            LocalizableString dmmName = new LocalizableString("shank diameter", new[] { new LocaleString("ru", "shank diameter") });
            LocalizableString hName = new LocalizableString("shank height", Array.Empty<LocaleString>());
            LocalizableString lsName = new LocalizableString("shank length", new[] { new LocaleString("ru", "shank length") });
            LocalizableString bName = new LocalizableString("shank width", new[] { new LocaleString("ru", "shank width") });
            // Row 54 is a coded row whose allowed codes are machineSideCode and workpieceSideCode.
            // It is listed in the base class.
            LocalizableString sideName = new LocalizableString("side", new[] { new LocaleString("ru", "side") });
            // Rows 55 and 56, dix and lin, are LEVEL_TYPE rows in mm listed for converter and
            // reducer only.
            LocalizableString dixName = new LocalizableString("tool changer interference diameter maximum", new[] { new LocaleString("ru", "tool changer interference diameter maximum") });
            LocalizableString linName = new LocalizableString("tool changer interference length minimum", new[] { new LocaleString("ru", "tool changer interference length minimum") });
            LocalizableString tsycName = new LocalizableString("tool style code", new[] { new LocaleString("ru", "tool style code") });
            // Rows 57 and 58, tsyc and ust, are STRING_TYPE rows in the base class list.
            LocalizableString ustName = new LocalizableString("unit system", new[] { new LocaleString("ru", "unit system") });
            // Rows 59 and 60: lu is listed for converter and reducer, while lux appears only for
            // converter.
            LocalizableString luName = new LocalizableString("usable length", new[] { new LocaleString("ru", "usable length") });
            LocalizableString luxName = new LocalizableString("usable length maximum", new[] { new LocaleString("ru", "usable length maximum") });
            // Row 61 is the last row of the table. Its unit is kg, and it is the final entry of
            // the base class list.
            LocalizableString wtName = new LocalizableString("weight of item", new[] { new LocaleString("ru", "weight of item") });

            // Definitions, declared in the same row order as the names: adcDefinition goes with
            // row 0 and wtDefinition with row 61. Each is passed as the ninth argument of its
            // BSU_Property. Apart from the nine empty-array cases, each has one "ru" entry holding
            // a Russian translation of the English default.
            LocalizableString adcDefinition = new LocalizableString("method of retaining an adaptor", new[] { new LocaleString("ru", "Метод удерживания соединительной детали (адаптера)") });
            LocalizableString atcDefinition = new LocalizableString("method of holding a tool item in an adaptive item", new[] { new LocaleString("ru", "Метод удерживания элемента резца в адаптивном элементе") });
            LocalizableString aspDefinition = new LocalizableString("distance from the body of the tool item or adaptive item to the end of the adjusting screw.", new[] { new LocaleString("ru", "Расстояние от тела элемента резца или адаптивного элемента до конца регулировочного винта") });
            LocalizableString blqDefinition = new LocalizableString("identifier for the residual out-of-balance effect of a rotating tool", new[] { new LocaleString("ru", "Идентификатор остаточного несбалансированного эффекта вращающегося инструмента") });
            // This is an empty-array definition. It matches bbdName, which also has no locale
            // entry, so row 4 offers only English text.
            LocalizableString bbdDefinition = new LocalizableString("identifier whether the tool item or adaptive item is designed with its centre of gravity on the rotational centre line or not", Array.Empty<LocaleString>());
            LocalizableString bdDefinition = new LocalizableString("distance between parallel tangents on the circular cross section of a tool item or an adaptive item", new[] { new LocaleString("ru", "Расстояние между параллельными касательными на круглом поперечном сечении элемента резца или адаптивного элемента") });
            LocalizableString bdxDefinition = new LocalizableString("largest diameter of the body of a tool item or an adaptive item", new[] { new LocaleString("ru", "Наибольший диаметр тела элемента резца или адаптивного элемента") });
            LocalizableString bhtaDefinition = new LocalizableString("angle of the transition between two diameters of the body of a tool item or adaptive item measured from the item axis", new[] { new LocaleString("ru", "Угол перехода между двумя диаметрами тела элемента резца или адаптивного элемента, измеренный от оси элемента") });
            LocalizableString htbDefinition = new LocalizableString("distance measured along the Y-axis between the extremes of the body excluding any protrusion of the locking mechanisms", Array.Empty<LocaleString>());
            // The lb and lbx definitions share their wording up to the end point of the
            // measurement. Each stays a single string literal, so any edit must keep it on one
            // constructor call.
            LocalizableString lbDefinition = new LocalizableString("distance measured along the Z-axis from that point of the item closest to the workpiece, including the cutting item for a tool item but excluding a protruding locking mechanism for an adaptive item, to a defined change in the external form of a tool item or an adaptive item", new[] { new LocaleString("ru", "Расстояние, измеренное вдоль оси Х от точки элемента, ближайшей к обрабатываемой детали, включая режущий элемент резца, но исключая выступающий механизм закрепления для адаптивного элемента, до определенного изменения внешней формы элемента резца или адаптивного элемента") });
            LocalizableString lbxDefinition = new LocalizableString("distance measured along the Z-axis from that point of the item closest to the workpiece, including the cutting item for a tool item but excluding a protruding locking mechanism for an adaptive item, to either the front of the flange on a flanged body or the beginning of the connection interface feature on the machine side for cylindrical or prismatic shanks", new[] { new LocaleString("ru", "Расстояние, измеренное вдоль оси Х от точки элемента, ближайшей к обрабатываемой детали, включая режущий элемент резца, но исключая выступающий механизм закрепления адаптивного элемента, до переднего фланца тела с фланцем или до начала интерфейса соединения на стороне станка для цилиндрических или призматических хвостовиков") });
            LocalizableString bmcDefinition = new LocalizableString("identifier for the main material constituent of the tool item or adaptive item", new[] { new LocaleString("ru", "Идентификатор основного материала элемента резца или адаптивного элемента") });
            LocalizableString btelDefinition = new LocalizableString("dimension from the front of a tool item or adaptive item to the end of the tool body taper measured along the tool item axis or adaptive item axis", new[] { new LocaleString("ru", "Расстояние от торца элемента резца или адаптивного элемента до конца конуса тела резца, измеренное по оси элемента резца или по оси адаптивного элемента") });
            LocalizableString wbDefinition = new LocalizableString("distance measured along the X-axis between the extremes of the body excluding any protrusion of the locking mechanisms", Array.Empty<LocaleString>());
            LocalizableString cascDefinition = new LocalizableString("identifier for the size of a cartridge", new[] { new LocaleString("ru", "Идентификатор размера картриджа") });
            LocalizableString mxcDefinition = new LocalizableString("greatest force that can be applied by an assembly item", new[] { new LocaleString("ru", "Наибольшее усилие, которое может быть приложено элементом сборки") });
            LocalizableString lscDefinition = new LocalizableString("dimension of the length of that portion of a tool item or an adaptive item that can participate in a connection", Array.Empty<LocaleString>());
            LocalizableString lscxDefinition = new LocalizableString("greatest portion of the connection feature that is necessary to ensure the normal function of the tool item or the adaptive item", Array.Empty<LocaleString>());
            LocalizableString lscnDefinition = new LocalizableString("smallest portion of the connection feature that is necessary to ensure that no damage is caused neither to the tool item nor to the adaptive item", new[] { new LocaleString("ru", "Наименьшая часть соединения, необходимая для обеспечения того, что ни резец, ни адаптивный элемент не будут повреждены") });
            LocalizableString wscDefinition = new LocalizableString("dimension of the width of that portion of a tool item or an adaptive item that can participate in a connection", new[] { new LocaleString("ru", "Ширина части элемента резца или адаптивного элемента, участвующей в соединении") });
            LocalizableString cbdpDefinition = new LocalizableString("depth of the hole in the centre of a tool or adaptive item used for making a connection", new[] { new LocaleString("ru", "Глубина отверстия в центе резца или адаптивного элемента, используемого для соединения") });
            LocalizableString dcbDefinition = new LocalizableString("diameter of the hole in the centre of a tool or adaptive item used for making a connection", new[] { new LocaleString("ru", "Диаметр отверстия в центе резца или адаптивного элемента, используемого для соединения") });
            LocalizableString dcbxDefinition = new LocalizableString("greatest internal diameter of an adaptive item that can participate in a connection", new[] { new LocaleString("ru", "Наибольший внутренний диаметр адаптивного элемента, участвующего в соединении") });
            LocalizableString dcbnDefinition = new LocalizableString("least internal diameter of an adaptive item that can participate in a connection.", new[] { new LocaleString("ru", "Наименьший внутренний диаметр адаптивного элемента, участвующего в соединении") });
            LocalizableString ccmsDefinition = new LocalizableString("identifier for the capability to connect a component of a cutting tool to another component on the machine side", new[] { new LocaleString("ru", "Идентификатор способности соединять компонент режущего инструмента с другим компонентом на стороне станка") });
            LocalizableString ccwsDefinition = new LocalizableString("identifier for the capability to connect a component to another component of a cutting tool on the workpiece side", new[] { new LocaleString("ru", "Идентификатор способности соединять компонент режущего инструмента с другим компонентом на стороне обрабатываемой детали или заготовки") });
            // This definition describes the count held by row 26, the only integer-typed row.
            LocalizableString cconwsDefinition = new LocalizableString("effective numbers of connections that can participate in a connection between any component of a cutting tool, except cutting items and assembly items, on the workpiece side", new[] { new LocaleString("ru", "Число активных соединений, которые могут участвовать в соединении между любыми компонентами режущего инструмента за исключением элементов резцов и элементов сборки на стороне обрабатываемой детали") });
            LocalizableString dconDefinition = new LocalizableString("nominal dimension of the diameter of a cylindrical portion of a tool item or an adaptive item that can participate in a connection.", new[] { new LocaleString("ru", "Номинальный диаметр цилиндрической части элемента резца или адаптивного элемента, участвующего в соединении") });
            LocalizableString crksDefinition = new LocalizableString("identifier for the size of the thread size of the device that pulls a cutting tool into the machine tool", new[] { new LocaleString("ru", "Идентификатор размера резьбы устройства, двигающего режущий инструмент в механическом станке") });
            LocalizableString czcDefinition = new LocalizableString("identifier for the size of the connection between items of a cutting tool, excluding cutting items.", new[] { new LocaleString("ru", "Идентификатор размера соединения между элементами режущего инструмента, исключая элементы, предназначенные для обработки резанием") });
            LocalizableString cubDefinition = new LocalizableString("label to identify the system of units in which the design of the connection is defined.", new[] { new LocaleString("ru", "Ярлык для распознавания системы единиц, в которой определяется схема соединения") });
            LocalizableString dcsfmsDefinition = new LocalizableString("diameter of the surface on the machine side forming the contact between a tool item and an adaptor item", new[] { new LocaleString("ru", "Диаметр поверхности на стороне станка, обеспечивающей контакт между элементом резца и адаптивным элементом") });
            LocalizableString dcsfwsDefinition = new LocalizableString("diameter of the surface on the workpiece side forming the contact between a tool item and an adaptor item", new[] { new LocaleString("ru", "Диаметр поверхности на стороне обрабатываемой детали, обеспечивающей контакт между элементом резца и адаптивным элементом") });
            LocalizableString cspDefinition = new LocalizableString("identification for whether a tool item or an adaptive item has a coolant supply", Array.Empty<LocaleString>());
            LocalizableString dpcDefinition = new LocalizableString("ability to reduce the amplitude of vibrations", new[] { new LocaleString("ru", "Способность уменьшать амплитуду вибраций") });
            LocalizableString dcpDefinition = new LocalizableString("indication of provision for a data chip on a tool item or an adaptive item", new[] { new LocaleString("ru", "Индикация представления данных о стружке на элементе резца или адаптивном элементе") });
            LocalizableString dktyDefinition = new LocalizableString("form of a driving key", Array.Empty<LocaleString>());
            LocalizableString hfDefinition = new LocalizableString("distance from the XZ-plane of the tool item to the cutting point", new[] { new LocaleString("ru", "Расстояние от плоскости XY элемента резца до точки обработки резанием") });
            LocalizableString lfDefinition = new LocalizableString("distance from the gauge plane or from the end of the shank, if a gauge plane does not exist, to the cutting reference point determined by the main function of the tool", new[] { new LocaleString("ru", "Расстояние от плоскости измерения или от конца хвостовика, если плоскости измерения не существует, до опорной точки обработки резанием, установленной с помощью главной функции резца") });
            LocalizableString lfnDefinition = new LocalizableString("least distance from the gauge plane or from the end of the shank, if a gauge plane does not exist, to the cutting reference point determined by the main function of the tool", Array.Empty<LocaleString>());
            LocalizableString wfDefinition = new LocalizableString("distance between the cutting reference point and the rear backing surface of a turning tool or the axis of a boring bar", new[] { new LocaleString("ru", "Расстояние между опорной точкой обработки резанием и задней поверхностью инструмента, предназначенного для обработки тел вращения (токарного резца), или осью расточной оправки") });
            // The kapr, phi and rho definitions describe rotations about the Y, Z and X axes
            // respectively, matching the deg unit of their rows.
            LocalizableString kaprDefinition = new LocalizableString("rotation angle for the yzw-plane counter clockwise about the Y-axis", new[] { new LocaleString("ru", "Угол вращения плоскости xzw против часовой стрелки вокруг оси Z") });
            LocalizableString kypDefinition = new LocalizableString("possession of a keyway by either a tool item or an adaptive item", new[] { new LocaleString("ru", "Наличие ведущей шпонки на элементе резца или адаптивном элементе") });
            LocalizableString oahDefinition = new LocalizableString("largest dimension of an item in the direction of the Y-axis that would cause interference, including the master insert and clamping where applicable", new[] { new LocaleString("ru", "Наибольший размер элемента, измеряемого в направлении оси Z, который может вызвать помеху, включая ведущую вставную режущую пластинку и зажим в приемлемых случаях") });
            LocalizableString oalDefinition = new LocalizableString("largest dimension of an item in the direction of the Z-axis", new[] { new LocaleString("ru", "Наибольший размер элемента в направлении оси X") });
            LocalizableString oawDefinition = new LocalizableString("largest dimension of an item in the direction of the X-axis including the master insert where applicable", new[] { new LocaleString("ru", "Наибольший размер элемента в направлении оси Y, включая ведущую вставную режущую пластинку в приемлемых случаях") });
            LocalizableString phiDefinition = new LocalizableString("rotation angle for the xzw-plane counter clockwise about the Z-axis", new[] { new LocaleString("ru", "Угол вращения плоскости xyw против часовой стрелки вокруг оси X") });
            LocalizableString lprDefinition = new LocalizableString("dimension from the XY-plane to the furthest point of the tool item or adaptive item measured in the Z direction", new[] { new LocaleString("ru", "Расстояние от плоскости yz до самой дальней точки элемента резца или адаптивного элемента, измеренное в направлении оси X") });
            LocalizableString rhoDefinition = new LocalizableString("rotation angle for the xyw-plane counter-clockwise about the X-axis", new[] { new LocaleString("ru", "Угол вращения плоскости yzw против часовой стрелки вокруг оси Y") });
            LocalizableString rpmxDefinition = new LocalizableString("maximum rotational speed allowed for an item", new[] { new LocaleString("ru", "Максимальная скорость вращения, допустимая для элемента") });
            LocalizableString dmmDefinition = new LocalizableString("dimension of the diameter of a cylindrical portion of a tool item or an adaptive item that can participate in a connection", new[] { new LocaleString("ru", "Размер цилиндрической части элемента резца или адаптивного элемента, участвующий в соединении") });
            LocalizableString hDefinition = new LocalizableString("dimension of the height of a shank", Array.Empty<LocaleString>());
            LocalizableString lsDefinition = new LocalizableString("dimension of the length of a shank", new[] { new LocaleString("ru", "Длина хвостовика инструмента") });
            LocalizableString bDefinition = new LocalizableString("dimension of the width of a shank", new[] { new LocaleString("ru", "Ширина хвостовика инструмента") });
            // This definition describes the choice made through the two codes built further down,
            // machineSideCode and workpieceSideCode, which are attached to row 54.
            LocalizableString sideDefinition = new LocalizableString("identifier of a condition to assign the value of a property of a tool item or adaptive item to either the machine side or the workpiece side of the item", new[] { new LocaleString("ru", "Идентификатор состояния, устанавливающий свойство элемента резца или адаптивного элемента в одно из двух значений, соответствующих: на стороне станка или на стороне элемента обрабатываемой детали") });
            LocalizableString dixDefinition = new LocalizableString("maximum diameter of a portion of a tool item or adaptive item body that will not interfere with the tool changing operation", new[] { new LocaleString("ru", "Максимальный диаметр части элемента резца или адаптивного элемента, не мешающий проведению замены инструментов") });
            LocalizableString linDefinition = new LocalizableString("minimum length of a portion of a tool item or adaptive item body that will not interfere with the tool changing operation", new[] { new LocaleString("ru", "Минимальная длина части элемента резца или адаптивного элемента, не мешающая проведению замены инструментов") });
            LocalizableString tsycDefinition = new LocalizableString("identifier for the main design or shape of tool item or adaptive item", new[] { new LocaleString("ru", "Идентификатор основной конструкции или формы элемента резца или адаптивного элемента") });
            LocalizableString ustDefinition = new LocalizableString("description of the system of units in which the characteristics of an item are defined", new[] { new LocaleString("ru", "Описание системы единиц измерения, в которой определены характеристики элемента") });
            LocalizableString luDefinition = new LocalizableString("recommended length of a cutting tool that can be used in a particular cutting operation", new[] { new LocaleString("ru", "Рекомендуемая длина режущего инструмента, которая может быть использована в операции обработки резанием") });
            LocalizableString luxDefinition = new LocalizableString("maximum length of a cutting tool that can be used in a particular cutting operation", new[] { new LocaleString("ru", "Максимальная длина режущего инструмента, которая может быть использована в частной операции обработки резанием") });
            LocalizableString wtDefinition = new LocalizableString("force exerted by the mass of an item", new[] { new LocaleString("ru", "Сила, возникающая под воздействием массы элемента") });

            // Display texts for the allowed values of the coded rows. Only inchText carries a "ru"
            // entry; the other seven have just their English default.
            LocalizableString metricText = new LocalizableString("metric", Array.Empty<LocaleString>());
            LocalizableString inchText = new LocalizableString("inch", new[] { new LocaleString("ru", "дюйм") });
            LocalizableString neitherMetricNorInchText = new LocalizableString("coded neither metric nor inch", Array.Empty<LocaleString>());
            LocalizableString woodruffText = new LocalizableString("Woodruff", Array.Empty<LocaleString>());
            LocalizableString parallelSidesText = new LocalizableString("parallel sides", Array.Empty<LocaleString>());
            LocalizableString tenonText = new LocalizableString("tenon", Array.Empty<LocaleString>());
            LocalizableString machineSideText = new LocalizableString("machine side", Array.Empty<LocaleString>());
            LocalizableString workpieceSideText = new LocalizableString("workpiece side", Array.Empty<LocaleString>());

            // Each BSU_PropertyCode pairs a short code string with its display text. Each one is
            // created once here and then referenced from the code array of one coded row. These
            // three go to row 30 in the order M, N, C.
            BSU_PropertyCode metricCode = new BSU_PropertyCode("M", metricText);
            BSU_PropertyCode inchCode = new BSU_PropertyCode("N", inchText);
            BSU_PropertyCode neitherMetricNorInchCode = new BSU_PropertyCode("C", neitherMetricNorInchText);
            // The codes for row 36. The code string equals the display text for Woodruff and
            // tenon, while the parallel-sides code uses a shorter string than its text.
            BSU_PropertyCode woodruffCode = new BSU_PropertyCode("Woodruff", woodruffText);
            BSU_PropertyCode parallelSidesCode = new BSU_PropertyCode("parallel", parallelSidesText);
            BSU_PropertyCode tenonCode = new BSU_PropertyCode("tenon", tenonText);
            // The codes for row 54. The short strings mach and wkps stand for the machineSideText
            // and workpieceSideText display texts.
            BSU_PropertyCode machineSideCode = new BSU_PropertyCode("mach", machineSideText);
            BSU_PropertyCode workpieceSideCode = new BSU_PropertyCode("wkps", workpieceSideText);

            // Each row passes, in order: an identifier string, a small integer that is 1 or 2
            // here, the display name, the symbol in upper case and again in lower case, a data
            // type name, a unit, a format string, the definition and an array of allowed codes.
            // Rows sit at positions 0 to 61, and the classes below refer to them only by position,
            // so inserting or reordering a row changes what every later index picks. The unit is
            // empty on exactly the twenty string, boolean, integer and coded rows.
            properties = new BSU_Property[]
            {
                new BSU_Property("71CED04F3300A", 1, adcName, "ADC", "adc", "STRING_TYPE", "", "X17", adcDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CED04F920EC", 1, atcName, "ATC", "atc", "STRING_TYPE", "", "X17", atcDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EAC0F0EFDB6", 1, aspName, "ASP", "asp", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", aspDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71DF151EA5CF1", 1, blqName, "BLQ", "blq", "STRING_TYPE", "", "X17", blqDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EAC0CAB861F", 1, bbdName, "BBD", "bbd", "BOOLEAN_TYPE", "", "X1", bbdDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71ED6A9AF7D1D", 1, bdName, "BD", "bd", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", bdDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71D08462F8185", 1, bdxName, "BDX", "bdx", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", bdxDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EAC472BD116", 1, bhtaName, "BHTA", "bhta", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", bhtaDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBB332C60EB", 2, htbName, "HTB", "htb", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", htbDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71ED6AA478A3D", 2, lbName, "LB", "lb", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", lbDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71DCD3B16750B", 2, lbxName, "LBX", "lbx", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", lbxDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71DF1523224D8", 1, bmcName, "BMC", "bmc", "STRING_TYPE", "", "X17", bmcDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EADEA2BF8DF", 1, btelName, "BTEL", "btel", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", btelDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBB33230236", 2, wbName, "WB", "wb", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", wbDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71DF1523EE184", 1, cascName, "CASC", "casc", "STRING_TYPE", "", "X17", cascDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CED05149532", 1, mxcName, "MXC", "mxc", "REAL_MEASURE_TYPE", "MPa", "NR2 S..3.3", mxcDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBAF896BE9A", 1, lscName, "LSC", "lsc", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", lscDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71ED6E54B15C4", 1, lscxName, "LSCX", "lscx", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", lscxDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBB339ED2BD", 1, lscnName, "LSCN", "lscn", "LEVEL_TYPE", "mm", "NR2 S..3.3", lscnDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBAF85006BD", 1, wscName, "WSC", "wsc", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", wscDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EAC48CAD407", 1, cbdpName, "CBDP", "cbdp", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", cbdpDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71E01D92C41E8", 1, dcbName, "DCB", "dcb", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", dcbDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBDBF4D0F49", 1, dcbxName, "DCBX", "dcbx", "LEVEL_TYPE", "mm", "NR2 S..3.3", dcbxDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBDBF49F96C", 1, dcbnName, "DCBN", "dcbn", "LEVEL_TYPE", "mm", "NR2 S..3.3", dcbnDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71D102AE3B252", 1, ccmsName, "CCMS", "ccms", "STRING_TYPE", "", "X14", ccmsDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71D102AE8A5A9", 1, ccwsName, "CCWS", "ccws", "STRING_TYPE", "", "X14", ccwsDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EDD2C17746F", 1, cconwsName, "CCONWS", "cconws", "INT_TYPE", "", "NR1..4", cconwsDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBDBF5060E6", 1, dconName, "DCON", "dcon", "LEVEL_TYPE", "mm", "NR2 S..3.3", dconDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF298A76B66", 1, crksName, "CRKS", "crks", "STRING_TYPE", "", "X17", crksDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71FC193318002", 1, czcName, "CZC", "czc", "STRING_TYPE", "", "X17", czcDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71ED6E16D5978", 1, cubName, "CUB", "cub", "NON_QUANTITATIVE_CODE_TYPE", "", "X1", cubDefinition, new[] { metricCode, inchCode, neitherMetricNorInchCode }),
                new BSU_Property("71D087D97FCE3", 1, dcsfmsName, "DCSFMS", "dcsfms", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", dcsfmsDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EAC0DD5D650", 1, dcsfwsName, "DCSFWS", "dcsfws", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", dcsfwsDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBB342CC751", 1, cspName, "CSP", "csp", "BOOLEAN_TYPE", "", "X1", cspDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CED03D70452", 1, dpcName, "DPC", "dpc", "BOOLEAN_TYPE", "", "X1", dpcDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF29869CA0F", 1, dcpName, "DCP", "dcp", "BOOLEAN_TYPE", "", "NR1 S..1", dcpDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EC5E1ECC776", 1, dktyName, "DKTY", "dkty", "NON_QUANTITATIVE_CODE_TYPE", "", "X17", dktyDefinition, new[] { woodruffCode, parallelSidesCode, tenonCode }),
                new BSU_Property("71CF29994E737", 2, hfName, "HF", "hf", "REAL_MEASURE_TYPE", "mm", "NR2..7.3", hfDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71DCD39338974", 1, lfName, "LF", "lf", "REAL_MEASURE_TYPE", "mm", "NR2 S..3", lfDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBC1EB8456A", 1, lfnName, "LFN", "lfn", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", lfnDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF29984CDA7", 1, wfName, "WF", "wf", "REAL_MEASURE_TYPE", "mm", "NR2..7.3", wfDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71ED6E4A7EFBA", 2, kaprName, "KAPR", "kapr", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", kaprDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71DF5C0761888", 1, kypName, "KYP", "kyp", "BOOLEAN_TYPE", "", "X1", kypDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71D078EB73E87", 2, oahName, "OAH", "oah", "REAL_MEASURE_TYPE", "mm", "NR2 S..7.3", oahDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71D078EB7C086", 2, oalName, "OAL", "oal", "REAL_MEASURE_TYPE", "mm", "NR2 S..7.3", oalDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF299257986", 2, oawName, "OAW", "oaw", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", oawDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71ED6E4AE850B", 2, phiName, "PHI", "phi", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.3", phiDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71DCD394BB20E", 2, lprName, "LPR", "lpr", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", lprDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71ED6E4B254E5", 2, rhoName, "RHO", "rho", "REAL_MEASURE_TYPE", "deg", "NR2 S..3.6", rhoDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71DF153A691F2", 2, rpmxName, "RPMX", "rpmx", "LEVEL_TYPE", "rpm", "NR2 S..3.3", rpmxDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF29862B277", 1, dmmName, "DMM", "dmm", "REAL_MEASURE_TYPE", "mm", "NR2 S..7.3", dmmDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF29883E014", 1, hName, "H", "h", "REAL_MEASURE_TYPE", "mm", "NR2 S..7.3", hDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF298870946", 1, lsName, "LS", "ls", "REAL_MEASURE_TYPE", "mm", "NR2 S..7.3", lsDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF298751FCF", 1, bName, "B", "b", "REAL_MEASURE_TYPE", "mm", "NR2 S..7.3", bDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBDBF130AE6", 1, sideName, "SIDE", "side", "NON_QUANTITATIVE_CODE_TYPE", "", "X17", sideDefinition, new[] { machineSideCode, workpieceSideCode }),
                new BSU_Property("71CF298A3A99A", 1, dixName, "DIX", "dix", "LEVEL_TYPE", "mm", "NR2 S..3.3", dixDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF2989AF0E0", 1, linName, "LIN", "lin", "LEVEL_TYPE", "mm", "NR2 S..3.3", linDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71D078FBF6C68", 1, tsycName, "TSYC", "tsyc", "STRING_TYPE", "", "X17", tsycDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBBA9ED6C0A", 1, ustName, "UST", "ust", "STRING_TYPE", "", "X17", ustDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71EBB33490FDA", 1, luName, "LU", "lu", "REAL_MEASURE_TYPE", "mm", "NR2 S..3.3", luDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CF2992BDBCC", 1, luxName, "LUX", "lux", "LEVEL_TYPE", "mm", "NR2 S..3.3", luxDefinition, Array.Empty<BSU_PropertyCode>()),
                new BSU_Property("71CED03C97AAB", 1, wtName, "WT", "wt", "REAL_MEASURE_TYPE", "kg", "NR2 S..3.3", wtDefinition, Array.Empty<BSU_PropertyCode>()),
            };

            // The class names and definitions come after properties is assigned, because the class
            // array reads properties by index. Any index of 62 or more would throw
            // IndexOutOfRangeException when this method runs. adaptiveItemTypeName becomes
            // classes[0], and the five names after it become classes[1] to classes[5] in the same
            // order.
            LocalizableString adaptiveItemTypeName = new LocalizableString("adaptive item type", new[] { new LocaleString("ru", "adaptive item type") });
            // The collet and reducer names use Array.Empty, and their definitions do too, so those
            // two classes carry English text only.
            LocalizableString colletName = new LocalizableString("collet", Array.Empty<LocaleString>());
            LocalizableString converterName = new LocalizableString("converter", new[] { new LocaleString("ru", "converter") });
            LocalizableString driverName = new LocalizableString("driver", new[] { new LocaleString("ru", "driver") });
            LocalizableString extenderName = new LocalizableString("extender", new[] { new LocaleString("ru", "extender") });
            LocalizableString reducerName = new LocalizableString("reducer", Array.Empty<LocaleString>());

            // The class definitions follow the same order as the class names and are passed as the
            // fifth argument of each BSU_Class.
            LocalizableString adaptiveItemTypeDefinition = new LocalizableString("family of objects for the assembly of a cutting tool classified by their main function", new[] { new LocaleString("ru", "Семейство объектов для компоновки режущего инструмента, группируется по их основному свойству") });
            LocalizableString colletDefinition = new LocalizableString("segmented band that can be expanded or contracted to grip a shaft", Array.Empty<LocaleString>());
            LocalizableString converterDefinition = new LocalizableString("adaptive item with a different connection type, style, and size on the machine side from the workpiece side", new[] { new LocaleString("ru", "Адаптивный элемент с различными типами, стилями и размерами соединений на стороне станка со стороны обрабатываемой детали или заготовки") });
            LocalizableString driverDefinition = new LocalizableString("adaptive item with the capability to rotate a cutting tool for cutting operations not on the main machine spindle axis", new[] { new LocaleString("ru", "Адаптивный элемент, обладающий способностью вращать режущий инструмент в процессе операций резания, установленных не на оси шпинделя станка") });
            LocalizableString extenderDefinition = new LocalizableString("adaptive item that increases the length of an assembled cutting tool", new[] { new LocaleString("ru", "Адаптивный элемент, увеличивающий длину скомпонованного режущего инструмента") });
            LocalizableString reducerDefinition = new LocalizableString("adaptive item that diminishes the size of a connection in an assembled cutting tool", Array.Empty<LocaleString>());

            // Each class gets an identifier string, the integer 2, a display name, a short symbol,
            // a definition and references into properties. The base list (19 rows) and the
            // converter list (43 rows) split all 62 rows between them with no overlap. Driver
            // (21), extender (22) and reducer (32) pick only rows that are also in the converter
            // list. Collet (4) takes rows 22 and 23 from that range plus rows 24 and 25, which are
            // also in the base list. Each list is written in ascending index order.
            classes = new BSU_Class[]
            {
                new BSU_Class("71EAD37F18F34", 2, adaptiveItemTypeName, "ait", adaptiveItemTypeDefinition, new[]
                {
                    properties[0], properties[1], properties[11], properties[24], properties[25], properties[27], properties[29], properties[30],
                    properties[33], properties[35], properties[38], properties[44], properties[47], properties[49], properties[50], properties[54],
                    properties[57], properties[58], properties[61],
                }),
                new BSU_Class("726F59BDC3B08", 2, colletName, "collet", colletDefinition, new[]
                {
                    properties[22], properties[23], properties[24], properties[25],
                }),
                new BSU_Class("71EAD3871D313", 2, converterName, "cnvtr", converterDefinition, new[]
                {
                    properties[2], properties[3], properties[4], properties[5], properties[6], properties[7], properties[8], properties[9],
                    properties[10], properties[12], properties[13], properties[14], properties[15], properties[16], properties[17], properties[18],
                    properties[19], properties[20], properties[21], properties[22], properties[23], properties[26], properties[28], properties[31],
                    properties[32], properties[34], properties[36], properties[37], properties[39], properties[40], properties[41], properties[42],
                    properties[43], properties[45], properties[46], properties[48], properties[51], properties[52], properties[53], properties[55],
                    properties[56], properties[59], properties[60],
                }),
                new BSU_Class("71EAD388173EE", 2, driverName, "drvr", driverDefinition, new[]
                {
                    properties[8], properties[9], properties[10], properties[13], properties[15], properties[20], properties[21], properties[32],
                    properties[36], properties[37], properties[39], properties[40], properties[41], properties[42], properties[43], properties[45],
                    properties[46], properties[48], properties[51], properties[52], properties[53],
                }),
                new BSU_Class("71EEBDADB63BE", 2, extenderName, "extdr", extenderDefinition, new[]
                {
                    properties[3], properties[4], properties[5], properties[6], properties[7], properties[8], properties[9], properties[10],
                    properties[12], properties[13], properties[15], properties[20], properties[21], properties[28], properties[31], properties[32],
                    properties[34], properties[36], properties[39], properties[42], properties[43], properties[45],
                }),
                new BSU_Class("71EAD385E51A0", 2, reducerName, "red", reducerDefinition, new[]
                {
                    properties[3], properties[4], properties[5], properties[6], properties[8], properties[9], properties[10], properties[13],
                    properties[15], properties[19], properties[20], properties[21], properties[28], properties[31], properties[32], properties[34],
                    properties[36], properties[37], properties[39], properties[40], properties[41], properties[42], properties[43], properties[45],
                    properties[46], properties[48], properties[51], properties[52], properties[53], properties[55], properties[56], properties[59],
                }),
            };

            // SetBaseClass runs only after the classes array is assigned, because an element of an
            // array initializer cannot refer to another element of the same array while it is
            // being built. All five calls pass classes[0], and classes[0] itself is given no base
            // here. This first call links collet, whose list repeats two of the base class's rows.
            classes[1].SetBaseClass(classes[0]);
            // This call links the converter, whose list together with the base list covers every
            // property row.
            classes[2].SetBaseClass(classes[0]);
            // This call links the driver, whose 21 rows are all drawn from the converter's list.
            classes[3].SetBaseClass(classes[0]);
            // This call links the extender. Its 22 rows come from the converter's list and leave
            // out the three rotation angle rows.
            classes[4].SetBaseClass(classes[0]);
            // This call links the reducer, the last subclass. Its 32 rows are all drawn from the
            // converter's list.
            classes[5].SetBaseClass(classes[0]);
        }
    }
}
