using System;
using System.Collections.Generic;
using FenbeRio.Supplier;

namespace FenbeRio.Services
{
    public interface IProductService
    {
        int ImportFromCloud(Guid supplierId);

        List<SupplierItem> GetAllSuppliers();

        List<ProductItem> Get();
    }
}
