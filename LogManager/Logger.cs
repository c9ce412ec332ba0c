/*
 * Builds one Serilog pipeline the first time any Logger is created. The pipeline logs at debug
 * level and writes each event to the console and to a log file, both with the same template. Each
 * Logger instance wraps this shared pipeline with its own source-context name, and the message
 * methods pass the text in as a literal template argument.
 */
using System;
using System.IO;
using Serilog;
using Serilog.Core;

namespace LogManager
{
    /// <summary>
    /// Writes to the console and to Logs/PelnoLorPlugin.log under the working directory, each line
    /// carrying the name the logger was given.
    /// </summary>
    public class Logger : ILogger
    {
        private const string Template = "{Timestamp:HH:mm:ss} [{Level:u3}] {SourceContext}: {Message:lj}{NewLine}{Exception}";

        private static readonly Lazy<Serilog.ILogger> Shared = new Lazy<Serilog.ILogger>(() => new LoggerConfiguration()
            .MinimumLevel.Debug()
            .WriteTo.Console(outputTemplate: Template)
            .WriteTo.File(Path.Combine(Environment.CurrentDirectory, "Logs", "PelnoLorPlugin.log"), outputTemplate: Template)
            .CreateLogger());

        private readonly Serilog.ILogger serilogLogger;

        public Logger(string name)
        {
            serilogLogger = Shared.Value.ForContext(Constants.SourceContextPropertyName, name);
        }

        /// <summary>
        /// The message is passed as a property with :l, so braces in it are not parsed as template
        /// holes and it prints without quotes.
        /// </summary>
        public void Info(string message) => serilogLogger.Information("{Text:l}", message);

        public void Warning(string message) => serilogLogger.Warning("{Text:l}", message);

        public void Error(string message) => serilogLogger.Error("{Text:l}", message);

        public void Error(Exception exception, string message) => serilogLogger.Error(exception, "{Text:l}", message);

        public Serilog.ILogger GetSerilogLogger() => serilogLogger;
    }
}
