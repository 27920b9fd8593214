using System;
using System.Globalization;
using System.Text;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// Telegram and conversion helpers: bit fields of HART telegrams (one byte an int element, bit offset 0 = most
    /// significant bit of element 0), BCD, packed ASCII, number texts and the escaped text form of the database
    /// </summary>
    internal static class DTGHelper
    {
        /// <summary>
        /// Copies iBitCount bits, one by one from the first, from iArrSource to iArrDest; the other bits of iArrDest stay unchanged
        /// </summary>
        internal static GeneralCodes BitsCopy(int[] iArrSource, int iBitCount, ref int[] iArrDest, int iSourceBitOffset, int iDestBitOffset)
        {
            if (iArrSource == null || iArrDest == null || iBitCount < 0 || iSourceBitOffset < 0 || iDestBitOffset < 0
                || (long)iSourceBitOffset + iBitCount > 8L * iArrSource.Length || (long)iDestBitOffset + iBitCount > 8L * iArrDest.Length)
            {
                return GeneralCodes.INVALID_ARGUMENT_LENGTH;
            }
            for (int intI = 0; intI < iBitCount; intI++)
            {
                int intSrcBit = iSourceBitOffset + intI;
                int intDstBit = iDestBitOffset + intI;
                int intMask = 1 << (7 - (intDstBit & 7));
                if (((iArrSource[intSrcBit >> 3] >> (7 - (intSrcBit & 7))) & 1) != 0)
                    iArrDest[intDstBit >> 3] |= intMask;
                else
                    iArrDest[intDstBit >> 3] &= ~intMask;
            }
            return GeneralCodes.OK;
        }

        /// <summary>
        /// Writes the low iBitLen bits (1..64) of ulValue into the field at iBitOffset, most significant bit first;
        /// with bEndianLH the bytes of the value go least significant first (iBitLen then a multiple of 8)
        /// </summary>
        private static GeneralCodes ValueToTel(ulong ulValue, int iBitLen, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset)
        {
            if (iBitLen < 1 || iBitLen > 64 || (bEndianLH && iBitLen % 8 != 0))
                return GeneralCodes.INVALID_ARGUMENT_LENGTH;
            int[] iArrValue = new int[8];
            for (int intI = 0; intI < 8; intI++)
            {
                iArrValue[intI] = (int)((ulValue >> (bEndianLH ? 8 * intI : 56 - 8 * intI)) & 0xFF);
            }
            return BitsCopy(iArrValue, iBitLen, ref iArrTelegram, bEndianLH ? 0 : 64 - iBitLen, iBitOffset);
        }

        /// <summary>
        /// Reads the field of iBitLen bits (1..64) at iBitOffset as an unsigned value; the inverse of ValueToTel
        /// </summary>
        private static GeneralCodes ValueFromTel(ref ulong ulValue, int iBitLen, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset)
        {
            if (iBitLen < 1 || iBitLen > 64 || (bEndianLH && iBitLen % 8 != 0))
                return GeneralCodes.INVALID_ARGUMENT_LENGTH;
            int[] iArrValue = new int[8];
            GeneralCodes enmRetVal = BitsCopy(iArrTelegram, iBitLen, ref iArrValue, iBitOffset, bEndianLH ? 0 : 64 - iBitLen);
            if (enmRetVal != GeneralCodes.OK)
                return enmRetVal;
            ulong ulResult = 0;
            for (int intI = 0; intI < 8; intI++)
            {
                ulResult |= (ulong)iArrValue[intI] << (bEndianLH ? 8 * intI : 56 - 8 * intI);
            }
            ulValue = ulResult;
            return GeneralCodes.OK;
        }

        /// <summary>
        /// Writes the low iBitLen bits (1..32) of iValue into the telegram at iBitOffset (HART order, or bytes LH)
        /// </summary>
        internal static GeneralCodes LongToTel(int iValue, int iBitLen, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset)
        {
            if (iBitLen > 32)
                return GeneralCodes.INVALID_ARGUMENT_LENGTH;
            return ValueToTel((uint)iValue, iBitLen, bEndianLH, ref iArrTelegram, iBitOffset);
        }

        /// <summary>
        /// Reads the field of iBitLen bits (1..64) at iBitOffset as an unsigned (zero-extended) value
        /// </summary>
        internal static GeneralCodes LongFromTel(ref long lValue, int iBitLen, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset)
        {
            ulong ulValue = 0;
            GeneralCodes enmRetVal = ValueFromTel(ref ulValue, iBitLen, bEndianLH, ref iArrTelegram, iBitOffset);
            if (enmRetVal == GeneralCodes.OK)
                lValue = (long)ulValue;
            return enmRetVal;
        }

        /// <summary>
        /// Reads an IEEE 754 single (32 bits) at iBitOffset, big-endian unless bEndianLH
        /// </summary>
        internal static GeneralCodes FloatFromTel(ref float fValue, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset)
        {
            ulong ulValue = 0;
            GeneralCodes enmRetVal = ValueFromTel(ref ulValue, 32, bEndianLH, ref iArrTelegram, iBitOffset);
            if (enmRetVal == GeneralCodes.OK)
                fValue = BitConverter.Int32BitsToSingle((int)(uint)ulValue);
            return enmRetVal;
        }

        /// <summary>
        /// Reads an IEEE 754 double (64 bits) at iBitOffset, big-endian unless bEndianLH
        /// </summary>
        internal static GeneralCodes DoubleFromTel(ref double dValue, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset)
        {
            ulong ulValue = 0;
            GeneralCodes enmRetVal = ValueFromTel(ref ulValue, 64, bEndianLH, ref iArrTelegram, iBitOffset);
            if (enmRetVal == GeneralCodes.OK)
                dValue = BitConverter.Int64BitsToDouble((long)ulValue);
            return enmRetVal;
        }

        /// <summary>
        /// Writes the low iBitLen bits (1..64) of the bit pattern lValue (a double's bits) into the telegram at iBitOffset
        /// </summary>
        internal static GeneralCodes DoubleToTel2(long lValue, int iBitLen, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset)
        {
            return ValueToTel((ulong)lValue, iBitLen, bEndianLH, ref iArrTelegram, iBitOffset);
        }

        /// <summary>
        /// Writes each char of sValue as one ASCII byte (above 127 becomes '?') at iBitOffset
        /// </summary>
        internal static GeneralCodes StringToTel(string sValue, ref int[] iArrTelegram, int iBitOffset)
        {
            if (sValue == null)
                return GeneralCodes.INVALID_ARGUMENT_LENGTH;
            int[] iArrChars = new int[sValue.Length];
            for (int intI = 0; intI < sValue.Length; intI++)
            {
                iArrChars[intI] = sValue[intI] > 127 ? '?' : sValue[intI];
            }
            return BitsCopy(iArrChars, 8 * iArrChars.Length, ref iArrTelegram, 0, iBitOffset);
        }

        /// <summary>
        /// Reads iBitLen / 8 bytes at iBitOffset as chars (NUL chars are kept)
        /// </summary>
        internal static GeneralCodes StringFromTel(ref string sValue, int iBitLen, ref int[] iArrTelegram, int iBitOffset)
        {
            if (iBitLen < 0 || iArrTelegram == null || iBitLen / 8 > iArrTelegram.Length)
                return GeneralCodes.INVALID_ARGUMENT_LENGTH;
            int[] iArrChars = new int[iBitLen / 8];
            GeneralCodes enmRetVal = BitsCopy(iArrTelegram, 8 * iArrChars.Length, ref iArrChars, iBitOffset, 0);
            if (enmRetVal == GeneralCodes.OK)
            {
                char[] chrArr = new char[iArrChars.Length];
                for (int intI = 0; intI < chrArr.Length; intI++)
                {
                    chrArr[intI] = (char)iArrChars[intI];
                }
                sValue = new string(chrArr);
            }
            return enmRetVal;
        }

        /// <summary>
        /// Converts each element to a byte (low 8 bits); null gives an empty array
        /// </summary>
        internal static byte[] IntArrToByteArr(int[] iArr)
        {
            byte[] bytArr = new byte[iArr == null ? 0 : iArr.Length];
            for (int intI = 0; intI < bytArr.Length; intI++)
            {
                bytArr[intI] = (byte)(iArr[intI] & 0xFF);
            }
            return bytArr;
        }

        /// <summary>
        /// Converts each byte to an int element; null gives an empty array
        /// </summary>
        internal static int[] ByteArrToIntArr(byte[] bytArr)
        {
            int[] iArr = new int[bytArr == null ? 0 : bytArr.Length];
            for (int intI = 0; intI < iArr.Length; intI++)
            {
                iArr[intI] = bytArr[intI];
            }
            return iArr;
        }

        /// <summary>
        /// Converts packed BCD (one decimal digit a nibble, 0x1234 -> 1234); a nibble above 9 is INVALID_CONVERSION (value 0)
        /// </summary>
        internal static GeneralCodes ConvertBcdToUInt(uint uiBcd, out uint uiValue)
        {
            uint uintResult = 0;
            uiValue = 0;
            for (int intShift = 28; intShift >= 0; intShift -= 4)
            {
                uint uintDigit = (uiBcd >> intShift) & 0xF;
                if (uintDigit > 9)
                    return GeneralCodes.INVALID_CONVERSION;
                uintResult = uintResult * 10 + uintDigit;
            }
            uiValue = uintResult;
            return GeneralCodes.OK;
        }

        /// <summary>
        /// Converts a value (at most 99999999, else VALUE_OVERFLOW) to packed BCD
        /// </summary>
        internal static GeneralCodes ConvertUIntToBcd(uint uiValue, out uint uiBcd)
        {
            uiBcd = 0;
            if (uiValue > 99999999)
                return GeneralCodes.VALUE_OVERFLOW;
            uint uintRest = uiValue;
            for (int intShift = 0; uintRest > 0; intShift += 4)
            {
                uiBcd |= (uintRest % 10) << intShift;
                uintRest /= 10;
            }
            return GeneralCodes.OK;
        }

        /// <summary>
        /// Encodes text as HART packed ASCII (upper case, 6 bits a char, most significant bit first; other chars become '?')
        /// </summary>
        internal static byte[] ConvertStringToPCA(string sValue)
        {
            if (sValue == null)
                return new byte[0];
            int[] iArrPca = new int[(sValue.Length * 6 + 7) / 8];
            for (int intI = 0; intI < sValue.Length; intI++)
            {
                char chrC = char.ToUpperInvariant(sValue[intI]);
                if (chrC < 0x20 || chrC > 0x5F)
                    chrC = '?';
                ValueToTel((ulong)(chrC & 0x3F), 6, false, ref iArrPca, 6 * intI);
            }
            return IntArrToByteArr(iArrPca);
        }

        /// <summary>
        /// Decodes HART packed ASCII: bytes * 8 / 6 chars; null gives an empty string
        /// </summary>
        internal static string ConvertPCAToString(byte[] bytArr)
        {
            if (bytArr == null)
                return string.Empty;
            int[] iArrPca = ByteArrToIntArr(bytArr);
            char[] chrArr = new char[bytArr.Length * 8 / 6];
            ulong ulCode = 0;
            for (int intI = 0; intI < chrArr.Length; intI++)
            {
                ValueFromTel(ref ulCode, 6, false, ref iArrPca, 6 * intI);
                chrArr[intI] = (char)(ulCode < 0x20 ? ulCode + 0x40 : ulCode);
            }
            return new string(chrArr);
        }

        /// <summary>
        /// Converts a trimmed text: "0x" hexadecimal, "0b" binary (up to 32 digits, taken as the int's bits), else a decimal
        /// integer of the culture with an optional sign; no number or out of range is INVALID_CONVERSION (value unchanged)
        /// </summary>
        internal static GeneralCodes ConvertStringToLong(string sValue, CultureInfo objCulture, ref int iValue)
        {
            if (sValue == null)
                return GeneralCodes.INVALID_CONVERSION;
            string strValue = sValue.Trim();
            if (strValue.StartsWith(AppletHelper.HEXPREFIX, StringComparison.OrdinalIgnoreCase)
                || strValue.StartsWith(AppletHelper.BINPREFIX, StringComparison.OrdinalIgnoreCase))
            {
                uint uintValue = 0;
                GeneralCodes enmRetVal = ConvertStringToUint(strValue, objCulture, ref uintValue);
                if (enmRetVal == GeneralCodes.OK)
                    iValue = (int)uintValue;
                return enmRetVal;
            }
            int intValue;
            if (!int.TryParse(strValue, NumberStyles.AllowLeadingSign, objCulture ?? CultureInfo.InvariantCulture, out intValue))
                return GeneralCodes.INVALID_CONVERSION;
            iValue = intValue;
            return GeneralCodes.OK;
        }

        /// <summary>
        /// ConvertStringToLong in the invariant culture
        /// </summary>
        internal static GeneralCodes ConvertStringToLong(string sValue, ref int iValue)
        {
            return ConvertStringToLong(sValue, CultureInfo.InvariantCulture, ref iValue);
        }

        /// <summary>
        /// Converts a trimmed text: "0x" hexadecimal, "0b" binary, else decimal digits; no number or out of range is INVALID_CONVERSION
        /// </summary>
        internal static GeneralCodes ConvertStringToUint(string sValue, CultureInfo objCulture, ref uint uiValue)
        {
            if (sValue == null)
                return GeneralCodes.INVALID_CONVERSION;
            string strValue = sValue.Trim();
            NumberStyles enmStyle = NumberStyles.None;
            if (strValue.StartsWith(AppletHelper.HEXPREFIX, StringComparison.OrdinalIgnoreCase))
                enmStyle = NumberStyles.AllowHexSpecifier;
            else if (strValue.StartsWith(AppletHelper.BINPREFIX, StringComparison.OrdinalIgnoreCase))
                enmStyle = NumberStyles.AllowBinarySpecifier;
            if (enmStyle != NumberStyles.None)
                strValue = strValue.Substring(2);
            uint uintValue;
            if (!uint.TryParse(strValue, enmStyle, objCulture ?? CultureInfo.InvariantCulture, out uintValue))
                return GeneralCodes.INVALID_CONVERSION;
            uiValue = uintValue;
            return GeneralCodes.OK;
        }

        /// <summary>
        /// The binary digits of iValue without prefix (32 digits for a negative value)
        /// </summary>
        internal static string FncLongToBinString(int iValue)
        {
            return Convert.ToString(iValue, 2);
        }

        /// <summary>
        /// Escapes text for the database: printable ASCII except '\' stays, any other char becomes '\' and 4 upper-case hex digits
        /// </summary>
        internal static GeneralCodes ConvertStringToAsciiIntern(string sValue, ref string sAscii)
        {
            if (sValue == null)
                return GeneralCodes.INVALID_CONVERSION;
            StringBuilder objBuilder = new StringBuilder(sValue.Length);
            foreach (char chrC in sValue)
            {
                if (chrC >= 0x20 && chrC <= 0x7E && chrC != '\\')
                    objBuilder.Append(chrC);
                else
                    objBuilder.Append('\\').Append(((int)chrC).ToString("X4", CultureInfo.InvariantCulture));
            }
            sAscii = objBuilder.ToString();
            return GeneralCodes.OK;
        }

        /// <summary>
        /// Reverses ConvertStringToAsciiIntern; a '\' not followed by 4 hex digits is INVALID_CONVERSION
        /// </summary>
        internal static GeneralCodes ConvertAsciiToStringIntern(string sAscii, ref string sValue)
        {
            if (sAscii == null)
                return GeneralCodes.INVALID_CONVERSION;
            StringBuilder objBuilder = new StringBuilder(sAscii.Length);
            for (int intI = 0; intI < sAscii.Length; intI++)
            {
                int intCode;
                if (sAscii[intI] != '\\')
                {
                    objBuilder.Append(sAscii[intI]);
                }
                else if (intI + 4 < sAscii.Length
                    && int.TryParse(sAscii.AsSpan(intI + 1, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out intCode))
                {
                    objBuilder.Append((char)intCode);
                    intI += 4;
                }
                else
                {
                    return GeneralCodes.INVALID_CONVERSION;
                }
            }
            sValue = objBuilder.ToString();
            return GeneralCodes.OK;
        }

        /// <summary>
        /// Escapes octets (taken as chars 0..255) for the database like ConvertStringToAsciiIntern
        /// </summary>
        internal static GeneralCodes ConvertOctetsToAsciiIntern(byte[] bytArr, ref string sAscii)
        {
            if (bytArr == null)
                return GeneralCodes.INVALID_CONVERSION;
            char[] chrArr = new char[bytArr.Length];
            for (int intI = 0; intI < bytArr.Length; intI++)
            {
                chrArr[intI] = (char)bytArr[intI];
            }
            return ConvertStringToAsciiIntern(new string(chrArr), ref sAscii);
        }

        /// <summary>
        /// Reverses ConvertOctetsToAsciiIntern; a char above 255 is INVALID_CONVERSION
        /// </summary>
        internal static GeneralCodes ConvertAsciiToOctetsIntern(string sAscii, ref byte[] bytArr)
        {
            string strValue = null;
            GeneralCodes enmRetVal = ConvertAsciiToStringIntern(sAscii, ref strValue);
            if (enmRetVal != GeneralCodes.OK)
                return enmRetVal;
            byte[] bytResult = new byte[strValue.Length];
            for (int intI = 0; intI < strValue.Length; intI++)
            {
                if (strValue[intI] > 255)
                    return GeneralCodes.INVALID_CONVERSION;
                bytResult[intI] = (byte)strValue[intI];
            }
            bytArr = bytResult;
            return GeneralCodes.OK;
        }

        /// <summary>
        /// Formats a HART date (year - 1900, month, day): "yyyy-MM-dd" for the database, else the culture's short date;
        /// not 3 bytes or no valid date gives string.Empty
        /// </summary>
        internal static string HartDateToBasicDate(byte[] bytArr, bool bDataBase, CultureInfo objCulture)
        {
            if (bytArr == null || bytArr.Length != 3)
                return string.Empty;
            int intYear = 1900 + bytArr[AppletHelper.HARTDATE_YEAR_IDX];
            int intMonth = bytArr[AppletHelper.HARTDATE_MONTH_IDX];
            int intDay = bytArr[AppletHelper.HARTDATE_DAY_IDX];
            if (intMonth < 1 || intMonth > 12 || intDay < 1 || intDay > DateTime.DaysInMonth(intYear, intMonth))
                return string.Empty;
            DateTime dtDate = new DateTime(intYear, intMonth, intDay);
            try
            {
                if (bDataBase)
                    return dtDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                return dtDate.ToString("d", objCulture ?? CultureInfo.InvariantCulture);
            }
            catch (ArgumentOutOfRangeException)
            {
                return string.Empty;   //date outside the range of the culture's calendar
            }
        }
    }
}
