using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Grpc.Client
{
    public class GrpcClientOptions
    {
        public int MaxPacketSize { get; set; } = 10000;

        public TimeoutOptions Timeout { get; set; } = new TimeoutOptions();

        public class TimeoutOptions
        {
            /// <summary>
            /// This is the per-call deadline read by DorsanexClientInterceptor on every blocking unary
            /// call.
            /// </summary>
            public TimeSpan Default { get; set; } = TimeSpan.FromSeconds(5);

            /// <summary>
            /// The interceptor shown never reads this; every call uses Default.
            /// </summary>
            public Dictionary<string, Dictionary<string, TimeSpan>> Services { get; set; } = new Dictionary<string, Dictionary<string, TimeSpan>>();
        }
    }
}
