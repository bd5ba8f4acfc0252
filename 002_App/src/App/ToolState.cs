/*
 * Tool states with explicit values from 0 (Idle) to 4 (Cancelled).
 */
namespace App
{
    public enum ToolState
    {
        Idle = 0,

        Active = 1,

        Open = 2,

        Closed = 3,

        Cancelled = 4,
    }
}
