// Stand-in for the backend's file storage: api/files uploads (raw bytes into a temporary-storage
// container), api/files download links, and the blob store those links point at (blobs/...,
// served without a token as a signed blob URL would be). Files live in <data>/files/<container>/<blob>.
using System;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace QualeriaBackend
{
    public class Files
    {
        private readonly string _folder;

        public Files(string dataFolder)
        {
            _folder = Path.Combine(dataFolder, "files");
        }

        /// <summary>
        /// Names are reduced to their last path part, so nothing lands outside the files folder.
        /// </summary>
        public string PathOf(string container, string blob)
        {
            return Path.Combine(_folder, Path.GetFileName(container ?? ""), Path.GetFileName(blob ?? ""));
        }

        public void Map(WebApplication app, RouteGroupBuilder api)
        {
            api.MapPost("files", async (HttpContext context) =>
            {
                string container = context.Request.Query["containerId"], name = context.Request.Query["fileName"];
                if (string.IsNullOrEmpty(container) || string.IsNullOrEmpty(name))
                    return Results.BadRequest();
                var path = PathOf(container, name);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var file = File.Create(path))
                    await context.Request.Body.CopyToAsync(file);
                return Results.Ok();
            });

            api.MapGet("files", (HttpContext context) =>
            {
                string container = context.Request.Query["containerName"], blob = context.Request.Query["blobName"];
                if (!File.Exists(PathOf(container, blob)))
                    return Results.NotFound();
                var uri = new Uri(new Uri(context.Request.Scheme + "://" + context.Request.Host + "/"),
                    "blobs/" + Uri.EscapeDataString(container) + "/" + Uri.EscapeDataString(blob));
                return Results.Json(new JsonObject { ["Uri"] = uri.AbsoluteUri });
            });

            app.MapGet("blobs/{container}/{blob}", (string container, string blob) =>
            {
                var path = PathOf(container, blob);
                return File.Exists(path) ? Results.File(path, "application/octet-stream", blob) : Results.NotFound();
            });
        }
    }
}
