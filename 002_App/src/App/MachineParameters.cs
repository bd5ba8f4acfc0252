/*
 * Exposes settings as get-only properties for IPrintSettings. Every numeric getter takes m_lock,
 * turns a numeric id into a key through MessageKeys.Get, and asks LoadValue for that key together
 * with the ParameterSetType it is stored under (Reserved, Integer or Real). The two material
 * getters map p3Type through ControllerGlobals instead, and Description comes from
 * LoadConsumablesSerialValue. All getters share one lock, so reads from different threads run one
 * at a time and never overlap with other code that holds m_lock.
 */
using System;
using SoloCommon;

namespace App
{
    public sealed partial class MachineParameters : IPrintSettings, IDisposable
    {
        private IMachineSettings m_parameterCollection;
        /// <summary>
        /// This one value alone decides both PartMaterial and SupportMaterial.
        /// </summary>
        private ParameterCollectionType p3Type;
        private MachineGender p3Gender;
        /// <summary>
        /// Every getter in this file takes this lock; code that changes the collection or p3Type
        /// must take it too, or reads can see a half-updated state.
        /// </summary>
        private object m_lock;

        public void Dispose()
        {
            // DisposeUnmanagedResources(true) does the release work; SuppressFinalize then keeps a
            // finalizer from running later.
            DisposeUnmanagedResources(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The key is resolved and the value loaded again on every read, so nothing is cached here,
        /// and each call returns whatever LoadValue gives at that moment.
        /// </summary>
        public float ParameterValue01
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26566), ParameterSetType.Reserved); } }
        }

        public float ParameterValue02
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26619), ParameterSetType.Reserved); } }
        }

        public float ParameterValue03
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26674), ParameterSetType.Reserved); } }
        }

        public float ParameterValue04
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26711), ParameterSetType.Reserved); } }
        }

        /// <summary>
        /// This is the first Integer-typed value; the property type stays float for every set type,
        /// so an Integer setting still comes back as a float.
        /// </summary>
        public float ParameterValue05
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26750), ParameterSetType.Integer); } }
        }

        public float ParameterValue06
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26777), ParameterSetType.Integer); } }
        }

        public float ParameterValue07
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26802), ParameterSetType.Integer); } }
        }

        public float ParameterValue08
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26851), ParameterSetType.Reserved); } }
        }

        /// <summary>
        /// Depends only on p3Type and not on the parameter collection, so it changes only when
        /// p3Type changes.
        /// </summary>
        public PartMaterial PartMaterial
        {
            get { lock (m_lock) { return ControllerGlobals.GetModelMaterialType(p3Type); } }
        }

        public float ParameterValue09
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26884), ParameterSetType.Integer); } }
        }

        public float ParameterValue10
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26911), ParameterSetType.Integer); } }
        }

        public float ParameterValue11
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26936), ParameterSetType.Integer); } }
        }

        public float ParameterValue12
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(26985), ParameterSetType.Reserved); } }
        }

        /// <summary>
        /// Uses the same source as PartMaterial, so both materials follow the single p3Type value.
        /// </summary>
        public SupportMaterial SupportMaterial
        {
            get { lock (m_lock) { return ControllerGlobals.GetSupportMaterialType(p3Type); } }
        }

        /// <summary>
        /// The Real group starts here: ParameterValue13 to ParameterValue18 share this type, and
        /// ParameterValue25 is Real as well.
        /// </summary>
        public float ParameterValue13
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27018), ParameterSetType.Real); } }
        }

        public float ParameterValue14
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27069), ParameterSetType.Real); } }
        }

        public float ParameterValue15
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27124), ParameterSetType.Real); } }
        }

        public float ParameterValue16
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27177), ParameterSetType.Real); } }
        }

        public float ParameterValue17
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27236), ParameterSetType.Real); } }
        }

        public float ParameterValue18
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27299), ParameterSetType.Real); } }
        }

        /// <summary>
        /// ParameterValue19, 20, 22 and 23 are Integer, with 21 Reserved between them, so the set
        /// type does not follow the numbering.
        /// </summary>
        public float ParameterValue19
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27354), ParameterSetType.Integer); } }
        }

        public float ParameterValue20
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27383), ParameterSetType.Integer); } }
        }

        public float ParameterValue21
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27414), ParameterSetType.Reserved); } }
        }

        public float ParameterValue22
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27443), ParameterSetType.Integer); } }
        }

        public float ParameterValue23
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27472), ParameterSetType.Integer); } }
        }

        public float ParameterValue24
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27503), ParameterSetType.Reserved); } }
        }

        public float ParameterValue25
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27532), ParameterSetType.Real); } }
        }

        /// <summary>
        /// From here through ParameterValue39, every value is read as Reserved.
        /// </summary>
        public float ParameterValue26
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27561), ParameterSetType.Reserved); } }
        }

        public float ParameterValue27
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27600), ParameterSetType.Reserved); } }
        }

        public float ParameterValue28
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27631), ParameterSetType.Reserved); } }
        }

        public float ParameterValue29
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27678), ParameterSetType.Reserved); } }
        }

        public float ParameterValue30
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27735), ParameterSetType.Reserved); } }
        }

        public float ParameterValue31
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27798), ParameterSetType.Reserved); } }
        }

        public float ParameterValue32
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27853), ParameterSetType.Reserved); } }
        }

        public float ParameterValue33
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27894), ParameterSetType.Reserved); } }
        }

        public float ParameterValue34
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27933), ParameterSetType.Reserved); } }
        }

        public float ParameterValue35
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(27974), ParameterSetType.Reserved); } }
        }

        public float ParameterValue36
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(28029), ParameterSetType.Reserved); } }
        }

        public float ParameterValue37
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(28096), ParameterSetType.Reserved); } }
        }

        public float ParameterValue38
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(28149), ParameterSetType.Reserved); } }
        }

        public float ParameterValue39
        {
            get { lock (m_lock) { return LoadValue(MessageKeys.Get(28232), ParameterSetType.Reserved); } }
        }

        /// <summary>
        /// Returns a string rather than a float, built by LoadConsumablesSerialValue under the same
        /// lock.
        /// </summary>
        public string Description
        {
            get { lock (m_lock) { return LoadConsumablesSerialValue(); } }
        }
    }
}
