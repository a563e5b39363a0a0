namespace Gartelix.Embedded
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using Gartelix.Logging;

    /// <summary>
    /// The base storage class of any data we wish to pass between a remote device and ourselves 
    /// </summary>
    public class GartelixPacket
    {
        /// <summary>
        /// The serial text of who sent this packet, only filled out on return packets from a serial call
        /// </summary>
        private string              str_serial;
        /// <summary>
        /// The string representation of the UID of the remote endpoint 
        /// </summary>
        private string              str_id;

        /// <summary>
        /// The descriptive name of the object 
        /// </summary>
        private string              str_name;

        /// <summary>
        /// The sub system the object represents ie. MOTOR, LINEAR_DRIVE, LED
        /// </summary>
        private string              str_system;

        /// <summary>
        /// A unique 8bit identifier for the MSB byte of a msgcode
        /// </summary>
        private byte                u8_code;

        /// <summary>
        /// The general payload/data associated for the packet. 
        /// The definition of which is UID specific ( ie SET_MSG_CODE :: ...... ) 
        /// </summary>
        private string              str_payload;

        /// <summary>
        /// If not null, this string represents the serial identifier of who a data exchange needs to go back out on.
        /// This is set on inbound packets that require a response and updated on an outbound packet where it is reflected back
        /// from the target sub system
        /// </summary>
        public string                Serial
        {
            get
            {
                return this.str_serial;
            }
        }   // public string Serial

        /// <summary>
        /// The string representation of the UID of the remote endpoint 
        /// </summary>
        public string                ID
        {
            get
            {
                return this.str_id;
            }
        }   // public string ID

        /// <summary>
        /// THe sub system this packet pertains to
        /// </summary>
        public string                SYSTEM
        {
            get
            {
                return this.str_system;
            }
        }   // public string SYSTEM

        /// <summary>
        /// The decriptive name of the endpoint
        /// </summary>
        public string                NAME
        {
            get
            {
                return this.str_name;
            }
        }   // public string NAME

        /// <summary>
        /// The unique 8bit code for this message, this is either a SET or GET message
        /// </summary>
        public string                CODE
        {
            get
            {
                return this.u8_code.ToString("X2");
            }
        }   // public string CODE

        /// <summary>
        /// The actualy payload for the data. 
        /// The definition of which is UID specific ( ie SET_MSG_CODE :: ...... ) 
        /// </summary>       
        public string                PAYLOAD
        {
            get    
            {
                return this.str_payload;
            }
        }   // public string PAYLOAD

        /// <summary>
        /// The string representation of the UID for this message [ID] : [SYSTEM] : [NAME]]
        /// </summary>
        public string                UID
        {
            get
            {
                return this.str_id + "::" + this.str_system + "::" + this.str_name;
            }
        }   // public string UID

        /// <summary>
        /// Constructor to create a fully defined packet 
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="sys"></param>
        /// <param name="nam"></param>
        /// <param name="cod"></param>
        /// <param name="data"></param>
        public GartelixPacket(string identity, string sys, string nam, byte cod, string data, string serial = null)
        {
            this.str_id     = identity;
            this.str_name   = nam;
            this.str_system = sys;
            this.str_payload= data;
            this.u8_code    = cod;
            this.str_serial = serial;
        }

        /// <summary>
        /// Constructor to create a fully defined packet 
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="sys"></param>
        /// <param name="nam"></param>
        /// <param name="cod"></param>
        /// <param name="data"></param>
        public GartelixPacket(string identity, string sys, string nam, string cod, string data, string serial = null)
        {
            this.str_id     = identity;
            this.str_name   = nam;
            this.str_system = sys;
            this.str_payload= data;
            // The code text is read as hex, so "0A" becomes 10. Text that is not hex, or is larger
            // than FF, throws; Parse returns null for such a packet instead.
            this.u8_code    = byte.Parse(cod, NumberStyles.HexNumber);
            this.str_serial = serial;
        }   // GartelixPacket(string identity, string sys, string nam, string cod, string data)

        /// <summary>
        /// Constructor used to create a deep copy of a packet
        /// </summary>
        /// <param name="copy">The packet to copy</param>
        public GartelixPacket(GartelixPacket copy)
        {
            // Copy the data over
            this.str_id     = copy.str_id;
            // The serial is not copied, so a copy always has a null Serial even when the source
            // had one.
            this.str_system = copy.str_system;
            this.str_name   = copy.str_name;
            this.u8_code    = copy.u8_code;
            this.str_payload= copy.str_payload;
        }   // public GartelixPacket(GartelixPacket copy)

        /// <summary>
        /// Functions that allows the packet to know if it is a GET request and thus requires a response be supplied.
        /// </summary>
        /// <returns></returns>
        public bool RequiresResponse()
        {
            if (this.u8_code == (byte)GartelixMessageCode.MESSAGING_COMMAND)
            {   // Yup its a GET request and thus requires a response
                return true;
            }

            // Nope, thus no response required
            return false;
        }   // public bool RequiresResponse()

        /// <summary>
        /// Function that allows the caller to determine if the packet is a response packet of supplied packet
        /// </summary>
        /// <param name="comparePacket"></param>
        /// <returns></returns>
        public bool IsResponse(GartelixPacket comparePacket)
        {
            // Check if the UID and MsgCode match
            if (this.str_id != comparePacket.str_id)    return false;
            if (this.str_system != comparePacket.str_system) return false;
            if (this.str_name != comparePacket.str_name)    return false;

            // A command is answered by a reply code; another command (00) or a notice that needs
            // no response (02) with the same ID, system and name is not its response.
            switch(this.u8_code)
            {
                case (byte)GartelixMessageCode.MESSAGING_COMMAND:
                    return comparePacket.u8_code != (byte)GartelixMessageCode.MESSAGING_COMMAND
                        && comparePacket.u8_code != (byte)GartelixMessageCode.MESSAGING_NO_RESPONSE;
            }

            // Nope, we are not a match
            return false;
        }   // public bool IsResponse(GartelixPacket comparePacket)

        /// <summary>
        /// Function that returns our message code as a GartelixMessageCode, if the code is not a defined
        /// message code we return an invalid code value.
        /// </summary>
        /// <returns></returns>
        public GartelixMessageCode Response()
        {
            // The byte is boxed as an int for the lookup, so this relies on the enum's underlying
            // type being int.
            if (Enum.IsDefined(typeof(GartelixMessageCode), (int)this.u8_code) == true)
            {
                return (GartelixMessageCode)this.u8_code;
            }

            return GartelixMessageCode.MESSAGING_INVALID_VALUE;
        }   // public GartelixMessageCode Response()

        /// <summary>
        /// Provides the caller with the string which this Data defines
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {   // Return our string
            // The wire form is four bracketed fields, then the payload and a carriage return, for
            // example "[01][MOTOR][SPEED][0A]100\r". Parse reads this same layout back.
            return string.Format("[{0}][{1}][{2}][{3}]{4}\r", this.str_id, this.str_system, this.str_name, this.u8_code.ToString("X2"), this.str_payload);
        }   // public override string ToString()

        /// <summary>
        /// Parses the passed bytes and creates a properly formatted message out of the bytes. 
        /// </summary>
        /// <param name="data"></param>
        public static GartelixPacket Parse( string data )
        {
            // The serial id string 
            StringBuilder serial        = new StringBuilder();   
            String        workingString = null;  // below code assumes string is from [ to \r
            // A serial tag has the form "[!]serial[!]". The text between the two markers becomes
            // the serial, and the whole tag is cut out before the fields are parsed.
            if (data.Contains("[!]") == true)
            {
                int startindex = data.IndexOf("[!]");
                String passOne = data.Remove(0, startindex);
                startindex = 3;
                try
                {
                    // When there is no closing marker, IndexOf returns -1, the loop never runs and
                    // the serial stays empty.
                    int endIndex = passOne.IndexOf("[!]", startindex);
                    for (int x = startindex; x < endIndex; x++)
                    {
                        serial.Append(passOne[x]);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return null;
                }
                workingString = passOne.Replace("[!]" + serial.ToString() + "[!]", "");
            }
            else
            {   // Setup our start index
                    int startindex = data.IndexOf("[");
                    // The cast to uint turns -1 (no bracket found) into a very large number, so a
                    // single comparison rejects it.
                    if ((uint)startindex > data.Length)
                    {   // No start bracket was found
                        return null;
                    }

                    // Remove any ZERO indexes as they mess with string parsing
                    workingString = data.Remove(0, startindex);

            }
            // String List to store our working data
            List<string> stringList     = new List<string>();
            StringBuilder workingData   = new StringBuilder();
            for(int i = 0; i < workingString.Length; i++)
            {
                // Opening brackets are skipped, and each closing bracket ends a field. Once three
                // fields are in, the next closing bracket finishes the code field, and everything
                // after it up to the carriage return becomes the payload.
                switch(workingString[i])
                {
                    case '[':
                        break;
                    case ']':
                        // Check if we are complete
                        if( stringList.Count == 3)
                        {
                            if (workingData.Length > 0)
                            {
                                stringList.Add(workingData.ToString());
                                workingData.Clear();
                            }
                            int endIndex = workingString.IndexOf('\r', i);
                            // With no carriage return, IndexOf gives -1. Cast to uint that is
                            // huge, so the payload runs to the end of the string.
                            if ((uint)endIndex > workingString.Length)
                            {
                                stringList.Add(workingString.Substring(++i));    
                            }
                            else
                            {
                                i++;
                                stringList.Add(workingString.Substring(i, (endIndex - i)));
                            }
                            // Set us to the end of the string as we are done processing our string
                            i = workingString.Length;
                        }
                        else
                        {   // We are assuming this is a oddball issue and we just want to reset and keep on parsing
                            // A closing bracket before the fourth field only stores whatever text
                            // has gathered. Empty brackets such as "[]" add no field, so a missing
                            // field shifts the later fields up.
                            if (workingData.Length > 0)
                            {
                                stringList.Add(workingData.ToString());
                                workingData.Clear();
                            }
                        }
                        break;
                    default:    // We are gathering bytes
                        workingData.Append(workingString[i]);
                        break;
                }
            }

            // Check if we got everything we need, with a code of one hex byte
            byte u8_code;
            if( stringList.Count < 5 || !byte.TryParse(stringList[3], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out u8_code) )
            {
                // Ignore DEBUG info
                if (data.Contains("[DEBUG]") == false)
                {
                    // DEBUG lines are expected to fail parsing, so they are dropped without being
                    // logged.
                    Log.Record("GartelixPacket::Parse() - The entity { " + workingString + " } is not a valid Packet");
                }
                return null;
            }
            if (serial.Length == 0)
            {
                // Any extra elements in stringList are ignored.
                return new GartelixPacket(stringList[0], stringList[1], stringList[2], stringList[3], stringList[4]);
            }
            return new GartelixPacket(stringList[0], stringList[1], stringList[2], stringList[3], stringList[4], serial.ToString());
        }   // public static GartelixPacket Parse( string data )
    }   // public class GartelixPacket
}   // namespace Gartelix.Embedded
