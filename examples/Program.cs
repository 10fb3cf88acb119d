/*
 * Runs each library example in turn, and each prints its results to the console.
 */
using System;

public static class Program
{
    public static void Main()
    {
        ElriNiaExample.Run();
        LanmeTraExample.Run();
        TaltevanCommonExample.Run();
        SuVisionTraceLibExample.Run();
        GoDataExample.Run();
    }
}
