// Stand-in for the servers the app talks to, the identity service and the backend API, in one
// ASP.NET Core app. BackendHost.Start(dataFolder) runs it in process on a free loopback port (for
// tests); Program runs it from the command line.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace QualeriaBackend
{
    public sealed class BackendHost : IDisposable
    {
        private readonly WebApplication _app;

        private BackendHost(WebApplication app, Uri baseUri, string dataFolder)
        {
            _app = app;
            BaseUri = baseUri;
            DataFolder = dataFolder;
        }

        /// <summary>
        /// The address both IdentityApiUri and BackendUri point at, ending with '/'.
        /// </summary>
        public Uri BaseUri { get; }

        public string DataFolder { get; }

        /// <summary>
        /// Starts the stand-in on 127.0.0.1 on a free port, keeping its data in dataFolder.
        /// </summary>
        public static BackendHost Start(string dataFolder)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            var app = Build(builder, dataFolder);
            app.Start();
            return new BackendHost(app, new Uri(app.Urls.First().TrimEnd('/') + "/"), Path.GetFullPath(dataFolder));
        }

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            _app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Maps the endpoints; users.json and seed.json are read from beside the assembly.
        /// </summary>
        public static WebApplication Build(WebApplicationBuilder builder, string dataFolder)
        {
            dataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(dataFolder);
            var app = builder.Build();

            var identity = new Identity(Read("users.json"));
            var files = new Files(dataFolder);
            var commands = new CommandStore(dataFolder, files);
            identity.Map(app);

            // Every api/ call needs a valid access token; the user it belongs to goes in Items.
            var api = app.MapGroup("api").AddEndpointFilter(async (context, next) =>
            {
                var user = identity.User(context.HttpContext);
                if (user == null)
                    return Results.Unauthorized();
                context.HttpContext.Items["user"] = user;
                return await next(context);
            });
            api.MapPost("commands/sendV2", async (HttpContext context) =>
            {
                var command = (await JsonNode.ParseAsync(context.Request.Body)).AsObject();
                return Results.Json(commands.Send((JsonObject)context.Items["user"], command));
            });
            files.Map(app, api);
            new Queries(Read("seed.json"), commands).Map(api);
            new Outbox(dataFolder, files, commands).Map(api);
            return app;
        }

        private static JsonNode Read(string file)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file)), null,
                new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
        }
    }
}
