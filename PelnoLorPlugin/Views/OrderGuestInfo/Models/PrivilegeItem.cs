/*
 * Data record for a privilege: description text plus a prefixed count.
 */
namespace PelnoLorPlugin.Views.OrderGuestInfo.Models
{
	public class PrivilegeItem
    {
        public string Description { get; set; }
        public string CountPrefix { get; set; }
        public int Count { get; set; }
    }
}
