namespace DORSANEX.ISO13399.Generated
{
    using System;
    using System.Linq;

    using DORSANEX.ISO13399.BSU;
    using DORSANEX.ISO13399.Common;

    /// <summary>
    /// Declares the tool item classes and their properties. The properties are the tool-item
    /// dimensions the adaptive, assembly and cutting item declarations already hold (same BSU code, name and
    /// definition), taken from them by symbol. The tool item classes' own codes are assigned here
    /// ("TI_" and the class code): the tool item part of the reference dictionary is not in the
    /// tree.
    /// </summary>
    internal static class ToolItemsDeclaration
    {
        /// <summary>
        /// Like its siblings, builds new objects on every call and always assigns both outputs.
        /// </summary>
        internal static void GetDeclarations(out BSU_Class[] classes, out BSU_Property[] properties)
        {
            AdaptiveItemsDeclaration.GetDeclarations(out _, out var adaptiveProperties);
            AssemblyItemsDeclaration.GetDeclarations(out _, out var assemblyProperties);
            CuttingItemsDeclaration.GetDeclarations(out _, out var cuttingProperties);
            var known = adaptiveProperties.Concat(assemblyProperties).Concat(cuttingProperties).ToArray();

            // Classes below pick properties by their position in this array: LF 0, OAL 1, WT 2,
            // CCMS 3, HAND 4, DMM 5, LU 6, LUX 7, RPMX 8, KAPR 9, H 10, B 11, LS 12, HF 13, WF 14,
            // APMX 15, SIG 16, NT 17.
            properties = new[] { "LF", "OAL", "WT", "CCMS", "HAND", "DMM", "LU", "LUX", "RPMX", "KAPR", "H", "B", "LS", "HF", "WF", "APMX", "SIG", "NT" }
                .Select(symbol => known.First(p => p.Symbol == symbol))
                .ToArray();

            LocalizableString titName = new LocalizableString("tool item type", new[] { new LocaleString("ru", "тип инструментального элемента") });
            LocalizableString titDefinition = new LocalizableString("family of items that hold cutting items or carry cutting edges of their own and connect to the machine side", new[] { new LocaleString("ru", "Семейство элементов, которые несут режущие элементы или собственные режущие кромки и соединяются со стороной станка") });
            LocalizableString millName = new LocalizableString("milling tool", new[] { new LocaleString("ru", "фреза") });
            LocalizableString millDefinition = new LocalizableString("rotating tool item with cutting edges on its periphery or face that removes material by milling", new[] { new LocaleString("ru", "Вращающийся инструментальный элемент с режущими кромками на периферии или торце для фрезерования") });
            LocalizableString drmlName = new LocalizableString("drilling milling tool", new[] { new LocaleString("ru", "сверлильно-фрезерный инструмент") });
            LocalizableString drmlDefinition = new LocalizableString("rotating tool item that can both drill into material and mill", new[] { new LocaleString("ru", "Вращающийся инструментальный элемент для сверления и фрезерования") });
            LocalizableString drmlchName = new LocalizableString("drilling milling chamfering tool", new[] { new LocaleString("ru", "сверлильно-фрезерный инструмент с фаской") });
            LocalizableString drmlchDefinition = new LocalizableString("rotating tool item that drills, mills and produces a chamfer", new[] { new LocaleString("ru", "Вращающийся инструментальный элемент для сверления, фрезерования и снятия фаски") });
            LocalizableString drlName = new LocalizableString("drill", new[] { new LocaleString("ru", "сверло") });
            LocalizableString drlDefinition = new LocalizableString("rotating tool item that produces a cylindrical hole", new[] { new LocaleString("ru", "Вращающийся инструментальный элемент для получения цилиндрического отверстия") });
            LocalizableString csnkName = new LocalizableString("countersink", new[] { new LocaleString("ru", "зенковка") });
            LocalizableString csnkDefinition = new LocalizableString("rotating tool item that produces a conical entry to a hole", new[] { new LocaleString("ru", "Вращающийся инструментальный элемент для получения конического входа отверстия") });
            LocalizableString rmrName = new LocalizableString("reamer", new[] { new LocaleString("ru", "развертка") });
            LocalizableString rmrDefinition = new LocalizableString("rotating tool item that finishes an existing hole to size", new[] { new LocaleString("ru", "Вращающийся инструментальный элемент для чистовой обработки отверстия в размер") });
            LocalizableString thrdName = new LocalizableString("threading tool", new[] { new LocaleString("ru", "резьбонарезной инструмент") });
            LocalizableString thrdDefinition = new LocalizableString("tool item that produces a screw thread", new[] { new LocaleString("ru", "Инструментальный элемент для нарезания резьбы") });
            LocalizableString cdrlName = new LocalizableString("centre drill", new[] { new LocaleString("ru", "центровочное сверло") });
            LocalizableString cdrlDefinition = new LocalizableString("rotating tool item that produces a centre hole", new[] { new LocaleString("ru", "Вращающийся инструментальный элемент для получения центрового отверстия") });
            LocalizableString trnhName = new LocalizableString("turning tool holder", new[] { new LocaleString("ru", "токарный резцедержатель") });
            LocalizableString trnhDefinition = new LocalizableString("non-rotating tool item that holds a cutting item for turning", new[] { new LocaleString("ru", "Невращающийся инструментальный элемент, несущий режущий элемент для точения") });

            // Each list holds only the properties a class declares directly; the concrete classes
            // receive LF, OAL, WT, CCMS and HAND from the base.
            classes = new BSU_Class[]
            {
                new BSU_Class("TI_TIT", 1, titName, "tit", titDefinition, properties[0], properties[1], properties[2], properties[3], properties[4]),
                new BSU_Class("TI_MILL", 1, millName, "mill", millDefinition, properties[5], properties[6], properties[8], properties[9], properties[15], properties[17]),
                new BSU_Class("TI_DRML", 1, drmlName, "drml", drmlDefinition, properties[5], properties[6], properties[8], properties[15], properties[16]),
                new BSU_Class("TI_DRMLCH", 1, drmlchName, "drmlch", drmlchDefinition, properties[5], properties[6], properties[8], properties[9], properties[16]),
                new BSU_Class("TI_DRL", 1, drlName, "drl", drlDefinition, properties[5], properties[6], properties[7], properties[8], properties[16]),
                new BSU_Class("TI_CSNK", 1, csnkName, "csnk", csnkDefinition, properties[5], properties[8], properties[16]),
                new BSU_Class("TI_RMR", 1, rmrName, "rmr", rmrDefinition, properties[5], properties[6], properties[8], properties[17]),
                new BSU_Class("TI_THRD", 1, thrdName, "thrd", thrdDefinition, properties[5], properties[6], properties[8]),
                new BSU_Class("TI_CDRL", 1, cdrlName, "cdrl", cdrlDefinition, properties[5], properties[8], properties[16]),
                new BSU_Class("TI_TRNH", 1, trnhName, "trnh", trnhDefinition, properties[9], properties[10], properties[11], properties[12], properties[13], properties[14]),
            };

            for (var i = 1; i < classes.Length; i++)
            {
                classes[i].SetBaseClass(classes[0]);
            }
        }
    }
}
