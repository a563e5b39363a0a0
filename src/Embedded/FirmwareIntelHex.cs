namespace Gartelix.Embedded
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Gartelix.Logging;

    /// <summary>
    /// The image is held as a flat byte list indexed by absolute address. Gaps below the data are
    /// filled with the erased value 0xFF.
    /// </summary>
    public class FirmwareIntelHex
    {   // Setup our entry list
        private List<byte>      lst_b_flashContents;
        private UInt32          u32_lowestAddress   = 0xFFFFFFFF;
        private UInt32          u32_highestAddress  = 0x00000000;

        /// <summary>
        /// Default constructor
        /// The public data needs to be setup and added to the list prior to calling Write
        /// </summary>
        public FirmwareIntelHex()
        {
            lst_b_flashContents = new List<byte>();
        }   // public FirmwareIntelHex()

        /// <summary>
        /// Parse's an Inteh Hex file from from File into live memory
        /// </summary>
        /// <param name="str_filename"></param>
        /// <returns></returns>
        public bool Parse(string str_filename)
        {
            // Check if our file exists
            if( File.Exists(str_filename) == false )
            {
                Log.Record("File [" + str_filename + "] does not exist");
                return false;
            }

            // Flush out the contents of the internals
            lst_b_flashContents.Clear();   
            this.u32_lowestAddress = UInt32.MaxValue;            
            this.u32_highestAddress = 0;

            // Call our inline parse file
            return InternalParseStrings(File.ReadAllLines(str_filename), 255);      
        }   // public bool Parse(string str_filename)

        public string GetAsBinaryFile(UInt32 u32_columns, string str_valueSeperator)
        {
            // Setup our return value
            UInt32 u32_column  = 1;
            // The column counter counts the values on the line, 1 for the first, and a break is
            // written after the u32_columns-th. The max address is one past the last byte, and an
            // empty image, whose min address is above its max, gives an empty string.
            UInt32 u32_address = this.GetMinAddress();
            StringBuilder sb_retVal = new StringBuilder();

            // Loop through the binary file until we get to our giant text string
            while( u32_address < GetMaxAddress() )
            {   // Append our data address out.
                sb_retVal.Append(this.lst_b_flashContents[(int)u32_address].ToString("X2"));
                
                // Check if we want to separate
                if (str_valueSeperator != null )
                {
                    sb_retVal.Append(str_valueSeperator);
                }
                
                // Check if we need a new line
                if (u32_column == u32_columns)
                {
                    u32_column = 1;
                    sb_retVal.Append("\n");
                }
                else
                {
                    u32_column++;
                }

                // increment for our loop
                u32_address++;
            }
            return sb_retVal.ToString();
        }

        /// <summary>
        /// Provides a copy of the data as a byte array from our memory storage
        /// </summary>
        /// <param name="u32_address"></param>
        /// <param name="u32_length"></param>
        /// <param name="ba_data"></param>
        public bool GetData( uint u32_address, uint u32_length, out byte[] ba_data )
        {
            // Without fill, any request that runs past the loaded data fails instead of being
            // padded.
            return this.GetData(u32_address, u32_length, out ba_data, false, 0xFF);
        }   // public bool GetData( uint u32_address, uint u32_length, out byte[] ba_data )

        /// <summary>
        /// Returns a single byte from our memory storage
        /// </summary>
        /// <param name="u32_address"></param>
        /// <returns></returns>
        public byte GetByte( uint u32_address )
        {  
            // Provide our requested value
            return lst_b_flashContents[(int)u32_address];
        }   // public byte GetByte( uint u32_address )

        /// <summary>
        /// Provides a copy of the data as a byte array from our memory storage
        /// </summary>
        /// <param name="u32_address"></param>
        /// <param name="u32_length"></param>
        /// <param name="ba_data"></param>
        public bool GetData(uint u32_address, uint u32_length, out byte[] ba_data, bool flg_fillEmpty, byte u8_emptyValue)
        {
            // Setup our output byte
            ba_data = null;
            uint tmp = 0;

            // Check our sanity
            if( this.lst_b_flashContents.Count == 0 )
            {
                Log.Record("FirmwareIntelHex::GetData() - The flash contents have not yet been loaded\n");
                return false;
            }

            // Calculate our length
            tmp = (u32_address + u32_length);
            // Address plus length is computed in uint, so it can wrap for very large values. The
            // address check here uses ">", so an address equal to Count passes.
            if( u32_address > lst_b_flashContents.Count )
            {
                Log.Record("FirmwareIntelHex::GetData() - The requested address [0x" + u32_address.ToString("X8") + "] exceeds our flash file addressed area of [0x" + lst_b_flashContents.Count.ToString("X8") + "]\n");
                return false;
            }
            if( tmp > lst_b_flashContents.Count )
            {   // Unless we are forcing thie request to come back on a PAGE boundry
                // When filling is enabled, the tail past the loaded data is returned as
                // u8_emptyValue, for example to pad out a whole page.
                if( flg_fillEmpty == false )
                {
                    Log.Record("FirmwareIntelHex::GetData() - The requested length [0x" + u32_length.ToString("X8") + "] at address [0x" + u32_address.ToString("X8") + "]exceeds our flash file addressed area of [0x" + lst_b_flashContents.Count.ToString("X8") + "]\n");
                    return false;
                }
            }

            // Create our adta array
            if( ba_data == null )
            {
                ba_data = new byte[u32_length];
            }

            // Loop through our request
            tmp = 0;
            while( tmp < u32_length )
            {   // Check if we actually have addressable values here
                if (u32_address < lst_b_flashContents.Count)
                {   // Load the data
                    ba_data[tmp] = lst_b_flashContents[(int)u32_address];
                }
                else
                {   // Assumption the rest of our data is full
                    ba_data[tmp] = u8_emptyValue;
                }

                // Increment functions
                tmp++;
                u32_address++;
            }

            // Return our successful value
            return true;
        }   // public bool GetData(uint u32_address, uint u32_length, out byte[] ba_data, bool flg_fillEmpty, byte u8_emptyValue)

        /// <summary>
        /// This function will take the data provided and set it in our flash memory array at the indicated
        /// address. 
        /// </summary>
        /// <param name="u32_address"></param>
        /// <param name="ba_data"></param>
        /// <returns></returns>
        public bool SetData( uint u32_address, byte[] ba_data )
        {   // Call our internal loader
            // Writing past the end pads the gap with 0xFF. SetData does not update the highest
            // address.
            return this.InternalLoadData(u32_address, ba_data, 255);
        }   // public bool SetData( uint u32_address, byte[] ba_data )

        /// <summary>
        /// Provides the caller with the maximum addressed location
        /// </summary>
        /// <returns></returns>
        public UInt32 GetMaxAddress()
        {
            return u32_highestAddress;
        }   // public UInt32 GetMaxAddress()

        /// <summary>
        /// Provides the caller with the minimum addressed location
        /// </summary>
        /// <returns></returns>
        public UInt32 GetMinAddress()
        {
            return this.u32_lowestAddress;
        }   // public UInt32 GetMinAddress()

        /// <summary>
        /// Writes the parsed data into our intel hex format, erases are by default ignored and removed from the intelhex file
        /// </summary>
        /// <param name="str_filename"></param>
        /// <returns></returns>
        public bool Write( string str_filename )
        {
            if( this.lst_b_flashContents.Count > 0 )
            {
                return InternalWriteData(str_filename, true, 255, 16);
            }
            return false;
        }   // public bool Write( string str_filename )

        /// <summary>
        /// Function to override the default byte length = 16
        /// </summary>
        /// <param name="str_filename"></param>
        /// <param name="u8_lineLength"></param>
        /// <returns></returns>
        public bool Write( string str_filename, byte u8_lineLength )
        {
            if (this.lst_b_flashContents.Count > 0)
            {
                return InternalWriteData(str_filename, true, 255, u8_lineLength);
            }
            return false;
        }   // public bool Write( string str_filename, byte u8_lineLength )

        public List<string> ToStringList( byte u8_lineLength )
        {
            if( this.lst_b_flashContents.Count > 0 )
            {
                List<FirmwareIntelHexEntry> lst_entries = this.EncodeAsIntelHex(255, u8_lineLength, false);
                List<string> retVal = new List<string>();

                // The last entry is the EOF record, and it is left out of the list.
                for( int i = 0; i < (lst_entries.Count-1); i++)
                {
                    retVal.Add(lst_entries[i].ToString());
                }

                return retVal;
            }
            return null;
        }   // public List<string> ToStringList()

        /// <summary>
        /// Bytes are summed as little-endian 16-bit words, starting from address 0 and including
        /// any padding. An odd final byte is paired with 0xFF. For example, 0x34,0x12 adds 0x1234.
        /// </summary>
        public UInt16 Checksum()
        {
            UInt16 u16_retVal   = 0;
            UInt16 u16_tmp      = 0;
            for( int bc = 0; bc < lst_b_flashContents.Count; bc++ )
            {
                u16_tmp = lst_b_flashContents[bc];
                bc++;
                if( bc < lst_b_flashContents.Count )
                {
                    u16_tmp += (UInt16)(lst_b_flashContents[bc] << 8);
                }
                else
                {
                    u16_tmp |= 0xFF00; 
                }
                u16_retVal += u16_tmp;
            }
            return u16_retVal; 
        }   // public UInt16 Checksum()

        private List<FirmwareIntelHexEntry> EncodeAsIntelHex(byte u8_erasedFlashValue, byte u8_lineLength, bool flg_ignoreEraseLines)
        {   // Setup our counter
            // Encoding starts at the lowest address. Everything below it is padding and is never
            // emitted.
            UInt32 u32_counter              = this.u32_lowestAddress;
            UInt16 u16_upperAddressPointer  = 0;
            UInt16 u16_lowerAddressPointer  = 0;
            byte   u8_empty                 = 0;

            // Setup our return value
            List<FirmwareIntelHexEntry> retVal  = new List<FirmwareIntelHexEntry>();
            while (u32_counter < this.lst_b_flashContents.Count)
            {
                // An extended linear address record is emitted each time the upper 16 bits change.
                // Its payload is the high byte first, as the parser reads it.
                if( u16_upperAddressPointer !=  (UInt16)(u32_counter >> 16))
                {
                    u16_upperAddressPointer = (UInt16)(u32_counter >> 16);
                    retVal.Add(new FirmwareIntelHexEntry(0x04, 0x0000, new byte[2] { (byte)(u16_upperAddressPointer >> 8), (byte)u16_upperAddressPointer }));
                }

                // Clamp our length to the data that remains
                if( (u32_counter + u8_lineLength) > this.lst_b_flashContents.Count)
                {   // Trash the length as we are closing off our work.
                    // This shrinks u8_lineLength for the final line. Since it only happens on the
                    // last pass, the loop ends right after.
                    u8_lineLength = (byte)(this.lst_b_flashContents.Count - u32_counter);
                }

                // Setup our line length
                byte[] ba_tmp           = new byte[u8_lineLength];
                u16_lowerAddressPointer = (UInt16)(u32_counter & 0x0000FFFF);
                u8_empty                = 0;

                // Loop through to load our entries up 
                for (int i = 0; i < u8_lineLength; i++)
                {
                    ba_tmp[i] = this.lst_b_flashContents[(int)u32_counter];
                    u32_counter++;

                    if( ba_tmp[i] == u8_erasedFlashValue )
                    {   // Erased value
                        u8_empty++;
                    }
                }   // for (int i = 0; i < u8_lineLength; i++)

                // Check if we are empty lines only
                if (flg_ignoreEraseLines == true)
                {   // generate our intel hex entry
                    // When erased lines are skipped, a line made entirely of 0xFF bytes is left
                    // out. The reader then sees a gap, which it refills with 0xFF.
                    if (u8_empty != u8_lineLength)
                    {
                       retVal.Add(new FirmwareIntelHexEntry(0x00, u16_lowerAddressPointer, ba_tmp));
                    }
                }
                else
                {
                    retVal.Add(new FirmwareIntelHexEntry(0x00, u16_lowerAddressPointer, ba_tmp));
                }
                                
            }   // while( u32_counter < this.lst_b_flashContents.Count )

            // Add our termination flag
            retVal.Add(new FirmwareIntelHexEntry(0x01, 0x0000, null));

            return retVal;
        }   // private List<FirmwareIntelHexEntry> EncodeAsIntelHex(byte u8_erasedFlashValue, byte u8_lineLength, bool flg_ignoreEraseLines)

        private bool InternalWriteData( string str_filename, bool flg_ignoreEraseLines, byte u8_erasedFlashValue, byte u8_lineLength)
        {   // Setup our file pointer
            StreamWriter sw_file;

            // Get the structured data ready
            List<FirmwareIntelHexEntry> lst_entries = this.EncodeAsIntelHex(u8_erasedFlashValue, u8_lineLength, flg_ignoreEraseLines);

            try
            {
                // The file is overwritten. If a WriteLine throws, the file is not closed and no
                // false is returned.
                sw_file = new StreamWriter(str_filename, false);
            }
            catch( Exception e )
            {
                Log.Record("FirmwareIntelHex::InternalWriteData() - Failed to open file [" + str_filename + "] for writing with exception : " + e.Message + "\n");
                return false;
            }

            foreach( FirmwareIntelHexEntry entry in lst_entries )
            {
                sw_file.WriteLine(entry.ToString());
            }

            // Close off our file
            sw_file.Close();
            return true;
        }   // private bool InternalWriteData( string str_filename, bool flg_ignoreEraseLines, byte u8_erasedFlashValue, byte u8_lineLength)

        /// <summary>
        /// Internal loader, just places the data in at our specified address
        /// </summary>
        /// <param name="u32_address"></param>
        /// <param name="ba_inputData"></param>
        /// <returns></returns>
        private bool InternalLoadData(uint u32_address, byte[] ba_inputData, byte u8_erasedFlashValue)
        {
            // Check if we are the lowest address we have
            if( u32_address < this.u32_lowestAddress)
            {   // This is just a flag across the largest 32bit value or 4,294,967,295 byte flash 
                this.u32_lowestAddress = u32_address;
            }

            // Check if we are appending data
            if( lst_b_flashContents.Count < u32_address )            
            {   // Calculate our offset
                // Padding with the erased value keeps list index equal to flash address.
                while( lst_b_flashContents.Count < u32_address )
                {   // Append our erase values
                    this.lst_b_flashContents.Add(u8_erasedFlashValue);
                }   // While( lst_b_flashContents.Count < u32_address )

                // Append our data in our new areas
                for( int i = 0; i < ba_inputData.Length; i++ )
                {
                    this.lst_b_flashContents.Add(ba_inputData[i]);                    
                }
            }
            else
            {   // We are overwriting 
                for(int i = 0; i < ba_inputData.Length; i++)
                {   // set our value ... yes this is bad we should verify our input data and fail our call if it doesn't
                    if( u32_address < lst_b_flashContents.Count )
                    {
                        this.lst_b_flashContents[(int)u32_address] = ba_inputData[i];
                    }
                    else
                    {   // Insure the data is structured
                        this.lst_b_flashContents.Add(ba_inputData[i]);
                    }

                    // Increment our address
                    u32_address += 1;
                }
            }

            return true;
        }   // private bool InternalLoadData(uint u32_address, byte[] ba_inputData, byte u8_erasedFlashValue)

        /// <summary>
        /// Internal parser for an array of strings, parses any legal Intel Hex Entry ( as denumerated on wiki 
        /// 
        /// https://en.wikipedia.org/wiki/Intel_HEX
        ///                                       LINE PREAMBLE = 0x00:0x0B    
        ///                                       RECORD TYPE ='s   = 00 = Data           :040100000A0A0B - HEAD = 0B 00 0A 0A = checksum
        ///                                                         01 = End of File
        ///                                                         02 = Extended Segment Address     = adds 16bits to Data Records
        ///                                                         03 = Start Segment Address = undefined for 8086, data records 
        ///                                                         04 = Extended Linear Address 
        ///                                                         05 = Start Linear Address         = can be zero for default entry point
        /// </summary>
        /// <param name="stra_firmware"></param>
        /// <returns></returns>
        private bool InternalParseStrings( string[] stra_firmware, byte u8_erasedFlashValue)
        {   // Setup our return value
            uint u32_dataLength = 0;
            uint u32_address    = 0;
            uint u32_addressOffset = 0;
            uint u32_fillseg    = 0;

            // Read input and process line by line.
            for( int stri_loop = 0; stri_loop < stra_firmware.Length; stri_loop++ )
            {   // Strip our :
                // An empty line stops the parse. A blank line at the end of the file therefore
                // fails before the EOF record is reached.
                if ((stra_firmware[stri_loop].Length == 0) || (stra_firmware[stri_loop][0] != ':'))
                {   // Error
                    Log.Record("Invalid Intel Hex line on line [" + stri_loop.ToString() + "], does not begin with ':'\n");
                    return false;
                }

                // Create our byte array for processing
                byte[] ba_tmp;
                // This routine strips the leading ':' and converts our line into a bunch of bytes for us to prcess
                StringLibrary.HexToByteArray(stra_firmware[stri_loop].Remove(0, 1), out ba_tmp);

                // A record holds the length, two address bytes, the type, its data and the checksum
                if ((ba_tmp == null) || (ba_tmp.Length < 5) || (ba_tmp.Length < (5 + ba_tmp[0])))
                {
                    Log.Record("Invalid Intel Hex line on line [" + stri_loop.ToString() + "], the record is shorter than its header and declared data length\n");
                    return false;
                }
                
                // Get our data length
                u32_dataLength = ba_tmp[0];

                // Get the offset address from our byte array
                u32_address = ba_tmp[1];
                u32_address <<= 8;
                u32_address += ba_tmp[2];

                // Process each of our command types
                switch(ba_tmp[3])
                {
                    case 0x00:
                        // Check our input data
                        byte u8_checkSum = 0;
                        // Every byte is summed, including the checksum itself. A valid record sums
                        // to 0 modulo 256. Only data records are checked.
                        for(int i = 0; i < ba_tmp.Length; i++)
                        {
                            u8_checkSum += ba_tmp[i];
                            u8_checkSum &= 0xFF;
                        }

                        if( u8_checkSum != 0)
                        {   // ERROR
                            Log.Record("Non zero checksum calculated for line [" + stri_loop.ToString() + "]\n");
                            return false;
                        }

                        // DATA - we need to append this to our storage
                        u32_address += u32_addressOffset;   // Add our offset to the address

                        // Hmm we need to track our lowest address so we can calculate start of our addressing
                        if (u32_address < this.u32_lowestAddress)
                        {
                            u32_lowestAddress = u32_address;
                        }

                        // Handle Fill
                        while (u32_fillseg < u32_address)
                        {
                            this.lst_b_flashContents.Add(u8_erasedFlashValue);
                            u32_fillseg++;
                        }

                        // Each data byte lands on its own address: merged over bytes already
                        // loaded, appended after them.
                        for (byte i = 0; i < u32_dataLength; i++)
                        {                            
                            if ( u32_address < this.lst_b_flashContents.Count)
                            {   // We are merging so we need to update the values
                                lst_b_flashContents[(int)u32_address] = ba_tmp[4 + i];
                            }
                            else
                            {   // We are appending
                                lst_b_flashContents.Add(ba_tmp[4 + i]);
                            }

                            // The next byte goes to the next address
                            u32_address++;
                        }

                        // The next fill starts at the end of the data already held, so a record
                        // that goes back, or one that follows directly, adds no padding.
                        u32_fillseg = (uint)this.lst_b_flashContents.Count;
                        // Setup our new highest value
                        if( u32_address > this.u32_highestAddress)
                        {
                            u32_highestAddress = u32_address;
                        }
                        break;
                    case 0x01:
                        // EOF
                        // Setup our new highest value
                        if (u32_address > this.u32_highestAddress)
                        {
                            // The EOF record's own address field, usually 0, is compared here and
                            // does not lower the max.
                            u32_highestAddress = u32_address;
                        }
                        return true;
                    case 0x02: // Extended segment address
                        if( ba_tmp.Length < 7)
                        {
                            Log.Record("FirmwareIntelHex::Pars() - We received an invalid EXTENDED SEGMENT ADDRESS command [0x02] on line [" + stri_loop.ToString() + "] as it was only [" + ba_tmp.Length + "] bytes rather than [7]\n");
                            return false;
                        }
                        u32_addressOffset = ba_tmp[4];
                        u32_addressOffset <<= 8;
                        u32_addressOffset += ba_tmp[5];
                        
                        // A segment value is shifted left 4. For example, 0x1000 gives an offset
                        // of 0x10000.
                        u32_addressOffset <<= 4;                    
                        break;
                    case 0x03: // Start Segment Address              
                        Log.Record("Ignoring [0x03] command as we are not a 8086\n");
                        // Ignore since we arent a 8086 device
                        break;
                    case 0x04: // Extended Address
                        if( ba_tmp.Length < 7)
                        {
                            Log.Record("FirmwareIntelHex::Pars() - We received an invalid EXTENDED LINEAR ADDRESS command [0x04] on line [" + stri_loop.ToString() + "] as it was only [" + ba_tmp.Length + "] bytes rather than [7]\n");
                            return false;
                        }
                        u32_addressOffset = ba_tmp[4];
                        u32_addressOffset <<= 8;
                        u32_addressOffset += ba_tmp[5];

                        // A linear value gives the upper 16 bits. For example, 0x0001 gives an
                        // offset of 0x10000.
                        u32_addressOffset <<= 16;
                        break;
                    case 0x05: // Start Linear Address - ignore we arent a pc or 80386 or greater
                        Log.Record("Ignoring [0x05] command as we are not a 80386 or greater\n");
                        break;
                    default:
                        Log.Record("[" + ba_tmp[3].ToString() + "] is an unknown identifier\n");
                        return false;
                }               
            }   // for( int stri_loop = 0; stri_loop < stra_firmware.Length; stri_loop++ )

            // Reaching the end without a type 01 record fails, even though the data may already
            // have been loaded into the list.
            Log.Record("No EOF Line found\n");
            return false;
        }   // private bool InternalParseStrings( string[] stra_firmware, byte u8_erasedFlashValue)
    }   // public class FirmwareIntelHex
}   // namespace Gartelix.Embedded
