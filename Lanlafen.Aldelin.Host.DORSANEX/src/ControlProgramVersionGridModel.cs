/*
 * Flat row for a version grid, with extra fields stored in a container keyed by name.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ControlProgramVersionGridModel : IExtraFieldOwner
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string VersionDescription { get; set; }
        public int VersionNumber { get; set; }
        public Status VersionStatus { get; set; }
        public int NumberOfProduct { get; set; }
        public string FileName { get; set; }
        public FileFormat FileFormat { get; set; }
        /// <summary>
        /// The indexer reads and writes that container, so row["x"] and ExtraFields["x"] reach the
        /// same value.
        /// </summary>
        public object this[string index]
        {
            get { return ExtraFields[index]; }
            set { ExtraFields[index] = value; }
        }
        public ExtraFieldsContainer ExtraFields { get; } = new();
    }
}
