/*
 * Download setting subtype with no fields; the type alone is the setting.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ProgramDownloadSkipConfig : ProgramDownloadConfigExtension
{

}
