/*
 * Exposes the current local time through the IDateTimeOffset interface.
 */
namespace NinjectKernel.Wrappers;

internal class DateTimeOffset : IDateTimeOffset
{
    public System.DateTimeOffset Now => System.DateTimeOffset.Now;
}
