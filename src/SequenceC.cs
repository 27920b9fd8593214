namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// One sequence of records (placeholder until issue #6)
    /// </summary>
    internal class SequenceC : IItem
    {
        private IExposed objExposed;
        private AppletItemManager objAppletItemManager;
        private string strSequenceName = string.Empty;
        internal string[] strArrRecordNames = new string[0];

        internal SequenceC(IExposed exposed)
        {
            objExposed = exposed;
        }

        internal AppletItemManager AppItemManager
        {
            set { objAppletItemManager = value; }
        }

        string IItem.ItemName
        {
            get { return strSequenceName; }
        }

        GeneralCodes IItem.InitFromDDM(int iHandle) { return GeneralCodes.FAILED; }

        GeneralCodes IItem.SecondInit(int iIndex, int iViewHandle, Applet objApplet) { return GeneralCodes.OK; }

        internal int GetSequenceState() { return (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY; }

        internal GeneralCodes StartSequence(Applet objApplet, bool bAdjust, bool bForce) { return GeneralCodes.FAILED; }

        internal GeneralCodes Notify(Applet objApplet, int iAppletItemHandle, int iUserlong) { return GeneralCodes.OK; }
    }
}
