using System.Collections.Generic;
using System.IO.Pipes;
using Licensing;
using PipeClient;
using Serialization2;

namespace jaSGqrplax850rmv4T
{
    /// <summary>
    /// Base of the task-mode jobs (install a company or hardware licence file, report the licence
    /// status): each works on the licence manager of this installation and sends its result over the
    /// licence manager pipe.
    /// </summary>
    internal abstract class LicenseTask
    {
        /// <summary>
        /// The LicenseManager2 of the program's own location.
        /// </summary>
        protected object A7brMLvoy;

        protected LicenseTask()
        {
            A7brMLvoy = new LicenseManager2(typeof(LicenseTask).Assembly.Location);
        }

        public abstract void Execute();

        /// <summary>
        /// Sends the result entries over a new pipe connection, as SessionResultReporter does.
        /// </summary>
        protected void clN6iwuZcE(Dictionary<string, object> context)
        {
            using (NamedPipeClientStream stream = PipeClientFactory.GetInstance().CreateStream())
            {
                stream.Connect();
                ResultSerializer.Serialize2(context, stream);
            }
        }
    }
}
