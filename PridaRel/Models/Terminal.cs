/*
 * Error shape read from the connect response's terminal field.
 */
namespace PridaRel.Models
{
    public class Terminal : Error
    {
    }
}
