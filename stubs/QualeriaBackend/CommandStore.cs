// Stand-in for the backend's command side (POST api/commands/sendV2): applies each command it
// knows (contacts, surveys and offers, documents from uploaded files), appends the ones it accepts
// to commands.jsonl in the data folder (replayed on start), and rejects the rest in the
// CommandResultV2 shape the app reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace QualeriaBackend
{
    public class CommandStore
    {
        private static readonly HashSet<string> SurveyTypes = new HashSet<string> { "CreateSurveyCommand", "UpdateSurveyCommand", "CreateSurveyAndGenerateOfferCommand" };
        private readonly string _file;
        private readonly Files _files;
        private readonly Dictionary<Guid, JsonObject> _surveys = new Dictionary<Guid, JsonObject>();
        private readonly object _lock = new object();

        private readonly ContactRegister _contacts = new ContactRegister();

        public CommandStore(string dataFolder, Files files)
        {
            _files = files;
            _file = Path.Combine(dataFolder, "commands.jsonl");
            if (File.Exists(_file))
                foreach (var line in File.ReadLines(_file))
                {
                    var entry = JsonNode.Parse(line);
                    Apply((string)entry["Cid"], entry["Command"] as JsonObject, (DateTime)entry["Received"], true);
                }
        }

        public JsonObject Send(JsonObject user, JsonObject command)
        {
            lock (_lock)
            {
                var received = DateTime.UtcNow;
                var error = Apply((string)user["Cid"], command, received, false);
                if (error == null)
                    File.AppendAllText(_file, new JsonObject
                    {
                        ["Received"] = received, ["Cid"] = (string)user["Cid"], ["Sub"] = (string)user["Sub"], ["Command"] = command.DeepClone()
                    }.ToJsonString() + "\n");
                return new JsonObject
                {
                    ["Status"] = error == null ? "Accepted" : "Invalid",
                    ["Success"] = error == null,
                    ["Invalid"] = error != null,
                    ["ShouldRetry"] = false,
                    ["RetryReason"] = null,
                    ["ValidationResults"] = error == null ? new JsonArray()
                        : new JsonArray(new JsonObject { ["ErrorMessage"] = error[1], ["MemberNames"] = new JsonArray(error[0]) })
                };
            }
        }

        public JsonObject AllContacts(string cid)
        {
            lock (_lock)
                return _contacts.AllContactsWithMetaData(cid);
        }

        /// <summary>
        /// The last survey command's data for the survey (its Pictures name the uploaded files).
        /// </summary>
        public JsonObject Survey(Guid id)
        {
            lock (_lock)
                return _surveys.TryGetValue(id, out var survey) ? survey : null;
        }

        /// <summary>
        /// Returns null when applied, else { member, message }.
        /// </summary>
        private string[] Apply(string cid, JsonObject command, DateTime received, bool replay)
        {
            var type = (string)command?["Type"];
            var data = command?["Data"] as JsonObject;
            if (string.IsNullOrEmpty(type) || data == null)
                return new[] { "Type", "A command needs a Type and Data" };
            if (!Guid.TryParse((string)data["Id"], out var id) || id == Guid.Empty)
                return new[] { "Id", "The command has no Id" };

            if (ContactRegister.Handles(type))
            {
                var error = _contacts.Apply(cid, type, id, data, received);
                return error == null ? null : new[] { "Id", error };
            }
            if (SurveyTypes.Contains(type))
                _surveys[id] = data;
            else if (type == "CreateDocumentFromTemporaryStorageCommand")
            {
                // The uploaded file becomes the document: blob <command Id> in container <Directory>.
                var upload = _files.PathOf((string)data["TemporaryStorageId"], (string)data["FileName"]);
                if (!replay && !File.Exists(upload))
                    return new[] { "TemporaryStorageId", "No uploaded file " + (string)data["FileName"] + " in this temporary storage" };
                if (!replay)
                {
                    var document = _files.PathOf((string)data["Directory"], id.ToString());
                    Directory.CreateDirectory(Path.GetDirectoryName(document));
                    File.Copy(upload, document, true);
                }
            }
            else if (type != "SendOfferItemCommand")
                return new[] { "Type", "Unknown command type " + type };
            return null;
        }
    }
}
