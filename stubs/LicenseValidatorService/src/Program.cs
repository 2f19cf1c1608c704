// Runs the licence validator stand-in (see RefusingLicenseServer) until Enter or end of input.
using System;
using System.Globalization;
using System.Threading;

namespace LicenseValidatorService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 18731;
            using (new RefusingLicenseServer(port))
            {
                Console.WriteLine("Licence validator stand-in refusing every request on http://127.0.0.1:" + port + "/");
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
