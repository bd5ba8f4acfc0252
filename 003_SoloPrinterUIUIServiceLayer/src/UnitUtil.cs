namespace Solo.PrinterUI.UIServiceLayer
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Solo.PrinterUI.PrinterUIModel;
    using Ssys.Units;

    public class UnitUtil : INotifyPropertyChanged
    {
        public enum PrinterUIUnitTypes
        {
            MatVolUnits
        };

        /// <summary>
        /// Created eagerly when the class is first touched, so SetUpUnits runs once before any
        /// caller can read the table or converter.
        /// </summary>
        private static readonly UnitUtil instance = new UnitUtil();

        /// <summary>
        /// These are static but assigned from the instance constructor. Only the single instance
        /// exists, so they are filled exactly once.
        /// </summary>
        private static List<UnitSystemInfo> unitSystemList; 
        private static UnitConverter conv;
        /// <summary>
        /// Defaults to the first UnitSystems enum member until a caller sets it, and that member
        /// need not be one of the two listed systems.
        /// </summary>
        private UnitSystems currentUnitSystem;
        private static DisplayUnitTable<PrinterUIUnitTypes> dut;
       

        ///////////////////////////////////////////////////////////////////////////
        /// Instance Construction
        ///////////////////////////////////////////////////////////////////////////
        #region Instance Construction
        // Private constructor prevents someone from actively creating an instance of this object
        private UnitUtil()
        {
            SetUpUnits();
        }
        #endregion

        ///////////////////////////////////////////////////////////////////////////
        /// Properties
        ///////////////////////////////////////////////////////////////////////////
        #region Properties
        /// <summary>
        /// Return the singleton instance of this object
        /// </summary>
        public static UnitUtil GetUnits
        {
            get { return instance; }
        }
        #endregion

        ///////////////////////////////////////////////////////////////////////////
        /// Set Up Functions (These are functions used only in the constructors)
        ///////////////////////////////////////////////////////////////////////////
        #region Set Up Functions

        /// <summary>
        /// Initialize the different types of units available. 
        /// </summary>
        private void SetUpUnits()
        {     
            // set up the converter
            conv = new UnitConverter();
            
            // set up the unit display  type collection 
            string cubicIns = global::Solo.PrinterUI.UIServiceLayer.Properties.Resources.CubicInches;
            string cubicCms = global::Solo.PrinterUI.UIServiceLayer.Properties.Resources.CubicCm;

            string engString = global::Solo.PrinterUI.UIServiceLayer.Properties.Resources.EnglishString;
            string metrString = global::Solo.PrinterUI.UIServiceLayer.Properties.Resources.MetricString;

            // Internal and English both map to cubic inches, so with English selected VolumeAmount
            // returns its input unchanged. Only Metric changes the number.
            dut = new DisplayUnitTable<PrinterUIUnitTypes>
                      {
                          {PrinterUIUnitTypes.MatVolUnits, 
                           new DisplayUnitCollection 
                           { 
                               { UnitSystems.Internal,  cubicIns},
                               { UnitSystems.Metric, cubicCms},
                               { UnitSystems.English,  cubicIns},
                           }
                          },
                      };

            // Only English and Metric are offered for selection. Internal stays out of the list
            // even though the table supports it.
            unitSystemList = new List<UnitSystemInfo>
                                 {
                                     new UnitSystemInfo(engString, UnitSystems.English),
                                     new UnitSystemInfo(metrString, UnitSystems.Metric),
                                 };
        }
        #endregion 


        ///////////////////////////////////////////////////////////////////////////
        /// Unit Conversion Functions
        ///////////////////////////////////////////////////////////////////////////
        #region Unit Conversion Functions

        public UnitSystems CurrentUnitSystem
        {
            get { return currentUnitSystem; }
            set
            {
                // The event fires only on an actual change, so setting the same system twice
                // raises nothing.
                if (currentUnitSystem != value)
                {
                    currentUnitSystem = value;
                    RaisePropertyChanged("CurrentUnitSystem");
                }
                
            }
        }

         /// <summary>
        /// Provides access to the display unit table.
        /// The DUT is used to get the units and service pack values for the 
        /// selected measurement system (i.e. English, Metric, etc.)
        /// </summary>
        public DisplayUnitTable<PrinterUIUnitTypes> DUT
        {
            get { return dut; }
        }
        #region Volume Units

        /// <summary>
        /// Gets the name of the current volume units setting
        /// </summary>
        public string VolumeUnits
        {
            get
            {
                // Reads the unit for whatever system is current. A system missing from the
                // MatVolUnits collection would fail here.
                Unit vu = dut[PrinterUIUnitTypes.MatVolUnits][CurrentUnitSystem];
                return vu.Name;
            }
        }

        /// <summary>
        /// Converts the volume from internal (cubic inches) to display units based on the current settings
        /// </summary>
        /// <param name="volumeCubicInches">volume to convert</param>
        /// <returns>converted volume</returns>
        public double VolumeAmount(double volumeCubicInches)
        {
            // Input is always taken as cubic inches. With Metric the result is in cubic
            // centimetres, e.g. 1 in³ becomes about 16.39 cm³.
            Unit intVolUnit = dut[PrinterUIUnitTypes.MatVolUnits][UnitSystems.Internal];
            Unit dispVolUnit = dut[PrinterUIUnitTypes.MatVolUnits][CurrentUnitSystem];
            return (double)conv.Convert(volumeCubicInches, intVolUnit, dispVolUnit);
        }

        public IEnumerable<UnitSystemInfo> GetDefaultUnitSystemList()
        {
            return unitSystemList;
        }

        #endregion
        #endregion

        /// <summary>
        /// Converts the specified volumeRatio to a display value and display units
        /// </summary>
        /// <param name="value">value in internal units</param>
        /// <param name="dispValue">converted display value</param>
        /// <param name="dispUnits">the current display units</param>
        private void ConvertFromInternalToDisplay(double value, out double dispValue,
                                                    out string dispUnits)
        {
            Unit intUnit = dut[PrinterUIUnitTypes.MatVolUnits][UnitSystems.Internal];
            Unit dispUnit = dut[PrinterUIUnitTypes.MatVolUnits][CurrentUnitSystem];
            // A new local converter shadows the shared static one for this call only.
            UnitConverter conv = new UnitConverter();
            dispValue = (double)conv.Convert(value, intUnit, dispUnit);
            dispUnits = dispUnit.Name;
        }

        #region INotifyPropertyChanged Members
        private void RaisePropertyChanged(string propName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propName));
        }

        // Declare the event
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is copied first so that an unsubscribe on another thread between the
            // null check and the call cannot leave a null delegate.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Invokes the delegates.
                handler(this, e);
            }
        }
        #endregion

    }

}
