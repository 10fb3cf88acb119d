/*
 * Throws a library exception that wraps an inner exception, then catches it and prints both
 * messages.
 */
using System;
using Taltevan.Common;

public static class TaltevanCommonExample
{
    public static void Run()
    {
        try
        {
            throw new SuException("Operation failed", new InvalidOperationException("native call returned 0"));
        }
        catch (SuException ex)
        {
            Console.WriteLine($"Taltevan.Common: {ex.Message} ({ex.InnerException.Message})");
        }
    }
}
