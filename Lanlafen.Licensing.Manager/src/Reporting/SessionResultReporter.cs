/*
 * Reports a finished session to a listening process over a named pipe. Run packs a success flag of
 * true and the session id into a dictionary. SendResults then opens a stream from the shared
 * PipeClientFactory, connects, and writes the dictionary with ResultSerializer.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization.Formatters.Binary;
using PipeClient;
using System.Security.Principal;
using System.IO.Pipes;
using PipeConstants;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using Execution;
using Serialization2;
namespace Reporting
{
    internal class SessionResultReporter : IRunnable
    {
        private string sessionId = "";
        private PipeClientFactory pipeClientFactory;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Run()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("success", true);
            dictionary.Add("sessionId", sessionId);
            this.SendResults(dictionary);
        }

        private void SendResults(Dictionary<string, object> results)
        {
            using (NamedPipeClientStream namedPipeClientStream = pipeClientFactory.CreateStream())
            {
                try
                {
                    // Connect has no timeout, so this blocks until the server side is listening; a
                    // failure here or in serialization propagates out of Run, since there is only
                    // a finally block and no catch.
                    namedPipeClientStream.Connect();
                    ResultSerializer.Serialize2(results, namedPipeClientStream);
                }
                finally
                {
                    if (namedPipeClientStream.IsConnected)
                    {
                        namedPipeClientStream.Close();
                    }
                }
            }
        }
        
        public SessionResultReporter(string sessionId)
        {
            this.sessionId = sessionId;
            this.pipeClientFactory = PipeClientFactory.GetInstance();
        }
    }
}
