/*
 * Pairs program text with the id of its program version.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProgramTextModel
    {
        public string ProgramText { get; set; }
        public long ProgramVersionId { get; set; }
    }
}
