using System;

using SoloController;

namespace App
{
    /// <summary>
    /// The kind of a state of the controller.
    /// </summary>
    public enum StateKind
    {
        /// <summary>
        /// No printer yet, or the printer is being brought up.
        /// </summary>
        Startup,

        /// <summary>
        /// The printer takes commands.
        /// </summary>
        Ready,

        /// <summary>
        /// A job runs.
        /// </summary>
        Running,

        /// <summary>
        /// A job is paused.
        /// </summary>
        Paused,

        /// <summary>
        /// A job has ended.
        /// </summary>
        Finished,

        /// <summary>
        /// The printer stopped on an error, a fault or an update.
        /// </summary>
        Halted
    }

    /// <summary>
    /// The base of the controller's states. StateFactory keeps one object per SoloStateCode and
    /// steps from one to the next through GetNextState; the previous and the current state are
    /// process-wide.
    /// </summary>
    public abstract class SoloStateBase
    {
        //
        // fields
        //
        private static SoloStateCode s_previousCode = SoloStateCode.Disconnected;
        private static SoloStateCode s_currentCode = SoloStateCode.Disconnected;

        private readonly SoloStateCode m_code;

        // set by StopBuildProcess, taken by StopCmdAlreadyIssued
        private bool m_stopIssued;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoloStateBase"/> class.
        /// </summary>
        protected SoloStateBase(SoloStateCode code, IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader, StateKind kind)
        {
            m_code = code;
            Printer = controller;
            Settings = settings;
            View = view;
            Machine = machine;
            Reader = reader;
        }

        #region Properties
        /// <summary>
        /// The state left by the last transition.
        /// </summary>
        public static SoloStateCode PreviousCode
        {
            get { return s_previousCode; }
        }

        public static String PreviousName
        {
            get { return s_previousCode.ToString(); }
        }

        /// <summary>
        /// The state the controller is in.
        /// </summary>
        public static SoloStateCode CurrentCode
        {
            get { return s_currentCode; }
        }

        public static String CurrentName
        {
            get { return s_currentCode.ToString(); }
        }

        protected IPrinterController Printer { get; private set; }

        protected IMachineSettings Settings { get; private set; }

        protected IViewState View { get; private set; }

        protected IMachineState Machine { get; private set; }

        protected IResponseReader Reader { get; private set; }
        #endregion

        /// <summary>
        /// Records a transition from one state to another.
        /// </summary>
        internal static void Transit(SoloStateCode from, SoloStateCode to)
        {
            s_previousCode = from;
            s_currentCode = to;
        }

        /// <summary>
        /// Called when the controller enters this state; the argument is the state it comes from.
        /// </summary>
        public virtual void OnEnter(SoloStateCode nextstate)
        {
            m_stopIssued = false;
        }

        /// <summary>
        /// Called when the controller leaves this state; the argument is the state it goes to.
        /// </summary>
        public virtual void OnLeave(SoloStateCode preState)
        {
        }

        /// <summary>
        /// The state to go to. A printer that is no longer attached ends every state in
        /// Disconnected; otherwise the state stays.
        /// </summary>
        public virtual SoloStateCode GetNextState()
        {
            if ((m_code != SoloStateCode.Disconnected) && !View.IsEnabled)
            {
                return SoloStateCode.Disconnected;
            }

            return m_code;
        }

        /// <summary>
        /// While the state stays: Fault when the machine is faulted, else Error when the printer
        /// has one (handed to the reader first, so that the Error state finds it set).
        /// </summary>
        protected SoloStateCode FaultOrError(SoloStateCode next)
        {
            if ((next == m_code) && Machine.IsFaulted)
            {
                return SoloStateCode.Fault;
            }

            if ((next == m_code) && Printer.HasError)
            {
                Reader.SetError(Reader.TranslateError((int)Printer.ErrorCode));
                return SoloStateCode.Error;
            }

            return next;
        }

        /// <summary>
        /// Stops the running build process.
        /// </summary>
        protected void StopBuildProcess()
        {
            Printer.Cancel(null);
            m_stopIssued = true;
        }

        /// <summary>
        /// True while a stop issued by StopBuildProcess is pending. It is taken (true for the last
        /// time) at the first call that finds the machine no longer busy, so a state sees the
        /// stopped machine once and then goes on; the stopped job's parts are reset then, so their
        /// failure or abort is not seen again by the next state.
        /// </summary>
        protected bool StopCmdAlreadyIssued()
        {
            if (m_stopIssued && !Machine.IsBusy)
            {
                m_stopIssued = false;
                Printer.Disconnect();
                return true;
            }

            return m_stopIssued;
        }
    }
}
