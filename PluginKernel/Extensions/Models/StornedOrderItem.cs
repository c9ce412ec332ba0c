/*
 * Item of a stored order; only its id is kept, for matching.
 */
using System;

namespace PluginKernel.Extensions.Models
{
    public class StornedOrderItem
    {
        public Guid Id { get; set; }
    }
}
