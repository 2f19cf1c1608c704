/*
 * Reads, updates, deletes and copies stored signal entities by id and lists them as a tree, and
 * Delete returns a string.
 */
using System.Collections.Generic;
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalEntityService
    {
        SignalDto Get(long id);
        IEnumerable<SignalTreeViewModel> GetTree();
        SignalEntity Update(SignalDto signalDto);
        string Delete(long signalId);
        void Copy(long signalId);
    }
}
