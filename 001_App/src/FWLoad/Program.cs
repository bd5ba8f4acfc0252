using System;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using App.Shared;
using FWLoad.SoloControllerService;

namespace FWLoad
{
    /// <summary>
    /// Installs printer firmware through the controller:
    /// FWLoad &lt;firmware file&gt; [region] [encrypted]. Without a region (or with eAll) every
    /// region is loaded from the file; encrypted is true or false (default false).
    /// </summary>
    internal static class Program
    {
        private const int ExitSuccess = 0;
        private const int ExitPrinterNotFound = 1;
        private const int ExitInstallError = 2;
        private const int ExitUsage = 3;

        private const string StatusEndpointName = "SoloStatus";
        private const string DebugEndpointName = "SoloDebug";
        private const int UpdatingPollMs = 250;

        private static int Main(string[] args)
        {
            FlashRegion region = FlashRegion.eAll;
            bool encrypted = false;
            try
            {
                if (args.Length > 1)
                {
                    region = (FlashRegion)Enum.Parse(typeof(FlashRegion), args[1], true);
                    if (!Enum.IsDefined(typeof(FlashRegion), region))
                    {
                        // Enum.Parse takes any number; one that names no region is no region.
                        args = new string[0];
                    }
                }
                if (args.Length > 2)
                {
                    encrypted = bool.Parse(args[2]);
                }
            }
            catch (ArgumentException)
            {
                args = new string[0];
            }
            catch (FormatException)
            {
                args = new string[0];
            }
            if (args.Length < 1 || args.Length > 3)
            {
                Console.Error.WriteLine("FWLoad <firmware file> [region] [encrypted]");
                return ExitUsage;
            }

            // The controller runs in a folder of its own, so it gets the full path.
            string path = Path.GetFullPath(args[0]);

            ChannelFactory<IStatus> statusFactory = new ChannelFactory<IStatus>(PipeBindingConfig.Binding, PipeBindingConfig.Address(StatusEndpointName));
            IStatus status = null;
            FlashLoadCallback callback = new FlashLoadCallback();
            DuplexChannelFactory<IDebug> debugFactory = new DuplexChannelFactory<IDebug>(new InstanceContext(callback), PipeBindingConfig.Binding, PipeBindingConfig.Address(DebugEndpointName));
            IDebug debug = null;
            try
            {
                status = statusFactory.CreateChannel();
                if (!status.IsPrinterAttached())
                {
                    Console.Error.WriteLine(LocalizedStrings.PrinterNotFound);
                    return ExitPrinterNotFound;
                }

                debug = debugFactory.CreateChannel();
                // Mono waits for the reply of a duplex call with a WaitOne that takes at most
                // Int32.MaxValue milliseconds, so the longest wait it can do stands for no limit.
                ((IContextChannel)debug).OperationTimeout = TimeSpan.FromMilliseconds(int.MaxValue);
                ((ICommunicationObject)debug).Faulted += delegate { callback.Lost.Set(); };
                int result = region == FlashRegion.eAll ? debug.LoadFlashAll(path, encrypted) : debug.LoadFlashFile(region, path, encrypted);
                if (result != (int)SoloErrorCode.Success)
                {
                    Console.Error.WriteLine(LocalizedStrings.FirmwareInstallError, result);
                    return ExitInstallError;
                }

                // The controller reports the end of the load through FlashLoadComplete.
                if (WaitHandle.WaitAny(new WaitHandle[] { callback.Completed, callback.Lost }) != 0)
                {
                    Console.Error.WriteLine(LocalizedStrings.PrinterNotFound);
                    return ExitPrinterNotFound;
                }

                // The notice carries no result: the controller's state once Updating is over tells
                // how the load ended, and its software error code why it failed.
                SoloStateCode state = SoloStateCode.Updating;
                status.GetPrinterState(ref state);
                while (state == SoloStateCode.Updating)
                {
                    Thread.Sleep(UpdatingPollMs);
                    status.GetPrinterState(ref state);
                }
                if (state == SoloStateCode.Error)
                {
                    int errorCode = 0;
                    status.GetSWErrorCode(ref errorCode);
                    Console.Error.WriteLine(LocalizedStrings.FirmwareInstallError, errorCode);
                    return ExitInstallError;
                }
                return ExitSuccess;
            }
            catch (CommunicationException)
            {
                // A controller that does not answer has no printer to offer either.
                Console.Error.WriteLine(LocalizedStrings.PrinterNotFound);
                return ExitPrinterNotFound;
            }
            catch (SocketException)
            {
                // Mono connects when the channel is created and reports a refused connection as is.
                Console.Error.WriteLine(LocalizedStrings.PrinterNotFound);
                return ExitPrinterNotFound;
            }
            finally
            {
                // Mono's duplex channel waits on close for its receive loop, which ends only with
                // the session; the load is over by now, so the channel is dropped.
                if (debug != null)
                {
                    ((ICommunicationObject)debug).Abort();
                }
                Close(status);
                Close(debugFactory);
                Close(statusFactory);
            }
        }

        /// <summary>
        /// Closes an open channel or factory; one that never opened or has faulted is aborted.
        /// </summary>
        private static void Close(object item)
        {
            ICommunicationObject communicationObject = item as ICommunicationObject;
            if (communicationObject == null)
            {
                return;
            }
            try
            {
                if (communicationObject.State == CommunicationState.Opened)
                {
                    communicationObject.Close();
                }
                else
                {
                    communicationObject.Abort();
                }
            }
            catch (CommunicationException)
            {
                communicationObject.Abort();
            }
        }
    }

    /// <summary>
    /// Receives the controller's notices on the debug channel.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal sealed class FlashLoadCallback : IDebugCallback
    {
        internal readonly ManualResetEvent Completed = new ManualResetEvent(false);

        internal readonly ManualResetEvent Lost = new ManualResetEvent(false);

        public void FlashLoadComplete()
        {
            Completed.Set();
        }

        public void POSTOperationComplete()
        {
        }
    }
}
