/*
 * Values of an order's checkin_service field, read by Newtonsoft from names or integers.
 */
namespace PridaRel.Enums
{
    public enum CheckinService
    {
        Iiko,
        PelnoLor
    }
}
