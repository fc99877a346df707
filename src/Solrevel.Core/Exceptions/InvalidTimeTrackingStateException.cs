/*
 * Exception that tells which stamp situation was rejected, given by its State value instead of a
 * message.
 */
using System;

namespace Solrevel.Core
{
    public class InvalidTimeTrackingStateException : Exception
    {

        /// <summary>
        /// The message stays at the default, so code that catches this exception must read
        /// InvalidState to tell the cases apart.
        /// </summary>
        public enum State
        {
            StartStartStampedTooEarly,
            StopStopStampedTooEarly,
            StartStopBreakDurationEditDisabledStampedTooEarly,
            StopStartBreakDurationEditDisabledStampedTooEarly,
            StartStopBreakDurationEditEnabledStampedTooEarly,
            StopStartBreakDurationEditEnabledStampedTooEarly
        }


        public InvalidTimeTrackingStateException(State invalidState)
		{
            InvalidState = invalidState;
		}

        public State InvalidState { get; private set; }
    }
}
