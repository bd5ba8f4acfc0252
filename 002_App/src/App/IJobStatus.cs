/*
 * Job status: the running, ready, paused and finished flags and the last error are read-only,
 * while IsEnabled is settable. Start takes a parameterless callback, and Stop and Initialize take
 * none.
 */
namespace App
{
    public interface IJobStatus
    {
        bool IsRunning
        {
            get;
        }
        bool IsReady
        {
            get;
        }
        bool IsPaused
        {
            get;
        }
        bool IsFinished
        {
            get;
        }

        SoloController.SoloErrorCode LastError
        {
            get;
        }
        bool IsEnabled
        {
            get;
            set;
        }
        void Start(System.Action callback);
        void Stop();
        void Initialize();
    }
}
