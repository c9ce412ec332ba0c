using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Assortment;
using Resto.Front.Api.Data.Orders;

namespace NinjectKernel.Modules.Models
{
    /// <summary>
    /// Plain settable record implementing IOrderProductItem for generated orders.
    /// </summary>
    internal class OrderRootItem : IOrderProductItem
    {
        public Guid Id { get; set; }
        public bool Deleted { get; set; }
        public IProduct Product { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public decimal ResultSum => Amount * Price;
        public IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; set; }
    }

    /// <summary>
    /// Plain settable record implementing IProduct.
    /// </summary>
    internal class Product : IProduct
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
