using System;

public static class Program
{
    public static void Main()
    {
        TaltevanCommonExample.Run();
        SuVisionTraceLibExample.Run();
    }
}
