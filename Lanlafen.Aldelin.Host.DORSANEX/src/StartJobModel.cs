/*
 * Input for starting a job: the operator's login credentials and an optional channel number.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StartJobModel
    {
        public OperatorLoginModel Credentials { get; set; }
        public int? ChannelNumber { get; set; }
    }
}
