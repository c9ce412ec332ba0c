using System;

namespace LogManager
{
    /// <summary>
    /// A named logger of the plug-in; every logger writes through one shared Serilog logger.
    /// </summary>
    public interface ILogger
    {
        void Info(string message);
        void Warning(string message);
        void Error(string message);
        void Error(Exception exception, string message);
        Serilog.ILogger GetSerilogLogger();
    }
}
