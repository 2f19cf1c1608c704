using System.Globalization;
using System.Resources;

namespace Lanlafen.Aspects.Weaver
{
  /// <summary>
  /// The plug-in's messages, from its resources (Strings.resx). Their texts are not in the tree, so the
  /// resources hold none and every message reads as null.
  /// </summary>
  internal static class Strings
  {
    private static ResourceManager resourceManager;

    internal static ResourceManager ResourceManager
    {
      get
      {
        if (resourceManager == null)
          resourceManager = new ResourceManager("Lanlafen.Aspects.Weaver.Strings", typeof(Strings).Assembly);
        return resourceManager;
      }
    }

    internal static CultureInfo Culture { get; set; }

    internal static string CommunityEditionWarning
    {
      get { return ResourceManager.GetString("CommunityEditionWarning", Culture); }
    }

    internal static string ExpiredVersion
    {
      get { return ResourceManager.GetString("ExpiredVersion", Culture); }
    }

    internal static string MessageSupportEmail
    {
      get { return ResourceManager.GetString("MessageSupportEmail", Culture); }
    }

    internal static string NoReferenceToLicenseCriticalComponent
    {
      get { return ResourceManager.GetString("NoReferenceToLicenseCriticalComponent", Culture); }
    }

    internal static string RegistrationInfoError
    {
      get { return ResourceManager.GetString("RegistrationInfoError", Culture); }
    }

    internal static string UrlGetLastVersion
    {
      get { return ResourceManager.GetString("UrlGetLastVersion", Culture); }
    }

    internal static string UrlRegistration
    {
      get { return ResourceManager.GetString("UrlRegistration", Culture); }
    }
  }
}
