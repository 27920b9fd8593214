/*
 * Tests for reading a device description file and for the limits an applet session enforces from
 * it. Most tests load Sample.svd through ReadSample and query entries by kind ("OBJECT", "RECORD",
 * "SEQUENCE", "ENUMERATION") and by handle. A handle is found either by walking with
 * GetFirstEntryHandle/GetNextEntryHandle or by name with GetEntryHandleByName, and the
 * type-specific getters then read data through it. The last test writes a small description of its
 * own and checks through a Session that the declared value lists, BCD packing and double parsing
 * are applied when items are written and read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.DTM500.Library;
using Xunit;

namespace DTM500.Library.Tests
{
    public class SVDParserTests
    {
        /// <summary>
        /// Loads the sample shipped next to the test assembly and fails the calling test at once if
        /// parsing does not return OK, so every later assertion works on a parsed file.
        /// </summary>
        private static SVDParser ReadSample()
        {
            SVDParser objParser = new SVDParser();
            string strFileName;
            Assert.Equal(GeneralCodes.OK, objParser.ReadSVDFile(ParseMethod.pfSVDFile, Path.Combine(AppContext.BaseDirectory, "Sample.svd"), out strFileName));
            return objParser;
        }

        [Fact]
        public void TheSampleGivesItsEntriesAndThePrivateObjects()
        {
            SVDParser objParser = ReadSample();
            int intCount;
            objParser.NumberOfEntries("OBJECT", out intCount);
            Assert.Equal(7 + 10 + 6 * 3 + 3, intCount);
            objParser.NumberOfEntries("RECORD", out intCount);
            Assert.Equal(6, intCount);
            objParser.NumberOfEntries("SEQUENCE", out intCount);
            Assert.Equal(3, intCount);

            int intHandle;
            objParser.GetFirstEntryHandle("SEQUENCE", out intHandle);
            // The handle starts at the first SEQUENCE entry and is advanced once, so the data read
            // below belongs to the second sequence, "download".
            Assert.Equal(GeneralCodes.OK, objParser.GetNextEntryHandle(ref intHandle));
            string strName;
            SequenceType enmType;
            string[] strArrRecords;
            objParser.GetSequenceData(intHandle, out strName, out enmType, out strArrRecords);
            Assert.Equal("download", strName);
            Assert.Equal(SequenceType.Write, enmType);
            Assert.Equal(new[] { "WRITE_TAG", "WRITE_DAMPING", "WRITE_UNIT" }, strArrRecords);

            string strView;
            Assert.Equal(GeneralCodes.OK, objParser.GetGeneralString("StartAlwaysView", out strView));
            Assert.Equal("DeviceView", strView);
            // An unknown key gives S_FALSE, not an error code, so callers can treat a missing
            // GENERAL entry as "not set".
            Assert.Equal(GeneralCodes.S_FALSE, objParser.GetGeneralString("NoSuchKey", out strView));
        }

        [Fact]
        public void ARecordGivesItsTelegramsAndFields()
        {
            SVDParser objParser = ReadSample();
            int intHandle;
            Assert.Equal(GeneralCodes.OK, objParser.GetEntryHandleByName("RECORD", "WRITE_TAG", out intHandle));
            RecordTypeId enmType;
            string strName;
            int intAttrLength;
            // GetRecordData fills six telegram arrays; only the second (read) and the fifth
            // (write) are checked, and the other outputs are required by the signature.
            int[] iArr1, iArrRead, iArr3, iArr4, iArrWrite, iArr6;
            List<RecordStructureField> lstDyna, lstRequest, lstResponse;
            objParser.GetRecordData(intHandle, out enmType, out strName, out intAttrLength, out iArr1, out iArrRead, out iArr3, out iArr4, out iArrWrite, out iArr6,
                                    out lstDyna, out lstRequest, out lstResponse);
            Assert.Equal(RecordTypeId.WRITE, enmType);
            Assert.Empty(iArrRead);
            Assert.Equal(new[] { 18 }, iArrWrite);
            Assert.Empty(lstResponse);
            Assert.Equal(new[] { "TAG", "DESCRIPTOR", "DATE" }, lstRequest.ConvertAll(f => f.strObjectIdentifier));
            // The offsets 0, 6 and 22 put DESCRIPTOR 6 bytes after the start of TAG and DATE 16
            // bytes after DESCRIPTOR, in the request's field order.
            Assert.Equal(new[] { 0, 6, 22 }, lstRequest.ConvertAll(f => f.intByteOffset));
            // An unknown name reports AppletItemNotFoundInCollection instead of OK.
            Assert.Equal(GeneralCodes.AppletItemNotFoundInCollection, objParser.GetEntryHandleByName("RECORD", "NO_SUCH_RECORD", out intHandle));
        }

        [Fact]
        public void AnObjectGivesItsTypeAccessLimitsDefaultAndEnumeration()
        {
            SVDParser objParser = ReadSample();
            int intHandle;
            objParser.GetEntryHandleByName("OBJECT", "DAMPING", out intHandle);
            string strName, strFormat, strEnumRef;
            DataTypeId enmType;
            int intLength;
            FormatId enmFormat;
            objParser.GetObjectDataTypeInfo(intHandle, out strName, out enmType, out intLength, out enmFormat, out strEnumRef);
            Assert.Equal(DataTypeId.Integer, enmType);
            Assert.Equal(16, intLength);
            Limit enmLimit;
            double dMin, dMax, dIncr;
            int iMin, iMax, iIncr, iDefault;
            int[] iArrGx;
            double[] dArrGx;
            bool bComp, bDefault;
            uint uiMin, uiMax, uiIncr, uiDefault;
            uint[] uiArrGx;
            // The limit getter fills double, int and uint variants; DAMPING is an Integer, so only
            // the int pair (1 to 60) is checked.
            objParser.GetObjectDataLimits(intHandle, out enmLimit, out dMin, out dMax, out dIncr, out iMin, out iMax, out iIncr, out iArrGx, out dArrGx, out bComp, out uiMin, out uiMax, out uiIncr, out uiArrGx);
            Assert.Equal(Limit.value_LIMIT, enmLimit);
            Assert.Equal(1, iMin);
            Assert.Equal(60, iMax);
            string sDefault;
            double dDefault;
            byte[] bytArrDefault, bytArrDate;
            objParser.GetObjectDataDefault(intHandle, out iDefault, out sDefault, out dDefault, out bytArrDefault, out bDefault, out bytArrDate, out uiDefault);
            Assert.Equal(2, iDefault);

            objParser.GetEntryHandleByName("OBJECT", "PV_UNIT", out intHandle);
            objParser.GetObjectDataTypeInfo(intHandle, out strName, out enmType, out intLength, out enmFormat, out strEnumRef);
            Flags enmFlags;
            string[] strArrEnumTexts;
            // dMin and dMax are reused here, and dMax is checked as 255. strEnumRef is overwritten
            // with the reference that the next lookup uses to find the ENUMERATION entry.
            objParser.GetObjectDataRest(intHandle, out enmFlags, out dMin, out dMax, out strFormat, out strArrEnumTexts, out strEnumRef);
            Assert.Equal(255, dMax);
            Assert.Equal(FormatId.ENUMERATION, enmFormat);
            Assert.Equal(3, (int)enmFlags);
            Assert.Equal(new[] { "degC", "degF", "K" }, strArrEnumTexts);
            Dictionary<int, string> dictTexts;
            objParser.GetEntryHandleByName("ENUMERATION", strEnumRef, out intHandle);
            objParser.GetEnumerationData(intHandle, out strName, out dictTexts);
            // The enumeration maps device codes to texts, so code 33 reads as "degF".
            Assert.Equal("degF", dictTexts[33]);
        }

        [Fact]
        public void AMissingOrMalformedFileIsAnError()
        {
            string strFileName;
            string strMalformed = Path.GetTempFileName();
            // The OBJECT tag is never closed, so the text is not well-formed XML.
            File.WriteAllText(strMalformed, "<SVD><OBJECT name=\"x\"</SVD>");
            // Only "not OK" is asserted, so either failure may report any non-OK code.
            Assert.NotEqual(GeneralCodes.OK, new SVDParser().ReadSVDFile(ParseMethod.pfSVDFile, "no such file.svd", out strFileName));
            Assert.NotEqual(GeneralCodes.OK, new SVDParser().ReadSVDFile(ParseMethod.pfSVDFile, strMalformed, out strFileName));
        }

        [Fact]
        public void TheLimitsOfTheDescriptionAreKept()
        {
            // MODE lists its allowed values "1 2 5", CODE is a 16-bit BCD item and GAIN is a
            // Double, each with a default.
            string strSVD = Session.WriteSvd("<OBJECT name=\"MODE\" type=\"Unsigned\" length=\"8\" access=\"rw\" values=\"1 2 5\" default=\"1\"/>"
                                    + "<OBJECT name=\"CODE\" type=\"Bcd\" length=\"16\" access=\"rw\" default=\"12\"/>"
                                    + "<OBJECT name=\"GAIN\" type=\"Double\" access=\"rw\" default=\"0.5\"/>");
            Session s = new Session(bConnect: false, sSVDFile: strSVD);
            Assert.Equal(GeneralCodes.OK, s.InitResult);
            // 3 is inside the byte range but not in MODE's value list, so it is rejected with
            // LIMIT_ERROR, while 5 from the list is accepted.
            Assert.Equal(GeneralCodes.LIMIT_ERROR, s.Items.PutUIntEx(s.Handle("MODE"), 3, false, false, false));
            Assert.Equal(GeneralCodes.OK, s.Items.PutUIntEx(s.Handle("MODE"), 5, false, false, false));
            uint uintCode = 0;
            s.Items.GetBCDIntern(s.Handle("CODE"), ref uintCode, AccessIdx.VALUE_IDX, false);
            // The default "12" is stored as packed BCD, one decimal digit per nibble, so it reads
            // back as 0x12 and not as 12.
            Assert.Equal(0x12u, uintCode);
            // 0x9999 is the largest four-digit BCD value and fits the 16-bit length.
            Assert.Equal(GeneralCodes.OK, s.Items.PutBCD(s.Handle("CODE"), 0x9999, false, false, false));
            Assert.Equal(GeneralCodes.OK, s.Items.PutAsString(s.Handle("GAIN"), "1.25", false, false));
            double dblGain = 0;
            s.Applet.AppletItemManagerInstance.GetDoubleValue(s.Handle("GAIN"), ref dblGain);
            Assert.Equal(1.25, dblGain);
        }
    }
}
