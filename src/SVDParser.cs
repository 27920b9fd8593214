using System;
using System.Collections.Generic;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// Reads the device description (SVD file) (placeholder until issue #4)
    /// </summary>
    internal class SVDParser : IDDManager
    {
        public GeneralCodes ReadSVDFile(ParseMethod enmMethod, string sSVDFileName, out string sFileName) { sFileName = sSVDFileName; return GeneralCodes.FAILED; }
        public GeneralCodes GetGeneralString(string sKey, out string sValue) { sValue = string.Empty; return GeneralCodes.FAILED; }
        public GeneralCodes NumberOfEntries(string sEntryName, out int iCount) { iCount = 0; return GeneralCodes.FAILED; }
        public GeneralCodes GetFirstEntryHandle(string sEntryName, out int iHandle) { iHandle = -1; return GeneralCodes.FAILED; }
        public GeneralCodes GetNextEntryHandle(ref int iHandle) { return GeneralCodes.FAILED; }
        public GeneralCodes GetEntryHandleByName(string sEntryName, string sName, out int iHandle) { iHandle = -1; return GeneralCodes.FAILED; }
        public GeneralCodes IsCServer(out bool bIsCServer) { bIsCServer = false; return GeneralCodes.FAILED; }
        public GeneralCodes GetObjectDataTypeInfo(int iHandle, out string sClassList, out DataTypeId enmDataTypeId, out int iDataLength, out FormatId enmFormatId, out string sEnumRef)
        { sClassList = string.Empty; enmDataTypeId = DataTypeId.Unsigned; iDataLength = 0; enmFormatId = FormatId.DECIMAL_T; sEnumRef = string.Empty; return GeneralCodes.FAILED; }
        public GeneralCodes GetObjectDataRest(int iHandle, out Flags enmFlags, out double dMin, out double dMax, out string sFormat, out string[] sArrEnumText, out string sEnumValRef)
        { enmFlags = 0; dMin = 0; dMax = 0; sFormat = string.Empty; sArrEnumText = new string[0]; sEnumValRef = string.Empty; return GeneralCodes.FAILED; }
        public GeneralCodes GetObjectDataLimits(int iHandle, out Limit enmLimit, out double dMin, out double dMax, out double dIncr, out int iMin, out int iMax, out int iIncr,
                                                out int[] iArrGxLimit, out double[] dArrGxLimit, out bool bLimitComp, out uint uiMin, out uint uiMax, out uint uiIncr, out uint[] uiArrGxLimit)
        { enmLimit = Limit.value_LIMIT; dMin = dMax = dIncr = 0; iMin = iMax = iIncr = 0; iArrGxLimit = new int[0]; dArrGxLimit = new double[0]; bLimitComp = false; uiMin = uiMax = uiIncr = 0; uiArrGxLimit = new uint[0]; return GeneralCodes.FAILED; }
        public GeneralCodes GetObjectDataDefault(int iHandle, out int iDefault, out string sDefault, out double dDefault, out byte[] bytArrDefault, out bool bDefault, out byte[] bytArrRetVal, out uint uiDefault)
        { iDefault = 0; sDefault = string.Empty; dDefault = 0; bytArrDefault = new byte[0]; bDefault = false; bytArrRetVal = new byte[0]; uiDefault = 0; return GeneralCodes.FAILED; }
        public void GetEnumerationData(int iHandle, out string sName, out Dictionary<int, string> dictEnumText) { sName = string.Empty; dictEnumText = new Dictionary<int, string>(); }
        public GeneralCodes GetRecordData(int iHandle, out RecordTypeId enmRecordType, out string sRecordName, out int iAttrLength, out int[] iArr1, out int[] iArr2, out int[] iArr3,
                                          out int[] iArr4, out int[] iArr5, out int[] iArr6, out List<RecordStructureField> lst1, out List<RecordStructureField> lst2, out List<RecordStructureField> lst3)
        { enmRecordType = RecordTypeId.SIMPLE; sRecordName = string.Empty; iAttrLength = 0; iArr1 = iArr2 = iArr3 = iArr4 = iArr5 = iArr6 = new int[0]; lst1 = new List<RecordStructureField>(); lst2 = new List<RecordStructureField>(); lst3 = new List<RecordStructureField>(); return GeneralCodes.FAILED; }
        public GeneralCodes GetStaticRecordData(int iHandle, out string sRecordName, out int iNumberOfCP, out int[] iArr1, out int[] iArr2, out int[] iArr3, out List<RecordStructureField> lstStructureField)
        { sRecordName = string.Empty; iNumberOfCP = 0; iArr1 = iArr2 = iArr3 = new int[0]; lstStructureField = new List<RecordStructureField>(); return GeneralCodes.FAILED; }
        public GeneralCodes GetSequenceData(int iHandle, out string sSequenceName, out SequenceType enmSequenceType, out string[] sArrRecordNames)
        { sSequenceName = string.Empty; enmSequenceType = SequenceType.Read; sArrRecordNames = new string[0]; return GeneralCodes.FAILED; }
    }

    /// <summary>
    /// One field of a record's request or response: an object name or a constant, where it stands and its byte order
    /// </summary>
    internal class RecordStructureField
    {
        internal string strObjectIdentifier;
        internal int intObjectConst;
        internal int intByteOffset;
        internal int intBitOffset;
        internal int enmEndian;         // > 0: least significant byte first
    }
}
