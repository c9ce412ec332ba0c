/*
 * Shape that cached order JSON is read into: id, number and item ids.
 */
using System;
using System.Collections.ObjectModel;

namespace PluginKernel.Extensions.Models
{
    public class StornedOrder
    {
        public Guid Id { get; set; }

        public int Number { get; set; }

        public ReadOnlyCollection<StornedOrderItem> Items { get; set; }
    }
}
