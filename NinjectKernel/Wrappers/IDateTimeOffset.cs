/*
 * Lets code read the current time through an injectable interface.
 */
namespace NinjectKernel.Wrappers
{
    public interface IDateTimeOffset
    {
        System.DateTimeOffset Now { get; }
    }
}
