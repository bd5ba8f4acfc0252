/*
 * Exposes the current and target states as SoloStateCode values and names, plus a GetState method
 * that returns a code.
 */
using SoloController;

namespace App
{
    public interface IStateSource
    {
        SoloStateCode CurrentState
        {
            get;
        }

        string CurrentStateName
        {
            get;
        }

        SoloStateCode TargetState
        {
            get;
        }

        string TargetStateName
        {
            get;
        }

        SoloStateCode GetState();
    }
}
