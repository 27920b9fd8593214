/*
 * Maps a device record's request and response telegrams onto applet items. InitFromDDM reads the
 * record layout from the DD manager. From it, it builds field descriptors with bit offset, width,
 * type, direction, and an applet-item handle or constant; it also stores the read and write
 * request templates and sets capability bits in intBitMask. SecondInit then resolves the response,
 * state and response-control item handles. At run time ReadRequest and WriteRequest produce
 * outgoing telegrams, while ReadResponse, WriteResponse and Notify copy response data back into
 * applet items and move the record state through SetState. The item manager must be assigned
 * before InitFromDDM, since almost every method works through it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;

namespace DRAVEVIO.DTM500.Library
{

    /// <summary>
    /// Represents a Record backend functionality
    /// </summary>
    public sealed class Record : IItem
    {
        #region Members

        /// <summary>
        /// Record-level capability bits kept in intBitMask. READ_RECORD and WRITE_RECORD are set by
        /// InitFromDDM when a non-empty request head, override or tail exists. The HAVE_* bits say
        /// whether request fields (FIELDSIN) are encoded into the outgoing telegram and whether
        /// response fields (FIELDSOUT) are decoded back. These values overlap the per-field bits
        /// declared further down: 0x00000004 is HAVE_READ_FIELDSIN here but DIRECTION_REQUEST on a
        /// field. Each constant must therefore only be tested against its own mask.
        /// </summary>
        private const int CONST_BIT_READ_RECORD = 0x00000001;
        private const int CONST_BIT_WRITE_RECORD = 0x00000002;
        /// <summary>
        /// Set only for dynamic read records that have request fields; it makes ReadRequest build
        /// the telegram through BuildRequestWithFields, and makes ReadResponse and Notify refresh
        /// the request items afterwards.
        /// </summary>
        private const int CONST_BIT_HAVE_READ_FIELDSIN = 0x00000004;
        private const int CONST_BIT_HAVE_READ_FIELDSOUT = 0x00000008;
        private const int CONST_BIT_HAVE_WRITE_FIELDSIN = 0x00000010;
        private const int CONST_BIT_HAVE_WRITE_FIELDSOUT = 0x00000020;
        /// <summary>
        /// Fixed widths in bits that InitFromDDM gives to float, double and HART date fields,
        /// whatever data length the DD manager reports. DecodeResponseForFieldsOut then uses these
        /// widths in its fit checks.
        /// </summary>
        private const int FLOAT_BIT_SIZE = 32;
        private const int DOUBLE_BIT_SIZE = 64;
        private const int HART_DATE_BIT_SIZE = 24;

        // to store bitMask value
        private int intBitMask;
        
        //internal class to represent the Fields details
        private class Fields
        {
            /// <summary>
            /// Applet-item handle in objAppletItemManager when this field's iBitMask has
            /// CONST_BIT_IS_APPLET_ITEM. Otherwise it is a constant that BuildRequestWithFields
            /// writes into the request telegram as it is.
            /// </summary>
            internal int    iApItmOrConst;
            /// <summary>
            /// Value type of the linked applet item as reported by the DD manager. It selects the
            /// typed get/put and encode/decode case in every switch over fields; constant fields
            /// leave it at its default.
            /// </summary>
            internal DataTypeId enmDataTypeId;
            /// <summary>
            /// Width of the field in the telegram data section, in bits. InitFromDDM derives it
            /// from the data type, and constant fields always get 8.
            /// </summary>
            internal int    iBitLen;
            /// <summary>
            /// Bit position relative to the start of the data section: byte offset times 8 plus bit
            /// offset, so byte 2 bit 3 gives 19. Request encoding adds
            /// intRequestTelegramStartDataBitIdx to it, while response decoding applies it directly
            /// to the received data array.
            /// </summary>
            internal int    iBitOffsetFromDataStart;
            /// <summary>
            /// Per-field flags: CONST_BIT_ENDIAN_LH for byte order, CONST_BIT_DIRECTION_REQUEST
            /// and/or CONST_BIT_DIRECTION_RESPONSE, and CONST_BIT_IS_APPLET_ITEM when iApItmOrConst
            /// is an item handle. Most loops select fields by requiring a direction bit together
            /// with IS_APPLET_ITEM, which excludes constants.
            /// </summary>
            internal int    iBitMask;
        }

        // to store parameters of SR-Record
        private int                 intResponseHandle;
        /// <summary>
        /// SecondInit fills the three handles. intResponseHandle comes from a name lookup of the
        /// response item, whose octets ReadResponse, WriteResponse and SetState overwrite.
        /// intResponseControlHandle and intStateHandle come from registering this record's view at
        /// the response-control and state items. Notify tells notifications apart by comparing the
        /// notified handle with these two.
        /// </summary>
        private int                 intResponseControlHandle;
        /// <summary>
        /// The record state lives in this item as an unsigned value. SetState writes it, and Notify
        /// reads it back to choose its branch.
        /// </summary>
        private int                 intStateHandle;
        /// <summary>
        /// Cyclic update time derived by CalculateNewCyclicTime. It is zero until then, and is
        /// reset to zero whenever no qualifying view has a positive interval.
        /// </summary>
        private int                 intUpdateInterval;

        // to store priority as taken from View-Items
        private int                 intPriority;

        // to store ReadRequest telegram
        private int[]    intArrReadReqTelegram;

        // to store WriteRequest telegram
        private int[]    intArrWriteReqTelegram;
        
        // to store the start bit postition of the datasection in the request telegram
        private int intRequestTelegramStartDataBitIdx;

        // to store the data-length of the datasection in the request telegram
        private int intRequestTelegramDataBitLen;

        // to store info about Fields
        private List<Record . Fields> lstFields;

        // to store RecordName
        private string strRecordName = String . Empty;

        // to store component name
        private string strComponentName = "DTGSvApplet - Record";

        // to store const-bits to represent the endianess in the  Endian attribute 
        private const int CONST_BIT_ENDIAN_LH       = 0x00000001;
        // to store const-bit to represent the direction of the request in the Direction attribute 
        private const int CONST_BIT_DIRECTION_RESPONSE  = 0x00000002;
        /// <summary>
        /// Per-field bit for fields that are encoded into the request telegram. InitFromDDM sets it
        /// for the request field list; in non-dynamic records that have fields, it sets it on every
        /// field together with the response bit.
        /// </summary>
        private const int CONST_BIT_DIRECTION_REQUEST   = 0x00000004;
        /// <summary>
        /// Per-field bit meaning iApItmOrConst is an applet-item handle, not a constant. It is set
        /// only when the field's object identifier resolved to a valid handle.
        /// </summary>
        private const int CONST_BIT_IS_APPLET_ITEM      = 0x00000008;

        // to store AppletItem collection
        private AppletItemManager           objAppletItemManager;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor to initialize the object
        /// </summary>

        public Record ()
        {
            // create collection objects
            lstFields       = new List<Record . Fields>();

            // initialize internal variables
            intArrReadReqTelegram       = new int[0];
            // Start with empty templates so that ReadRequest and WriteRequest hand back a
            // non-null, zero-length telegram for records whose request data was never loaded.
            intArrWriteReqTelegram      = new int[0];
        }

        #endregion

        #region Property

        /// <summary>
        /// True when InitFromDDM saw a non-empty read head, read override or read tail and set
        /// CONST_BIT_READ_RECORD.
        /// </summary>
        internal bool IsReadRecord
        {
            get
            {
                if ( ( intBitMask & CONST_BIT_READ_RECORD ) > 0 )               //0x0000001
                    return ( true );
                else
                    return ( false );
            }
        }

        /// <summary>
        /// True when a write head, override or tail was loaded. InitFromDDM sets the write bits
        /// only for non-dynamic records, or for dynamic records that did not already become read
        /// records.
        /// </summary>
        internal bool IsWriteRecord
        {
            get
            {
                if ( ( intBitMask & CONST_BIT_WRITE_RECORD ) > 0 )              //0x0000002
                    return ( true );
                else
                    return ( false );
            }
        }

        /// <summary>
        /// Write-only link to the item manager shared by all methods. Assign it before InitFromDDM,
        /// which already dereferences it to fetch the record data.
        /// </summary>
        internal AppletItemManager AppItemManager
        {
            set
            {
                objAppletItemManager            = value;
            }
        }

        /// <summary>
        /// Smallest positive view update interval found by the last CalculateNewCyclicTime call,
        /// after each interval was masked to its low 15 bits.
        /// </summary>
        internal int UpdateInterval                 // this is in milliseconds 
        {
            get
            {
                return ( intUpdateInterval );
            }
        }

        /// <summary>
        /// Priority copied from the last view with a positive interval that CalculateNewCyclicTime
        /// visited. Each view list is walked from its end, so the view at the lowest index wins,
        /// not necessarily the view with the shortest interval.
        /// </summary>
        internal int Priority
        {
            get
            {
                return ( intPriority );
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Recomputes intUpdateInterval and intPriority from the views attached to this record's
        /// response fields. An item counts only when the record manager names this record as that
        /// item's read record. Its views' intervals are masked to 15 bits and the smallest positive
        /// one is kept; views with 500, 0 and 200 give 200. The method returns OK on every path,
        /// and lookup failures are only logged.
        /// </summary>
        internal GeneralCodes CalculateNewCyclicTime ( Applet objApplet )
        {

            int                     intCount                = 0;
            int                     intViewUpdateTime       = 0;
            int                     intHandle               = 0;
            
            GeneralCodes            enmRetVal;
            
            // we need to get the Record-Handle & Then Check if it matches with the AppletIemHandle that is obtained from TOP Data structure
            // we pass the parameter only to get the ErrorCode in case of Some Wrong in RecordName
            enmRetVal               = objApplet . RecordManagerInstance .FindItem ( strRecordName , out intHandle );
            if ( enmRetVal  != GeneralCodes . OK )
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_RECORDS, "Not able to find the Item " + strRecordName +" in the Record-collection");
            
            // to calculate the minimum cyclic-time needed

            // to check if the record is also placed in view-Items
            int                     intFieldMask            = CONST_BIT_DIRECTION_RESPONSE | CONST_BIT_IS_APPLET_ITEM;
            foreach (  Record . Fields objFields in lstFields )
            {
                // Only fields with both CONST_BIT_DIRECTION_RESPONSE and CONST_BIT_IS_APPLET_ITEM
                // are looked at. Request-only fields and constants contribute no interval and no
                // priority.
                if ((objFields . iBitMask & intFieldMask) == intFieldMask)
                {
                    // get the view-Entry-Data
                    IItem objItem = objAppletItemManager[objFields . iApItmOrConst];
                    // Gets the read record registered for this applet item; SecondInit registers
                    // records through AddReadRecordToAppletItem. When that record is not this one,
                    // the item's views are skipped and the two handles are logged.
                    int intHandleInNotify = objApplet.RecordManagerInstance.ReadRecordForAppletItem(objItem.ItemName);

                    if (intHandle == intHandleInNotify)
                    {

                        // The item is cast to AppletItem to reach GetViewsToNotify. An entry of
                        // another type would raise InvalidCastException, which this method does
                        // not catch.
                        AppletItem objAppItem = (AppletItem)objItem;
                        List<ViewEntryData>    lstItems                = null;

                        // GetViewsToNotify fills the list. When the call fails, the list is not
                        // read and this item contributes nothing.
                        enmRetVal = objAppItem.GetViewsToNotify(ref lstItems, true);
                        if (enmRetVal != GeneralCodes.OK)
                            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "Not able to get the numbers of views to be notified " + objItem.ItemName);

                        if ((enmRetVal == GeneralCodes.OK) && (lstItems.Count > 0))
                        {
                            // Walks the view list from its last index down to 0.
                            intCount = lstItems.Count - 1;
                            while (intCount >= 0)
                            {
                                { ViewEntryData objEntry = lstItems[intCount]; objEntry.iUpdateInterval = objEntry.iUpdateInterval & 0x7fff; lstItems[intCount] = objEntry; }
                                if (lstItems[intCount].iUpdateInterval > 0)
                                {
                                    // intViewUpdateTime starts at 0, so the first positive
                                    // interval is taken as it is. Later ones replace it only when
                                    // they are smaller.
                                    if (intViewUpdateTime < 1)                  // that menas it's either 0 or -1
                                        intViewUpdateTime = lstItems[intCount].iUpdateInterval;
                                    else
                                    {
                                        if (lstItems[intCount].iUpdateInterval < intViewUpdateTime)
                                            intViewUpdateTime = lstItems[intCount].iUpdateInterval;
                                    }
                                    // Priority is overwritten by every view with a positive
                                    // interval, whether or not that view set the minimum.
                                    this.intPriority = lstItems[intCount].intPriority;
                                }
                                intCount--;
                            }

                        }

                    }
                    else 
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "Handles are not same " + intHandle.ToString(objAppletItemManager.objCulture) + " " + intHandleInNotify.ToString(objAppletItemManager.objCulture));
                        
                    }
                }
            }

            // Assigned even when the result is 0, so a record whose views all have zero intervals
            // falls back to 0.
            if (intViewUpdateTime != this.intUpdateInterval)
                this.intUpdateInterval = intViewUpdateTime;
            
            return ( GeneralCodes . OK );
        }

        /// <summary>
        /// Decides whether a write telegram must be sent and collects the DD re-read lists of the
        /// request fields. bIsNeeded starts as bForce, and records without
        /// CONST_BIT_HAVE_WRITE_FIELDSIN always need the write. Otherwise the result is false only
        /// when not forced and every request applet-item field has both SAME_VALUE and INITALIZED.
        /// For example, states SAME_VALUE|INITALIZED and INITALIZED alone give true. bIsWriteRecord
        /// reports the write-record bit; the return code is the last GetObjectDataRest result, or
        /// OK.
        /// </summary>
        internal GeneralCodes IsRecordNeedToWrite ( bool bForce, ref bool bIsNeeded , ref string[] sArrReRead, ref bool bIsWriteRecord)
        {
            // Get the state of the record and if write is not triggered then find out the state of the RecordMember
            // if the any of Record State gets changed, then Write the record
            bool                                    bIsStateChanged     = false;
            GeneralCodes                            enmRetVal           = GeneralCodes . OK;
            bIsNeeded                                                   = bForce;
            // there are 2 cases :
            // 1 ) The record gets set to the Record-State of READY at the same transitional step  that the data is placed into the
            //     Record-members
            // 2 ) At first the record gets set to the Record-State of RECORD_FIELDS_REFRESHED (as a pre-command) and then gets set
            //     to the Record-State of READY after the data is placed into the Record-members in this case no pre-command data
            //     is set into the Record-members and the pro-command data is placed into Record-Members prior to the transistion
            //     into the Record-State of RECORD_FIELDS_REFRESHED 
            bIsWriteRecord                                              = ( ( intBitMask & CONST_BIT_WRITE_RECORD ) > 0 ); 
            // check if the Record is a Write-Record with Fields_In
            if ( ( intBitMask & CONST_BIT_HAVE_WRITE_FIELDSIN ) > 0 )               //0x00000010
            {
                // look into the each Fields member details and check if the state of record is changed to the specific state 
                // in that case consider that the Record is also needed
                int                                 intFieldMask        = CONST_BIT_DIRECTION_REQUEST | CONST_BIT_IS_APPLET_ITEM;
                // The scan runs only when not forced. It goes from the last field down and stops
                // as soon as one field needs writing.
                if ( ! bIsNeeded )
                {
                    int         iFieldCount         = lstFields . Count - 1;
                    do
                    {
                        // bIsStateChanged only records that at least one request applet-item field
                        // exists, whether or not its state changed.
                        if ( ( lstFields[iFieldCount] . iBitMask & intFieldMask ) == intFieldMask )
                        {
                            bIsStateChanged         = true;
                            AppletItem              objAppletItem   = (AppletItem)objAppletItemManager[lstFields[iFieldCount] . iApItmOrConst];
                            // A field needs writing when its state lacks SAME_VALUE or lacks
                            // INITALIZED; one missing bit is enough.
                            if ( ( ( objAppletItem . State & (int)AppItemStates . SAME_VALUE ) != (int)AppItemStates . SAME_VALUE )   || 
                                 ( ( objAppletItem . State & (int)AppItemStates . INITALIZED ) != (int)AppItemStates . INITALIZED ) )
                            {
                                bIsNeeded       = true;
                                // Setting the index to 0 makes the decrement below end the
                                // do-while, so the remaining fields are not examined.
                                iFieldCount     = 0;
                            }
                        }
                        iFieldCount--;
                    } while ( iFieldCount >= 0 );
                }
                // Single & and | on bools evaluate both operands but give the same truth value as
                // && and ||. Re-read lists are gathered when a request field triggered the write,
                // and on every forced call.
                if ( ( bIsNeeded & bIsStateChanged ) | bForce )
                {
                    IDDManager  objDDManager = objAppletItemManager . DDManagInstance;
                    foreach (  Record . Fields objFields in lstFields )
                    {
                        if ( ( objFields . iBitMask & intFieldMask ) == intFieldMask )
                        {
                            AppletItem  objAppletItem = (AppletItem)objAppletItemManager[objFields . iApItmOrConst];
                            Flags       enmFlag;
                            string      strValue;
                            double      dblValue;
                            string[]    strArrFieldReRead;

                            // Only the re-read list is kept. The two double and the two string out
                            // parameters share one variable each, so those values are discarded.
                            enmRetVal = objDDManager . GetObjectDataRest ( objAppletItem . AppletItemHandle,
                                                                         out enmFlag,
                                                                         out dblValue,
                                                                         out dblValue,
                                                                         out strValue,
                                                                         out strArrFieldReRead,
                                                                         out strValue);
                            // While sArrReRead is null, the first list is taken as it is; later
                            // lists are appended. Fields yielding {a} and {b, c} give {a, b, c} in
                            // field order. A non-null array passed in by the caller is kept and
                            // extended.
                            sArrReRead = sArrReRead == null ? strArrFieldReRead : sArrReRead . Concat ( strArrFieldReRead ) . ToArray ( );
                        }
                    }
                }
                // With no request applet-item fields at all, nothing can show the record as
                // unchanged, so the write is treated as needed.
                if ( ! bIsNeeded && ! bIsStateChanged )
                    bIsNeeded = true;
            }
            else
                bIsNeeded    = true;

            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage( strComponentName , Severity . SEV_DEBUG_OBJECTS, "Value of bIsNeeded is in IsRecordNeedToWrite " + bIsNeeded . ToString(objAppletItemManager.objCulture));
            return(enmRetVal);
        }

        /// <summary>
        /// Returns the handles of request applet-item fields, in field order, for records with
        /// CONST_BIT_HAVE_READ_FIELDSOUT. Every other record gets an empty array. Constants and
        /// response-only fields are never included.
        /// </summary>
        internal int[] GetAppletItemsToRead ()
        {
            if ( ( intBitMask & CONST_BIT_HAVE_READ_FIELDSOUT ) > 0 )           // 0x00000008
            { 
                int                     intFieldMask            = CONST_BIT_DIRECTION_REQUEST | CONST_BIT_IS_APPLET_ITEM;
                List<int>              lstAppItems             = new List<int>();
                int[]                  intArrAppItems;

                for ( int irecFieldCtr = 0 ; irecFieldCtr < lstFields . Count ; irecFieldCtr++ )
                {
                    if ( ( lstFields[irecFieldCtr] . iBitMask & intFieldMask ) == intFieldMask )
                        lstAppItems . Add ( lstFields[irecFieldCtr] . iApItmOrConst );
                }
                intArrAppItems    = new int[lstAppItems.Count];
                lstAppItems.CopyTo(intArrAppItems);
                return ( intArrAppItems );
            }
            else
                return ( new int[0] );
        }

        /// <summary>
        /// For records with read or write response fields, reads each response applet item's shadow
        /// value (SHADOW_IDX) and writes it back through the Put overload for its type. Items whose
        /// state already contains SAME_VALUE then get INITALIZED set. Per-field failures are only
        /// logged, and the method returns OK once the loop ends. Records without either FIELDSOUT
        /// bit return FAILED, since enmRetVal keeps its initial value. NullReferenceException and
        /// ArgumentException also give FAILED; other exceptions propagate.
        /// </summary>
        internal GeneralCodes Adjust ()
        {
            GeneralCodes        enmRetVal = GeneralCodes.FAILED;
            
            try
            {
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Record:Adjust", Severity.SEV_DEBUG_HALT, "Line 1");
                // 0x28 is HAVE_WRITE_FIELDSOUT | HAVE_READ_FIELDSOUT; either bit alone is enough
                // to adjust the fields.
                if (( intBitMask & ( CONST_BIT_HAVE_WRITE_FIELDSOUT | CONST_BIT_HAVE_READ_FIELDSOUT ) ) > 0  )           // 0x00000028
                {
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage("Record:Adjust", Severity.SEV_DEBUG_HALT, "Line 2 Number of fields:" + lstFields . Count);
                    // These scratch values are reused from field to field. Each Get overwrites its
                    // variable before the matching Put reads it.
                    int         intValue        = 0;
                    Double      dblValue        = 0.0;
                    Single      fltValue        = 0;
                    string      strValue        = String . Empty;
                    bool        bValue          = false;
                    byte[]      bytArrValue     = null;
                    UInt32      uintValue       = 0;
                    int         intFieldMask    = CONST_BIT_DIRECTION_RESPONSE | CONST_BIT_IS_APPLET_ITEM;
            
                    foreach (  Record . Fields objFields in lstFields )
                    {
                        if ( ( objFields . iBitMask & intFieldMask ) == intFieldMask  )
                        {
                            // Data types without a case leave enmRetVal unchanged. The state step
                            // below then follows the previous field's result, or FAILED for the
                            // first field.
                            switch ( objFields . enmDataTypeId )
                            {
							case DataTypeId . Float :
								// Every case follows the same pattern: read the shadow copy, and
								// only if that succeeded, write it with the Put overload for the
								// type.
								enmRetVal = objAppletItemManager . GetFloatIntern ( objFields . iApItmOrConst , ref fltValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutFloat ( objFields . iApItmOrConst , fltValue , false , true , true );
								AppletHelper . objDTGDebuggerHelper . DTGTraceMessage ( "Record:Adjust" , Severity . SEV_DEBUG_HALT , "Inside float " + fltValue . ToString () );
								break;
							case DataTypeId . Double :
								enmRetVal = objAppletItemManager . GetDoubleIntern ( objFields . iApItmOrConst , ref dblValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutDouble ( objFields . iApItmOrConst , dblValue , false , true , true );
								break;
							case DataTypeId . String :
								enmRetVal = objAppletItemManager . GetStringIntern ( objFields . iApItmOrConst , ref strValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutString ( objFields . iApItmOrConst , strValue , false , true );
								break;
							case DataTypeId . Integer :
								enmRetVal = objAppletItemManager . GetIntInternEx ( objFields . iApItmOrConst , ref intValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutIntEx ( objFields . iApItmOrConst , intValue , false , true , true );
								break;
							case DataTypeId . Unsigned :
								enmRetVal = objAppletItemManager . GetUIntInternEx ( objFields . iApItmOrConst , ref uintValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutUIntEx ( objFields . iApItmOrConst , uintValue , false , true , true );
								AppletHelper . objDTGDebuggerHelper . DTGTraceMessage ( "Record:Adjust" , Severity . SEV_DEBUG_HALT , "Inside Uint " + uintValue . ToString () );
								break;
							case DataTypeId . Bcd :
								// Declared inside the switch section, so it starts at 0 for every
								// BCD field.
								UInt32 uintBCDValue = 0;
								enmRetVal = objAppletItemManager . GetBCDIntern ( objFields . iApItmOrConst , ref uintBCDValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutBCD ( objFields . iApItmOrConst , uintBCDValue , false , true , true );
								break;
							case DataTypeId . PackedString :
								// Array results are reset to null before each Get, so a failed Get
								// cannot pass an earlier field's bytes on.
								bytArrValue = null;
								enmRetVal = objAppletItemManager . GetPCAIntern ( objFields . iApItmOrConst , ref bytArrValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutPCA ( objFields . iApItmOrConst , bytArrValue , false , true );
								break;
							case DataTypeId . HartDate :
								bytArrValue = null;
								enmRetVal = objAppletItemManager . GetHartDateIntern ( objFields . iApItmOrConst , ref bytArrValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutHartDate ( objFields . iApItmOrConst , bytArrValue , false , true );
								break;
							case DataTypeId . Boolean :
								enmRetVal = objAppletItemManager . GetBooleanIntern ( objFields . iApItmOrConst , ref bValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutBoolean ( objFields . iApItmOrConst , bValue , false , true );
								break;
							case DataTypeId . Octets :
								bytArrValue = null;
								enmRetVal = objAppletItemManager . GetOctetsIntern ( objFields . iApItmOrConst , ref bytArrValue , AccessIdx . SHADOW_IDX , true );
								if ( enmRetVal == GeneralCodes . OK )
									enmRetVal = objAppletItemManager . PutOctets ( objFields . iApItmOrConst , bytArrValue , false , true );
								break;
							}
                            if ( enmRetVal != GeneralCodes . OK )
                                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage ( strComponentName , Severity . SEV_DEBUG_OBJECTS, "Return value in the Adjust Method is after putting data " + enmRetVal . ToString() + " for the data-type " + objFields . enmDataTypeId . ToString ());
                            // The item state is touched only after a successful Put.
                            if ( enmRetVal == GeneralCodes . OK )
                            {
                                AppletItem objItem = (AppletItem)objAppletItemManager[objFields . iApItmOrConst];
                                // INITALIZED is added only to items that already carry SAME_VALUE.
                                // Nothing is reset, and CONST_BIT_HAVE_WRITE_FIELDSIN is passed as
                                // the option value.
                                if ( ( (int)AppItemStates . SAME_VALUE & objItem . State ) > 0 )
                                    enmRetVal = objAppletItemManager . SetItemStateIntern ( objFields . iApItmOrConst,
                                                                                              (byte)AppItemStates . INITALIZED,
                                                                                              0,
                                                                                            CONST_BIT_HAVE_WRITE_FIELDSIN,
                                                                                              false ); // false for SetState
                            }
                        }
                    }
                    // The overall result is OK whatever the per-field results logged above were.
                    enmRetVal             = GeneralCodes . OK;
                }
            }
            catch ( NullReferenceException objException )
            {
                // An exception from any field ends the loop, so the fields after it are not
                // adjusted.
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_ISSUE_INTERN, objException . Message + "\n"  + objException . StackTrace);
                return GeneralCodes.FAILED;
            }
            catch ( ArgumentException objException )
            {
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_ISSUE_INTERN, objException . Message + "\n"  + objException . StackTrace);
                return GeneralCodes.FAILED;
            }
            return(enmRetVal);
        }

        /// <summary>
        /// Applies the same set and reset state masks to every applet-item field of the record,
        /// request or response, skipping constants. Records with none of the four FIELDS bits are
        /// left alone. Both masks are truncated to a byte. The result is that of the last
        /// SetItemStateIntern call, or OK when no field qualifies. Notify passes INITALIZED |
        /// SAME_VALUE as the reset mask to clear both bits after an error response.
        /// </summary>
        internal GeneralCodes SetAppletItemsState(  int iSetState,
                                                    int iResetState,
                                                    int iStateOpt )
        {
            GeneralCodes        enmRetVal = GeneralCodes . OK;

            // 0x3C covers all four FIELDS bits.
            if ( ( intBitMask & ( CONST_BIT_HAVE_READ_FIELDSIN | CONST_BIT_HAVE_READ_FIELDSOUT | CONST_BIT_HAVE_WRITE_FIELDSIN | CONST_BIT_HAVE_WRITE_FIELDSOUT ) ) > 0 )   //0x0000003C
            {
                foreach (Record.Fields objFields in lstFields)
                {
                    if ( ( CONST_BIT_IS_APPLET_ITEM & objFields.iBitMask )  > 0 )          // 0x00000008
                    {
                        enmRetVal = objAppletItemManager . SetItemStateIntern ( objFields . iApItmOrConst,
                                                                                (byte)iSetState,
                                                                                (byte)iResetState,
                                                                                iStateOpt, false );   // false -- for setstate call
                    }
                };
            }
            return ( enmRetVal );
        }

        /// <summary>
        /// Stores a read response in the response item, then decodes field values. Only the current
        /// length of the response item is used: the response bytes go into a fresh array of that
        /// length, and the data length goes into its last four entries. Request fields are
        /// refreshed when CONST_BIT_HAVE_READ_FIELDSIN is set, response fields are decoded from
        /// iArrData, and the record state is set last. Only the SetState result is returned;
        /// earlier failures are only logged.
        /// </summary>
        internal GeneralCodes ReadResponse ( int                    iResult,
                                             int                    iRespLen,
                                             ref int [ ]            iArrRespData,
                                             byte                   bytDataLen,
                                             ref int [ ]            iArrData )
        {
            bool                                bDataTooShort   = false;
            int[]                               intArrTelData  = new int[0];
            
            // Only the length of the current response octets is used here. This return code is
            // always overwritten below.
            GeneralCodes                        enmRetVal       = ((IAppletItemManager)objAppletItemManager) . fncGetOctets (   intResponseHandle,    
                                                                                               ref intArrTelData,
                                                                                               false);

            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item in read response -1" + strRecordName);
            int intLength = intArrTelData.Length;
            // A new zeroed array of the same length replaces the old contents, so entries the copy
            // below does not reach stay 0.
            intArrTelData = new int[intLength];

            // The copy is 8 bits per entry and never longer than the item. With 20 entries and
            // iRespLen 30, 160 bits are copied; with iRespLen 12, only 96 bits are copied and the
            // last 8 entries stay 0.
            if ( iRespLen > 0 )
                enmRetVal = DTGHelper . BitsCopy ( iArrRespData, ( 8 * ( intLength > iRespLen ? iRespLen : intLength ) ), ref intArrTelData, 0, 0 );

            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item in read response -2" + strRecordName);
            // bytDataLen is written as 32 bits at bit offset 8*(length-4), that is, into the last
            // four entries. It overwrites any response bytes copied there; with 20 entries it
            // lands at bit 128.
            enmRetVal = DTGHelper . LongToTel ( bytDataLen , 32, true, ref intArrTelData, ( 8 * ( intLength - 4 ) ) );
            
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item in read response -3 " + strRecordName);
            enmRetVal               = objAppletItemManager . PutOctets ( intResponseHandle, DTGHelper . IntArrToByteArr ( intArrTelData ), false, true );
            
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item in read response -4" + strRecordName);
            if ( enmRetVal != GeneralCodes . OK )
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Return value After Put in ReadResponse " + enmRetVal.ToString());

            if ( ( intBitMask & CONST_BIT_HAVE_READ_FIELDSIN ) > 0 )            //0x00000004
            {
                // DecodeResponseForFieldsIn returns a RecordState, which is cast numerically to
                // GeneralCodes only for this check.
                enmRetVal   = (GeneralCodes)DecodeResponseForFieldsIn( iResult );
                if ( enmRetVal != GeneralCodes . OK )
                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Return value After Decoding-In in ReadResponse " + enmRetVal . ToString ());
            }
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage("Testing Code", Severity.SEV_DEBUG_HALT, "Got response for Item in read response -5" + strRecordName);
                    
            // Response fields are decoded from iArrData, not from iArrRespData. bDataTooShort
            // reports any field that ends beyond bytDataLen bytes.
            enmRetVal   = DecodeResponseForFieldsOut ( bytDataLen, iArrData, ref bDataTooShort);
            if (enmRetVal != GeneralCodes.OK)
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "Return value After Decoding-Out in ReadResponse " + enmRetVal.ToString());
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item in read response -6 " + strRecordName);

            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code" , Severity . SEV_DEBUG_HALT , "Got response for Item in read response - " + iResult);
            // Result 0 gives IDLE, or READ_DATA_RECIEVED | READ_DATA_TOO_SHORT when some field did
            // not fit; any other result gives READ_DATA_RECIEVED. Passing OK keeps SetState from
            // touching the response item.
            if ( iResult == 0 )
                enmRetVal             = SetState ( ( bDataTooShort ? RecordState . READ_DATA_RECIEVED | RecordState . READ_DATA_TOO_SHORT : RecordState . IDLE ), GeneralCodes . OK );
            else
                enmRetVal             = SetState ( RecordState . READ_DATA_RECIEVED, GeneralCodes . OK );
            
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item in read response -7 " + strRecordName + enmRetVal.ToString());
            if ( enmRetVal != GeneralCodes . OK )
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Return value from ReadResponse " + enmRetVal . ToString ());
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item in read response " + strRecordName);
            return ( enmRetVal );
        }

        /// <summary>
        /// Stores a write response the same way ReadResponse does. The differences: it writes 0 as
        /// the data length, refreshes only request fields, and sets IDLE for result 0 or
        /// ERROR_IN_PROC otherwise. Any exception inside the try sets WriteFailure with E_FAIL.
        /// Through SetState, that also replaces the response item's content with the error code.
        /// </summary>
        internal GeneralCodes WriteResponse ( int                               iResult,
                                              byte                              bytRespLen,
                                              int [ ]                      iArrRespData )
        {
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item -1 " + strRecordName);
            int[]    intArrTelData = new int[0];
           
            GeneralCodes        enmRetVal       = ((IAppletItemManager)objAppletItemManager) . fncGetOctets ( intResponseHandle, ref intArrTelData, false);
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item -2 " + strRecordName);
            try
            {
                int intLen = intArrTelData.Length;

                // bytRespLen is a byte, so at most 255 bytes come from iArrRespData, and never
                // more than the item's length.
                if ( bytRespLen > 0 )
                    enmRetVal = DTGHelper . BitsCopy ( iArrRespData, ( 8 * ( intLen > bytRespLen ? bytRespLen : intLen ) ), ref intArrTelData, 0, 0 );
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item -3 " + strRecordName);

                // Zero takes the place of the data length in the last four entries.
                enmRetVal = DTGHelper . LongToTel ( 0, 32, true, ref intArrTelData, ( 8 * ( intLen - 4 ) ) );
                
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item -4 " + strRecordName);
                if ( enmRetVal != GeneralCodes . OK )
                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Return value after LongToTel in WriteResponse Method " + enmRetVal . ToString () );
                enmRetVal               = objAppletItemManager . PutOctets ( intResponseHandle, DTGHelper . IntArrToByteArr ( intArrTelData ), false, true );
                
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item -5 " + strRecordName);

                // DecodeResponseForFieldsIn tests the FIELDSIN bits itself, so no record-level
                // test is needed here. Its result is overwritten by the SetState call below.
                enmRetVal   = (GeneralCodes)DecodeResponseForFieldsIn ( iResult );
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item -6 " + strRecordName);

                enmRetVal   = SetState ( iResult == 0 ? RecordState . IDLE 
                                                      : RecordState . ERROR_IN_PROC, 
                                                      GeneralCodes . OK );


                if ( enmRetVal != GeneralCodes . OK )
                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_RECORDS, "Return value after Decoding in WriteResponse Method " + enmRetVal . ToString () );
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item  " + strRecordName);
            }
            catch ( Exception exception )
            {
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ("Testing Code", Severity . SEV_DEBUG_HALT, "Got response for Item  Exception.....  " + strRecordName + exception . Message + exception . StackTrace);
                enmRetVal   = SetState ( RecordState . WriteFailure, GeneralCodes . E_FAIL );
            }
            return ( enmRetVal );
        }

        /// <summary>
        /// Reacts to a change of the record's state item or response-control item. The stored
        /// record state selects the branch; enmCurrentRecordState starts as IDLE and hands a queue
        /// state back to the caller. In the read-data states, the control value decides:
        /// REQUEST_SEND is reported, RESPONSE_RECIEVED leads to decoding, marking and IDLE, and
        /// ERROR_RESPONSE_RECIEVED clears INITALIZED and SAME_VALUE before IDLE. A state-item
        /// change finishes the record the same way unless another record or sequence view wants the
        /// response-control item. Returns the last manager call's result.
        /// </summary>
        internal GeneralCodes Notify ( Applet       objAppletRef,
                                       int          iItemHandle,
                                       bool         bShadowValue,
                                       ref RecordState enmCurrentRecordState)
        {
            int                                 iRecordState    = 0;
            int                                 iResponseControl= 0;
            bool                                bIsInterested   = false;
            int                                 intCount        = 0;
            // The record manager and the sequence manager are the two views that IsOtherInterested
            // checks.
            IView [ ]                           objViews        = new IView [2];

            // This result is returned unless a branch overwrites it.
            GeneralCodes                        enmRetVal      = objAppletRef . AppletItemManagerInstance . GetUIntValue ( intStateHandle, ref iRecordState);

            enmCurrentRecordState  = RecordState.IDLE; // no queue state notified it something beyond suitable
            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_RECORDS, "Queue State Notify of record is " + enmCurrentRecordState.ToString());
            RecordState enmRecordState  = (RecordState)iRecordState;
            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_RECORDS, "Queue State Notify of enmRecordState is " + enmRecordState.ToString());

            switch ( enmRecordState )
            {
                case RecordState . IDLE :
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_RECORDS, "Queue State bShadowValue is " + bShadowValue .ToString() + "iItemHandle is" + iItemHandle.ToString()) ;
                    // In IDLE, a shadow-value notification whose negated handle equals
                    // REQUEST_SEND or RESPONSE_RECIEVED is reported back as that state. Every
                    // other case stays IDLE.
                    if ( bShadowValue && ( (int)RecordState . REQUEST_SEND == -iItemHandle  || (int)RecordState . RESPONSE_RECIEVED == -iItemHandle ) )
                    {
                      AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_OBJECTS , "Queue State inside record state ready ");
                      enmCurrentRecordState = (RecordState)( -iItemHandle );
                    }
                    AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + enmCurrentRecordState.ToString());
                    break;
                // An error response in the stored state needs no action here.
                case RecordState . ERROR_RESPONSE_RECIEVED :
                    break;
                case RecordState . READ_DATA_RECIEVED :
                // RecordState values are combined as flags. Only these three combinations take
                // this branch; any other combination falls to default.
                case RecordState . READ_DATA_RECIEVED | RecordState . ERROR_RECIEVED :
                case RecordState . READ_DATA_RECIEVED | RecordState . READ_DATA_TOO_SHORT :
                    // Notification from the response-control item: its own stored value decides
                    // what happens.
                    if ( iItemHandle == intResponseControlHandle )
                    {
                        enmRetVal   = objAppletRef . AppletItemManagerInstance . GetUIntValue ( intResponseControlHandle, ref iResponseControl);
                        RecordState localRecordState = (RecordState)iResponseControl;
                        AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + localRecordState.ToString());
                        switch ( localRecordState )
                        {
                            case RecordState . REQUEST_SEND :
                                enmCurrentRecordState   = RecordState . REQUEST_SEND;
                                AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + enmCurrentRecordState.ToString());
                                break;
                            case RecordState . RESPONSE_RECIEVED :
                                // Request fields are refreshed only with
                                // CONST_BIT_HAVE_READ_FIELDSIN. DecodeResponseForFieldsIn returns
                                // IDLE on all its paths, so the reported state is IDLE afterwards.
                                if ( ( intBitMask & CONST_BIT_HAVE_READ_FIELDSIN ) > 0 )    //0x00000004
                                    enmCurrentRecordState   = DecodeResponseForFieldsIn ( 0 );
                                AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + enmCurrentRecordState.ToString());
                                if ( ( intBitMask & CONST_BIT_HAVE_READ_FIELDSOUT ) > 0 )   //0x00000008
                                {
                                    int     intFieldMask        = CONST_BIT_DIRECTION_RESPONSE | CONST_BIT_IS_APPLET_ITEM;
                                    for ( intCount = 0 ; intCount < lstFields . Count ; intCount++ )
                                    {
                                        // Each response applet-item field gets SAME_VALUE set and
                                        // nothing reset.
                                        if ( intFieldMask == ( intFieldMask & lstFields[intCount] . iBitMask ) )
                                            enmRetVal   = objAppletItemManager . SetItemStateIntern (lstFields[intCount] . iApItmOrConst,
                                                                                                                 (byte)AppItemStates . SAME_VALUE,
                                                                                                                 0,
                                                                                                                 0, false ); // false for SetState
                                        AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + enmCurrentRecordState.ToString());

                                    }
                                }

                                    // Ends the cycle whatever the decode and marking results were.
                                    enmRetVal   = SetState ( RecordState . IDLE, GeneralCodes . OK );
                                break;
                            case RecordState . ERROR_RESPONSE_RECIEVED :
                                // Clears INITALIZED and SAME_VALUE on every applet-item field,
                                // request or response. IsRecordNeedToWrite will then see every
                                // request field as needing a write.
                                enmRetVal   = SetAppletItemsState ( 0,
                                                                    (int)AppItemStates . INITALIZED | (int)AppItemStates . SAME_VALUE,0 );
                                enmRetVal   = SetState ( RecordState . IDLE , GeneralCodes . OK );
                                break;
                        }
                    }
                    else if ( iItemHandle == intStateHandle )
                    {
                        // A change of the state item itself. The record finishes only when no
                        // registered record or sequence view wants the response-control item;
                        // otherwise the state is left for that view.
                        objViews [ 0 ]  = objAppletRef . RecordManagerInstance;
                        objViews [ 1 ]  = objAppletRef . SequenceManagerInstance;
                        enmRetVal       = objAppletItemManager . IsOtherInterested( intResponseControlHandle, ref bIsInterested, objViews , false );
                        if ( enmRetVal  == GeneralCodes . OK && !bIsInterested)
                        {
                            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage("Testing...Record - ", Severity . SEV_DEBUG_OBJECTS, String.Format("Record State of the Record is changed by Record class To {0}", RecordState.IDLE));

                            if ( ( intBitMask & CONST_BIT_HAVE_READ_FIELDSIN ) > 0 )    //0x00000004
                                enmCurrentRecordState   = DecodeResponseForFieldsIn ( 0 );
                            AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + enmCurrentRecordState.ToString());
                            if ( ( intBitMask & CONST_BIT_HAVE_READ_FIELDSOUT ) > 0 )   //0x00000008
                            {
                                int     intFieldMask        = CONST_BIT_DIRECTION_RESPONSE | CONST_BIT_IS_APPLET_ITEM;
                                for ( intCount = 0 ; intCount < lstFields . Count ; intCount++ )
                                {
                                    if ( intFieldMask == ( intFieldMask & lstFields[intCount] . iBitMask ) )
                                        enmRetVal   = objAppletItemManager . SetItemStateIntern (lstFields[intCount] . iApItmOrConst,
                                                                                                             (byte)AppItemStates . SAME_VALUE,
                                                                                                             0,
                                                                                                             0, false ); // false for SetState
                                    AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + enmCurrentRecordState.ToString());

                                }
                            }

                                enmRetVal   = SetState ( RecordState . IDLE, GeneralCodes . OK );
                        }
                        else
                        {
                            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage("Testing...Record - ", Severity . SEV_DEBUG_OBJECTS, String.Format("Record State Will not be modified to Ready as somebody else is intrested!"));
                        }
                    }
                    break;
                // Error-in-processing states mirror the read-data branch, with three differences.
                // A pending REQUEST_SEND is reported as RESPONSE_RECIEVED. Request fields are
                // refreshed without testing CONST_BIT_HAVE_READ_FIELDSIN. Response fields are not
                // marked SAME_VALUE.
                case RecordState . ERROR_IN_PROC :
                case RecordState . ERROR_IN_PROC | RecordState . ERROR_RECIEVED :
                case RecordState . ERROR_IN_PROC | RecordState . READ_DATA_TOO_SHORT :
                if ( iItemHandle == intResponseControlHandle )
                    {
                        enmRetVal   = objAppletRef . AppletItemManagerInstance . GetUIntValue ( intResponseControlHandle, ref iResponseControl);
                        RecordState localRecordState = (RecordState)iResponseControl;
                        AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + localRecordState.ToString());
                        switch ( localRecordState )
                        {
                            case RecordState . REQUEST_SEND :
                                enmCurrentRecordState   = RecordState . RESPONSE_RECIEVED;
                                AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + enmCurrentRecordState.ToString());
                                break;
                            case RecordState . RESPONSE_RECIEVED :
                                enmCurrentRecordState   = DecodeResponseForFieldsIn ( 0 );
                                AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + enmCurrentRecordState.ToString());
                                enmRetVal   = SetState ( RecordState . IDLE, GeneralCodes . OK );
                                break;
                            case RecordState . ERROR_RESPONSE_RECIEVED :
                                enmRetVal   = SetAppletItemsState ( 0,
                                                                    (int)AppItemStates . INITALIZED | (int)AppItemStates . SAME_VALUE, 0 );
                                enmRetVal   = SetState ( RecordState . IDLE , GeneralCodes . OK );
                                break;
                        }
                    }
                    else if ( iItemHandle == intStateHandle )
                    {
                        objViews [ 0 ]  = objAppletRef . RecordManagerInstance;
                        objViews [ 1 ]  = objAppletRef . SequenceManagerInstance;
                        enmRetVal       = objAppletItemManager . IsOtherInterested( intResponseControlHandle, ref bIsInterested, objViews , false );
                        if ( enmRetVal  == GeneralCodes . OK && !bIsInterested)
                        { 
                            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage("Testing...Record - ", Severity . SEV_DEBUG_OBJECTS, String.Format("Record State of the Record is changed by Record class To {0}", RecordState.IDLE));

                            // Refreshing is unconditional here, but DecodeResponseForFieldsIn
                            // changes nothing unless a FIELDSIN bit is set.
                            enmCurrentRecordState   = DecodeResponseForFieldsIn ( 0 );
                            AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity .  SEV_DEBUG_RECORDS , "Queue State Notify " + enmCurrentRecordState.ToString());
                            enmRetVal   = SetState ( RecordState . IDLE, GeneralCodes . OK );
                        }
                        else
                            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage("Testing...Record - ", Severity . SEV_DEBUG_OBJECTS, String.Format("Record State Will not be modified to Ready as somebody else is intrested!"));
                    }
                    break;
                default :
                    break;
            }
            if ( enmRetVal != GeneralCodes . OK )
                AppletHelper . objDTGDebuggerHelper . DTGTraceMessage( strComponentName , Severity . SEV_ISSUE_GENERAL , "Return value from the Method notify is: " + enmRetVal.ToString());
            return(enmRetVal);
        }

        /// <summary>
        /// Produces the outgoing read telegram. With CONST_BIT_HAVE_READ_FIELDSIN, a new telegram
        /// is built from the template and the current request field values; otherwise the stored
        /// template is handed back. Only NullReferenceException is caught, and it turns into
        /// FAILED.
        /// </summary>
        internal GeneralCodes ReadRequest(ref int[] iArrTelegram)
        {
            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "inside ReadRequest of record");
            GeneralCodes        enmRetVal   = GeneralCodes.OK;
            try
            {
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_HALT, "ReadRequest If condition value  " + intBitMask);
                // Without request fields, iArrTelegram receives the template array itself, not a
                // copy. A caller that writes into it changes the template for every later read
                // request.
                if ((intBitMask & CONST_BIT_HAVE_READ_FIELDSIN) > 0)
                {

                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_HALT, "ReadRequest Inside Fields_In Condition");
                    //place only the datavalues into the request telegrams
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_HALT, "call BuildRequestWithFields ");
                    enmRetVal = BuildRequestWithFields(intArrReadReqTelegram, ref iArrTelegram);
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_HALT, "this.intArrReadReqTelegram count is inside if: " + intArrReadReqTelegram.Length.ToString());
                }
                else
                {
                    //take the telegram for the read request, as it is from "db"
                    iArrTelegram = intArrReadReqTelegram;
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_HALT, "this.intArrReadReqTelegram count is inside else: " + intArrReadReqTelegram.Length.ToString());

                }
                if (enmRetVal != GeneralCodes.OK)
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_HALT, "Queue State:From ReadRequest the return value is " + enmRetVal.ToString());
                return (enmRetVal);
            }
            catch (NullReferenceException objException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_ISSUE_INTERN, objException.Message + "\n" + objException.StackTrace);
                return GeneralCodes.FAILED;
          }
        }

        /// <summary>
        /// Writes a new record state into the state item. When enmErrorCode is not OK, the code is
        /// first stored as a 32-bit value in a four-entry array and put into the response item,
        /// replacing its content. If that put fails, the state is left unchanged and the put result
        /// returned. Otherwise the result of writing the state is returned. Index and cast
        /// exceptions give FAILED.
        /// </summary>
        internal GeneralCodes SetState(RecordState enmRecordState, GeneralCodes enmErrorCode)
        {
            AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_RECORDS, "Queue State SetState of record is " + enmRecordState.ToString());
            try
            {
                if (enmErrorCode != GeneralCodes.OK)
                {
                    // Four entries hold the 32-bit code at bit 0, with the same low-high order
                    // flag that other callers pass for CONST_BIT_ENDIAN_LH fields.
                    int[] intArrTelData = new int[4];
                    GeneralCodes enmRetVal = DTGHelper.LongToTel((int)enmErrorCode, 32, true, ref intArrTelData, 0);
                    enmRetVal = objAppletItemManager.PutOctets(intResponseHandle, DTGHelper.IntArrToByteArr(intArrTelData),false,true);
                    if (enmRetVal != GeneralCodes.OK)
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "ErrorCode is " + enmRetVal.ToString()+" SetState");
                        return ( enmRetVal );
                    }
                }
              
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage("Testing...Record - ", Severity.SEV_DEBUG_OBJECTS, String.Format("Record State of the record {0} is {1}", strRecordName , enmRecordState));
                // This is the value Notify later reads back from intStateHandle to choose its
                // branch.
                return objAppletItemManager.PutUInt(intStateHandle, (int)enmRecordState, false, true,false);
            }
            catch ( IndexOutOfRangeException objException )
            {
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_ISSUE_INTERN, objException . Message + "\n"  + objException . StackTrace);
                return GeneralCodes.FAILED;
            }
            catch ( InvalidCastException objException )
            {
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_ISSUE_INTERN, objException . Message + "\n"  + objException . StackTrace);
                return GeneralCodes.FAILED;
            }
            
        }

        /// <summary>
        /// Produces the outgoing write telegram the way ReadRequest does, using the write template
        /// and CONST_BIT_HAVE_WRITE_FIELDSIN. As there, a record without request fields hands the
        /// caller the template array itself. Index and cast exceptions give FAILED.
        /// </summary>
        internal GeneralCodes WriteRequest(ref int[] iArrTelegram)
        {
            GeneralCodes        enmRetVal   = GeneralCodes.OK;
            try
            {
                if ((intBitMask & CONST_BIT_HAVE_WRITE_FIELDSIN) > 0)           //0x00000010
                {
                    //place only the datavalues into the request telegrams
                    enmRetVal = BuildRequestWithFields(intArrWriteReqTelegram, ref iArrTelegram);
                }
                else
                {
                    //take the telegram for the write request, as it is from "db"
                    iArrTelegram = intArrWriteReqTelegram;
                }
                return (enmRetVal);
            }
            catch (IndexOutOfRangeException objException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_ISSUE_INTERN, objException.Message + "\n" + objException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_ISSUE_INTERN, objException.Message + "\n" + objException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Decodes response applet-item fields from iArrData into their items. Offsets count from
        /// the start of iArrData. A field fits when offset plus width is at most 8*bytDataLen: with
        /// bytDataLen 4 (32 bits), a field at 24 with width 16 ends at 40 and sets bDataTooShort.
        /// Fixed-size types are skipped when they do not fit; octets, strings and packed strings
        /// still store the bits present. Returns the last decode or put result, or FAILED when none
        /// ran.
        /// </summary>
        private GeneralCodes DecodeResponseForFieldsOut ( byte            bytDataLen,
                                                          int [ ]         iArrData,
                                                          ref bool        bDataTooShort )
        {
            GeneralCodes        enmRetVal       = GeneralCodes.FAILED;

            Single              sValue          = 0.0f;
            Double              dValue          = 0.0;
            Int64               lngValue        = 0;
            string              strValue        = string . Empty;
            int[]               iArrValue       = new int[0];

            // Reset first, so the caller sees only this call's outcome.
            bDataTooShort                       = false;
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( "DecodeResponseForFieldsOut", Severity  . SEV_DEBUG_HALT , "DecodeResponseForFieldsOut 1 Method Called");
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( "DecodeResponseForFieldsOut", Severity  . SEV_DEBUG_HALT , "DecodeResponseForFieldsOut 2" + lstFields . Count);
            // Records with neither FIELDSOUT bit skip every field and return FAILED.
            if ( ( intBitMask & ( CONST_BIT_HAVE_READ_FIELDSOUT | CONST_BIT_HAVE_WRITE_FIELDSOUT ) ) > 0 ) //0x00000028
            {
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( "DecodeResponseForFieldsOut", Severity . SEV_DEBUG_HALT , "DecodeResponseForFieldsOut 3 Inside if Condition.Mask Value " + intBitMask);
                int         intFieldMask        = CONST_BIT_DIRECTION_RESPONSE | CONST_BIT_IS_APPLET_ITEM;

                foreach ( Record . Fields objFields in lstFields )
                {
                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( "DecodeResponseForFieldsOut", Severity . SEV_DEBUG_HALT , "DecodeResponseForFieldsOut 4 bytmask " + intFieldMask);
                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( "DecodeResponseForFieldsOut", Severity . SEV_DEBUG_HALT , "DecodeResponseForFieldsOut 5 BitMask Value in Collection" + objFields . iBitMask);
                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( "DecodeResponseForFieldsOut", Severity . SEV_DEBUG_HALT , "DecodeResponseForFieldsOut 6 if condition value" + ( intFieldMask & objFields . iBitMask ).ToString());
                    if ( ( intFieldMask & objFields . iBitMask ) == intFieldMask )
                    {
                        AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( "DecodeResponseForFieldsOut", Severity . SEV_DEBUG_HALT , "DecodeResponseForFieldsOut 7 " + objFields.enmDataTypeId.ToString());
                        switch ( objFields . enmDataTypeId )
                        {
                            case DataTypeId . Unsigned :

                                // The fit is checked before reading, so no bits beyond the
                                // received data length are decoded for this type.
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * bytDataLen ) )
                                {
                                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Data is too short inside DecodeResponseFieldsOut for UINT" );
                                    bDataTooShort           = true;
                                }
                                else
                                {
                                    // Unsigned, integer, BCD and boolean fields read iBitLen bits
                                    // through LongFromTel, in the byte order given by
                                    // CONST_BIT_ENDIAN_LH.
                                    enmRetVal               = DTGHelper . LongFromTel ( ref lngValue,
                                                                                        objFields . iBitLen,
                                                                                        ( objFields . iBitMask & CONST_BIT_ENDIAN_LH ) > 0,
                                                                                        ref iArrData,
                                                                                        objFields . iBitOffsetFromDataStart );
                                        if ( enmRetVal  == GeneralCodes . OK )
                                            enmRetVal   = objAppletItemManager . PutUIntEx ( objFields . iApItmOrConst, 
                                                                                             (uint)lngValue,
                                                                                             true,
                                                                                             true,
                                                                                             false );                     // false for PutData()
                                }
                                break;
                            case DataTypeId . Integer :
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * bytDataLen ) )
                                {
                                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Data is too short inside DecodeResponseFieldsOut for INT" );
                                    bDataTooShort           = true;
                                }
                                else
                                {
                                    enmRetVal               = DTGHelper . LongFromTel ( ref lngValue,
                                                                                        objFields . iBitLen,
                                                                                        ( objFields . iBitMask & CONST_BIT_ENDIAN_LH ) > 0,
                                                                                        ref iArrData,
                                                                                        objFields . iBitOffsetFromDataStart );
                                    // The raw value is sign-extended from iBitLen bits by shifting
                                    // it to the top of the 64-bit value and back arithmetically.
                                    // With iBitLen 8, raw 0xFF becomes -1 and raw 0x7F stays 127.
                                    if ( enmRetVal  == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutIntEx ( objFields . iApItmOrConst,
                                                                                        (Int32)( ( lngValue << ( 64 - objFields . iBitLen ) ) >> ( 64 - objFields . iBitLen ) ),
                                                                                        true,
                                                                                        true,
                                                                                        false );           // false for PutData()
                                }
                                break;
                            case DataTypeId . Float :
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * bytDataLen ) )
                                {
                                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Data is too short inside DecodeResponseFieldsOut for FLOAT" );
                                    bDataTooShort           = true;
                                }
                                else
                                {
                                    // FloatFromTel takes no width; iBitLen is used here only for
                                    // the fit check.
                                    enmRetVal               = DTGHelper . FloatFromTel ( ref sValue,
                                                                                         ( objFields . iBitMask & CONST_BIT_ENDIAN_LH ) > 0,
                                                                                         ref iArrData,
                                                                                         objFields . iBitOffsetFromDataStart );
                                    if ( enmRetVal  == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutFloat ( objFields . iApItmOrConst,
                                                                                        sValue,
                                                                                        true,
                                                                                        true,
                                                                                        false );          // false for PutData()
                                }
                                break;
                            case DataTypeId . Double :
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * ( bytDataLen ) ) )
                                {
                                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Data is too short inside DecodeResponseFieldsOut for Double" );
                                    bDataTooShort           = true;
                                }
                                else
                                {
                                    enmRetVal               = DTGHelper . DoubleFromTel ( ref dValue,
                                                                                          ( objFields . iBitMask & CONST_BIT_ENDIAN_LH ) > 0,
                                                                                          ref iArrData,
                                                                                          objFields . iBitOffsetFromDataStart );
                                    if ( enmRetVal  == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutDouble ( objFields . iApItmOrConst,
                                                                                         dValue,
                                                                                         true,
                                                                                         true,
                                                                                         false );     // false for PutData()
                                }
                                break;
                            case DataTypeId . Octets :
                                // Room for iBitLen bits rounded up to whole entries; 20 bits need
                                // 3.
                                iArrValue      = new int [ ( objFields . iBitLen + 7 ) / 8 ];
                                // lngValue is reused as the number of bits received from the
                                // field's offset on. When that is positive, the copy takes the
                                // smaller of it and iBitLen. With 32 bits received, offset 16 and
                                // width 24, 16 bits are stored and bDataTooShort is still set.
                                lngValue    = ( 8 * bytDataLen ) - objFields . iBitOffsetFromDataStart;
                                if ( lngValue   > 0 )
                                {
                                    lngValue    = objFields.iBitLen > lngValue ? lngValue : objFields.iBitLen;
                                    enmRetVal   = DTGHelper . BitsCopy ( iArrData,
                                                                        (int)lngValue,
                                                                        ref iArrValue,
                                                                        objFields . iBitOffsetFromDataStart,
                                                                        0 );
                                    if ( enmRetVal  == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutOctets ( objFields . iApItmOrConst,
                                                                                         DTGHelper . IntArrToByteArr ( iArrValue ),
                                                                                         true,
                                                                                         true );
                                }
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * bytDataLen ) )
                                    bDataTooShort           = true;
                                break;
                            case DataTypeId . String :
                                // Strings take the same partial path as octets: the received part
                                // is decoded and stored, and the fit check afterwards still flags
                                // a truncated field.
                                lngValue                = ( 8 * bytDataLen ) - objFields . iBitOffsetFromDataStart;
                                if ( lngValue           > 0 )
                                {
                                    lngValue            = objFields . iBitLen > lngValue ? lngValue : objFields . iBitLen;
                                    enmRetVal           = DTGHelper . StringFromTel ( ref strValue,
                                                                                     (int)lngValue,
                                                                                     ref iArrData,
                                                                                     objFields . iBitOffsetFromDataStart );
                                    if ( enmRetVal  == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutString ( objFields . iApItmOrConst,
                                                                                         strValue,
                                                                                         true,
                                                                                         true );
                                }
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * bytDataLen ) )
                                    bDataTooShort       = true;
                                break;
                            case DataTypeId . Bcd :
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * bytDataLen ) )
                                {
                                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Data is too short inside DecodeResponseFieldsOut for BCD" );
                                    bDataTooShort       = true;
                                }
                                else
                                {
                                    enmRetVal           = DTGHelper . LongFromTel ( ref lngValue,
                                                                                    objFields . iBitLen,
                                                                                    ( objFields . iBitMask & CONST_BIT_ENDIAN_LH ) > 0,
                                                                                    ref iArrData,
                                                                                    objFields . iBitOffsetFromDataStart );
                                    if ( enmRetVal  == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutBCD ( objFields . iApItmOrConst,
                                                                                      (uint)lngValue,
                                                                                      true,
                                                                                      true,
                                                                                      false );       // false for PutData()

                                }
                                break;
                            case DataTypeId . PackedString :
                                // Packed strings use the same partial copy as octets and are
                                // stored through PutPCA.
                                iArrValue      = new int [ ( objFields . iBitLen + 7 ) / 8 ];
                                lngValue    = ( 8 * bytDataLen ) - objFields . iBitOffsetFromDataStart;
                                if ( lngValue   > 0 )
                                {
                                    lngValue    = objFields.iBitLen > lngValue ? lngValue : objFields.iBitLen;
                                    enmRetVal   = DTGHelper . BitsCopy ( iArrData, (int)lngValue, ref iArrValue, objFields . iBitOffsetFromDataStart, 0 );
                                    if ( enmRetVal  == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutPCA ( objFields . iApItmOrConst,
                                                                                      DTGHelper . IntArrToByteArr ( iArrValue ),
                                                                                      true,
                                                                                      true );
                                }
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * bytDataLen ) )
                                {
                                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Data is too short inside DecodeResponseFieldsOut for PCA" );
                                    bDataTooShort   = true;
                                }
                                break;
                            case DataTypeId . HartDate :
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * bytDataLen ) )
                                    bDataTooShort   = true;
                                else
                                {
                                    // Three entries hold the 24-bit date. Their order is reversed
                                    // after the copy and before PutHartDate;
                                    // BuildRequestWithFields reverses again when encoding, so both
                                    // directions agree.
                                    iArrValue       = new int [3];
                                    enmRetVal       = DTGHelper . BitsCopy ( iArrData,
                                                                            objFields . iBitLen,
                                                                            ref iArrValue,
                                                                            objFields . iBitOffsetFromDataStart,
                                                                            0 );
                                    Array . Reverse ( iArrValue );
                                    if ( enmRetVal     == GeneralCodes . OK )
                                        enmRetVal       = objAppletItemManager . PutHartDate ( objFields . iApItmOrConst,
                                                                                           DTGHelper . IntArrToByteArr ( iArrValue ),
                                                                                           true,
                                                                                           true );
                                }

                                break;
                            case DataTypeId . Boolean :
                                if ( ( objFields . iBitLen + objFields . iBitOffsetFromDataStart ) > ( 8 * bytDataLen ) )
                                {
                                    AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Data is too short inside DecodeResponseFieldsOut for Bool" );
                                    bDataTooShort = true;
                                }
                                else
                                {
                                    enmRetVal               = DTGHelper . LongFromTel ( ref lngValue,
                                                                                        objFields . iBitLen,
                                                                                        ( objFields . iBitMask & CONST_BIT_ENDIAN_LH ) > 0,
                                                                                        ref iArrData,
                                                                                        objFields . iBitOffsetFromDataStart );
                                    // Any non-zero value in the field's bits becomes true.
                                    if ( enmRetVal  == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutBoolean ( objFields . iApItmOrConst,
                                                                                          0 != lngValue,
                                                                                          true,
                                                                                          true );
                                }
                                break;
                        }
                        if ( enmRetVal != GeneralCodes . OK )
                            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Return value after the operations is in DecodeResponseFieldsOut " + enmRetVal . ToString () + " for Datatype " + objFields . enmDataTypeId . ToString () );
                    }
                }
            }
            return ( enmRetVal );
        }

        /// <summary>
        /// Refreshes request applet-item fields after a response, only for result 0 and records
        /// with a FIELDSIN bit. Each field's current value is fetched through the
        /// IAppletItemManager getter and put back with the flags the response decoding uses. On
        /// success the item gets INITALIZED and SAME_VALUE. The return value is IDLE on every path,
        /// including after any exception; failures are only logged.
        /// </summary>
        private RecordState DecodeResponseForFieldsIn   ( int iResult )
        {
            try
            {
            // Starts as FAILED, so a call that processes no field also logs the failure message at
            // the end.
            GeneralCodes        enmRetVal       = GeneralCodes.FAILED;
                
            Single              sValue          = 0;
            Double              dValue          = 0;
            string              strValue        = string . Empty;
            Boolean             boolValue       = false;
            int[]               intArrValue     = null;
            int                 intValue        = 0;
            UInt32              uintValue       = 0;

            if ( iResult == 0 )
            {
                // 0x14 is HAVE_READ_FIELDSIN | HAVE_WRITE_FIELDSIN.
                if ( ( intBitMask & ( CONST_BIT_HAVE_READ_FIELDSIN | CONST_BIT_HAVE_WRITE_FIELDSIN ) ) > 0 )          // 0x00000014
                {
                    int         intFieldMask        = CONST_BIT_DIRECTION_REQUEST | CONST_BIT_IS_APPLET_ITEM;
                    foreach (  Record . Fields objFields in lstFields )
                    {
                        if ( ( intFieldMask & objFields . iBitMask) == intFieldMask )               //0x0000000C)
                        {
                            switch ( objFields . enmDataTypeId )
                            {
                                case DataTypeId . Unsigned :
                                    enmRetVal   = ((IAppletItemManager)objAppletItemManager) . GetUIntValueEx ( objFields . iApItmOrConst, ref uintValue );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutUIntEx ( objFields . iApItmOrConst,
                                                                                         uintValue,
                                                                                         true,
                                                                                         true,
                                                                                         false );          // false for PutData()
                                    break;
                                case DataTypeId . Integer :
                                    enmRetVal   = ((IAppletItemManager)objAppletItemManager) . fncGetIntValue ( objFields . iApItmOrConst, ref  intValue );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutIntEx ( objFields . iApItmOrConst,
                                                                                        intValue,
                                                                                        true,
                                                                                        true,
                                                                                        false );                // false for PutData()
                                    break;
                                case DataTypeId . Float :
                                    enmRetVal   = ((IAppletItemManager)objAppletItemManager) . fncGetFloatValue( objFields . iApItmOrConst, ref sValue);
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutFloat (objFields . iApItmOrConst, 
                                                                                          sValue, 
                                                                                          true, 
                                                                                          true,
                                                                                          false);          // false for PutData()
                                    break;
                                    
                                case DataTypeId . Double :
                                    enmRetVal   = ((IAppletItemManager)objAppletItemManager) . GetDoubleValue ( objFields . iApItmOrConst, ref dValue );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutDouble ( objFields . iApItmOrConst, 
                                                                                         dValue, 
                                                                                         true, 
                                                                                         true,
                                                                                         false);         // false for PutData()
                                    break;
                                case DataTypeId . Octets: 
                                    enmRetVal   = ((IAppletItemManager)objAppletItemManager) . fncGetOctetsValue ( objFields . iApItmOrConst, ref intArrValue );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutOctets ( objFields . iApItmOrConst,
                                                                                         DTGHelper . IntArrToByteArr ( intArrValue),
                                                                                         true,
                                                                                         true);
                                    break;
                                case DataTypeId . String :
                                    enmRetVal   = ((IAppletItemManager)objAppletItemManager) . fncGetStringValue ( objFields . iApItmOrConst, ref strValue );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutString ( objFields . iApItmOrConst, 
                                                                                         strValue, 
                                                                                         true, 
                                                                                         true );
                                    break;
                                case DataTypeId . Bcd :
                                    // BCD values are fetched as int and written back through
                                    // PutUInt, not PutBCD.
                                    enmRetVal       = ((IAppletItemManager)objAppletItemManager) . fncGetBCDValue ( objFields . iApItmOrConst, ref intValue );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutUInt ( objFields . iApItmOrConst,
                                                                                       intValue,
                                                                                       true,
                                                                                       true,
                                                                                       false );           // false for PutData()
                                    break;
                                case DataTypeId . PackedString :
                                    enmRetVal       = ((IAppletItemManager)objAppletItemManager) . fncGetPCAValue ( objFields . iApItmOrConst, ref intArrValue );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutPCA ( objFields . iApItmOrConst,
                                                                                      DTGHelper . IntArrToByteArr ( intArrValue ),
                                                                                      true,
                                                                                      true );
                                    break;
                                case DataTypeId . HartDate :
                                    enmRetVal       = ((IAppletItemManager)objAppletItemManager) . fncGetHartDateValue ( objFields . iApItmOrConst, ref intArrValue );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutHartDate ( objFields . iApItmOrConst,
                                                                                           DTGHelper . IntArrToByteArr ( intArrValue ),
                                                                                           true,
                                                                                           true );
                                    break;
                                case DataTypeId . Boolean :
                                    enmRetVal       = ((IAppletItemManager)objAppletItemManager) . fncGetBooleanValue ( objFields . iApItmOrConst, ref boolValue );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = objAppletItemManager . PutBoolean ( objFields . iApItmOrConst,
                                                                                          boolValue,
                                                                                          true,
                                                                                          true );
                                    break;
                            }
                            // The state is updated only after a successful put. The set mask
                            // INITALIZED | SAME_VALUE is truncated to a byte.
                            if ( enmRetVal == GeneralCodes . OK )
                                enmRetVal   = objAppletItemManager . SetItemStateIntern ( objFields . iApItmOrConst,
                                                                                            (byte)( AppItemStates . INITALIZED | AppItemStates . SAME_VALUE ),
                                                                                            0,
                                                                                            0,
                                                                                            false );     // false for SetState
                        }
                    }
                }
            }
            else
            {
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Argument passed is not zero in DecodeResponseForFieldsIn Method" );
            }
            if ( enmRetVal != GeneralCodes . OK )
            {
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_ISSUE_GENERAL, "Failure in DecodeResponseForFieldsIn Method - UNABLE TO SET RECORD STATE AS EXPECTED" );
            }
            return ( RecordState . IDLE );
        }
        catch (Exception objException)
        {
            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( "Testing...Record - ", Severity . SEV_DEBUG_OBJECTS, objException.Message + objException.StackTrace);
            return RecordState.IDLE;
        }
        }
        /// <summary>
        /// Builds a request telegram from the template by inserting a data section at
        /// intRequestTelegramStartDataBitIdx. The template bits before that index are copied first.
        /// Every request field is then written at start index plus its offset, either from its
        /// applet item's current value (VALUE_IDX) or as a constant. Finally the template bits from
        /// the index on follow the data section. A failed head copy returns FAILED; otherwise the
        /// last step's result is returned, with four exception types mapped to FAILED.
        /// </summary>
        private GeneralCodes BuildRequestWithFields ( int [ ]    iArrInReqTelegram,
                                                       ref int[]       iArrBuildReqTelegram )
        {
            float               fltValue            = 0;
            Double              dblValue            = 0;
            Int64               lngValue;
            int[]               iArrValue           = null;
            byte[]              bytArrValue;
            string              strValue            = string . Empty;
            Boolean             boolValue           = false;
            UInt32              uintValue           = 0;

            GeneralCodes        enmRetVal      = GeneralCodes.FAILED;

            try
            {
                int intdecArrInReqTelegramCount    = iArrInReqTelegram.Length;
                // The length is the template length plus the data bits, rounded up to whole
                // entries: a 6-entry template with 20 data bits gives (20 + 48 + 7) / 8 = 9.
                int intBuildReqTelegramLen     = ( intRequestTelegramDataBitLen + ( intdecArrInReqTelegramCount * 8 ) + 7 ) / 8;
                iArrBuildReqTelegram    = new int[intBuildReqTelegramLen];
        
                // copy the iArrInReqTelegram into the response-telegram, as we suppose that we place only the remaining data into the response telegram
                enmRetVal               = DTGHelper . BitsCopy ( iArrInReqTelegram, intRequestTelegramStartDataBitIdx, ref iArrBuildReqTelegram, 0, 0 );
                
                if ( enmRetVal != GeneralCodes . OK )
                {
                    AppletHelper . objDTGDebuggerHelper . DTGTraceMessage ( strComponentName, Severity . SEV_DEBUG_HALT, "Not able to do the BitCopy in BuildRequestWithFields method" );
                    return GeneralCodes.FAILED;
                }
                // Only fields with the request bit are written; response-only fields are ignored
                // here.
                foreach (Record.Fields objFields in lstFields)
                {
                    if ( ( CONST_BIT_DIRECTION_REQUEST & objFields . iBitMask ) > 0 )        // 0x00000004
                    {
                        // check if the given object is a framework object.. for this object the Endian information is important
                        if ( ( CONST_BIT_IS_APPLET_ITEM & objFields . iBitMask ) > 0 )      //0x0000008                 
                        {
                            // intdecArrInReqTelegramCount is reused inside the switch as scratch
                            // for 32-bit values. This is why it is reloaded from the template
                            // length after the loop.
                            switch ( objFields . enmDataTypeId )
                            {
                                case DataTypeId . Float :
                                    enmRetVal = objAppletItemManager . GetFloatIntern ( objFields . iApItmOrConst, 
                                                                                         ref fltValue, 
                                                                                         AccessIdx . VALUE_IDX, 
                                                                                         true );
                                    // The float's bit pattern is written, not its numeric value:
                                    // 1.0f becomes 0x3F800000. The conversion runs before the
                                    // success test, on whatever fltValue holds after the Get.
                                    intdecArrInReqTelegramCount    = BitConverter . ToInt32 ( BitConverter . GetBytes ( fltValue ), 0 );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = DTGHelper . LongToTel ( intdecArrInReqTelegramCount, 
                                                                              objFields . iBitLen,
                                                                              ( ( CONST_BIT_ENDIAN_LH & objFields . iBitMask ) > 0 ), 
                                                                              ref iArrBuildReqTelegram, 
                                                                              intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    break;
                                case DataTypeId . Double :
                                    enmRetVal = objAppletItemManager . GetDoubleIntern ( objFields . iApItmOrConst, 
                                                                                         ref dblValue, 
                                                                                         AccessIdx . VALUE_IDX, 
                                                                                         true );
                                    // Double values go to DoubleToTel2 as their 64-bit pattern.
                                    lngValue    = BitConverter . ToInt64 ( BitConverter . GetBytes ( dblValue), 0);
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = DTGHelper . DoubleToTel2 ( lngValue, 
                                                                                objFields . iBitLen,
                                                                                ( ( CONST_BIT_ENDIAN_LH & objFields . iBitMask ) > 0 ), 
                                                                                ref iArrBuildReqTelegram, 
                                                                                intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    break;
                                case DataTypeId . String :
                                    enmRetVal = objAppletItemManager . GetStringIntern ( objFields . iApItmOrConst, 
                                                                                         ref strValue, 
                                                                                         AccessIdx . VALUE_IDX, 
                                                                                         true );
                                    // StringToTel gets no width, so iBitLen does not limit what it
                                    // writes.
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = DTGHelper . StringToTel ( strValue, 
                                                                                ref iArrBuildReqTelegram, 
                                                                                intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    break;
                                case DataTypeId . Integer :
                                    enmRetVal = objAppletItemManager . GetIntInternEx ( objFields . iApItmOrConst, 
                                                                                         ref intdecArrInReqTelegramCount, 
                                                                                         AccessIdx . VALUE_IDX, 
                                                                                         true );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = DTGHelper . LongToTel ( intdecArrInReqTelegramCount, 
                                                                               objFields . iBitLen,
                                                                                ( ( CONST_BIT_ENDIAN_LH & objFields . iBitMask ) > 0 ), 
                                                                                ref iArrBuildReqTelegram, 
                                                                                intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    break;
                                case DataTypeId . Unsigned :
                                    enmRetVal = objAppletItemManager . GetUIntInternEx ( objFields . iApItmOrConst, 
                                                                                         ref uintValue, 
                                                                                         AccessIdx . VALUE_IDX, 
                                                                                         true );
                                    // The unsigned value is widened to long, then cast to int,
                                    // keeping the same 32 bits: 0xFFFFFFFF is passed as -1.
                                    lngValue    = BitConverter . ToUInt32 ( BitConverter . GetBytes ( uintValue ), 0 );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = DTGHelper . LongToTel ( (int)lngValue, 
                                                                               objFields . iBitLen,
                                                                                ( ( CONST_BIT_ENDIAN_LH & objFields . iBitMask ) > 0 ), 
                                                                                ref iArrBuildReqTelegram, 
                                                                                intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    break;
                                case DataTypeId . Bcd :
                                    uintValue   = 0;
                                    enmRetVal   = objAppletItemManager . GetBCDIntern ( objFields . iApItmOrConst, 
                                                                                         ref uintValue, 
                                                                                         AccessIdx . VALUE_IDX, 
                                                                                         true );
                                    // BCD values are passed as their 32-bit pattern reinterpreted
                                    // as int.
                                    intdecArrInReqTelegramCount    = BitConverter . ToInt32 ( BitConverter . GetBytes ( uintValue ), 0 );
                                    if ( enmRetVal == GeneralCodes . OK )
                                        enmRetVal   = DTGHelper . LongToTel ( intdecArrInReqTelegramCount, 
                                                                               objFields . iBitLen,
                                                                               ( ( CONST_BIT_ENDIAN_LH & objFields . iBitMask ) > 0 ), 
                                                                               ref iArrBuildReqTelegram, 
                                                                               intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    break;
                                case DataTypeId . PackedString :
                                    bytArrValue  = null;
                                    enmRetVal   = objAppletItemManager . GetPCAIntern ( objFields . iApItmOrConst, 
                                                                                        ref bytArrValue, 
                                                                                        AccessIdx . VALUE_IDX, 
                                                                                        true );
                                    if ( enmRetVal == GeneralCodes . OK )
                                    {
                                        iArrValue   = DTGHelper . ByteArrToIntArr ( bytArrValue );
                                        // The byte array is converted to an int array, and iBitLen
                                        // bits from its start are copied to the field's position.
                                        enmRetVal   = DTGHelper . BitsCopy ( iArrValue, objFields . iBitLen, ref iArrBuildReqTelegram, 0, intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    }
                                    break;
                                case DataTypeId . HartDate :
                                    bytArrValue  = null;
                                    enmRetVal   = objAppletItemManager . GetHartDateIntern ( objFields . iApItmOrConst, 
                                                                                             ref bytArrValue, 
                                                                                             AccessIdx . VALUE_IDX, 
                                                                                             true );
                                    if ( enmRetVal == GeneralCodes . OK )
                                    {
                                        iArrValue   = DTGHelper . ByteArrToIntArr ( bytArrValue );
                                        // Reversed before the copy, matching the reversal in
                                        // DecodeResponseForFieldsOut.
                                        Array . Reverse ( iArrValue );
                                        enmRetVal   = DTGHelper . BitsCopy ( iArrValue, 
                                                                             objFields . iBitLen, 
                                                                             ref iArrBuildReqTelegram, 
                                                                             0, 
                                                                             intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    }
                                    break;
                                case DataTypeId . Boolean :
                                    enmRetVal = objAppletItemManager . GetBooleanIntern ( objFields . iApItmOrConst, 
                                                                                         ref boolValue, 
                                                                                         AccessIdx . VALUE_IDX, 
                                                                                         true );
                                    if ( enmRetVal == GeneralCodes . OK )
                                    {
                                        // true is encoded as -1 so that all iBitLen bits are ones
                                        // (0xFF for an 8-bit field); false gives all zeros.
                                        intdecArrInReqTelegramCount   = boolValue ? -1 : 0;
                                        enmRetVal   = DTGHelper . LongToTel ( intdecArrInReqTelegramCount, 
                                                                               objFields . iBitLen,
                                                                                ( ( CONST_BIT_ENDIAN_LH & objFields . iBitMask ) > 0 ), 
                                                                                ref iArrBuildReqTelegram, 
                                                                                intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    }
                                    break;
                                case DataTypeId . Octets:
                                    bytArrValue      = null;
                                    enmRetVal   = objAppletItemManager . GetOctetsIntern ( objFields . iApItmOrConst, 
                                                                                               ref bytArrValue, 
                                                                                               AccessIdx . VALUE_IDX, 
                                                                                               true );
                                    if ( enmRetVal == GeneralCodes . OK )
                                    {
                                        iArrValue   = DTGHelper . ByteArrToIntArr ( bytArrValue );
                                        enmRetVal   = DTGHelper . BitsCopy ( iArrValue, 
                                                                             objFields . iBitLen, 
                                                                             ref iArrBuildReqTelegram, 
                                                                             0, 
                                                                             intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart );
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_RECORDS, "Data is constant in BuildRequestWithFields Method" );
                            // Constant fields write iApItmOrConst itself, using the field's width
                            // and byte order.
                            enmRetVal               = DTGHelper . LongToTel (   objFields . iApItmOrConst, 
                                                                                    objFields . iBitLen,
                                                                                    ( ( CONST_BIT_ENDIAN_LH & objFields . iBitMask ) > 0 ), 
                                                                                    ref iArrBuildReqTelegram, 
                                                                                    intRequestTelegramStartDataBitIdx + objFields . iBitOffsetFromDataStart ); 
                        }
                    }
                }
                // Reloaded because the switch used this variable as scratch. The template tail,
                // from the start index to its end, is placed right after the data section: with an
                // 8-entry template, start 48 and 20 data bits, 16 bits are copied to bit 68.
                intdecArrInReqTelegramCount         = iArrInReqTelegram.Length;
                        // actually it's not necessary to copy the remaining bits in the datasection
                        if ( intRequestTelegramStartDataBitIdx  < ( intdecArrInReqTelegramCount * 8 ) )
                            enmRetVal = DTGHelper . BitsCopy ( iArrInReqTelegram, 
                                                               ( intdecArrInReqTelegramCount * 8 ) - intRequestTelegramStartDataBitIdx, 
                                                                ref iArrBuildReqTelegram,
                                                               intRequestTelegramStartDataBitIdx, 
                                                               intRequestTelegramStartDataBitIdx + intRequestTelegramDataBitLen );
            }
            catch ( NullReferenceException objException )
            {
                AppletHelper . objDTGDebuggerHelper . DTGTraceMessage ( strComponentName, Severity . SEV_DEBUG_HALT, objException . Message + "\n"  + objException . StackTrace);
                return GeneralCodes.FAILED;
            }
            catch ( IndexOutOfRangeException objException )
            {
                AppletHelper . objDTGDebuggerHelper . DTGTraceMessage ( strComponentName, Severity . SEV_DEBUG_HALT, objException . Message + "\n"  + objException . StackTrace);
                return GeneralCodes.FAILED;
            }
            catch ( FormatException objException )
            {
                AppletHelper . objDTGDebuggerHelper . DTGTraceMessage ( strComponentName, Severity . SEV_DEBUG_HALT, objException . Message + "\n"  + objException . StackTrace);
                return GeneralCodes.FAILED;
            }
            catch ( OverflowException objException )
            {
                AppletHelper . objDTGDebuggerHelper . DTGTraceMessage ( strComponentName, Severity . SEV_DEBUG_HALT, objException . Message + "\n"  + objException . StackTrace);
                return GeneralCodes.FAILED;
            }
            return(enmRetVal);
        }

        #endregion
#region Interface IItem : Implemented Properties
        /// <summary>
        /// The record name filled in by InitFromDDM; empty before that.
        /// </summary>
        string IItem . ItemName
        {
            get
            {
                return ( strRecordName );
            }
        }
#endregion

#region Interface IItem : Implemented Methods

        /// <summary>
        /// Loads the record definition for iDdmHandle and builds lstFields, the request templates
        /// and intBitMask. READ and WRITE record types count as dynamic: their request and response
        /// lists are added in separate passes with separate direction bits. Other types get one
        /// list whose fields carry both directions. Override arrays and the dynamic field list
        /// replace the normal ones when non-empty, and tails are appended to the templates. A
        /// failed DD lookup returns its code, a failed field lookup returns FAILED, and otherwise
        /// OK is returned.
        /// </summary>
        GeneralCodes IItem.InitFromDDM(int iDdmHandle)
        {
            string strItemName = string.Empty;
            int intDataLen = 0;
            GeneralCodes enmRetVal = GeneralCodes.FAILED;
            Boolean bFound = false;
            int loopvar = 0;
            int[] intArrReadRequest = new int[0];
            int[] intArrReadRequestTail = new int[0];
            int[] intArrReadRequestOverride = new int[0];
            int[] intArrWriteRequest = new int[0];
            int[] intArrWriteRequestTail = new int[0];
            int[] intArrWriteRequestOverride = new int[0];
            int intAttrLength = 0;
            Boolean booleanHasRequestFields = false, booleanHasFieldsOut = false, booleanIsDynaRecord = false;
            List<RecordStructureField> fstrfieldlist = new List<RecordStructureField>();
            List<RecordStructureField> rstrfieldlist = new List<RecordStructureField>();
            List<RecordStructureField> dynaFieldList = new List<RecordStructureField>();
            int intFieldsMask = 0;
            int intItemHandle = 0;
            int intFieldEndBit = 0;
            RecordTypeId rectype = RecordTypeId.SIMPLE;
            // strRecordName is filled directly by this call. intAttrLength is overwritten further
            // down before it is used.
            enmRetVal = objAppletItemManager.DDManagInstance.GetRecordData
                 (iDdmHandle, out rectype, out strRecordName,
                 out intAttrLength,
                 out intArrReadRequestOverride, out intArrReadRequest, out intArrReadRequestTail, out intArrWriteRequestOverride, out intArrWriteRequest, out intArrWriteRequestTail,
                 out dynaFieldList,
                 out fstrfieldlist, out rstrfieldlist);
            if (enmRetVal != GeneralCodes.OK)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_ISSUE_INTERN, "Not able to initialize the data from SVD-XML for Records");
                return enmRetVal;
            }

            // Empty read or write data is only traced. The record still initialises; it just gets
            // no READ or WRITE bit.
            if (rectype == RecordTypeId.READ)
            {
                if (intArrReadRequest.Length == 0 && intArrReadRequestTail.Length == 0)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_HALT, "Read field is empty for the record" + strRecordName);
                }
            }
            if (rectype == RecordTypeId.WRITE)
            {
                if (intArrWriteRequest.Length == 0 && intArrWriteRequestTail.Length == 0)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGTraceMessage(strComponentName, Severity.SEV_DEBUG_HALT, "Write field is empty for the record" + strRecordName);
                }
            }

            switch (rectype)
            {
                case RecordTypeId.READ:
                case RecordTypeId.WRITE:
                    booleanIsDynaRecord = true;
                    break;
            }
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage("Record:InitFromDDM", Severity.SEV_DEBUG_HALT, "IsDynaRecord:" + booleanIsDynaRecord.ToString());

            // A non-empty dynamic field list is copied in as the request field list, replacing the
            // one from the record data.
            if (dynaFieldList.Count != 0)
            {
                fstrfieldlist = new List<RecordStructureField>(dynaFieldList);
                dynaFieldList.Clear();
            }
            else
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "No data in Fields in IItem.InitFromDDM");
            }
            // A non-empty override replaces the read request head; any tail is still appended
            // later.
            if (intArrReadRequestOverride.Length != 0)
            {
                intArrReadRequest = new int[intArrReadRequestOverride.Length];
                intArrReadRequestOverride.CopyTo(intArrReadRequest, 0);
                intArrReadRequestOverride = new int[0];
            }
            else
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "No data in readRequest in IItem.InitFromDDM");
            }
            if (intArrWriteRequestOverride.Length != 0)
            {
                intArrWriteRequest = new int[intArrWriteRequestOverride.Length];
                intArrWriteRequestOverride.CopyTo(intArrWriteRequest, 0);
                intArrWriteRequestOverride = new int[0];
            }
            else
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "No data in WriteRequest in IItem.InitFromDDM");
            }

            // intAttrLength is reused as the last index of the request list. intDataLen becomes
            // the request field count, and the first pass gets the request bit.
            intAttrLength = fstrfieldlist.Count - 1;
            if (fstrfieldlist.Count != 0)
            {
                intDataLen = intAttrLength + 1;
                booleanHasRequestFields = true;
                intFieldsMask = CONST_BIT_DIRECTION_REQUEST;
            }
            else
                intDataLen = 0;

            if (booleanIsDynaRecord)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "This is dynarecord in IItem.InitFromDDM");
                intAttrLength = rstrfieldlist.Count - 1;
                // With no request fields, the response list is moved into the first pass with the
                // response bit; otherwise it waits for the second pass. intDataLen becomes the
                // total of both lists, so 2 request and 3 response fields give 5.
                if (!booleanHasRequestFields && intAttrLength != 0)
                {
                    fstrfieldlist = new List<RecordStructureField>(rstrfieldlist);
                    intFieldsMask = CONST_BIT_DIRECTION_RESPONSE;
                    rstrfieldlist.Clear();
                }
                else
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "No data in Fields2 in IItem.InitFromDDM");
                }
                intDataLen = intDataLen + intAttrLength + 1;
                booleanHasFieldsOut = true;
            }
            else
                intFieldsMask |= CONST_BIT_DIRECTION_RESPONSE;

            if (intDataLen > 0)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName,
                                                                                 Severity.SEV_DEBUG_OBJECTS,
                                                                                 "Length of the data is " + intDataLen.ToString(objAppletItemManager.objCulture) + " in IItem.InitFromDDM - Record Name = " + strRecordName);

                // numTimesLoops is fixed here because intDataLen is overwritten by each field's
                // data length inside the loop. Dynamic records repeat passes until the total is
                // reached: with 2 request and 3 response fields, pass one adds 2 (2 < 5), and pass
                // two, over the response list, adds 3. Non-dynamic records compare against
                // lstFields.Count, which is 0 on a fresh record, so they run one pass.
                int cumulativeLists = 0, numTimesLoops = 0;
                if (booleanIsDynaRecord == true)
                    numTimesLoops = intDataLen;
                else
                    numTimesLoops = lstFields.Count;
                do
                {
                    // Each request pass measures the data section from zero again.
                    if ((intFieldsMask & CONST_BIT_DIRECTION_REQUEST) > 0)
                        intRequestTelegramDataBitLen = 0;
                    for (loopvar = 0; loopvar < fstrfieldlist.Count; loopvar++)
                    {
                        Fields objFields = new Fields();
                        // Byte order comes from the field definition; direction bits are merged in
                        // at the end of the iteration.
                        objFields.iBitMask = fstrfieldlist[loopvar].intEndian > 0 ? CONST_BIT_ENDIAN_LH : 0;
                        objFields.iBitOffsetFromDataStart = (fstrfieldlist[loopvar].intByteOffset * 8) + fstrfieldlist[loopvar].intBitOffset;

                        if (fstrfieldlist[loopvar].strObjectIdentifier != null && fstrfieldlist[loopvar].strObjectIdentifier.Length > 0)
                        {
                            // A failed lookup aborts initialisation with FAILED. Fields added so
                            // far stay in lstFields.
                            enmRetVal = objAppletItemManager.FindItemByName(fstrfieldlist[loopvar].strObjectIdentifier, out intItemHandle, ref bFound);
                            if (enmRetVal != GeneralCodes.OK)
                            {
                                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_HALT, "IItem.InitFromDDM Not able to find Item in the collection " + fstrfieldlist[loopvar].strObjectIdentifier);
                                return GeneralCodes.FAILED;
                            }
                            // Identifiers that resolve to no item are treated as 8-bit constants
                            // taken from intObjectConst.
                            if (intItemHandle != AppletHelper.INVALID_HANDLE)
                            {
                                AppletItem objItem = (AppletItem)objAppletItemManager[intItemHandle];
                                // iApItmOrConst keeps the manager's handle for later indexing.
                                // intItemHandle switches to the item's own AppletItemHandle for
                                // the DD type query.
                                objFields.iApItmOrConst = intItemHandle;
                                intItemHandle = objItem.AppletItemHandle;
                                FormatId enmFormatId;
                                // intDataLen receives the item's data length, used for the width
                                // below. strItemName is passed for two out parameters and keeps
                                // whichever is written last.
                                enmRetVal = objAppletItemManager.DDManagInstance.GetObjectDataTypeInfo(intItemHandle, out strItemName, out objFields.enmDataTypeId, out intDataLen, out enmFormatId, out strItemName);
                                if (enmRetVal != GeneralCodes.OK)
                                {
                                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_HALT, "IItem.InitFromDDM Not able to Retrieve object-Info for " + fstrfieldlist[loopvar].strObjectIdentifier);
                                    return GeneralCodes.FAILED;
                                }

                                // Widths per type: fixed 32, 64, 24 and 8 bits for float, double,
                                // HART date and boolean; 8 bits per unit for strings and octets; 6
                                // bits per unit for packed strings, so 8 units give 48 bits.
                                // Integer, unsigned and BCD take intDataLen directly as the bit
                                // count. Types not listed keep width 0.
                                switch (objFields.enmDataTypeId)
                                {
                                    case DataTypeId.Float:
                                        objFields.iBitLen = FLOAT_BIT_SIZE;     // firmware says, it's always a floating of 4 Bytes
                                        break;
                                    case DataTypeId.Double:
                                        objFields.iBitLen = DOUBLE_BIT_SIZE;
                                        break;
                                    case DataTypeId.String:
                                        objFields.iBitLen = intDataLen * 8;
                                        break;
                                    case DataTypeId.Integer:
                                    case DataTypeId.Unsigned:
                                    case DataTypeId.Bcd:
                                        objFields.iBitLen = intDataLen;
                                        break;
                                    case DataTypeId.PackedString:
                                        objFields.iBitLen = intDataLen * 6;
                                        break;
                                    case DataTypeId.HartDate:
                                        objFields.iBitLen = HART_DATE_BIT_SIZE;
                                        break;
                                    case DataTypeId.Boolean:
                                        objFields.iBitLen = 8;
                                        break;
                                    case DataTypeId.Octets:
                                        objFields.iBitLen = intDataLen * 8;
                                        break;
                                }
                                objFields.iBitMask = objFields.iBitMask | CONST_BIT_IS_APPLET_ITEM; // mark it as a normal applet item from the framework list
                            }
                            else
                            {
                                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_HALT, fstrfieldlist[loopvar].strObjectIdentifier + " => PLEASE DO NOT USE SVD OBJECTS IN RECDORDS IF THEY ARE NOT DEFINED INSIDE SVD FILE!!!!");
                                objFields.iBitLen = 8;
                                objFields.iApItmOrConst = fstrfieldlist[loopvar].intObjectConst;
                            }
                        }
                        else
                        {
                            // Fields without an object identifier are 8-bit constants.
                            objFields.iBitLen = 8;
                            objFields.iApItmOrConst = fstrfieldlist[loopvar].intObjectConst;
                        }
                        if ((intFieldsMask & CONST_BIT_DIRECTION_REQUEST) > 0)
                        {
                            // The request data length is the largest end bit of any request field:
                            // fields ending at 16 and 40 give 40. Response-only passes leave it
                            // unchanged.
                            intFieldEndBit = objFields.iBitOffsetFromDataStart + objFields.iBitLen;

                            if (intFieldEndBit > intRequestTelegramDataBitLen)
                                intRequestTelegramDataBitLen = intFieldEndBit;
                        }
                        objFields.iBitMask = objFields.iBitMask | intFieldsMask;

                        lstFields.Add(objFields);
                    }
                    // After each pass, the response list becomes the next input with the response
                    // bit only. A non-dynamic record uses it only if a further pass runs.
                    cumulativeLists = cumulativeLists + fstrfieldlist.Count;
                    fstrfieldlist = new List<RecordStructureField>(rstrfieldlist);
                    intFieldsMask = CONST_BIT_DIRECTION_RESPONSE;
                } while (cumulativeLists < numTimesLoops);
            }
            else
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.SEV_DEBUG_OBJECTS, "No data Avaialable in the fields in IItem.InitFromDDM");

            }

            // read request telegram
            if ( intArrReadRequest.Length != 0 )
            {
                intDataLen = intArrReadRequest.Length;
                // A non-empty read head, or its override, marks a read record and is copied into
                // the read template.
                intBitMask = CONST_BIT_READ_RECORD | intBitMask;
                intArrReadReqTelegram = new int[intArrReadRequest.Length];
                intArrReadRequest.CopyTo(intArrReadReqTelegram, 0);
            }
            // A non-empty tail also marks a read record and is appended after the head: a 6-entry
            // head and a 2-entry tail give an 8-entry template.
            if ( intArrReadRequestTail.Length != 0 )
            {
                intBitMask = CONST_BIT_READ_RECORD | intBitMask;
                int[] intArrRequestTelegram = new int[intArrReadReqTelegram.Length];
                intArrReadReqTelegram . CopyTo ( intArrRequestTelegram, 0 );
                intArrReadReqTelegram   = new int[intArrReadReqTelegram.Length + intArrReadRequestTail.Length];
                intArrRequestTelegram.CopyTo(intArrReadReqTelegram, 0);
                intArrReadRequestTail.CopyTo( intArrReadReqTelegram, intArrRequestTelegram.Length );
            }

            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Length of the Array(ReadRequest) is in IItem.InitFromDDM " + intArrReadReqTelegram . Length );
            
            // when we store the read- & write-possibilities- telegram then we only place the read- & write-possibility notifications there (read possible/ write possible)
            // then it's possible to check if other parts of the system have placed the data and we need to use this data - not the variable-handle-data, which we can 
            // afterwards use for "ReadResponse" as well
            if ( ( intBitMask & CONST_BIT_READ_RECORD ) > 0 )
            {
                // Dynamic read records encode request fields, with the data section starting after
                // the head, and always get FIELDSOUT. Non-dynamic read records with fields only
                // get FIELDSOUT.
                if ( booleanIsDynaRecord )
                {
                    if ( booleanHasRequestFields )
                    {
                        // The data section starts right after the read head, so a 6-entry head
                        // gives bit 48. The tail follows the data section in
                        // BuildRequestWithFields.
                        intRequestTelegramStartDataBitIdx = intArrReadRequest.Length * 8;
                        intBitMask = CONST_BIT_HAVE_READ_FIELDSIN | intBitMask;
                    }
                    if ( booleanHasFieldsOut )
                        intBitMask = CONST_BIT_HAVE_READ_FIELDSOUT | intBitMask;
                }
                else
                {
                    if ( booleanHasRequestFields )
                        intBitMask = CONST_BIT_HAVE_READ_FIELDSOUT | intBitMask;
                }
            }
            // A dynamic record that is already a read record never gets write bits. Every other
            // record loads its write template the same way as the read one.
            if ( !booleanIsDynaRecord || ( intBitMask & CONST_BIT_READ_RECORD ) == 0 )
            {
                // write request telegram
                if ( intArrWriteRequest.Length != 0 )
                {
                    intDataLen = intArrWriteRequest.Length;
                    intBitMask = CONST_BIT_WRITE_RECORD | intBitMask;
                    intArrWriteReqTelegram = new int[intArrWriteRequest.Length];
                    intArrWriteRequest.CopyTo(intArrWriteReqTelegram, 0);
                }
                if ( intArrWriteRequestTail.Length != 0 )
                {
                    intBitMask = CONST_BIT_WRITE_RECORD | intBitMask;
                    int[] intArrRequestTelegram = new int[intArrWriteReqTelegram.Length];
                    intArrWriteReqTelegram . CopyTo ( intArrRequestTelegram, 0 );
                    intArrWriteReqTelegram   = new int[intArrWriteReqTelegram.Length + intArrWriteRequestTail.Length];
                    intArrRequestTelegram.CopyTo(intArrWriteReqTelegram, 0);
                    intArrWriteRequestTail.CopyTo( intArrWriteReqTelegram, intArrRequestTelegram.Length );
                }
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_OBJECTS, "Length of the Array(writeRequest) is in IItem.InitFromDDM " + intArrWriteReqTelegram . Length );
                if ( ( intBitMask & CONST_BIT_WRITE_RECORD ) > 0 )
                {
                    // For a write record, the data section starts after the write head. This
                    // assignment replaces any start index set in the read part.
                    intRequestTelegramStartDataBitIdx = intArrWriteRequest.Length * 8;
                    if ( booleanHasRequestFields )
                        intBitMask = CONST_BIT_HAVE_WRITE_FIELDSIN | intBitMask;
                    if ( booleanHasFieldsOut )
                        intBitMask = CONST_BIT_HAVE_WRITE_FIELDSOUT | intBitMask;
                }
            }
            return ( GeneralCodes . OK );
        }

        /// <summary>
        /// Connects the record to its runtime items. Read records that decode response fields first
        /// register as the read record, under iIndex, of each response applet item. The response
        /// item is then looked up by its name prefix. When it is found, this view is registered at
        /// the state and response-control items, which fills intStateHandle and
        /// intResponseControlHandle. Failures are logged, and the last failure code is returned.
        /// </summary>
        GeneralCodes IItem . SecondInit ( int iIndex, int iViewHandle, Applet objApplet )
        {
            Boolean bFound = false;

            GeneralCodes enmRetVal   = ( GeneralCodes . OK );

            if ( ( intBitMask & CONST_BIT_HAVE_READ_FIELDSOUT ) > 0 )
            {
                foreach ( Record . Fields objFields in lstFields )
                {
                    if ( ( objFields . iBitMask & CONST_BIT_IS_APPLET_ITEM ) != 0 && ( objFields . iBitMask & CONST_BIT_DIRECTION_RESPONSE ) != 0 )
                    {
                        IItem objItem = objAppletItemManager [ objFields . iApItmOrConst ];
                        enmRetVal = objApplet . RecordManagerInstance . AddReadRecordToAppletItem ( objItem . ItemName, iIndex );
                        if ( enmRetVal != GeneralCodes . OK )
                        {
                            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_HALT, "Not able to add Read Record to collection " + objItem . ItemName );
                        }
                    }
                }
            }

            try
            {
                // A NullReferenceException here counts as success only when the manager itself is
                // missing. Otherwise enmRetVal keeps the value from the loop above.
                enmRetVal = objAppletItemManager . FindItemByName ( "&&Record_Response&&" + strRecordName , out intResponseHandle, ref bFound );
            }
            catch ( NullReferenceException )
            {
                if ( objAppletItemManager == null )
                    return ( GeneralCodes . OK );
            }

            if ( enmRetVal != GeneralCodes.OK )
            {
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_HALT, "Not able to Find Item in the collection &&Record_Response&&" + strRecordName );
            }
            if ( enmRetVal == GeneralCodes.OK && bFound )
            {
                if ( enmRetVal == GeneralCodes.OK)
                {
                    // The response-control registration runs only after the state registration
                    // succeeded; both handles come back through ref.
                    enmRetVal   = objApplet . AppletItemManagerInstance . fncRegisterViewAtAppletItem ( "&&Record_State&&" + strRecordName,
                                                                                                         false,
                                                                                                         iViewHandle,
                                                                                                         ref intStateHandle,
                                                                                                         iIndex,
                                                                                                         0 );
                    if ( enmRetVal == GeneralCodes.OK )
                        enmRetVal = objApplet . AppletItemManagerInstance . fncRegisterViewAtAppletItem ( "&&Record_Response_Control&&" + strRecordName,
                                                                                                           false,
                                                                                                           iViewHandle,
                                                                                                           ref intResponseControlHandle,
                                                                                                           iIndex,
                                                                                                           0 ); // this call to receive notification, when the response-telegram has arrived
                    else
                    {
                            AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity . SEV_DEBUG_HALT, "Not able to Register Item &&Record_State&&" + strRecordName );
                        }
                }
            }
            if ( enmRetVal != GeneralCodes . OK )
                AppletHelper . objDTGDebuggerHelper . DTGDebugMessage ( strComponentName, Severity.SEV_DEBUG_HALT, "Not able to Register Items in SecondInit" );
            return ( enmRetVal );
        }
#endregion
    }
}
