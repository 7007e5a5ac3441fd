// Stand-in for the identity service and backend API, started from the command line:
//   dotnet run --project stubs/QualeriaBackend --urls http://127.0.0.1:5080 [--data <dir>]
// The data folder (commands, files, outbox) defaults to stubs/QualeriaBackend/data.
using Microsoft.AspNetCore.Builder;

namespace QualeriaBackend
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            BackendHost.Build(builder, builder.Configuration["data"] ?? "data").Run();
        }
    }
}
