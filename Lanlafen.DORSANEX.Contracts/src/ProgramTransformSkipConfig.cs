/*
 * Transform setting subtype with no fields; the type alone is the setting.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Contracts;

public class ProgramTransformSkipConfig : ProgramTransformConfigExtension
{

}
