/*
 * Loads an XML device description whose root element is SVD and serves it through IDDManager by
 * integer handles. ReadSVDFile must run first: it copies GENERAL children into a name-to-value
 * table, keeps every other top-level element in a list, and then appends generated OBJECT elements
 * for fixed private names and for each RECORD and SEQUENCE. A handle is the 1-based position in
 * that list, so the generated objects get handles after all of the file's own entries.
 * NumberOfEntries, GetFirstEntryHandle and GetNextEntryHandle let Manager.WalkEntries visit one
 * kind in file order. The public readers of OBJECT, RECORD and SEQUENCE data turn one element's
 * attributes into typed out values and return FAILED when parsing throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// Reads the device description (SVD file, XML) and hands out its entries: GENERAL strings, OBJECTs, ENUMERATIONs,
    /// RECORDs and SEQUENCEs. A handle is the position of an entry in the file (from 1). The objects that the library looks
    /// up by fixed name are added here, so that an SVD file describes only the device.
    /// </summary>
    internal class SVDParser : IDDManager
    {
        private string strComponentName = "DTGSVApplet - SVDParser";
        /// <summary>
        /// Entry at handle h is lstEntries[h - 1]. Holds the file's top-level elements in document
        /// order, followed by the generated private objects.
        /// </summary>
        private List<XmlElement> lstEntries = new List<XmlElement>();
        /// <summary>
        /// GENERAL name to value; when a name appears twice, the later element overwrites the
        /// earlier one.
        /// </summary>
        private Dictionary<string, string> dictGeneralStrings = new Dictionary<string, string>();
        /// <summary>
        /// Kept after loading because AddPrivateObject needs it to create elements. The created
        /// elements are never appended to the tree; they exist only in lstEntries.
        /// </summary>
        private XmlDocument objDocument;

        /// <summary>
        /// Flat triples of name, type and length, read three at a time by ReadSVDFile; the array
        /// length must stay a multiple of three.
        /// </summary>
        private static readonly string[] strArrPrivateObjects = new string[]
        {
            "&&private&&Connect", "Unsigned", "16",
            "&&private&&CommErrorCause", "String", "32",
            "&&private&&CurrentSource", "Unsigned", "8",
            "&&private&&CountryCode", "Unsigned", "16",
            "&&private&&UploadDownloadStarted", "Boolean", "1",
            "&&private_PM&&Address", "String", "16",
            "&&private_PM&&FileName", "String", "255",
            "&&private_PM&&SVDPath", "String", "255",
            "&&private_PM&&DeviceId", "String", "32",
            "&&private_PM&&VendorId", "String", "32"
        };

        #region Reading the file

        /// <summary>
        /// Replaces all previous content, so a second call reloads from scratch. Returns OK,
        /// INVALID_CONVERSION for a wrong root element, or FAILED for any exception.
        /// </summary>
        public GeneralCodes ReadSVDFile(ParseMethod enmMethod, string sSVDFileName, out string sFileName)
        {
            // Set before loading so the out value is assigned even when Load throws; it becomes
            // the full path only after a successful load.
            sFileName = sSVDFileName;
            // Both collections are cleared before the try, so a failed load leaves them empty or
            // only partly filled.
            lstEntries.Clear();
            dictGeneralStrings.Clear();
            try
            {
                objDocument = new XmlDocument();
                // With no resolver, loading fetches no external DTD or entity that the file refers
                // to.
                objDocument.XmlResolver = null;
                objDocument.Load(sSVDFileName);
                sFileName = System.IO.Path.GetFullPath(sSVDFileName);
                // A well-formed XML file with any other root name is rejected here before anything
                // is collected.
                if (objDocument.DocumentElement == null || objDocument.DocumentElement.Name != "SVD")
                    return GeneralCodes.INVALID_CONVERSION;

                // Only direct children of the root become entries; nested elements are read later
                // by the specific readers.
                foreach (XmlNode objNode in objDocument.DocumentElement.ChildNodes)
                {
                    XmlElement objElement = objNode as XmlElement;
                    // Comments, text and whitespace nodes are not elements and are skipped.
                    if (objElement == null)
                        continue;
                    if (objElement.Name == "GENERAL")
                        dictGeneralStrings[objElement.GetAttribute("name")] = objElement.GetAttribute("value");
                    else
                        lstEntries.Add(objElement);
                }

                //the objects the library looks up by name: fixed ones, per record and per sequence
                for (int intI = 0; intI < strArrPrivateObjects.Length; intI += 3)
                    AddPrivateObject(strArrPrivateObjects[intI], strArrPrivateObjects[intI + 1], strArrPrivateObjects[intI + 2]);
                // Iterates over a copy because AddPrivateObject appends to lstEntries, and
                // changing a List during its own foreach throws InvalidOperationException. The
                // copy also keeps the newly added objects from being visited.
                foreach (XmlElement objElement in lstEntries.ToArray())
                {
                    string strName = objElement.GetAttribute("name");
                    if (objElement.Name == "RECORD")
                    {
                        // For a RECORD named R1, this adds &&Record_State&&R1,
                        // &&Record_Response&&R1 and &&Record_Response_Control&&R1. SequenceC finds
                        // the state and response objects by these exact names.
                        AddPrivateObject("&&Record_State&&" + strName, "Unsigned", "16");
                        AddPrivateObject("&&Record_Response&&" + strName, "Octets", "8");
                        AddPrivateObject("&&Record_Response_Control&&" + strName, "Unsigned", "16");
                    }
                    else if (objElement.Name == "SEQUENCE")
                        AddPrivateObject("&&Sequence_Control&&" + strName, "Unsigned", "8");
                }
                return GeneralCodes.OK;
            }
            catch (Exception objException)
            {
                // Covers XML syntax errors, missing files and I/O errors. Entries already
                // collected stay in the lists.
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Error, "ReadSVDFile- " + sSVDFileName + ": " + objException.Message);
                return GeneralCodes.FAILED;
            }
        }

        /// <summary>
        /// The access string contains both the read and write characters, so GetObjectDataRest
        /// reports flags 3 for every generated object.
        /// </summary>
        private void AddPrivateObject(string sName, string sType, string sLength)
        {
            XmlElement objElement = objDocument.CreateElement("OBJECT");
            objElement.SetAttribute("name", sName);
            objElement.SetAttribute("type", sType);
            objElement.SetAttribute("length", sLength);
            objElement.SetAttribute("access", AppletHelper.READCHARSTRING + AppletHelper.WRITECHARSTRING);
            lstEntries.Add(objElement);
        }

        private XmlElement GetEntry(int iHandle, string sEntryName)
        {
            // Rejects a handle that is out of range or that points to an element of another kind.
            // The readers catch the exception and return FAILED; GetEnumerationData lets it
            // propagate.
            if (iHandle < 1 || iHandle > lstEntries.Count || lstEntries[iHandle - 1].Name != sEntryName)
                throw new ArgumentOutOfRangeException("iHandle", "no " + sEntryName + " with handle " + iHandle.ToString(CultureInfo.InvariantCulture));
            return lstEntries[iHandle - 1];
        }

        private static string GetText(XmlElement objElement, string sAttribute, string sDefault)
        {
            // A present but empty attribute returns "" rather than the default.
            return objElement.HasAttribute(sAttribute) ? objElement.GetAttribute(sAttribute) : sDefault;
        }

        private static double GetNumber(XmlElement objElement, string sAttribute, double dDefault)
        {
            // Parses with the invariant culture, so "1.5" is accepted and "1,5" throws
            // FormatException, which the public readers turn into FAILED.
            return objElement.HasAttribute(sAttribute) ? double.Parse(objElement.GetAttribute(sAttribute), CultureInfo.InvariantCulture) : dDefault;
        }

        //"min" and "max"; without them the lowest and highest value of the type's length
        private static void GetRange(XmlElement objElement, out double dMin, out double dMax)
        {
            // Length is taken in bits and capped at 32. With no length the type is treated as 32
            // bits, so a bare Unsigned gets 0..4294967295.
            int intBits = Math.Min((int)GetNumber(objElement, "length", 32), 32);
            bool blnSigned = objElement.GetAttribute("type") == "Integer";
            // Only type Integer is signed. Example: Integer of length 16 gives -32768..32767, and
            // Unsigned of length 8 gives 0..255. Explicit min or max attributes override either
            // bound independently.
            dMin = GetNumber(objElement, "min", blnSigned ? -Math.Pow(2, intBits - 1) : 0);
            dMax = GetNumber(objElement, "max", Math.Pow(2, blnSigned ? intBits - 1 : intBits) - 1);
        }

        //numbers separated by blanks
        private static int[] GetNumbers(string sNumbers)
        {
            // Repeated blanks are dropped, so "3  0 1" gives {3, 0, 1}, and an empty string gives
            // an empty array.
            string[] strArrParts = sNumbers.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int[] intArrNumbers = new int[strArrParts.Length];
            for (int intI = 0; intI < strArrParts.Length; intI++)
                intArrNumbers[intI] = int.Parse(strArrParts[intI], CultureInfo.InvariantCulture);
            return intArrNumbers;
        }

        #endregion

        #region Entries

        public GeneralCodes GetGeneralString(string sKey, out string sValue)
        {
            // A missing key returns S_FALSE and leaves sValue null.
            return dictGeneralStrings.TryGetValue(sKey, out sValue) ? GeneralCodes.OK : GeneralCodes.S_FALSE;
        }

        public GeneralCodes IsCServer(out bool bIsCServer)
        {
            string strValue;
            // Always returns OK. The flag is true only for a GENERAL IsCServer whose value is
            // exactly "true"; "True" or a missing entry give false.
            bIsCServer = GetGeneralString("IsCServer", out strValue) == GeneralCodes.OK && strValue == "true";
            return GeneralCodes.OK;
        }

        public GeneralCodes NumberOfEntries(string sEntryName, out int iCount)
        {
            // For OBJECT, the count includes the generated private objects, not only the objects
            // in the file.
            iCount = 0;
            foreach (XmlElement objElement in lstEntries)
            {
                if (objElement.Name == sEntryName)
                    iCount++;
            }
            return GeneralCodes.OK;
        }

        public GeneralCodes GetFirstEntryHandle(string sEntryName, out int iHandle)
        {
            iHandle = 0;
            // Starting from 0 makes FindEntry begin its scan at handle 1.
            return FindEntry(sEntryName, null, ref iHandle);
        }

        public GeneralCodes GetNextEntryHandle(ref int iHandle)
        {
            // Returns INVALID_ARGUMENT_VALUE for a handle outside the list. Otherwise the kind of
            // the current entry decides which kind is searched next.
            if (iHandle < 1 || iHandle > lstEntries.Count)
                return GeneralCodes.INVALID_ARGUMENT_VALUE;
            return FindEntry(lstEntries[iHandle - 1].Name, null, ref iHandle);
        }

        public GeneralCodes GetEntryHandleByName(string sEntryName, string sName, out int iHandle)
        {
            iHandle = 0;
            return FindEntry(sEntryName, sName, ref iHandle);
        }

        //the next entry of the kind after iHandle (and of the name, when one is given)
        private GeneralCodes FindEntry(string sEntryName, string sName, ref int iHandle)
        {
            // Scans forward from the handle after iHandle, so repeated calls visit each entry of a
            // kind once, in file order.
            for (int intHandle = iHandle + 1; intHandle <= lstEntries.Count; intHandle++)
            {
                XmlElement objElement = lstEntries[intHandle - 1];
                if (objElement.Name == sEntryName && (sName == null || objElement.GetAttribute("name") == sName))
                {
                    iHandle = intHandle;
                    return GeneralCodes.OK;
                }
            }
            // On a miss, the in/out handle is overwritten with INVALID_HANDLE, so a caller loop
            // cannot continue from the old position.
            iHandle = AppletHelper.INVALID_HANDLE;
            return GeneralCodes.AppletItemNotFoundInCollection;
        }

        #endregion

        #region OBJECT

        public GeneralCodes GetObjectDataTypeInfo(int iHandle, out string sClassList, out DataTypeId enmDataTypeId, out int iDataLength, out FormatId enmFormatId, out string sEnumRef)
        {
            sClassList = string.Empty;
            enmDataTypeId = DataTypeId.Unsigned;
            iDataLength = 0;
            enmFormatId = FormatId.DECIMAL_T;
            sEnumRef = string.Empty;
            try
            {
                XmlElement objElement = GetEntry(iHandle, "OBJECT");
                // The entry's name is returned in the class-list output.
                sClassList = objElement.GetAttribute("name");
                // Enum.Parse is case sensitive here, so "unsigned" or an unknown type name throws
                // and the method returns FAILED.
                enmDataTypeId = (DataTypeId)Enum.Parse(typeof(DataTypeId), objElement.GetAttribute("type"));
                iDataLength = (int)GetNumber(objElement, "length", 0);
                sEnumRef = GetText(objElement, "enumeration", string.Empty);
                // An enumeration reference forces the ENUMERATION format and the format attribute
                // is ignored. Without a reference, format defaults to DECIMAL_T.
                if (sEnumRef.Length > 0)
                    enmFormatId = FormatId.ENUMERATION;
                else
                    enmFormatId = (FormatId)Enum.Parse(typeof(FormatId), GetText(objElement, "format", "DECIMAL_T"));
                return GeneralCodes.OK;
            }
            catch (Exception objException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Error, "GetObjectDataTypeInfo- " + objException.Message);
                return GeneralCodes.FAILED;
            }
        }

        public GeneralCodes GetObjectDataRest(int iHandle, out Flags enmFlags, out double dMin, out double dMax, out string sFormat, out string[] sArrEnumText, out string sEnumValRef)
        {
            enmFlags = 0;
            dMin = 0;
            dMax = 0;
            sFormat = string.Empty;
            sArrEnumText = new string[0];
            sEnumValRef = string.Empty;
            try
            {
                XmlElement objElement = GetEntry(iHandle, "OBJECT");
                string strAccess = GetText(objElement, "access", string.Empty);
                int intFlags = 0;
                // Read adds bit 1 and write adds bit 2, so an access string holding both
                // characters gives 3, and a missing access attribute gives 0.
                if (strAccess.Contains(AppletHelper.READCHARSTRING))
                    intFlags |= 1;
                if (strAccess.Contains(AppletHelper.WRITECHARSTRING))
                    intFlags |= 2;
                enmFlags = (Flags)intFlags;
                // The range comes from min, max or the type's bit length, as in GetLimits.
                GetRange(objElement, out dMin, out dMax);
                sFormat = GetText(objElement, "display", string.Empty);
                sEnumValRef = GetText(objElement, "enumeration", string.Empty);
                if (sEnumValRef.Length > 0)
                {
                    int intEnumHandle;
                    string strName;
                    Dictionary<int, string> dictEnumText;
                    // An enumeration name with no matching ENUMERATION entry returns
                    // AppletItemNotFoundInCollection, with the range and flags already set.
                    if (GetEntryHandleByName("ENUMERATION", sEnumValRef, out intEnumHandle) != GeneralCodes.OK)
                        return GeneralCodes.AppletItemNotFoundInCollection;
                    GetEnumerationData(intEnumHandle, out strName, out dictEnumText);
                    // Only the texts are passed on; the numeric values of the enumeration are
                    // dropped.
                    sArrEnumText = new List<string>(dictEnumText.Values).ToArray();
                }
                return GeneralCodes.OK;
            }
            catch (Exception objException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Error, "GetObjectDataRest- " + objException.Message);
                return GeneralCodes.FAILED;
            }
        }

        //limits: a set of allowed values ("values"), bounds held by other items (limit="current") or a plain range (min, max, step)
        public GeneralCodes GetObjectDataLimits(int iHandle, out Limit enmLimit, out double dMin, out double dMax, out double dIncr, out int iMin, out int iMax, out int iIncr,
                                                out int[] iArrGxLimit, out double[] dArrGxLimit, out bool bLimitComp, out uint uiMin, out uint uiMax, out uint uiIncr, out uint[] uiArrGxLimit)
        {
            enmLimit = Limit.value_LIMIT;
            dMin = dMax = dIncr = 0;
            iMin = iMax = iIncr = 0;
            uiMin = uiMax = uiIncr = 0;
            iArrGxLimit = new int[0];
            dArrGxLimit = new double[0];
            uiArrGxLimit = new uint[0];
            bLimitComp = false;
            try
            {
                XmlElement objElement = GetEntry(iHandle, "OBJECT");
                GetRange(objElement, out dMin, out dMax);
                dIncr = GetNumber(objElement, "step", 0);
                // Clamps the bounds into the int range before casting. A 32-bit Unsigned with max
                // 4294967295 gives iMax = int.MaxValue.
                iMin = (int)Math.Max(dMin, int.MinValue);
                iMax = (int)Math.Min(dMax, int.MaxValue);
                iIncr = (int)dIncr;
                // Negative bounds become 0 for the unsigned outputs. Example: Integer of length 16
                // gives uiMin 0 and uiMax 32767.
                uiMin = (uint)Math.Max(dMin, 0);
                uiMax = (uint)Math.Max(dMax, 0);
                uiIncr = (uint)Math.Max(dIncr, 0);
                // A values list wins over limit="current". The range outputs are filled in every
                // case, whichever kind of limit is reported.
                if (objElement.HasAttribute("values"))
                {
                    enmLimit = Limit.ARRAY_LIMIT;
                    string[] strArrValues = objElement.GetAttribute("values").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    iArrGxLimit = new int[strArrValues.Length];
                    dArrGxLimit = new double[strArrValues.Length];
                    uiArrGxLimit = new uint[strArrValues.Length];
                    for (int intI = 0; intI < strArrValues.Length; intI++)
                    {
                        // Each blank-separated entry is parsed as a double and truncated toward
                        // zero for the int array, so "1 2.7 4" gives {1, 2, 4}.
                        dArrGxLimit[intI] = double.Parse(strArrValues[intI], CultureInfo.InvariantCulture);
                        iArrGxLimit[intI] = (int)dArrGxLimit[intI];
                        uiArrGxLimit[intI] = (uint)iArrGxLimit[intI];
                    }
                }
                else if (GetText(objElement, "limit", string.Empty) == "current")
                    enmLimit = Limit.CURRENT_LIMIT;
                return GeneralCodes.OK;
            }
            catch (Exception objException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Error, "GetObjectDataLimits- " + objException.Message);
                return GeneralCodes.FAILED;
            }
        }

        //the default ("default"): a number, a text, a date yyyy-MM-dd, true/false or hex bytes, as the type asks
        public GeneralCodes GetObjectDataDefault(int iHandle, out int iDefault, out string sDefault, out double dDefault, out byte[] bytArrDefault, out bool bDefault, out byte[] bytArrRetVal, out uint uiDefault)
        {
            iDefault = 0;
            sDefault = string.Empty;
            dDefault = 0;
            bytArrDefault = new byte[0];
            bDefault = false;
            bytArrRetVal = new byte[] { 0, 1, 1 };
            uiDefault = 0;
            try
            {
                XmlElement objElement = GetEntry(iHandle, "OBJECT");
                // The raw default text is always returned, whatever the type; types without a case
                // below get nothing else.
                sDefault = GetText(objElement, "default", string.Empty);
                switch ((DataTypeId)Enum.Parse(typeof(DataTypeId), objElement.GetAttribute("type")))
                {
                    case DataTypeId.Float:
                    case DataTypeId.Double:
                        dDefault = GetNumber(objElement, "default", 0);
                        break;
                    case DataTypeId.Integer:
                    case DataTypeId.Unsigned:
                        dDefault = GetNumber(objElement, "default", 0);
                        // The text is parsed as a double and then truncated, so default="12.9"
                        // gives 12 in both iDefault and uiDefault.
                        iDefault = (int)dDefault;
                        uiDefault = (uint)dDefault;
                        break;
                    case DataTypeId.Bcd:
                        // The numeric default is converted by DTGHelper.ConvertUIntToBcd, and the
                        // same result is copied into iDefault.
                        DTGHelper.ConvertUIntToBcd((uint)GetNumber(objElement, "default", 0), out uiDefault);
                        iDefault = (int)uiDefault;
                        break;
                    case DataTypeId.PackedString:
                        bytArrDefault = DTGHelper.ConvertStringToPCA(sDefault);
                        break;
                    case DataTypeId.HartDate:
                        // An empty default keeps the initial three bytes in bytArrRetVal.
                        if (sDefault.Length > 0)
                        {
                            DateTime objDate = DateTime.ParseExact(sDefault, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                            // The year is stored as an offset from 1900, followed by month and
                            // day, one byte each. The text must match yyyy-MM-dd exactly, or
                            // ParseExact throws and the method returns FAILED.
                            bytArrRetVal = new byte[] { (byte)(objDate.Year - 1900), (byte)objDate.Month, (byte)objDate.Day };
                        }
                        break;
                    case DataTypeId.Boolean:
                        // Only the exact lowercase text "true" gives true.
                        bDefault = sDefault == "true";
                        break;
                    case DataTypeId.Octets:
                        // Bytes are written in hex and separated by blanks, so "0A FF" gives {10,
                        // 255}. A byte token longer than two digits overflows and the method
                        // returns FAILED.
                        string[] strArrBytes = sDefault.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        bytArrDefault = new byte[strArrBytes.Length];
                        for (int intI = 0; intI < strArrBytes.Length; intI++)
                            bytArrDefault[intI] = byte.Parse(strArrBytes[intI], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        break;
                }
                return GeneralCodes.OK;
            }
            catch (Exception objException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Error, "GetObjectDataDefault- " + objException.Message);
                return GeneralCodes.FAILED;
            }
        }

        #endregion

        #region ENUMERATION

        public void GetEnumerationData(int iHandle, out string sName, out Dictionary<int, string> dictEnumText)
        {
            // Throws for a wrong handle instead of returning a code; GetObjectDataRest calls this
            // inside its own try block.
            XmlElement objElement = GetEntry(iHandle, "ENUMERATION");
            sName = objElement.GetAttribute("name");
            dictEnumText = new Dictionary<int, string>();
            // GetElementsByTagName finds VALUE elements at any depth. When two VALUE elements
            // share a number, the later text wins.
            foreach (XmlElement objValue in objElement.GetElementsByTagName("VALUE"))
                dictEnumText[int.Parse(objValue.GetAttribute("value"), CultureInfo.InvariantCulture)] = objValue.GetAttribute("text");
        }

        #endregion

        #region RECORD and SEQUENCE

        //the fields of a record's REQUEST or RESPONSE: an object or a constant, its byte and bit offset and its byte order
        private static List<RecordStructureField> GetFields(XmlElement objRecord, string sPart)
        {
            List<RecordStructureField> lstFields = new List<RecordStructureField>();
            // Searches all descendants, so several REQUEST or RESPONSE elements are merged into
            // one list in document order.
            foreach (XmlElement objPart in objRecord.GetElementsByTagName(sPart))
            {
                foreach (XmlElement objField in objPart.GetElementsByTagName("FIELD"))
                {
                    RecordStructureField objStructureField = new RecordStructureField();
                    // A field without an object attribute gets a null identifier and stands for
                    // its constant.
                    objStructureField.strObjectIdentifier = GetText(objField, "object", null);
                    objStructureField.intObjectConst = (int)GetNumber(objField, "const", 0);
                    objStructureField.intByteOffset = (int)GetNumber(objField, "byte", 0);
                    objStructureField.intBitOffset = (int)GetNumber(objField, "bit", 0);
                    // Only "LH" sets 1. A missing endian attribute or any other text, HL included,
                    // gives 0.
                    objStructureField.intEndian = GetText(objField, "endian", "HL") == "LH" ? 1 : 0;
                    lstFields.Add(objStructureField);
                }
            }
            return lstFields;
        }

        //a record: type, read request telegram (iArrRead), write request telegram (iArrWrite), request fields (lstRequestFields) and response fields (lstResponseFields)
        public GeneralCodes GetRecordData(int iHandle, out RecordTypeId enmRecordType, out string sRecordName, out int iAttrLength, out int[] iArrReadOverride, out int[] iArrRead, out int[] iArrReadTail,
                                          out int[] iArrWriteOverride, out int[] iArrWrite, out int[] iArrWriteTail, out List<RecordStructureField> lstFieldsOverride, out List<RecordStructureField> lstRequestFields, out List<RecordStructureField> lstResponseFields)
        {
            enmRecordType = RecordTypeId.SIMPLE;
            sRecordName = string.Empty;
            iAttrLength = 0;
            // All six arrays start as the same empty array. Only the read and write telegrams are
            // replaced below, so the override and tail outputs stay empty.
            iArrReadOverride = iArrRead = iArrReadTail = iArrWriteOverride = iArrWrite = iArrWriteTail = new int[0];
            lstFieldsOverride = new List<RecordStructureField>();
            lstRequestFields = new List<RecordStructureField>();
            lstResponseFields = new List<RecordStructureField>();
            try
            {
                XmlElement objElement = GetEntry(iHandle, "RECORD");
                sRecordName = objElement.GetAttribute("name");
                // A type name that is not a RecordTypeId member throws and returns FAILED.
                enmRecordType = (RecordTypeId)Enum.Parse(typeof(RecordTypeId), GetText(objElement, "type", "SIMPLE"));
                iArrRead = GetNumbers(GetText(objElement, "read", string.Empty));
                iArrWrite = GetNumbers(GetText(objElement, "write", string.Empty));
                lstRequestFields = GetFields(objElement, "REQUEST");
                lstResponseFields = GetFields(objElement, "RESPONSE");
                // Counts the fields of both parts; 2 request fields and 3 response fields give 5.
                iAttrLength = lstRequestFields.Count + lstResponseFields.Count;
                return GeneralCodes.OK;
            }
            catch (Exception objException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Error, "GetRecordData- " + objException.Message);
                return GeneralCodes.FAILED;
            }
        }

        /// <summary>
        /// Reduces GetRecordData to a simpler shape: the read telegram goes to iArr1, the write
        /// telegram to iArr2, the response fields to lstStructureField and the field count to
        /// iNumberOfCP, while iArr3 stays empty.
        /// </summary>
        public GeneralCodes GetStaticRecordData(int iHandle, out string sRecordName, out int iNumberOfCP, out int[] iArr1, out int[] iArr2, out int[] iArr3, out List<RecordStructureField> lstStructureField)
        {
            RecordTypeId enmRecordType;
            int[] intArrUnused;
            List<RecordStructureField> lstRequest;
            iArr3 = new int[0];
            // The remaining outputs are collected into throwaway locals and dropped.
            return GetRecordData(iHandle, out enmRecordType, out sRecordName, out iNumberOfCP, out intArrUnused, out iArr1, out intArrUnused, out intArrUnused,
                                 out iArr2, out intArrUnused, out lstRequest, out lstRequest, out lstStructureField);
        }

        //a sequence: its name, read or write, and the names of its records in order
        public GeneralCodes GetSequenceData(int iHandle, out string sSequenceName, out SequenceType enmSequenceType, out string[] sArrRecordNames)
        {
            sSequenceName = string.Empty;
            enmSequenceType = SequenceType.Read;
            sArrRecordNames = new string[0];
            try
            {
                XmlElement objElement = GetEntry(iHandle, "SEQUENCE");
                sSequenceName = objElement.GetAttribute("name");
                // Only the exact text "write" makes a write sequence; a missing or any other type
                // is read.
                enmSequenceType = GetText(objElement, "type", "read") == "write" ? SequenceType.Write : SequenceType.Read;
                List<string> lstNames = new List<string>();
                // These RECORD elements sit inside the SEQUENCE, so they are not top-level
                // entries. Only their names are taken, in document order; SequenceC later looks
                // them up by name.
                foreach (XmlElement objRecord in objElement.GetElementsByTagName("RECORD"))
                    lstNames.Add(objRecord.GetAttribute("name"));
                sArrRecordNames = lstNames.ToArray();
                return GeneralCodes.OK;
            }
            catch (Exception objException)
            {
                AppletHelper.objDTGDebuggerHelper.DTGDebugMessage(strComponentName, Severity.Error, "GetSequenceData- " + objException.Message);
                return GeneralCodes.FAILED;
            }
        }

        #endregion
    }

    /// <summary>
    /// One field of a record's request or response: an object name or a constant, where it stands and its byte order
    /// </summary>
    internal class RecordStructureField
    {
        /// <summary>
        /// Null when the field stands for a constant instead of an object.
        /// </summary>
        internal string strObjectIdentifier;
        /// <summary>
        /// Defaults to 0 when the field has no const attribute.
        /// </summary>
        internal int intObjectConst;
        internal int intByteOffset;
        internal int intBitOffset;
        internal int intEndian;         // > 0: least significant byte first
    }
}
