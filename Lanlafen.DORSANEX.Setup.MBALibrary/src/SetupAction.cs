/*
 * Five long constants, each a distinct power of two from 1 to 16, so OR-ing them gives a mask in
 * which each bit can be tested.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public static class SetupAction
  {
    public const long Remove = 1;
    public const long Skip = 2;
    public const long Install = 4;
    public const long Update = 8;
    public const long Reinstall = 16;
  }
}
