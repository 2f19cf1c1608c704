/*
 * Hands out named-pipe client streams from one lazily created shared factory. GetInstance builds
 * the factory on its first call while holding a lock on syncRoot, which the static constructor
 * sets before any use, and later calls return that same object. CreateStream returns an
 * unconnected stream for the pipe name in PipeSettings and leaves connecting to the caller.
 * TryConnectStream connects at once to its own literal pipe name.
 */
using System;
using System.Security.Principal;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Threading;
using PipeConstants;
namespace PipeClient
{
    internal class PipeClientFactory
    {
        /// <summary>
        /// Held as object and cast back in GetInstance; it stays null until the first GetInstance
        /// call.
        /// </summary>
        private static object instance;


        private static object syncRoot;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public NamedPipeClientStream CreateStream()
        {
            NamedPipeClientStream result = new NamedPipeClientStream(PipeSettings.PipeSettings2.PipeName);
            
            return result;
        }


        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NamedPipeClientStream TryConnectStream()
        {
            NamedPipeClientStream result = new NamedPipeClientStream("LicenseManagerPipe");
            // Connect has no timeout here, so it blocks until a server opens the pipe; any
            // exception becomes a null return, so callers must check for null.
            try
            {
                result.Connect();
            }
            catch (Exception ex)
            {
                return null;
            }
            
            return result;
        }


        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PipeClientFactory GetInstance()
        {
            object @object;
            
            Monitor.Enter(@object = PipeClientFactory.syncRoot);
            PipeClientFactory result;
            try
            {
                if (PipeClientFactory.instance == null)
                {
                    PipeClientFactory.instance = new PipeClientFactory();
                }
                result = (PipeClientFactory)PipeClientFactory.instance;
            }
            finally
            {
                Monitor.Exit(@object);
            }
            return result;
        }


        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PipeClientFactory()
        {
        }


        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        static PipeClientFactory()
        {
            PipeClientFactory.syncRoot = new object();
        }
    }
}
