/*
 * Error shape read from the connect response's base field.
 */
namespace PridaRel.Models
{
    public class Base : Error
    {
    }
}
