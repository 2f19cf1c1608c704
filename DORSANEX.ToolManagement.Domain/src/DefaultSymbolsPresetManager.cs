/*
 * Seeds storage with built-in tool symbol presets from a fixed table of three named lists of
 * (symbol, system name, data type) entries. Each list becomes one ToolSymbolsPreset entity with
 * one ToolSymbol per entry. The constructor fills the inherited defaultPresets table, and the base
 * class exposes its keys along with a parameterless CreateDefaultPresets that passes an empty name
 * list. CreateDefaultPresets skips names already given, so passing the result of
 * GetExistingPresetNames adds only the missing presets. Every entity is constructed against the
 * session given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// V is fixed to a named tuple, so each table entry carries the symbol, its system name and a
    /// data type string, which CreatePreset copies one to one onto a ToolSymbol.
    /// </summary>
    public class DefaultSymbolsPresetManager : PresetManagerBase<ToolSymbolsPreset, (string name, string fullName, string dataType)>
    {
        /// <summary>
        /// The base constructor stores the session before the table is built, and every preset or
        /// symbol this instance later creates is bound to it.
        /// </summary>
        public DefaultSymbolsPresetManager(Session session) : base(session)
        {
            // The collection initializer calls Add for each key, so a duplicated preset name here
            // throws ArgumentException when the manager is constructed. The first two lists share
            // most symbols but differ in spelling and in their last entries: for example CUR.TIME
            // against CUR_TIME, and 48 entries against 44. In both of them the symbol and the
            // system name are identical. The third list of 23 entries pairs short symbols with
            // longer descriptive names. Data types are written as full CLR type names such as
            // System.Double.
            defaultPresets = new Dictionary<string, (string, string, string)[]>()
            {
                { "HEIDENHAIN iTNC default", 
                    new []
                    {
                        ("T", "T", "System.String"),
                        ("NAME", "NAME", "System.String"),
                        ("L", "L", "System.Double"),
                        ("R", "R", "System.Double"),
                        ("R2", "R2", "System.Double"),
                        ("DL", "DL", "System.Double"),
                        ("DR", "DR", "System.Double"),
                        ("DR2", "DR2", "System.Double"),
                        ("TL", "TL", "System.Boolean"),
                        ("RT", "RT", "System.String"),
                        ("TIME1", "TIME1", "System.UInt16"),
                        ("TIME2", "TIME2", "System.UInt16"),
                        ("CUR.TIME", "CUR.TIME", "System.Double"),
                        ("TYP", "TYP", "System.String"),
                        ("DOC", "DOC", "System.String"),
                        ("CUT", "CUT", "System.UInt16"),
                        ("LTOL", "LTOL", "System.Double"),
                        ("RTOL", "RTOL", "System.Double"),
                        ("DIRECT", "DIRECT", "System.String"),
                        ("PLC", "PLC", "System.String"),
                        ("LBREAK", "LBREAK", "System.Double"),
                        ("RBREAK", "RBREAK", "System.Double"),
                        ("LCUTS", "LCUTS", "System.Double"),
                        ("ANGLE", "ANGLE", "System.Double"),
                        ("R2TOL", "R2TOL", "System.String"),
                        ("AFC", "AFC", "System.String"),
                        ("LAST_USE", "LAST_USE", "System.DateTime"),
                        ("ACC", "ACC", "System.Boolean"),
                        ("OVRTIME", "OVRTIME", "System.UInt32"),
                        ("PTYP", "PTYP", "System.String"),
                        ("KINEMATIC", "KINEMATIC", "System.String"),
                        ("T-ANGLE", "T-ANGLE", "System.String"),
                        ("PITCH", "PITCH", "System.String"),
                        ("NMAX", "NMAX", "System.String"),
                        ("LIFTOFF", "LIFTOFF", "System.Boolean"),
                        ("TT:L-OFFS", "TT:L-OFFS", "System.String"),
                        ("TT:R-OFFS", "TT:R-OFFS", "System.String"),
                        ("CDT", "CDT", "System.String"),
                        ("CL", "CL", "System.String"),
                        ("CR", "CR", "System.String"),
                        ("P1", "P1", "System.String"),
                        ("P2", "P2", "System.String"),
                        ("P3", "P3", "System.String"),
                        ("P4", "P4", "System.String"),
                        ("PLC-VAL", "PLC-VAL", "System.String"),
                        ("CAL-OF1", "CAL-OF1", "System.String"),
                        ("CAL-OF2", "CAL-OF2", "System.String"),
                        ("CAL-ANG", "CAL-ANG", "System.String"),
                    }
                },
                { "HEIDENHAIN NCK default",
                    new []
                    {
                        ("T", "T", "System.String"),
                        ("NAME", "NAME", "System.String"),
                        ("L", "L", "System.Double"),
                        ("R", "R", "System.Double"),
                        ("R2", "R2", "System.Double"),
                        ("DL", "DL", "System.Double"),
                        ("DR", "DR", "System.Double"),
                        ("DR2", "DR2", "System.Double"),
                        ("TL", "TL", "System.Boolean"),
                        ("RT", "RT", "System.String"),
                        ("TIME1", "TIME1", "System.UInt16"),
                        ("TIME2", "TIME2", "System.UInt16"),
                        ("CUR_TIME", "CUR_TIME", "System.Double"),
                        ("TYP", "TYP", "System.String"),
                        ("DOC", "DOC", "System.String"),
                        ("CUT", "CUT", "System.UInt16"),
                        ("LTOL", "LTOL", "System.Double"),
                        ("RTOL", "RTOL", "System.Double"),
                        ("DIRECT", "DIRECT", "System.String"),
                        ("PLC", "PLC", "System.String"),
                        ("LBREAK", "LBREAK", "System.Double"),
                        ("RBREAK", "RBREAK", "System.Double"),
                        ("LCUTS", "LCUTS", "System.Double"),
                        ("ANGLE", "ANGLE", "System.Double"),
                        ("R2TOL", "R2TOL", "System.String"),
                        ("AFC", "AFC", "System.String"),
                        ("LAST_USE", "LAST_USE", "System.DateTime"),
                        ("ACC", "ACC", "System.Boolean"),
                        ("OVRTIME", "OVRTIME", "System.UInt32"),
                        ("PTYP", "PTYP", "System.String"),
                        ("KINEMATIC", "KINEMATIC", "System.String"),
                        ("T-ANGLE", "T-ANGLE", "System.String"),
                        ("PITCH", "PITCH", "System.String"),
                        ("NMAX", "NMAX", "System.String"),
                        ("LIFTOFF", "LIFTOFF", "System.Boolean"),
                        ("L-OFFS", "L-OFFS", "System.String"),
                        ("R-OFFS", "R-OFFS", "System.String"),
                        ("CUTDATA", "CUTDATA", "System.String"),
                        ("TP_NO", "TP_NO", "System.String"),
                        ("CR", "CR", "System.String"),
                        ("AFC-LOAD", "AFC-LOAD", "System.String"),
                        ("AFC-OVLD1", "AFC-OVLD1", "System.String"),
                        ("AFC-OVLD2", "AFC-OVLD2", "System.String"),
                        ("DR2TABLE", "DR2TABLE", "System.String"),
                    }
                },
                { "SINUMERIK default",
                    new []
                    {
                        ("CEP", "Cutting edge position", "System.Double"),
                        ("L1", "Length 1", "System.Double"),
                        ("L2", "Length 2", "System.Double"),
                        ("L3", "Length 3", "System.Double"),
                        ("L4", "Length 4", "System.Double"),
                        ("L5", "Length 5", "System.Double"),
                        ("R1", "Radius 1", "System.Double"),
                        ("R2", "Radius 2", "System.Double"),
                        ("A1", "Angle 1", "System.Double"),
                        ("A2", "Angle 2", "System.Double"),
                        ("WL1", "Wear Length 1", "System.Double"),
                        ("WL2", "Wear Length 2", "System.Double"),
                        ("WL3", "Wear Length 3", "System.Double"),
                        ("WL4", "Wear Length 4", "System.Double"),
                        ("WL5", "Wear Length 5", "System.Double"),
                        ("WR1", "Wear Radius 1", "System.Double"),
                        ("WR2", "Wear Radius 2", "System.Double"),
                        ("WA1", "Wear Angle 1", "System.Double"),
                        ("WA2", "Wear Angle 2", "System.Double"),
                        ("BL1", "Base Length 1", "System.Double"),
                        ("BL2", "Base Length 2", "System.Double"),
                        ("BL3", "Base Length 3", "System.Double"),
                        ("CA", "Clearance angle", "System.Double"),
                    }
                }
            };
        }

        /// <summary>
        /// Except compares names with default string equality, which is case-sensitive, and yields
        /// each missing key once, so a stored name that differs only by case does not stop its
        /// preset from being created. For example, passing the first preset's name creates only the
        /// other two presets, and passing an empty array creates all three. A null array makes
        /// Except throw ArgumentNullException before anything is created.
        /// </summary>
        public override void CreateDefaultPresets(string[] existedPresetNames)
        {
            // without existent presets
            foreach (string presetName in defaultPresets.Keys.Except(existedPresetNames))
            {
                // This lookup cannot miss, because every name comes from defaultPresets.Keys.
                CreatePreset(presetName, defaultPresets[presetName]);
            }
        }

        /// <summary>
        /// Builds one preset entity with the given name and one ToolSymbol per entry, in table
        /// order. An empty entry array yields a preset with no symbols. Nothing is returned, and no
        /// list of the created symbols is kept.
        /// </summary>
        private void CreatePreset(string presetName, (string name, string fullName, string dataType)[] presetItems)
        {
            ToolSymbolsPreset preset = new ToolSymbolsPreset(session) { Name = presetName };
            foreach (var item in presetItems)
            {
                ToolSymbol symbol = new ToolSymbol(session);
                // The symbol is tied to its preset only through this reference, so the preset must
                // exist first, as it does above.
                symbol.Preset = preset;
                // The tuple fields map name to Symbol, fullName to SystemName and dataType to
                // Type. Swapping the first two changes the result only for the third preset, the
                // one whose names differ.
                symbol.Symbol = item.name;
                symbol.SystemName = item.fullName;
                symbol.Type = item.dataType;
            }
        }
    }

    
}
