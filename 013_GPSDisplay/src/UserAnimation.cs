using System;
using GPSHandler;

namespace GPSDisplay
{
    /// <summary>
    /// Represents an animation for user markers.  This
    /// is designed for simplicity.
    /// </summary>
    public interface UserAnimation
    {
        /// <summary>
        /// The marker this animation moves or changes.
        /// </summary>
        MapGUI.UserMarker UserMarker { get; }
        
        /// <summary>
        /// Returns true if the animation is over.
        /// </summary>
        bool AnimationComplete { get; }

        /// <summary>
        /// Forces the animation to complete.
        /// </summary>
        void AnimationForceComplete();

        /// <summary>
        /// Updates the given animation using the elapsed time.
        /// </summary>
        /// <param name="elapsedTime"></param>
        void Update(TimeSpan elapsedTime);
    }
}
