/*
 * Represents one selectable unit system in a checkable list. Its checked state is not stored but
 * derived from the global current unit system in UnitUtil.GetUnits. Checking an entry makes its
 * system current and unchecks the other entries, and each change raises PropertyChanged for
 * IsChecked.
 */
using System.ComponentModel;
using Solo.PrinterUI.UIServiceLayer;
using Ssys.Units;

namespace Solo.PrinterUI.UIServiceLayer
{
    public class UnitSystemInfo : INotifyPropertyChanged
    {
        public string Name { get; set; }
        public UnitSystems UnitSystem { get; set; }

        public UnitSystemInfo( string name, UnitSystems unitSystem)
        {
            Name = name;
            UnitSystem = unitSystem;
        }

        public bool IsChecked 
        { 
            get
            {
                return IsCurrentDefault;
            }
            set
            {
                if (value)
                {
                    // Nothing changes when this system is already current, so re-checking the
                    // checked entry raises only the notification below.
                    if (!IsCurrentDefault)
                    {
                        IsCurrentDefault = true;
                        UnitUtil.GetUnits.CurrentUnitSystem = UnitSystem;
                        // reset the others so only one is checked at a time
                        foreach (UnitSystemInfo o in UnitUtil.GetUnits.GetDefaultUnitSystemList())
                        {
                            // Entries whose system is no longer current are set unchecked, which
                            // raises each one's own IsChecked notification so its control clears.
                            if (!o.IsCurrentDefault)
                                                       {
                                o.IsChecked = false;
                                o.IsCurrentDefault = false;
                            }
                        }
                    }
                }
                else
                {
                    // The private setter acts only on true, so unchecking changes no state and the
                    // getter still reports whether this system is current.
                    IsCurrentDefault = false;
                }
                RaisePropertyChanged("IsChecked");
            }
 
        }

        private bool IsCurrentDefault
        {
            get
            {
                return UnitSystem == UnitUtil.GetUnits.CurrentUnitSystem;
            }

            set
            {
                if (value)
                {
                    if (UnitSystem != UnitUtil.GetUnits.CurrentUnitSystem)
                    {
                        UnitUtil.GetUnits.CurrentUnitSystem = UnitSystem;
                    }
                }
            }
        }

        public bool IsCheckable
        {
            get { return true; } 
        }
        private void RaisePropertyChanged(string propName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

     }
}
