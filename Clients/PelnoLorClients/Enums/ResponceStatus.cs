/*
 * The two status values, ok and error, spelled as lowercase members.
 */
namespace Clients.PelnoLorClients.Enums
{
    public enum ResponceStatus
    {
        ok,
        error
    }
}
