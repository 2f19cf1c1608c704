using DORSANEX.Audit.Startup;
using Microsoft.AspNetCore.Builder;

namespace DORSANEX.Audit;

public class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.SetupBuilder(args);

        var app = builder.Build();
        app.SetupApplication();
        app.Run();
    }
}
