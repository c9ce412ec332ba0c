/*
 * Product data record; GuestInfoControl adds instances with a null Name as empty display slots.
 */
namespace PelnoLorPlugin.Views.OrderGuestInfo.Models
{
	public class Product
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public string Prefix { get; set; }
    }
}
