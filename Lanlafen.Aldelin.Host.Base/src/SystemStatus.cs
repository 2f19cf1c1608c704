/*
 * Host lifecycle states; Unknown is the first member and so the default value.
 */
namespace Lanlafen.Aldelin.Host.Base {
  public enum SystemStatus {
    Unknown,
    Starting,
    Running,
    Error
  }
}
