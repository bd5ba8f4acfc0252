/*
 * Reads and interprets device responses. It provides integer code and text accessors, error
 * translation from a code, a MessageBuffer or raw bytes, Check methods that return an IErrorInfo
 * per subsystem, and Clear methods. Because it extends IDisposable, whoever holds it should
 * dispose of it when finished.
 */
using System;

namespace App
{
    public interface IResponseReader : IDisposable
    {
        int GetSoftwareErrorCode();

        string ReadText();

        int GetFaultCode();

        string ReadStatusText();

        int GetPauseCode();

        string ReadErrorText();

        /// <summary>
        /// IsRecoverable and IsFatal are separate read-only flags.
        /// </summary>
        bool IsRecoverable
        {
            get;
        }

        bool IsFatal
        {
            get;
        }

        int GetErrorCode();

        string ReadVersionText();

        string GetDescription(int code);

        /// <summary>
        /// TranslateError and SetError each accept the same three input forms (a code or
        /// IErrorInfo, a MessageBuffer, or raw bytes), so callers can pass whichever form they
        /// hold.
        /// </summary>
        IErrorInfo TranslateError(int code);
        IErrorInfo TranslateError(MessageBuffer buffer);
        IErrorInfo TranslateError(byte[] data);

        void SetError(IErrorInfo error);
        void SetError(MessageBuffer buffer);
        void SetError(byte[] data);

        /// <summary>
        /// ReadLength, ReadOffset, ReadFlags and ReadChecksum return plain ints rather than an
        /// IErrorInfo.
        /// </summary>
        int ReadLength();

        int ReadOffset();

        int ReadFlags();

        int ReadChecksum();

        IErrorInfo CheckConnection();

        IErrorInfo CheckFirmware();

        IErrorInfo CheckHardware();

        IErrorInfo CheckMotion();

        IErrorInfo CheckThermal();

        IErrorInfo CheckMaterial();
        IErrorInfo CheckTray();

        IErrorInfo CheckSettings();

        /// <summary>
        /// ClearErrorCode, ClearFaultCode, ClearPauseCode, ClearError and ClearFault manage the reader's
        /// own state and channel.
        /// </summary>
        void ClearErrorCode();

        void ClearFaultCode();

        void ClearPauseCode();

        void ClearError();

        void ClearFault();

        bool IsSystemFault
        {
            get;
        }

        bool IsMachineStopped
        {
            get;
        }

        IErrorInfo ReturnSimulateErrorHex(int code);

        void BroadcastError(IErrorInfo error);
    }
}
