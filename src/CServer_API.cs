/*
 * Manages the device's records, connects them to a CServer client, and turns record notifications
 * into read and write requests. Replies come back through ICServerResponse callbacks. Records are
 * kept in a list that starts with an initial Record at index 0, and dictionaries map names and
 * applet items to list indices. A private applet item holds the connection state; SetConnectState
 * writes it and switches cyclic polling to match. A one-second System.Timers.Timer drives
 * SortPollList, which keeps RequestType entries ordered by next due time and sends the earliest
 * due record through NotifyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

using System.Timers;

namespace DRAVEVIO.DTM500.Library
{

  /// <summary>
  /// Serves as the view for record notifications and as the sink for CServer callbacks.
  /// AppletInstance, AppItemManager and the CServer should be set, and InitFromDDM should have run,
  /// before Connect or cyclic polling. Those paths use the applet, the item manager and the two
  /// handles that SecondInit looks up.
  /// </summary>
  internal class RecordManager :
      Manager,    // Abstract class for manager
      ICServerResponse, // Interface with callback functions from CServerAPI.dll
      IView,
      IDisposable
  {
    #region Constants
    /// <summary>
    /// Reason codes compared with bytReason in DisConnectIndication. Only CSV_E_TIMEOUT and
    /// CSV_E_COM_FAILED write an error text and force a reset of the records.
    /// </summary>
    private const int CSV_E_DISCONNECTED = 1;
    private const int CSV_E_TIMEOUT = 2;
    private const int CSV_E_CSV_USER = 3;
    private const int CSV_E_COM_FAILED = 4;

    /// <summary>
    /// States of the cached reply in objResponseType.bytRespType: none, a read reply or a write
    /// reply. NotifyChanged consumes a cached reply only when its type matches the request, then
    /// resets it to CONST_NO_RESP.
    /// </summary>
    private const byte CONST_NO_RESP = 0;
    private const byte CONST_READ_RESP = 1;
    private const byte CONST_WRITE_RESP = 2;
    /// <summary>
    /// Seconds in one day. Poll times are seconds since midnight, so at each rollover every stored
    /// time moves down by this amount. A last-update time below minus this value marks an entry
    /// that has never been sent.
    /// </summary>
    private const int MAX_TIMER_VAL = 86400;
    /// <summary>
    /// Texts written into the communication-error applet item by DisConnectIndication.
    /// </summary>
    private const string TIMEOUTERROR = "CSV_E_TIMEOUT";
    private const string COMFAILED = "CSV_E_COM_FAILED";
    /// <summary>
    /// Priority given to every record when SetConnectState resets the records' applet items to
    /// Idle.
    /// </summary>
    internal const int DEFAULT_PRIORITY = 10;
    private const int PRIORITY_2 = 2;
    private const int PRIORITY_3 = 3;
    private const int PRIORITY_4 = 4;
    private const int DIFF_FACTOR_PRIORITY_2_PRIORITY_3 = -3;
    private const int DIFF_FACTOR_PRIORITY_2_PRIORITY_4 = -6;
    private const int DIFF_FACTOR_PRIORITY_2_PRIORITY_DEFAULT = -8;
    private const int DIFF_FACTOR_PRIORITY_3_PRIORITY_4 = -2;
    private const int DIFF_FACTOR_PRIORITY_3_PRIORITY_DEFAULT = -4;
    private const int DIFF_FACTOR_PRIORITY_4_DEFAULT = -2;
    /// <summary>
    /// XPath of an optional delay, in milliseconds, that is read before each cyclic send. A missing
    /// node, a value of zero or less, an unparsable value or an unreadable file all mean no delay.
    /// </summary>
    private const string XPATH_CYCLIC_DELAY = "/ABBDTM500Config/Cyclic_delay";
    #endregion

    /// <summary>
    /// Reference of type Applet class
    /// </summary>
    private Applet objAppletRef;
    /// <summary>
    /// list of CSV keys
    /// </summary>
    private string[] strArrCSV_KeyParamList;
    /// <summary>
    /// ResponseType object
    /// </summary>
    private ResponseType objResponseType;
    /// <summary>
    /// List of Records
    /// </summary>
    private List<Record> lstRecords;
    /// <summary>
    /// Handles of the private applet items for the communication-error text and the connection
    /// state. Both are looked up in SecondInit and used by every connect, disconnect and state
    /// change.
    /// </summary>
    private int intCommErrorApplItmHandle;
    private int intConnectStateApplItmHandle;
    /// <summary>
    /// Cyclic poll list, ordered by next due time with the earliest entry at index 0. It is also
    /// the lock object that serialises timer callbacks with timer creation and disposal.
    /// </summary>
    private List<RequestType> lstTimedRequests;
    /// <summary>
    /// Created and disposed repeatedly by TimerOp, EnableTimer and SetCyclicRequestForAppletItem.
    /// Null means polling is off, and TimerCallback then returns at once.
    /// </summary>
    private System.Timers.Timer objTimer;
    /// <summary>
    /// View handle received through IView.SetAppletItemManagRef and passed to every record in
    /// SecondInit.
    /// </summary>
    private int intViewHandle;
    /// <summary>
    /// Seconds since midnight at the previous poll. SetCyclicRequestForAppletItem sets it above
    /// MAX_TIMER_VAL so the next SortPollList recalculates the interval and shifts all stored
    /// times.
    /// </summary>
    private double dblOldTime;
    private string strComponentName = "DTGSVApplet - RecordManager";
    /// <summary>
    /// Locale identifier giving the culture used to upper-case record names, so FindItem, the
    /// indexer and AddOneEntryToEnd all build keys the same way.
    /// </summary>
    private int intCountryCode = 1033;
    /// <summary>
    /// Maps a CServer transaction number to the index of the record that sent the request. An entry
    /// lives from acceptance of the request until its reply is routed.
    /// </summary>
    private Dictionary<int, int> objDictRunningRequests;
    private ICServerRequest objICServerRequest;


    /// <summary>
    /// Upper-cased record name to list index. Filled by AddOneEntryToEnd and the indexer setter,
    /// searched by FindItem.
    /// </summary>
    private Dictionary<string, int> objDictHandleNameCol;

    /// <summary>
    /// Applet item name to record index, compared without regard to case. The first mapping added
    /// for a name is kept.
    /// </summary>
    private Dictionary<string, int> objReadRecordForAppletItem = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

    private AppletItemManager objAppItemManager;
    private IExposed objExposed;

    /// <summary>
    /// Heartbeat poll entry, built once from the record mapped to the TAG applet item and queued
    /// only into an empty poll list.
    /// </summary>
    private RequestType _tagRequestType = null;

    #region Private functions for this class

    /// <summary>
    /// Parameterized constructor
    /// </summary>
    /// <param name="exposed"></param>
    internal RecordManager(IExposed exposed)
    {
      objExposed = exposed;
      lstRecords = new List<Record>();
      // DDM records start at index 1 because of this initial entry. NotifyChanged acts only on
      // indices above 0, so this record is never sent to the bus.
      lstRecords.Add(new Record());
      objDictHandleNameCol = new Dictionary<string, int>();
      lstTimedRequests = new List<RequestType>();
      objResponseType = new ResponseType();
      objDictRunningRequests = new Dictionary<int, int>();
    }

    /// <summary>
    /// Set this before AddOneEntryToEnd, because every new record receives this manager before its
    /// DDM initialisation.
    /// </summary>
    internal AppletItemManager AppItemManager
    {
      set
      {
        objAppItemManager = value;
      }
    }

    /// <summary>
    /// public method to FindItem and implementing abstract operation
    /// </summary>
    internal override GeneralCodes FindItem(string sItemName, out int iIndex)
    {
      // The name is upper-cased with the same culture used when keys were stored, so the match
      // ignores case. An unknown name still returns S_OK with iIndex set to INVALID_HANDLE, so
      // callers must test the index, not the return code.
      iIndex = AppletHelper.INVALID_HANDLE;
      try
      {
        if (!objDictHandleNameCol.TryGetValue(sItemName.ToUpper(new CultureInfo(intCountryCode)), out iIndex))
          iIndex = AppletHelper.INVALID_HANDLE;
        return GeneralCodes.S_OK;
      }
      catch (ArgumentNullException exArgNullExp)
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exArgNullExp.Message + exArgNullExp.StackTrace);
        return GeneralCodes.E_FAIL;
      }
    }

    /// <summary>
    /// Destroys or uninitializes list of Objects created in heap
    /// </summary>
    internal override void Destroy()
    {
      // Dropping the CServer sets the state to NotConnected and removes this client when one is
      // set. Through SetConnectState this also turns cyclic polling off before the records are
      // cleared.
      SetCServer(null);
      lstRecords.Clear();
      if (objTimer != null) objTimer.Dispose();
    }

    /// <summary>
    /// Gets and Sets the IItem objects for an specified index
    /// </summary>
    internal override IItem this[int iIndex]
    {
      get
      {
        return lstRecords[iIndex];
      }

      set
      {
        // The cast requires a Record. The name key is assigned rather than added, so a name
        // already present is remapped to this index without an exception.
        lstRecords[iIndex] = (Record)value;
        objDictHandleNameCol[value.ItemName.ToUpper(new CultureInfo(intCountryCode))] = iIndex;
      }
    }

    /// <summary>
    /// Gets the number of records in List of Record Objects
    /// </summary>
    internal override int ItemCount
    {
      get
      {
        return lstRecords.Count;
      }
    }

    /// <summary>
    /// Set the applet instance
    /// </summary>
    internal override Applet AppletInstance
    {
      set
      {
        // Registers this object as a view with the applet's item manager. A null applet only
        // clears the reference.
        objAppletRef = value;
        if (objAppletRef != null)
          objAppletRef.AppletItemManagerInstance.fncRegisterView(this);
      }
    }

    internal override GeneralCodes AddOneEntryToEnd(int iDdmHandle)
    {
      try
      {
        // The item manager is handed over before InitFromDDM runs. The DDM result is returned even
        // on failure, because the record is appended either way.
        IItem csClass = new Record();
        ((Record)csClass).AppItemManager = objAppItemManager;
        GeneralCodes eRet = csClass.InitFromDDM(iDdmHandle);
        lstRecords.Add((Record)csClass);
        String szKey = csClass.ItemName.ToUpper(new CultureInfo(intCountryCode));
        // The new index is Count - 1 after the append, so the first DDM record gets 1. A duplicate
        // name makes Add throw ArgumentException, which returns E_FAIL while the list has already
        // grown by one.
        objDictHandleNameCol.Add(szKey, lstRecords.Count - 1);
        return eRet;
      }
      catch (NullReferenceException exNullRefExp)
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exNullRefExp.Message + exNullRefExp.StackTrace);
        return GeneralCodes.E_FAIL;
      }
      catch (ArgumentNullException exArgNullExp)
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exArgNullExp.Message + exArgNullExp.StackTrace);
        return GeneralCodes.E_FAIL;
      }
      catch (ArgumentException exArgExp)
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exArgExp.Message + exArgExp.StackTrace);
        return GeneralCodes.E_FAIL;
      }
    }

    /// <summary>
    /// Gives each record its list index, the view handle and the applet, stopping at the first
    /// record that fails. It then looks up the connection-state and communication-error items that
    /// every later state change depends on.
    /// </summary>
    internal override GeneralCodes SecondInit()
    {
      bool bExists = false;
      GeneralCodes eRet = GeneralCodes.E_FAIL;
      int iRecIndex = 0;
      foreach (Record objRec in lstRecords)
      {
        try
        {
          // iRecIndex++ passes each record's position in lstRecords, so the initial record gets 0
          // and the first DDM record gets 1.
          eRet = ((IItem)objRec).SecondInit(iRecIndex++, intViewHandle, objAppletRef);
        }
        catch (System.NullReferenceException)
        {
          eRet = GeneralCodes.E_FAIL;
        }
      if (eRet != GeneralCodes.S_OK)
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, "Not able to perform SecondInit for " + ((IItem)objRec).ItemName);
        return GeneralCodes.E_FAIL;
      }
    }
    // Only the return code decides success here; bExists is not examined.
    eRet = objAppItemManager.FindItemByName("&&private&&Connect", out intConnectStateApplItmHandle, ref bExists);
    if (eRet != GeneralCodes.S_OK)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Not able to Get the handle for PRIV_APPLETITEM_CONNECT");
      return GeneralCodes.E_FAIL;
    }
    eRet = objAppItemManager.FindItemByName("&&private&&CommErrorCause", out intCommErrorApplItmHandle, ref bExists);
    if (eRet != GeneralCodes.S_OK)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Not able to Get the handle for PRIV_APPLETITEM_COMM_ERR_CAUSE");
      return GeneralCodes.E_FAIL;
    }
    return eRet;
  }

  internal GeneralCodes InitFromDDM()
  {
    GeneralCodes eRet = GeneralCodes.S_FALSE;
    // Runs the inherited initialisation for the RECORD item type, then SecondInit. Either failure
    // is logged and returns E_FAIL.
    eRet = InitFromDDM("RECORD", objAppletRef);
    if (eRet != GeneralCodes.S_OK)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Not able to Initialize the Records");
      return GeneralCodes.E_FAIL;
    }
    if (eRet == GeneralCodes.S_OK)
      eRet = SecondInit();
    if (eRet != GeneralCodes.S_OK)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Not able to do the second Initialization for Records");
      return GeneralCodes.E_FAIL;
    }
    return eRet;
  }

  /// <summary>
  /// Boolean variable to enable cyclic calls
  /// </summary>
  internal bool CyclicEnable
  {
    // A true value with entries queued first makes sure a timer exists. When a timer exists,
    // polling stays on only if the connection-state item reads Connected and no sequence is
    // active; otherwise TimerOp disposes the timer. With no timer and no entries, nothing changes.
    set
    {
      int intOpState = 0;

      bool enable = value;

      if (lstTimedRequests.Count > 0 & value)
      {
        // *** Start the timer
        TimerOp = true;
      }

      if (objTimer != null)
      {
        if (enable)
        {
          objAppletRef.AppletItemManagerInstance.GetUIntValue(intConnectStateApplItmHandle, ref intOpState);
          enable = ((int)RecordState.Connected == intOpState);
          // Polling stays on only when SearchActiveSequenceHandle(true) returns zero or less. For
          // example, a returned handle of 3 gives enable = false, and the timer created above is
          // disposed again.
          if (enable) enable = (0 >= objAppletRef.SequenceManagerInstance.SearchActiveSequenceHandle(true));
          else AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "CyclicEnable- State is not Connected");
        }
        else
        {
          AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "CyclicEnable- " + enable.ToString(objAppItemManager.objCulture));
        }

        TimerOp = enable;
      }
    }
  }

  /// <summary>
  /// Returns the List index of Record corresponding to item
  /// </summary>
  /// <param name="sAppletItemName"></param>
  /// <returns></returns>
  internal int ReadRecordForAppletItem(string sAppletItemName)
  {
    try
    {
      // Returns -1 for an unknown name. The dictionary ignores case, so TAG and tag find the same
      // entry.
      if (objReadRecordForAppletItem.ContainsKey(sAppletItemName))
        return objReadRecordForAppletItem[sAppletItemName];
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_DETAILED, "ReadRecordForAppletItem- Item is not found " + sAppletItemName);
      return -1;
    }
    catch (ArgumentNullException exArgNullExp)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exArgNullExp.Message + "\n" + exArgNullExp.StackTrace);
      return -1;
    }
  }

  internal void StartCyclicRequest(bool startCyclic)
  {
    // True queues the heartbeat, which only takes effect on an empty poll list. False leaves the
    // poll list alone and flushes the CServer queue.
    if (startCyclic)
    {
      CreateHeartbeatAndAddIntoCyclicList();
    }
    else
    {
      FlushCServerQueue();
    }
  }

  internal GeneralCodes FlushCServerQueue()
  {
    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "Queue State:FlushCServerQueue called from sequence manager");
    // Returns the CServer's own result, or E_FAIL when no CServer is set.
    if (objICServerRequest != null)
    {
      return objICServerRequest.FlushCServerQueue();
    }
    else
    {
      AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "Queue State:FlushCServerQueue- Instance of ICServerRequest is null");
      return GeneralCodes.E_FAIL;
    }
  }

  internal GeneralCodes SetCServer(ICServerRequest objCServer)
  {
    GeneralCodes eRet = GeneralCodes.E_FAIL;
    // Passing the same instance changes nothing and returns E_FAIL. strArrCSV_KeyParamList is
    // handed to AddClient by ref and assigned nowhere else in this class, yet Connect and
    // ConnectResponse index into it.
    if (objICServerRequest != objCServer)
    {
      // Setting NotConnected first also turns polling off through CyclicEnable before the client
      // link changes.
      SetConnectState(RecordState.NotConnected);
      if (objICServerRequest != null)
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_NOTICE, "SetCServer- New instance so Removing all request");
        eRet = objICServerRequest.RemoveClient();
        objICServerRequest = null;
      }
      objICServerRequest = objCServer;
      if (objICServerRequest != null)
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_NOTICE, "SetCServer- New instance Adding clients");
        eRet = objICServerRequest.AddClient(this, ref strArrCSV_KeyParamList);
      }
      else
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "SetCServer- Null is passed");
      }
    }
    else
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "SetCServer- Same Instance Nothing to worry");
    }
    return eRet;
  }

  internal GeneralCodes Disconnect()
  {
    // Sets Disconnecting and clears the error text before the request. On success the state stays
    // Disconnecting; the DisConnectResponse and DisConnectIndication callbacks set NotConnected.
    // On failure, or with no CServer, NotConnected is set here.
    SetConnectState(RecordState.Disconnecting);
    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "DisConnect- Starting DisConnect ...");
    GeneralCodes eRet = GeneralCodes.E_FAIL;
    eRet = objAppItemManager.PutString(intCommErrorApplItmHandle, "", false, true);
    // *** Disconnect from the CServerInterface.dll
    if (objICServerRequest != null)
      eRet = objICServerRequest.DisConnectRequest();
    else
      eRet = GeneralCodes.E_CSV_NOT_AVAILABLE;

    if (eRet != GeneralCodes.S_OK)
      SetConnectState(RecordState.NotConnected);

    // Afterwards the private CurrentSource item, if it exists, is forced to 1 when it holds
    // another value. This does not affect the returned code.
    int hCurSource = 0;
    ((IAppletItemManager)objAppItemManager).GetItemHandle("&&private&&CurrentSource", out hCurSource);
    if (hCurSource > 0)
    {
      int intCurrentState = 0;
      objAppItemManager.GetUIntIntern(hCurSource, ref intCurrentState, AccessIdx.VALUE_IDX, true);
      if (intCurrentState != 1)
        objAppItemManager.PutUInt(hCurSource, 1, false, true, true);
    }
    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "DisConnect- Return value is " + eRet.ToString());
    return eRet;
  }

  internal GeneralCodes Connect()
  {
    bool bExists = false;
    int intCurrentState = 0;
    GeneralCodes eRet = objAppItemManager.GetUIntIntern(intConnectStateApplItmHandle, ref intCurrentState, AccessIdx.VALUE_IDX, true);
    // *** Remove a possible previous connect error message
    eRet = objAppItemManager.PutString(intCommErrorApplItmHandle, string.Empty, false, true);
    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "Connect- Starting Connect ...");
    // Clearing the error text and setting Connecting before the request means any non-S_OK result
    // at the end falls back to NotConnected.
    SetConnectState(RecordState.Connecting);

    if (objICServerRequest != null)
    {
      // intCurrentState is reused here to receive the address item's handle.
      eRet = objAppItemManager.FindItemByName("&&private_PM&&Address", out intCurrentState, ref bExists);
      if (bExists)
      {
        string szAddress = string.Empty;
        eRet = objAppletRef.AppletItemManagerInstance.fncGetStringValue(intCurrentState, ref szAddress);
        if (eRet == GeneralCodes.S_OK)
        {
          // Builds values parallel to the key-name list: each name is resolved through the DD
          // manager, so value i belongs to key name i.
          string[] strArrCsvKeyParamValues = new string[strArrCSV_KeyParamList.Length];
          int iCsvParams = 0;
          for (iCsvParams = 0; iCsvParams < strArrCSV_KeyParamList.Length; iCsvParams++)
          {
            string sVal;
            eRet = objAppItemManager.DDManagInstance.GetGeneralString(strArrCSV_KeyParamList[iCsvParams], out sVal);
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "Connect- Creating Device-Inof object:: " + sVal);
            strArrCsvKeyParamValues[iCsvParams] = sVal;
          }
          AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "Connect- Starting Connect Request ");
          eRet = objICServerRequest.ConnectRequest(szAddress, strArrCsvKeyParamValues);
        }
      }
    }
    else
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "Connect- Stopped Connect as CServer is not available ");
      eRet = GeneralCodes.E_CSV_NOT_AVAILABLE;
    }
    // If the address item does not exist, no request is sent and eRet keeps the lookup result, so
    // the state is reset only when that lookup failed.
    if (eRet != GeneralCodes.S_OK)
      SetConnectState(RecordState.NotConnected);
    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "Connect- Return value is " + eRet.ToString());
    return eRet;
  }

  internal GeneralCodes MenuSetBusAddress()
  {
    // Forwards to the CServer, or returns E_CSV_NOT_AVAILABLE when none is set.
    if (objICServerRequest != null)
      return objICServerRequest.MenuSetBusAddr();
    else
      return GeneralCodes.E_CSV_NOT_AVAILABLE;
  }

  internal void SetCyclicRequestForAppletItem(string sAppletItemName)
  {
    // The lock covers the whole body, so a running TimerCallback finishes first. The nested locks
    // taken through CyclicEnable and TimerOp run on the same thread and re-enter.
    lock (lstTimedRequests)
    try
    {
      RequestType strtRequest = new RequestType();
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "SetCyclicRequestForAppletItem- Setting the Cyclic Request for: " + sAppletItemName);
      int iRecIndex = ReadRecordForAppletItem(sAppletItemName);
      if (iRecIndex >= 0 && iRecIndex < lstRecords.Count)
      {
        int iOldUpdateTime = lstRecords[iRecIndex].UpdateInterval;
        // A failed recalculation is only logged; the comparison below then works with whatever
        // interval the record holds.
        GeneralCodes ret = lstRecords[iRecIndex].CalculateNewCyclicTime(objAppletRef);
        if (ret != GeneralCodes.S_OK)
        {
          AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "SetCyclicRequestForAppletItem- Not able to calculate New cycle time");
        }
        if (iOldUpdateTime != lstRecords[iRecIndex].UpdateInterval)
        {
          // Turning cyclics off disposes any existing timer, so the code further down creates a
          // fresh one-second timer.
          CyclicEnable = false;
          IItem csRecord = lstRecords[iRecIndex];
          strtRequest.iRecordControlHandle = iRecIndex;
          bool bExists = false;
          objAppItemManager.FindItemByName("&&Record_State&&" + csRecord.ItemName, out strtRequest.iRecordStateHandle, ref bExists);

          // Removes at most one existing entry for the same record, scanning from the end.
          for (int idx = lstTimedRequests.Count - 1; idx >= 0; --idx)
          {
            if (lstTimedRequests[idx].iRecordControlHandle == strtRequest.iRecordControlHandle)
            {
              lstTimedRequests.RemoveAt(idx);
              break;
            }
          }
          strtRequest.iCycleTime = lstRecords[iRecIndex].UpdateInterval;
          strtRequest.intPriority = lstRecords[iRecIndex].Priority;
          // -86500 lies below -MAX_TIMER_VAL, marking the entry as never sent. Added to any cycle
          // shorter than a day it stays below every time of day, so the entry is due at the next
          // poll.
          strtRequest.dblLastUpdateTime = -86500;
          // A cycle time of zero or less takes the record out of cyclic polling: its old entry was
          // deleted above and no new one is added.
          if (strtRequest.iCycleTime > 0)
          {
            if (lstTimedRequests.Count > 0)
            {
              int iIndex = 0;
              // New entries go after other never-sent entries and before the first entry that has
              // been sent. For example, with times [-86500, -86500, 3600] the loop skips two
              // entries and inserts at index 2, so the new record is sent third.
              while (iIndex < lstTimedRequests.Count)
              {
                if (lstTimedRequests[iIndex].dblLastUpdateTime < -MAX_TIMER_VAL)
                  iIndex++;
                else
                {
                  lstTimedRequests.Insert(iIndex, strtRequest);
                  break;
                }
              }
              // Reached only when every entry is a never-sent one; both branches then append at
              // the end.
              if (iIndex == lstTimedRequests.Count)
              {
                if (lstTimedRequests[iIndex - 1].dblLastUpdateTime < -MAX_TIMER_VAL)
                  lstTimedRequests.Add(strtRequest);
                else
                  lstTimedRequests.Insert(iIndex, strtRequest);
              }
            }
            else
            {
              lstTimedRequests.Add(strtRequest);
            }
          }
          // A value above MAX_TIMER_VAL forces the next SortPollList to recalculate the interval
          // from the current cycle times.
          dblOldTime = MAX_TIMER_VAL + 1000;
          if (lstTimedRequests.Count > 0)
          {
            if (objTimer == null)
            {
              objTimer = new System.Timers.Timer();
              objTimer.Interval = 1000;
              objTimer.Elapsed += new ElapsedEventHandler(TimerCallback);
              objTimer.Start();
              // Checks the connection again: if the state is not Connected or a sequence is
              // active, the new timer is disposed at once.
              CyclicEnable = true;
            }
          }
        }
        else
        {
          // Unchanged cycle time: polling restarts only if the record was already cyclic and
          // entries exist. A stopped timer starts again without recalculating its interval.
          if (iOldUpdateTime > 0 && lstTimedRequests.Count > 0)
          {
            if (objTimer == null)
            {
              objTimer = new System.Timers.Timer();
              objTimer.Interval = 1000;
              objTimer.Elapsed += new ElapsedEventHandler(TimerCallback);
              objTimer.Start();
            }
            else
              if (!objTimer.Enabled)
                objTimer.Start();
          }
        }
      }
      else
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_NOTICE, "SetCyclicRequestForAppletItem- Handle is not proper");
      }
    }
    catch (NullReferenceException exNullRefExp)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exNullRefExp.Message + "\n" + exNullRefExp.StackTrace);
    }
    catch (ArgumentOutOfRangeException exArgOutofRangeExp)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exArgOutofRangeExp.Message + "\n" + exArgOutofRangeExp.StackTrace);
    }
  }
  private void ActivateHeartbeat()
  {
    // The heartbeat is queued only into an empty list. Entries added later can sit beside it,
    // which IgnoreHeartbeatWhileOtherCyclicInProgress accounts for.
    if (lstTimedRequests.Count <= 0)
    {
      lstTimedRequests.Add(_tagRequestType);
    }
  }
  private void CreateHeartbeatAndAddIntoCyclicList()
  {
    if (_tagRequestType != null)
    {
      ActivateHeartbeat();
    }
    else
    {
      // Built once from the record mapped to TAG, copying its cycle time and priority and marking
      // it never sent. With no TAG mapping, the entry keeps default fields (record index 0, cycle
      // time 0) and is queued anyway; NotifyChanged ignores index 0.
      _tagRequestType = new RequestType();
      int index = 0;
      string lookUpKey = "";
      if (objReadRecordForAppletItem.ContainsKey("TAG"))
      {
        lookUpKey = "TAG";
      }
      if (objReadRecordForAppletItem.ContainsKey("tag"))
      {
        lookUpKey = "tag";
      }
      if (objReadRecordForAppletItem.ContainsKey("TAG") || objReadRecordForAppletItem.ContainsKey("tag"))
      {
        index = this.objReadRecordForAppletItem[lookUpKey];
        IItem csRecord = lstRecords[index];
        _tagRequestType.iRecordControlHandle = index;
        bool fFound = false;
        objAppItemManager.FindItemByName("&&Record_State&&" + csRecord.ItemName, out _tagRequestType.iRecordStateHandle, ref fFound);
        _tagRequestType.iCycleTime = lstRecords[index].UpdateInterval;
        _tagRequestType.intPriority = lstRecords[index].Priority;
        _tagRequestType.dblLastUpdateTime = -86500;
      }
      ActivateHeartbeat();
    }
  }
  /// <summary>
  /// for enabling timer
  /// </summary>
  internal bool TimerOp
  {
    set
    {
      // False stops, disposes and clears the timer. True creates a one-second timer only when none
      // exists, leaving an existing timer's interval and state unchanged.
      lock (lstTimedRequests)
      if (value == false)
      {
        if (objTimer != null)
        {
          objTimer.Stop();
          // Clean up
          objTimer.Dispose();
          objTimer = null;
        }
      }
      else
      {
        if (objTimer == null)
        {
          // *** Create new timer with interval 1s
          objTimer = new System.Timers.Timer();
          objTimer.Interval = 1000;
          objTimer.Elapsed += new ElapsedEventHandler(TimerCallback);
          objTimer.Start();
        }
      }
    }
  }
  internal int RunningCyclics
  {
    get
    {
      // Counts poll entries whose record-state item is non-zero, and returns 0 with no timer. The
      // timer is disposed during the count; if it was enabled, a new one-second timer replaces it,
      // dropping any interval set by SortPollList. Returns -1 when the final connection-state read
      // fails or an exception occurs.
      try
      {
        int iCount = 0;
        int iOpState = 0;
        GeneralCodes eRet = GeneralCodes.E_FAIL;
        int iCntRunning = 0;
        if (objTimer != null)
        {
          bool bCyclicEnabled = objTimer.Enabled;
          TimerOp = false;
          for (iCount = 0; iCount < lstTimedRequests.Count; iCount++)
          {
            eRet = objAppletRef.AppletItemManagerInstance.GetUIntValue(lstTimedRequests[iCount].iRecordStateHandle, ref iOpState);
            if (iOpState != 0)
              iCntRunning++;
          }
          bool bConnected = false;
          eRet = objAppletRef.AppletItemManagerInstance.fncGetBooleanValue(intConnectStateApplItmHandle, ref bConnected);
          TimerOp = bCyclicEnabled;
        }
        else
        {
          AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "RunningCyclics- Timer is null");
          return 0;
        }
        if (eRet != GeneralCodes.S_OK)
          return -1;
        return iCntRunning;
      }
      catch (NullReferenceException exNullRefExp)
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exNullRefExp.Message + "\n" + exNullRefExp.StackTrace);
        return -1;
      }
      catch (ArgumentOutOfRangeException exArgOutOfRangeExp)
      {
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exArgOutOfRangeExp.Message + "\n" + exArgOutOfRangeExp.StackTrace);
        return -1;
      }
    }
  }

  internal GeneralCodes AddReadRecordToAppletItem(string sAppletItemName, int iRecordIndex)
  {
    try
    {
      // The first index registered for a name wins; a later call with the same name in any case
      // returns S_OK and changes nothing. A null name returns E_CAO_NAME_INVALID.
      if (!objReadRecordForAppletItem.ContainsKey(sAppletItemName))
        objReadRecordForAppletItem.Add(sAppletItemName, iRecordIndex);
      return GeneralCodes.S_OK;
    }
    catch (ArgumentNullException exArgNullExp)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exArgNullExp.Message + "\n" + exArgNullExp.StackTrace);
      return GeneralCodes.E_CAO_NAME_INVALID;
    }
    catch (ArgumentException exArgExp)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exArgExp.Message + "\n" + exArgExp.StackTrace);
      return GeneralCodes.E_CAO_NAME_INVALID;
    }
  }

  #endregion

    #region Private sub routines for QServerManger

  private GeneralCodes SetConnectState(RecordState enmState)
  {
    return SetConnectState(enmState, false);
  }

  private GeneralCodes SetConnectState(RecordState enmState, bool bExplicit)
  {
    // Only a real change, or an explicit call, resets every record's applet items to Idle and
    // writes the new state. CyclicEnable then runs in every case and reads the state item back, so
    // the write must come first. A null applet reference throws and returns E_FAIL.
    try
    {
      int intCurrentState = 0;
      GeneralCodes eRet = objAppletRef.AppletItemManagerInstance.GetUInt(intConnectStateApplItmHandle, ref intCurrentState, false);
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "SetConnectState- old value is " + intCurrentState.ToString(objAppItemManager.objCulture));
      // The non-short-circuit | evaluates both sides. For example, NotConnected requested while
      // already NotConnected, with bExplicit false, skips the reset and only turns polling off.
      if (((int)enmState != intCurrentState) | bExplicit)
      {
        for (int iIndex = 0; iIndex < lstRecords.Count; iIndex++)
        {
          lstRecords[iIndex].SetAppletItemsState((int)RecordState.Idle, DEFAULT_PRIORITY, 0);
        }
        eRet = objAppItemManager.PutUInt(intConnectStateApplItmHandle, (int)enmState, false, true, false);
      }
      bool bstate = (RecordState.Connected == enmState);
      CyclicEnable = bstate;
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "SetConnectState- cyclic timer will be now Enabled = " + bstate.ToString(objAppItemManager.objCulture));
      return eRet;
    }
    catch (NullReferenceException exNullRefExp)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exNullRefExp.Message + "\n" + exNullRefExp.StackTrace);
      return GeneralCodes.E_FAIL;
    }
  }

  private GeneralCodes GetAndRemoveResponseHandle(int ikey, ref int iHandle)
  {
    try
    {
      // Removing the entry makes each transaction number route once. An unknown number returns
      // E_INVALIDARG, which the response callbacks treat as a reply to cache.
      if (objDictRunningRequests.TryGetValue(ikey, out iHandle))
      {
        objDictRunningRequests.Remove(ikey);
        return GeneralCodes.S_OK;
      }
      return GeneralCodes.E_INVALIDARG;
    }
    catch (ArgumentNullException exArgNullExp)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, exArgNullExp.Message + "\n" + exArgNullExp.StackTrace);
      return GeneralCodes.E_FAIL;
    }
  }

  private void DisableTimer(ref double interval)
  {
    // Saves the current interval into the ref argument and stops the timer. With no timer, the
    // argument keeps its value.
    if (objTimer != null)
    {
      objTimer.Enabled = false;
      interval = objTimer.Interval;
      objTimer.Stop();
    }
  }

  private void EnableTimer(double interval)
  {
    // Creates a timer when none exists. Unlike TimerOp, this method applies the interval it is
    // given, which SortPollList supplies.
    if (objTimer == null)
    {
      objTimer = new System.Timers.Timer();
      objTimer.Elapsed += new ElapsedEventHandler(TimerCallback);
    }

    objTimer.Enabled = true;
    objTimer.Interval = interval;
    objTimer.Start();
  }

  private void TimerCallback(Object sender, ElapsedEventArgs e)
  {
    // System.Timers.Timer raises Elapsed on a thread-pool thread, so this lock serialises the tick
    // with TimerOp, SetCyclicRequestForAppletItem and Dispose. A cleared timer or an active
    // sequence skips the tick; the timer keeps running, so the next tick tries again.
    lock (lstTimedRequests)
    {
      if (objTimer == null)
        return;
      if (objAppletRef.SequenceManagerInstance.SearchActiveSequenceHandle(false) > 0)
        return;
      SortPollList();
    }
  }
  private bool IgnoreHeartbeatWhileOtherCyclicInProgress(bool isCyclicWithHeartBeat, int indexOfTag)
  {
    // True for the heartbeat entry while other cyclic entries are queued. The heartbeat then
    // neither shortens the interval nor limits where a re-queued entry lands.
    if (isCyclicWithHeartBeat && _tagRequestType != null && (lstTimedRequests[indexOfTag].iRecordControlHandle == _tagRequestType.iRecordControlHandle))
      return true;
    else
      return false;
  }
  private void SortPollList()
  {
    // Sends at most one due record per tick. It stops the timer, handles a reset or day rollover,
    // re-queues the head if due, sends it, and restarts the timer with the saved or recalculated
    // interval. An empty list only queues the heartbeat and leaves the timer as it is.
    try
    {
      double interval = 0;
      if (lstTimedRequests.Count > 0)
      {
        // More than one entry means a queued heartbeat is skipped by the scans below.
        bool IsCyclicinQueue = lstTimedRequests.Count > 1;
        DisableTimer(ref interval);
        int index = 0;
        double dblTimeUntilTimeout = 0;
        RequestType strtRequest;
        bool found = false;
        double dblCurrentTime = DateTime.Now.TimeOfDay.TotalSeconds;
        // The time of day falls below the previous poll time after midnight, or after
        // SetCyclicRequestForAppletItem set dblOldTime above MAX_TIMER_VAL.
        if (dblCurrentTime < dblOldTime)
        {
          if (dblOldTime > MAX_TIMER_VAL)
          {
            // Starts from the head's cycle, takes the shortest cycle among later non-heartbeat
            // entries, divides it over the entry count plus one, and clamps to 100..65535 ms. For
            // example, cycles of 5 and 10 seconds give 5 * 1000 / 3 ≈ 1667 ms; a single 1-second
            // entry gives 500 ms.
            dblTimeUntilTimeout = lstTimedRequests[0].iCycleTime;
            for (index = lstTimedRequests.Count - 1; index >= 1; index--)
            {
              if (IgnoreHeartbeatWhileOtherCyclicInProgress(IsCyclicinQueue, index))
                continue;
              strtRequest = lstTimedRequests[index];
              if (dblTimeUntilTimeout > strtRequest.iCycleTime)
                dblTimeUntilTimeout = strtRequest.iCycleTime;
            }
            double newInterval = dblTimeUntilTimeout * 1000 / (lstTimedRequests.Count + 1);
            newInterval = (newInterval < 100) ? 100 : ((newInterval > 65535) ? 65535 : newInterval);
            interval = newInterval;
          }
          // Every stored time moves back one day so the time since the last send stays right
          // across midnight. For example, a send at 86390 becomes -10, so at 5 seconds past
          // midnight 15 seconds have passed. Never-sent entries move further below zero and stay
          // due.
          for (index = lstTimedRequests.Count; index >= 1; index--)
          {
            strtRequest = lstTimedRequests[index - 1];
            strtRequest.dblLastUpdateTime = strtRequest.dblLastUpdateTime - MAX_TIMER_VAL;
            lstTimedRequests[index - 1] = strtRequest;
          }
        }

        // The head is due when its last time plus its cycle is before now. Its next due time is
        // now plus its cycle, and the scan walks back past every entry due later. For example, A
        // (cycle 5, last 0), B (cycle 10, last 0), now 6: A's next due time is 11, B is due at 10,
        // the scan stops at 2, and the list becomes [B, A].
        if (lstTimedRequests[0].dblLastUpdateTime + lstTimedRequests[0].iCycleTime < dblCurrentTime)
        {
          dblTimeUntilTimeout = dblCurrentTime + lstTimedRequests[0].iCycleTime;
          found = true;
          for (index = lstTimedRequests.Count; found && index >= 1; )
          {
            if (IgnoreHeartbeatWhileOtherCyclicInProgress(IsCyclicinQueue, index-1))
            {
              index--;
              continue;
            }
            if (lstTimedRequests[index - 1].dblLastUpdateTime + lstTimedRequests[index - 1].iCycleTime > dblTimeUntilTimeout)
              index--;
            else
              found = false;
          }

          // RequestType is a class, so this changes the list element itself. Inserting the same
          // reference at index and then removing index 0 moves it; with index 0 or 1 it stays
          // first.
          strtRequest = lstTimedRequests[0];
          strtRequest.dblLastUpdateTime = dblCurrentTime;

          lstTimedRequests.Insert(index, strtRequest);
          lstTimedRequests.RemoveAt(0);

          System.Xml.XmlDocument XMLDoc = new System.Xml.XmlDocument();
          // The configuration file is loaded on every send with external resolution switched off.
          // Any failure to load it or parse the delay is traced, and the send still happens.
          XMLDoc.XmlResolver = null;
          try
          {
            XMLDoc.Load(DTM500Config.CONFIG_FILE_PATH);
            System.Xml.XmlNode nodeDelay = XMLDoc.SelectSingleNode(XPATH_CYCLIC_DELAY);
            try
            {
              if (nodeDelay != null)
              {
                int DelayValue = int.Parse(nodeDelay.InnerText, System.Globalization.CultureInfo.CurrentCulture);
                if (DelayValue > 0)
                {
                  // Blocks this thread-pool thread, and the poll-list lock with it, for the
                  // configured number of milliseconds.
                  System.Threading.Thread.Sleep(DelayValue);
                }
              }
            }
            catch (System.NullReferenceException exNullRefExp)
            {
              Trace.WriteLine("Exception from QserverBase" + exNullRefExp.Message + "\n" + exNullRefExp.StackTrace);
            }
          }
          catch (System.Exception exException)
          {
            Trace.WriteLine("Exception from QserverBase" + exException.Message + "\n" + exException.StackTrace);
          }

          AppletHelper.objDTGDebuggerHelper.DTGDebugMessage("Testing Code", Severity.E_INFORMATIONAL, "Sent the Record to CServer ");
          // A handle of -1 with the record index as the user value makes NotifyChanged ask that
          // record what to do and issue the read or write.
          NotifyChanged(-1, true, (int)(ViewEvent.Update), strtRequest.iRecordControlHandle);
        }
        // The timer restarts with the interval saved by DisableTimer unless it was recalculated
        // above.
        dblOldTime = dblCurrentTime;
        EnableTimer(interval);
      }
      else
      {
        CreateHeartbeatAndAddIntoCyclicList();
        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "TimerCallBack- There are no reuest for timer operation");
      }
    }
    catch (Exception e)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Exception: " + e.StackTrace);
    }
  }
  #endregion

  #region Notification Interface function thats fro view


  /// <summary>
  /// Handles a record notification and sends the resulting read or write request to the CServer
  /// </summary>
  private ViewResult NotifyChanged(int iAppletItemHandle, bool bShadowValue, int iStateInfo, int iUserlong)
  {
    try
    {
      // Returns S_OK on every handled path, including failures recorded in the record's state.
      // S_FALSE is returned only when an exception escapes.
      AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "Queue State:Thread inside Notifychanged = " + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
      RecordState enmState = RecordState.Idle;
      GeneralCodes eRet = GeneralCodes.E_FAIL;
      Int32 intTransActNumber = 0;
      DateTime scriptcurrentTime = DateTime.Now;
      int[] intArrReturnArrayValue = new int[0];
      // Events carrying the NotifyOther bit are ignored.
      if ((iStateInfo & (int)ViewEvent.NotifyOther) == 0)
      {
        // Index 0 holds the initial record and is never processed; indices at or beyond Count are
        // ignored too.
        if (iUserlong > 0 && iUserlong < lstRecords.Count)
        {
          AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "Queue State:get the command");
          // The record's Notify chooses the action through enmState: Read and Activate send a
          // request, and any other state sends nothing.
          eRet = lstRecords[iUserlong].Notify(objAppletRef, iAppletItemHandle, bShadowValue, ref enmState);
          if (eRet == GeneralCodes.S_OK)
          {
            switch (enmState)
            {
              case RecordState.Read:
                {
                  AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "Queue State:send request to bus and get the read request telegram");
                  eRet = lstRecords[iUserlong].ReadRequest(ref intArrReturnArrayValue);
                  AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "intArrReturnArrayValue count is : " + intArrReturnArrayValue.Length.ToString());
                  // An empty telegram counts as a failure even when ReadRequest returns S_OK.
                  if (eRet != GeneralCodes.S_OK || intArrReturnArrayValue.Length == 0)
                  {
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "Queue State:Not able to get the read request telegram for Record: " + ((IItem)lstRecords[iUserlong]).ItemName);
                    eRet = lstRecords[iUserlong].SetState(RecordState.ReadFailure, eRet);
                    return ViewResult.S_OK;
                  }
                  if (objICServerRequest != null)
                  {
                    try
                    {
                      scriptcurrentTime = DateTime.Now;
                      AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Testing Code", Severity.E_INFORMATIONAL, "Queue State:Sent read request telegram for Record: " + ((IItem)lstRecords[iUserlong]).ItemName);
                      eRet = objICServerRequest.ReadIORequest(ref intArrReturnArrayValue, ref intTransActNumber);
                      AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Testing Code", Severity.E_INFORMATIONAL, "Queue State:returned from ReadIORequest ");
                      if (eRet == GeneralCodes.S_OK)
                      {
                        AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Testing Code", Severity.E_INFORMATIONAL, "Queue State:returned s_ok from ReadIORequest ");
                        AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Testing Code", Severity.E_INFORMATIONAL, "Queue State:returned this.objResponseType.iTransActionNumber and intTransActNumber are " + objResponseType.iTransActionNumber.ToString() + "\t" + intTransActNumber);
                        // A reply can arrive through ReadResponse before its transaction is
                        // registered; it is then cached in objResponseType. If the cache holds
                        // another transaction older than this send, the transaction is registered
                        // for later routing. If the cache holds this number, stored at or after
                        // the send, as a read reply, the reply is consumed now. Otherwise the read
                        // fails.
                        if (objResponseType.iTransActionNumber != intTransActNumber && scriptcurrentTime > objResponseType.respTime)
                        {
                          AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Testing Code", Severity.E_INFORMATIONAL, "Queue State:inside notifychanged test, that you can insert the entry in the running request queue ");
                          try
                          {
                            // A transaction number still registered makes Add throw
                            // ArgumentException and fails this read instead of replacing the
                            // earlier request.
                            objDictRunningRequests.Add(intTransActNumber, iUserlong);
                            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Testing Code", Severity.E_INFORMATIONAL, "Queue State:added to running queue ");
                            eRet = GeneralCodes.S_OK;
                          }
                          catch (ArgumentNullException exArgNullExp)
                          {
                            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Testing Code", Severity.E_WARNINGS, "Queue State:ArgumentNullException ");
                            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, exArgNullExp.Message + "\t" + exArgNullExp.StackTrace);
                            eRet = GeneralCodes.E_FAIL;
                          }
                          catch (ArgumentException exArgExp)
                          {
                            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Testing Code", Severity.E_WARNINGS, "Queue State:ArgumentException ");
                            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, exArgExp.Message + "\t" + exArgExp.StackTrace);
                            eRet = GeneralCodes.E_FAIL;
                          }
                          if (eRet == GeneralCodes.S_OK)
                          {
                            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Testing Code", Severity.E_WARNINGS, "Queue State:calls set state");
                            eRet = lstRecords[iUserlong].SetState(RecordState.ReadDone, GeneralCodes.S_OK);
                          }
                        }
                        else if (objResponseType.iTransActionNumber == intTransActNumber && scriptcurrentTime <= objResponseType.respTime && CONST_READ_RESP == objResponseType.bytRespType)
                        {
                          // Clearing the type first keeps the cached reply from being consumed
                          // twice.
                          objResponseType.bytRespType = CONST_NO_RESP;
                          eRet = lstRecords[iUserlong].SetState(RecordState.ReadDone, GeneralCodes.S_OK);
                          eRet = lstRecords[iUserlong].ReadResponse(objResponseType.iResult, objResponseType.bytRespLen, ref objResponseType.iArrRespData,
                            objResponseType.bytDataLen, ref objResponseType.iArrData);
                        }
                        else
                        {
                          AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "Queue State:Setting Failure for read request for Record: " + ((IItem)lstRecords[iUserlong]).ItemName);
                          eRet = lstRecords[iUserlong].SetState(RecordState.ReadFailure, GeneralCodes.E_FAIL);
                        }
                      }
                      else
                      {
                        AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "Queue State:Setting Failure for read request for Record: -- Recent " + ((IItem)lstRecords[iUserlong]).ItemName);
                        eRet = lstRecords[iUserlong].SetState(RecordState.ReadFailure, eRet);
                      }
                    }
                    catch (COMException ex)
                    {
                      AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_WARNINGS, "Queue State:Error while calling ReadIOrequest menthod for Record: " + ((IItem)lstRecords[iUserlong]).ItemName + ex.Message + "\n" + ex.StackTrace + ex.ErrorCode.ToString(objAppItemManager.objCulture));
                      eRet = lstRecords[iUserlong].SetState(RecordState.ReadFailure, eRet);
                    }
                  }
                  else
                  {
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.E_INFORMATIONAL, "Queue State:Instance for ICServerRequest is null");
                    eRet = lstRecords[iUserlong].SetState(RecordState.ReadFailure, GeneralCodes.E_CSV_NOT_AVAILABLE);
                  }
                  break;
                }
              case RecordState.Activate:
                {
                  int[] intsAssignData = null;
                  eRet = lstRecords[iUserlong].WriteRequest(ref intsAssignData);

                  if (eRet != GeneralCodes.S_OK)
                  {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Not able to get the read request telegram for Record: " + ((IItem)lstRecords[iUserlong]).ItemName);
                    eRet = lstRecords[iUserlong].SetState(RecordState.WriteFailure, eRet);
                    return ViewResult.S_OK;
                  }

                  // if it is not null
                  if (objICServerRequest != null)
                  {
                    // A locked device fails the write with E_DEVICE_LOCKED before anything is
                    // sent.
                    if (objAppItemManager.IsFdtLocked == true)
                    {
                      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "Device is locked, Will not do write Operation");
                      eRet = lstRecords[iUserlong].SetState(RecordState.WriteFailure, GeneralCodes.E_DEVICE_LOCKED);
                    }
                    else
                    {
                      try
                      {
                        scriptcurrentTime = DateTime.Now;
                        eRet = objICServerRequest.WriteIORequest(ref intsAssignData, ref intTransActNumber);
                        if (eRet == GeneralCodes.S_OK)
                        {
                          // Same early-reply handling as the read branch, matching a cached write
                          // reply instead.
                          if (objResponseType.iTransActionNumber != intTransActNumber && scriptcurrentTime > objResponseType.respTime)
                          {
                            try
                            {
                              objDictRunningRequests.Add(intTransActNumber, iUserlong);
                              eRet = GeneralCodes.S_OK;
                            }
                            catch (ArgumentNullException exArgNullExp)
                            {
                              AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, exArgNullExp.Message + "\t" + exArgNullExp.StackTrace);
                              eRet = GeneralCodes.E_FAIL;
                            }
                            catch (ArgumentException exArgExp)
                            {
                              AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, exArgExp.Message + "\t" + exArgExp.StackTrace);
                              eRet = GeneralCodes.E_FAIL;
                            }
                            if (eRet == GeneralCodes.S_OK)
                              eRet = lstRecords[iUserlong].SetState(RecordState.ActivationDone, GeneralCodes.S_OK);
                          }
                          else if (objResponseType.iTransActionNumber == intTransActNumber && scriptcurrentTime <= objResponseType.respTime && CONST_WRITE_RESP == objResponseType.bytRespType)
                          {
                            objResponseType.bytRespType = CONST_NO_RESP;
                            eRet = lstRecords[iUserlong].SetState(RecordState.ActivationDone, GeneralCodes.S_OK);
                            eRet = lstRecords[iUserlong].WriteResponse(objResponseType.iResult, objResponseType.bytRespLen, objResponseType.iArrRespData);
                          }
                          else
                          {
                            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Setting Failure for write request for Record: " + ((IItem)lstRecords[iUserlong]).ItemName);
                            eRet = lstRecords[iUserlong].SetState(RecordState.WriteFailure, GeneralCodes.E_FAIL);
                          }
                        }
                        else
                          eRet = lstRecords[iUserlong].SetState(RecordState.WriteFailure, eRet);
                      }
                      catch (COMException ex)
                      {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Error while calling WriteIORequest menthod for Record: " + ((IItem)lstRecords[iUserlong]).ItemName + ex.Message + "\n" + ex.StackTrace + ex.ErrorCode.ToString(objAppItemManager.objCulture));
                        eRet = lstRecords[iUserlong].SetState(RecordState.WriteFailure, eRet);
                      }
                      catch (Exception ex)
                      {
                        // Unlike the read branch, any other exception from the write is caught
                        // here and fails only this record.
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Error while calling WriteIORequest menthod for Record: " + ((IItem)lstRecords[iUserlong]).ItemName + ex.Message + "\n" + ex.StackTrace);
                        eRet = lstRecords[iUserlong].SetState(RecordState.WriteFailure, GeneralCodes.E_FAIL);
                      }
                    }
                  }
                  else
                  {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_WARNINGS, "Instance for ICServerRequest is null");
                    eRet = lstRecords[iUserlong].SetState(RecordState.WriteFailure, GeneralCodes.E_CSV_NOT_AVAILABLE);
                  }
                  break;
                }
            }
          }
          else
          {
            // A failed Notify sends nothing and leaves the record state as Notify left it.
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "Notify- Return value is not corrent from notification from Record: " + ((IItem)lstRecords[iUserlong]).ItemName);
          }
        }
      }
      return ViewResult.S_OK;
    }
    catch (Exception e)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_ERROR, e.Message + e.StackTrace);
      return ViewResult.S_FALSE;
    }
  }

  internal void CheckAndRemoveInvalidRecords(SequenceType seqType, ref List<string> recordNames, ref RecSeqStatus enmRecSeqStatus)
  {
    // Keeps only names of existing records, compared case-sensitively, whose direction matches:
    // IsReadRecord for Read sequences and IsWriteRecord for any other type. An empty result sets
    // BUSNOTAVAILABLE and replaces the caller's list with null.
    Boolean found = false;
    Boolean RecordFound = false;
    bool IsReadType = seqType == SequenceType.Read ? true : false;
    for (int index = 0; index < recordNames.Count; index++)
    {
      foreach (Record rec in lstRecords)
      {
        if (((IItem)rec).ItemName.Equals(recordNames[index]))
        {
          RecordFound = true;
          found = IsReadType ? rec.IsReadRecord : rec.IsWriteRecord;
          break;
        }
      }
      // When a name matches no record, found may still hold an earlier name's value, but
      // RecordFound is false, so the name is removed. Stepping index back rechecks the name that
      // moved into this slot.
      if (!found || !RecordFound)
      {
        recordNames.Remove(recordNames[index]);
        index--;
      }
      RecordFound = false;
    }
    if (recordNames.Count == 0)
    {
      enmRecSeqStatus = RecSeqStatus.BUSNOTAVAILABLE;
      recordNames = null;
    }
  }
  #endregion

  #region Interface ICServerResponse
  GeneralCodes ICServerResponse.ConnectResponse(string AddressInfo, object objDeviceInfo, ref int[] intRespArrayData, int hResult)
  {
    // Clears the error text and stores the reported address, then copies DeviceId and VendorId
    // from the device information into private items. The connection becomes Connected only when
    // hResult equals S_OK; any other value sets NotConnected.
    GeneralCodes eRet = GeneralCodes.E_FAIL;
    int intCurrentState = 0;
    int intItemHandle = 0;
    bool bExists = false;
    string szVal = string.Empty;

    eRet = objAppItemManager.PutString(intCommErrorApplItmHandle, string.Empty, false, true);
    eRet = objAppItemManager.FindItemByName("&&private_PM&&Address", out intCurrentState, ref bExists);
    if (bExists)
      eRet = objAppletRef.AppletItemManagerInstance.fncPutStringValue(intCurrentState, AddressInfo);
    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "ConnectResponse- Address has been put "+AddressInfo);
    // *** Link main device object from device CSVs to DTGQserMgr.dll:
    try
    {
      Array AttachdeviceInfo = (Array)objDeviceInfo;
      // The device information must be a zero-based array with the same upper bound as the key
      // list, and each value is read at its key name's position. For example, keys [VendorId,
      // DeviceId] with values [26, 1] store 1 as DeviceId and 26 as VendorId.
      if (AttachdeviceInfo.GetLowerBound(0) == 0 && AttachdeviceInfo.GetUpperBound(0) == strArrCSV_KeyParamList.GetUpperBound(0))
      {
        for (intCurrentState = strArrCSV_KeyParamList.Length - 1; intCurrentState >= 0; intCurrentState--)
        {
          if ("DeviceId" == strArrCSV_KeyParamList[intCurrentState])
          {
            eRet = objAppItemManager.FindItemByName("&&private_PM&&DeviceId", out intItemHandle, ref bExists);
            szVal = AttachdeviceInfo.GetValue(intCurrentState).ToString();
            eRet = objAppItemManager.PutString(intItemHandle, szVal, false, true);
            break;
          }
        }
        for (intCurrentState = strArrCSV_KeyParamList.Length - 1; intCurrentState >= strArrCSV_KeyParamList.GetLowerBound(0); intCurrentState--)
        {
          if ("VendorId" == strArrCSV_KeyParamList[intCurrentState])
          {
            eRet = objAppItemManager.FindItemByName("&&private_PM&&VendorId", out intItemHandle, ref bExists);
            szVal = AttachdeviceInfo.GetValue(intCurrentState).ToString();
            eRet = objAppItemManager.PutString(intItemHandle, szVal, false, true);
            break;
          }
        }
      }
    }
    catch (InvalidCastException)
    {
      // A non-array value skips the ID copy, but the connection state is still set below.
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "ConnectResponse- objDeviceInfo is not an array Wrong data.");
    }
    if (hResult == (int)GeneralCodes.S_OK)
      eRet = SetConnectState(RecordState.Connected);
    else
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "ConnectResponse- Not connected because of " + hResult.ToString(objAppItemManager.objCulture));
      eRet = SetConnectState(RecordState.NotConnected);
    }

    return eRet;
  }

  GeneralCodes ICServerResponse.DataExchangeResponse(int TransActionNumber, int iResult, byte bytRespLen, ref int[] intRespArrayData, byte bytDataLen, ref int[] intDataArray)
  {
    // Data exchange replies are acknowledged and discarded.
    return GeneralCodes.S_OK;
  }

  GeneralCodes ICServerResponse.DisConnectIndication(byte bytLocallyGenerated, byte bytInstance, byte bytReason, Int32  iDetail)
  {
    // Timeout and communication failure write an error text and force the record reset even if the
    // state already is NotConnected. Other reasons change the state only when it differs. The eRet
    // log covers a failed error-text write.
    GeneralCodes eRet = GeneralCodes.S_OK;
    bool isError = false;
    if (CSV_E_TIMEOUT == bytReason)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "DisConnectIndication- TIMEOUT");
      eRet = objAppItemManager.PutString(intCommErrorApplItmHandle, TIMEOUTERROR, false, true);
      isError = true;
    }
    else if (CSV_E_COM_FAILED == bytReason)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "DisConnectIndication- FAILED");
      eRet = objAppItemManager.PutString(intCommErrorApplItmHandle, COMFAILED, false, true);
      isError = true;
    }
    if (eRet != GeneralCodes.S_OK)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "DisConnectIndication- Return value from other operation is " + eRet.ToString());
    }
    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "DisConnectIndication- ConnectState= Not connected");
    if (isError)
      return SetConnectState(RecordState.NotConnected, true);
    else
    return SetConnectState(RecordState.NotConnected);
  }

  GeneralCodes ICServerResponse.DisConnectResponse()
  {
    // Sets NotConnected, which also turns cyclic polling off.
    return SetConnectState(RecordState.NotConnected);
  }

  GeneralCodes ICServerResponse.ReadResponse(Int32  TransActionNumber, Int32  iResult, byte bytRespLen, ref int[] intRespArrayData, byte bytDataLen, ref int[] intDataArray)
  {
    int intIndex = 0;
    GeneralCodes eRet = GeneralCodes.E_FAIL;
    // Routes the reply to the record that sent the transaction. With no registered transaction,
    // the reply is cached in objResponseType, replacing any earlier cached reply, and S_OK is
    // returned. NotifyChanged consumes it if its own request then receives this number.
    eRet = GetAndRemoveResponseHandle(TransActionNumber, ref intIndex);
    if (eRet == GeneralCodes.S_OK)
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage("Testing Code", Severity.E_WARNINGS, "Got response for Item  Read Response " + ((IItem)lstRecords[intIndex]).ItemName);
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "ICServerResponse.ReadResponse- Processing operation for " + ((IItem)lstRecords[intIndex]).ItemName);
      eRet = lstRecords[intIndex].ReadResponse(iResult, bytRespLen, ref intRespArrayData, bytDataLen, ref intDataArray);
    }
    else
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage("Testing Code", Severity.E_WARNINGS, "Got response for Item but no one to accept ");
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "ICServerResponse.ReadResponse- Return value was not S_Ok from GetAndRemoveResponseHandle");
      objResponseType.respTime = DateTime.Now;
      objResponseType.iResult = iResult;
      objResponseType.iArrRespData = intRespArrayData;
      objResponseType.bytRespType = CONST_READ_RESP;
      objResponseType.bytRespLen = bytRespLen;
      objResponseType.iArrData = intDataArray;
      objResponseType.bytDataLen = bytDataLen;
      objResponseType.iTransActionNumber = TransActionNumber;
      eRet = GeneralCodes.S_OK;
    }
    return eRet;

  }

  GeneralCodes ICServerResponse.SetAddressInfo(string AddressInfo)
  {
    int intAddressHandle = 0;
    bool bExists = false;
    // *** Extract bus address and save in applet item
    GeneralCodes eRet = objAppItemManager.FindItemByName("&&private_PM&&Address", out intAddressHandle, ref bExists);
    if (bExists)
      eRet = objAppletRef.AppletItemManagerInstance.fncPutStringValue(intAddressHandle, AddressInfo);
    return eRet;
  }

  GeneralCodes ICServerResponse.WriteResponse(Int32  TransActionNumber, Int32  hResult, byte RespLen, ref int[] intRespArrayData)
  {
    int intIndex = 0;
    GeneralCodes eRet = GeneralCodes.E_FAIL;
    // Same routing as ReadResponse. A cached write reply carries no data array and a data length
    // of 0.
    eRet = GetAndRemoveResponseHandle(TransActionNumber, ref intIndex);
    if (eRet == GeneralCodes.S_OK)
      eRet = lstRecords[intIndex].WriteResponse(hResult, RespLen, intRespArrayData);
    else
    {
      AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.E_INFORMATIONAL, "ICServerResponse.WriteResponse- Return value was not S_Ok from GetAndRemoveResponseHandle");
      objResponseType.respTime = DateTime.Now;
      objResponseType.iResult = hResult;
      objResponseType.iArrRespData = intRespArrayData;
      objResponseType.bytRespType = CONST_WRITE_RESP;
      objResponseType.bytRespLen = RespLen;
      objResponseType.iArrData = null;
      objResponseType.bytDataLen = 0;
      objResponseType.iTransActionNumber = TransActionNumber;
      eRet = GeneralCodes.S_OK;
    }
    return eRet;
  }
  #endregion

  #region Interface IView
  /// <summary>
  /// Iview interface function
  /// </summary>
  /// <returns></returns>
  ViewResult IView.Destroy() 
  {
    // Nothing is released here; the internal Destroy and Dispose free the records and the timer.
    return ViewResult.S_OK;
  }

  /// <summary>
  /// Iview interface function
  /// </summary>
  /// <returns></returns>
  ViewResult IView.Hide()
  {
    // Showing and hiding have no effect on this view.
    return ViewResult.S_OK;
  }

  /// <summary>
  /// Iview interface function
  /// </summary>
  ViewResult IView.NotifyChanged(Int32 lAppletItemHandle, bool bShadowValue, Int32 lStateInfo, Int32 lUserlong)
  {
    // Forwards view notifications to the handler that drives reads and writes.
    return NotifyChanged(lAppletItemHandle, bShadowValue, lStateInfo, lUserlong);
  }

  /// <summary>
  /// Iview interface function
  /// </summary>
  ViewResult IView.SetAppletItemManagRef(Int32 lViewHandle, IAppletItemManager clsAppletIItemManager)
  {
    // Only the view handle is kept; SecondInit passes it to every record.
    intViewHandle = lViewHandle;
    return ViewResult.S_OK;
  }

  /// <summary>
  /// Iview interface function
  /// </summary>
  /// <returns></returns>
  ViewResult IView.Show()
  {
    return ViewResult.S_OK;
  }

  #endregion

  #region private class for internal implementation
  /// <summary>
  /// Internal Structure Consistin Variables required for Cyclic
  /// </summary>
  private class RequestType
  {
    /// <summary>
    /// Index into lstRecords of the polled record.
    /// </summary>
    internal int iRecordControlHandle;
    /// <summary>
    /// Handle of the record's &amp;&amp;Record_State&amp;&amp; applet item, read by RunningCyclics.
    /// </summary>
    internal int iRecordStateHandle;
    /// <summary>
    /// Seconds since midnight of the last send, moved down one day per rollover. A value below
    /// -MAX_TIMER_VAL means the entry was never sent.
    /// </summary>
    internal double dblLastUpdateTime;
    /// <summary>
    /// Cycle time in seconds, compared directly with the time of day.
    /// </summary>
    internal int iCycleTime;
    internal int intPriority;
  }

  /// <summary>
  /// Internal structure that holds variables pertaining to response from Cserver
  /// </summary>
  private class ResponseType
  {
    internal int iResult;
    internal int[] iArrRespData;
    internal int[] iArrData;
    internal byte bytRespLen;
    internal byte bytDataLen;
    /// <summary>
    /// One of the CONST_NO_RESP, CONST_READ_RESP or CONST_WRITE_RESP values.
    /// </summary>
    internal byte bytRespType;
    internal int iTransActionNumber;
    /// <summary>
    /// When the reply was cached; compared with the send time of a request.
    /// </summary>
    internal DateTime respTime;
    public ResponseType()
    {
      iArrRespData = new int[0];
      iArrData = new int[0];
      // Starting at midnight today means any request sent today counts as later than the initial
      // empty cache.
      respTime = DateTime.Today;
    }
  }
  #endregion

#region IDisposable Members

  /// <summary>
  /// Allows an object to try to free resources and perform other cleanup operations before it is reclaimed by garbage collection.
  /// </summary>
  public void Dispose()
  {
    // Taking the lock waits for a running TimerCallback. Clearing the field makes any later
    // callback return at once.
    lock (lstTimedRequests)
    if (objTimer != null)
    {
      objTimer.Dispose();
      objTimer = null;
    }
  }

#endregion
}
}
