using System;
using System.Globalization;

namespace DRAVEVIO.DTM500.Library
{
    /// <summary>
    /// Telegram and conversion helpers (placeholder until issue #3)
    /// </summary>
    internal static class DTGHelper
    {
        internal static GeneralCodes BitsCopy(int[] iArrSource, int iBitCount, ref int[] iArrDest, int iSourceBitOffset, int iDestBitOffset) { return GeneralCodes.FAILED; }
        internal static GeneralCodes LongToTel(int iValue, int iBitLen, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset) { return GeneralCodes.FAILED; }
        internal static GeneralCodes LongFromTel(ref long lValue, int iBitLen, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset) { return GeneralCodes.FAILED; }
        internal static GeneralCodes FloatFromTel(ref float fValue, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset) { return GeneralCodes.FAILED; }
        internal static GeneralCodes DoubleFromTel(ref double dValue, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset) { return GeneralCodes.FAILED; }
        internal static GeneralCodes DoubleToTel2(long lValue, int iBitLen, bool bEndianLH, ref int[] iArrTelegram, int iBitOffset) { return GeneralCodes.FAILED; }
        internal static GeneralCodes StringToTel(string sValue, ref int[] iArrTelegram, int iBitOffset) { return GeneralCodes.FAILED; }
        internal static GeneralCodes StringFromTel(ref string sValue, int iBitLen, ref int[] iArrTelegram, int iBitOffset) { return GeneralCodes.FAILED; }
        internal static byte[] IntArrToByteArr(int[] iArr) { return new byte[0]; }
        internal static int[] ByteArrToIntArr(byte[] bytArr) { return new int[0]; }
        internal static GeneralCodes ConvertBcdToUInt(uint uiBcd, out uint uiValue) { uiValue = 0; return GeneralCodes.FAILED; }
        internal static GeneralCodes ConvertUIntToBcd(uint uiValue, out uint uiBcd) { uiBcd = 0; return GeneralCodes.FAILED; }
        internal static byte[] ConvertStringToPCA(string sValue) { return new byte[0]; }
        internal static string ConvertPCAToString(byte[] bytArr) { return string.Empty; }
        internal static GeneralCodes ConvertStringToLong(string sValue, CultureInfo objCulture, ref int iValue) { return GeneralCodes.FAILED; }
        internal static GeneralCodes ConvertStringToLong(string sValue, ref int iValue) { return GeneralCodes.FAILED; }
        internal static GeneralCodes ConvertStringToUint(string sValue, CultureInfo objCulture, ref uint uiValue) { return GeneralCodes.FAILED; }
        internal static string FncLongToBinString(int iValue) { return string.Empty; }
        internal static GeneralCodes ConvertStringToAsciiIntern(string sValue, ref string sAscii) { return GeneralCodes.FAILED; }
        internal static GeneralCodes ConvertAsciiToStringIntern(string sAscii, ref string sValue) { return GeneralCodes.FAILED; }
        internal static GeneralCodes ConvertOctetsToAsciiIntern(byte[] bytArr, ref string sAscii) { return GeneralCodes.FAILED; }
        internal static GeneralCodes ConvertAsciiToOctetsIntern(string sAscii, ref byte[] bytArr) { return GeneralCodes.FAILED; }
        internal static string HartDateToBasicDate(byte[] bytArr, bool bDataBase, CultureInfo objCulture) { return string.Empty; }
    }
}
