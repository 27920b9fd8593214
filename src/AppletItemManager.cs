/*
 * Keeps the device's applet items in a list whose index is the item handle, with a name-to-handle
 * dictionary filled as items are read from the DD manager. It also keeps a list of registered
 * views, likewise indexed by view handle. Every read and write first resolves the handle,
 * rejecting 0 and out-of-range values. A write compares the item's text before and after and
 * notifies the registered views, last registered first, only when the text changed. Data-set items
 * can be saved to, loaded from or compared with the instance database, and open forms are tracked
 * in one delimited string. AppletInstance and DDManagInstance must be set before fncInitFromDDM
 * builds the items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// A registered view and the handles of the applet items it registered on, so UnregisterView
    /// can detach it from each of them; the entry at view handle 0 holds a null view.
    /// </summary>
    internal class ViewHelpData
    {
        internal IView objView;
        internal List<int> lstRegisteredAppletItems;
        public ViewHelpData(IView oView)
        {
            this.objView = oView;
            this.lstRegisteredAppletItems = new List<int>();
        }

    };

    /// <summary>
    /// Holds the applet items (the device's parameters), the views registered on them, the data set in the database and the active forms
    /// </summary>
    internal class AppletItemManager : IAppletItemManager
    {
        /// <summary>
        /// Source name given to every debug message this class writes.
        /// </summary>
        private string strComponentName = "DTGSVApplet - AppletItemManager";
        private AppletItemCollection objAppletItemCollection;
        /// <summary>
        /// Item name to handle; filled by AddOneItemToEnd through the indexer, so when two items
        /// share a name the one added last wins.
        /// </summary>
        private Dictionary<string, int> objDictHandleNameCol;
        /// <summary>
        /// The index is the view handle. Entries are not removed: unregistering sets the view to
        /// null, so a handle handed out earlier never points at a different view.
        /// </summary>
        private List<ViewHelpData> lstViews;
        private IExposed objExposed;
        private Applet objAppletReference;
        private IDDManager objDDManager;
        /// <summary>
        /// Concatenated entries written by AddActiveForm and cut out again by CloseForm.
        /// </summary>
        private string strActiveForms = string.Empty;

        /// <summary>
        /// Culture used to format numbers in debug messages, here and in SequenceManager.
        /// </summary>
        internal CultureInfo objCulture = CultureInfo.CurrentCulture;
        internal int intCountryCode;

        internal AppletItemManager(IExposed exposed)
        {
            objExposed = exposed;
            // Clear builds the dummy item and the dummy view, so handle 0 is never a real item or
            // view.
            Clear();
        }

        //items and views keep a dummy entry at index 0: a handle is the list index
        private void Clear()
        {
            // The new collection already holds its dummy item at index 0.
            objAppletItemCollection = new AppletItemCollection();
            objDictHandleNameCol = new Dictionary<string, int>();
            lstViews = new List<ViewHelpData>();
            // Dummy view at index 0: the first RegisterView call gets handle 1, and GetView can
            // treat 0 as "no view".
            lstViews.Add(new ViewHelpData(null));
            strActiveForms = string.Empty;
        }

        #region Properties

        internal IDDManager DDManagInstance
        {
            get { return objDDManager; }
            set { objDDManager = value; }
        }

        internal Applet AppletInstance
        {
            set { objAppletReference = value; }
        }

        /// <summary>
        /// No range check here: handle 0 returns the dummy item and an out-of-range handle throws
        /// ArgumentOutOfRangeException from the list.
        /// </summary>
        internal IItem this[int iHandle]
        {
            get { return objAppletItemCollection.lstAppletItems[iHandle]; }
        }

        //the device lock set by the frame
        internal bool IsFdtLocked
        {
            get
            {
                // False when the applet has no frame callback.
                IFDTManagerCallback objFrame = ((IApplet)objAppletReference).ClsTkDispatcherAccess;
                return objFrame != null && objFrame.IsFdtLocked;
            }
        }

        #endregion

        #region Items

        internal GeneralCodes fncInitFromDDM()
        {
            // The walk over the DD's OBJECT entries is given AddOneItemToEnd, which appends one
            // item per entry.
            GeneralCodes enmRetVal = Manager.WalkEntries(objDDManager, "OBJECT", objAppletReference, AddOneItemToEnd);
            List<AppletItem> lstItems = objAppletItemCollection.lstAppletItems;
            // Second pass runs only after the walk, from handle 1 so the dummy is skipped; it
            // stops at the first non-OK code, and later items then keep no second init.
            for (int intHandle = 1; intHandle < lstItems.Count && enmRetVal == GeneralCodes.OK; intHandle++)
                enmRetVal = ((IItem)lstItems[intHandle]).SecondInit(intHandle, 0, objAppletReference);
            return enmRetVal;
        }

        private GeneralCodes AddOneItemToEnd(int iDdmHandle)
        {
            AppletItem objItem = new AppletItem();
            objItem.AppItemManager = this;
            // The item is appended and indexed even when InitFromDDM fails; the failure code is
            // passed back to the walk.
            GeneralCodes enmRetVal = ((IItem)objItem).InitFromDDM(iDdmHandle);
            objAppletItemCollection.lstAppletItems.Add(objItem);
            // The handle is the index the item just took: with the dummy plus three items, the
            // fourth item makes Count 5 and gets handle 4.
            objDictHandleNameCol[((IItem)objItem).ItemName] = objAppletItemCollection.lstAppletItems.Count - 1;
            return enmRetVal;
        }

        /// <summary>
        /// A null name returns INVALID_ARGUMENT_VALUE. An unknown name still returns OK, with
        /// bFound false and an invalid handle, so callers must test bFound or the handle rather
        /// than the code.
        /// </summary>
        internal GeneralCodes FindItemByName(string sItemName, out int iHandle, ref bool bFound)
        {
            iHandle = AppletHelper.INVALID_HANDLE;
            bFound = false;
            if (sItemName == null)
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            bFound = objDictHandleNameCol.TryGetValue(sItemName, out iHandle);
            if (!bFound)
                iHandle = AppletHelper.INVALID_HANDLE;
            return GeneralCodes.OK;
        }

        void IAppletItemManager.GetItemHandle(string sItemName, out int iHandle)
        {
            // Both the found flag and the return code are dropped; callers see only the handle,
            // INVALID_HANDLE for a null or unknown name.
            bool blnFound = false;
            FindItemByName(sItemName, out iHandle, ref blnFound);
        }

        private AppletItem GetAppletItem(int iHandle)
        {
            // Handle 0 (the dummy) and handles past the end give null. Each handle-based method
            // here turns that null into INVALID_ARGUMENT_VALUE.
            if (iHandle > 0 && iHandle < objAppletItemCollection.lstAppletItems.Count)
                return objAppletItemCollection.lstAppletItems[iHandle];
            return null;
        }

        internal GeneralCodes SetItemStateIntern(int iHandle, byte bytSetState, byte bytResetState, int iStateOpt, bool bSetState)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            if (objItem == null)
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            // The set mask is applied first and the reset mask second, so a bit present in both
            // ends cleared. Example: State 0x01, set 0x06, reset 0x02 gives (0x01|0x06)&~0x02 =
            // 0x05.
            objItem.State = (objItem.State | bytSetState) & ~bytResetState;
            // Only value views are told (bShadow false), and only when the caller asks for it.
            if (bSetState)
                NotifyViews(iHandle, objItem, false);
            return GeneralCodes.OK;
        }

        #endregion

        #region Get values

        internal GeneralCodes GetFloatIntern(int iHandle, ref float fValue, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            if (objItem == null)
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            // The caller's value goes in widened to double and comes back narrowed to float, so
            // digits beyond float precision are lost.
            double dblValue = fValue;
            GeneralCodes enmRetVal = objItem.GetFloat(ref dblValue, enmIdx, bOverride);
            fValue = (float)dblValue;
            return enmRetVal;
        }

        internal GeneralCodes GetDoubleIntern(int iHandle, ref double dValue, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetDouble(ref dValue, enmIdx, bOverride);
        }

        internal GeneralCodes GetStringIntern(int iHandle, ref string sValue, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetString(ref sValue, enmIdx, bOverride);
        }

        internal GeneralCodes GetIntIntern(int iHandle, ref int iValue, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            if (objItem == null)
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            // The item is read as a 16-bit value. The incoming int is truncated first and the
            // result widened back: 70000 goes in as 4464. Values above 32767 can't be returned
            // this way; GetIntInternEx is the 32-bit path.
            short shortValue = (short)iValue;
            GeneralCodes enmRetVal = objItem.GetInt(ref shortValue, enmIdx, bOverride);
            iValue = shortValue;
            return enmRetVal;
        }

        internal GeneralCodes GetIntInternEx(int iHandle, ref int iValue, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            // Full 32-bit variant of GetIntIntern, with no truncation.
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetIntEx(ref iValue, enmIdx, bOverride);
        }

        internal GeneralCodes GetUIntIntern(int iHandle, ref int iValue, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetUInt(ref iValue, enmIdx, bOverride);
        }

        internal GeneralCodes GetUIntInternEx(int iHandle, ref uint uiValue, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetUIntEx(ref uiValue, enmIdx, bOverride);
        }

        internal GeneralCodes GetBCDIntern(int iHandle, ref uint uiValue, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetBCD(ref uiValue, enmIdx, bOverride);
        }

        internal GeneralCodes GetBooleanIntern(int iHandle, ref bool bValue, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetBoolean(ref bValue, enmIdx, bOverride);
        }

        internal GeneralCodes GetHartDateIntern(int iHandle, ref byte[] bytArr, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetHartDate(ref bytArr, enmIdx, bOverride);
        }

        internal GeneralCodes GetOctetsIntern(int iHandle, ref byte[] bytArr, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetOctets(ref bytArr, enmIdx, bOverride);
        }

        internal GeneralCodes GetPCAIntern(int iHandle, ref byte[] bytArr, AccessIdx enmIdx, bool bOverride)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            return objItem == null ? GeneralCodes.INVALID_ARGUMENT_VALUE : objItem.GetPCA(ref bytArr, enmIdx, bOverride);
        }

        #endregion

        #region Put values

        //put a value and, when it changed, notify the views registered on the value (or on the shadow for a shadow put)
        private GeneralCodes PutAndNotify(int iHandle, bool bShadow, Func<AppletItem, GeneralCodes> fncPut)
        {
            AppletItem objItem = GetAppletItem(iHandle);
            if (objItem == null)
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            // Shadow puts are compared on the shadow copy, all others on the read value.
            AccessIdx enmIdx = bShadow ? AccessIdx.SHADOW_IDX : AccessIdx.VALUE_IDX;
            string strOldValue = string.Empty;
            string strNewValue = string.Empty;
            // Change detection is by string text, read with override set, before and after the
            // put. A put whose result formats to the same text notifies nobody.
            objItem.GetValueAsString(ref strOldValue, enmIdx, true);
            GeneralCodes enmRetVal = fncPut(objItem);
            // A failed put notifies nobody and its code is returned unchanged.
            if (enmRetVal == GeneralCodes.OK)
            {
                objItem.GetValueAsString(ref strNewValue, enmIdx, true);
                if (strOldValue != strNewValue)
                    NotifyViews(iHandle, objItem, bShadow);
            }
            return enmRetVal;
        }

        internal GeneralCodes PutFloat(int iHandle, float fValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutFloat(fValue, bShadow, bOverride, bIgnoreLimits));
        }

        internal GeneralCodes PutDouble(int iHandle, double dValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutDouble(dValue, bShadow, bOverride, bIgnoreLimits));
        }

        internal GeneralCodes PutString(int iHandle, string sValue, bool bShadow, bool bOverride)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutString(sValue, bShadow, bOverride));
        }

        internal GeneralCodes PutIntEx(int iHandle, int iValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutIntEx(iValue, bShadow, bOverride, bIgnoreLimits));
        }

        internal GeneralCodes PutUInt(int iHandle, long lValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            // The cast keeps only the low 32 bits: -1 becomes 4294967295, and values above
            // uint.MaxValue lose their upper bits.
            return PutUIntEx(iHandle, (uint)lValue, bShadow, bOverride, bIgnoreLimits);
        }

        internal GeneralCodes PutUIntEx(int iHandle, uint uiValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutUIntEx(uiValue, bShadow, bOverride, bIgnoreLimits));
        }

        internal GeneralCodes PutBCD(int iHandle, uint uiValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutBCD(uiValue, bShadow, bOverride, bIgnoreLimits));
        }

        internal GeneralCodes PutBoolean(int iHandle, bool bValue, bool bShadow, bool bOverride)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutBoolean(bValue, bShadow, bOverride));
        }

        internal GeneralCodes PutHartDate(int iHandle, byte[] bytArr, bool bShadow, bool bOverride)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutHartDate(bytArr, bShadow, bOverride, false));
        }

        internal GeneralCodes PutOctets(int iHandle, byte[] bytArr, bool bShadow, bool bOverride)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutOctets(bytArr, bShadow, bOverride, false));
        }

        internal GeneralCodes PutPCA(int iHandle, byte[] bytArr, bool bShadow, bool bOverride)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutPCA(bytArr, bShadow, bOverride, false));
        }

        internal GeneralCodes PutAsString(int iHandle, string sValue, bool bShadow, bool bOverride)
        {
            return PutAndNotify(iHandle, bShadow, objItem => objItem.PutValAsString(sValue, bShadow, false, bOverride, false));
        }

        #endregion

        #region Views

        private IView GetView(int iViewHandle)
        {
            // Gives null for handle 0, for out-of-range handles and for views that have been
            // unregistered.
            if (iViewHandle > 0 && iViewHandle < lstViews.Count)
                return lstViews[iViewHandle].objView;
            return null;
        }

        private int RegisterView(IView objView)
        {
            // Each call appends a new entry, so registering the same view object twice gives it
            // two handles.
            lstViews.Add(new ViewHelpData(objView));
            int intViewHandle = lstViews.Count - 1;
            // The view gets its handle and this manager back before the handle is returned, so it
            // can register on items by that handle.
            objView.SetAppletItemManagRef(intViewHandle, this);
            return intViewHandle;
        }

        private void UnregisterView(int iViewHandle)
        {
            // No range check: an out-of-range handle throws. The view is removed from both the
            // value and the shadow registrations, because the handle list doesn't record which one
            // was used.
            ViewHelpData objViewData = lstViews[iViewHandle];
            foreach (int intHandle in objViewData.lstRegisteredAppletItems)
            {
                objAppletItemCollection.lstAppletItems[intHandle].UnRegisterView(iViewHandle, false);
                objAppletItemCollection.lstAppletItems[intHandle].UnRegisterView(iViewHandle, true);
            }
            objViewData.lstRegisteredAppletItems.Clear();
            // The entry stays, with a null view, so its handle is not reused.
            objViewData.objView = null;
        }

        //tell the views registered on the item; the views registered last are told first, so that the sequence
        //manager sees the end state of a record before the record manager sets the record back to idle
        private void NotifyViews(int iHandle, AppletItem objItem, bool bShadow)
        {
            List<ViewEntryData> lstEntries = null;
            objItem.GetViewsToNotify(ref lstEntries, bShadow);
            int intStateInfo = 0;
            // Item state bits become the view state flags sent with every notification.
            // SequenceManager ignores notifications carrying either flag.
            if ((objItem.State & AppletHelper.APPLETITEM_STATE_VALUE_PROTECTED) != 0)
                intStateInfo |= (int)AppletItemState.VS_WRITE_PROTECTED;
            if ((objItem.State & AppletHelper.APPLETITEM_STATE_VALUE_INVALID) != 0)
                intStateInfo |= (int)AppletItemState.VS_NOT_ACCESSIBLE;

            // The loop runs over an array copy, so changes to the list during a NotifyChanged
            // callback don't disturb it.
            ViewEntryData[] arrEntries = lstEntries.ToArray();
            for (int intI = arrEntries.Length - 1; intI >= 0; intI--)
            {
                // Views unregistered since they registered give null and are skipped. iUserlong is
                // the value the view supplied at registration, so it can tell which registration
                // fired.
                IView objView = GetView(arrEntries[intI].iView);
                if (objView != null)
                    objView.NotifyChanged(iHandle, bShadow, intStateInfo, arrEntries[intI].iUserlong);
            }
        }

        void IAppletItemManager.fncRegisterView(IView objView)
        {
            RegisterView(objView);
        }

        GeneralCodes IAppletItemManager.fncRegisterViewAtAppletItem(string sItemName, bool bShadow, int iViewHandle, ref int iHandle, int iUserlong, short sInterval)
        {
            bool blnFound = false;
            // For an unknown name, iHandle comes back as the invalid handle; for a known one, the
            // caller receives the item's handle through it.
            FindItemByName(sItemName, out iHandle, ref blnFound);
            AppletItem objItem = GetAppletItem(iHandle);
            if (objItem == null || GetView(iViewHandle) == null)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "fncRegisterViewAtAppletItem- no item " + sItemName + " or no view " + iViewHandle.ToString(objCulture));
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            }

            ViewEntryData objEntry = new ViewEntryData();
            objEntry.iView = iViewHandle;
            objEntry.iUserlong = iUserlong;
            objEntry.iUpdateInterval = sInterval;
            // Every registration made here gets the record manager's default priority.
            objEntry.intPriority = RecordManager.DEFAULT_PRIORITY;
            GeneralCodes enmRetVal = objItem.RegisterView(objEntry, bShadow);
            if (enmRetVal == GeneralCodes.OK)
            {
                // Keeps one entry per item even when a view registers on the same item twice, or
                // on both its value and its shadow.
                if (!lstViews[iViewHandle].lstRegisteredAppletItems.Contains(iHandle))
                    lstViews[iViewHandle].lstRegisteredAppletItems.Add(iHandle);
                //a view with an update interval makes the record manager poll the record that reads the item
                if (sInterval != 0)
                    objAppletReference.RecordManagerInstance.SetCyclicRequestForAppletItem(sItemName);
            }
            return enmRetVal;
        }

        internal GeneralCodes IsOtherInterested(int iHandle, ref bool bIsInterested, IView[] objViews, bool bShadow)
        {
            // Sets bIsInterested when any live view registered on the item's value or shadow is
            // not in objViews. Example: views A and B registered; objViews {A} gives true, {A, B}
            // gives false.
            AppletItem objItem = GetAppletItem(iHandle);
            if (objItem == null)
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            List<ViewEntryData> lstEntries = null;
            objItem.GetViewsToNotify(ref lstEntries, bShadow);
            bIsInterested = false;
            foreach (ViewEntryData objEntry in lstEntries)
            {
                IView objView = GetView(objEntry.iView);
                if (objView != null && Array.IndexOf(objViews, objView) < 0)
                    bIsInterested = true;
            }
            return GeneralCodes.OK;
        }

        #endregion

        #region IAppletItemManager values

        GeneralCodes IAppletItemManager.GetUInt(int iHandle, ref int iValue, bool bShadow)
        {
            // bShadow picks the copy; interface reads never pass override.
            return GetUIntIntern(iHandle, ref iValue, bShadow ? AccessIdx.SHADOW_IDX : AccessIdx.VALUE_IDX, false);
        }

        GeneralCodes IAppletItemManager.GetUIntValue(int iHandle, ref int iValue)
        {
            return GetUIntIntern(iHandle, ref iValue, AccessIdx.VALUE_IDX, false);
        }

        GeneralCodes IAppletItemManager.GetUIntValueEx(int iHandle, ref uint uiValue)
        {
            return GetUIntInternEx(iHandle, ref uiValue, AccessIdx.VALUE_IDX, false);
        }

        GeneralCodes IAppletItemManager.GetDoubleValue(int iHandle, ref double dValue)
        {
            return GetDoubleIntern(iHandle, ref dValue, AccessIdx.VALUE_IDX, false);
        }

        GeneralCodes IAppletItemManager.fncGetBCDValue(int iHandle, ref int iValue)
        {
            // The BCD value is carried through a uint by bit reinterpretation, so results above
            // int.MaxValue come back negative.
            uint uintValue = (uint)iValue;
            GeneralCodes enmRetVal = GetBCDIntern(iHandle, ref uintValue, AccessIdx.VALUE_IDX, false);
            iValue = (int)uintValue;
            return enmRetVal;
        }

        GeneralCodes IAppletItemManager.fncGetBooleanValue(int iHandle, ref bool bValue)
        {
            return GetBooleanIntern(iHandle, ref bValue, AccessIdx.VALUE_IDX, false);
        }

        GeneralCodes IAppletItemManager.fncGetFloatValue(int iHandle, ref float fValue)
        {
            return GetFloatIntern(iHandle, ref fValue, AccessIdx.VALUE_IDX, false);
        }

        GeneralCodes IAppletItemManager.fncGetIntValue(int iHandle, ref int iValue)
        {
            return GetIntInternEx(iHandle, ref iValue, AccessIdx.VALUE_IDX, false);
        }

        GeneralCodes IAppletItemManager.fncGetStringValue(int iHandle, ref string sValue)
        {
            return GetStringIntern(iHandle, ref sValue, AccessIdx.VALUE_IDX, false);
        }

        GeneralCodes IAppletItemManager.fncGetHartDateValue(int iHandle, ref int[] iArrValue)
        {
            byte[] bytArr = null;
            GeneralCodes enmRetVal = GetHartDateIntern(iHandle, ref bytArr, AccessIdx.VALUE_IDX, false);
            // The int array is built only on success; on failure the caller's array is left as it
            // was.
            if (enmRetVal == GeneralCodes.OK)
                iArrValue = DTGHelper.ByteArrToIntArr(bytArr);
            return enmRetVal;
        }

        GeneralCodes IAppletItemManager.fncGetOctets(int iHandle, ref int[] iArrValue, bool bShadow)
        {
            byte[] bytArr = null;
            GeneralCodes enmRetVal = GetOctetsIntern(iHandle, ref bytArr, bShadow ? AccessIdx.SHADOW_IDX : AccessIdx.VALUE_IDX, false);
            if (enmRetVal == GeneralCodes.OK)
                iArrValue = DTGHelper.ByteArrToIntArr(bytArr);
            return enmRetVal;
        }

        GeneralCodes IAppletItemManager.fncGetOctetsValue(int iHandle, ref int[] iArrValue)
        {
            // The value copy, not the shadow.
            return ((IAppletItemManager)this).fncGetOctets(iHandle, ref iArrValue, false);
        }

        GeneralCodes IAppletItemManager.fncGetPCAValue(int iHandle, ref int[] iArrValue)
        {
            byte[] bytArr = null;
            GeneralCodes enmRetVal = GetPCAIntern(iHandle, ref bytArr, AccessIdx.VALUE_IDX, false);
            if (enmRetVal == GeneralCodes.OK)
                iArrValue = DTGHelper.ByteArrToIntArr(bytArr);
            return enmRetVal;
        }

        GeneralCodes IAppletItemManager.fncPutStringValue(int iHandle, string sValue)
        {
            return PutString(iHandle, sValue, false, false);
        }

        void IAppletItemManager.fncPutBooleanValue(int iHandle, bool bValue)
        {
            // The put's result code is dropped.
            PutBoolean(iHandle, bValue, false, false);
        }

        #endregion

        #region Database

        //the items of the device's data set; private items (names beginning with &&) are not stored
        private bool IsDataSetItem(AppletItem objItem)
        {
            return (objItem.AppletItemFlags & AppletHelper.FLAGS_PRIVATE_APPLET_ITEM) == 0;
        }

        //the database text of an item: value, valid state and protect count, separated by tabs
        private GeneralCodes SaveItemToDataBase(IFbInstanceData objFbInstanceData, AppletItem objItem)
        {
            string strValue = string.Empty;
            // The value copy is read with override set. When the read fails nothing is written and
            // the saved flag is not set.
            GeneralCodes enmRetVal = objItem.GetValueAsString(ref strValue, AccessIdx.VALUE_IDX, true);
            if (enmRetVal == GeneralCodes.OK)
                enmRetVal = objFbInstanceData.WriteData(((IItem)objItem).ItemName, strValue
                                + AppletHelper.DATABASESEPARATOR + AppletHelper.DATABASEVALID + objItem.State.ToString(CultureInfo.InvariantCulture)
                                + AppletHelper.DATABASESEPARATOR + AppletHelper.DATABASEPROTCNT + objItem.Protect.ToString(CultureInfo.InvariantCulture));
            if (enmRetVal == GeneralCodes.OK)
                objItem.State |= AppletHelper.APPLETITEM_STATE_VALUE_2FILE_OK;
            return enmRetVal;
        }

        private GeneralCodes ReadItemFromDataBase(IFbInstanceData objFbInstanceData, AppletItem objItem, out string sValue)
        {
            string strData;
            GeneralCodes enmRetVal = objFbInstanceData.ReadData(((IItem)objItem).ItemName, out strData);
            // Only the text before the first tab, the value, is used: "12.5<TAB>..." yields
            // "12.5". The stored state and protect count are not read back. On a failed read the
            // value is empty.
            sValue = enmRetVal == GeneralCodes.OK ? strData.Split(AppletHelper.TABCHAR)[0] : string.Empty;
            return enmRetVal;
        }

        internal GeneralCodes SaveToDataBase(IFbInstanceData objFbInstanceData)
        {
            GeneralCodes enmRetVal = GeneralCodes.OK;
            List<AppletItem> lstItems = objAppletItemCollection.lstAppletItems;
            // Stops at the first failure; items after it are not written and their saved flag is
            // not set.
            for (int intHandle = 1; intHandle < lstItems.Count && enmRetVal == GeneralCodes.OK; intHandle++)
            {
                if (IsDataSetItem(lstItems[intHandle]))
                    enmRetVal = SaveItemToDataBase(objFbInstanceData, lstItems[intHandle]);
            }
            return enmRetVal;
        }

        internal GeneralCodes SaveParameterToDataBase(int iObjectHandle)
        {
            AppletItem objItem = GetAppletItem(iObjectHandle);
            if (objItem == null)
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            // Writes to the applet's own instance data rather than to a caller-supplied one.
            return SaveItemToDataBase(objAppletReference.objFbInstanceData, objItem);
        }

        internal GeneralCodes LoadFromDataBase(IFbInstanceData objFbInstanceData)
        {
            GeneralCodes enmRetVal = GeneralCodes.OK;
            List<AppletItem> lstItems = objAppletItemCollection.lstAppletItems;
            for (int intHandle = 1; intHandle < lstItems.Count && enmRetVal == GeneralCodes.OK; intHandle++)
            {
                if (!IsDataSetItem(lstItems[intHandle]))
                    continue;
                string strValue;
                enmRetVal = ReadItemFromDataBase(objFbInstanceData, lstItems[intHandle], out strValue);
                if (enmRetVal == GeneralCodes.OK)
                    enmRetVal = PutAndNotify(intHandle, false, objItem => objItem.PutValAsString(strValue, false, true, true, true));
                if (enmRetVal == GeneralCodes.OK)
                    lstItems[intHandle].State |= AppletHelper.APPLETITEM_STATE_VALUE_2FILE_OK;
            }
            return enmRetVal;
        }

        //OK when the values read from the device (the shadows) equal the stored ones, S_FALSE when one differs
        internal GeneralCodes CompareDeviceAndInstanceDatasetStatus(IFbInstanceData objFbInstanceData)
        {
            List<AppletItem> lstItems = objAppletItemCollection.lstAppletItems;
            for (int intHandle = 1; intHandle < lstItems.Count; intHandle++)
            {
                if (!IsDataSetItem(lstItems[intHandle]))
                    continue;
                string strStored;
                string strDevice = string.Empty;
                GeneralCodes enmRetVal = ReadItemFromDataBase(objFbInstanceData, lstItems[intHandle], out strStored);
                if (enmRetVal != GeneralCodes.OK)
                    return enmRetVal;
                lstItems[intHandle].GetValueAsString(ref strDevice, AccessIdx.SHADOW_IDX, true);
                if (strStored != strDevice)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "CompareDeviceAndInstanceDatasetStatus- differs: " + ((IItem)lstItems[intHandle]).ItemName);
                    return GeneralCodes.S_FALSE;
                }
            }
            return GeneralCodes.OK;
        }

        #endregion

        #region Forms

        //an active form: number (the handle of its view, 0 when the frame holds the view) and name
        private void AddActiveForm(int iViewHandle, string sViewClass)
        {
            // Each entry is the number prefix, the handle, the postfix plus name prefix, the name
            // and the name postfix. The same view class can be recorded more than once.
            strActiveForms += AppletHelper.ACTIVEFORMSNUMBERPREFIX + iViewHandle.ToString(CultureInfo.InvariantCulture)
                            + AppletHelper.ACTIVEFORMSNUMBERPOSTFIXANDNAMEPREFIX + sViewClass + AppletHelper.ACTIVEFORMSNAMEPOSTFIX;
        }

        internal GeneralCodes StartForm(string sViewClass)
        {
            IFDTManagerCallback objFrame = ((IApplet)objAppletReference).ClsTkDispatcherAccess;
            // Without a frame nothing is opened or recorded.
            if (objFrame == null)
                return GeneralCodes.eCMUTOBJMNGR_INTERNALERROR;
            GeneralCodes enmRetVal = objFrame.OpenForm(sViewClass);
            if (enmRetVal == GeneralCodes.OK)
                AddActiveForm(0, sViewClass);
            return enmRetVal;
        }

        internal GeneralCodes CloseForm(string sViewClass)
        {
            // Finds the first entry for the class by its name part; a class that isn't recorded
            // returns S_FALSE without touching the frame.
            int intNameStart = strActiveForms.IndexOf(AppletHelper.ACTIVEFORMSNUMBERPOSTFIXANDNAMEPREFIX + sViewClass + AppletHelper.ACTIVEFORMSNAMEPOSTFIX, StringComparison.Ordinal);
            if (intNameStart < 0)
                return GeneralCodes.S_FALSE;
            // Searches back from the name part for NULLCHAR, which is taken as the start of the
            // entry. The digits between that character and the name part are parsed as the view
            // handle.
            int intNumberStart = strActiveForms.LastIndexOf(AppletHelper.NULLCHAR, intNameStart);
            int intViewHandle = int.Parse(strActiveForms.Substring(intNumberStart + 1, intNameStart - intNumberStart - 1), CultureInfo.InvariantCulture);
            int intEnd = strActiveForms.IndexOf(AppletHelper.ACTIVEFORMSNAMEPOSTFIXCHAR, intNameStart);
            // Removes the whole entry, from its start up to and including its closing character.
            strActiveForms = strActiveForms.Remove(intNumberStart, intEnd + 1 - intNumberStart);

            // For number 0 (a form the frame holds) there is no view here, and only the close
            // message is sent.
            IView objView = GetView(intViewHandle);
            if (objView != null)
            {
                objView.Hide();
                objView.Destroy();
                // Unregistering comes after Destroy; the view entry stays with a null view.
                UnregisterView(intViewHandle);
            }
            IFDTManagerCallback objFrame = ((IApplet)objAppletReference).ClsTkDispatcherAccess;
            // The close message goes to the frame for both kinds of form.
            if (objFrame != null)
                return objFrame.SendMessage(AppletHelper.CLOSEFORMMSG + sViewClass);
            return GeneralCodes.OK;
        }

        GeneralCodes IAppletItemManager.fncStartView(string sView)
        {
            return StartForm(sView);
        }

        //register and show a view the frame made
        GeneralCodes IAppletItemManager.fncStartFormbyRef(ref IView objViewClass, string sViewname)
        {
            if (objViewClass == null)
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            // The view gets a new handle, is shown, and is recorded under that handle, so
            // CloseForm can later hide, destroy and unregister it.
            int intViewHandle = RegisterView(objViewClass);
            objViewClass.Show();
            AddActiveForm(intViewHandle, sViewname);
            return GeneralCodes.OK;
        }

        #endregion

        internal void Destroy()
        {
            // Destroys views from the last handle down to 1, skipping the dummy. Clear then drops
            // all items, views, names and forms, so every handle handed out before is invalid.
            for (int intViewHandle = lstViews.Count - 1; intViewHandle > 0; intViewHandle--)
            {
                if (lstViews[intViewHandle].objView != null)
                    lstViews[intViewHandle].objView.Destroy();
            }
            Clear();
        }

        internal void Dispose()
        {
            // Same as Destroy.
            Destroy();
        }
    }

    /// <summary>
    /// Common shape of applet items and sequences: InitFromDDM builds an entry from its DD handle,
    /// and SecondInit runs with its list index once the whole list has been built.
    /// </summary>
    public interface IItem
    {
        string ItemName { get; }
        GeneralCodes InitFromDDM(int iHandle);
        GeneralCodes SecondInit(int iIndex, int iViewHandle, Applet objApplet);

    }
}
