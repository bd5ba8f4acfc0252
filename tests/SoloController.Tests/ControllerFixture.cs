/*
 * Starts one controller, connects a status client and waits up to 20 s for the Idle state before
 * any test runs. Tests then open their own clients through Client and Duplex and poll with
 * WaitFor. Dispose aborts the status channel and then stops the controller. The fixture is shared
 * through the "Controller" collection, so its tests do not run in parallel. Callbacks counts each
 * callback by name so tests can wait for the nth one.
 */
using System;
using System.ServiceModel;
using System.Threading;
using Tests.Shared;
using Xunit;

namespace SoloController.Tests
{
    /// <summary>
    /// One running controller (with the printer stand-in) shared by the job tests, and WCF
    /// clients of its endpoints.
    /// </summary>
    public sealed class ControllerFixture : IDisposable
    {
        public ControllerFixture()
        {
            Controller = new ControllerProcess();
            Status = Client<IStatus>("SoloStatus");
            Assert.True(WaitFor(() => State() == SoloStateCode.Idle, 20000), "the controller did not reach Idle");
        }

        public ControllerProcess Controller { get; private set; }

        public IStatus Status { get; private set; }

        /// <summary>
        /// Every call of a test client ends within 20 s.
        /// </summary>
        private static NetTcpBinding Binding()
        {
            TimeSpan limit = TimeSpan.FromSeconds(20);
            return new NetTcpBinding(SecurityMode.None) { OpenTimeout = limit, SendTimeout = limit, ReceiveTimeout = TimeSpan.FromMinutes(10), CloseTimeout = limit };
        }

        /// <summary>
        /// Each call builds a new factory and channel for the endpoint name, for example
        /// "SoloCommand".
        /// </summary>
        public T Client<T>(string endpoint)
        {
            return new ChannelFactory<T>(Binding(), new EndpointAddress(Controller.Endpoint(endpoint))).CreateChannel();
        }

        public T Duplex<T>(object callback, string endpoint)
        {
            return new DuplexChannelFactory<T>(new InstanceContext(callback), Binding(), new EndpointAddress(Controller.Endpoint(endpoint))).CreateChannel();
        }

        /// <summary>
        /// The value starts as Disconnected and is returned as it is if the call leaves it
        /// unchanged.
        /// </summary>
        public SoloStateCode State()
        {
            SoloStateCode state = SoloStateCode.Disconnected;
            Status.GetPrinterState(ref state);
            return state;
        }

        /// <summary>
        /// Polls every 100 ms and checks once more after the deadline, so a condition met during
        /// the last sleep still passes.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < timeoutMs)
            {
                if (condition()) return true;
                Thread.Sleep(100);
            }
            return condition();
        }

        public void Dispose()
        {
            ((IClientChannel)Status).Abort();
            Controller.Dispose();
        }
    }

    /// <summary>
    /// The job tests share one running controller and run one after another.
    /// </summary>
    [CollectionDefinition("Controller")]
    public sealed class ControllerCollection : ICollectionFixture<ControllerFixture>
    {
    }

    /// <summary>
    /// Counts every callback the controller makes on any of the duplex contracts.
    /// </summary>
    public sealed class Callbacks : ITemperatureCallback, IMotionCallback, IBuildCallback
    {
        private readonly System.Collections.Generic.Dictionary<string, int> counts = new System.Collections.Generic.Dictionary<string, int>();

        /// <summary>
        /// A name that has never been called back counts as 0.
        /// </summary>
        public int Count(string name)
        {
            lock (counts) { int n; return counts.TryGetValue(name, out n) ? n : 0; }
        }

        public bool WaitFor(string name, int count, int timeoutMs)
        {
            return ControllerFixture.WaitFor(() => Count(name) >= count, timeoutMs);
        }

        private void Add(string name)
        {
            // Count takes the same lock again. This works because the lock can be re-entered by
            // the thread that holds it.
            lock (counts) { counts[name] = Count(name) + 1; }
        }

        public void PartAtTemp() { Add("PartAtTemp"); }
        public void SupportAtTemp() { Add("SupportAtTemp"); }
        public void OvenAtTemp() { Add("OvenAtTemp"); }
        public void MotionCompleteXY() { Add("MotionCompleteXY"); }
        public void MotionCompleteZ() { Add("MotionCompleteZ"); }
        public void ToggleComplete() { Add("ToggleComplete"); }
        public void ExtrusionComplete() { Add("ExtrusionComplete"); }
        public void BuildComplete() { Add("BuildComplete"); }
        public void BuildPaused() { Add("BuildPaused"); }
        public void BuildAborted() { Add("BuildAborted"); }
    }
}
