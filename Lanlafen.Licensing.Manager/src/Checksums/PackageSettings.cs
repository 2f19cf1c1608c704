/*
 * Reads and writes INI-style configuration kept in two stores: lines, for comments seen before the
 * first section, and buffer, which holds sections in order, each with its key and comment records.
 * ParseDocument fills both stores from an InputSource that CreateReader sets up, where the options
 * select colon separators or strict parsing. WriteDocument writes the header lines and then each
 * section with its records through an IndentWriter, and SaveFile sends that output to a file.
 */
using System.IO;
using System.Collections;
using System.Runtime.CompilerServices;

namespace Checksums
{
    internal sealed partial class AesCodec
    {
        internal sealed partial class PackageSettings
        {
            #region Method Declarations

            #region INI Utlity Methods
            /// <summary>
            /// Save header comments and all sections of config to ini.
            /// </summary>
            /// <param name="writer">TextWriter to save config to.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteDocument(TextWriter writer)
            {
                IndentWriter output = new IndentWriter(writer);

                // Header comments are written first so they stay above the first section when the
                // file is read back.
                foreach (string line in (ArrayList)lines)
                    output.WriteValue(line);

                for (int sectionIndex = 0; sectionIndex < buffer.Count; sectionIndex++)
                {
                    ErrorReport section = (ErrorReport)buffer.GetSettingAt(sectionIndex);

                    output.WriteSection(
                            section.GetName(),
                            section.GetValue()
                        );

                    // Records are written in their stored order; any kind other than Key or
                    // Comment falls through the switch and is not written.
                    for (int entryIndex = 0; entryIndex < section.GetRecordCount(); entryIndex++)
                    {
                        ConfigEntry entry = (ConfigEntry)section.GetRecordAt(entryIndex);

                        switch (entry.Kind())
                        {
                            case EntryKind.Key:
                                output.WriteQualifiedAttribute(
                                        entry.Section(),
                                        entry.Key2(),
                                        entry.Comment()
                                    );
                                break;

                            case EntryKind.Comment:
                                output.WriteValue(entry.Comment());
                                break;
                        }
                    }
                }

                output.Close2();
            }

            /// <summary>
            /// Saves sections of config to ini file.
            /// </summary>
            /// <param name="path">File to save ini to.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SaveFile(string path)
            {
                // A StreamWriter built from a path alone overwrites an existing file rather than
                // appending to it.
                StreamWriter writer = new StreamWriter(path);

                WriteDocument(writer);

                writer.Close();
            }

            /// <summary>
            /// Read all entries from the source into sections.
            /// </summary>
            /// <param name="source">Source to read entries from.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void ParseDocument(InputSource source)
            {
                source.SetFlag(false);

                // Until the first section header, comments go to the header list, and keys are
                // dropped because there is no section to hold them.
                bool inSection = false;
                ErrorReport section = null;

                while (source.ReadValue())
                {
                    switch (source.CurrentKind())
                    {
                        case EntryKind.Comment:
                            if (inSection)
                                section.Append2(source.CommentText());
                            else
                                lines.Add(source.CommentText());
                            break;

                        case EntryKind.Section:
                            inSection = true;

                            // A repeated section name replaces the earlier section entirely, and
                            // the new one is appended at the end; for example, sections A, B, A
                            // leave buffer holding B and then A, with only the second A's keys.
                            if (buffer.GetSettingByName(source.KeyText()) != null)
                                buffer.Remove2(source.KeyText());

                            // The header line's comment text is stored with the section, so
                            // WriteSection can write it back next to the name.
                            section = new ErrorReport(source.KeyText(), source.CommentText());
                            buffer.Add2(section);
                            break;

                        case EntryKind.Key:
                            // The inSection guard is what discards keys that appear before any
                            // section header.
                            if (inSection)
                                section.Set(source.KeyText(), source.ValueText(), source.CommentText());
                            break;
                    }
                }
                source.CloseSource();
            }

            /// <summary>
            /// Create a reader over the given text.
            /// </summary>
            /// <param name="reader">TextReader to read from.</param>
            /// <param name="options">Options controlling how lines are parsed.</param>
            /// <returns>InputSource</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private InputSource CreateReader(TextReader reader, ReadOptions options)
            {
                InputSource source = new InputSource(reader);

                // With default options the InputSource stays as constructed; Colon turns off
                // trimming and uses ':' as the separator set, and Strict turns off trimming and
                // sets the end flag.
                switch (options)
                {
                    case ReadOptions.Colon:
                        source.SetTrim(false);
                        source.SetSeparators(new char[] { ':' });
                        break;
                    case ReadOptions.Strict:
                        source.SetTrim(false);
                        source.SetEnd(true);
                        break;
                }
                return source;
            } 
            #endregion // INI Utlity Methods

            #endregion // Method Declarations
        }

    }
}
