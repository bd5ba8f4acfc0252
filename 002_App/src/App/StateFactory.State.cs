using System;

namespace App
{
    public sealed partial class StateFactory
    {
        /// <summary>
        /// Steps the state machine once: asks the current state for the next one and, on a
        /// change, leaves the current state and enters the next. Returns the state now.
        /// </summary>
        public SoloController.SoloStateCode GetState()
        {
            lock (m_lock)
            {
                SoloController.SoloStateCode from = SoloStateBase.CurrentCode;
                SoloStateBase current = m_dict[from];
                SoloController.SoloStateCode next = current.GetNextState();

                if (next != from)
                {
                    current.OnLeave(next);
                    SoloStateBase.Transit(from, next);
                    m_dict[next].OnEnter(from);
                }

                return SoloStateBase.CurrentCode;
            }
        }

        /// <summary>
        /// The state class named after a state code: the part of its name after the first
        /// underscore is the code's name (State_Idle for Idle). Null when there is none.
        /// </summary>
        private static Type FindStateType(String name)
        {
            return Array.Find(typeof(SoloStateBase).Assembly.GetTypes(),
                              t => t.IsSubclassOf(typeof(SoloStateBase)) && (t.Name.IndexOf('_') >= 0) &&
                                   (t.Name.Substring(t.Name.IndexOf('_') + 1) == name));
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (m_lock)
                {
                    m_dict.Clear();

                    // the next factory starts without a printer
                    SoloStateBase.Transit(SoloController.SoloStateCode.Disconnected, SoloController.SoloStateCode.Disconnected);
                }
            }
        }

        #region IStateSource
        SoloController.SoloStateCode IStateSource.CurrentState
        {
            get { return InitialStateCode; }
        }

        String IStateSource.CurrentStateName
        {
            get { return InitialStateName; }
        }

        SoloController.SoloStateCode IStateSource.TargetState
        {
            get { return FinalStateCode; }
        }

        String IStateSource.TargetStateName
        {
            get { return FinalStateName; }
        }
        #endregion
    }
}
