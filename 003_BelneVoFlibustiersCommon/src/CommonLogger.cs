/*
 * The common library's log: one shared instance writing to the console's error stream.
 */
using System;

namespace BelneVo.Flibustiers.Common
{
    public class CommonLogger
    {
        public static readonly CommonLogger Instance = new CommonLogger();

        public void Debug(string message)
        {
            Console.Error.WriteLine("[Debug] " + message);
        }

        public void Error(string message)
        {
            Console.Error.WriteLine("[Error] " + message);
        }

        public void Error(Exception exception, string message)
        {
            Console.Error.WriteLine("[Error] " + message + ": " + exception);
        }
    }
}
