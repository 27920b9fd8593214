// Stand-in for the communication server (CServer) and the HART device behind it: the device's identity,
// polling address and data per command number come from a plain text file; every request is answered
// through the client's ICServerResponse before the request call returns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DRAVEVIO.DTM500.Library;

namespace DRAVEVIO.DTM500.Stubs
{
    /// <summary>
    /// A communication server with one HART device, loaded from a device data file
    /// </summary>
    public class DeviceServer : ICServerRequest
    {
        private const int CONST_NOT_IMPLEMENTED = 64;     // HART "command not implemented"
        private const int CONST_IDENTITY_MISMATCH = 1;

        private readonly List<string> lstIdentityKeys = new List<string>();
        private readonly List<string> lstIdentityValues = new List<string>();
        private readonly Dictionary<int, int[]> dictReadData = new Dictionary<int, int[]>();
        private readonly Dictionary<int, int> dictWriteTarget = new Dictionary<int, int>();
        private ICServerResponse objResponse;
        private int intAddress;
        private int intLastTransAction;
        private bool bConnected;

        /// <summary>
        /// Loads the device from sDataFile (identity, address, read and write commands)
        /// </summary>
        public DeviceServer(string sDataFile)
        {
            foreach (string strRawLine in File.ReadAllLines(sDataFile))
            {
                int intComment = strRawLine.IndexOf('#');
                string strLine = intComment >= 0 ? strRawLine.Substring(0, intComment) : strRawLine;
                string[] strArrParts = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (strArrParts.Length == 0)
                    continue;
                switch (strArrParts[0])
                {
                    case "identity":
                        lstIdentityKeys.Add(strArrParts[1]);
                        lstIdentityValues.Add(strArrParts[2]);
                        break;
                    case "address":
                        intAddress = ParseDecimal(strArrParts[1]);
                        break;
                    case "read":
                        int[] intArrData = new int[strArrParts.Length - 2];
                        for (int intIndex = 0; intIndex < intArrData.Length; intIndex++)
                            intArrData[intIndex] = int.Parse(strArrParts[intIndex + 2], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        dictReadData[ParseDecimal(strArrParts[1])] = intArrData;
                        break;
                    case "write":
                        dictWriteTarget[ParseDecimal(strArrParts[1])] = ParseDecimal(strArrParts[2]);
                        break;
                    default:
                        throw new FormatException(sDataFile + ": unknown entry '" + strRawLine + "'");
                }
            }
        }

        public GeneralCodes AddClient(ICServerResponse objResponse, ref string[] sArrKeyParamList)
        {
            this.objResponse = objResponse;
            sArrKeyParamList = lstIdentityKeys.ToArray();
            return GeneralCodes.S_OK;
        }

        /// <summary>
        /// Forgets the client (and so its connection)
        /// </summary>
        public GeneralCodes RemoveClient()
        {
            objResponse = null;
            bConnected = false;
            return GeneralCodes.S_OK;
        }

        /// <summary>
        /// Connects only when sArrKeyParamValues equal the device's identity values; an empty sAddress means the device's own address
        /// </summary>
        public GeneralCodes ConnectRequest(string sAddress, string[] sArrKeyParamValues)
        {
            if (objResponse == null)
                return GeneralCodes.E_FAIL;
            string[] strArrIdentity = lstIdentityValues.ToArray();
            bConnected = sArrKeyParamValues != null && sArrKeyParamValues.Length == strArrIdentity.Length;
            for (int intIndex = 0; bConnected && intIndex < strArrIdentity.Length; intIndex++)
                bConnected = string.Equals(sArrKeyParamValues[intIndex], strArrIdentity[intIndex], StringComparison.Ordinal);
            string strAddress = string.IsNullOrEmpty(sAddress?.Trim('\0')) ? intAddress.ToString(CultureInfo.InvariantCulture) : sAddress;
            int[] intArrResp = new int[0];
            objResponse.ConnectResponse(strAddress, strArrIdentity, ref intArrResp, bConnected ? (int)GeneralCodes.S_OK : CONST_IDENTITY_MISMATCH);
            return GeneralCodes.S_OK;
        }

        public GeneralCodes DisConnectRequest()
        {
            bConnected = false;
            objResponse?.DisConnectResponse();
            return GeneralCodes.S_OK;
        }

        /// <summary>
        /// Nothing is queued: every request is answered at once
        /// </summary>
        public GeneralCodes FlushCServerQueue()
        {
            return GeneralCodes.S_OK;
        }

        /// <summary>
        /// The device takes the next polling address and reports it
        /// </summary>
        public GeneralCodes MenuSetBusAddr()
        {
            intAddress = (intAddress + 1) % 64;
            objResponse?.SetAddressInfo(intAddress.ToString(CultureInfo.InvariantCulture));
            return GeneralCodes.S_OK;
        }

        /// <summary>
        /// Answers the read command iArrTelegram[0] with its data, or with 64 when the device does not know it
        /// </summary>
        public GeneralCodes ReadIORequest(ref int[] iArrTelegram, ref int iTransActionNumber)
        {
            if (!bConnected)
                return GeneralCodes.E_FAIL;
            iTransActionNumber = ++intLastTransAction;
            int[] intArrData;
            bool bKnown = dictReadData.TryGetValue(iArrTelegram[0], out intArrData);
            int intResult = bKnown ? 0 : CONST_NOT_IMPLEMENTED;
            int[] intArrResp = new int[] { intResult, 0 };
            int[] intArrCopy = bKnown ? (int[])intArrData.Clone() : new int[0];
            objResponse.ReadResponse(iTransActionNumber, intResult, 2, ref intArrResp, (byte)intArrCopy.Length, ref intArrCopy);
            return GeneralCodes.S_OK;
        }

        /// <summary>
        /// Stores the data of the write command iArrTelegram[0] (from element 1 on) into the read command it changes, from byte 0 on
        /// </summary>
        public GeneralCodes WriteIORequest(ref int[] iArrTelegram, ref int iTransActionNumber)
        {
            if (!bConnected)
                return GeneralCodes.E_FAIL;
            iTransActionNumber = ++intLastTransAction;
            int intReadCommand;
            bool bKnown = dictWriteTarget.TryGetValue(iArrTelegram[0], out intReadCommand);
            if (bKnown)
            {
                int[] intArrData;
                if (!dictReadData.TryGetValue(intReadCommand, out intArrData))
                    intArrData = new int[0];
                if (intArrData.Length < iArrTelegram.Length - 1)
                    Array.Resize(ref intArrData, iArrTelegram.Length - 1);
                Array.Copy(iArrTelegram, 1, intArrData, 0, iArrTelegram.Length - 1);
                dictReadData[intReadCommand] = intArrData;
            }
            int intResult = bKnown ? 0 : CONST_NOT_IMPLEMENTED;
            int[] intArrResp = new int[] { intResult, 0 };
            objResponse.WriteResponse(iTransActionNumber, intResult, 2, ref intArrResp);
            return GeneralCodes.S_OK;
        }

        private static int ParseDecimal(string sText)
        {
            return int.Parse(sText, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
