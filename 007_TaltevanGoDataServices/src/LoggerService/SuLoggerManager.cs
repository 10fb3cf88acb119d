using System;
using System.IO;

namespace Taltevan.GoData.LoggerService
{
    /// <summary>
    /// Writes each error message as one line to a text writer, standard error by default.
    /// </summary>
    public class SuLoggerManager : ISuLoggerManager
    {
        private readonly TextWriter _writer;

        public SuLoggerManager() : this(Console.Error)
        {
        }

        public SuLoggerManager(TextWriter writer)
        {
            _writer = writer;
        }

        public void LogError(string message)
        {
            _writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} ERROR {message}");
        }
    }
}
