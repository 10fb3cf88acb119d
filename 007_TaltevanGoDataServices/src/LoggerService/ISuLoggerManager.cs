namespace Taltevan.GoData.LoggerService
{
    /// <summary>
    /// Receives the error messages of the repositories and the unit of work.
    /// </summary>
    public interface ISuLoggerManager
    {
        void LogError(string message);
    }
}
