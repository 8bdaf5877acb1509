/*
 * Routes every Unity log call to three sinks in turn: the UberLogger in-game log, a RemoteLogger
 * built for a fixed host and port, and whatever handler Unity had installed when this object was
 * created. The previous handler is read from Debug.unityLogger.logHandler in the constructor, so
 * an instance must be built before it is assigned as Unity's handler, or it would capture itself
 * and forward to itself. LogFormat converts Unity's LogType to an UberLogger severity first.
 * LogException writes the exception as an Error entry for UberLogger but passes the exception
 * object itself to the other two sinks.
 */
using System;
using Flibustiers.Client.Assets.System.Gelf;
using UnityEngine;

namespace Flibustiers.Client.System
{
    public class LogHandler : ILogHandler
    {
        private readonly ILogHandler _prevLogHandler;
        private RemoteLogger _grayLog;
        public LogHandler()
        {
            this._prevLogHandler = Debug.unityLogger.logHandler;
            this._grayLog = new RemoteLogger("dev-log.game-logs.example", 12201);
           Flibustiers.Client.Assets.System.UberLogger.Logger.ForwardMessages = false;
        }

        public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
        {
            // Severity is mapped before any sink is called, so an unmapped LogType throws here and
            // none of the three sinks receives the message.
            Flibustiers.Client.Assets.System.UberLogger.Logger.Log(string.Empty, context, GetLogSeverity(logType), format, args);
            if (_grayLog != null)
            {
                _grayLog.LogFormat(logType, context, format, args);
            }
            _prevLogHandler.LogFormat(logType, context, format, args);
        }

        public void LogException(Exception exception, UnityEngine.Object context)
        {
            
            Flibustiers.Client.Assets.System.UberLogger.Logger.Log(string.Empty, context, Flibustiers.Client.Assets.System.UberLogger.LogSeverity.Error, "{0} : {1}",
                exception.Message, exception.StackTrace);

            if (_grayLog != null)
            {
                _grayLog.LogException(exception, context);
            }
            _prevLogHandler.LogException(exception, context);
        }



        Flibustiers.Client.Assets.System.UberLogger.LogSeverity GetLogSeverity(LogType logType)
        {
            switch (logType)
            {
                case LogType.Error:
                    return Flibustiers.Client.Assets.System.UberLogger.LogSeverity.Error;
                case LogType.Assert:
                    return Flibustiers.Client.Assets.System.UberLogger.LogSeverity.Error;
                case LogType.Warning:
                    return Flibustiers.Client.Assets.System.UberLogger.LogSeverity.Warning;
                case LogType.Log:
                    return Flibustiers.Client.Assets.System.UberLogger.LogSeverity.Message;
                case LogType.Exception:
                    return Flibustiers.Client.Assets.System.UberLogger.LogSeverity.Error;
                default:
                    throw new ArgumentOutOfRangeException("logType", logType, null);
            }
        }
    }
}
