/*
 * Marketing action holding only the text shown in action lists.
 */
namespace PelnoLorPlugin.Views.OrderGuestInfo.Models
{
	public class MarketingAction
    {
        public string Description { get; set; }
    }
}
