/*
 * Returns the current time through a shared, swappable delegate, so callers can pin a fixed time
 * and later restore the system clock.
 */
namespace PluginKernel.Providers
{
    using System;

    public static class DateTimeProvider
    {
        private static Func<DateTime> getNow = () => DateTime.Now;

        public static DateTime Now => getNow();

        public static DateTime SetCurent(DateTime dateTime)
        {
            // Every later read of Now returns this value until ResetCurent runs.
            getNow = () => { return dateTime; };
            return Now;
        }

        public static DateTime ResetCurent()
        {
            getNow = () => DateTime.Now;
            return Now;
        }
    }
}
