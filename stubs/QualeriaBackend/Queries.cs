// Stand-in for the backend's query services the app calls under api/query/: countries, the
// user's company, its suppliers, product groups and products (from seed.json), and the contact
// register built from the contact commands received.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Builder;

namespace QualeriaBackend
{
    public class Queries
    {
        private readonly JsonNode _seed;
        private readonly CommandStore _commands;

        public Queries(JsonNode seed, CommandStore commands)
        {
            _seed = seed;
            _commands = commands;
        }

        public void Map(RouteGroupBuilder api)
        {
            var query = api.MapGroup("query");
            query.MapGet("CountryCodesService/GetCountriesForLanguage", (HttpContext context) =>
            {
                string language = context.Request.Query["languageCode"];
                return Results.Json(new JsonArray(_seed["Countries"].AsArray().Select(c => (JsonNode)new JsonObject
                {
                    ["Code"] = (string)c["Code"],
                    ["Name"] = (string)(c["Names"][language ?? ""] ?? c["Names"]["en-US"])
                }).ToArray()));
            });
            query.MapGet("CompanyRegisterCompanyService/GetCompanies", (HttpContext context) => Results.Json(Owned("Companies", "CompanyId", Cid(context))));
            query.MapGet("CompanyRegisterCompanyService/GetCompanyItemForCurrentCompany", (HttpContext context) =>
            {
                var company = Owned("Companies", "CompanyId", Cid(context)).FirstOrDefault();
                return company == null ? Results.NotFound() : Results.Json(company);
            });
            query.MapGet("SupplierService/GetAllSuppliersForCompany", (HttpContext context) => Results.Json(Owned("Suppliers", "CompanyId", Cid(context))));
            query.MapGet("ProductService/GetAllProductGroupsForCompany", (HttpContext context) =>
            {
                var groups = Owned("Suppliers", "CompanyId", Cid(context)).SelectMany(s => Owned("ProductGroups", "SupplierId", (string)s["AggregateId"]));
                return Results.Json(new JsonObject { ["Items"] = new JsonArray(groups.Select(g => g.DeepClone()).ToArray()) });
            });
            query.MapGet("ProductService/GetProductsBySupplier", (HttpContext context) =>
            {
                var supplier = Owned("Suppliers", "CompanyId", Cid(context))
                    .FirstOrDefault(s => string.Equals((string)s["AggregateId"], context.Request.Query["supplierId"], StringComparison.OrdinalIgnoreCase));
                if (supplier == null)
                    return Results.NotFound();
                var groups = Owned("ProductGroups", "SupplierId", (string)supplier["AggregateId"]);
                return Results.Json(new JsonArray(groups.SelectMany(g => Owned("Products", "GroupId", (string)g["AggregateId"])).Select(p => p.DeepClone()).ToArray()));
            });
            query.MapGet("ContactRegisterService/GetAllContactsWithMetaData", (HttpContext context) => Results.Json(_commands.AllContacts(Cid(context))));
        }

        private static string Cid(HttpContext context)
        {
            return (string)((JsonObject)context.Items["user"])["Cid"];
        }

        /// <summary>
        /// Copies of the seed list's entries whose owner field holds the given id.
        /// </summary>
        private JsonArray Owned(string list, string ownerField, string ownerId)
        {
            return new JsonArray(_seed[list].AsArray()
                .Where(x => string.Equals((string)x[ownerField], ownerId, StringComparison.OrdinalIgnoreCase))
                .Select(x => x.DeepClone()).ToArray());
        }
    }
}
