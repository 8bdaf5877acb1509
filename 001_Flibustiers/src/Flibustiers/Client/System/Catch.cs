/*
 * Runs a callback inside a try block and logs any exception through Unity's error log, so a
 * failing callback does not propagate to the caller. The format string receives the exception as
 * argument {0}.
 */
using System;
using UnityEngine;

namespace Flibustiers.Client.System
{
    public static class Catch
    {
        public static void Error<T>(Action<T> action, T value, string format)
        {
            try
            {
                action(value);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat(format, e);
            }
        }
        public static void Error(Action action, string format)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat(format, e);
            }
        }
    }
}
