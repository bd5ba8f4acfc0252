/*
 * Names the parameter set for the fitted consumables and reads parameter values from the program's
 * configuration. ParameterCollectionType holds the two materials, the two tips and the slice size.
 * MachineParameters changes these and the machine gender under m_lock, and GetFirmwareVersion
 * joins them into a dash-separated name after taking the gender from the machine settings again.
 * LoadValue reads a float from appSettings by key and falls back to 0, and the explicit
 * IPrintSettings members expose the stored values.
 */
using System;
using System.Configuration;
using System.Globalization;
using SoloCommon;

namespace App
{
    /// <summary>
    /// The kind of a stored parameter value.
    /// </summary>
    public enum ParameterSetType
    {
        /// <summary>
        /// LoadValue returns Reserved and Real values as parsed and truncates Integer values.
        /// </summary>
        Reserved,
        Integer,
        Real
    }

    /// <summary>
    /// The consumables a parameter set is chosen for: both materials, the tip and the slice.
    /// </summary>
    public sealed class ParameterCollectionType
    {
        /// <summary>
        /// These are plain public fields with no locking of their own; in MachineParameters they
        /// change only under m_lock.
        /// </summary>
        public PartMaterial PartMaterial;
        public SupportMaterial SupportMaterial;
        public TipSize PartTip;
        public TipSize SupportTip;
        public SliceSize Slice;

        public override string ToString()
        {
            // Gives the five values in field order, separated by '-'; an enum value without a name
            // prints as its number.
            return String.Join("-", PartMaterial.ToString(), SupportMaterial.ToString(), PartTip.ToString(), SupportTip.ToString(), Slice.ToString());
        }
    }

    public static class ControllerGlobals
    {
        /// <summary>
        /// These are plain field reads with no lock; a null type throws NullReferenceException.
        /// </summary>
        public static PartMaterial GetModelMaterialType(ParameterCollectionType type)
        {
            return type.PartMaterial;
        }

        public static SupportMaterial GetSupportMaterialType(ParameterCollectionType type)
        {
            return type.SupportMaterial;
        }
    }

    /// <summary>
    /// Parameter values come from the program's appSettings, each under its key; a key that is
    /// not set reads as 0.
    /// </summary>
    public sealed partial class MachineParameters
    {
        public MachineParameters(IMachineSettings settings)
        {
            // The gender is taken here once, and again on each GetFirmwareVersion call.
            m_parameterCollection = settings;
            // A new set starts with every enum field at its default zero value until the Apply and
            // Set methods fill it in.
            p3Type = new ParameterCollectionType();
            p3Gender = settings.Gender;
            m_lock = new object();
        }

        private float LoadValue(string key, ParameterSetType type)
        {
            float value;
            string text = ConfigurationManager.AppSettings[key];
            // A missing key, or text that is not a number under the invariant culture, gives 0.
            // NumberStyles.Float allows a sign, a decimal point and an exponent but no thousands
            // separator, so "1.5e2" reads as 150 and "1,500" as 0.
            if (text == null || !Single.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return 0f;
            }

            // For Integer sets the fraction is dropped toward zero: 2.7 gives 2 and -2.7 gives -2.
            return type == ParameterSetType.Integer ? (float)Math.Truncate(value) : value;
        }

        private string LoadConsumablesSerialValue()
        {
            // Takes no lock itself, and GetFirmwareVersion calls it under m_lock; the gender
            // follows the five consumable values as a sixth dash-separated part.
            return p3Type.ToString() + "-" + p3Gender.ToString();
        }

        private void DisposeUnmanagedResources(bool disposing)
        {
            if (disposing)
            {
                // Cleanup is managed only and happens only when disposing: the reference to the
                // machine settings is released.
                m_parameterCollection = null;
            }
        }

        public void ApplyPartMaterial(PartMaterial material, TipSize tip)
        {
            // The material and its tip change together under m_lock, so the set's name never pairs
            // a new material with the old tip.
            lock (m_lock) { p3Type.PartMaterial = material; p3Type.PartTip = tip; }
        }

        public void ApplySupportMaterial(SupportMaterial material, TipSize tip)
        {
            lock (m_lock) { p3Type.SupportMaterial = material; p3Type.SupportTip = tip; }
        }

        public void SetSliceSize(SliceSize size)
        {
            lock (m_lock) { p3Type.Slice = size; }
        }

        public void SetMachineGender(MachineGender gender)
        {
            lock (m_lock) { p3Gender = gender; }
        }

        /// <summary>
        /// Takes the gender from the machine settings again and returns the name of the parameter
        /// set now in use.
        /// </summary>
        public string GetFirmwareVersion()
        {
            lock (m_lock)
            {
                // Any gender set through SetMachineGender is replaced here by the one the machine
                // settings now report.
                p3Gender = m_parameterCollection.Gender;
                return LoadConsumablesSerialValue();
            }
        }

        /// <summary>
        /// The float members map in order to ParameterValue01 through ParameterValue39, skipping
        /// none; the two materials and ProfileName come from other members.
        /// </summary>
        float IPrintSettings.LayerHeight { get { return ParameterValue01; } }
        float IPrintSettings.BottomLayerExposure { get { return ParameterValue02; } }
        float IPrintSettings.NormalExposure { get { return ParameterValue03; } }
        float IPrintSettings.LiftDistance { get { return ParameterValue04; } }
        float IPrintSettings.LiftSpeed { get { return ParameterValue05; } }
        float IPrintSettings.RetractSpeed { get { return ParameterValue06; } }
        float IPrintSettings.BottomLiftDistance { get { return ParameterValue07; } }
        float IPrintSettings.BottomLiftSpeed { get { return ParameterValue08; } }
        PartMaterial IPrintSettings.ActivePartMaterial { get { return PartMaterial; } }
        float IPrintSettings.BottomWaitTime { get { return ParameterValue09; } }
        float IPrintSettings.WaitAfterLift { get { return ParameterValue10; } }
        float IPrintSettings.WaitBeforeCure { get { return ParameterValue11; } }
        float IPrintSettings.WaitAfterCure { get { return ParameterValue12; } }
        SupportMaterial IPrintSettings.ActiveSupportMaterial { get { return SupportMaterial; } }
        float IPrintSettings.SupportDiameter { get { return ParameterValue13; } }
        float IPrintSettings.SupportDensity { get { return ParameterValue14; } }
        float IPrintSettings.SupportHeight { get { return ParameterValue15; } }
        float IPrintSettings.SupportMarginX { get { return ParameterValue16; } }
        float IPrintSettings.SupportMarginY { get { return ParameterValue17; } }
        float IPrintSettings.SupportOffsetX { get { return ParameterValue18; } }
        float IPrintSettings.SupportOffsetY { get { return ParameterValue19; } }
        float IPrintSettings.TipDiameterX { get { return ParameterValue20; } }
        float IPrintSettings.TipDiameterY { get { return ParameterValue21; } }
        float IPrintSettings.TipHeight { get { return ParameterValue22; } }
        float IPrintSettings.TipAngle { get { return ParameterValue23; } }
        float IPrintSettings.BaseThickness { get { return ParameterValue24; } }
        float IPrintSettings.BaseMarginX { get { return ParameterValue25; } }
        float IPrintSettings.BaseMarginY { get { return ParameterValue26; } }
        float IPrintSettings.BrimWidth { get { return ParameterValue27; } }
        float IPrintSettings.BrimSpacing { get { return ParameterValue28; } }
        float IPrintSettings.PlatformOffsetX { get { return ParameterValue29; } }
        float IPrintSettings.PlatformOffsetY { get { return ParameterValue30; } }
        float IPrintSettings.PlatformOffsetZ { get { return ParameterValue31; } }
        float IPrintSettings.FillDensity { get { return ParameterValue32; } }
        float IPrintSettings.FillSpacing { get { return ParameterValue33; } }
        float IPrintSettings.InfillOverlap { get { return ParameterValue34; } }
        float IPrintSettings.ShellThickness { get { return ParameterValue35; } }
        float IPrintSettings.MaxLayerHeight { get { return ParameterValue36; } }
        float IPrintSettings.MinLayerHeight { get { return ParameterValue37; } }
        float IPrintSettings.ModelScale { get { return ParameterValue38; } }
        float IPrintSettings.ModelRotation { get { return ParameterValue39; } }
        string IPrintSettings.ProfileName { get { return Description; } }
    }
}
