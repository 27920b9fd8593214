/*
 * Checks DTGHelper's conversions between values and HART telegram bytes, BCD, packed ASCII, number
 * text, the escaped text of the instance data set, and HART dates. A telegram is an int array with
 * one byte per element, and bit offsets count from the top bit of element 0, as the expected
 * arrays show. Most cases write a value and read it back, so each To/From pair must stay
 * symmetric. Failure cases check the returned GeneralCodes and, where asserted, that the output is
 * left as it was.
 */
using System;
using System.Globalization;
using DRAVEVIO.DTM500.Library;
using Xunit;

namespace DTM500.Library.Tests
{
    public class DTGHelperTests
    {
        /// <summary>
        /// Each row gives value, bit length, LH order, bit offset and the telegram expected after
        /// writing into FF 00 FF 00. At offset 4, 0xABC in 12 bits keeps the upper nibble F of byte
        /// 0 and gives FA BC; LH turns 0x1234 into 34 12.
        /// </summary>
        [Theory]
        [InlineData(0x1234, 16, false, 0, new int[] { 0x12, 0x34, 0xFF, 0x00 })]
        [InlineData(0x1234, 16, true, 0, new int[] { 0x34, 0x12, 0xFF, 0x00 })]
        [InlineData(0xABC, 12, false, 4, new int[] { 0xFA, 0xBC, 0xFF, 0x00 })]
        [InlineData(-1, 8, false, 8, new int[] { 0xFF, 0xFF, 0xFF, 0x00 })]
        [InlineData(0x11223344, 32, true, 0, new int[] { 0x44, 0x33, 0x22, 0x11 })]
        public void LongFieldHasHartLayoutAndReadsBackUnsigned(int iValue, int iBitLen, bool bEndianLH, int iBitOffset, int[] iArrExpected)
        {
            int[] iArrTel = { 0xFF, 0x00, 0xFF, 0x00 };
            long lRead = 0;

            Assert.Equal(GeneralCodes.OK, DTGHelper.LongToTel(iValue, iBitLen, bEndianLH, ref iArrTel, iBitOffset));
            Assert.Equal(iArrExpected, iArrTel);
            Assert.Equal(GeneralCodes.OK, DTGHelper.LongFromTel(ref lRead, iBitLen, bEndianLH, ref iArrTel, iBitOffset));
            // Read-back is unsigned and masked to the field, so -1 written in 8 bits reads as 255.
            Assert.Equal((long)((uint)iValue & ((1UL << iBitLen) - 1)), lRead);
        }

        [Fact]
        public void FloatAndDoubleDecodeTheIeeeBitsInBothByteOrders()
        {
            int[] iArrTel = new int[9];
            float fRead = 0;
            double dRead = 0;

            // -12.5f has the IEEE bits 0xC1480000; written HL at bit offset 8, they fill elements
            // 1 to 4 as C1 48 00 00.
            DTGHelper.LongToTel(BitConverter.SingleToInt32Bits(-12.5f), 32, false, ref iArrTel, 8);
            Assert.Equal(new int[] { 0x00, 0xC1, 0x48, 0x00, 0x00, 0, 0, 0, 0 }, iArrTel);
            Assert.Equal(GeneralCodes.OK, DTGHelper.FloatFromTel(ref fRead, false, ref iArrTel, 8));
            Assert.Equal(-12.5f, fRead);

            // Math.PI = 0x400921FB54442D18, LH puts the low byte first
            Assert.Equal(GeneralCodes.OK, DTGHelper.DoubleToTel2(BitConverter.DoubleToInt64Bits(Math.PI), 64, true, ref iArrTel, 8));
            // With LH and offset 8, the low byte 0x18 lands in element 1 and the high byte 0x40 in
            // element 8.
            Assert.Equal(0x18, iArrTel[1]);
            Assert.Equal(0x40, iArrTel[8]);
            Assert.Equal(GeneralCodes.OK, DTGHelper.DoubleFromTel(ref dRead, true, ref iArrTel, 8));
            Assert.Equal(Math.PI, dRead);
        }

        [Fact]
        public void StringInTelegramIsAsciiBytesAndKeepsNul()
        {
            int[] iArrTel = new int[4];
            string sRead = null;

            // The characters are 8-bit values written from bit 4, so each one straddles two
            // elements: 'A' = 0x41 gives 04 1., and ä, outside ASCII, is written as '?' = 0x3F,
            // giving .3 F0.
            Assert.Equal(GeneralCodes.OK, DTGHelper.StringToTel("A\0\u00E4", ref iArrTel, 4));
            Assert.Equal(new int[] { 0x04, 0x10, 0x03, 0xF0 }, iArrTel);
            // 24 bits give three characters, and the NUL stays inside the string instead of ending
            // it.
            Assert.Equal(GeneralCodes.OK, DTGHelper.StringFromTel(ref sRead, 24, ref iArrTel, 4));
            Assert.Equal("A\0?", sRead);
        }

        [Fact]
        public void TelegramRangeErrorsLeaveTheTelegramUnchanged()
        {
            int[] iArrTel = { 0x11, 0x22 };

            // Both calls must fail with INVALID_ARGUMENT_LENGTH before any byte is written, since
            // the telegram is compared unchanged afterwards.
            Assert.Equal(GeneralCodes.INVALID_ARGUMENT_LENGTH, DTGHelper.BitsCopy(new int[] { 0xFF, 0xFF }, 12, ref iArrTel, 0, 5));
            Assert.Equal(GeneralCodes.INVALID_ARGUMENT_LENGTH, DTGHelper.LongToTel(0xFFF, 12, true, ref iArrTel, 0));
            Assert.Equal(new int[] { 0x11, 0x22 }, iArrTel);
        }

        [Fact]
        public void BcdPacksOneDecimalDigitPerNibble()
        {
            // One decimal digit goes in each nibble, so 12345678 becomes 0x12345678 and 0x00098765
            // reads as 98765.
            Assert.Equal(GeneralCodes.OK, DTGHelper.ConvertUIntToBcd(12345678, out uint uintBcd));
            Assert.Equal(0x12345678u, uintBcd);
            Assert.Equal(GeneralCodes.OK, DTGHelper.ConvertBcdToUInt(0x00098765, out uint uintValue));
            Assert.Equal(98765u, uintValue);
        }

        [Fact]
        public void BcdRejectsNibbleAboveNineAndTooLargeValue()
        {
            // Nibble A of 0x12A4 is not a decimal digit, and the out value is then 0. 100000000
            // has nine digits, one more than a uint's eight nibbles hold.
            Assert.Equal(GeneralCodes.INVALID_CONVERSION, DTGHelper.ConvertBcdToUInt(0x12A4, out uint uintValue));
            Assert.Equal(0u, uintValue);
            Assert.Equal(GeneralCodes.VALUE_OVERFLOW, DTGHelper.ConvertUIntToBcd(100000000, out uint _));
        }

        [Fact]
        public void PackedAsciiPutsFourCharsInThreeBytes()
        {
            // Each character keeps its low six bits, so A B C D become 1 2 3 4, packed as 000001
            // 000010 000011 000100 = 04 20 C4.
            Assert.Equal(new byte[] { 0x04, 0x20, 0xC4 }, DTGHelper.ConvertStringToPCA("ABCD"));

            // Eight characters take 48 bits, six bytes; lower case comes back upper case and ä
            // comes back as '?'.
            byte[] bytPca = DTGHelper.ConvertStringToPCA("tag-01 \u00E4");
            Assert.Equal(6, bytPca.Length);
            Assert.Equal("TAG-01 ?", DTGHelper.ConvertPCAToString(bytPca));
        }

        /// <summary>
        /// Spaces and a 0x or 0b prefix in either case are accepted. A 32-bit binary pattern is
        /// two's complement (…1010 = -6), and on INVALID_CONVERSION the ref value keeps its 7.
        /// </summary>
        [Theory]
        [InlineData(" 0X1F ", GeneralCodes.OK, 31)]
        [InlineData("0b11111111111111111111111111111010", GeneralCodes.OK, -6)]
        [InlineData("-42", GeneralCodes.OK, -42)]
        [InlineData("12a", GeneralCodes.INVALID_CONVERSION, 7)]
        [InlineData("2147483648", GeneralCodes.INVALID_CONVERSION, 7)]
        public void NumberTextHonoursPrefixAndRejectsGarbage(string sText, GeneralCodes enmExpected, int iExpected)
        {
            int intValue = 7;

            Assert.Equal(enmExpected, DTGHelper.ConvertStringToLong(sText, ref intValue));
            Assert.Equal(iExpected, intValue);
        }

        [Fact]
        public void DatabaseTextEscapesTabBackslashNulAndNonAscii()
        {
            string sOriginal = "a\tb\u00E4\\c\0";
            string sAscii = null;
            string sBack = null;
            byte[] bytBack = null;

            Assert.Equal(GeneralCodes.OK, DTGHelper.ConvertStringToAsciiIntern(sOriginal, ref sAscii));
            // Tab, non-ASCII, backslash and NUL become a backslash and four hex digits. This keeps
            // the tab out of the text, since InstanceDataStore splits each line at its first tab.
            Assert.Equal("a\\0009b\\00E4\\005Cc\\0000", sAscii);
            Assert.DoesNotContain("\t", sAscii);
            Assert.Equal(GeneralCodes.OK, DTGHelper.ConvertAsciiToStringIntern(sAscii, ref sBack));
            Assert.Equal(sOriginal, sBack);

            // 0x09 gives \0009 and 0xFF gives \00FF, while 0x41 stays 'A'.
            Assert.Equal(GeneralCodes.OK, DTGHelper.ConvertOctetsToAsciiIntern(new byte[] { 0x41, 0x09, 0xFF }, ref sAscii));
            Assert.Equal("A\\0009\\00FF", sAscii);
            Assert.Equal(GeneralCodes.OK, DTGHelper.ConvertAsciiToOctetsIntern(sAscii, ref bytBack));
            Assert.Equal(new byte[] { 0x41, 0x09, 0xFF }, bytBack);
        }

        [Fact]
        public void BrokenEscapeIsInvalidConversion()
        {
            string sValue = "unchanged";
            byte[] bytValue = null;

            // An escape needs four hex digits, so \12 fails and leaves the ref value as it was.
            // \20AC is complete, but its value is above 0xFF, which an octet cannot hold.
            Assert.Equal(GeneralCodes.INVALID_CONVERSION, DTGHelper.ConvertAsciiToStringIntern("ab\\12", ref sValue));
            Assert.Equal("unchanged", sValue);
            Assert.Equal(GeneralCodes.INVALID_CONVERSION, DTGHelper.ConvertAsciiToOctetsIntern("\\20AC", ref bytValue));
        }

        [Fact]
        public void HartDateFormatsForDatabaseAndCultureOrGivesEmpty()
        {
            CultureInfo objCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            objCulture.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";

            // 124 is 2024, a leap year, so 29 February is valid. true gives yyyy-MM-dd, and false
            // uses the culture's short date pattern. 2023 has no 29 February and two bytes are
            // incomplete; both give empty text.
            Assert.Equal("2024-02-29", DTGHelper.HartDateToBasicDate(new byte[] { 124, 2, 29 }, true, objCulture));
            Assert.Equal("29.02.2024", DTGHelper.HartDateToBasicDate(new byte[] { 124, 2, 29 }, false, objCulture));
            Assert.Equal(string.Empty, DTGHelper.HartDateToBasicDate(new byte[] { 123, 2, 29 }, true, objCulture));
            Assert.Equal(string.Empty, DTGHelper.HartDateToBasicDate(new byte[] { 124, 2 }, true, objCulture));
        }
    }
}
