using System;

namespace App
{
    /// <summary>
    /// Reads reply fields from the device; disposable, so release it once reading is done.
    /// </summary>
    public interface IResponseReader : IDisposable
    {
        int ReadCode();

        string ReadText();

        int ReadStatus();

        string ReadStatusText();

        int ReadError();

        string ReadErrorText();

        bool IsCancelled
        {
            get;
        }

        bool HasResult
        {
            get;
        }

        int ReadVersion();

        string ReadVersionText();

        string GetDescription(int code);

        /// <summary>
        /// Errors can be looked up from a code, a reply buffer or raw bytes.
        /// </summary>
        IErrorInfo GetError(int code);
        IErrorInfo GetError(MessageBuffer buffer);
        IErrorInfo GetError(byte[] data);

        void ReportError(IErrorInfo error);
        void ReportError(MessageBuffer buffer);
        void ReportError(byte[] data);

        int ReadLength();

        int ReadOffset();

        int ReadFlags();

        int ReadChecksum();

        /// <summary>
        /// Each Check call returns error info for one subsystem.
        /// </summary>
        IErrorInfo CheckConnection();

        IErrorInfo CheckFirmware();

        IErrorInfo CheckHardware();

        IErrorInfo CheckMotion();

        IErrorInfo CheckThermal();

        IErrorInfo CheckMaterial();
        IErrorInfo CheckTray();

        IErrorInfo CheckSettings();

        /// <summary>
        /// Reset, Flush, Clear, Open and Close manage the reader's own state and channel.
        /// </summary>
        void Reset();

        void Flush();

        void Clear();

        void Open();

        void Close();
    }
}
