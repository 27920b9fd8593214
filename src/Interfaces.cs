/*
 * Declares the contracts between the frame application, the library, the communication server, the
 * views and the device description. The frame drives the library through IApplet and hands it an
 * ICServerRequest, an IFbInstanceData store and an IFDTManagerCallback. Requests to the server
 * carry a telegram and a transaction number, and answers come back through the ICServerResponse
 * given to AddClient, each naming a transaction number. Views register through IAppletItemManager
 * and are told of changes through IView.NotifyChanged. Most members return GeneralCodes, where OK
 * is 0, S_FALSE is 1 and the error codes are negative ints (0x80040009 reads as -2147221495).
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// What the frame application calls on the library
    /// </summary>
    public interface IApplet
    {
        IFbInstanceData FbInstanceDataInstance { get; set; }
        IAppletItemManager AppletItemManagerInstance { get; }
        IFDTManagerCallback ClsTkDispatcherAccess { get; set; }
        IFDTParser FDTParserInstance { get; }
        /// <summary>
        /// The misspelled name is part of the public contract, and implementations must match it as
        /// it stands.
        /// </summary>
        bool IsAnyActiveSequnce { get; }
        SingleDataAccessType ActiveSingleDataAccess { get; set; }
        GeneralCodes InitializeApplet(string sSVDFileName, string sParameterFileName, int iCountryCode, string LoadOptions);
        GeneralCodes LoadFromDatabase(string sDataBase);
        /// <summary>
        /// The overload without an argument gives no name; the other one names the database to load
        /// from.
        /// </summary>
        GeneralCodes LoadFromDatabase();
        GeneralCodes CompareDeviceAndInstanceDatasetStatus();
        GeneralCodes Connect();
        GeneralCodes MenuSetSlaveAddr();
        GeneralCodes Disconnect();
        void StartCyclicRequest(bool start);
        GeneralCodes LoadFromDevice();
        GeneralCodes SaveToDevice();
        GeneralCodes SaveToDatabase(string sDataBase);
        GeneralCodes SaveParameterToDatabase(int iObjectHandle);
        GeneralCodes OpenFromDatabase();
        GeneralCodes SaveAsToDatabase();
        GeneralCodes StartView(string sView);
        GeneralCodes Destroy();
        GeneralCodes SetCServer(ICServerRequest objCServer);
        GeneralCodes SetDBInstance(IFbInstanceData objDBInstance);
        GeneralCodes ForceSequence(string sSequence);
        GeneralCodes StartSequence(string sSequence);
        GeneralCodes StartAdjust(string sSequence);
        GeneralCodes StartForm(string sViewClass);
        GeneralCodes CloseForm(string sViewClass);
        /// <summary>
        /// The view is passed by ref, so the callee can hand back a different view object than the
        /// caller passed in.
        /// </summary>
        GeneralCodes StartFormbyRef(ref IView objViewClass, string sViewname);
    }

    /// <summary>
    /// A view that is told when the applet items it is registered on change
    /// </summary>
    public interface IView
    {
        ViewResult Destroy();
        ViewResult Hide();
        /// <summary>
        /// Bits 0x10 (VS_WRITE_PROTECTED) and 0x20 (VS_NOT_ACCESSIBLE) of lStateInfo are defined in
        /// AppletItemState; bShadowValue says whether the shadow or the value changed.
        /// </summary>
        ViewResult NotifyChanged(int lAppletItemHandle, bool bShadowValue, int lStateInfo, int lUserlong);
        ViewResult SetAppletItemManagRef(int lViewHandle, IAppletItemManager clsAppletIItemManager);
        ViewResult Show();
    }

    /// <summary>
    /// Changes the records of a sequence
    /// </summary>
    public interface ISequence
    {
        RecSeqStatus AddRecordsToSequence(string sequenceName, List<string> recordNames, SequenceType seqType);
        RecSeqStatus RemoveRecordsOfSequence(string sequenceName, List<string> recordNames);
        RecSeqStatus GetAllRecordsOfSequence(string sequenceName, out List<string> recordNames);
    }

    /// <summary>
    /// Requests to the communication server
    /// </summary>
    public interface ICServerRequest
    {
        /// <summary>
        /// The key parameter list is passed by ref, so the server can replace the array the client
        /// offered.
        /// </summary>
        GeneralCodes AddClient(ICServerResponse objResponse, ref string[] sArrKeyParamList);
        GeneralCodes RemoveClient();
        GeneralCodes ConnectRequest(string sAddress, string[] sArrKeyParamValues);
        GeneralCodes DisConnectRequest();
        GeneralCodes FlushCServerQueue();
        GeneralCodes MenuSetBusAddr();
        /// <summary>
        /// Both the telegram and the transaction number are by ref, so the callee can change the
        /// telegram in place and set the number the request gets.
        /// </summary>
        GeneralCodes ReadIORequest(ref int[] iArrTelegram, ref int iTransActionNumber);
        GeneralCodes WriteIORequest(ref int[] iArrTelegram, ref int iTransActionNumber);
    }

    /// <summary>
    /// Answers of the communication server
    /// </summary>
    public interface ICServerResponse
    {
        GeneralCodes ConnectResponse(string AddressInfo, object objDeviceInfo, ref int[] intRespArrayData, int hResult);
        /// <summary>
        /// Both lengths are bytes, so neither can state more than 255 elements, whatever the length
        /// of the arrays.
        /// </summary>
        GeneralCodes DataExchangeResponse(int TransActionNumber, int iResult, byte bytRespLen, ref int[] intRespArrayData, byte bytDataLen, ref int[] intDataArray);
        GeneralCodes DisConnectIndication(byte bytLocallyGenerated, byte bytInstance, byte bytReason, int iDetail);
        GeneralCodes DisConnectResponse();
        GeneralCodes ReadResponse(int TransActionNumber, int iResult, byte bytRespLen, ref int[] intRespArrayData, byte bytDataLen, ref int[] intDataArray);
        GeneralCodes SetAddressInfo(string AddressInfo);
        GeneralCodes WriteResponse(int TransActionNumber, int hResult, byte RespLen, ref int[] intRespArrayData);
    }

    /// <summary>
    /// Access of views and the frame to the applet items
    /// </summary>
    public interface IAppletItemManager
    {
        void fncRegisterView(IView objView);
        /// <summary>
        /// The handle comes back through the ref iHandle; GetItemHandle looks one up by name
        /// without registering a view.
        /// </summary>
        GeneralCodes fncRegisterViewAtAppletItem(string sItemName, bool bShadow, int iViewHandle, ref int iHandle, int iUserlong, short sInterval);
        void GetItemHandle(string sItemName, out int iHandle);
        GeneralCodes fncStartView(string sView);
        GeneralCodes fncStartFormbyRef(ref IView objViewClass, string sViewname);
        /// <summary>
        /// GetUInt and GetUIntValue return through an int, while GetUIntValueEx uses a uint, so a
        /// value such as 3000000000, above int.MaxValue, only fits the Ex form unchanged.
        /// </summary>
        GeneralCodes GetUInt(int iHandle, ref int iValue, bool bShadow);
        GeneralCodes GetUIntValue(int iHandle, ref int iValue);
        GeneralCodes GetUIntValueEx(int iHandle, ref uint uiValue);
        GeneralCodes GetDoubleValue(int iHandle, ref double dValue);
        GeneralCodes fncGetBCDValue(int iHandle, ref int iValue);
        GeneralCodes fncGetBooleanValue(int iHandle, ref bool bValue);
        GeneralCodes fncGetFloatValue(int iHandle, ref float fValue);
        GeneralCodes fncGetHartDateValue(int iHandle, ref int[] iArrValue);
        GeneralCodes fncGetIntValue(int iHandle, ref int iValue);
        GeneralCodes fncGetOctets(int iHandle, ref int[] iArrValue, bool bShadow);
        GeneralCodes fncGetOctetsValue(int iHandle, ref int[] iArrValue);
        GeneralCodes fncGetPCAValue(int iHandle, ref int[] iArrValue);
        GeneralCodes fncGetStringValue(int iHandle, ref string sValue);
        GeneralCodes fncPutStringValue(int iHandle, string sValue);
        void fncPutBooleanValue(int iHandle, bool bValue);
    }

    /// <summary>
    /// The device description (SVD file) as the library reads it
    /// </summary>
    internal interface IDDManager
    {
        /// <summary>
        /// ParseMethod has one member, pfSVDFile, so that is the only method a caller can pass; the
        /// name of the file read comes back as an out value.
        /// </summary>
        GeneralCodes ReadSVDFile(ParseMethod enmMethod, string sSVDFileName, out string sFileName);
        GeneralCodes GetGeneralString(string sKey, out string sValue);
        GeneralCodes NumberOfEntries(string sEntryName, out int iCount);
        /// <summary>
        /// GetNextEntryHandle takes the handle by ref, so one variable, set here, can be stepped
        /// through the entries of one entry name in turn.
        /// </summary>
        GeneralCodes GetFirstEntryHandle(string sEntryName, out int iHandle);
        GeneralCodes GetNextEntryHandle(ref int iHandle);
        GeneralCodes GetEntryHandleByName(string sEntryName, string sName, out int iHandle);
        GeneralCodes IsCServer(out bool bIsCServer);
        /// <summary>
        /// DataTypeId and FormatId give the type and the display form of an object; sEnumRef names
        /// the enumeration an ENUMERATION format refers to.
        /// </summary>
        GeneralCodes GetObjectDataTypeInfo(int iHandle, out string sClassList, out DataTypeId enmDataTypeId, out int iDataLength, out FormatId enmFormatId, out string sEnumRef);
        GeneralCodes GetObjectDataRest(int iHandle, out Flags enmFlags, out double dMin, out double dMax, out string sFormat, out string[] sArrEnumText, out string sEnumValRef);
        /// <summary>
        /// Which outputs count depends on enmLimit: value_LIMIT is a plain range, ARRAY_LIMIT a set
        /// of allowed values and CURRENT_LIMIT bounds held in other items; each bound comes as
        /// double, int and uint, with a matching array for a set.
        /// </summary>
        GeneralCodes GetObjectDataLimits(int iHandle, out Limit enmLimit, out double dMin, out double dMax, out double dIncr, out int iMin, out int iMax, out int iIncr,
                                         out int[] iArrGxLimit, out double[] dArrGxLimit, out bool bLimitComp, out uint uiMin, out uint uiMax, out uint uiIncr, out uint[] uiArrGxLimit);
        /// <summary>
        /// There is one out value for each kind of default, so the caller picks the one that fits
        /// the object's DataTypeId.
        /// </summary>
        GeneralCodes GetObjectDataDefault(int iHandle, out int iDefault, out string sDefault, out double dDefault, out byte[] bytArrDefault, out bool bDefault, out byte[] bytArrRetVal, out uint uiDefault);
        void GetEnumerationData(int iHandle, out string sName, out Dictionary<int, string> dictEnumText);
        /// <summary>
        /// enmRecordType is SIMPLE, READ or WRITE; the read and write telegram parts each come as
        /// override, body and tail arrays, with field lists for override, request and response.
        /// </summary>
        GeneralCodes GetRecordData(int iHandle, out RecordTypeId enmRecordType, out string sRecordName, out int iAttrLength, out int[] iArrReadOverride, out int[] iArrRead, out int[] iArrReadTail,
                                   out int[] iArrWriteOverride, out int[] iArrWrite, out int[] iArrWriteTail, out List<RecordStructureField> lstFieldsOverride, out List<RecordStructureField> lstRequestFields, out List<RecordStructureField> lstResponseFields);
        GeneralCodes GetStaticRecordData(int iHandle, out string sRecordName, out int iNumberOfCP, out int[] iArr1, out int[] iArr2, out int[] iArr3, out List<RecordStructureField> lstStructureField);
        /// <summary>
        /// SequenceType has two members, Read and Write, and the records come in the order of the
        /// array.
        /// </summary>
        GeneralCodes GetSequenceData(int iHandle, out string sSequenceName, out SequenceType enmSequenceType, out string[] sArrRecordNames);
    }

    /// <summary>
    /// The frame's own context handed to the library (nothing of it is called)
    /// </summary>
    public interface IExposed
    {
    }

    /// <summary>
    /// The frame's store of the instance data set
    /// </summary>
    public interface IFbInstanceData
    {
        /// <summary>
        /// Data are strings stored and read back under a name.
        /// </summary>
        GeneralCodes WriteData(string sName, string sData);
        GeneralCodes ReadData(string sName, out string sData);
    }

    /// <summary>
    /// What the library asks of the frame
    /// </summary>
    public interface IFDTManagerCallback
    {
        /// <summary>
        /// A property the library can query before acting on the frame; OpenForm and SendMessage go
        /// the other way, from library to frame.
        /// </summary>
        bool IsFdtLocked { get; }
        GeneralCodes OpenForm(string sViewClass);
        GeneralCodes SendMessage(string sMessage);
    }

    /// <summary>
    /// Has no members; FDTParser implements it only so that IApplet.FDTParserInstance has a type.
    /// </summary>
    public interface IFDTParser
    {
    }
}
