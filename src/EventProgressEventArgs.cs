/*
 * Carries a progress kind and a percentage to event handlers; both are set once in the constructor
 * and exposed read-only.
 */
using System;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// Loading or sequence progress handed to the frame by Applet.eventProgress
    /// </summary>
    public class EventProgressEventArgs : EventArgs
    {
        private AppletProgress enmProgress;
        private int intPercent;

        /// <summary>
        /// Internal, so only library code can raise these; the values are stored without range
        /// checks.
        /// </summary>
        internal EventProgressEventArgs(AppletProgress eProgress, int iPercent)
        {
            enmProgress = eProgress;
            intPercent = iPercent;
        }

        public AppletProgress Progress
        {
            get { return enmProgress; }
        }

        public int Percent
        {
            get { return intPercent; }
        }
    }
}
