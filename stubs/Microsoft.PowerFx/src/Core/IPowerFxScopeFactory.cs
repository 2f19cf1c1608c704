// Stand-in for Microsoft.PowerFx's IPowerFxScopeFactory: gives the language server the formula scope of a
// document, by the document's URI.
using Microsoft.PowerFx.Intellisense;

namespace Microsoft.PowerFx.Core;

public interface IPowerFxScopeFactory
{
  IPowerFxScope GetOrCreateInstance(string documentUri);
}
