/*
 * Writes exceptions to debug output, which appears only in DEBUG builds.
 */
using System;
using System.Diagnostics;

namespace x12.EraParser
{
    public static class LogManager
    {
        public static void Log(Exception ex)
        {
            Debug.WriteLine(ex);
        }
    }
}
