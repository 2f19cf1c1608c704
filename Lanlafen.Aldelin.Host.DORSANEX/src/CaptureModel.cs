/*
 * Wraps a screen capture response, keeping its bitmap and the agent and server timestamps, and
 * adding the moment this host built the model.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class CaptureModel
    {
        public byte[] Bitmap { get; }
        public DateTimeOffset? AgentTimeStamp { get; }
        public DateTimeOffset ServerTimeStamp { get; }
        public DateTimeOffset HostTimeStamp { get; }
        public CaptureModel(CaptureScreenResponse captureScreen)
        {
            Bitmap = captureScreen.Bitmap;
            AgentTimeStamp = captureScreen.AgentTimeStamp;
            ServerTimeStamp = captureScreen.ServerTimeStamp;
            // Read from the local clock at construction, so it marks when this host received the
            // capture, not when the capture was taken.
            HostTimeStamp = DateTimeOffset.Now;
        }
    }
}
