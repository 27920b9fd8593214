/*
 * Manages the sequences read from the DD's SEQUENCE entries, in a list indexed by handle with a
 * dummy at 0 and an upper-cased name-to-handle dictionary. When the applet is set it registers
 * itself as a view at the applet item manager. SecondInit then registers it on each record's state
 * item, so record-state changes reach it through NotifyChanged. It caches the index of the running
 * sequence, which StartSequence and NotifyChanged refresh through SearchActiveSequenceHandle;
 * starting a sequence also stops the record manager's cyclic polling. The ISequence methods read
 * or edit a sequence's record names under a lock, and edits are allowed only while that sequence
 * is ready.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace DRAVEVIO.DTM500.Library
{
    internal sealed class SequenceManager : Manager, IView, ISequence
    {
        /// <summary>
        /// Lock object for the ISequence methods; StartSequence and NotifyChanged don't take it.
        /// </summary>
        string[] strArrLock = new string[] { "1", "2" };

        private int intViewHandle;
        /// <summary>
        /// 0 means no sequence is cached as active, since index 0 is the dummy.
        /// </summary>
        private int intActiveSequenceIdx;
        private Applet objAppletReference;
        private List<SequenceC> lstSequenceItems;
        private Dictionary<string, int> objDictHandleNameCol;
        private AppletItemManager objAppItemManager;
        private IExposed objExposed;
        private string strComponentName = "DTGSVApplet - SequenceManager";
        /// <summary>
        /// Culture identifier used to upper-case names in FindItem, the indexer and
        /// AddOneEntryToEnd, so stored and searched keys are built the same way whatever the
        /// current culture.
        /// </summary>
        private int intCountryCode = 1033;

        internal SequenceManager(IExposed exposed)
        {
            this.objExposed = exposed;
            this.lstSequenceItems = new List<SequenceC>();
            // Dummy at index 0, so real sequences start at handle 1.
            this.lstSequenceItems.Add(new SequenceC(exposed));
            this.objDictHandleNameCol = new Dictionary<string, int>();
        }

        internal override GeneralCodes FindItem(string sItemName, out int iIndex)
        {
            iIndex = AppletHelper.INVALID_HANDLE;
            try
            {
                // Lookup is case-insensitive through upper-casing. An unknown name still returns
                // OK, with INVALID_HANDLE as the index.
                if (!this.objDictHandleNameCol.TryGetValue(sItemName.ToUpper(new CultureInfo(intCountryCode)), out iIndex))
                    iIndex = AppletHelper.INVALID_HANDLE;

                return GeneralCodes.OK;
            }
            catch (ArgumentNullException e)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmCritical, e.Message + e.StackTrace);
                return GeneralCodes.AlarmCritical;
            }

        }

        internal override Applet AppletInstance
        {
            set
            {
                this.objAppletReference = value;
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.InfoLevel3, "Going to start registering the Sequence Manager");
                // Registration calls back SetAppletItemManagRef, which stores the view handle and
                // formats a message with objAppItemManager's culture, so AppItemManager must be
                // set before this.
                this.objAppletReference.AppletItemManagerInstance.fncRegisterView(this);
            }
        }

        internal override IItem this[int iIndex]
        {
            get
            {
                return this.lstSequenceItems[iIndex];
            }
            set
            {
                this.lstSequenceItems[iIndex] = (SequenceC)value;
                // Indexes the new item under its upper-cased name, overwriting any handle already
                // stored for that name.
                this.objDictHandleNameCol[value.ItemName.ToUpper(new CultureInfo(intCountryCode))] = iIndex;


            }
        }
        //Init of the Sequence, initialize the SequenceItem's and the members of the sequence manager among the other things

        internal override GeneralCodes SecondInit()
        {
            // Stays AlarmCritical only if nothing below assigns it; the list always holds at least
            // the dummy, so the loop assigns it.
            GeneralCodes genResult = GeneralCodes.AlarmCritical;

            try
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.InfoLevel3, "Going to start registering the Sequences and the count is " + this.lstSequenceItems.Count.ToString(objAppItemManager.objCulture));
                // Starts at index 0, so the dummy gets a second init too. The first non-OK item
                // ends the whole init.
                for (int intIndex = 0; intIndex < this.lstSequenceItems.Count; intIndex++)
                {
                    IItem clsCurItem = this.lstSequenceItems[intIndex];
                    // Each sequence gets its index and this manager's view handle, the same handle
                    // its registrations on applet items are made under.
                    genResult = clsCurItem.SecondInit(intIndex, this.intViewHandle, this.objAppletReference);
                    if (genResult != GeneralCodes.OK)
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmMinor, "Registering the Sequences ended abruptly as the return value for the Item " + intIndex.ToString(this.objAppItemManager.objCulture) + " is Not correct");
                        return genResult;
                    }
                }
                //Registering the record state for each reocord

                int intNumberOfCP = 0;
                int intRecordsCount = 0;
                string strRecordName = string.Empty;
                int[] intArrRecordHandle = new int[0];
                List<RecordStructureField> lstStructureField = null;
                int[] intArrRecordTyp = new int[0];
                int intFoundHandle = 0;
                IDDManager clsDDManager = this.objAppItemManager.DDManagInstance;


                // Counts the RECORD entries, then walks them: first handle, then the next handle
                // between iterations, with no fetch after the last.
                genResult = clsDDManager.NumberOfEntries("RECORD", out intRecordsCount);
                if (intRecordsCount > 0)
                    genResult = clsDDManager.GetFirstEntryHandle("RECORD", out intFoundHandle);
                while (intRecordsCount-- > 0)
                {

                    // A failure here is only logged; the registration below still runs with
                    // whatever name came back.
                    genResult = clsDDManager.GetStaticRecordData(intFoundHandle, out strRecordName, out intNumberOfCP, out intArrRecordTyp, out intArrRecordHandle, out intArrRecordHandle, out lstStructureField);
                    //Debug here to see if something went wrong
                    if (genResult != GeneralCodes.OK)
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmMinor, "Return value for the reccordhandle " + intFoundHandle.ToString(this.objAppItemManager.objCulture) + " is not correct");

                    // The UL_SQM_RECORD_STATE userlong marks these registrations for
                    // NotifyChanged, and interval 0 asks for no cyclic polling. The ref argument
                    // receives the state item's handle, overwriting the CP count, which the next
                    // record's read sets again.
                    genResult = this.objAppletReference.AppletItemManagerInstance.fncRegisterViewAtAppletItem("&&Record_State&&" + strRecordName, false, this.intViewHandle, ref intNumberOfCP,
                                        AppletHelper.UL_SQM_RECORD_STATE, 0);
                    if (genResult != GeneralCodes.OK)
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmMinor, "Return value for the reccordhandle " + intFoundHandle.ToString(this.objAppItemManager.objCulture) + " is not correct after registering");

                    if (intRecordsCount > 0)
                        genResult = clsDDManager.GetNextEntryHandle(ref intFoundHandle);
                }
            }
            catch (InvalidCastException e)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmCritical, e.Message + "\n" + e.StackTrace);
                return GeneralCodes.AlarmCritical;
            }
            catch (NullReferenceException e)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmCritical, e.Message + "\n" + e.StackTrace);
                return GeneralCodes.AlarmCritical;
            }
            catch (IndexOutOfRangeException e)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmCritical, e.Message + "\n" + e.StackTrace);
                return GeneralCodes.AlarmCritical;
            }

            // The code from the last registration or handle fetch; failures on earlier records
            // were only logged.
            return genResult;
        }

        internal override void Destroy()
        {
            // Removes every sequence, the dummy included.
            this.lstSequenceItems.Clear();
        }

        internal override int ItemCount
        {
            get
            {
                // Includes the dummy at index 0.
                return this.lstSequenceItems.Count;
            }
        }
        //Add one entry to the end of the Sequence DDM
        internal override GeneralCodes AddOneEntryToEnd(int iDdmHandle)
        {
            try
            {
                IItem clsSequenceC = new SequenceC(this.objExposed);
                ((SequenceC)clsSequenceC).AppItemManager = this.objAppItemManager;
                // The init code is kept and returned only after the sequence has been added, so a
                // failed init still adds the entry.
                GeneralCodes retCode = clsSequenceC.InitFromDDM(iDdmHandle);
                int idx;
                //we need to know if records in a sequence donot exits in the SVD the we should remove the names prior to adding the entry, another option
                //would be the check for the non existing record at the start of the seqencing
                bool blnRemove = false;
                List<string> listNames = new List<string>();
                string sName = null;

                for (int i = 0; i < ((SequenceC)clsSequenceC).strArrRecordNames.Length; i++)
                {
                    sName = ((SequenceC)clsSequenceC).strArrRecordNames[i];
                    // A record counts as missing when its index is below 1: 0 is the record
                    // manager's dummy, and an unknown name gives the invalid handle.
                    this.objAppletReference.RecordManagerInstance.FindItem(sName, out idx);
                    if (idx < 1)
                    {
                        blnRemove = true;
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmMinor, sName + " does not exits in the SVD");
                    }
                    else
                        listNames.Add(sName);
                }

                // The names are rebuilt only when one is missing, keeping the order of the rest:
                // A, B, C with B missing becomes A, C.
                if (blnRemove)
                {
                    ((SequenceC)clsSequenceC).strArrRecordNames = new string[listNames.Count];
                    listNames.CopyTo(((SequenceC)clsSequenceC).strArrRecordNames, 0);
                }

                string sItemName = clsSequenceC.ItemName.ToUpper(new CultureInfo(intCountryCode));
                this.lstSequenceItems.Add((SequenceC)clsSequenceC);
                // Dictionary.Add throws ArgumentException on a name already present. By then the
                // sequence is already in the list; the catch below returns AlarmCritical.
                this.objDictHandleNameCol.Add(sItemName, this.lstSequenceItems.Count - 1);
                return retCode;
            }
            catch (NullReferenceException e)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmCritical, e.Message + e.StackTrace);
                return GeneralCodes.AlarmCritical;
            }
            catch (ArgumentNullException e)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmCritical, e.Message + e.StackTrace);
                return GeneralCodes.AlarmCritical;
            }
            catch (ArgumentException e)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.AlarmCritical, e.Message + e.StackTrace);
                return GeneralCodes.AlarmCritical;
            }
        }


        internal AppletItemManager AppItemManager
        {
            set
            {
                this.objAppItemManager = value;
            }
        }

        internal int SearchActiveSequenceHandle(bool bWithSuspended)
        {
            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel2, "Queue State:inside SearchActiveSequenceHandle bWithSuspended is " + bWithSuspended.ToString(this.objAppItemManager.objCulture));
            // When the cached sequence is still in a state numbered above READY, it is returned
            // without a scan.
            if (this.intActiveSequenceIdx > 0 && this.lstSequenceItems[this.intActiveSequenceIdx].GetSequenceState() > (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY)
            {
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel2, "Queue State:inside SearchActiveSequenceHandle this.intActiveSequenceIdx " + this.intActiveSequenceIdx.ToString(this.objAppItemManager.objCulture));
                return this.intActiveSequenceIdx;

            }
            else
            {
                int intRetValue = AppletHelper.INVALID_HANDLE;
                int intEndIndex = this.lstSequenceItems.Count - 1;
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel2, "Queue State:inside SearchActiveSequenceHandlethis.lstSequenceItems.Count " + this.lstSequenceItems.Count.ToString(this.objAppItemManager.objCulture));
                // Scans from 1, skipping the dummy, and keeps overwriting the result, so the last
                // matching sequence wins: with sequences 2 and 5 both running, 5 is returned. When
                // none match, INVALID_HANDLE is returned.
                for (int intCounter = 1; intCounter <= intEndIndex; intCounter++)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel2, "Queue State:int counter and sequence names are" + this.lstSequenceItems[intCounter].ToString() + "\t" + intCounter.ToString());

                    int intSeqState = this.lstSequenceItems[intCounter].GetSequenceState();
                    switch (this.lstSequenceItems[intCounter].GetSequenceState())
                    {
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY:
                            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State:inside SearchActiveSequenceHandle  Sequence.SEQUENCE_STATE_READY:");
                            break;
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_SEARCH_SLAVE:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_FINE_POS:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_IN_POSITION:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_DISPL_ERROR:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_SELF_TEST:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_STICK:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_WAIT_FOR_TERM:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_TERM_DONE:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_AWAKE:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_SEARCH_CDL:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_WAIT_FOR_COMMIT:
                            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel2, "Queue State:inside SearchActiveSequenceHandle  seqstate and intRetValue are " + intSeqState.ToString() + intRetValue.ToString());
                            intRetValue = intCounter;
                            break;
                        // Suspended states count only when the caller asks for them.
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_SUSPENDED:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_SUSPEND1:
                        case (int)SequenceHw.StateMachine.SEQUENCE_STATE_SUSPEND2:
                            if (bWithSuspended) intRetValue = intCounter;
                            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel2, "Queue State:inside SearchActiveSequenceHandle  seqstate and intRetValue are " + intSeqState.ToString() + intRetValue.ToString());

                            break;
                    }
                }

                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State: Return value from the SearchActiveSequenceHandle method is " + intRetValue.ToString(this.objAppItemManager.objCulture));
                return intRetValue;
            }

        }

        internal GeneralCodes StartSequence(string sSequenceName, bool bAdjust, bool bForce)
        {


            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel2, "Queue State:StartSequence_sSequenceName_bAdjust_bForce " + sSequenceName + bAdjust.ToString() + bForce.ToString());

            int intIdx; // index for the sequence
            // The return code only reports the lookup itself; whether the name was found is read
            // from intIdx.
            GeneralCodes retCode = this.FindItem(sSequenceName, out intIdx);

            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State:find upload handle ");
            if (intIdx > AppletHelper.INVALID_HANDLE)
            {

                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel2, "Queue State:Inside the StartSequence method and Sequence is found in collection " + sSequenceName);
                // Another sequence still running (suspended ones not counted) blocks the start,
                // and nothing is changed.
                if (SearchActiveSequenceHandle(false) > 0)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State:if sequence is already running do nothing");
                    return GeneralCodes.ReceiveMessageBufferEmpty;
                }
                else
                {
                    // Timer and cyclic polling are stopped before the sequence starts.
                    this.objAppletReference.RecordManagerInstance.TimerOp = false;
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State:No more cyclic poll as request to start " + sSequenceName);
                    this.objAppletReference.RecordManagerInstance.CyclicEnable = false;
                    if (!bAdjust)
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State:Dont flush for adjust");
                        // The record manager's queue is flushed only for a normal start, not for
                        // an adjust.
                        retCode = this.objAppletReference.RecordManagerInstance.FlushCServerQueue();//Call the applet method directly
                    }

                    // A flush error is only logged; retCode is overwritten by the start's result.
                    if (retCode != GeneralCodes.OK)
                        AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State:Error occured during flushing the Queue");
                    // Cached before the start, so any record-state notification arriving while the
                    // start runs is routed to this sequence.
                    this.intActiveSequenceIdx = intIdx;
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State:call StartSequence");
                    retCode = this.lstSequenceItems[intIdx].StartSequence(this.objAppletReference, bAdjust, bForce);
                    if (retCode != GeneralCodes.OK)
                        AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State:Error occured during starting the sequence " + sSequenceName);
                    // Searched again after the start, so a sequence that finished or failed at
                    // once isn't left cached as active.
                    this.intActiveSequenceIdx = this.SearchActiveSequenceHandle(false);
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel2, "Queue State:this.intActiveSequenceIdx  value is " + this.intActiveSequenceIdx.ToString());

                }
            }
            else
            {
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State:wrong sequence name");
                retCode = GeneralCodes.AppletItemNotFoundInCollection;
            }
            return retCode;
        }

        internal GeneralCodes InitFromDDM()
        {
            // Runs the base walk over the DD's SEQUENCE entries with this applet.
            return this.InitFromDDM("SEQUENCE", this.objAppletReference);
        }
        ViewResult IView.Destroy()
        {
            // Nothing is displayed for this view; Destroy, Hide and Show only return OK.
            return ViewResult.OK;
        }

        ViewResult IView.Hide()
        {
            return ViewResult.OK;
        }

        ViewResult IView.NotifyChanged(int lAppletItemHandle, bool bShadowValue, int lStateInfo, int lUserlong)
        {
            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State: inside IView.NotifyChanged");
            GeneralCodes genRetCode = GeneralCodes.OK;
            // Notifications for write-protected or inaccessible items are ignored and answered
            // with OK.
            if ((lStateInfo & ((int)AppletItemState.VS_WRITE_PROTECTED | (int)AppletItemState.VS_NOT_ACCESSIBLE)) == 0)
            {
                // The bits under UL_SQM_SELFNOTIFY tell the kind of registration; for sequence
                // control, the bits under UL_IDX_MASK give the index of the sequence that
                // registered.
                switch (lUserlong & AppletHelper.UL_SQM_SELFNOTIFY)
                {
                    case AppletHelper.UL_SQM_SEQUENCE_CONTROL:
                        AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State: inside switch case AppletHelper.UL_SQM_SEQUENCE_CONTROL");
                        //Fwd to the above notify function
                        genRetCode = this.lstSequenceItems[lUserlong & AppletHelper.UL_IDX_MASK].Notify(this.objAppletReference, lAppletItemHandle, lUserlong);
                        if (genRetCode != GeneralCodes.OK)
                            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.AlarmMinor, "return value is not correct for Handle " + lAppletItemHandle.ToString(this.objAppItemManager.objCulture) + " UL_SQM_SEQUENCE_CONTROL");
                        // The active sequence is searched again after every control notification.
                        this.intActiveSequenceIdx = this.SearchActiveSequenceHandle(false);
                        break;
                    case AppletHelper.UL_SQM_RECORD_STATE:
                        AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State: send reorcd state to sequence");
                        if (this.intActiveSequenceIdx > 0)
                        {
                            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.InfoLevel3, "Queue State: send reorcd state to sequence call notify");
                            // The notified sequence's index is kept, so the READY check below
                            // looks at that sequence even if the cached index changes during
                            // Notify.
                            int intSeqIdx = this.intActiveSequenceIdx;
                            genRetCode = this.lstSequenceItems[this.intActiveSequenceIdx].Notify(this.objAppletReference, lAppletItemHandle, lUserlong);
                            if (genRetCode != GeneralCodes.OK)
                                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(this.strComponentName, Severity.AlarmMinor, "return value is not correct for Handle " + lAppletItemHandle.ToString(this.objAppItemManager.objCulture) + " UL_SQM_SEQUENCE_CONTROL");
                            // Once the notified sequence is back to READY, another active one is
                            // searched for; otherwise the cached index stays.
                            if (this.lstSequenceItems[intSeqIdx].GetSequenceState() == (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY)
                                this.intActiveSequenceIdx = this.SearchActiveSequenceHandle(false);
                        }
                        break;
                    default:
                        break;

                }
            }
            // Only AlarmCritical maps to an error result; other failures were only logged.
            if (genRetCode == GeneralCodes.AlarmCritical)
                return ViewResult.ERROR;
            else
                return ViewResult.OK;
        }
        ViewResult IView.SetAppletItemManagRef(int lViewHandle, IAppletItemManager clsAppletIItemManager)
        {
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(this.strComponentName, Severity.InfoLevel2, "ViewHandle for SequenceManger is " + lViewHandle.ToString(this.objAppItemManager.objCulture));
            // Handle assigned by the applet item manager's RegisterView; SecondInit registers on
            // the record state items under it.
            this.intViewHandle = lViewHandle;
            return ViewResult.OK;
        }

        ViewResult IView.Show()
        {
            return ViewResult.OK;
        }

        RecSeqStatus ISequence.AddRecordsToSequence(string sequenceName, List<string> recordNames, SequenceType seqType)
        {
            int seqIndex = 0;
            SequenceC seq = null;
            List<string> recNames;
            RecSeqStatus status = RecSeqStatus.StatusOk;
            lock (strArrLock)
            {
                try
                {
                    // A null list or an empty name is rejected before anything else.
                    if (recordNames == null || string.IsNullOrEmpty(sequenceName))
                            return RecSeqStatus.InvalidInput;
                    // The record manager may drop names it doesn't accept and set status. A list
                    // it sets to null means no usable record, and InvalidRecord is returned.
                    objAppletReference.RecordManagerInstance.CheckAndRemoveInvalidRecords(seqType, ref recordNames, ref status);
                    if (recordNames == null)
                            return RecSeqStatus.InvalidRecord;

                    // The index check covers unknown names, because FindItem returns OK for them.
                    if (FindItem(sequenceName, out seqIndex) != GeneralCodes.OK || seqIndex < 0)
                        return RecSeqStatus.DoesnotExist;
                    seq = this.lstSequenceItems[seqIndex];

                    // Record lists change only while the sequence is READY.
                    if (seq.GetSequenceState() != (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY)
                        return RecSeqStatus.NotReady;
                    
                    //Add Records in Seq
                    recNames = new List<string>(seq.strArrRecordNames.Length);
                    recNames.AddRange(seq.strArrRecordNames);

                    // Existing order is kept, new names are appended and duplicates skipped: [A,
                    // B] plus [B, C] gives [A, B, C].
                    foreach (string name in recordNames)
                    {
                        if (!recNames.Contains(name))
                                recNames.Add(name);
                    }
                    seq.strArrRecordNames = recNames.ToArray();

                    // The status from the record check, which may report that records were
                    // removed.
                    return status;
                }
                catch (Exception e)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.AlarmCritical, e.Message + "\t" + e.StackTrace);
                    return RecSeqStatus.InternalError;
                }
            }
        }

        RecSeqStatus ISequence.RemoveRecordsOfSequence(string sequenceName, List<string> recordNames)
        {
            int seqIndex = 0;
            SequenceC seq = null;
            List<string> recNames;
            lock (strArrLock)
            {
                try
                {
                    if (recordNames == null || string.IsNullOrEmpty(sequenceName))
                            return RecSeqStatus.InvalidInput;
                    if (FindItem(sequenceName, out seqIndex) != GeneralCodes.OK || seqIndex < 0)
                            return RecSeqStatus.DoesnotExist;
                    // No record check here, unlike the add path; names not in the sequence are
                    // skipped.
                    seq = this.lstSequenceItems[seqIndex];

                    if (seq.GetSequenceState() != (int)SequenceHw.StateMachine.SEQUENCE_STATE_READY)
                            return RecSeqStatus.NotReady;

                    //Remove Records in Seq
                    recNames = new List<string>(seq.strArrRecordNames.Length);
                    recNames.AddRange(seq.strArrRecordNames);

                    // List.Remove drops the first occurrence only: [A, B, C] minus [B, D] gives
                    // [A, C].
                    foreach (string name in recordNames)
                    {
                        if (recNames.Contains(name))
                            recNames.Remove(name);
                    }
                    seq.strArrRecordNames = recNames.ToArray();

                    return RecSeqStatus.StatusOk;
                }
                catch (Exception e)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.AlarmCritical, e.Message + "\t" + e.StackTrace);
                    return RecSeqStatus.InternalError;
                }
            }
            
        }

        RecSeqStatus ISequence.GetAllRecordsOfSequence(string sequenceName, out List<string> recordNames)
        {
            int seqIndex = 0;
            SequenceC seq;
            lock (strArrLock)
            {
                try
                {
                    // Cleared first, so every early return leaves the out list null.
                    recordNames = null;
                    if (string.IsNullOrEmpty(sequenceName))
                        return RecSeqStatus.InvalidInput;

                    if (FindItem(sequenceName, out seqIndex) != GeneralCodes.OK || seqIndex < 0)
                        return RecSeqStatus.DoesnotExist;
                    seq = lstSequenceItems[seqIndex];

                    // Returns a copy, in any sequence state, so changing it doesn't change the
                    // sequence.
                    recordNames = new List<string>(seq.strArrRecordNames.Length);
                    recordNames.AddRange(seq.strArrRecordNames);
                    return RecSeqStatus.StatusOk;
                }
                catch (Exception e)
                {
                    recordNames = null;
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.AlarmCritical, e.Message + "\t" + e.StackTrace);
                    return RecSeqStatus.InternalError;
                }
            }
        }
    }
}
