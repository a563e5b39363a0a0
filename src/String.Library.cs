/*
 * Static helpers convert between text, bytes and numbers. Byte arrays become printable text or
 * uppercase hex, hex text becomes byte arrays, and digit strings become unsigned integers or
 * packed byte lists. The parsers share CharToHex for digit values. StringToByte and StringToShort
 * narrow the result of the 32-bit StringToNumber. No state is kept between calls, and bad input is
 * reported as a false return, a null, a message string or an exception, depending on the method.
 */
namespace Gartelix {
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Holds only static methods; the private constructor stops instances being made outside the
    /// class.
    /// </summary>
    internal class StringLibrary {
        private StringLibrary() {
            // prevent instantiation of class
        }

        /// <summary>
        /// Null, empty and one-character strings come back unchanged; longer ones are copied into a
        /// char array and reversed one UTF-16 code unit at a time, so "abc" gives "cba".
        /// </summary>
        public static string Reverse(string sz) {
            if (string.IsNullOrEmpty(sz) || sz.Length == 1) return sz;

            char[] buffer = sz.ToCharArray();
            Array.Reverse(buffer);
            return new string(buffer);
        }

        /// <summary>
        /// Each byte becomes one character: 0x20 through 0x7E map to their ASCII character, LF and
        /// CR both become '\r', and every other byte becomes '*'. The loop stops at index
        /// s32_length rather than after s32_length bytes, so start 2 with length 5 reads indices 2,
        /// 3 and 4. The default Int32.MaxValue leaves the array length as the only bound.
        /// </summary>
        public static string BytesToString(byte[] ba_byteList, int s32_start = 0, int s32_length = Int32.MaxValue) {
            StringBuilder sb_return = new StringBuilder();
            for (int index = s32_start; index < ba_byteList.Length && index < s32_length; index++) {
                if (ba_byteList[index] >= 0x20 && ba_byteList[index] <= 0x7E) {
                    sb_return.Append(Convert.ToChar(ba_byteList[index]));
                } else {
                    switch (ba_byteList[index]) {
                        case 0x0A:
                        case 0x0D:
                            sb_return.Append('\r');
                            break;
                        default:
                            sb_return.Append('*');
                            break;
                    }
                }
            }
            return (sb_return.ToString());
        }

        /// <summary>
        /// Splits on every occurrence of the separator, drops empty pieces and appends the
        /// separator to each remaining piece, the last one included, so "a;b;;c" on ";" gives "a;",
        /// "b;", "c;". A null separator returns null before the source is touched; a null source
        /// throws at Split.
        /// </summary>
        public static string[] BreakStringsAt(string str_source, string str_toBreakOn, Boolean flg_removeEmptyStrings) {
            StringBuilder sb_buffer = new StringBuilder();
            List<string> strings = new List<string>();
            if (str_toBreakOn == null) {
                return null;
            }

            string[] str_tokens = str_source.Split(new string[] { str_toBreakOn },  StringSplitOptions.RemoveEmptyEntries);
            foreach (string str_buf in str_tokens) {
                sb_buffer.Append(str_buf);
                sb_buffer.Append(str_toBreakOn);
                strings.Add(sb_buffer.ToString());
                sb_buffer.Remove(0, sb_buffer.Length);
            }

            return strings.ToArray();
        }

        /// <summary>
        /// Accepts printable ASCII 0x20 through 0x7E plus CR, LF and tab; ByteArrayToString keeps
        /// exactly the bytes this accepts.
        /// </summary>
        public static bool IsAscii(char s8_char) {
            if ((s8_char >= 0x20) && (s8_char <= 0x7E)) {
                return true;
            } else if (s8_char == '\r' || s8_char == '\n') {
                return true;
            } else if (s8_char == '\t') {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Parses with the 32-bit StringToNumber and keeps only the low 8 bits in the default
        /// unchecked context, so "1FF" in base 16 (511) gives 0xFF. On failure the output is 0.
        /// </summary>
        public static bool StringToByte(string str_value, out byte u8_value, byte u8_base) {
            UInt32 u32_value = 0;
            if (StringToNumber(str_value, out u32_value, u8_base)) {
                u8_value = (byte)u32_value;
                return true;
            } else {
                u8_value = 0;
                return false;
            }
        }

        /// <summary>
        /// Same as StringToByte but keeps the low 16 bits, so "10000" in base 16 (65536) gives 0.
        /// </summary>
        public static bool StringToShort(string str_value, out ushort u16_value, byte u8_base) {
            UInt32 u32_value = 0;
            if (StringToNumber(str_value, out u32_value, u8_base)) {
                u16_value = (ushort)u32_value;
                return true;
            } else {
                u16_value = 0;
                return false;
            }
        }

        /// <summary>
        /// For each character 0-9, A-F or a-f, whatever the base, the total becomes total * base +
        /// digit, so "A" in base 10 gives 10. A space, '+', '-', 'x' or 'X' resets the total to
        /// zero, so only digits after the last such character count: "0x1F" in base 16 steps
        /// through 0, 0, 1, 31. Any other character returns false with the partial total left in
        /// the out value. An empty string returns true with 0, and overflow wraps.
        /// </summary>
        public static Boolean StringToNumber(string str_value, out UInt32 u32_value, byte u8_base) {
            u32_value = 0;

            // A '-' anywhere makes every digit subtract instead of add, giving a two's-complement
            // result: in "-5" base 10, the '-' resets to 0, then 0 * 10 - 5 wraps to 0xFFFFFFFB.
            Boolean flg_negativeBit = false;
            if (str_value.Contains("-")) {
                flg_negativeBit = true;
            }

            foreach (char c in str_value) {
                switch (c) {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'd':
                    case 'e':
                    case 'f':
                        u32_value *= u8_base;
                        if (flg_negativeBit) {
                            u32_value -= CharToHex(c);
                        } else {
                            u32_value += CharToHex(c);
                        }
                        break;
                    case ' ':
                    case '+':
                    case '-':
                    case 'x':
                    case 'X':
                        u32_value = 0;
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rules as the 32-bit overload with a 64-bit total, so "-1" gives 0xFFFFFFFFFFFFFFFF.
        /// </summary>
        public static Boolean StringToNumber(string str_value, out UInt64 u64_value, byte u8_base) {
            u64_value = 0;

            Boolean flg_negativeBit = false;
            if (str_value.Contains("-")) {
                flg_negativeBit = true;
            }

            foreach (char c in str_value) {
                switch (c) {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'd':
                    case 'e':
                    case 'f':
                        u64_value *= u8_base;
                        if (flg_negativeBit) {
                            u64_value -= CharToHex(c);
                        } else {
                            u64_value += CharToHex(c);
                        }
                        break;
                    case ' ':
                    case '+':
                    case '-':
                    case 'x':
                    case 'X':
                        u64_value = 0;
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The casts turn negative bounds into huge unsigned values, which the other overload
        /// treats as out of range: a start of -1 falls back to 0, and a stop of -1 means the array
        /// length.
        /// </summary>
        public static string ByteArrayToHex(byte[] ba_buffer, int s32_start, int s32_stop) {
            return ByteArrayToHex(ba_buffer, (uint)s32_start, (uint)s32_stop);
        }

        /// <summary>
        /// Writes bytes from start up to but not including stop, as two uppercase hex digits each.
        /// A start at or past the end falls back to 0, and a stop of 0 or past the end means the
        /// array length, so { 0x0A, 0xFF } with 0 and 0 gives "0AFF". A null buffer returns null.
        /// </summary>
        public static string ByteArrayToHex(byte[] ba_buffer, UInt32 u32_start, UInt32 u32_stop) {
            UInt32 actualStart = u32_start;
            UInt32 actualStop = u32_stop;

            if (ba_buffer != null) {
                if (u32_start >= ba_buffer.Length) {
                    actualStart = 0;
                }

                if ((u32_stop == 0) || (u32_stop > ba_buffer.Length)) {
                    actualStop = (UInt32)ba_buffer.Length;
                }

                // The capacity is taken from the clamped range.
                StringBuilder returnString = new StringBuilder((int)(actualStop - actualStart) * 2);

                for (UInt32 u32_index = actualStart; u32_index < actualStop; u32_index++) {
                    returnString.Append(ba_buffer[u32_index].ToString("X2"));
                }
                return returnString.ToString();
            }
            return null;
        }

        /// <summary>
        /// Keeps bytes that IsAscii accepts and silently skips 0x00. At the first other byte it
        /// returns a message naming that index instead of text: { 0x41, 0x00, 0x42 } gives "AB",
        /// while { 0x41, 0x80 } gives "Cant Convert, check byte [1]".
        /// </summary>
        public static string ByteArrayToString(byte[] ba_array) {
            StringBuilder returnString = new StringBuilder(ba_array.Length);
            for (int i = 0; i < ba_array.Length; i++) {
                if (IsAscii((char)ba_array[i]))  {
                    returnString.Append((char)ba_array[i]);
                } else {
                    if (ba_array[i] != 0x00) {
                        return "Cant Convert, check byte [" + i + "]";
                    }
                }
            }
            return returnString.ToString();
        }

        /// <summary>
        /// Packs hex digits two per byte, high nibble first. CR, LF, space, 'x' and 'X' are skipped
        /// without breaking a pair, so "1F 2A" and "1 F2A" both give { 0x1F, 0x2A }. Any other
        /// character sets the output to null and returns false.
        /// </summary>
        public static bool HexToByteArray(string str_inputHexString, out byte[] ba_toReturn) {
            byte u8_returnData = 0;
            byte u8_byteCounter = 0;
            List<byte> bytes = new List<byte>();
            // Only lowercase "0x" is removed. In "0X1F" the '0' still counts as a digit and the
            // 'X' is skipped, so the digits 0, 1 and F give { 0x01, 0xF0 }.
            string str_value = str_inputHexString.Replace("0x", null);

            for (int index = 0; index < str_value.Length; index++) {
                switch (str_value[index]) {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'd':
                    case 'e':
                    case 'f':
                        // The accumulator already holds the previous digit shifted up, so ORing in
                        // the second digit completes the byte. For "1F", '1' leaves 0x01 and then
                        // 0x10 after the shift; 'F' makes 0x1F, which is stored on the odd
                        // counter, and the shift that follows leaves 0 for the next pair.
                        u8_returnData |= CharToHex(str_value[index]);
                        if ((u8_byteCounter & 0x01) == 0x01) {
                            bytes.Add(u8_returnData);
                            u8_returnData = 0;
                        }
                        u8_returnData <<= 4;
                        u8_byteCounter++;
                        break;

                    case '\r':
                    case '\n':
                    case ' ':
                    case 'X':
                    case 'x':
                        break;
                    default:
                        ba_toReturn = null;
                        return false;
                }
            }

            // A lone trailing digit sits in the high nibble and is added here, so "1F3" gives {
            // 0x1F, 0x30 }. A lone trailing '0' leaves 0, so "1F0" gives only { 0x1F }.
            if (u8_returnData != 0) {
                bytes.Add(u8_returnData);
            }

            ba_toReturn = bytes.ToArray();

            return true;
        }

        /// <summary>
        /// Each UTF-16 char is cast to a byte, which keeps only its low 8 bits in the default
        /// unchecked context.
        /// </summary>
        public static List<byte> StringToBytes(string str_toConvert) {
            List<byte> list = new List<byte>();
            foreach (char c in str_toConvert) {
                list.Add((byte)c);
            }

            return list;
        }

        /// <summary>
        /// Removes spaces, then packs each pair of digits into one byte as two nibbles: base 10
        /// "1234" gives { 0x12, 0x34 }, and base 16 "1F" gives { 0x1F }. A base other than 10 or 16
        /// throws on the first digit, but an empty or all-space string returns an empty list for
        /// any base.
        /// </summary>
        public static List<byte> StringToNumberList(string str_toConvert, byte u8_base) {
            byte u8_returnData = 0;
            String str_digits = str_toConvert.Replace(" ", "");
            List<byte> list = new List<byte>(str_toConvert.Length);

            for (int index = 0; index < str_digits.Length; index++) {
                switch (u8_base) {
                    case 10:
                        u8_returnData |= CharToDec(str_digits[index]);
                        break;
                    case 16:
                        u8_returnData |= CharToHex(str_digits[index]);
                        break;
                    default:
                        throw new Exception("Unknown Base Type [" + u8_base + "]");
                }
                // Pairing follows the index in the space-free string: even indexes shift their
                // digit into the high nibble, and odd indexes complete and store the byte. A final
                // unpaired digit stays in the accumulator and is dropped, so "123" gives only {
                // 0x12 }.
                if ((index & 0x01) == 0x01) {
                    list.Add(u8_returnData);
                    u8_returnData = 0;
                } else {
                    u8_returnData <<= 4;
                }
            }

            return list;
        }

        /// <summary>
        /// Maps 0-9, A-F and a-f to 0 through 15 and throws for anything else. StringToNumber and
        /// HexToByteArray call it only for characters their own switches already matched, so the
        /// throw is reached only through StringToNumberList.
        /// </summary>
        public static byte CharToHex(char s8_value) {
            byte u8_returnData = 0;
            switch (s8_value) {
                case '0':
                    u8_returnData |= 0;
                    break;
                case '1':
                    u8_returnData |= 1;
                    break;
                case '2':
                    u8_returnData |= 2;
                    break;
                case '3':
                    u8_returnData |= 3;
                    break;
                case '4':
                    u8_returnData |= 4;
                    break;
                case '5':
                    u8_returnData |= 5;
                    break;
                case '6':
                    u8_returnData |= 6;
                    break;
                case '7':
                    u8_returnData |= 7;
                    break;
                case '8':
                    u8_returnData |= 8;
                    break;
                case '9':
                    u8_returnData |= 9;
                    break;
                case 'A':
                case 'a':
                    u8_returnData |= 10;
                    break;
                case 'B':
                case 'b':
                    u8_returnData |= 11;
                    break;
                case 'C':
                case 'c':
                    u8_returnData |= 12;
                    break;
                case 'D':
                case 'd':
                    u8_returnData |= 13;
                    break;
                case 'E':
                case 'e':
                    u8_returnData |= 14;
                    break;
                case 'F':
                case 'f':
                    u8_returnData |= 15;
                    break;
                default:
                    throw new Exception("The value [" + s8_value + "] is not a VALID Number in base [16]");
            }
            return u8_returnData;
        }

        /// <summary>
        /// Maps '0' through '9' to 0 through 9 and throws for anything else, hex letters included,
        /// which is how StringToNumberList rejects "1A" in base 10.
        /// </summary>
        public static byte CharToDec(char s8_value) {
            byte u8_returnData = 0;
            switch (s8_value) {
                case '0':
                    u8_returnData |= 0;
                    break;
                case '1':
                    u8_returnData |= 1;
                    break;
                case '2':
                    u8_returnData |= 2;
                    break;
                case '3':
                    u8_returnData |= 3;
                    break;
                case '4':
                    u8_returnData |= 4;
                    break;
                case '5':
                    u8_returnData |= 5;
                    break;
                case '6':
                    u8_returnData |= 6;
                    break;
                case '7':
                    u8_returnData |= 7;
                    break;
                case '8':
                    u8_returnData |= 8;
                    break;
                case '9':
                    u8_returnData |= 9;
                    break;
                default:
                    throw new Exception("The value [" + s8_value + "] is not a VALID Number in base [10]");
            }
            return u8_returnData;
        }
    }
}
