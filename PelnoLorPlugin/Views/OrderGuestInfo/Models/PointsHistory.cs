/*
 * Data record for one points history entry: a timestamp, text fields, an order number, an integer
 * point change and the current point balance.
 */
using System;

namespace PelnoLorPlugin.Views.OrderGuestInfo.Models
{
	public class PointsHistory
    {
        public int Id { get; set; }
        public DateTime DateTime { get; set; }
        public string Name { get; set; }
        public string Action { get; set; }
        public string OrderNum { get; set; }
        public int DeltaPoints { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int CurrentPointBalance { get; set; }
    }
}
