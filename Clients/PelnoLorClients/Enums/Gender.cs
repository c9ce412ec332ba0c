/*
 * Gender choices: None is never sent, while Male and Female go out as 1 and 2.
 */
namespace Clients.PelnoLorClients.Enums
{
    public enum Gender
    {
        None,
        Male,
        Female
    }
}
