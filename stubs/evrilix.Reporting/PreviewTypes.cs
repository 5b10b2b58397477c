// Stand-in for the report engine (see evrilix.Reporting.csproj): the states, zoom modes and event
// arguments of its preview control (the control stands in evrilix.ListLabel27).
using System;

namespace evrilix.Reporting
{
    public enum LlButtonState
    {
    }

    public enum LlButton2State
    {
        Invisible
    }

    public enum LlZoomMode
    {
        Normal
    }

    public enum LlZoomPredefined
    {
        PageWidth,
        PageFull
    }

    public class ProgressEventArgs : EventArgs
    {
    }
}
