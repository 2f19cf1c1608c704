// Stand-in for Microsoft.PowerFx.Intellisense.SignatureHelp: help on a function's parameters. The stand-in
// knows no functions, so it never gives one.
namespace Microsoft.PowerFx.Intellisense.SignatureHelp;

public class SignatureHelp
{
}
