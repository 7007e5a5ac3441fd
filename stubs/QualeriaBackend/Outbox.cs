// Stand-in for the backend's offer mailer (POST api/offer/SendOfferFromSurvey): instead of
// sending, it writes the e-mail it would send (from the signed-in user, with the survey's
// pictures attached) as an .eml file to <data>/outbox.
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace QualeriaBackend
{
    public class Outbox
    {
        private readonly string _folder;
        private readonly Files _files;
        private readonly CommandStore _commands;

        public Outbox(string dataFolder, Files files, CommandStore commands)
        {
            _folder = Path.Combine(dataFolder, "outbox");
            _files = files;
            _commands = commands;
        }

        public void Map(RouteGroupBuilder api)
        {
            api.MapPost("offer/SendOfferFromSurvey", async (HttpContext context) =>
            {
                var offer = (await JsonNode.ParseAsync(context.Request.Body)).AsObject();
                var user = (JsonObject)context.Items["user"];
                using (var mail = new MailMessage { From = new MailAddress((string)user["Email"], (string)user["Name"]), Subject = (string)offer["Subject"], Body = (string)offer["Body"], IsBodyHtml = true,
                    BodyEncoding = Encoding.UTF8, SubjectEncoding = Encoding.UTF8 })
                {
                    foreach (var to in offer["Emails"].AsArray())
                        mail.To.Add((string)to);
                    var pictures = _commands.Survey(Guid.Parse((string)offer["SurveyId"]))?["Pictures"]?.AsArray();
                    foreach (var attachment in offer["Attachments"]?.AsArray() ?? new JsonArray())
                    {
                        // An attachment names a survey picture by its id, the picture its upload; one not uploaded is left out.
                        var picture = pictures?.FirstOrDefault(p => (string)p["Id"] == (string)attachment["BlobReferenceId"]);
                        var path = picture == null ? null : _files.PathOf((string)picture["TemporaryStorageId"], (string)picture["FileName"]);
                        if (path != null && File.Exists(path))
                            mail.Attachments.Add(new Attachment(path) { Name = (string)attachment["FileName"] });
                    }
                    Directory.CreateDirectory(_folder);
                    using (var smtp = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = _folder })
                        smtp.Send(mail);
                }
                return Results.Ok();
            });
        }
    }
}
