using System.Collections.Generic;
using DRAVEVIO.DTM500.Library;
using Xunit;

namespace DTM500.Library.Tests
{
    public class JobTests
    {
        [Fact]
        public void ProgressReachesTheFrameAsEventArgs()
        {
            Applet objApplet = new Applet(null);
            List<EventProgressEventArgs> lstEvents = new List<EventProgressEventArgs>();
            objApplet.eventProgress += (sender, e) => lstEvents.Add(e);

            objApplet.subNotifyProgress("SEQUENCE", 50);
            objApplet.subNotifyProgress("RECORD", 100);

            Assert.Equal(2, lstEvents.Count);
            Assert.Equal(AppletProgress.AP_SequenceProgress, lstEvents[0].Progress);
            Assert.Equal(50, lstEvents[0].Percent);
            Assert.Equal(AppletProgress.AP_RecordProgress, lstEvents[1].Progress);
        }
    }
}
