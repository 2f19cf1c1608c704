/*
 * Exposes four fixed GUID strings that identify default security groups; each property returns the
 * same literal on every read.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class DORSANEXDefaultSecurityGroups
  {
    public static string Operators
      => "7BF84B30-BEA7-4643-8DA5-B1F3340AE0CE";

    public static string ControlProgramManagers
      => "1E3528D7-B9BA-4252-97BE-5745B61BA2EB";

    public static string TechnologistGroup
      => "6B532006-9477-4E09-B5F3-933A6882640B";

    public static string Foremen
      => "A26C3710-6F2F-430B-BB37-E940DC8308CB";
  }
}
