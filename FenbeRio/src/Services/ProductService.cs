/*
 * Copies one supplier's product groups and products from the backend into the local repository. It
 * also lists suppliers from the backend and products from the local store. ImportFromCloud makes
 * two backend calls in order. The first fetches all company groups, keeps that supplier's and
 * upserts them. The second fetches the supplier's products and upserts each one.
 */
using Autofac;
using FenbeRio.DataModel;
using FenbeRio.Supplier;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenbeRio.Services
{
    public class ProductService : IProductService
    {
        private readonly IRestClient _queryService;
        private readonly IRepositoryService _repositoryService;
        public ProductService(IRestClient queryService)
        {
            _queryService = queryService;
            // The repository is resolved once, at construction, from the shared container.
            _repositoryService = Qualeria.MobileBackend.AutoFac.Container.Resolve<IRepositoryService>();
        }

        public int ImportFromCloud(Guid supplierId)
        {
            var urlBuilder = new UrlBuilder();
            urlBuilder.AddUrl("api/query/ProductService/GetAllProductGroupsForCompany");
            var url = urlBuilder.Build();
            var result = _queryService.GetFromBackend<PartialListResult<ProductGroupItem>>(url);

            // A missing or empty group list ends the import with 0 before products are asked for.
            if (result == null || !result.Items.Any())
            {
                return 0; // tell user there's nothing new
            }

            var importCount = 0;
            // Groups of other suppliers are dropped, and the upserted groups are not counted.
            var newModels = result.Items.Where(x => x.SupplierId == supplierId).ToList();
            for (int i = 0; i < newModels.Count; i++)
            {
                _repositoryService.AddOrUpdate(newModels[i]);
            }

            var urlBuilder2 = new UrlBuilder();
            urlBuilder2.AddUrl("api/query/ProductService/GetProductsBySupplier");
            urlBuilder2.AddParameter("supplierId", supplierId.ToString());
            var url2 = urlBuilder2.Build();
            var result2 = _queryService.GetFromBackend<List<ProductItem>>(url2);
            // Each returned product adds one to the count, whether it was new or already stored.
            // For example, three products give 3.
            for (int i = 0; i < result2.Count; i++)
            {
                importCount++;
                _repositoryService.AddOrUpdate(result2[i]);
            }

            return importCount;
        }

        public List<SupplierItem> GetAllSuppliers()
        {
            var urlBuilder = new UrlBuilder();
            urlBuilder.AddUrl("api/query/SupplierService/GetAllSuppliersForCompany");
            var url = urlBuilder.Build();

            return _queryService.GetFromBackend<List<SupplierItem>>(url);
        }

        /// <summary>
        /// Reads only the local copy, so it returns what earlier imports stored.
        /// </summary>
        public List<ProductItem> Get()
        {
            return _repositoryService.Load<ProductItem>();
        }
    }
}
