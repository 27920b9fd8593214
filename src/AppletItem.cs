using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace DRAVEVIO.DTM500.Library
{
    #region AppletItem
    /// <summary>
    /// This is the basic class to hold all the parameters and handles operations related to basic parameters, with and without limits.
    /// </summary>
    internal sealed class AppletItem : IItem
    {
        #region Constants

        /// <summary>
        /// Index layout of the integer-like arrays (shortArrValues, intArrValues, uintArrValues,
        /// uintEXArrValues): slots 0 to 3 are the per-access copies that the Init routines fill
        /// with the default, slot 4 holds the low limit and slot 5 the high limit.
        /// </summary>
        private const int LO_LIMIT_IDX = 4;
        private const int HI_LIMIT_IDX = 5;
        /// <summary>
        /// Slot 6 is shared: a CURRENT_LIMIT array has exactly 7 entries, so slot 6 is the step,
        /// while an ARRAY_LIMIT array has at least 8 entries and its set values start at slot 6
        /// (FIRST_LONG_SET_VAL_IDX). The limit checks tell the two apart by the upper bound, 6
        /// against 7 or more.
        /// </summary>
        private const int LONG_STEP_VAL_IDX = 6;
        /// <summary>
        /// Float arrays have no low and high limit slots, so index 4 holds either the step (a
        /// 5-entry CURRENT_LIMIT array, upper bound 4) or the first set value (an ARRAY_LIMIT array
        /// of at least 8 entries). PutFloat and PutDouble choose their check from that upper bound.
        /// </summary>
        private const int FLOAT_STEP_VAL_IDX = 4;
        private const int FIRST_LONG_SET_VAL_IDX = 6;
        private const int FIRST_FLOAT_SET_VAL_IDX = 4;
        /// <summary>
        /// Has the same value as the literal 7 that the limit checks compare array upper bounds
        /// with to detect a list of set values.
        /// </summary>
        private const int INDICATE_SET_VAL_IDX = 7;
        #endregion 

        #region private Member Variables

        /// <summary>
        /// Source tag passed with every debug message written by this class.
        /// </summary>
        private string strComponentName = "DTGSVApplet - AppletItem";
        /// <summary>
        /// Filled from the class list returned by the DDM in InitFromDDM; besides naming the item
        /// in messages it is appended to the "&amp;&amp;CurrentLimitMin&amp;&amp;",
        /// "&amp;&amp;CurrentLimitMax&amp;&amp;" and "&amp;&amp;ObjectLimit&amp;&amp;" prefixes to
        /// find companion items.
        /// </summary>
        private string strPrpName = String.Empty;
        /// <summary>
        /// Size from the DDM type info, read differently per type: PutString pads text to this many
        /// characters, PutOctets and GetOctets use this many bytes, the integer Init routines use
        /// it as a bit width (2 to that power), BCD uses a quarter of it as the digit count, and
        /// OCTETS_PARM packs this many six-bit units.
        /// </summary>
        private int intDataLength;
        private int intItemHandle;
        /// <summary>
        /// While above zero, IsWriteable refuses every non-shadow write and State reports the
        /// protected bit; the Protect setter never stores a negative count.
        /// </summary>
        private int intProtectCounter;
        /// <summary>
        /// Flag bits from GetObjectDataRest, with FLAGS_PRIVATE_APPLET_ITEM added for names that
        /// start with the double-ampersand marker; IsReadable and IsWriteable test bit values 1, 4
        /// and 2 of it.
        /// </summary>
        private int intFlags;
        /// <summary>
        /// State bits: InitFromDDM sets this to 5, shadow writes set bit value 2 and the live-value
        /// writes clear APPLETITEM_STATE_VALUE_OK_BITS when the value actually changes.
        /// </summary>
        private int intStates;

        /// <summary>
        /// Holds the current-limit indexes, the enumeration handle, the format string and the
        /// shadow view list; it stays null if InitFromDDM returns before its limit block, and
        /// SecondInit treats that null as a normal first pass.
        /// </summary>
        private HelpInfoForAppletItem objHelpInfoForAppletItem;

        /// <summary>
        /// Byte storage for OCTETS_PARM, HARTDATE_PARM and OCTETSTRING_T items: the first dimension
        /// is the AccessIdx copy (rows 0 to 3), the second the bytes of that copy.
        /// </summary>
        private byte[,] objbytArrValues;
        /// <summary>
        /// Only the arrays that match enmDataTypeId are allocated by InitFromDDM; the rest stay
        /// null. INTEGER_PARM fills both shortArrValues and intArrValues, UNSIGNED_PARM fills
        /// intArrValues and uintEXArrValues, and uintArrValues holds BCD_PARM values in their
        /// encoded form.
        /// </summary>
        private int[] intArrValues;
        private short[] shortArrValues;
        private double[] dblArrValues;
        /// <summary>
        /// Storage for FLOAT_PARM items; although typed double, values loaded at init pass through
        /// a float cast, so they carry float precision.
        /// </summary>
        private double[] fltArrValues;
        private string[] strArrValues;
        private bool[] blnArrValues;
        private UInt32[] uintArrValues;
        private UInt32[] uintEXArrValues;

        /// <summary>
        /// Set through an out argument of GetObjectDataTypeInfo; every typed Put and Get compares
        /// its own type against this, so a call with the wrong type never touches the arrays.
        /// </summary>
        internal DataTypeId enmDataTypeId;
        private FormatId enmFormatId;

        internal int intCountCallStack;

        /// <summary>
        /// Views registered for the live value; the views for the shadow are kept in the help info
        /// object instead.
        /// </summary>
        private List<ViewEntryData> lstViewsForValue;
        /// <summary>
        /// Set to true only for a non-private parameter whose server is not a C server, as decided
        /// in InitFromDDM.
        /// </summary>
        private bool blnShadowReqd;

        /// <summary>
        /// Must be assigned through AppItemManager before InitFromDDM, SecondInit or any limit
        /// check, since they all reach the DDM and other items through it.
        /// </summary>
        private AppletItemManager objAppletItemManager;

        /// <summary>
        /// Fixed en-US culture used for the database text forms of floats and to validate dates in
        /// PutHartDate, independent of the manager's display culture.
        /// </summary>
        private CultureInfo objUsCulture;
        #endregion

        #region Constructor
        /// <summary>
        /// This method will initialize all the local variables
        /// </summary>
        public AppletItem()
        {
            // The value view list is created here so RegisterView works even before InitFromDDM;
            // LCID 1033 is the en-US culture.
            lstViewsForValue = new List<ViewEntryData>();
            objUsCulture = new CultureInfo(1033);
        }
        #endregion

        #region Public Methods
       /// <summary>
       /// This property will return the paramter name
       /// </summary>
        string IItem.ItemName
        {
            get
            {
                // Empty until InitFromDDM has read the type info successfully.
                return strPrpName;
            }
        }

        /// <summary>
        /// Loads the item identified by intHandle from the DDM in a fixed order: flags, type info,
        /// lower index and shadow need, limits, format or enumeration handle, then the default
        /// value into the array that matches the type. Only a failed type info read returns FAILED
        /// early; after that the method returns the status of the last DDM step or init call and
        /// always sets intStates to 5, so a partly loaded item can come back with a warning and a
        /// non-OK code.
        /// </summary>
        GeneralCodes IItem.InitFromDDM(int intHandle)
        {
            Flags enmRetFlags = 0;
            double dblMin = 0, dblMax = 0;
            string strFormat = string.Empty;
            string[] apstrEnumText = new string[0];
            string strEnumValRef = string.Empty, strClassList = string.Empty, strEnumRef = string.Empty;
            bool blnIsCServer = false;
            int intLowerIndex = 0;
            Limit enmRetLimit = 0;
            double dblRetMin = 0, dblRetMax = 0, dblRetIncr = 0;
            double[] adblGxLimit = new double[0];
            int intRetMin = 0, intRetMax = 0, intRetIncr = 0;
            int[] aintGxLimit = new int[0];
            bool bLimitComp = false;
            uint uintRetMin = 0, uintRetMax = 0, uintRetIncr = 0;
            uint[] auintGxLimit = new uint[0];
            uint uintDefaultVal;
            int intDefaultVal;
            string strDefaultVal;
            double dblDefaultVal;
            byte[] abytDefaultVal = new byte[0];
            bool blnDefaultVal;
            byte[] abytRetVal = new byte[0];
            int intHelp, intI;
            GeneralCodes enmRetVal = GeneralCodes.OK;

            // Stored first, so AppletItemHandle reports the handle even when the loading below
            // fails.
            intItemHandle = intHandle;

            //Get the parameter type and other misc info of the paramter with the given Helphandle.
            enmRetVal = objAppletItemManager.DDManagInstance.GetObjectDataRest(intHandle, out enmRetFlags, out dblMin, out dblMax, out strFormat, out apstrEnumText, out strEnumValRef);
            // The status returned with these flags is replaced by the next call before it is
            // tested, so only the type info result decides the early return.
            intFlags = (int)enmRetFlags;

            //Get the parameter type and other misc info of the paramter with the given Helphandle.
            enmRetVal = objAppletItemManager.DDManagInstance.GetObjectDataTypeInfo(intHandle, out strClassList, out this.enmDataTypeId, out this.intDataLength, out this.enmFormatId, out strEnumRef);
            // Returning here leaves strPrpName empty and no value array allocated.
            if (enmRetVal != GeneralCodes.OK)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, "InitFromDDM- Failure in getting the data from SVD-XML for " + intHandle.ToString(objAppletItemManager.objCulture));
                return GeneralCodes.FAILED;
            }

            // If a parameter beginns with '&&' this is a systemparamter and can't be changed.
            if (strClassList.Length > 2)
                if (string.Compare(AppletHelper.DOUBLEAMPERSAND, strClassList.Substring(0, 2)) == 0)
                    intFlags |= AppletHelper.FLAGS_PRIVATE_APPLET_ITEM;

            /* If the parameter is of type SYS it can't change,
             * so we don't need a shadow */
            if ((AppletHelper.FLAGS_PRIVATE_APPLET_ITEM & intFlags) > 0 || (intFlags & 1) == 0)
            {
                // A lower index of 1 makes the Init loops skip slot 0 when they spread the
                // default; this applies to private items and to items without bit value 1 in
                // intFlags.
                intLowerIndex = 1;
            }
            else
            {
                // Check if this is a HartServer C parameter.
                enmRetVal = objAppletItemManager.DDManagInstance.IsCServer(out blnIsCServer);
                // A C server parameter also skips slot 0; otherwise all four slots get the default
                // and the item is marked as needing a shadow.
                intLowerIndex = (blnIsCServer) ? 1 : 0;
                // If this is a HartServer parameter, a shadow is required.
                blnShadowReqd = !blnIsCServer;
            }
            #region Load the current min&max for the paramater.
            // enmRetVal here is either the type info status or the IsCServer status, whichever ran
            // last, and it gates all remaining loading.
            if (enmRetVal == GeneralCodes.OK)
            {
                HelpInfoForAppletItem objTempObject;
                try
                {
                    // One call returns the limit kind and the double, int and uint variants of
                    // min, max, step and set-value list; an exception is turned into FAILED, but
                    // the help object below is still built.
                    enmRetVal = objAppletItemManager.DDManagInstance.GetObjectDataLimits(intHandle, out enmRetLimit,
                                                            out dblRetMin, out dblRetMax, out dblRetIncr,
                                                            out intRetMin, out intRetMax, out intRetIncr,
                                                            out aintGxLimit, out adblGxLimit, out bLimitComp,
                                                            out uintRetMin, out uintRetMax, out uintRetIncr,
                                                            out auintGxLimit);
                }
                catch (System.Exception)
                {
                    enmRetVal = GeneralCodes.FAILED;
                }

                // The help object is filled locally and only published into
                // objHelpInfoForAppletItem once its fields are set.
                objTempObject = new HelpInfoForAppletItem();

                // The limit kind itself is parked in intCurrentMinIdx; SecondInit compares it with
                // CURRENT_LIMIT and then overwrites it with the index of the companion minimum
                // item. When this condition is false the field keeps the value
                // HelpInfoForAppletItem gives it on construction.
                if ((intLowerIndex != 1) || (strFormat.Length > 0) || (Limit.value_LIMIT != enmRetLimit))
                {
                    objTempObject.intCurrentMinIdx = (int)enmRetLimit;
                }

                // For enumerations the DDM handle of the enumeration is resolved and its status
                // decides whether defaults load; other formats keep the format string, which
                // GetValueAsString uses for TIME_T output.
                if (enmFormatId == FormatId.ENUMERATION)
                {
                    enmRetVal = objAppletItemManager.DDManagInstance.GetEntryHandleByName("ENUMERATION", strEnumRef, out objTempObject.intEnumDdmHandle);
                }
                else
                {
                    objTempObject.strFormatData = strFormat;
                }

                objHelpInfoForAppletItem = objTempObject;

                strPrpName = strClassList;

                // Defaults are loaded only if the limits and, for enumerations, the enumeration
                // handle were obtained.
                if (enmRetVal == GeneralCodes.OK)
                {
                    #endregion
                    #region Set the default value
                    // Returns one default per value family; abytRetVal is the one used for HART
                    // dates, abytDefaultVal the one for octet strings and packed strings.
                    enmRetVal = objAppletItemManager.DDManagInstance.GetObjectDataDefault(intHandle, out intDefaultVal,
                                                                                            out strDefaultVal,
                                                                                            out dblDefaultVal, out abytDefaultVal,
                                                                                            out blnDefaultVal, out abytRetVal,
                                                                                            out uintDefaultVal);
                    if (enmRetVal == GeneralCodes.OK)
                    {
                        int intSetValCount, intCount;
                        // Only the array matching the type is allocated here; a type with no case
                        // leaves every value array null.
                        switch (enmDataTypeId)
                        {
                            case DataTypeId.EFLOAT_PARM:
                                switch (enmRetLimit)
                                {
                                    case Limit.ARRAY_LIMIT:
                                        // With n set values, the last one lands at index n - 1 +
                                        // 4. Example: 3 values give 6, which is under 7, so an
                                        // 8-entry array is made, indexes 4 to 7 are pre-filled
                                        // with the first value and then 4 to 6 are overwritten
                                        // with the three values; 5 values give 8, so a 9-entry
                                        // array holds them at 4 to 8.
                                        intSetValCount = adblGxLimit.Length;
                                        intCount = intSetValCount - 1 + FIRST_FLOAT_SET_VAL_IDX;
                                        // Forcing at least 8 entries keeps the upper bound at 7 or
                                        // more, which is what PutDouble reads as "list of set
                                        // values".
                                        if (intCount < 7)
                                        {
                                            dblArrValues = new double[8];
                                            intCount = FIRST_FLOAT_SET_VAL_IDX;
                                            while (intCount <= 7)
                                            {
                                                dblArrValues[intCount] = adblGxLimit[0];
                                                intCount++;
                                            }
                                        }
                                        else
                                        {
                                            dblArrValues = new double[intCount + 1];
                                        }
                                        // Copies from the last value down to the first, each
                                        // shifted by FIRST_FLOAT_SET_VAL_IDX.
                                        intSetValCount--;
                                        while (intSetValCount >= 0)
                                        {
                                            dblArrValues[intSetValCount + FIRST_FLOAT_SET_VAL_IDX] = adblGxLimit[intSetValCount];
                                            intSetValCount--;
                                        }
                                        break;

                                    case Limit.CURRENT_LIMIT:
                                        // Five entries give an upper bound of 4, which PutDouble
                                        // treats as current-limit mode with the step stored at
                                        // index 4.
                                        dblArrValues = new double[5];
                                        dblArrValues[FLOAT_STEP_VAL_IDX] = dblRetIncr;
                                        break;

                                    default:
                                        // Four entries leave only the access copies; PutDouble
                                        // then takes any value without a limit check.
                                        dblArrValues = new double[4];
                                        break;
                                }

                                // Starting at intLowerIndex leaves slot 0 at zero when the lower
                                // index is 1.
                                for (intI = intLowerIndex; intI <= 3; intI++)
                                {
                                    dblArrValues[intI] = dblDefaultVal;
                                }
                                break;
                            case DataTypeId.FLOAT_PARM:
                                switch (enmRetLimit)
                                {
                                    case Limit.ARRAY_LIMIT:
                                        intSetValCount = adblGxLimit.Length;
                                        intCount = intSetValCount - 1 + FIRST_FLOAT_SET_VAL_IDX;
                                        if (intCount < 7)
                                        {
                                            // Same layout as the EFLOAT case, but every value is
                                            // cast to float before being stored, matching the
                                            // float precision PutFloat compares against.
                                            fltArrValues = new double[8];
                                            intCount = FIRST_FLOAT_SET_VAL_IDX;
                                            while (intCount <= 7)
                                            {
                                                // Example: 0.1 is stored as its float form,
                                                // 0.100000001490116 as a double, so later
                                                // comparisons against it use IsSngNearby rather than
                                                // exact equality.
                                                fltArrValues[intCount] = (float)adblGxLimit[0];
                                                intCount++;
                                            }
                                        }
                                        else
                                        {
                                            fltArrValues = new double[intCount + 1];
                                        }
                                        intSetValCount--;
                                        while (intSetValCount >= 0)
                                        {
                                            fltArrValues[intSetValCount + FIRST_FLOAT_SET_VAL_IDX] = (float)adblGxLimit[intSetValCount];
                                            intSetValCount--;
                                        }
                                        break;
                                    case Limit.CURRENT_LIMIT:
                                        fltArrValues = new double[5];
                                        fltArrValues[FLOAT_STEP_VAL_IDX] = (float)dblRetIncr;
                                        break;
                                    default:
                                        fltArrValues = new double[4];
                                        break;
                                }

                                for (intI = intLowerIndex; intI <= 3; intI++)
                                {
                                    fltArrValues[intI] = (float)dblDefaultVal;
                                }
                                break;
                            case DataTypeId.STRING_PARM:
                                // Four slots, one per access copy; PutString below fills them.
                                strArrValues = new string[4];

                                // The first live write sets VALUE and copies the still unset VALUE
                                // into OLD_VALUE, the second copies the default into OLD_VALUE as
                                // well, the third fills the shadow; bOverride is true throughout
                                // so protection flags cannot block initialisation.
                                PutString(strDefaultVal, false, true);
                                PutString(strDefaultVal, false, true);
                                PutString(strDefaultVal, true, true);
                                // The database copy is taken from the live value after padding, so
                                // all four copies hold the same padded default.
                                strArrValues[(int)AccessIdx.DB_IDX] = strArrValues[(int)AccessIdx.VALUE_IDX];

                                break;

                            case DataTypeId.INTEGER_PARM:

                                // INTEGER_PARM fills both the short and the int arrays; only the
                                // int fill is guarded, turning its exceptions into FAILED.
                                InitShortArray(aintGxLimit, intRetIncr, intLowerIndex, intDefaultVal, enmRetLimit);
                                try
                                {
                                    Initintarray(intLowerIndex, intRetIncr, intRetMin, enmRetLimit, aintGxLimit, intDefaultVal);
                                }
                                catch (System.Exception)
                                {
                                    enmRetVal = GeneralCodes.FAILED;
                                }

                                break;
                            case DataTypeId.UNSIGNED_PARM:

                                // UNSIGNED_PARM also gets an intArrValues copy, which is what
                                // GetBoolean falls back to when the item is read as a boolean.
                                Initintarray(intLowerIndex, intRetIncr, intRetMin, enmRetLimit, aintGxLimit, intDefaultVal);
                                try
                                {
                                    Inituintarray(intLowerIndex, uintRetIncr, uintRetMin, enmRetLimit, auintGxLimit, uintDefaultVal);
                                }
                                catch (System.Exception)
                                {
                                    enmRetVal = GeneralCodes.FAILED;
                                }

                                break;

                            case DataTypeId.BCD_PARM:
                                // Assigned on every path of the switch below and written into the
                                // low and high slots afterwards.
                                uint uintMin;
                                uint uintMax;
                                switch (enmRetLimit)
                                {
                                    case Limit.ARRAY_LIMIT:
                                        // Same sizing as the integer arrays: a single set value
                                        // gives intCount 6, so an 8-entry array is made and slots
                                        // 4 to 7 are pre-filled; three set values give a 9-entry
                                        // array with the values at 6 to 8.
                                        intSetValCount = aintGxLimit.Length;
                                        intCount = intSetValCount - 1 + FIRST_LONG_SET_VAL_IDX;
                                        if (intCount < 7)
                                        {
                                            uintArrValues = new uint[8];
                                            intCount = LO_LIMIT_IDX;
                                            while (intCount <= 7)
                                            {
                                                uintArrValues[intCount] = (uint)aintGxLimit[0];
                                                intCount++;
                                            }
                                        }
                                        else
                                            uintArrValues = new uint[intCount + 1];
                                        uint uintConvertedVal = 0;
                                        uint uintConvertedMax = 0;
                                        uint uintConvertedMin = 0;

                                        // The minimum and maximum are found on decoded numbers and
                                        // then encoded back, so the limit slots stay in the same
                                        // BCD form as the stored set values.
                                        DTGHelper.ConvertBcdToUInt((uint)aintGxLimit[0], out uintConvertedVal);
                                        uintConvertedMax = uintConvertedMin = uintConvertedVal;

                                        int intVal = 0;
                                        intSetValCount--;
                                        while (intSetValCount >= 0)
                                        {
                                            intVal = aintGxLimit[intSetValCount];

                                            DTGHelper.ConvertBcdToUInt((uint)intVal, out uintConvertedVal);

                                            if (uintConvertedMin > uintConvertedVal)
                                                uintConvertedMin = uintConvertedVal;
                                            else if (uintConvertedMax < uintConvertedVal)
                                                uintConvertedMax = uintConvertedVal;

                                            // Set values are stored in their raw encoded form, not
                                            // the decoded numbers.
                                            uintArrValues[intSetValCount + FIRST_LONG_SET_VAL_IDX] = (uint)intVal;
                                            intSetValCount--;
                                        }
                                        DTGHelper.ConvertUIntToBcd(uintConvertedMin, out uintMin);
                                        DTGHelper.ConvertUIntToBcd(uintConvertedMax, out uintMax);
                                        break;
                                    case Limit.CURRENT_LIMIT:
                                        // Seven entries mark current-limit mode for
                                        // CheckLimitsForUInt, with the step at slot 6.
                                        uintArrValues = new uint[7];
                                        uintArrValues[LONG_STEP_VAL_IDX] = (uint)intRetIncr;
                                        uintMin = 0;
                                        // intDataLength / 4 is the digit count at four bits per
                                        // digit, so the largest value is that many nines: a length
                                        // of 16 gives 10^4 - 1 = 9999, and a length of 10 gives 2
                                        // digits and 99 because of the integer division. The
                                        // result is then encoded.
                                        DTGHelper.ConvertUIntToBcd((uint)Math.Pow(10, intDataLength / 4) - 1, out uintMax);
                                        break;
                                    default:
                                        uintArrValues = new uint[6];
                                        uintMin = 0;
                                        DTGHelper.ConvertUIntToBcd((uint)Math.Pow(10, intDataLength / 4) - 1, out uintMax);
                                        break;
                                }
                                // Overwrites slots 4 and 5, including the pre-fill done for short
                                // lists.
                                uintArrValues[LO_LIMIT_IDX] = uintMin;
                                uintArrValues[HI_LIMIT_IDX] = uintMax;

                                for (intI = intLowerIndex; intI <= 3; intI++)
                                {
                                    // The BCD default comes from the int default, cast to uint
                                    // without conversion.
                                    uintArrValues[intI] = (uint)intDefaultVal;
                                }
                                break;
                            case DataTypeId.OCTETS_PARM:

                                // Size in bytes for intDataLength six-bit units, rounded up: a
                                // length of 8 gives (48 + 7) / 8 = 6 bytes.
                                intHelp = (intDataLength * 6 + 7) / 8;
                                objbytArrValues = new byte[4, intHelp];

                                // The first live write keeps the previous row in OLD_VALUE, the
                                // second also copies the value row into DB_IDX because bCommit is
                                // true, the third fills the shadow row.
                                PutPCA(abytDefaultVal, false, true, false);
                                PutPCA(abytDefaultVal, false, true, true);
                                PutPCA(abytDefaultVal, true, true, false);

                                break;
                            case DataTypeId.HARTDATE_PARM:
                                // A HART date is three bytes per copy; the HARTDATE_*_IDX
                                // constants pick day, month and year inside them.
                                objbytArrValues = new byte[4, 3];

                                // Uses abytRetVal rather than abytDefaultVal; the live writes here
                                // validate the three bytes as a calendar date, and the middle call
                                // also fills the database row.
                                PutHartDate(abytRetVal, false, true, false);
                                PutHartDate(abytRetVal, false, true, true);
                                PutHartDate(abytRetVal, true, true, false);

                                break;

                            case DataTypeId.BOOLEAN_PARM:

                                // Four slots, one per access copy.
                                blnArrValues = new bool[4];

                                // Same triple call as for strings: two live writes so VALUE and
                                // OLD_VALUE both hold the default, then the shadow.
                                PutBoolean(blnDefaultVal, false, true);
                                PutBoolean(blnDefaultVal, false, true);
                                PutBoolean(blnDefaultVal, true, true);
                                blnArrValues[(int)AccessIdx.DB_IDX] = blnArrValues[(int)AccessIdx.VALUE_IDX];

                                break;
                            case DataTypeId.OCTETSTRING_T:
                                // One byte per unit of intDataLength in each of the four rows.
                                objbytArrValues = new byte[4, intDataLength];

                                // Same sequence as for packed strings: plain live write, live
                                // write with commit into DB_IDX, shadow write.
                                PutOctets(abytDefaultVal, false, true, false);
                                PutOctets(abytDefaultVal, false, true, true);
                                PutOctets(abytDefaultVal, true, true, false);
                                break;
                        }
                    }
                    else
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "InitFromDDM- Not able to get dedault data for " + strClassList);
                    }

                    #endregion
                }
                else
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "InitFromDDM- Not able to get dedault data for " + strClassList);
                }
            }
            else
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "InitFromDDM- Failure in Processing for "
                                                                  + intHandle.ToString(objAppletItemManager.objCulture) + " For Object Name "  + strClassList );
            }
            // Reached on every path after the type info read, whatever enmRetVal holds.
            intStates = 5;

            return enmRetVal;
        }

        #region InitShortArray
        /// <summary>
        /// Initialize the short array .
        /// </summary>
        /// <param name="intArrLimitLong">The array of limit res values </param>
        /// <param name="intIncrementLong">The Increment value</param>
        /// <param name="intLowerIndex">The current index </param>
        /// <param name="intDefaultLong">The default value</param>
        /// <param name="enmLimit">The enumerated type defining limits</param>
        private void InitShortArray(int[] intArrLimitLong, int intIncrementLong, int intLowerIndex,
                                    int intDefaultLong, Limit enmLimit)
        {
            // Builds shortArrValues for INTEGER_PARM items: the set-value list with its min and
            // max, or a signed range of intDataLength bits with the step for current limits, then
            // spreads the default over the access slots from intLowerIndex. intLowerIndex is a
            // by-value copy, so the loop at the end does not change the caller's value.
            int intSetValCount;
            int intCount;
            short shortMin = 0;
            short shortMax = 0;
            switch (enmLimit)
            {
                case Limit.ARRAY_LIMIT:
                    // Example: one set value gives intCount 6, so an 8-entry array is pre-filled
                    // at 4 to 7 and slot 6 is then rewritten; three values give 9 entries with the
                    // values at 6 to 8.
                    intSetValCount = intArrLimitLong.Length;
                    intCount = intSetValCount - 1 + FIRST_LONG_SET_VAL_IDX;
                    if (intCount < 7)
                    {
                        shortArrValues = new short[8];
                        intCount = LO_LIMIT_IDX;
                        while (intCount <= 7)
                        {
                            shortArrValues[intCount] = (short)intArrLimitLong[0];
                            intCount++;
                        }
                    }
                    else
                    {
                        shortArrValues = new short[intCount + 1];
                    }
                    // Min and max start at the first value and are widened while the list is
                    // copied; both go into slots 4 and 5 after the switch.
                    shortMin = shortMax = (short)intArrLimitLong[0];
                    short shortVal = 0;
                    intSetValCount--;
                    while (intSetValCount >= 0)
                    {
                        // The cast to short wraps in an unchecked context, for example 40000
                        // becomes -25536.
                        shortVal = (short)intArrLimitLong[intSetValCount];

                        if (shortMin > shortVal)
                        {
                            shortMin = shortVal;
                        }
                        else if (shortMax < shortVal)
                        {
                            shortMax = shortVal;
                        }
                        shortArrValues[intSetValCount + FIRST_LONG_SET_VAL_IDX] = shortVal;
                        intSetValCount--;
                    }
                    break;
                case Limit.CURRENT_LIMIT:
                    shortArrValues = new short[7];

                    shortArrValues[LONG_STEP_VAL_IDX] = (short)intIncrementLong;
                    // Widths above 16 bits are clamped to the full short range.
                    if (intDataLength > 16)
                    {
                        shortMin = -32768;
                        shortMax = 32767;
                    }
                    else
                    {
                        // Signed range of intDataLength bits: a length of 8 gives -128 to 127, a
                        // length of 16 gives -32768 to 32767, a length of 1 gives -1 to 0.
                        shortMin = (short)(-Math.Pow(2, intDataLength - 1));
                        shortMax = (short)(Math.Pow(2, intDataLength - 1) - 1);
                    }
                    break;
                default:
                    // Six entries mean no step and no set values; the limit check then accepts
                    // anything inside slots 4 and 5.
                    shortArrValues = new short[6];
                    if (intDataLength > 16)
                    {
                        shortMin = -32768;
                        shortMax = 32767;
                    }
                    else
                    {
                        shortMin = (short)(-Math.Pow(2, intDataLength - 1));
                        shortMax = (short)(Math.Pow(2, intDataLength - 1) - 1);
                    }
                    break;
            }
            shortArrValues[LO_LIMIT_IDX] = shortMin;
            shortArrValues[HI_LIMIT_IDX] = shortMax;

            // Fills the access slots from the lower index up to 3; slots below it keep zero.
            while (intLowerIndex <= 3)
            {
                shortArrValues[intLowerIndex] = (short)intDefaultLong;
                intLowerIndex++;
            }
        }
        #endregion
        #region Initintarray
        /// <summary>
        /// Initintarray.
        /// </summary>
        /// <param name="intLowerIndex">The current index</param>
        /// <param name="intIncrementLong">The Increment </param>
        /// <param name="intMinLong">The minimun long</param>
        /// <param name="enmLimit">The enmunerated data type defining the limits</param>
        /// <param name="intArrLimitLong">The array list limit</param>
        /// <param name="intDefaultLong">The default value</param>
        private void Initintarray(int intLowerIndex, int intIncrementLong, int intMinLong, Limit enmLimit,
                              int[] intArrLimitLong, int intDefaultLong)
        {
            // Builds intArrValues with the same layout as InitShortArray, but with an unsigned
            // range: ARRAY_LIMIT takes min and max from the list, CURRENT_LIMIT uses 0 and 2^L - 1
            // plus the step, and the default case keeps intMinLong from the caller as minimum with
            // 2^L - 1 as maximum. Lengths above 31 bits are logged and clamped to Int32.MaxValue.
            int intSetValCount;
            int intCount;
            int intMaxLong;
            switch (enmLimit)
            {
                case Limit.ARRAY_LIMIT:
                    intSetValCount = intArrLimitLong.Length;
                    // Example: one set value gives 6, under 7, so 8 entries pre-filled at 4 to 7;
                    // four values give 9 and a 10-entry array with the values at 6 to 9.
                    intCount = intSetValCount - 1 + FIRST_LONG_SET_VAL_IDX;
                    if (intCount < 7)
                    {
                        intArrValues = new int[8];
                        intCount = LO_LIMIT_IDX;
                        while (intCount <= 7)
                        {
                            intArrValues[intCount] = intArrLimitLong[0];
                            intCount++;
                        }
                    }
                    else
                    {
                        intArrValues = new int[intCount + 1];
                    }
                    // The intMinLong argument is overwritten here, so for lists only the list
                    // decides the minimum.
                    int intVal = intArrLimitLong[0];

                    intMaxLong = intMinLong = intVal;
                    intSetValCount--;
                    while (intSetValCount >= 0)
                    {
                        intVal = intArrLimitLong[intSetValCount];

                        if (intMinLong > intVal)
                            intMinLong = intVal;
                        else if (intMaxLong < intVal)
                            intMaxLong = intVal;

                        intArrValues[intSetValCount + FIRST_LONG_SET_VAL_IDX] = intVal;
                        intSetValCount--;
                    }
                    break;
                // Seven entries with the step at slot 6 mark current-limit mode for
                // CheckLimitsForInt.
                case Limit.CURRENT_LIMIT:
                    intArrValues = new int[7];

                    intArrValues[LONG_STEP_VAL_IDX] = intIncrementLong;
                    intMinLong = 0;
                    // 2^32 - 1 does not fit in an int, so lengths above 31 bits fall back to
                    // Int32.MaxValue.
                    if (intDataLength > 31)
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, "Lenght of the data is wrong for " + strPrpName);
                        intMaxLong = Int32.MaxValue;
                    }
                    else
                        intMaxLong = System.Convert.ToInt32(Math.Pow(2, intDataLength) - 1);

                    break;
                default:
                    // Here intMinLong keeps the minimum passed in by the caller, the DDM's
                    // intRetMin in InitFromDDM.
                    intArrValues = new int[6];
                    if (intDataLength > 31)
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "Lenght of the data is wrong for " + strPrpName);
                        intMaxLong = Int32.MaxValue;
                    }
                    else
                        intMaxLong = System.Convert.ToInt32(Math.Pow(2, intDataLength) - 1);
                    break;
            }

            intArrValues[LO_LIMIT_IDX] = intMinLong;
            intArrValues[HI_LIMIT_IDX] = intMaxLong;

            // Same default fill as InitShortArray, starting at the copied lower index.
            while (intLowerIndex <= 3)
            {
                intArrValues[intLowerIndex] = intDefaultLong;
                intLowerIndex++;
            }

        }
        #endregion
        #region Inituintarray
       /// <summary>
       /// Inituintarray
       /// </summary>
       /// <param name="intLowerIndex">The current index</param>
       /// <param name="uintIncrementLong">The increment</param>
       /// <param name="uintMinLong">The min value</param>
       /// <param name="enmLimit">The enumerated type defining limits</param>
       /// <param name="uintArrLimitLong">The uint limit array</param>
       /// <param name="uintDefaultLong">The default value</param>
        private void Inituintarray(int intLowerIndex, uint uintIncrementLong, uint uintMinLong, Limit enmLimit,
                              uint[] uintArrLimitLong,
                              uint uintDefaultLong)
        {
            // Builds uintEXArrValues for UNSIGNED_PARM items with the same layout and branches as
            // Initintarray, but on uint values, with UInt32.MaxValue as the clamp for lengths
            // above 31 bits.
            int intSetValCount;
            int intCount;
            uint uintMaxLong;
            switch (enmLimit)
            {
                case Limit.ARRAY_LIMIT:
                    intSetValCount = uintArrLimitLong.Length;
                    // Example: one set value gives 6, so 8 entries with 4 to 7 pre-filled; three
                    // values give 9 entries with the values at 6 to 8.
                    intCount = intSetValCount - 1 + FIRST_LONG_SET_VAL_IDX;
                    if (intCount < 7)
                    {
                        uintEXArrValues = new uint[8];
                        intCount = LO_LIMIT_IDX;
                        while (intCount <= 7)
                        {
                            uintEXArrValues[intCount] = uintArrLimitLong[0];
                            intCount++;
                        }
                    }
                    else
                    {
                        uintEXArrValues = new uint[intCount + 1];
                    }
                    uint uintVal = uintArrLimitLong[0];

                    // The minimum passed in is replaced by the list's own minimum.
                    uintMaxLong = uintMinLong = uintVal;
                    intSetValCount--;
                    while (intSetValCount >= 0)
                    {
                        uintVal = uintArrLimitLong[intSetValCount];

                        if (uintMinLong > uintVal)
                            uintMinLong = uintVal;
                        else if (uintMaxLong < uintVal)
                            uintMaxLong = uintVal;

                        uintEXArrValues[intSetValCount + FIRST_LONG_SET_VAL_IDX] = uintVal;
                        intSetValCount--;
                    }
                    break;
                case Limit.CURRENT_LIMIT:
                    // Seven entries with the step at slot 6 mark current-limit mode for
                    // CheckLimitsForUIntEx.
                    uintEXArrValues = new uint[7];

                    uintEXArrValues[LONG_STEP_VAL_IDX] = uintIncrementLong;
                    uintMinLong = 0;
                    if (intDataLength > 31)
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, "Lenght of the data is wrong for " + strPrpName);
                        uintMaxLong = UInt32.MaxValue;
                    }
                    else
                        uintMaxLong = System.Convert.ToUInt32(Math.Pow(2, intDataLength) - 1);

                    break;
                default:
                    uintEXArrValues = new uint[6];
                    if (intDataLength > 31)
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "Lenght of the data is wrong for " + strPrpName);
                        uintMaxLong = UInt32.MaxValue;
                    }
                    else
                        uintMaxLong = System.Convert.ToUInt32(Math.Pow(2, intDataLength)) - 1;
                    break;
            }

            uintEXArrValues[LO_LIMIT_IDX] = uintMinLong;
            uintEXArrValues[HI_LIMIT_IDX] = uintMaxLong;

            // Default fill of the access slots from the copied lower index.
            while (intLowerIndex <= 3)
            {
                uintEXArrValues[intLowerIndex] = uintDefaultLong;
                intLowerIndex++;
            }
        }

        #endregion

        /// <summary>
        /// Second pass after all items exist: when InitFromDDM parked CURRENT_LIMIT in
        /// intCurrentMinIdx, it looks up the companion items named
        /// "&amp;&amp;CurrentLimitMin&amp;&amp;" and "&amp;&amp;CurrentLimitMax&amp;&amp;" plus the
        /// item name and stores their indexes, which the float and integer limit checks later read
        /// through the manager. Returns FAILED when the applet has no item manager or an exception
        /// is caught, otherwise OK.
        /// </summary>
        GeneralCodes IItem.SecondInit(int iIndex, int iHandle, Applet objApplet)
        {
            bool blnFoundCur = false;
            GeneralCodes enmRetVal = GeneralCodes.FAILED;
            // Tests the applet's manager, while the lookups below use the manager stored in this
            // item.
            if (null != objApplet.AppletItemManagerInstance)
            {
                try
                {
                    // A null help object means InitFromDDM stopped before its limit block; that is
                    // logged as a warning and returns OK.
                    if (null == objHelpInfoForAppletItem)
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "SecondInit- Helperobject is null, But first time it is expected to be null");
                        return GeneralCodes.OK;
                    }

                    // Only items whose stored limit kind is CURRENT_LIMIT need the companion
                    // lookup; for all others intCurrentMinIdx keeps its value.
                    if ((int)Limit.CURRENT_LIMIT == objHelpInfoForAppletItem.intCurrentMinIdx)
                    {
                        // The out argument replaces the parked limit kind with the found item's
                        // index.
                        enmRetVal = objAppletItemManager.FindItemByName("&&CurrentLimitMin&&" + strPrpName,
                                                                out objHelpInfoForAppletItem.intCurrentMinIdx, ref blnFoundCur);

                        enmRetVal = objAppletItemManager.FindItemByName("&&CurrentLimitMax&&" + strPrpName,
                                                                out objHelpInfoForAppletItem.intCurrentMaxIdx, ref blnFoundCur);

                        // enmRetVal here holds only the result of the maximum lookup; the warning
                        // does not change the OK return below.
                        if (enmRetVal != GeneralCodes.OK)
                        {
                            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "SecondInit- Return value is " + enmRetVal.ToString());
                        }

                    }
                }
                catch (InvalidCastException objInvalidCastException)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                    return GeneralCodes.FAILED;
                }
                catch (NullReferenceException objNullReferenceException)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objNullReferenceException.Message + "\n" + objNullReferenceException.StackTrace);
                    return GeneralCodes.FAILED;
                }

                return GeneralCodes.OK;
            }
            return GeneralCodes.FAILED;
        }

        /// <summary>
        /// This property will set the AppletItemManager object.
        /// </summary>
        internal AppletItemManager AppItemManager
        {
            set
            {
                // Must be set before InitFromDDM, which dereferences the manager immediately.
                objAppletItemManager = value;
            }
        }

        /// <summary>
        /// This property will return the helppart handle
        /// </summary>
        internal int AppletItemHandle
        {
            get
            {
                // The handle passed to InitFromDDM.
                return intItemHandle;
            }
        }

        /// <summary>
        /// This property will get and set the local state of AppletItem
        /// </summary>
        internal int State
        {
            get
            {
                // The protected bit is added on read only and never stored, so clearing the
                // counter through Protect removes it at once.
                if (0 < intProtectCounter)
                    return (intStates | AppletHelper.APPLETITEM_STATE_VALUE_PROTECTED);
                else
                    return intStates;
            }
            set
            {
                intStates = value;
            }
        }

        /// <summary>
        /// This property is used when a higher level in the proceedure
        /// call stack with valid data return an Item to an Applet, which
        /// includes this Item
        /// </summary>
        internal int Protect
        {
            get
            {
                // Count of pending protections; IsWriteable rejects live writes while it is above
                // zero.
                return intProtectCounter;
            }
            set
            {
                // Zero and negative values both clear the protection, so the counter never goes
                // below zero.
                if (0 < value)
                    intProtectCounter = value;
                else
                    intProtectCounter = 0;
            }
        }

        /// <summary>
        /// The GetFlags method does return Flags for an individual Item
        /// </summary>
        internal int AppletItemFlags
        {
            get
            {
                // Includes FLAGS_PRIVATE_APPLET_ITEM when InitFromDDM added it for names starting
                // with the double-ampersand marker.
                return intFlags;
            }
        }

        /// <summary>
        /// This method registers a particluar view to receive item updates.
        /// </summary>
        /// <param name="objViewEntryData">The view ID</param>
        /// <param name="bShadow">A flag to indicate whether a shadow should be initialized, not necessarily default data, but with valid data.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes RegisterView(ViewEntryData objViewEntryData, bool bShadow)
        {
            // Adds or replaces the view in the value list or, with bShadow, in the shadow list.
            // Value registration always proceeds; shadow registration needs IsReadable with
            // bOverride false, which requires bit value 1 of intFlags, because IsWriteable never
            // allows a shadow write without bOverride. Otherwise NO_READACCESS is returned.
            GeneralCodes enmRetVal = GeneralCodes.FAILED;
            if ((IsReadable(this.enmDataTypeId, bShadow, false) == GeneralCodes.OK) || !bShadow || (IsWriteable(this.enmDataTypeId, bShadow, false) == GeneralCodes.OK))
            {
                if (bShadow)
                {
                    // The list is taken out, handed by reference and stored back so a new list
                    // created for a null one ends up in the help object; this needs
                    // objHelpInfoForAppletItem, which InitFromDDM creates.
                    List<ViewEntryData> lstViewsForShadow = objHelpInfoForAppletItem.lstViewsForShadow;
                    enmRetVal = RegistrationViewHelper(objViewEntryData, ref lstViewsForShadow);
                    objHelpInfoForAppletItem.lstViewsForShadow = lstViewsForShadow;
                }
                else
                {
                    enmRetVal = RegistrationViewHelper(objViewEntryData, ref lstViewsForValue);
                }
            }
            else
                enmRetVal = GeneralCodes.NO_READACCESS;

            return enmRetVal;
        }

        /// <summary>
        /// This method unregisters that view to recieve any further notification
        /// </summary>
        /// <param name="iView">The View ID</param>
        /// <param name="bShadow">A value to indicate whether the Shadow list is used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes UnRegisterView(int iView, bool bShadow)
        {
            // Removes the view from the chosen list; a view that is not registered gives
            // INVALID_CONVERSION with a warning.
            GeneralCodes enmRetVal = GeneralCodes.FAILED;

            if (bShadow)
            {
                // Copied out and back so the help object always holds the list the helper worked
                // on.
                List<ViewEntryData> lstViewsForShadow = objHelpInfoForAppletItem.lstViewsForShadow;
                enmRetVal = UnregistrationViewHelper(iView, ref lstViewsForShadow);
                objHelpInfoForAppletItem.lstViewsForShadow = lstViewsForShadow;
            }
            else
                enmRetVal = UnregistrationViewHelper(iView, ref lstViewsForValue);

            return enmRetVal;
        }

        #region Put Methods
        /// <summary>
        /// This methods gets the list of views to be notified in the case of an event.
        /// </summary>
        /// <param name="lstViewEntryData">The final list which needs to be given to the applet</param>
        /// <param name="bShadow">A value to indicate whether the Shadow list is expected</param>
        /// <returns></returns>
        internal GeneralCodes GetViewsToNotify(ref List<ViewEntryData> lstViewEntryData, bool bShadow)
        {
            // Hands out the item's own list instance, not a copy, so any change the caller makes
            // to it alters this item's registrations; for the shadow side it can be null if no
            // shadow view was ever registered.
            if (bShadow)
            {
                lstViewEntryData = objHelpInfoForAppletItem.lstViewsForShadow;
            }
            else
                lstViewEntryData = lstViewsForValue;

            return GeneralCodes.OK;
        }

        /// <summary>
        /// This method writes a float value to the Applet-Item.
        /// If the Applet-Item is a Hart server parameter also a shadow must exist in the item.
        /// If one shadow item is told to commit the new value to the DDM, before we do this
        /// - we must check the limits for all existing applet-parameter,
        /// - we must check the existance of a shadow for all the other parameter containded in the item
        /// </summary>
        /// <param name="dblValue">The double value</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, False if the value must be set in the ValueShadow and into the DDM </param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <param name="bIgnoreLimits">Indicates whether the Limits bsaed cehcking shouild be done.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutFloat(double dblValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            // Writes a FLOAT_PARM value. A shadow write just stores it. A live write is checked
            // according to the array size set by InitFromDDM: a list of set values, current limits
            // with an optional step, or no limits; the value is snapped onto a stored set value,
            // limit or step point when it is within IsSngNearby tolerance. The old live value is
            // always kept, and the state bits change only when the stored value changes.
            try
            {
                // Fails unless the item is FLOAT_PARM; shadow writes also need bOverride, live
                // writes need a zero protect counter and either bOverride or bit value 2 or 4 in
                // intFlags.
                GeneralCodes enmRetVal = IsWriteable(DataTypeId.FLOAT_PARM, bShadow, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                {
                    if (bShadow)
                    {
                        // Set the Default-State and reset the Changed-Flag of the Applet-Item
                        intStates = (intStates | 2) & (~1);
                        // Shadow writes skip every limit check.
                        fltArrValues[(int)AccessIdx.SHADOW_IDX] = dblValue;
                    }
                    else
                    {
                        // Starts as a limit error; each branch below that accepts the value sets
                        // OK.
                        enmRetVal = GeneralCodes.LIMIT_ERROR;
                        // The upper bound chooses the check: 7 or more means a list of set values,
                        // 4 means current limits with the step at index 4, 3 means no limits.
                        int intI = fltArrValues.GetUpperBound(0);
                        // If we write lo- or hi-limit->try to find a GxValue-Set-Value of the same value to avoid SngToDbl conversion issues
                        if (intI >= 7)
                            while (intI > LO_LIMIT_IDX)
                            {
                                // Example: with a stored set value of 100, the tolerance is 100 /
                                // 10^5 = 0.001, so 100.0005 snaps to exactly 100 while 100.002
                                // matches nothing and stays a limit error. Each comparison uses
                                // the input rounded to float.
                                if (IsSngNearby(System.Convert.ToSingle(dblValue), fltArrValues[intI]))
                                {
                                    dblValue = fltArrValues[intI];
                                    enmRetVal = GeneralCodes.OK;
                                    // Setting intI to 2 ends the loop after the decrement, so the
                                    // first match from the top wins.
                                    intI = 2;
                                }
                                intI--;
                            }
                        else if (intI == LO_LIMIT_IDX)
                        {
                            // The current operating limits come from the companion items that
                            // SecondInit found.
                            float fltMinVal = 0;
                            float fltMaxVal = 0;
                            GeneralCodes enmInternretval = GeneralCodes.FAILED;
                            // The current operating minimum is set
                            enmInternretval = objAppletItemManager.GetFloatIntern(objHelpInfoForAppletItem.intCurrentMinIdx,
                                                    ref fltMinVal, AccessIdx.VALUE_IDX, false);
                            // If a companion item cannot be read, that side is left open by using
                            // the extreme float value.
                            if (enmInternretval != GeneralCodes.OK)
                                fltMinVal = float.MinValue;
                            enmInternretval = objAppletItemManager.GetFloatIntern(objHelpInfoForAppletItem.intCurrentMaxIdx,
                                                    ref fltMaxVal, AccessIdx.VALUE_IDX, false);
                            if (enmInternretval != GeneralCodes.OK)
                                fltMaxVal = float.MaxValue;

                            // Float form of the input, used for the boundary tests below.
                            float fltValTemp = System.Convert.ToSingle(dblValue);

                            // Both comparisons are strict; a value equal to a limit is only
                            // accepted through the IsSngNearby tests in the else branch.
                            if ((dblValue > fltMinVal) && (dblValue < fltMaxVal))//Low and high limit met
                            {
                                // A zero step accepts every value strictly inside the limits
                                // unchanged.
                                if (0 == fltArrValues[FLOAT_STEP_VAL_IDX])
                                    enmRetVal = GeneralCodes.OK;
                                else
                                {
                                    // Number of steps above the minimum. Example: minimum 0, step
                                    // 0.5, input 2.4999999 gives 4.9999998, which is near 5, so
                                    // the value becomes 5 * 0.5 + 0 = 2.5.
                                    double dblTemp = (dblValue - fltMinVal) / fltArrValues[FLOAT_STEP_VAL_IDX];
                                    fltValTemp = System.Convert.ToSingle(dblTemp);
                                    // A value far from a step point (2.3 gives 4.6 in the example)
                                    // is not moved, and the branch still returns OK.
                                    if (IsSngNearby(fltValTemp, Math.Round(dblTemp)))
                                    {
                                        // Rebuilds the value from the whole number of steps so
                                        // that it lands on the step grid.
                                        dblValue = (Math.Round(dblTemp) * fltArrValues[FLOAT_STEP_VAL_IDX] + fltMinVal);
                                    }
                                    enmRetVal = GeneralCodes.OK;
                                }
                            }
                            else
                                if (IsSngNearby(fltValTemp, fltMinVal))
                                {
                                    // An input just outside the range but within tolerance of a
                                    // limit is replaced by that limit.
                                    dblValue = fltMinVal;
                                    enmRetVal = GeneralCodes.OK;
                                }
                                else
                                    if (IsSngNearby(fltValTemp, fltMaxVal))
                                    {
                                        // Same snapping at the upper limit; anything else outside
                                        // the range leaves LIMIT_ERROR.
                                        dblValue = fltMaxVal;
                                        enmRetVal = GeneralCodes.OK;
                                    }
                        }
                        else enmRetVal = GeneralCodes.OK;

                        // Applied after the checks, so with bIgnoreLimits a snapped value is still
                        // stored in its snapped form.
                        if (bIgnoreLimits)
                            enmRetVal = GeneralCodes.OK;

                        // The previous live value is saved even when the new one equals it.
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            // Keep the previous value and check the Changed-Flag of the Applet-Item
                            fltArrValues[(int)AccessIdx.OLD_VALUE_IDX] = fltArrValues[(int)AccessIdx.VALUE_IDX];
                            // Only an actual change clears the OK bits and replaces the stored
                            // value.
                            if (fltArrValues[(int)AccessIdx.VALUE_IDX] != dblValue)
                            {
                                // Reset the Ok-, SetAndOk- and Changed-Flag of the Applet-Item
                                intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                                fltArrValues[(int)AccessIdx.VALUE_IDX] = dblValue;
                            }
                        }
                    }
                }
                else
                {
                    // Reached when IsWriteable refused; enmRetVal keeps the code it returned.
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutFloat- Access Denied for " + strPrpName);
                }
                return enmRetVal;
            }
            catch (NullReferenceException objNullReferenceException)
            {
                // Each caught exception is logged and reported as FAILED, without any change to
                // intStates.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objNullReferenceException.Message + "\n" + objNullReferenceException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentOutOfRangeException objArgumentOutOfRangeException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentOutOfRangeException.Message + "\n" + objArgumentOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }

        /// <summary>
        /// This method writes a double value to the Applet-Item. 
        /// If the Applet-Item is a Hart server parameter also a shadow must exist in the item.
        /// If one shadow item is told to commit the new value to the DDM, before we do this
        /// - we must check the limits for all existing applet-parameter,
        /// - we must check the existance of a shadow for all the other parameter containded in the item
        /// </summary>
        /// <param name="dblValue">The double value</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, False if the value must be set in the live-Value and into the DDM </param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked </param>
        /// <param name="bIgnoreLimits">Indicates whether the Limits bsaed cehcking shouild be done.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutDouble(double dblValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            // Writes an EFLOAT_PARM value with the same flow as PutFloat, but on dblArrValues and
            // with the current limits read through GetDoubleIntern; stored set values and limits
            // are full doubles, while the proximity tests still round the input to float.
            try
            {
                // Fails for any item that is not EFLOAT_PARM, even a FLOAT_PARM one.
                GeneralCodes enmRetVal = IsWriteable(DataTypeId.EFLOAT_PARM, bShadow, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                {
                    if (bShadow)
                    {
                        // Set the Default-State and reset the Changed-Flag of the Applet-Item
                        intStates = (intStates | 2) & (~1);
                        // Shadow writes store the value without any limit handling.
                        dblArrValues[(int)AccessIdx.SHADOW_IDX] = dblValue;
                    }
                    else
                    {
                        // Stays LIMIT_ERROR unless a branch below accepts the value.
                        enmRetVal = GeneralCodes.LIMIT_ERROR;
                        // 7 or more means set values from index 4, exactly 4 means current limits
                        // with the step at index 4, and 3 means no limits.
                        int intI = dblArrValues.GetUpperBound(0);
                        // If we write lo- or hi-limit->try to find a GxValue-Set-Value of the same value to avoid SngToDbl conversion issues
                        if (intI >= 7)
                            while (intI > LO_LIMIT_IDX)
                            {
                                // The tolerance is the stored value divided by 10^5, for example
                                // 0.02 around a set value of 2000.
                                if (IsSngNearby(System.Convert.ToSingle(dblValue), dblArrValues[intI]))
                                {
                                    dblValue = dblArrValues[intI];
                                    enmRetVal = GeneralCodes.OK;
                                    // Forces the loop to stop after the decrement, keeping the
                                    // first match from the top.
                                    intI = 2;
                                }
                                // Moves to the next lower stored value while no match has been
                                // found.
                                intI--;
                            }
                        else
                            if (intI == LO_LIMIT_IDX)
                            {
                                // Companion minimum and maximum are read into these; a failed read
                                // leaves that side unbounded.
                                double dblMinVal = 0;
                                double dblMaxVal = 0;
                                GeneralCodes enmInternRetVal = GeneralCodes.FAILED;
                                // The current operating minimum is set
                                enmInternRetVal = objAppletItemManager.GetDoubleIntern(objHelpInfoForAppletItem.intCurrentMinIdx,
                                                        ref dblMinVal, AccessIdx.VALUE_IDX, false);
                                // double.MinValue is the most negative double, so every finite
                                // input clears the lower test.
                                if (enmInternRetVal != GeneralCodes.OK)
                                    dblMinVal = double.MinValue;
                                enmInternRetVal = objAppletItemManager.GetDoubleIntern(objHelpInfoForAppletItem.intCurrentMaxIdx,
                                                        ref dblMaxVal, AccessIdx.VALUE_IDX, false);
                                // Likewise double.MaxValue leaves the upper side open.
                                if (enmInternRetVal != GeneralCodes.OK)
                                    dblMaxVal = double.MaxValue;

                                // Strict comparisons; values on a limit are handled by the
                                // tolerance tests below.
                                if ((dblValue > dblMinVal) && (dblValue < dblMaxVal))//Low and high limit met
                                {
                                    // Without a step any value strictly inside the limits is taken
                                    // as is.
                                    if (0 == dblArrValues[FLOAT_STEP_VAL_IDX])
                                        enmRetVal = GeneralCodes.OK;
                                    else
                                    {
                                        // Example: minimum 10, step 0.25, input 10.7499999 gives
                                        // 2.9999996, near 3, so the stored value is 3 * 0.25 + 10
                                        // = 10.75.
                                        double dblTemp = (dblValue - dblMinVal) / dblArrValues[FLOAT_STEP_VAL_IDX];
                                        if (IsSngNearby(System.Convert.ToSingle(dblTemp), Math.Round(dblTemp)))
                                            dblValue = (Math.Round(dblTemp) * dblArrValues[FLOAT_STEP_VAL_IDX] + dblMinVal);
                                        // Accepted whether or not the value could be snapped onto
                                        // a step.
                                        enmRetVal = GeneralCodes.OK;
                                    }
                                }
                                else
                                    if (IsSngNearby(System.Convert.ToSingle(dblValue), dblMinVal))
                                    {
                                        // Snaps an input within tolerance of the minimum onto it.
                                        dblValue = dblMinVal;
                                        enmRetVal = GeneralCodes.OK;
                                    }
                                    else
                                        if (IsSngNearby(System.Convert.ToSingle(dblValue), dblMaxVal))
                                        {
                                            // Snaps an input within tolerance of the maximum onto
                                            // it; other out-of-range inputs remain LIMIT_ERROR.
                                            dblValue = dblMaxVal;
                                            enmRetVal = GeneralCodes.OK;
                                        }
                            }
                            else enmRetVal = GeneralCodes.OK;

                        // Accepts the value even when every check above failed.
                        if (bIgnoreLimits)
                            enmRetVal = GeneralCodes.OK;

                        // Old value saved before the comparison.
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            // Keep the previous value and check the Changed-Flag of the Applet-Item
                            dblArrValues[(int)AccessIdx.OLD_VALUE_IDX] = dblArrValues[(int)AccessIdx.VALUE_IDX];
                            // The OK bits are cleared only on a real change.
                            if (dblArrValues[(int)AccessIdx.VALUE_IDX] != dblValue)
                            {
                                // Reset the Ok-, SetAndOk- and Changed-Flag of the Applet-Item
                                intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                                dblArrValues[(int)AccessIdx.VALUE_IDX] = dblValue;
                            }
                        }
                    }
                }
                else
                {
                    // Logged with the PutFloat tag although this is the double path.
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutFloat- Access Denied for " + strPrpName);
                }
                return enmRetVal;
            }
            catch (NullReferenceException objNullReferenceException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objNullReferenceException.Message + "\n" + objNullReferenceException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentOutOfRangeException objArgumentOutOfRangeException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentOutOfRangeException.Message + "\n" + objArgumentOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }

        /// <summary>
        /// If the Applet-Item is a Hart server parameter also a shadow must exist in the item.
        /// If one shadow item is told to commit the new value to the DDM, before we do this
        /// - we must check the limits for all existing applet-parameter,
        /// - we must check the existance of a shadow for all the other parameter containded in the item
        /// </summary>
        /// <param name="sValue">The string value</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, False if the value must be set in the ValueShadow and into the DDM</param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutString(string sValue, bool bShadow, bool bOverride)
        {
            // Writes a STRING_PARM value, cut at the first NUL after position 0 and padded with
            // NUL characters to exactly intDataLength. Longer text is rejected with
            // INVALID_ARGUMENT_LENGTH, and a null value gives INVALID_ARGUMENT_VALUE even when
            // IsWriteable had refused.
            try
            {
                // The permission result is only tested after the null check and the NUL
                // truncation.
                GeneralCodes enmRetVal = IsWriteable(DataTypeId.STRING_PARM, bShadow, bOverride);
                if (sValue == null)
                    return GeneralCodes.INVALID_ARGUMENT_VALUE;

                // A NUL at position 0 leaves the string as it is, because only a positive index
                // truncates.
                int intIndex = sValue.IndexOf('\0');
                if (intIndex > 0)
                    sValue = sValue.Substring(0, intIndex);

                if (enmRetVal == GeneralCodes.OK)
                {
                    int intLen = sValue.Length;
                    // Example with a length of 8: "ABC\0XY" is first cut to "ABC" and then padded
                    // to "ABC" plus five NULs; a nine-character text is refused.
                    if (intLen <= intDataLength)
                    {
                        if (intLen != intDataLength)
                            sValue = sValue.PadRight(intDataLength, '\0');

                        // After padding, every stored string has exactly intDataLength characters,
                        // so comparisons below are between padded forms.
                        if (bShadow)
                        {
                            // Set the Default-State and reset the Changed-Flag of the Applet-Item
                            intStates = (intStates | 2) & (~1);
                            // Shadow writes replace the shadow copy without any further check.
                            strArrValues[(int)AccessIdx.SHADOW_IDX] = sValue;
                        }
                        else
                        {
                            // mark current value in future
                            strArrValues[(int)AccessIdx.OLD_VALUE_IDX] = strArrValues[(int)AccessIdx.VALUE_IDX];
                            // Text that differs only in trailing NULs counts as unchanged, because
                            // both sides are padded.
                            if (sValue != strArrValues[(int)AccessIdx.VALUE_IDX])
                            {
                                intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                                strArrValues[(int)AccessIdx.VALUE_IDX] = sValue;
                            }
                        }
                    }
                    else
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutString- Write not possible " + strPrpName + " Invalid data size");
                        // Nothing is stored when the text is too long.
                        enmRetVal = GeneralCodes.INVALID_ARGUMENT_LENGTH;
                    }
                }
                else
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutString- Write not possible " + strPrpName);
                }

                return enmRetVal;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                // Any cast failure is logged and returned as FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }

        /// <summary>
        /// This method writes an octet string value to the Applet-Item. 
        /// If the Applet-Item is a Hart server parameter also a shadow must exist in the item.
        /// If one shadow item is told to commit the new value to the DDM, before we do this
        /// - we must check the limits for all existing applet-parameter,
        /// - we must check the existance of a shadow for all the other parameter containded in the item
        /// </summary>
        /// <param name="bytAr">The Input array</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, 
        /// False if the value must be set in the live-Value and into the DDM </param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <param name="bCommit">Indicates whether the data needs to be committed.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutOctets(byte[] bytAr, bool bShadow, bool bOverride, bool bCommit)
        {
            // Writes an OCTETSTRING_T value of at most intDataLength bytes; shorter input is
            // zero-filled to the full length. With bCommit a live write also copies the whole
            // value row into the DB_IDX row. A longer input gives INVALID_ARGUMENT_VALUE, and
            // index or cast exceptions give INVALID_CONVERSION.
            int intI = 0;
            bool blnModified = false;
            // Permission is checked before the try, so a refused write never reaches the array.
            GeneralCodes enmRetVal = IsWriteable(DataTypeId.OCTETSTRING_T, bShadow, bOverride);
            try
            {
                if (enmRetVal == GeneralCodes.OK)
                {
                    int intLen = bytAr.Length;
                    // Example with a length of 4: two input bytes fill positions 0 and 1 and
                    // positions 2 and 3 are set to zero; five bytes are refused.
                    if (intDataLength >= intLen)
                    {
                        // bytAr is the actual defined size,
                        // but we use at least arrOctetValues
                        if (bShadow)
                        {
                            // Shadow bytes are overwritten directly; no old copy is kept for the
                            // shadow.
                            for (intI = 0; intI < intLen; intI++)
                            {
                                // mark current value in future
                                objbytArrValues[(int)AccessIdx.SHADOW_IDX, intI] = bytAr[intI];
                            }
                            // init unused octets
                            for (intI = intLen; intI < intDataLength; intI++)
                            {
                                // Zero-fills the tail so a shorter shadow value never keeps bytes
                                // from an earlier longer one.
                                objbytArrValues[(int)AccessIdx.SHADOW_IDX, intI] = 0;
                            }
                        }
                        else
                        {
                            blnModified = false;
                            // Each live byte is first saved into the OLD_VALUE row, then compared,
                            // then overwritten.
                            for (intI = 0; intI < intLen; intI++)
                            {
                                // mark current value in future
                                objbytArrValues[(int)AccessIdx.OLD_VALUE_IDX, intI] = objbytArrValues[(int)AccessIdx.VALUE_IDX, intI];
                                // Any differing byte marks the value as changed.
                                blnModified = blnModified || (objbytArrValues[(int)AccessIdx.VALUE_IDX, intI] != bytAr[intI]);
                                objbytArrValues[(int)AccessIdx.VALUE_IDX, intI] = bytAr[intI];
                            }
                            // init unused octets
                            for (intI = intLen; intI < intDataLength; intI++)
                            {
                                // Zero-filling the tail also counts as a change if a tail byte was
                                // not zero before.
                                objbytArrValues[(int)AccessIdx.OLD_VALUE_IDX, intI] = objbytArrValues[(int)AccessIdx.VALUE_IDX, intI];
                                blnModified = blnModified || (objbytArrValues[(int)AccessIdx.VALUE_IDX, intI] != 0);
                                objbytArrValues[(int)AccessIdx.VALUE_IDX, intI] = 0;
                            }
                        }

                        // The state bits are touched only after the bytes are written.
                        if (bShadow)
                        {
                            if (enmRetVal == GeneralCodes.OK)
                                // Set the Default-State and reset the Changed-Flag of the Applet-Item
                                intStates = (intStates | 2) & (~1);
                        }
                        else
                        {
                            // The commit copy runs over the full second dimension of the array,
                            // not just the input length.
                            if (bCommit)
                            {
                                // store current value for the commit
                                //for knownDDM
                                int intUB = objbytArrValues.GetUpperBound(1);
                                intI = 0;
                                while (intI <= intUB)
                                {
                                    objbytArrValues[(int)AccessIdx.DB_IDX, intI] =
                                        objbytArrValues[(int)AccessIdx.VALUE_IDX, intI];
                                    intI++;
                                }
                            }
                            // Reset the Ok-, SetAndOk- and Changed-Flag of the Applet-Item
                            if (blnModified)
                                intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                        }
                    }
                    else
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutOctets- Write not possible " + strPrpName + " Invalid data size");
                        // Nothing is stored when the input is longer than intDataLength.
                        enmRetVal = GeneralCodes.INVALID_ARGUMENT_VALUE;
                    }
                }
                else
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutOctets- Write not possible " + strPrpName);
                }
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Index and cast failures are logged and mapped to INVALID_CONVERSION rather than
                // FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + Environment.NewLine + objIndexOutOfRangeException.StackTrace);
                enmRetVal = GeneralCodes.INVALID_CONVERSION;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + Environment.NewLine + objInvalidCastException.StackTrace);
                enmRetVal = GeneralCodes.INVALID_CONVERSION;
            }

            return enmRetVal;
        }

        /// <summary>
        /// If the Applet-Item is a Hart server parameter also a shadow must exist in the item.
        /// </summary>
        /// <param name="bValue">The Boolean value</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, False if the value must be set in the ValueShadow and into the DDM</param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutBoolean(bool bValue, bool bShadow, bool bOverride)
        {
            // Writes a BOOLEAN_PARM value; a shadow write just stores it, a live write keeps the
            // old value and clears the OK bits only on an actual change.
            GeneralCodes enmRetVal = IsWriteable(DataTypeId.BOOLEAN_PARM, bShadow, bOverride);
            if (enmRetVal == GeneralCodes.OK)
            {
                if (bShadow)
                {
                    // Set the Default-State and reset the Changed-Flag of the Applet-Item
                    intStates = (intStates | 2) & (~1);
                    // Shadow writes need bOverride, which IsWriteable checks above.
                    blnArrValues[(int)AccessIdx.SHADOW_IDX] = bValue;
                }
                else
                {
                    // mark current value in future
                    blnArrValues[(int)AccessIdx.OLD_VALUE_IDX] = blnArrValues[(int)AccessIdx.VALUE_IDX];

                    // The previous live value has already been saved, even when nothing changes.
                    if (blnArrValues[(int)AccessIdx.VALUE_IDX] != bValue)
                    {
                        intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                        blnArrValues[(int)AccessIdx.VALUE_IDX] = bValue;
                    }
                }
            }
            else
            {
                // enmRetVal keeps the refusal code from IsWriteable.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutBoolean- Write not possible " + strPrpName);
            }

            return enmRetVal;
        }

        /// <summary>
        /// PutPCA method
        /// </summary>
        /// <param name="bytAr">The input array</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow.</param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <param name="bCommit">True, if the value must be stored for commit process(false = not yet, because will be done together with an
        /// additional octetstring and/or dates)</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutPCA(byte[] bytAr, bool bShadow, bool bOverride, bool bCommit)
        {
            // Writes an OCTETS_PARM packed value. Input with exactly the stored byte count is
            // copied as is; shorter input is unpacked to text through DTGHelper, padded with
            // spaces to intDataLength characters and packed again; longer input gives
            // INVALID_ARGUMENT_LENGTH. With bCommit a live write also copies the value row into
            // DB_IDX.
            int intLen = 0;
            int intUpperBound = 0;
            int intI = 0;
            bool blnModified = false;
            GeneralCodes enmRetval = IsWriteable(DataTypeId.OCTETS_PARM, bShadow, bOverride);
            try
            {
                if (enmRetval == GeneralCodes.OK)
                {
                    // Both sizes are compared as upper bounds, one less than the byte counts.
                    intLen = bytAr.GetUpperBound(0);
                    intUpperBound = objbytArrValues.GetUpperBound(1);
                    blnModified = false;

                    // Example: a length of 8 gives 6 stored bytes (upper bound 5); a 6-byte input
                    // takes this direct path.
                    if (intUpperBound == intLen)
                    {
                        for (intI = 0; intI <= intUpperBound; intI++)
                        {
                            // The target row is chosen per byte, but bShadow is the same for the
                            // whole loop.
                            if (bShadow)
                            {
                                // mark current value in future
                                objbytArrValues[(int)AccessIdx.SHADOW_IDX, intI] = bytAr[intI];
                            }
                            else
                            {
                                // mark current value in future
                                objbytArrValues[(int)AccessIdx.OLD_VALUE_IDX, intI] = objbytArrValues[(int)AccessIdx.VALUE_IDX, intI];
                                // Compares the old live byte with the new one before replacing it.
                                blnModified = blnModified || (objbytArrValues[(int)AccessIdx.VALUE_IDX, intI] != bytAr[intI]);
                                objbytArrValues[(int)AccessIdx.VALUE_IDX, intI] = bytAr[intI];
                            }
                        }
                    }
                    else
                        if (intUpperBound >= intLen)
                        {
                            // Used when the input is shorter than the stored value.
                            string sTemp = String.Empty;
                            byte[] bytAr1 = null;

                            // convert from Ascii--to Pca-str-byte-Array to Ascii
                            // to adjust length and padding
                            sTemp = DTGHelper.ConvertPCAToString(bytAr);
                            // Pads the unpacked text to intDataLength characters with spaces so
                            // the packed result fills every stored byte. Example: a 3-byte input
                            // unpacks to 4 characters, is padded to 8 and packs back into 6 bytes.
                            if (sTemp != null)
                                sTemp = sTemp.PadRight(intDataLength, ' ');

                            // The repacked array is read up to the stored upper bound.
                            bytAr1 = DTGHelper.ConvertStringToPCA(sTemp);
                            for (intI = 0; intI <= intUpperBound; intI++)
                            {
                                if (bShadow)
                                    objbytArrValues[(int)AccessIdx.SHADOW_IDX, intI] = bytAr1[intI];
                                else
                                {
                                    // mark current value in future
                                    objbytArrValues[(int)AccessIdx.OLD_VALUE_IDX, intI] = objbytArrValues[(int)AccessIdx.VALUE_IDX, intI];
                                    // Changes are detected against the padded result, so trailing
                                    // spaces count as part of the value.
                                    blnModified = blnModified || (objbytArrValues[(int)AccessIdx.VALUE_IDX, intI] != bytAr1[intI]);
                                    objbytArrValues[(int)AccessIdx.VALUE_IDX, intI] = bytAr1[intI];
                                }
                            }
                        }
                        else
                            enmRetval = GeneralCodes.INVALID_ARGUMENT_LENGTH;

                    // For shadow writes only bit value 2 is set here; the other shadow writers
                    // also clear bit value 1.
                    if (bShadow)
                    {
                        // Set the Default-State of the Applet-Item
                        if (enmRetval == GeneralCodes.OK)
                            intStates |= 2;
                    }
                    else
                    {
                        // The commit copy also runs when the length check above failed.
                        if (bCommit)
                        {
                            //for knownDDM
                            intI = 0;
                            // Copies every byte of the value row into the database row.
                            int intUB = objbytArrValues.GetUpperBound(1);
                            while (intI <= intUB)
                            {
                                objbytArrValues[(int)AccessIdx.DB_IDX, intI] =
                                    objbytArrValues[(int)AccessIdx.VALUE_IDX, intI];
                                intI++;
                            }
                        }
                        // Reset the Ok-, SetAndOk- and Changed-Flag of the Applet-Item
                        if (blnModified)
                            intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                    }
                }
                else
                {
                    // enmRetval keeps the IsWriteable result.
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutPCA- Write not possible " + strPrpName);
                }
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + Environment.NewLine + objInvalidCastException.StackTrace);
                enmRetval = GeneralCodes.INVALID_CONVERSION;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + Environment.NewLine + objIndexOutOfRangeException.StackTrace);
                enmRetval = GeneralCodes.INVALID_CONVERSION;
            }

            return enmRetval;
        }
        /// <summary>
        /// Writes a HARTDATE_PARM value of exactly three bytes. A shadow write stores the bytes
        /// without any date check; a live write first checks that the bytes form a real calendar
        /// date, then keeps the old bytes, stores the new ones, optionally copies them into DB_IDX
        /// and clears the OK bits on a change. A wrong length gives VALUE_OVERFLOW and an
        /// impossible date INVALID_ARGUMENT_VALUE.
        /// </summary>
        internal GeneralCodes PutHartDate(byte[] bytArr, bool bShadow, bool bOverride, bool bCommit)
        {
            GeneralCodes enmRetVal = IsWriteable(DataTypeId.HARTDATE_PARM, bShadow, bOverride);
            try
            {
                if (enmRetVal == GeneralCodes.OK)
                {
                    // Any length other than three is refused before any byte is touched.
                    if (3 == bytArr.Length)
                    {
                        if (bShadow)
                        {
                            // Set the Default-State and reset the Changed-Flag of the Applet-Item
                            intStates = (intStates | 2) & (~1);
                            //for knownDDM
                            objbytArrValues[(int)AccessIdx.SHADOW_IDX, 0] = bytArr[0];
                            // Shadow bytes are copied one by one, with no validation.
                            objbytArrValues[(int)AccessIdx.SHADOW_IDX, 1] = bytArr[1];
                            objbytArrValues[(int)AccessIdx.SHADOW_IDX, 2] = bytArr[2];
                        }
                        else
                        {
                            DateTime objDateTime;
                            // Builds month/day/year text with the year offset by 1900. Example:
                            // month 2, day 30, year byte 90 gives "2/30/1990", which fails to
                            // parse, so nothing is stored.
                            string strDate = bytArr[AppletHelper.HARTDATE_MONTH_IDX] + "/" + bytArr[AppletHelper.HARTDATE_DAY_IDX] + "/" + (bytArr[AppletHelper.HARTDATE_YEAR_IDX] + 1900);
                            // Parsed with the fixed en-US culture so the month/day order does not
                            // depend on the manager's culture.
                            if (DateTime.TryParse(strDate, objUsCulture, DateTimeStyles.None, out objDateTime))
                            {
                                // mark current value in future
                                objbytArrValues[(int)AccessIdx.OLD_VALUE_IDX, 0] = objbytArrValues[(int)AccessIdx.VALUE_IDX, 0];
                                // All three old bytes are saved before any live byte changes.
                                objbytArrValues[(int)AccessIdx.OLD_VALUE_IDX, 1] = objbytArrValues[(int)AccessIdx.VALUE_IDX, 1];
                                objbytArrValues[(int)AccessIdx.OLD_VALUE_IDX, 2] = objbytArrValues[(int)AccessIdx.VALUE_IDX, 2];

                                // Each byte is compared before it is overwritten; any difference
                                // marks the date as changed.
                                bool blnModified = ((objbytArrValues[(int)AccessIdx.VALUE_IDX, 0] != bytArr[0]) ? true : false);
                                objbytArrValues[(int)AccessIdx.VALUE_IDX, 0] = bytArr[0];
                                blnModified = blnModified || (objbytArrValues[(int)AccessIdx.VALUE_IDX, 1] != bytArr[1]);
                                objbytArrValues[(int)AccessIdx.VALUE_IDX, 1] = bytArr[1];
                                blnModified = blnModified || (objbytArrValues[(int)AccessIdx.VALUE_IDX, 2] != bytArr[2]);
                                objbytArrValues[(int)AccessIdx.VALUE_IDX, 2] = bytArr[2];

                                if (bCommit)
                                {
                                    // With bCommit the database row receives the new date.
                                    objbytArrValues[(int)AccessIdx.DB_IDX, 0] = objbytArrValues[(int)AccessIdx.VALUE_IDX, 0];
                                    objbytArrValues[(int)AccessIdx.DB_IDX, 1] = objbytArrValues[(int)AccessIdx.VALUE_IDX, 1];
                                    objbytArrValues[(int)AccessIdx.DB_IDX, 2] = objbytArrValues[(int)AccessIdx.VALUE_IDX, 2];
                                }
                                if (blnModified)
                                {
                                    intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                                }
                                // Explicit OK, although IsWriteable already returned OK to get
                                // here.
                                enmRetVal = GeneralCodes.OK;
                            }
                            else
                            {
                                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "PutHartDate- Write failed as argument is not correct " + strPrpName);
                                // An impossible date leaves all rows unchanged.
                                enmRetVal = GeneralCodes.INVALID_ARGUMENT_VALUE;
                            }
                        }
                    }
                    else
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutHartDate- Write not possible " + strPrpName + " Invalid data size");
                        // Reported as an overflow for any length other than three.
                        enmRetVal = GeneralCodes.VALUE_OVERFLOW;
                    }
                }
                else
                {
                    // Write refused by IsWriteable.
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutHartDate- Write not possible " + strPrpName);
                }

            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Both caught exceptions map to INVALID_CONVERSION.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                enmRetVal = GeneralCodes.INVALID_CONVERSION;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                enmRetVal = GeneralCodes.INVALID_CONVERSION;
            }

            return enmRetVal;
        }
        /// <summary>
        /// This methods writes Unsiged long value with the given object data to the Applet-Item. 
        /// If the Applet-Item is a Hart server parameter also a shadow must exist in the item.
        /// If one shadow item is told to commit the new value to the DDM, before we do this
        /// - we must check the limits for all existing applet-parameter,
        /// - we must check the existance of a shadow for all the other parameter containded in the item
        /// </summary>
        /// <param name="iValue">The Int value</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, False if the value must be set in the ValueShadow and into the DDM </param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <param name="bIgnoreLimits">Indicates whether the Limits bsaed cehcking shouild be done.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutUInt(int iValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            // Reinterprets the int as UInt32: in an unchecked context -1 becomes 4294967295, and
            // that value is then checked against the unsigned limits.
            return PutUIntEx((UInt32)iValue, bShadow, bOverride, bIgnoreLimits);
        }

        /// <summary>
        /// This method writes Unsigned long value with the given object data to the Applet-Item. 
        /// If the Applet-Item is a Hart server parameter also a shadow must exist in the item.
        /// If one shadow item is told to commit the new value to the DDM, before we do this
        /// - we must check the limits for all existing applet-parameter,
        /// - we must check the existance of a shadow for all the other parameter containded in the item
        /// </summary>
        /// <param name="uiValue">The UInt value</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, False if the value must be set in the ValueShadow and into the DDM </param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <param name="bIgnoreLimits">Indicates whether the Limits bsaed cehcking shouild be done.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutUIntEx(UInt32 uiValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            // Writes an UNSIGNED_PARM value into uintEXArrValues; a live write is checked with
            // CheckLimitsForUIntEx unless bIgnoreLimits is set, and a rejected value leaves every
            // copy unchanged.
            try
            {
                // Requires the item to be UNSIGNED_PARM; a BOOLEAN_PARM item is refused here even
                // though IsReadable lets the two types read each other.
                GeneralCodes enmRetVal = IsWriteable(DataTypeId.UNSIGNED_PARM, bShadow, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                {
                    if (bShadow)
                    {
                        // Set the Default-State and reset the Changed-Flag of the Applet-Item
                        intStates = (intStates | 2) & (~1);
                        // Shadow writes skip the limit check.
                        uintEXArrValues[(int)AccessIdx.SHADOW_IDX] = uiValue;
                    }
                    else
                    {
                        // With bIgnoreLimits the IsWriteable OK is kept as it is.
                        if (!bIgnoreLimits)
                            enmRetVal = CheckLimitsForUIntEx(uiValue);

                        if (enmRetVal == GeneralCodes.OK)
                        {
                            // mark current value in future
                            uintEXArrValues[(int)AccessIdx.OLD_VALUE_IDX] = uintEXArrValues[(int)AccessIdx.VALUE_IDX];
                            // The old value is saved first; the OK bits are cleared only on a real
                            // change.
                            if (uintEXArrValues[(int)AccessIdx.VALUE_IDX] != uiValue)
                            {
                                intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                                uintEXArrValues[(int)AccessIdx.VALUE_IDX] = uiValue;
                            }
                        }
                        else
                        {
                            // The limit result is returned to the caller unchanged.
                            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutUInt- Write not possible (Out of Limit) " + strPrpName);
                        }
                    }
                }
                else
                {
                    // Write refused by IsWriteable.
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutUInt- Write not possible (No-Write) " + strPrpName);
                }

                return enmRetVal;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // All caught exceptions are logged and reported as FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace); 
                return GeneralCodes.FAILED;
            }
        }
        /// <summary>
        /// Writes an Integer value with the given object data to the Applet-Item. If the Applet-Item is a 
        /// Hart server parameter also a shadow must exist in the item.
        /// If one shadow item is told to commit the new value to the DDM, before we do this
        /// - we must check the limits for all existing applet-parameter,
        /// - we must check the existance of a shadow for all the other parameter containded in the item
        /// </summary>
        /// <param name="iValue">The Short value</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, False if the value must be set in the ValueShadow and into the DDM </param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <param name="bIgnoreLimits">Indicates whether the Limits bsaed cehcking shouild be done.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutInt(short iValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            // Widens the short without changing its value and writes it through the int path, so
            // shortArrValues is not touched.
            return PutIntEx(iValue, bShadow, bOverride, bIgnoreLimits);
        }

        /// <summary>
        /// This method writes a Integer value with the given object data to the Applet-Item. 
        /// If the Applet-Item is a Hart server parameter also a shadow must exist in the item.
        /// If one shadow item is told to commit the new value to the DDM, before we do this
        /// - we must check the limits for all existing applet-parameter,
        /// - we must check the existance of a shadow for all the other parameter containded in the item
        /// </summary>
        /// <param name="iValue">The Int Value</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, False if the value must be set in the ValueShadow and into the DDM </param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <param name="bIgnoreLimits">Indicates whether teh Limits bsaed cehcking shouild be done.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutIntEx(int iValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            // Writes an INTEGER_PARM value into intArrValues; a live write is checked with
            // CheckLimitsForInt, including its enumeration check, unless bIgnoreLimits is set.
            try
            {
                // Needs the exact type INTEGER_PARM.
                GeneralCodes enmRetVal = IsWriteable(DataTypeId.INTEGER_PARM, bShadow, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                {
                    if (bShadow)
                    {
                        // Set the Default-State and reset the Changed-Flag of the Applet-Item
                        intStates = (intStates | 2) & (~1);
                        // Shadow writes bypass the limit and enumeration checks.
                        intArrValues[(int)AccessIdx.SHADOW_IDX] = iValue;
                    }
                    else
                    {
                        if (!bIgnoreLimits)
                            enmRetVal = CheckLimitsForInt(iValue);

                        if (enmRetVal == GeneralCodes.OK)
                        {
                            // mark current value in future
                            intArrValues[(int)AccessIdx.OLD_VALUE_IDX] = intArrValues[(int)AccessIdx.VALUE_IDX];
                            // The previous live value is kept in OLD_VALUE before the comparison.
                            if (intArrValues[(int)AccessIdx.VALUE_IDX] != iValue)
                            {
                                intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                                intArrValues[(int)AccessIdx.VALUE_IDX] = iValue;
                            }
                        }
                        else
                        {
                            // Out-of-limit writes leave every slot as it was.
                            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutInt- Write not possible (Out of Limit) " + strPrpName);
                        }
                    }
                }
                else
                {
                    // Write refused by IsWriteable.
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutInt- Write not possible (No-Write) " + strPrpName);
                }

                return enmRetVal;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Each caught exception is logged and returns FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }
        /// <summary>
        /// This method writes a BCD value with the given object data to the Applet-Item. 
        /// If the Applet-Item is a Hart server parameter also a shadow must exist in the item.
        /// If one shadow item is told to commit the new value to the DDM, before we do this
        /// - we must check the limits for all existing applet-parameter,
        /// - we must check the existance of a shadow for all the other parameter containded in the item
        /// </summary>
        /// <param name="iValue">The UInt value</param>
        /// <param name="bShadow">True, if the value must be set in the ValueShadow, False if the value must be set in the ValueShadow and into the DDM </param>
        /// <param name="bOverride">True, for no checks of parameter protection, False the parameter protection mus be checked</param>
        /// <param name="bIgnoreLimits">Indicates whether the Limits bsaed cehcking shouild be done.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutBCD(UInt32 iValue, bool bShadow, bool bOverride, bool bIgnoreLimits)
        {
            // Writes a BCD_PARM value in its encoded form. The value is first decoded only to
            // confirm it is a valid encoding; the decoded number is not stored. A live write is
            // then checked with CheckLimitsForUInt unless bIgnoreLimits is set.
            try
            {
                // Receives the decoded number, which is used only for the validity check.
                UInt32 intDeViaVal;
                GeneralCodes enmRetval = IsWriteable(DataTypeId.BCD_PARM, bShadow, bOverride);
                if (enmRetval == GeneralCodes.OK)
                {
                    // A value that fails to decode stops the write with the converter's code.
                    enmRetval = DTGHelper.ConvertBcdToUInt(iValue, out intDeViaVal);
                    if (enmRetval == GeneralCodes.OK)
                    {
                        if (bShadow)
                        {
                            // Set the Default-State and reset the Changed-Flag of the Applet-Item
                            intStates = (intStates | 2) & (~1);
                            // The encoded value is what is stored, in the shadow as in the live
                            // slot.
                            uintArrValues[(int)AccessIdx.SHADOW_IDX] = iValue;
                        }
                        else
                        {
                            // The limit check compares against limits stored in encoded form.
                            if (!bIgnoreLimits)
                                enmRetval = CheckLimitsForUInt(iValue);

                            if (enmRetval == GeneralCodes.OK)
                            {
                                // mark current value in future
                                uintArrValues[(int)AccessIdx.OLD_VALUE_IDX] = uintArrValues[(int)AccessIdx.VALUE_IDX];
                                // Old value saved first; the OK bits are cleared only on a change.
                                if (uintArrValues[(int)AccessIdx.VALUE_IDX] != iValue)
                                {
                                    intStates &= ~AppletHelper.APPLETITEM_STATE_VALUE_OK_BITS;
                                    uintArrValues[(int)AccessIdx.VALUE_IDX] = iValue;
                                }
                            }
                            else
                            {
                                // Logged as a warning; the limit result goes back to the caller.
                                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "PutBCD- Write not possible (Out of Limits) " + strPrpName);
                            }
                        }
                    }
                    else
                    {
                        // Returns the conversion status from ConvertBcdToUInt.
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "PutBCD- Write not possible (Conversion Issue) " + strPrpName);
                    }

                }
                else
                {
                    // Write refused by IsWriteable.
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "PutBCD- Write not possible (No-Write) " + strPrpName);
                }

                return enmRetval;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // All caught exceptions return FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }
        /// <summary>
        /// This function is used by the applet, but is local to the item.
        /// </summary>
        /// <param name="sValue">The input string</param>
        /// <param name="bShadow">True, if the value has to be set in the ValueShadow. False, if the Value has to be set in the Valueshadow and into the DDM</param>
        /// <param name="bDataBase">True if the input needs to be formatted</param>
        /// <param name="bIntern">ApplicationWrite or not</param>
        /// <param name="bIgnoreLimits">Indicates whether the Limits bsaed cehcking shouild be done.</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes PutValAsString(string sValue, bool bShadow, bool bDataBase, bool bIntern, bool bIgnoreLimits)
        {
            // Parses text according to enmDataTypeId and hands it to the matching typed Put;
            // bIntern is passed as bOverride. bDataBase selects the stored text forms (en-US
            // numbers, helper conversions, a trimmed date) instead of display text in the
            // manager's culture. Parse failures through TryParse give INT_INVALID_ARG, while
            // failures that throw give FAILED through the outer catches.
            int intN = 0;
            string sTemp = String.Empty;
            // enmRetVal starts as FAILED, which is what a case returns when it stores nothing.
            int intI; byte[] bytArrValue = new byte[0]; GeneralCodes enmRetVal = GeneralCodes.FAILED;
            try
            {

                switch (enmDataTypeId)
                {
                    case DataTypeId.FLOAT_PARM:
                        double dblRetVal;
                        // The database form is always en-US, so "1.5" parses as one and a half
                        // whatever the display culture is.
                        if (bDataBase)
                        {
                            // double.Parse throws on bad text, which the outer FormatException
                            // handler turns into FAILED.
                            double dblTemp = double.Parse(sValue, objUsCulture);
                            enmRetVal = PutFloat(dblTemp, bShadow, bIntern, bIgnoreLimits);

                        }
                        else
                        {
                            // Display text accepts any number style of the manager culture,
                            // including thousands separators and exponents.
                            if (double.TryParse(sValue, System.Globalization.NumberStyles.Any, objAppletItemManager.objCulture.NumberFormat, out dblRetVal))
                            {
                                enmRetVal = PutFloat(dblRetVal, bShadow, bIntern, bIgnoreLimits);
                            }
                            else
                                enmRetVal = GeneralCodes.INT_INVALID_ARG;
                        }

                        break;
                    case DataTypeId.EFLOAT_PARM:
                        double dblVal;

                        // Same split between the en-US database form and culture-specific display
                        // text as for FLOAT_PARM.
                        if (bDataBase)
                        {
                            // Throws on bad text and ends in FAILED.
                            dblVal = double.Parse(sValue, objUsCulture);
                            enmRetVal = PutDouble(dblVal, bShadow, bIntern, bIgnoreLimits);
                        }
                        else
                        {
                            // Unparseable display text gives INT_INVALID_ARG without calling
                            // PutDouble.
                            if (double.TryParse(sValue, System.Globalization.NumberStyles.Any, objAppletItemManager.objCulture.NumberFormat, out dblVal))
                            {
                                enmRetVal = PutDouble(dblVal, bShadow, bIntern, bIgnoreLimits);
                            }
                            else
                                enmRetVal = GeneralCodes.INT_INVALID_ARG;
                        }
                        break;
                    case DataTypeId.STRING_PARM:
                        // Database text is converted first; PutString then cuts it at a NUL and
                        // pads it.
                        if (bDataBase)
                        {
                            enmRetVal = DTGHelper.ConvertAsciiToStringIntern(sValue, ref sTemp);
                            if (enmRetVal == GeneralCodes.OK)
                                enmRetVal = PutString(sTemp, bShadow, bIntern);
                        }
                        else
                            enmRetVal = PutString(sValue, bShadow, bIntern);
                        break;
                    case DataTypeId.INTEGER_PARM:
                        // Parses with the manager culture; a failed parse stops before PutIntEx.
                        enmRetVal = DTGHelper.ConvertStringToLong(sValue, objAppletItemManager.objCulture, ref intN);
                        if (enmRetVal == GeneralCodes.OK)
                            enmRetVal = PutIntEx(intN, bShadow, bIntern, bIgnoreLimits);
                        break;
                    case DataTypeId.UNSIGNED_PARM:
                        uint uintN;
                        // HEX_T text is read as base 16, so "1F" gives 31; invalid hex throws
                        // FormatException and ends in FAILED.
                        switch (enmFormatId)
                        {
                            case FormatId.HEX_T: uintN = Convert.ToUInt32(sValue, 16);
                                enmRetVal = PutUIntEx(uintN, bShadow, bIntern, bIgnoreLimits);
                                break;
                            default:
                                // Text that uint.TryParse rejects gets a second try through
                                // DTGHelper.ConvertStringToUint.
                                if (uint.TryParse(sValue, System.Globalization.NumberStyles.Any, objAppletItemManager.objCulture.NumberFormat, out uintN))
                                {
                                    enmRetVal = PutUIntEx(uintN, bShadow, bIntern, bIgnoreLimits);
                                }
                                else
                                {
                                    enmRetVal = DTGHelper.ConvertStringToUint(sValue, objAppletItemManager.objCulture, ref uintN);
                                    if (enmRetVal == GeneralCodes.OK)
                                        enmRetVal = PutUIntEx(uintN, bShadow, bIntern, bIgnoreLimits);
                                }
                                break;
                        }
                        break;
                    case DataTypeId.BCD_PARM:
                        uint intMy = 0;
                        uint intHelp = 0;
                        // Parses plain decimal digits with the current thread culture, encodes
                        // them through ConvertUIntToBcd and writes the encoded value; text that
                        // does not parse leaves FAILED.
                        if (uint.TryParse(sValue, out intMy))
                        {
                            enmRetVal = DTGHelper.ConvertUIntToBcd(intMy, out intHelp);
                            if (enmRetVal == GeneralCodes.OK)
                                enmRetVal = PutBCD(intHelp, bShadow, bIntern, bIgnoreLimits);
                        }
                        break;
                    case DataTypeId.OCTETS_PARM:
                        // Text is packed by the helper; PutPCA then pads or rejects it based on
                        // its length, without a database commit.
                        bytArrValue = DTGHelper.ConvertStringToPCA(sValue);
                        enmRetVal = PutPCA(bytArrValue, bShadow, bIntern, false);
                        break;
                    case DataTypeId.HARTDATE_PARM:
                        {
                            bytArrValue = new byte[3];
                            // The database form is normalised through DateTime before the parts
                            // are split out.
                            if (bDataBase)
                            {
                                sValue = sValue.Trim();
                                // Re-formats the date as "yyyy MMM dd" with the invariant culture,
                                // for example "2024 Mar 05", so the three parts can be separated
                                // by spaces.
                                sValue = Convert.ToDateTime(sValue, objAppletItemManager.objCulture).ToString("yyyy' 'MMM' 'dd", System.Globalization.CultureInfo.InvariantCulture);
                                string[] asTemp = sValue.Split(' ');
                                if (asTemp.Length != 3)
                                    return GeneralCodes.INVALID_CONVERSION;
                                try
                                {
                                    // The day part parses as a number, so "05" gives 5.
                                    bytArrValue[AppletHelper.HARTDATE_DAY_IDX] = byte.Parse(asTemp[2], objAppletItemManager.objCulture);
                                    // The month abbreviation is located in ENG3MONTH; dividing the
                                    // position by four and adding one gives the month, so the
                                    // arithmetic needs four characters per entry, and position 8
                                    // gives month 3.
                                    intN = AppletHelper.ENG3MONTH.IndexOf(asTemp[1]);
                                    intN /= 4;
                                    intN += 1;
                                    bytArrValue[AppletHelper.HARTDATE_MONTH_IDX] = Convert.ToByte(intN, objAppletItemManager.objCulture);
                                    intN = int.Parse(asTemp[0], objAppletItemManager.objCulture);
                                    // 1900 to 2155 keeps the offset year in a byte, 0 to 255;
                                    // other years leave FAILED and store nothing.
                                    if (intN > 1899 && intN < 2156)
                                    {
                                        // Example: 2024 is stored as 124.
                                        bytArrValue[AppletHelper.HARTDATE_YEAR_IDX] = Convert.ToByte(intN - 1900);
                                        // Writes without a database commit.
                                        enmRetVal = PutHartDate(bytArrValue, bShadow, bIntern, false);
                                    }
                                }
                                catch (ArgumentNullException objArgumentNullException)
                                {
                                    // Any of these exceptions returns INVALID_CONVERSION directly,
                                    // bypassing the common return.
                                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentNullException.Message + "\n" + objArgumentNullException.StackTrace);
                                    return GeneralCodes.INVALID_CONVERSION;
                                }
                                catch (FormatException objFormatException)
                                {
                                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                                    return GeneralCodes.INVALID_CONVERSION;
                                }
                                catch (OverflowException objOverflowException)
                                {
                                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                                    return GeneralCodes.INVALID_CONVERSION;
                                }
                                catch (ArgumentOutOfRangeException objArgumentOutOfRangeException)
                                {
                                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentOutOfRangeException.Message + "\n" + objArgumentOutOfRangeException.StackTrace);
                                    return GeneralCodes.INVALID_CONVERSION;
                                }
                                catch (ArgumentException objArgumentException)
                                {
                                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                                    return GeneralCodes.INVALID_CONVERSION;
                                }
                            }
                            else
                            {
                                // Display text is parsed with the manager culture; text that does
                                // not parse throws FormatException and ends in FAILED.
                                DateTime dtTemp = DateTime.Parse(sValue, objAppletItemManager.objCulture);
                                // Same year window as the database path, so the offset year fits
                                // in a byte.
                                if (dtTemp.Year > 1899 && dtTemp.Year < 2156)
                                {
                                    // Month, day and year offset go to the positions given by the
                                    // HARTDATE index constants.
                                    bytArrValue[AppletHelper.HARTDATE_MONTH_IDX] = Convert.ToByte(dtTemp.Month, objAppletItemManager.objCulture);
                                    bytArrValue[AppletHelper.HARTDATE_DAY_IDX] = Convert.ToByte(dtTemp.Day, objAppletItemManager.objCulture);
                                    bytArrValue[AppletHelper.HARTDATE_YEAR_IDX] = Convert.ToByte(dtTemp.Year - 1900, objAppletItemManager.objCulture);
                                    // PutHartDate checks the three bytes once more as an en-US
                                    // date.
                                    enmRetVal = PutHartDate(bytArrValue, bShadow, bIntern, false);
                                }
                            }
                        }
                        break;
                    case DataTypeId.BOOLEAN_PARM:
                        // Accepts "True" or "False" in any letter case; other text throws
                        // FormatException and returns FAILED.
                        enmRetVal = PutBoolean(Convert.ToBoolean(sValue, objAppletItemManager.objCulture), bShadow, bIntern);
                        break;
                    case DataTypeId.OCTETSTRING_T:
                        // ASCII_T items take the text as characters; all other formats expect
                        // space-separated byte numbers.
                        if (enmFormatId == FormatId.ASCII_T)
                        {
                            if (bDataBase)
                                enmRetVal = DTGHelper.ConvertAsciiToOctetsIntern(sValue, ref bytArrValue);
                            else
                            {
                                // Characters outside ASCII are encoded as '?' by the ASCII
                                // encoding.
                                bytArrValue = Encoding.ASCII.GetBytes(sValue);
                                enmRetVal = GeneralCodes.OK;
                            }
                        }
                        else
                        {
                            intI = 0;
                            // Example: "12 255 7" gives the bytes 12, 255 and 7; repeated spaces
                            // are ignored.
                            string[] atArray = sValue.Split(new string[] { " " },
                                    StringSplitOptions.RemoveEmptyEntries);
                            bytArrValue = new byte[atArray.Length];
                            foreach (string tempStr in atArray)
                            {
                                enmRetVal = DTGHelper.ConvertStringToLong(tempStr, ref intN);
                                // Each token must parse and lie between 0 and 255; "300" stops the
                                // loop with INVALID_CONVERSION.
                                if (enmRetVal == GeneralCodes.OK && intN < 256 && intN >= 0)
                                {
                                    bytArrValue[intI++] = Convert.ToByte(intN);
                                }
                                else
                                {
                                    // The loop stops at the first bad token, and no bytes are
                                    // written.
                                    sValue = String.Empty;
                                    enmRetVal = GeneralCodes.INVALID_CONVERSION;
                                    break;
                                }
                            }
                            // Copies the parsed bytes into an array of exactly intI entries before
                            // writing.
                            if (enmRetVal == GeneralCodes.OK)
                            {
                                byte[] bytAr = (byte[])bytArrValue.Clone();
                                bytArrValue = new byte[intI];
                                bytAr.CopyTo(bytArrValue, 0);
                            }
                        }
                        // PutOctets rejects arrays longer than intDataLength and zero-fills
                        // shorter ones.
                        if (enmRetVal == GeneralCodes.OK)
                            enmRetVal = PutOctets(bytArrValue, bShadow, bIntern, false);
                        break;
                    default:
                        // Types without a text form are reported as an invalid argument.
                        enmRetVal = GeneralCodes.INT_INVALID_ARG;
                        break;
                }
               
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Every caught exception is logged and returns FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }
            return enmRetVal;
        }
        #endregion
        #region Get Methods
        /// <summary>
        /// This method gets the given theat as a string (based on the given flag- Database/Displayed)
        /// </summary>
        /// <param name="sValue">The Outpur varlaible to hold the given value</param>
        /// <param name="enmIdx">The status of the paramter</param>
        /// <param name="bDataBase">A flag to indicate whether the result string needs to be formatted and displayed to the user</param>
        /// <returns></returns>
        internal GeneralCodes GetValueAsString(ref string sValue, AccessIdx enmIdx, bool bDataBase)
        {
            // Reads the copy selected by enmIdx through the matching typed Get and formats it:
            // bDataBase selects the stored forms (en-US numbers, helper ASCII conversions),
            // otherwise display forms in the manager culture, with strFormatData as the format
            // string for TIME_T. sValue is cleared first, so any failure leaves it empty.
            GeneralCodes enmRetVal = GeneralCodes.FAILED;
            try
            {
                int intVal = 0;
                uint uintVal = 0;
                string strTemp = string.Empty;
                bool blnVal = false;
                double dblVal = 0.0;
                byte[] abytArray = new byte[0];
                // Cleared before the type switch, so a failed read returns an empty string.
                sValue = string.Empty;
                string str;

                switch (enmDataTypeId)
                {
                    case DataTypeId.FLOAT_PARM:
                        double fltVal = 0;
                        // Reads fltArrValues through GetFloat, which also checks the type and read
                        // access.
                        enmRetVal = GetFloat(ref fltVal, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            if (bDataBase)
                            {
                                // en-US output pairs with the double.Parse in PutValAsString, so
                                // the text reads back to the same value.
                                sValue = fltVal.ToString(objUsCulture);
                            }
                            else
                            {
                                // TIME_T values use the DDM format string as a .NET numeric
                                // format.
                                if (enmFormatId == FormatId.TIME_T)
                                    sValue = fltVal.ToString(objHelpInfoForAppletItem.strFormatData, objAppletItemManager.objCulture);
                                else
                                    sValue = fltVal.ToString(objAppletItemManager.objCulture);
                            }
                        }
                        break;
                    case DataTypeId.EFLOAT_PARM:
                        dblVal = 0.0;
                        // Same formatting rules as FLOAT_PARM, applied to dblArrValues.
                        enmRetVal = GetDouble(ref dblVal, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            if (bDataBase)
                            {
                                sValue = dblVal.ToString(objUsCulture);
                            }
                            else
                            {
                                if (enmFormatId == FormatId.TIME_T)
                                    sValue = dblVal.ToString(objHelpInfoForAppletItem.strFormatData, objAppletItemManager.objCulture);
                                else
                                    sValue = dblVal.ToString(objAppletItemManager.objCulture);
                            }
                        }
                        break;
                    case DataTypeId.STRING_PARM:
                        // The stored string is NUL padded to intDataLength; the display form
                        // returns it with that padding.
                        enmRetVal = GetString(ref strTemp, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            // The database form goes through the helper ASCII conversion, the
                            // counterpart of ConvertAsciiToStringIntern in PutValAsString.
                            if (bDataBase)
                                enmRetVal = DTGHelper.ConvertStringToAsciiIntern(strTemp, ref sValue);
                            else
                            {
                                if (enmFormatId == FormatId.TIME_T)
                                    sValue = strTemp;
                                else
                                    sValue = strTemp;
                            }
                        }
                        break;
                    case DataTypeId.INTEGER_PARM:
                        intVal = 0;
                        // Reads intArrValues; the shadow and database copies are chosen through
                        // enmIdx.
                        enmRetVal = GetIntEx(ref intVal, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            switch (enmFormatId)
                            {
                                case FormatId.BINARY_LONG_T:
                                    // The mask keeps every bit except the lowest, so only 0 and 1
                                    // print as plain numbers; other values, negatives included,
                                    // get BINPREFIX and the helper's binary text.
                                    if ((intVal & 4294967294) > 0)
                                        sValue = AppletHelper.BINPREFIX + DTGHelper.FncLongToBinString(intVal);
                                    else
                                        sValue = intVal.ToString(objAppletItemManager.objCulture);
                                    break;
                                case FormatId.HEX_T:
                                    // Base-16 text in lower case without prefix; -1 prints as
                                    // "ffffffff".
                                    sValue = Convert.ToString(intVal, 16);
                                    break;
                                case FormatId.TIME_T:

                                    // The database form of a TIME_T value is the plain number, the
                                    // display form uses the DDM format string.
                                    if (bDataBase)
                                        sValue = intVal.ToString(objAppletItemManager.objCulture);
                                    else
                                        sValue = intVal.ToString(objHelpInfoForAppletItem.strFormatData, objAppletItemManager.objCulture);
                                    break;
                                default:
                                    sValue = intVal.ToString(objAppletItemManager.objCulture);
                                    break;
                            }
                        }
                        break;
                    case DataTypeId.UNSIGNED_PARM:
                        uintVal = 0;
                        // Reads uintEXArrValues.
                        enmRetVal = GetUIntEx(ref uintVal, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            switch (enmFormatId)
                            {
                                case FormatId.BINARY_LONG_T:
                                    // Values 0 and 1 print as plain numbers; larger ones print as
                                    // BINPREFIX plus base-2 text, so 5 becomes BINPREFIX followed
                                    // by "101".
                                    if ((uintVal & 4294967294) > 0)
                                        sValue = AppletHelper.BINPREFIX + Convert.ToString(uintVal, 2);
                                    else
                                        sValue = uintVal.ToString(objAppletItemManager.objCulture);
                                    break;
                                case FormatId.HEX_T:
                                    // Base-16 text in lower case, so 255 prints as "ff".
                                    sValue = Convert.ToString(uintVal, 16);
                                    break;
                                case FormatId.TIME_T:
                                    if (bDataBase)
                                        sValue = uintVal.ToString(objAppletItemManager.objCulture);
                                    else
                                        sValue = uintVal.ToString(objHelpInfoForAppletItem.strFormatData, objAppletItemManager.objCulture);
                                    break;
                                default:
                                    sValue = uintVal.ToString(objAppletItemManager.objCulture);
                                    break;
                            }
                        }
                        break;
                    case DataTypeId.BCD_PARM:
                        uint intI = 0;
                        uint intHelp = 0;
                        // The stored value is still encoded; it is decoded before printing as a
                        // decimal number.
                        enmRetVal = GetBCD(ref intI, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            enmRetVal = DTGHelper.ConvertBcdToUInt(intI, out intHelp);
                            if (enmRetVal == GeneralCodes.OK)
                                sValue = intHelp.ToString(objAppletItemManager.objCulture);
                        }
                        break;
                    case DataTypeId.OCTETS_PARM:
                        // Copies the whole packed row and unpacks it to text, including any
                        // padding characters.
                        enmRetVal = GetPCA(ref abytArray, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                            sValue = DTGHelper.ConvertPCAToString(abytArray);
                        break;
                    case DataTypeId.HARTDATE_PARM:
                        // The three date bytes are turned into text by DTGHelper; bDataBase
                        // selects the form.
                        enmRetVal = GetHartDate(ref abytArray, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                            sValue = DTGHelper.HartDateToBasicDate(abytArray, bDataBase, objAppletItemManager.objCulture);
                        break;
                    case DataTypeId.BOOLEAN_PARM:
                        // Boolean text in the manager culture, "True" or "False".
                        enmRetVal = GetBoolean(ref blnVal, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            if (bDataBase)
                                sValue = blnVal.ToString(objAppletItemManager.objCulture);
                            else
                            {
                                if (enmFormatId == FormatId.TIME_T)
                                    sValue = blnVal.ToString(objAppletItemManager.objCulture);
                                else
                                    sValue = blnVal.ToString(objAppletItemManager.objCulture);
                            }
                        }
                        break;
                    case DataTypeId.OCTETSTRING_T:
                        // GetOctets returns intDataLength bytes of the chosen row.
                        enmRetVal = GetOctets(ref abytArray, enmIdx, false);
                        if (enmRetVal == GeneralCodes.OK)
                        {
                            switch (enmFormatId)
                            {
                                case FormatId.BINARY_LONG_T:
                                    // Bytes 0 and 1 print as numbers, larger bytes as BINPREFIX
                                    // plus the helper's binary text, one entry per byte separated
                                    // by spaces.
                                    for (intI = 0; intI < abytArray.Length; intI++)
                                    {
                                        intVal = abytArray[intI];

                                        if ((intVal & 4294967294) > 0)
                                        {
                                            str = AppletHelper.BINPREFIX + DTGHelper.FncLongToBinString(intVal);
                                        }
                                        else
                                            str = intVal.ToString(objAppletItemManager.objCulture);

                                        sValue += str + " ";
                                    }
                                    // An empty trim array makes TrimEnd strip white space, which
                                    // removes the final separator.
                                    sValue = sValue.TrimEnd(new char[] { });
                                    break;
                                case FormatId.HEX_T:
                                    for (intI = 0; intI < abytArray.Length; intI++)
                                    {
                                        intVal = abytArray[intI];
                                        // Upper-case hex with HEXPREFIX, so 10 prints as HEXPREFIX
                                        // followed by "A".
                                        str = AppletHelper.HEXPREFIX + intVal.ToString("X");
                                        sValue += str + " ";
                                    }
                                    sValue = sValue.TrimEnd(new char[] { });
                                    break;
                                case FormatId.DECIMAL_T:

                                    for (intI = 0; intI < abytArray.Length; intI++)
                                    {
                                        // Plain decimal bytes separated by spaces, for example "12
                                        // 255 7", which PutValAsString can read back.
                                        sValue += abytArray[intI].ToString(objAppletItemManager.objCulture) + " ";
                                    }
                                    sValue = sValue.TrimEnd(new char[] { });
                                    break;
                                case FormatId.ASCII_T:

                                    // The database form goes through the helper conversion; the
                                    // display form decodes the bytes as ASCII, so zero bytes stay
                                    // in the text as NUL characters.
                                    if (bDataBase)
                                        enmRetVal = DTGHelper.ConvertOctetsToAsciiIntern(abytArray, ref sValue);
                                    else
                                        sValue = System.Text.Encoding.ASCII.GetString(abytArray);

                                    break;
                                default:
                                    // Formats without their own case print decimal bytes like
                                    // DECIMAL_T.
                                    for (intI = 0; intI < abytArray.Length; intI++)
                                    {
                                        sValue += abytArray[intI].ToString(objAppletItemManager.objCulture) + " ";
                                    }
                                    sValue = sValue.TrimEnd(new char[] { });
                                    break;
                            }
                        }
                        break;
                    default:
                        // Types without a text form report FAILED.
                        enmRetVal = GeneralCodes.FAILED;
                        break;
                }
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Each caught exception returns FAILED, with sValue left empty.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }

            return enmRetVal;
        }
        /// <summary>
        /// This methos gets the value of the asked index
        /// </summary>
        /// <param name="bytAr">the OUTPUT variable containt the octetValue</param>
        /// <param name="enmIndex">The index which needs to be checked</param>
        /// <param name="bOverride">False, as bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetHartDate(ref byte[] bytAr, AccessIdx enmIndex, bool bOverride)
        {
            // Copies the three date bytes of the chosen row into a new array. Reading the
            // VALUE_IDX row uses the shadow branch of IsReadable, which needs bit value 1 of
            // intFlags or bOverride; the other rows accept bit value 1 or 4.
            GeneralCodes enmRetVal = GeneralCodes.FAILED;
            try
            {
                enmRetVal = IsReadable(DataTypeId.HARTDATE_PARM, (enmIndex == AccessIdx.VALUE_IDX) ? true : false, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                {
                    // A new array is allocated, so the caller's array is never written into.
                    bytAr = new byte[3];
                    bytAr[0] = objbytArrValues[(int)enmIndex, 0];
                    bytAr[1] = objbytArrValues[(int)enmIndex, 1];
                    bytAr[2] = objbytArrValues[(int)enmIndex, 2];
                }
                else
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "GetHartDate- For " + strPrpName + " Value Can't be read (access not Allowed)");
                }
                // The debug entry is written only when the read was refused.
                if (GeneralCodes.OK != enmRetVal)
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "GetHartDate- For " + strPrpName + " Value is " + bytAr[0] +bytAr[1] + bytAr[2]);
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                // An index failure still hands back a zeroed three-byte array together with
                // FAILED.
                bytAr = new byte[3];
                enmRetVal = GeneralCodes.FAILED;
            }

            return enmRetVal;
        }
        /// <summary>
        /// GetUInt method.
        /// </summary>
        /// <param name="iValue">The output value</param>
        /// <param name="Idx">The status of the paramter</param>
        /// <param name="bOverride">False, as bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetUInt(ref int iValue, AccessIdx Idx, bool bOverride)
        {
            // Reads through GetUIntEx and reinterprets the result, so 4294967295 comes back as -1.
            uint uintTemp = (uint)iValue;
            GeneralCodes enmRetVal = GetUIntEx(ref uintTemp, Idx, bOverride);
            iValue = (int)uintTemp;

            return enmRetVal;
        }

        /// <summary>
        /// This method returns Unsigned long value live/value shadow with the given object data from the Applet-Item.
        /// </summary>
        /// <param name="ilValue">The output value</param>
        /// <param name="Idx">The status of the paramter</param>
        /// <param name="bOverride">False, as bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetUIntEx(ref UInt32 ilValue, AccessIdx Idx, bool bOverride)
        {
            // Reads the chosen copy of uintEXArrValues; iValue is left as it was when IsReadable
            // refuses.
            try
            {
                // VALUE_IDX reads use the shadow branch of IsReadable; other indexes use the
                // non-shadow branch.
                bool blnShadowRequire = (Idx == AccessIdx.VALUE_IDX) ? true : false;
                GeneralCodes enmRetVal = IsReadable(DataTypeId.UNSIGNED_PARM, blnShadowRequire, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                {
                    // Idx is cast straight to an array index; an index outside the array is caught
                    // as IndexOutOfRangeException.
                    ilValue = uintEXArrValues[(int)Idx];
                }
                else
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "GetUInt- For " + strPrpName + " Value Can't be read (access not Allowed)");
                }
                // The stored value is only logged when the read was refused.
                if (GeneralCodes.OK != enmRetVal)
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "GetUInt- For " + strPrpName + " Value is " + ilValue.ToString(objAppletItemManager.objCulture));

                return enmRetVal;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                // All caught exceptions return FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }

        /// <summary>
        /// This methods returns Octet value live/value shadow with the given object data from the Applet-Item.
        /// </summary>
        /// <param name="bytAr">The output array</param>
        /// <param name="Idx">The index which needs to be read.</param>
        /// <param name="bOverride">False, as bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetOctets(ref byte[] bytAr, AccessIdx Idx, bool bOverride)
        {
            // Copies intDataLength bytes of the chosen row into a new array; also allowed for
            // items whose type is exactly OCTETSTRING_T.
            bool blnShadowRequire = (Idx == AccessIdx.VALUE_IDX) ? true : false;
            GeneralCodes enmRetVal = IsReadable(DataTypeId.OCTETSTRING_T, blnShadowRequire, bOverride);
            try
            {
                StringBuilder objStrBuilder = new StringBuilder();
                if (enmRetVal == GeneralCodes.OK)
                {
                    // A fresh array per read, so callers cannot change the stored bytes through
                    // it.
                    bytAr = new byte[intDataLength];

                    for (int intI = 0; intI < intDataLength; intI++)
                    {
                        bytAr[intI] = objbytArrValues[(int)Idx, intI];
                        // Tab-separated text of the bytes, used only in the debug message below.
                        objStrBuilder.Append(bytAr[intI].ToString(objAppletItemManager.objCulture));
                        objStrBuilder.Append('\t');
                    }
                }
                else
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "GetOctets- For " + strPrpName + " Value Can't be read (access not Allowed)");
                }
                // Logged only when the read was refused.
                if (GeneralCodes.OK != enmRetVal)
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "GetOctets- For " + strPrpName + " Value is " + objStrBuilder.ToString());

            }
            catch (ArgumentOutOfRangeException objArgumentOutOfRangeException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentOutOfRangeException.Message + "\n" + objArgumentOutOfRangeException.StackTrace);
                // On failure the caller still gets a zeroed array of intDataLength bytes.
                bytAr = new byte[intDataLength];
                enmRetVal = GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                bytAr = new byte[intDataLength];
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                bytAr = new byte[intDataLength];
                enmRetVal = GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                bytAr = new byte[intDataLength];
                enmRetVal = GeneralCodes.FAILED;
            }

            return enmRetVal;
        }

        /// <summary>
        /// This method returns Boolean value live/value shadow with the given object data from the Applet-Item.
        /// </summary>
        /// <param name="bValue">The output variable</param>
        /// <param name="Idx">The index which needs to be read.</param>
        /// <param name="bOverride">False, as the bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetBoolean(ref bool bValue, AccessIdx Idx, bool bOverride)
        {
            // Reads a boolean; IsReadable also lets an UNSIGNED_PARM item be read this way, in
            // which case there is no boolean array and the int copy is used instead.
            bool blnShadowRequire = (Idx == AccessIdx.VALUE_IDX) ? true : false;
            try
            {
                GeneralCodes enmRetVal = IsReadable(DataTypeId.BOOLEAN_PARM, blnShadowRequire, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                {
                    // Unsigned items have no boolean array; their intArrValues copy, filled by
                    // Initintarray in InitFromDDM, is used instead, where any non-zero value reads
                    // as true.
                    if (blnArrValues != null)
                        bValue = blnArrValues[(int)Idx];
                    else
                        bValue = Convert.ToBoolean(intArrValues[(int)Idx], objAppletItemManager.objCulture);
                }
                else
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "GetBoolean- For " + strPrpName + " Value Can't be read (access not Allowed)");
                }
                // The value is only logged when the read was refused.
                if (GeneralCodes.OK != enmRetVal)
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "GetBoolean- For " + strPrpName + " Value is " + bValue.ToString(objAppletItemManager.objCulture));

                return enmRetVal;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                // Cast and index failures return FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }

        /// <summary>
        /// This method gets the PCA
        /// </summary>
        /// <param name="bytAr">The array which holds the output</param>
        /// <param name="Idx">The index which needs to be read.</param>
        /// <param name="bOverride">False, as the bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetPCA(ref byte[] bytAr, AccessIdx Idx, bool bOverride)
        {
            // Copies the whole packed row chosen by Idx, using the stored row length rather than
            // intDataLength.
            bool blnShadowRequire = (Idx == AccessIdx.VALUE_IDX) ? true : false;
            GeneralCodes enmRetval = IsReadable(DataTypeId.OCTETS_PARM, blnShadowRequire, bOverride);
            try
            {
                if (enmRetval == GeneralCodes.OK)
                {
                    // The row length comes from the array itself, for example 6 bytes for a length
                    // of 8.
                    int upper = objbytArrValues.GetUpperBound(1);
                    bytAr = new byte[upper + 1];
                    // Copies from the last byte down to the first.
                    while (upper >= 0)
                    {
                        bytAr[upper] = objbytArrValues[(int)Idx, upper];
                        upper--;
                    }
                }
                else
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "GetPCA- For " + strPrpName + " Value Can't be read (access not Allowed)");
                }
            }
            catch (NullReferenceException)
            {
                // A byte array that was never allocated gives an empty result and
                // INVALID_CONVERSION.
                bytAr = new byte[0];
                enmRetval = GeneralCodes.INVALID_CONVERSION;
            }

            return enmRetval;
        }

        /// <summary>
        /// This method returns BCD as unsigned value live/value shadow with the given object data from the Applet-Item.
        /// </summary>
        /// <param name="iValue">The output variable</param>
        /// <param name="Idx">The index which needs to be read.</param>
        /// <param name="bOverride">False, as the bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetBCD(ref UInt32 iValue, AccessIdx Idx, bool bOverride)
        {
            // Returns the stored encoded value; GetValueAsString decodes it for display.
            try
            {
                // VALUE_IDX reads use the shadow branch of IsReadable.
                bool blnShadowRequire = (Idx == AccessIdx.VALUE_IDX) ? true : false;
                GeneralCodes enmRetVal = IsReadable(DataTypeId.BCD_PARM, blnShadowRequire, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                    iValue = uintArrValues[(int)Idx];
                else
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "GetBCD- For " + strPrpName + " Value Can't be read (access not Allowed)");
                // Logged only when the read was refused.
                if (GeneralCodes.OK != enmRetVal)
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "GetBCD- For " + strPrpName + " Value is " + iValue.ToString(objAppletItemManager.objCulture));

                return enmRetVal;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                // All caught exceptions return FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }
     
        /// <summary>
        /// This method returns Integer value live /value shadow with the given object data from the Applet-Item.
        /// </summary>
        /// <param name="iValue">The output short variable</param>
        /// <param name="Idx">The index which needs to be read.</param>
        /// <param name="bOverride">False, as the bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetInt(ref short iValue, AccessIdx Idx, bool bOverride)
        {
            // Reads through GetIntEx and narrows the result to short, wrapping in an unchecked
            // context, so 40000 comes back as -25536.
            int iTempVal = iValue;
            GeneralCodes enmRetVal = GetIntEx(ref iTempVal, Idx, bOverride);
            iValue = (short)iTempVal;
            return enmRetVal;
        }

        /// <summary>
        /// This method returns Integer value live/value shadow with the given object data from the Applet-Item.
        /// </summary>
        /// <param name="iValue">The output int variable</param>
        /// <param name="Idx">The index which needs to be read.</param>
        /// <param name="bOverride">False, as the bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetIntEx(ref int iValue, AccessIdx Idx, bool bOverride)
        {
            // Reads the chosen copy of intArrValues; iValue keeps its input value when IsReadable
            // refuses.
            try
            {
                // VALUE_IDX reads use the shadow branch of IsReadable.
                bool blnShadowRequire = (Idx == AccessIdx.VALUE_IDX) ? true : false;
                GeneralCodes enmRetVal = IsReadable(DataTypeId.INTEGER_PARM, blnShadowRequire, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                    iValue = intArrValues[(int)Idx];
                else
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "GetInt- For " + strPrpName + " Value Can't be read (access not Allowed)");
                // Logged only when the read was refused.
                if (GeneralCodes.OK != enmRetVal)
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "GetInt- For " + strPrpName + " Value is " + iValue.ToString(objAppletItemManager.objCulture));

                return enmRetVal;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Each caught exception returns FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }
        /// <summary>
        /// This method returns string value live/value shadow with the given object data from the Applet-Item.
        /// </summary>
        /// <param name="sValue">The output string</param>
        /// <param name="Idx">The index which needs to be read.</param>
        /// <param name="bOverride">False, as the bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetString(ref string sValue, AccessIdx Idx, bool bOverride)
        {
            // Returns the stored string with its NUL padding to intDataLength.
            try
            {
                // VALUE_IDX reads use the shadow branch of IsReadable.
                bool blnShadowRequire = (Idx == AccessIdx.VALUE_IDX) ? true : false;
                GeneralCodes enmRetVal = IsReadable(DataTypeId.STRING_PARM, blnShadowRequire, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                    sValue = strArrValues[(int)Idx];
                else
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "GetString- For " + strPrpName + " Value Can't be read (access not Allowed)");
                // Logged only when the read was refused.
                if (GeneralCodes.OK != enmRetVal)
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "GetString- For " + strPrpName + " Value is " + sValue);

                return enmRetVal;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Index and argument failures return FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }

        /// <summary>
        /// This method returns float value live/value shadow with the given object data from the Applet-Item.
        /// </summary>
        /// <param name="sngValue">The output Float variable</param>
        /// <param name="Idx">The index which needs to be read.</param>
        /// <param name="bOverride">False, as the bypass not used</param>
        /// <returns>Success Failure</returns>
        internal GeneralCodes GetFloat(ref double sngValue, AccessIdx Idx, bool bOverride)
        {
            // Reads the chosen copy of fltArrValues, which only FLOAT_PARM items have.
            try
            {
                // VALUE_IDX reads use the shadow branch of IsReadable.
                bool blnShadowRequire = (Idx == AccessIdx.VALUE_IDX) ? true : false;
                GeneralCodes enmRetVal = IsReadable(DataTypeId.FLOAT_PARM, blnShadowRequire, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                    sngValue = fltArrValues[(int)Idx];
                else
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "GetFloat- For " + strPrpName + " Value Can't be read (access not Allowed)");
                // Logged only when the read was refused.
                if (GeneralCodes.OK != enmRetVal)
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "GetFloat- For " + strPrpName + " Value is " + sngValue.ToString(objAppletItemManager.objCulture));

                return enmRetVal;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Index and cast failures return FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }
        /// <summary>
        /// Reads the chosen copy of dblArrValues for EFLOAT_PARM items, with the same access rules
        /// as GetFloat; it logs with the GetFloat tag.
        /// </summary>
        internal GeneralCodes GetDouble(ref double dValue, AccessIdx Idx, bool bOverride)
        {
            try
            {
                // VALUE_IDX reads use the shadow branch of IsReadable.
                bool blnShadowRequire = (Idx == AccessIdx.VALUE_IDX) ? true : false;
                GeneralCodes enmRetVal = IsReadable(DataTypeId.EFLOAT_PARM, blnShadowRequire, bOverride);
                if (enmRetVal == GeneralCodes.OK)
                    dValue = dblArrValues[(int)Idx];
                else
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "GetFloat- For " + strPrpName + " Value Can't be read (access not Allowed)");
                // Logged only when the read was refused.
                if (GeneralCodes.OK != enmRetVal)
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "GetFloat- For " + strPrpName + " Value is " + dValue.ToString(objAppletItemManager.objCulture));

                return enmRetVal;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Index and cast failures return FAILED.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
        }
        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// This method returns the view available for the given view id in the list, if available.
        /// </summary>
        /// <param name="lstViewEntryData">The list to be operated on.</param>
        /// <param name="iView">The view ID which needs to be fetched out.</param>
        /// <returns>The position of the view, -1 if not found</returns>
        private int FindView(List<ViewEntryData> lstViewEntryData, int iView)
        {
            // Searches from the end, so with duplicate view ids the last entry is found; a null
            // list is caught, logged and treated as not found.
            try
            {
                int intI = lstViewEntryData.Count - 1;
                while (intI >= 0)
                {
                    if (iView == lstViewEntryData[intI].iView)
                    {
                        return intI;
                    }
                    intI--;
                }
                return -1;
            }
            catch (NullReferenceException objNullReferenceException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objNullReferenceException.Message + "\t" + objNullReferenceException.StackTrace);
                return -1;
            }
        }

        /// <summary>
        /// This method finally does registeres the view for the particular entry or adds another view if its not already existing.
        /// </summary>
        /// <param name="objViewEntryData">The View entry information</param>
        /// <param name="lstViewEntryData">The output list holding the viewentry.</param>
        /// <returns>Status whether the operation is successful or not.</returns>
        private GeneralCodes RegistrationViewHelper(ViewEntryData objViewEntryData,
            ref List<ViewEntryData> lstViewEntryData)
        {
            // Replaces an existing entry with the same view id instead of adding a second one, so
            // a view is never listed twice by this method; a null list is created first, which is
            // why it is passed by reference.
            int intPos = FindView(lstViewEntryData, objViewEntryData.iView);
            if (intPos < 0)
            {
                if (lstViewEntryData == null)
                {
                    lstViewEntryData = new List<ViewEntryData>();

                }
                // New views are appended, keeping registration order.
                lstViewEntryData.Add(objViewEntryData);
            }
            else
            {
                lstViewEntryData[intPos] = objViewEntryData;
            }
            return GeneralCodes.OK;

        }

        /// <summary>
        /// This method not only does unregister for the given view but also removes the same from the existing set of views
        /// </summary>
        /// <param name="iView">The View ID which needs to be unregistered and removed.</param>
        /// <param name="lstViewEntryData">The list containing the view entry</param>
        /// <returns>Success Failure</returns>
        private GeneralCodes UnregistrationViewHelper(int iView,
           ref List<ViewEntryData> lstViewEntryData)
        {
            // Removes the entry FindView found; an unknown id returns INVALID_CONVERSION with a
            // warning instead of FAILED.
            int intPos = FindView(lstViewEntryData, iView);
            if (intPos >= 0)
            {
                try
                {
                    // Removes the position FindView returned.
                    lstViewEntryData.RemoveAt(intPos);
                }
                catch (ArgumentOutOfRangeException objArgumentOutOfRangeException)
                {
                    AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentOutOfRangeException.Message + "\n" + objArgumentOutOfRangeException.StackTrace);
                    return GeneralCodes.FAILED;
                }
            }
            else
            {
                // Logged as a warning; the caller gets INVALID_CONVERSION.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.WARNING, "UnregistrationViewHelper- Invlalid View Id " + iView.ToString(objAppletItemManager.objCulture));
                return GeneralCodes.INVALID_CONVERSION;
            }
            return GeneralCodes.OK;
        }

        /// <summary>
        /// This method finally checks whether the operation is readable.
        /// </summary>
        /// <param name="enmTypeId">The DataTypeID of the parameter</param>
        /// <param name="bShadow">A flag to indicate whether the Shadow is needed</param>
        /// <param name="bOverride">A flag to indicate whether the Check needs to be bypassed.</param>
        /// <returns>Success Failure</returns>
        private GeneralCodes IsReadable(DataTypeId enmTypeId, bool bShadow, bool bOverride)
        {
            // Read access check: the requested type must match, or be the BOOLEAN_PARM and
            // UNSIGNED_PARM pair in either order. With bShadow the read needs bOverride or bit
            // value 1 in intFlags, without it bOverride or bit value 1 or 4. A type mismatch gives
            // INT_INVALID_ARG, a missing flag FAILED, and every non-OK result is logged.
            GeneralCodes enmRetval = GeneralCodes.FAILED;
            if ((enmTypeId == enmDataTypeId) || ((enmTypeId == DataTypeId.BOOLEAN_PARM) && (enmDataTypeId == DataTypeId.UNSIGNED_PARM))
                || ((enmDataTypeId == DataTypeId.BOOLEAN_PARM) && (enmTypeId == DataTypeId.UNSIGNED_PARM)))
            {
                if (bShadow)
                {
                    if (bOverride)
                        enmRetval = GeneralCodes.OK;
                    else if ((intFlags & 1) > 0)
                        enmRetval = GeneralCodes.OK;
                }
                else
                {
                    if (bOverride)
                        enmRetval = GeneralCodes.OK;
                    else if ((intFlags & 5) > 0)
                        enmRetval = GeneralCodes.OK;
                }
            }
            else
                enmRetval = GeneralCodes.INT_INVALID_ARG;

            // Every refusal is logged at critical level, including those from RegisterView's
            // probing calls.
            if (GeneralCodes.OK != enmRetval)
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "IsReadable- return value is " + enmRetval.ToString());

            return enmRetval;
        }

        /// <summary>
        /// This method does check whether the given integer value is part of the given Limit
        /// </summary>
        /// <param name="iValue">The input value </param>
        /// <returns>Status whether the operation is successful or not</returns>
        private GeneralCodes CheckLimitsForInt(int iValue)
        {
            // Accepts an int only if it lies within slots 4 and 5 and then, depending on the array
            // size, matches a stored set value, or lies within the current limits of the companion
            // items with a zero remainder on the step, or needs nothing more. For ENUMERATION
            // items the value must also be an enabled entry of the enumeration.
            int intI = 0;
            bool blnFound = false;
            GeneralCodes enmRetVal = GeneralCodes.LIMIT_ERROR;
            try
            {
                // Normal case: the low limit is at most the high limit and the value lies between
                // them, both ends included.
                if (iValue >= intArrValues[LO_LIMIT_IDX] && iValue <= intArrValues[HI_LIMIT_IDX])
                    blnFound = true;
                else
                {
                    // When the low limit exceeds the high, a value passes if it is at most the low
                    // limit or at least the high limit.
                    if (intArrValues[LO_LIMIT_IDX] > intArrValues[HI_LIMIT_IDX])
                        if (iValue <= intArrValues[LO_LIMIT_IDX] || iValue >= intArrValues[HI_LIMIT_IDX])
                            blnFound = true;
                }

                if (blnFound)
                {
                    // An upper bound of 7 or more means a set-value list, 6 means current limits,
                    // anything less means only the low and high limits apply.
                    intI = intArrValues.GetUpperBound(0);
                    if (intI >= 7)
                    {
                        // Scans the set values from the highest index down to slot 6 for an exact
                        // match.
                        while (intI >= FIRST_LONG_SET_VAL_IDX)
                        {
                            if (iValue == intArrValues[intI])
                            {
                                // Setting intI to the low-limit index ends the loop.
                                intI = LO_LIMIT_IDX; enmRetVal = GeneralCodes.OK;
                            }
                            else
                                intI--;
                        }
                    }
                    else if (intI == FIRST_LONG_SET_VAL_IDX)
                    {
                        HelpInfoForAppletItem objHelpInfoForAppItem = objHelpInfoForAppletItem;
                        int intCurMax = 0;
                        int intCurMin = 0;
                        // Reads the current limits from the companion items found by SecondInit;
                        // enmRetVal holds the result of the minimum read afterwards.
                        enmRetVal = objAppletItemManager.GetIntInternEx(objHelpInfoForAppItem.intCurrentMaxIdx, ref intCurMax,
                                                                        AccessIdx.VALUE_IDX, false);
                        enmRetVal = objAppletItemManager.GetIntInternEx(objHelpInfoForAppItem.intCurrentMinIdx, ref intCurMin,
                                                                        AccessIdx.VALUE_IDX, false);

                        // Both current limits are inclusive.
                        if (iValue >= intCurMin && iValue <= intCurMax)
                        {
                            if (intArrValues[LONG_STEP_VAL_IDX] != 0)
                            {
                                // Example: minimum 0 and step 5 give remainder 0 for 15, which
                                // sets OK.
                                if ((iValue - intCurMin) % intArrValues[LONG_STEP_VAL_IDX] == 0)
                                    enmRetVal = GeneralCodes.OK;
                            }
                            else
                                enmRetVal = GeneralCodes.OK;
                        }
                        else
                        {
                            // Out of the current range returns at once, skipping the enumeration
                            // check.
                            return GeneralCodes.LIMIT_ERROR;
                        }
                    }
                    else
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "CheckLimitsForInt- no set-values and mimmax for " + strPrpName);
                        // No set values and no current limits: the low and high limits alone
                        // decide.
                        enmRetVal = GeneralCodes.OK;
                    }
                }
                // If we use enum format - the value needs to be checked matching in the enum.
                if (enmRetVal == GeneralCodes.OK && FormatId.ENUMERATION == enmFormatId)
                {
                    bool blnExists = false;
                    string strHelp = string.Empty;
                    byte[] bytArrEnumVal = new byte[0];
                    HelpInfoForAppletItem objHelpInfoForAppItem = objHelpInfoForAppletItem;
                    // Reset to LIMIT_ERROR, so a missing "&&ObjectLimit&&" item or an enumeration
                    // value that is not found rejects the value.
                    enmRetVal = GeneralCodes.LIMIT_ERROR;
                    // The companion item holds one byte per enumeration entry; a non-zero byte
                    // enables that entry.
                    objAppletItemManager.FindItemByName("&&ObjectLimit&&" + strPrpName, out intI, ref blnExists);

                    if (blnExists)
                    {
                        Dictionary<int, string> strArrEnumText = null;
                        // strArrEnumText maps enumeration values to texts; its keys are walked in
                        // the dictionary's enumeration order.
                        objAppletItemManager.DDManagInstance.GetEnumerationData(objHelpInfoForAppItem.intEnumDdmHandle, out strHelp, out strArrEnumText);
                        // Reads the enable bytes from the companion item's live value.
                        objAppletItemManager.GetOctetsIntern(intI, ref bytArrEnumVal, AccessIdx.VALUE_IDX, false);

                        intI = 0;
                        // intI counts the position of each key and indexes the enable bytes in the
                        // same order. Example: keys 0, 1, 5 and bytes 1, 0, 1 accept 0 and 5 and
                        // reject 1.
                        foreach (int val in strArrEnumText.Keys)
                        {
                            // Check only enum values.
                            if (val == iValue)
                            {
                                // The first matching key decides the result.
                                enmRetVal = (bytArrEnumVal[intI] > 0) ? GeneralCodes.OK : GeneralCodes.LIMIT_ERROR;
                                break;
                            }

                            intI++;
                        }
                    }
                }
            }
            catch (NullReferenceException objNullException)
            {
                // A null reference, such as a missing enumeration dictionary, yields FAILED and
                // continues to the final debug message.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objNullException.Message + "\n" + objNullException.StackTrace);
                enmRetVal = GeneralCodes.FAILED;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Other caught exceptions return FAILED directly.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }

            // Every result is logged at debug level before it is returned.
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "CheckLimitsForInt- return value is " + enmRetVal.ToString());

            return enmRetVal;
        }
        /// <summary>
        /// This method does cehck whether the given short value is valid.
        /// </summary>
        /// <param name="iValue">The input value</param>
        /// <returns>Status whether the operation is successful or not.</returns>
        private GeneralCodes CheckLimitsForShort(Int16 iValue)
        {
            // Same checks as CheckLimitsForInt, on shortArrValues and without the enumeration
            // step; the current-limit branch only applies to INTEGER_PARM items and reads the
            // companion values through GetIntIntern.
            int intI = 0;
            bool blnFound = false;
            GeneralCodes enmRetVal = GeneralCodes.LIMIT_ERROR;

            try
            {
                // Inclusive range test against the short low and high limits.
                if (iValue >= shortArrValues[LO_LIMIT_IDX] && iValue <= shortArrValues[HI_LIMIT_IDX])
                    blnFound = true;
                else
                {
                    // A low limit above the high limit accepts values at or below the low limit or
                    // at or above the high limit.
                    if (shortArrValues[LO_LIMIT_IDX] > shortArrValues[HI_LIMIT_IDX])
                        if (iValue <= shortArrValues[LO_LIMIT_IDX] || iValue >= shortArrValues[HI_LIMIT_IDX])
                            blnFound = true;
                }
                if (blnFound)
                {
                    // 7 or more means set values, exactly 6 means current limits, anything less
                    // means only the range.
                    intI = shortArrValues.GetUpperBound(0);
                    if (intI >= 7)
                    {
                        // Scans the set values from the top down to slot 6.
                        while (intI >= FIRST_LONG_SET_VAL_IDX)
                        {
                            if (iValue == shortArrValues[intI])
                            {
                                // The index reset ends the scan after a match.
                                intI = LO_LIMIT_IDX; enmRetVal = GeneralCodes.OK;
                            }
                            else
                                intI--;
                        }
                    }
                    else if (intI == FIRST_LONG_SET_VAL_IDX)
                    {
                        HelpInfoForAppletItem objHelpInfoForAppItem = objHelpInfoForAppletItem;
                        // For any other type in current-limit mode, enmRetVal stays LIMIT_ERROR.
                        if (enmDataTypeId == DataTypeId.INTEGER_PARM)
                        {
                            int intCurMax = 0;
                            int intCurMin = 0;
                            // Companion limits read through the manager; enmRetVal afterwards
                            // holds the result of the minimum read.
                            enmRetVal = objAppletItemManager.GetIntIntern(objHelpInfoForAppItem.intCurrentMaxIdx, ref intCurMax,
                                                                            AccessIdx.VALUE_IDX, false);
                            enmRetVal = objAppletItemManager.GetIntIntern(objHelpInfoForAppItem.intCurrentMinIdx, ref intCurMin,
                                                                            AccessIdx.VALUE_IDX, false);

                            // Inclusive current range; the step is measured from the current
                            // minimum.
                            if (iValue >= intCurMin && iValue <= intCurMax)
                            {
                                if (shortArrValues[LONG_STEP_VAL_IDX] != 0)
                                {
                                    // Example: minimum -10 and step 4 give remainder 0 for 2,
                                    // which sets OK.
                                    if ((iValue - intCurMin) % shortArrValues[LONG_STEP_VAL_IDX] == 0)
                                        enmRetVal = GeneralCodes.OK;
                                }
                                else
                                    enmRetVal = GeneralCodes.OK;
                            }
                            else
                                return GeneralCodes.LIMIT_ERROR;
                        }
                    }
                    else
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "CheckLimitsForInt- no set-values and mimmax for " + strPrpName);
                        // Only the range applies when there are neither set values nor current
                        // limits.
                        enmRetVal = GeneralCodes.OK;
                    }
                }
            }
            catch (NullReferenceException objNullException)
            {
                // A null reference yields FAILED and reaches the final log line.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objNullException.Message + "\n" + objNullException.StackTrace);
                enmRetVal = GeneralCodes.FAILED;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Other caught exceptions return FAILED directly.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;

            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }

            // Logged with the CheckLimitsForInt tag before returning.
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "CheckLimitsForInt- return value is " + enmRetVal.ToString());

            return enmRetVal;
        }

        /// <summary>
        /// This method does check whether the given uint value is valid.
        /// </summary>
        /// <param name="iValue">The input uint value</param>
        /// <returns>Status whether the operation is successful or not.</returns>
        private GeneralCodes CheckLimitsForUInt(UInt32 iValue)
        {
            // Checks an encoded BCD value: the range test compares the encoded numbers with the
            // encoded limits in slots 4 and 5, set values are matched exactly, and in
            // current-limit mode value, minimum and maximum are decoded before the range and step
            // are checked.
            int intI = 0;
            bool blnFound = false;
            GeneralCodes enmRetVal = GeneralCodes.LIMIT_ERROR;
            try
            {
                // Compared in encoded form against limits that InitFromDDM also stored encoded.
                if (iValue >= uintArrValues[LO_LIMIT_IDX] && iValue <= uintArrValues[HI_LIMIT_IDX])
                    blnFound = true;
                else
                {
                    // A low limit above the high limit accepts values at or below the low limit or
                    // at or above the high limit.
                    if (uintArrValues[LO_LIMIT_IDX] > uintArrValues[HI_LIMIT_IDX])
                        if (iValue <= uintArrValues[LO_LIMIT_IDX] || iValue >= uintArrValues[HI_LIMIT_IDX])
                            blnFound = true;
                }

                if (blnFound)
                {
                    // 7 or more means set values, exactly 6 means current limits, anything less
                    // means only the range.
                    intI = uintArrValues.GetUpperBound(0);
                    if (intI >= 7)
                    {
                        while (intI >= FIRST_LONG_SET_VAL_IDX)
                        {
                            // Each stored set value passes through Convert.ToInt32 first; one
                            // above Int32.MaxValue throws OverflowException and ends in FAILED.
                            if (iValue == Convert.ToInt32(uintArrValues[intI], objAppletItemManager.objCulture))
                            {
                                // The index reset ends the scan after a match.
                                intI = LO_LIMIT_IDX; enmRetVal = GeneralCodes.OK;
                            }
                            else
                                intI--;
                        }
                    }
                    else if (intI == FIRST_LONG_SET_VAL_IDX)
                    {
                        HelpInfoForAppletItem objHelpInfoForAppItem = objHelpInfoForAppletItem;
                        // For types other than BCD_PARM in current-limit mode the result stays
                        // LIMIT_ERROR.
                        if (enmDataTypeId == DataTypeId.BCD_PARM)
                        {

                            uint intCurMax = 0;
                            // The companion maximum is read in encoded form.
                            enmRetVal = objAppletItemManager.GetBCDIntern(objHelpInfoForAppItem.intCurrentMaxIdx, ref intCurMax,
                                                                            AccessIdx.VALUE_IDX, false);

                            uint intCurMin = (uint)intI;
                            // The companion minimum is read in encoded form as well.
                            enmRetVal = objAppletItemManager.GetBCDIntern(objHelpInfoForAppItem.intCurrentMinIdx, ref intCurMin,
                                                                            AccessIdx.VALUE_IDX, false);

                            uint intVia = 0;
                            uint intCurMinVia = 0;
                            uint intCurMaxVia = 0;

                            // Decoded values are compared, so the step is measured in decimal
                            // units.
                            enmRetVal = DTGHelper.ConvertBcdToUInt(iValue, out intVia);
                            enmRetVal = DTGHelper.ConvertBcdToUInt(intCurMin, out intCurMinVia);
                            enmRetVal = DTGHelper.ConvertBcdToUInt(intCurMax, out intCurMaxVia);

                            // Inclusive range on the decoded numbers.
                            if (intVia >= intCurMinVia && intVia <= intCurMaxVia)
                            {
                                if (uintArrValues[LONG_STEP_VAL_IDX] != 0)
                                {
                                    // Example: decoded minimum 100 and step 25 give remainder 0
                                    // for 175, which sets OK.
                                    if ((long)(intVia - intCurMinVia) % (int)uintArrValues[LONG_STEP_VAL_IDX] == 0)
                                        enmRetVal = GeneralCodes.OK;
                                }
                                else
                                    enmRetVal = GeneralCodes.OK;
                            }
                            else
                                return GeneralCodes.LIMIT_ERROR;
                        }
                    }
                    else
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "CheckLimitsForInt- no set-values and mimmax for " + strPrpName);
                        // Only the encoded range applies when there are neither set values nor
                        // current limits.
                        enmRetVal = GeneralCodes.OK;
                    }
                }
            }
            catch (NullReferenceException objNullException)
            {
                // A null reference yields FAILED and reaches the final log line.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objNullException.Message + "\n" + objNullException.StackTrace);
                enmRetVal = GeneralCodes.FAILED;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Other caught exceptions return FAILED directly.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;

            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }

            // Logged with the CheckLimitsForInt tag.
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "CheckLimitsForInt- return value is " + enmRetVal.ToString());

            return enmRetVal;
        }


        /// <summary>
        /// This method does check whether the given uint value is valid.
        /// </summary>
        /// <param name="iValue">The input uint value</param>
        /// <returns>Status whether the operation is successful or not.</returns>
        private GeneralCodes CheckLimitsForUIntEx(UInt32 iValue)
        {
            // Same checks as CheckLimitsForInt, on uintEXArrValues and without the enumeration
            // step; the current-limit branch applies to UNSIGNED_PARM items and reads the
            // companions through GetUIntInternEx.
            int intI = 0;
            bool blnFound = false;
            GeneralCodes enmRetVal = GeneralCodes.LIMIT_ERROR;
            try
            {
                // Inclusive unsigned range test.
                if (iValue >= uintEXArrValues[LO_LIMIT_IDX] && iValue <= uintEXArrValues[HI_LIMIT_IDX])
                    blnFound = true;
                else
                {
                    // A low limit above the high limit accepts values at or below the low limit or
                    // at or above the high limit.
                    if (uintEXArrValues[LO_LIMIT_IDX] > uintEXArrValues[HI_LIMIT_IDX])
                        if (iValue <= uintEXArrValues[LO_LIMIT_IDX] || iValue >= uintEXArrValues[HI_LIMIT_IDX])
                            blnFound = true;
                }

                if (blnFound)
                {
                    // 7 or more means set values, exactly 6 means current limits, anything less
                    // means only the range.
                    intI = uintEXArrValues.GetUpperBound(0);
                    if (intI >= 7)
                    {
                        // Exact match against each set value from the top down to slot 6.
                        while (intI >= FIRST_LONG_SET_VAL_IDX)
                        {
                            if (iValue == uintEXArrValues[intI])
                            {
                                // Setting the index to the low-limit slot ends the scan.
                                intI = LO_LIMIT_IDX; enmRetVal = GeneralCodes.OK;
                            }
                            else
                                intI--;
                        }
                    }
                    else if (intI == FIRST_LONG_SET_VAL_IDX)
                    {
                        HelpInfoForAppletItem objHelpInfoForAppItem = objHelpInfoForAppletItem;
                        // For any other type in current-limit mode the result stays LIMIT_ERROR.
                        if (enmDataTypeId == DataTypeId.UNSIGNED_PARM)
                        {
                            uint intCurMax = 0; uint intCurMin = 0;
                            // Companion limits are read through the manager; enmRetVal afterwards
                            // holds the result of the minimum read.
                            enmRetVal = objAppletItemManager.GetUIntInternEx(objHelpInfoForAppItem.intCurrentMaxIdx, ref intCurMax,
                                                                            AccessIdx.VALUE_IDX, false);
                            enmRetVal = objAppletItemManager.GetUIntInternEx(objHelpInfoForAppItem.intCurrentMinIdx, ref intCurMin,
                                                                            AccessIdx.VALUE_IDX, false);

                            // Inclusive current range, so the subtraction below never goes below
                            // zero.
                            if (iValue >= intCurMin && iValue <= intCurMax)
                            {
                                if (uintEXArrValues[LONG_STEP_VAL_IDX] != 0)
                                {
                                    // Example: minimum 0 and step 8 give remainder 0 for 64, which
                                    // sets OK.
                                    if ((iValue - intCurMin) % uintEXArrValues[LONG_STEP_VAL_IDX] == 0)
                                        enmRetVal = GeneralCodes.OK;
                                }
                                else
                                    enmRetVal = GeneralCodes.OK;
                            }
                            else
                                return GeneralCodes.LIMIT_ERROR;
                        }
                    }
                    else
                    {
                        AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "CheckLimitsForInt- no set-values and mimmax for " + strPrpName);
                        // Only the range applies when there are neither set values nor current
                        // limits.
                        enmRetVal = GeneralCodes.OK;
                    }
                }
            }
            catch (NullReferenceException objNullException)
            {
                // A null reference yields FAILED and reaches the final log line.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objNullException.Message + "\n" + objNullException.StackTrace);
                enmRetVal = GeneralCodes.FAILED;
            }
            catch (IndexOutOfRangeException objIndexOutOfRangeException)
            {
                // Other caught exceptions return FAILED directly.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objIndexOutOfRangeException.Message + "\n" + objIndexOutOfRangeException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (InvalidCastException objInvalidCastException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objInvalidCastException.Message + "\n" + objInvalidCastException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (ArgumentException objArgumentException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objArgumentException.Message + "\n" + objArgumentException.StackTrace);
                return GeneralCodes.FAILED;

            }
            catch (FormatException objFormatException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objFormatException.Message + "\n" + objFormatException.StackTrace);
                return GeneralCodes.FAILED;
            }
            catch (OverflowException objOverflowException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.ERROR, objOverflowException.Message + "\n" + objOverflowException.StackTrace);
                return GeneralCodes.FAILED;
            }

            // Logged with the CheckLimitsForInt tag.
            AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.DEBUG, "CheckLimitsForInt- return value is " + enmRetVal.ToString());

            return enmRetVal;
        }

        /// <summary>
        /// This method checks whether a float value lies close to a double reference value, to avoid single/double conversion issues.
        /// </summary>
        /// <param name="fltValue">The input variable to be checked</param>
        /// <param name="dblReferenceVal">the reference value which needs to be checked to match.</param>
        /// <returns>True or false depending on whether the values match.</returns>
        private static bool IsSngNearby(float fltValue, double dblReferenceVal)
        {
            // Relative tolerance test: the float counts as near when it differs from the reference
            // by less than one part in 10^5 of the reference, plus a tiny 10^-37 so the test still
            // works for a reference of zero.
            double dblVia = 0;
            double dblTemp = Math.Pow(10, 5);
            // Example: a reference of 250 gives a tolerance of 0.0025, so 250.001 is near and
            // 250.01 is not; a reference of 0 needs an almost exact zero.
            dblVia = Math.Abs(dblReferenceVal / dblTemp) + Math.Pow(10, -37);

            // The comparison is strict, so a difference exactly equal to the tolerance is not
            // near.
            return (dblVia > Math.Abs(dblReferenceVal - fltValue)) ? true : false;
        }

        /// <summary>
        /// This method will first check whether the operation is valid and writable.
        /// </summary>
        /// <param name="dataTypeId">The data Type which needs to be checked.</param>
        /// <param name="bShadow">A flag to indicate whether the shadow is requested or not.</param>
        /// <param name="bOverride">A flag to indicate whether the value needs to be Overriden or not.</param>
        /// <returns></returns>
        private GeneralCodes IsWriteable(DataTypeId dataTypeId, bool bShadow, bool bOverride)
        {
            // Write access check: the type must match exactly, otherwise INVALID_ARGUMENT_VALUE. A
            // shadow write needs bOverride and nothing else. A live write needs a zero protect
            // counter and then either bOverride or bit value 2 or 4 in intFlags. Every other case
            // returns FAILED and is logged.
            GeneralCodes enmRetVal = GeneralCodes.FAILED;
            if (dataTypeId == enmDataTypeId)
            {
                if (bShadow)
                {
                    // Without bOverride a shadow write is refused whatever the flags hold.
                    if (bOverride)
                        enmRetVal = GeneralCodes.OK;
                }
                else
                {
                    // A positive protect counter blocks live writes even when bOverride is set.
                    if (intProtectCounter == 0)
                    {
                        if (bOverride)
                            enmRetVal = GeneralCodes.OK;
                        else if ((intFlags & 6) > 0)
                            enmRetVal = GeneralCodes.OK;
                    }
                }
            }
            else
                enmRetVal = GeneralCodes.INVALID_ARGUMENT_VALUE;

            // Every refusal is logged at critical level before returning.
            if (GeneralCodes.OK != enmRetVal)
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.CRITICAL_ERROR, "IsWriteable- return value is " + enmRetVal.ToString());

            return enmRetVal;
        }

        #endregion
    }
    #endregion
}
