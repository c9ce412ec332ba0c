/*
 * Delivery states that a delivery status close rule can name. OnWay has the value 0 and Delivered
 * has 1.
 */
namespace ConfigManager.Enums
{
  public enum DeliveryStatus
  {
    OnWay,
    Delivered
  }
}
