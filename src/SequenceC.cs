namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// One sequence of records (e.g. upload = read everything, download = write everything). It triggers its records one
    /// after the other through the record manager, as the cyclic poll does, and moves on when the record manager sets the
    /// state of the running record (item &&Record_State&&R) back to idle. Its control item &&Sequence_Control&&S starts
    /// (non-zero) and stops (zero) it; it holds 1 while the sequence runs.
    /// </summary>
    internal class SequenceC : IItem
    {
        private string strComponentName = "DTGSVApplet - SequenceC";
        private IExposed objExposed;
        private AppletItemManager objAppletItemManager;
        private Applet objApplet;
        private string strSequenceName = string.Empty;
        private SequenceType enmSequenceType = SequenceType.Read;
        internal string[] strArrRecordNames = new string[0];

        private int intState = (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY;
        private int intControlHandle = AppletHelper.INVALID_HANDLE;
        private int intRecordPos;                                   // position of the running record in strArrRecordNames
        private int intRecordStateHandle = AppletHelper.INVALID_HANDLE;
        private bool blnForce;

        // result of the last run: OK, or the failure that ended it and the record that failed
        internal GeneralCodes enmResult = GeneralCodes.OK;
        internal string strFailedRecord = string.Empty;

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

        GeneralCodes IItem.InitFromDDM(int iHandle)
        {
            return objAppletItemManager.DDManagInstance.GetSequenceData(iHandle, out strSequenceName, out enmSequenceType, out strArrRecordNames);
        }

        GeneralCodes IItem.SecondInit(int iIndex, int iViewHandle, Applet objApplet)
        {
            if (objAppletItemManager == null)
                return GeneralCodes.OK;     // the dummy entry
            this.objApplet = objApplet;
            return objApplet.AppletItemManagerInstance.fncRegisterViewAtAppletItem("&&Sequence_Control&&" + strSequenceName, false, iViewHandle,
                                                                                   ref intControlHandle, AppletHelper.UL_SQM_SEQUENCE_CONTROL | iIndex, 0);
        }

        internal int GetSequenceState()
        {
            return intState;
        }

        internal GeneralCodes StartSequence(Applet objApplet, bool bAdjust, bool bForce)
        {
            this.objApplet = objApplet;
            blnForce = bForce;
            enmResult = GeneralCodes.OK;
            strFailedRecord = string.Empty;
            int intRecordIdx;
            if (bAdjust)
            {
                foreach (string strRecordName in strArrRecordNames)
                {
                    Record objRecord = GetRecord(strRecordName, out intRecordIdx);
                    if (objRecord != null)
                        objRecord.Adjust();
                }
            }

            intState = (int)SequenceHw.StateMachine.SEQUENCE_STATE_WAIT_FOR_TERM;
            objAppletItemManager.PutUInt(intControlHandle, 1, false, true, true);
            intRecordPos = -1;
            TriggerNextRecord();
            return enmResult;
        }

        internal GeneralCodes Notify(Applet objApplet, int iAppletItemHandle, int iUserlong)
        {
            int intValue = 0;
            if ((iUserlong & AppletHelper.UL_SQM_SELFNOTIFY) == AppletHelper.UL_SQM_SEQUENCE_CONTROL)
            {
                objAppletItemManager.GetUIntIntern(intControlHandle, ref intValue, AccessIdx.VALUE_IDX, true);
                if (intValue != 0 && intState == (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY)
                    return objApplet.SequenceManagerInstance.StartSequence(strSequenceName, false, false);
                if (intValue == 0 && intState != (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY)
                    Finish();
                return GeneralCodes.OK;
            }

            if (intState == (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY || iAppletItemHandle != intRecordStateHandle)
                return GeneralCodes.OK;

            objAppletItemManager.GetUIntIntern(intRecordStateHandle, ref intValue, AccessIdx.VALUE_IDX, true);
            int intRecordIdx;
            Record objRecord = GetRecord(strArrRecordNames[intRecordPos], out intRecordIdx);
            switch ((RecordState)intValue)
            {
                case RecordState.IDLE:
                    //a record read by a read sequence gives its values to the data set
                    if (enmSequenceType == SequenceType.Read)
                        objRecord.Adjust();
                    NotifyProgress();
                    TriggerNextRecord();
                    break;
                case RecordState.REQUEST_SEND:
                case RecordState.RESPONSE_RECIEVED:
                case RecordState.ReadDone:
                case RecordState.ActivationDone:
                    break;                  // the answer is awaited
                default:
                    Fail(objRecord, (RecordState)intValue);
                    break;
            }
            return GeneralCodes.OK;
        }

        private Record GetRecord(string sRecordName, out int iRecordIdx)
        {
            objApplet.RecordManagerInstance.FindItem(sRecordName, out iRecordIdx);
            return iRecordIdx > 0 ? (Record)objApplet.RecordManagerInstance[iRecordIdx] : null;
        }

        //trigger the next record that is to be read or written; a write sequence skips the records that need no write
        private void TriggerNextRecord()
        {
            while (++intRecordPos < strArrRecordNames.Length)
            {
                int intRecordIdx;
                Record objRecord = GetRecord(strArrRecordNames[intRecordPos], out intRecordIdx);
                RecordState enmTrigger = RecordState.Read;
                if (objRecord != null && enmSequenceType == SequenceType.Write)
                {
                    bool blnNeeded = false;
                    bool blnIsWriteRecord = false;
                    string[] strArrReRead = null;
                    objRecord.IsRecordNeedToWrite(blnForce, ref blnNeeded, ref strArrReRead, ref blnIsWriteRecord);
                    if (!blnNeeded || !blnIsWriteRecord)
                        objRecord = null;
                    enmTrigger = RecordState.Activate;
                }
                if (objRecord == null)
                {
                    NotifyProgress();
                    continue;
                }

                bool blnFound = false;
                objAppletItemManager.FindItemByName("&&Record_State&&" + strArrRecordNames[intRecordPos], out intRecordStateHandle, ref blnFound);
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Info, strSequenceName + ": " + enmTrigger.ToString() + " " + strArrRecordNames[intRecordPos]);
                ((IView)objApplet.RecordManagerInstance).NotifyChanged(-(int)enmTrigger, true, (int)ViewEvent.Update, intRecordIdx);
                return;                     // goes on in Notify when the record is done
            }
            Finish();
        }

        private void NotifyProgress()
        {
            objApplet.subNotifyProgress("SEQUENCE", (intRecordPos + 1) * 100 / strArrRecordNames.Length);
        }

        //the record ended in a failure: record it, end the sequence and set the record back to idle
        private void Fail(Record objRecord, RecordState enmRecordState)
        {
            enmResult = GeneralCodes.FAILED;
            if (enmRecordState == RecordState.ReadFailure || enmRecordState == RecordState.WriteFailure)
            {
                //Record.SetState keeps the error code in the record's response item
                int[] intArrResponse = new int[0];
                long lngCode = 0;
                int intResponseHandle;
                bool blnFound = false;
                objAppletItemManager.FindItemByName("&&Record_Response&&" + strArrRecordNames[intRecordPos], out intResponseHandle, ref blnFound);
                ((IAppletItemManager)objAppletItemManager).fncGetOctets(intResponseHandle, ref intArrResponse, false);
                if (DTGHelper.LongFromTel(ref lngCode, 32, true, ref intArrResponse, 0) == GeneralCodes.OK && lngCode != 0)
                    enmResult = (GeneralCodes)(int)lngCode;
            }
            strFailedRecord = strArrRecordNames[intRecordPos];
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Warning, strSequenceName + " ended: " + strFailedRecord + " is " + enmRecordState.ToString() + " (" + enmResult.ToString() + ")");
            Finish();
            objRecord.SetState(RecordState.IDLE, GeneralCodes.OK);
        }

        //the sequence is ready again: upload/download is over and cyclic polling is allowed again
        private void Finish()
        {
            intState = (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY;
            bool blnFound = false;
            int intHandle;
            objAppletItemManager.FindItemByName("&&private&&UploadDownloadStarted", out intHandle, ref blnFound);
            objAppletItemManager.PutBoolean(intHandle, false, false, true);
            objAppletItemManager.PutUInt(intControlHandle, 0, false, true, true);
            objApplet.RecordManagerInstance.CyclicEnable = true;
        }
    }
}
