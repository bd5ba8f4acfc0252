/*
 * Axis control contract: Home and Stop are void commands, and the X, Y, Z, A and B positions are
 * read-only. The X, Y and Z limits, speeds, accelerations and offsets are settable, along with the
 * step size and backlash.
 */
namespace App
{
    public interface IMotionAxes
    {
        /// <summary>
        /// Home and Stop take no callback and return nothing, unlike IPrinterController.Home, which
        /// returns an int and takes a callback.
        /// </summary>
        void Home();

        void Stop();

        double PositionX
        {
            get;
        }
        double PositionY
        {
            get;
        }
        double PositionZ
        {
            get;
        }
        double PositionA
        {
            get;
        }
        double PositionB
        {
            get;
        }
        /// <summary>
        /// Limits, speeds and accelerations cover only X, Y and Z, although positions are read for
        /// A and B as well. The interface does not require MinX to be at most MaxX.
        /// </summary>
        double MinX
        {
            get;
            set;
        }
        double MaxX
        {
            get;
            set;
        }
        double MinY
        {
            get;
            set;
        }
        double MaxY
        {
            get;
            set;
        }
        double MinZ
        {
            get;
            set;
        }
        double MaxZ
        {
            get;
            set;
        }
        double SpeedX
        {
            get;
            set;
        }
        double SpeedY
        {
            get;
            set;
        }
        double SpeedZ
        {
            get;
            set;
        }
        double AccelerationX
        {
            get;
            set;
        }
        double AccelerationY
        {
            get;
            set;
        }
        double AccelerationZ
        {
            get;
            set;
        }
        double OffsetX
        {
            get;
            set;
        }
        double OffsetY
        {
            get;
            set;
        }
        double OffsetZ
        {
            get;
            set;
        }
        double StepSize
        {
            get;
            set;
        }
        double Backlash
        {
            get;
            set;
        }
    }
}
