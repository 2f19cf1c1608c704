/*
 * Holds shared settings, here UTF-8 as the default text encoding.
 */
using System.Text;

namespace DORSANEX.Core;

public static class Constants
{
    public static Encoding DefaultEncoding = Encoding.UTF8;
}
