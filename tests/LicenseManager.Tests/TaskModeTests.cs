using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using Lanlafen.Licensing.Manager.Properties;
using PipeConstants;
using ResourceStrings;
using StartupGuard;
using Xunit;

namespace LicenseManager.Tests
{
    /// <summary>
    /// The task mode as Launcher.Main starts it past its platform check (which ends the start under
    /// Mono): the arguments name the job, whose result is read from the licence manager pipe.
    /// </summary>
    public class TaskModeTests
    {
        [Fact]
        public void StatusReportOfTheRefusedTrialGoesOverThePipe()
        {
            Dictionary<string, object> report = RunTask("/c");

            Assert.Equal(false, report[StringTable.oKmsK9LhMR(456)]);
            Assert.Equal(Lanlafen.Licensing.LicenseType.Trial.ToString(), report[StringTable.oKmsK9LhMR(520)]);
            Assert.Equal(false, report[StringTable.oKmsK9LhMR(566)]);
        }

        [Fact]
        public void CompanyLicenseFileNamedByTheArgumentIsRead()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "too short for a company licence");
                Dictionary<string, object> report = RunTask("/lf:" + file);

                Assert.Equal(Resources.LooksLikeNotCompanyLicense, report[StringTable.oKmsK9LhMR(1252)]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static Dictionary<string, object> RunTask(params string[] args)
        {
            using (NamedPipeServerStream pipe = new NamedPipeServerStream(PipeSettings.PipeSettings2.PipeName))
            {
                Task<bool> run = Task.Run(() => Launcher.RunTask(args));
                Task connected = pipe.WaitForConnectionAsync();
                // A job that fails, or ends without connecting, ends the wait too.
                Task.WaitAny(connected, run);
                if (!connected.IsCompleted) Assert.True(run.Result);
                connected.Wait();
                Dictionary<string, object> report = (Dictionary<string, object>)new BinaryFormatter().Deserialize(pipe);
                Assert.True(run.Result);
                return report;
            }
        }
    }
}
