using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// Thrown by callers when a named item cannot be resolved; the three constructors only forward
    /// to ApplicationException.
    /// </summary>
    public class ItemNotFoundException : ApplicationException
    {
        public ItemNotFoundException()
            : base()
        {
        }

        public ItemNotFoundException(string s)
            : base(s)
        {
        }

        public ItemNotFoundException(string s, Exception ex)
            : base(s, ex)
        {
        }
    }

    internal struct ViewEntryData
    {
        internal int iView;
        internal int iUserlong;
        internal int iUpdateInterval;
        internal int intPriority;
    };

    /// <summary>
    /// Per-item helper data; every handle starts as INVALID_HANDLE and the shadow view list and
    /// format text start empty.
    /// </summary>
    internal class HelpInfoForAppletItem
    {
        internal int intCurrentMinIdx, intCurrentMaxIdx, intEnumDdmHandle;
        internal List<ViewEntryData> lstViewsForShadow;
        internal string strFormatData;

        internal HelpInfoForAppletItem()
        {
            this.intCurrentMaxIdx = AppletHelper.INVALID_HANDLE;
            this.intCurrentMinIdx = AppletHelper.INVALID_HANDLE;
            this.intEnumDdmHandle = AppletHelper.INVALID_HANDLE;
            this.lstViewsForShadow = new List<ViewEntryData>();
            this.strFormatData = string.Empty;
        }
    };

    /// <summary>
    /// The four value slots an item keeps; the numbers are used as array indexes, so their order
    /// must not change.
    /// </summary>
    internal enum AccessIdx : int
    {
        SHADOW_IDX = 0,				// Shadow value
        OLD_VALUE_IDX = 1,		   // Old value also used for storing the notification state
        VALUE_IDX = 2,			  // Read value from value queue
        DB_IDX = 3,
        // Ram copy of database value, can be modified by user
    }

    /// <summary>
    /// Items are addressed by handle, which is their list index, so items must never be removed or
    /// reordered.
    /// </summary>
    internal class AppletItemCollection
    {
        internal List<AppletItem> lstAppletItems;
        internal int[] intArrOldValueStates;
        internal AppletItemCollection()
        {
            this.lstAppletItems = new List<AppletItem>();
            this.lstAppletItems.Add(new AppletItem());//dummy entry at index 0: a handle is the list index
            // Starts empty.
            this.intArrOldValueStates = new int[0];
        }
    };

}
