/*
 * Declares a disposable machine status source with start, stop and reset controls. It exposes
 * read-only state flags, an error count, status text and the last error code.
 */
using System;

namespace App
{
    public interface IMachineStatus : System.IDisposable
    {
        void Start();
        void Stop();
        void Reset();
        bool IsReady { get; }
        bool IsRunning { get; }
        bool IsError { get; }
        bool IsPaused { get; }
        int ErrorCount { get; }
        string StatusText { get; }
        bool IsConnected { get; }
        SoloController.SoloErrorCode LastErrorCode { get; }
    }
}
