/*
 * Data record for one past order; date, time, number and price are stored as strings.
 */
namespace PelnoLorPlugin.Views.OrderGuestInfo.Models
{
	public class OrderHistory
    {
        public int Id { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string OrderNum { get; set; }
        public string OrderPrice { get; set; }
    }
}
