/*
 * Uses the base report mapping for ReportTemplateInfoDto unchanged, with no added properties.
 */
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;


public class ReportMapSetup : ReportMapBaseSetup<ReportTemplateInfoDto>
{

}
