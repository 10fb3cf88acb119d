using System;

namespace Taltevan.GoData.LoggerService
{
    /// <summary>
    /// Writes each error message as one line to standard error.
    /// </summary>
    public class SuLoggerManager : ISuLoggerManager
    {
        public void LogError(string message)
        {
            Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} ERROR {message}");
        }
    }
}
