namespace Gartelix.Embedded
{
    using System.Collections.Generic;
    using Gartelix.Logging;

    internal static class utilities
    {
        /// <summary>
        /// Algorithm to calculate the 16bit checksum as defined in MicroChip App Note AN730
        /// The default values can be changed to do normal calculations
        /// </summary>
        /// <param name="ba_data"></param>
        /// <param name="u32_start"></param>
        /// <param name="u32_end"></param>
        /// <param name="flg_isBigEndian"></param>
        /// <returns></returns>
        public static ushort Checksum16(byte[] ba_data, uint u32_start = 0x00, uint u32_end = uint.MaxValue, bool flg_isBigEndian = true)
        {
            // Both running values are ushort, so the sum wraps modulo 65536.
            ushort u16_retVal = 0;
            ushort u16_worker = 0;

            // Figure out where our end is
            if( u32_end == uint.MaxValue )
            {   // Flush
                // The default end is the whole array.
                u32_end = (uint)ba_data.Length;
            }

            // We need to ensure we are an even value
            u32_end &= 0xFFFFFFFE;

            // Only whole pairs are summed: the second read at i+1 stays below the end and inside the
            // array, so with an odd start the byte left over at the end is left out, as the last
            // byte of an odd length is.
            for (uint i = u32_start; (i + 1 < ba_data.Length) && (i + 1 < u32_end); i++)
            {   // Setup our 16bit
                if( flg_isBigEndian == false )
                {
                    u16_worker = ba_data[i];
                    i++;
                    u16_worker += (ushort)(ba_data[i] << 8);
                }
                else
                {
                    // Big-endian pairs give 0x12,0x34 -> 0x1234. Little-endian pairs give 0x3412.
                    u16_worker = (ushort)( ba_data[i] << 8 );
                    i++;
                    u16_worker += ba_data[i];
                }

                // Increment our return value
                u16_retVal += u16_worker;
            }

            return u16_retVal;
        }   // public static ushort Checksum16(byte[] ba_data)

        /// <summary>
        /// Algorithm to calculate the 8bit checksum as the sum of all bytes truncated to 8 bits
        /// </summary>
        /// <param name="ba_data"></param>
        /// <returns></returns>
        public static ushort Checksum8(byte[] ba_data)
        {
            // The sum is kept in a byte, so it wraps modulo 256 even though the return type is
            // ushort. For example, 0xFF + 0x02 gives 0x01.
            byte u8_retVal = 0;

            for( int i = 0; i < ba_data.Length; i++ )
            {   // Stack items up
                u8_retVal += ba_data[i];
            }

            return u8_retVal;
        }   // public static ushort Checksum8(byte[] ba_data)

        /// <summary>
        /// Calculates the XModem CRC16 of the supplied data with a seed value of zero
        /// </summary>
        /// <param name="ba_data"></param>
        /// <returns></returns>
        public static ushort CalculateXModemCRC16(byte[] ba_data)
        {
            // The seed is zero and there is no final XOR. An empty array returns 0.
            ushort u16_retVal   = 0;    // Initialize our value as 0
            int i_bc = 0;

            // Loop through our data            
            for (i_bc = 0; i_bc < ba_data.Length; i_bc++)
            {   // Call our incremental calculation and pass it value back in
                u16_retVal = utilities.IncrementalXModemCRC16Calculation(u16_retVal, ba_data[i_bc]);
            }   // for (i_bc = 0; i_bc < ba_data.Length; i_bc++)

            // Return our value
            return u16_retVal;
        }   // public static ushort CalculateXModemCRC16(byte[] ba_data)

        /// <summary>
        /// Algorithm to calculate the Microchip defined XModem 16bit checksum (Microchip AppNote AN825)
        /// one byte at a time with the polynomial 0x1021.
        /// 
        /// You need to provide either
        ///   A) a previous CRC value and a current byte so you can calculate the new CRC with the current byte
        ///   or
        ///   B) a 0x00 for the previous value and the first byte in the stream.
        /// </summary>
        /// <param name="u16_existingCRCValue"></param>
        /// <param name="u8_byte"></param>
        /// <returns></returns>
        public static ushort IncrementalXModemCRC16Calculation(ushort u16_existingCRCValue, byte u8_byte)
        {   // Setup our loop counter
            int i_bc          = 0;
            ushort u16_retVal = u16_existingCRCValue;

            // XModem Protocol defines that we are only testing 8bits so we need to reprduce a U8 worth into u16
            // hmm shifting 8 because we are accumulating a U8 into a U16, redoing shifts since there is bleed through
            // so we take the input U8 and place it into an empty u16 ie xxxx_xxxx_0000_0000
            // The byte is shifted into the high half and XORed in. For example, 0x31 turns a CRC
            // of 0 into 0x3100 before the eight shift steps.
            u16_retVal = (ushort)(u16_retVal ^ (u8_byte << UtilityToolKits.defines.NUMBER_OF_BITS_IN_BYTE));

            for( i_bc = 0; i_bc < UtilityToolKits.defines.NUMBER_OF_BITS_IN_BYTE; i_bc++)
            {   // We are calculating a 16bit sum, we care about the lower 16bits
                    // hmm logically this tests if we have evaluated all 8bits in our u8
                    if((u16_retVal & 0x8000 )  != 0 )
                    {   // Hmm apply our crc polynomial
                        // Whenever the top bit is set before the shift, the polynomial is applied,
                        // which keeps the register at 16 bits.
                        u16_retVal = (ushort)((u16_retVal << 1) ^ 0x1021);
                    }
                    else
                    {   // no crc polynomial, plain old shifting
                        u16_retVal <<= 1;
                    }
            }       // for( i_bc = 0; i_bc < NUMBER_OF_BITS_IN_BYTE; i_bc++)

            return u16_retVal;
        }   // public static ushort IncrementalXModemCRC16Calculation(ushort u16_existingCRCValue, byte u8_byte)

        /// <summary>
        /// The bits are packed in list order into bytes. When flg_isLSB is true, the first bit goes
        /// to bit 0; otherwise the first bit goes to bit 7. A partial last byte is padded with zero
        /// bits.
        /// </summary>
        public static byte[] ConvertBitListToByteStream( List<bool> lst_bits, bool flg_isLSB )
        {   // Create our return value
            byte[] retVal;

            // Size up our return value
            if( lst_bits.Count % UtilityToolKits.defines.NUMBER_OF_BITS_IN_BYTE != 0 )
            {   // We extend to a full byte
                // Nine bits need two bytes, with the remainder filled by zeros.
                retVal = new byte[((lst_bits.Count / UtilityToolKits.defines.NUMBER_OF_BITS_IN_BYTE) + 1)];
            }
            else
            {   // Just size it up
                retVal = new byte[lst_bits.Count / UtilityToolKits.defines.NUMBER_OF_BITS_IN_BYTE];
            }

            // Setup to process our bits
            byte u8_start;
            if( flg_isLSB == true )
            {   // We start at 0
                u8_start = 0;
            }
            else
            {   // We start past the very last bit position
                u8_start = UtilityToolKits.defines.NUMBER_OF_BITS_IN_BYTE;
            }

            // Setup our loop counter
            uint u32_bc = 0;
            // An empty list gives an empty array.
            if( retVal.Length == 0 )
            {
                return retVal;
            }
            retVal[0]   = 0;
            for (int i = 0; i < lst_bits.Count; i++ )
            {
                if( flg_isLSB == true )
                {   // Check if we are done
                    if( u8_start > 7 )
                    {
                        u8_start = 0;
                        u32_bc++;
                        retVal[u32_bc] = 0;
                    }

                    if (lst_bits[i] == true)
                    {
                        retVal[u32_bc] = (byte)(retVal[u32_bc] | (1 << u8_start));    // Hmm since we are a bit stream we need to shift appropriately byte b[] = 0xc0 << 2;
                    }
                    u8_start++;
                }
                else
                {
                    // For MSB we work in reverse order ie from first pos to not
                    if (u8_start == 0)
                    {
                        // Starting at 8 means the first decrement gives bit 7 without moving to
                        // the next byte.
                        u8_start = UtilityToolKits.defines.NUMBER_OF_BITS_IN_BYTE;
                        u32_bc++;
                        retVal[u32_bc] = 0;
                    }

                    u8_start--;

                    if (lst_bits[i] == true)
                    {
                        retVal[u32_bc] = (byte)(retVal[u32_bc] | (1 << u8_start));    // Hmm since we are a bit stream we need to shift appropriately byte b[] = 0xc0 << 2;
                    }
                }
            }

            // Return the data
            return retVal;
        }   // public static byte[] ConvertBitListToByteStream( List<bool> lst_bits, bool flg_isLSB )
    
        /// <summary>
        /// This is the inverse of ConvertBitListToByteStream. Each byte always yields exactly 8
        /// bools, in bit order 0-7 or 7-0.
        /// </summary>
        public static List<bool> ConvertByteStreamToBitList(byte[] ba_data, bool flg_isLSB)
        {   // Our output
            List<bool> retVal = new List<bool>();
            byte u8_starter   = 0;

            if( flg_isLSB == true )
            {   // We are LSB format ie eval 0-7
                foreach( byte b_tmp in ba_data )
                {   
                    // Setup our value
                    u8_starter = 0;

                    // Refresh
                    while( u8_starter < UtilityToolKits.defines.NUMBER_OF_BITS_IN_BYTE )
                    {
                        if ((b_tmp & (1 << u8_starter)) == (1 << u8_starter))
                        {
                            retVal.Add(true);
                        }
                        else
                        {
                            retVal.Add(false);
                        }
                        // Always increment us
                        u8_starter++;
                    }
                }   // foreach( byte b_tmp in ba_data )
            }
            else
            {   // MSB eval 7-0
                foreach (byte b_tmp in ba_data)
                {   // Setup our value
                    u8_starter = UtilityToolKits.defines.NUMBER_OF_BITS_IN_BYTE;

                    // Refresh
                    do
                    {
                        u8_starter--;

                        if ((b_tmp & (1 << u8_starter)) == (1 << u8_starter))
                        {
                            retVal.Add(true);
                        }
                        else
                        {
                            retVal.Add(false);
                        }
                    } while (u8_starter > 0);
                }   // foreach( byte b_tmp in ba_data )
            }

            // Provide our return value
            return retVal;
        }   // public static List<bool> ConvertByteStreamToBitList(byte[] ba_data, bool flg_isLSB)


    }   // internal static class utilities
}   // namespace Gartelix.Embedded

namespace UtilityToolKits
{
    internal static class defines
    {
        public const byte NUMBER_OF_BITS_IN_BYTE = 8;
    }
}
