using Microsoft.Xna.Framework;

namespace BailoutExtreme
{
    /// <summary> The state of a screen </summary>
    public enum ScreenState
    {
        /// <summary>
        /// TransitionOn is 0, so an unset ScreenState starts as transitioning on.
        /// </summary>
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
