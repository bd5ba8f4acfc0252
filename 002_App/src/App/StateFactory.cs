using System;
using System.Collections.Generic;
using System.IO.Ports;

using MojoCommon;

namespace App
{
    /// <summary>
    /// The state machine controller.
    /// </summary>
    public sealed partial class StateFactory : IStateSource
        , IDisposable
    {
        //
        // fields
        //
        private readonly Dictionary<SoloController.SoloStateCode, SoloStateBase> m_dict;
        /// <summary>
        /// Not used by the constructor.
        /// </summary>
        private object m_lock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="StateFactory"/> class.
        /// </summary>
        /// <param name="controller">the printer controller</param>
        /// <param name="settings">the machine settings</param>
        /// <param name="view">the view state</param>
        /// <param name="machine">the machine state</param>
        /// <param name="reader">the response reader</param>
        public StateFactory(IPrinterController controller, IMachineSettings settings, IViewState view, IMachineState machine, IResponseReader reader)
        {
            // cached
            String fullname = null;

            // Argument order must match the constructor of every state class: controller,
            // settings, view, machine, reader.
            object[] args = new object[]
            {
                controller,
                settings,
                view,
                machine,
                reader
            };

            // create state handlers
            m_dict = new Dictionary<SoloController.SoloStateCode, SoloStateBase>();

            // Builds one state object for each SoloStateCode value. The type name is a resource
            // prefix plus the enum name, so every value needs a class named after it.
            try
            {
                // the state code type
                Type ek = typeof(SoloController.SoloStateCode);

                // An enum value with no matching class gives a null type and fails here, so adding
                // a code without a class makes the constructor throw.
                foreach (SoloController.SoloStateCode state in Enum.GetValues(ek))
                {
                    // the name
                    fullname = Enum.GetName(ek, state);

                    // the state type
                    Type type = Type.GetType(String.Concat(ResourceStrings.Get(637), fullname)) ?? FindStateType(fullname);

                    // instantiate
                    SoloStateBase istance = (SoloStateBase)Activator.CreateInstance(type, args);

                    // add to dictionary
                    m_dict.Add(state, istance);
                }
            }
            catch (Exception ex)
            {
                // cannot find the type
                String message = (fullname == null) ? ResourceStrings.Get(751) : String.Concat(ResourceStrings.Get(680), fullname);

                // The message names the state whose class failed; it uses a generic text when the
                // failure came before the first name was read.
                throw new Exception(message, ex);
            }
        }

        // prevent default construction
        private StateFactory()
        {
        }

        #region Destructors
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The previous state
        /// </summary>
        public SoloController.SoloStateCode InitialStateCode
        {
            // Comes from static data in SoloStateBase, so every factory reports the same previous
            // state.
            get { return SoloStateBase.PreviousCode; }
        }

        /// <summary>
        /// The literal previous state
        /// </summary>
        public String InitialStateName
        {
            get { return SoloStateBase.PreviousName; }
        }

        /// <summary>
        /// The current state
        /// </summary>
        public SoloController.SoloStateCode FinalStateCode
        {
            // Comes from static data in SoloStateBase, so every factory reports the same current
            // state.
            get { return SoloStateBase.CurrentCode; }
        }

        /// <summary>
        /// The literal current state
        /// </summary>
        public String FinalStateName
        {
            get { return SoloStateBase.CurrentName; }
        }
        #endregion
    }
}
