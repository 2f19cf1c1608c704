/*
 * Carries a channel's number and name, and whether the channel counts toward the summary state.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ChannelInfo
    {
        public int ChannelNumber { get; set; }
        public String ChannelName { get; set; }
        public bool IsUsedInSummaryState { get; set; }
    }
}
