namespace Gartelix.Embedded
{
    using System;
    using System.Text;
    using Gartelix.Logging;

    public class FirmwareIntelHexEntry
    {
        /// <summary>
        /// The number of data bytes in this hex entry
        /// </summary>
        private byte    u8_dataLength;

        /// <summary>
        /// The 16bit addressing offset of this hex entry
        /// </summary>
        private UInt16  u16_address;

        /// <summary>
        /// The checksum of this entry
        /// </summary>
        private byte    u8_checksum;

        /// <summary>
        /// The type of entry this is
        ///     00 = Data           :040100000A0A0B - HEAD = 0B 00 0A 0A = checksum
        ///     01 = End of File
        ///     02 = Extended Segment Address
        ///     03 = Start Segment Address = undefined for 8086, data records 
        ///     04 = Extended Linear Address 
        ///     05 = Start Linear Address = can be zero for default entry point
        /// </summary>
        private byte    u8_recordType;

        /// <summary>
        /// The actual data (if any) in this entry
        /// </summary>
        private byte[]  ba_data;

        /// <summary>
        /// The 8bit value indicating number of bytes
        /// </summary>
        public byte Bytes
        {
            get
            {
                return this.u8_dataLength;
            }
            // The setters do nothing. Values only change through Load or the constructor.
            set
            { }
        }   // public byte Bytes

        /// <summary>
        /// THe 16bit address offset 
        /// </summary>
        public UInt16 Address
        {
            get
            {
                return this.u16_address;
            }
            set
            { }
        }   // public UInt16 Address

        /// <summary>
        /// The 8bit check sum of this line
        /// </summary>
        public byte Checksum
        {
            get
            {
                return this.u8_checksum;
            }
            set
            { }
        }   // public byte Checksum

        /// <summary>
        /// The 8bit record type for this line
        ///     00 = Data           :040100000A0A0B - HEAD = 0B 00 0A 0A = checksum
        ///     01 = End of File
        ///     02 = Extended Segment Address
        ///     03 = Start Segment Address = undefined for 8086, data records 
        ///     04 = Extended Linear Address 
        ///     05 = Start Linear Address = can be zero for default entry point
        /// </summary>
        public byte Type
        {
            get
            {
                return this.u8_recordType;
            }
            set 
            { }
        }   // public byte Type

        /// <summary>
        /// The pointer to our data array
        /// </summary>
        public byte[] Data
        {
            get
            {
                return this.ba_data;
            }
            set
            { }
        }   // public byte[] Data

        /// <summary>
        /// Our constructor, Just loads all our default values
        /// </summary>
        public FirmwareIntelHexEntry()
        {
            u8_dataLength   = 0;
            u16_address     = 0;
            u8_checksum     = 0;
            u8_recordType   = 0;
            ba_data         = null;
        }   // public FirmwareIntelHexEntry()

        /// <summary>
        /// We create a new Firmwarehex entry from these details, might be useful for doing patches when 
        /// looking at large hex images built for chip bulk creation
        /// </summary>
        /// <param name="u8_type"></param>
        /// <param name="u16_loadAddress"></param>
        /// <param name="ba_loadData"></param>
        public FirmwareIntelHexEntry(byte u8_type, UInt16 u16_loadAddress, byte[] ba_loadData)
        {
            Load(u8_type, u16_loadAddress, ba_loadData);
        }

        public void Load(byte u8_type, UInt16 u16_loadAddress, byte[] ba_loadData)
        {
            u8_recordType   = u8_type;
            u16_address     = u16_loadAddress;
            if( ba_loadData != null )
            {
                // The record length field is a single byte, so 255 data bytes is the limit.
                if( ba_loadData.Length > 0xFF)
                {   // This we can't support, only puts bytes on this stuffs
                    Log.Record("The record provided for address [0x" + u16_loadAddress.ToString("X4") + "] exceeds 256bytes in length, it is [" + ba_loadData.Length.ToString() + "] bytes long\n");
                    throw new Exception("FirmwareIntelHexEntry::Load() - The record provided for address [0x" + u16_loadAddress.ToString("X4") + "] exceeds 256bytes in length, it is [" + ba_loadData.Length.ToString() + "] bytes long\n");
                }
                else
                {   // Copy over our stuffs
                    u8_dataLength   = (byte)ba_loadData.Length;
                    // The caller's array is kept, not copied, so changing it later changes this
                    // record.
                    ba_data         = ba_loadData;
                }
            }
            else
            {   // Empty Record
                u8_dataLength   = 0;
                ba_data         = null; 
            }
        }   // public void Load(byte u8_type, UInt16 u16_loadAddress, byte[] ba_loadData)

        /// <summary>
        /// Function to convert the object to a proper intel hex line
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {   // Setup our intermediary variables
            byte u8_tmp_address_entry = 0x00;
            // The checksum is recomputed on each call from the current fields, so the Checksum
            // property is only valid after ToString.
            this.u8_checksum = 0;
            
            // Create our line
            StringBuilder sb_retVal = new StringBuilder();
            sb_retVal.Append(':');
            sb_retVal.Append(this.u8_dataLength.ToString("X2"));
            this.u8_checksum += u8_dataLength;
            
            // Get our upper byte
            u8_tmp_address_entry = (byte)(this.u16_address >> 8);
            this.u8_checksum    += u8_tmp_address_entry;
            sb_retVal.Append(u8_tmp_address_entry.ToString("X2"));

            // Get our lower byte
            u8_tmp_address_entry = (byte)(this.u16_address & 0xFF);
            this.u8_checksum += u8_tmp_address_entry;
            sb_retVal.Append(u8_tmp_address_entry.ToString("X2"));

            // Get our record type
            sb_retVal.Append(this.u8_recordType.ToString("X2"));
            this.u8_checksum += u8_recordType;

            if( this.ba_data != null )
            {
                foreach(byte b_tmp in this.ba_data)
                {   // Insert our data
                    sb_retVal.Append(b_tmp.ToString("X2"));
                    this.u8_checksum += b_tmp;
                }
            }
            // Append our check sum
            this.u8_checksum = (byte)(0x100 - this.u8_checksum);
            sb_retVal.Append(this.u8_checksum.ToString("X2"));

            return sb_retVal.ToString();
        }   // public override string ToString()
    }   // public class FirmwareIntelHexEntry
}   // namespace Gartelix.Embedded    
