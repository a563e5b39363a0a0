using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Gartelix.DML;
using Gartelix.Logging;

namespace Gartelix.Embedded
{
    /// <summary>
    /// A generic settings item of a remote system
    /// </summary>
    internal class GartelixGenericItem
    {
        /// <summary>
        /// Our unique identifier, used along with the System to provide a Sub System descriptive area and a multi item
        /// like MAC_1, MAC_2
        /// </summary>
        private UInt32              u32_uid;

        /// <summary>
        /// The system this generic item pertains to 
        /// </summary>
        private string              str_system;

        /// <summary>
        /// The descriptive name of this item
        /// </summary>
        private string              str_name;

        /// <summary>
        /// The value this item has
        /// </summary>
        private string              str_value;

        /// <summary>
        /// The units associated with this item
        /// </summary>
        private string              str_units;

        /// <summary>
        /// The description of what this item does
        /// </summary>
        private string              str_description;

        /// <summary>
        /// The type this value represents (ie UINT32
        /// </summary>
        private string              str_type;

        /// <summary>
        /// The last error logged indicating why value couldn't be set
        /// </summary>
        private string              str_error;

        /// <summary>
        /// The minimum value possible for the supplied type
        /// </summary>
        private Int64               s64_minValue;

        /// <summary>
        /// Our maximum value possible for the supplied type
        /// </summary>
        private Int64               s64_maxValue;

        /// <summary>
        /// Our unique 4 byte identifier
        /// </summary>
        public string UID
        {
            get
            {
                // The UID is shown as eight hex digits. Parse reads it back as hex.
                return this.u32_uid.ToString("X8");
            }
        }   // public string UID

        /// <summary>
        /// The system we reside in
        /// </summary>
        public string System
        {
            get
            {
                return this.str_system;
            }
        }   // public string System

        /// <summary>
        /// Our name as the caller requested
        /// </summary>
        public string Name
        {
            get
            {
                return this.str_name;
            }
        }   // public string Name

        /// <summary>
        /// Our values in string form
        /// </summary>
        public string Value
        {
            get
            {
                return this.str_value;
            }
            set
            {
                this.SetValue(value);
            }
        }   // public string Value {get;set}

        /// <summary>
        /// The string definition of the units this value represents (ie RPM or amps )
        /// </summary>
        public string Units
        {
            get
            {
                return this.str_units;
            }
        }   // public string Units

        /// <summary>
        /// The description this value represents ( ie LED_1 is a red indicator )
        /// </summary>
        public string Description
        {
            get
            {
                return this.str_description;
            }
        }   // public string Description

        /// <summary>
        /// The error string for this item
        /// </summary>
        public string Error
        {
            get
            {
                if( this.str_error == null )
                {
                    // A null error is reported as "NONE" so that callers never receive null.
                    return "NONE";
                }
                else
                {
                    return this.str_error;
                }
            }
        }   // public string Error

        /// <summary>
        /// The constructor of our object, which quite frankly does NOTHING!
        /// </summary>
        public GartelixGenericItem()
        {   // We do NOTHING!
        }   // public GartelixGenericItem()

        /// <summary>
        /// Copies the contents of the supplied item into this item and clears our error
        /// </summary>
        /// <param name="newItem"></param>
        public bool Update( GartelixGenericItem newItem )
        {   // Copy our content
            this.u32_uid        = newItem.u32_uid;
            this.str_system     = newItem.str_system;
            this.str_name       = newItem.str_name;
            this.str_value      = newItem.str_value;
            this.str_units      = newItem.str_units;
            this.str_description= newItem.str_description;
            this.str_type       = newItem.str_type;
            this.s64_minValue   = newItem.s64_minValue;
            this.s64_maxValue   = newItem.s64_maxValue;
            // Every field is copied and the error is always cleared, even when the new item's
            // value would fail SetValue.
            this.str_error      = null;

            // Let our caller know we are updated
            return true;
        }   // public bool Update( GartelixGenericItem newItem )

        /// <summary>
        /// Function to generate a string which the GUI can use to update this item
        /// </summary>
        /// <returns></returns>
        public string GetSetString()
        {
            return string.Format("<SYSTEM>{0}</><NAME>{1}</><VALUE>{2}</>", this.str_system, this.str_name, this.str_value);
        }   // public string GetSetString()

        /// <summary>
        /// Function to set the internal data of the value, verification of the type is done based off the types.
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public bool SetValue( string newValue )
        {   // Check our Value based off our maximum and minimum values
            switch(this.str_type)
            {
                case "IS_BUFFER":
                    // The length is checked only against max. The min is ignored for text types.
                    if(newValue.Length > this.s64_maxValue )
                    {   // String is too long for the value we are trying to set for this
                        Log.Record("GartelixGenericItem::SetValue(IS_BUFFER) - String Length Too long Max is [" + this.s64_maxValue.ToString() + "] and supplied [" + newValue.Length.ToString() + "]");
                        this.str_error = "String Length Too long Max is [" + this.s64_maxValue.ToString() + "] and supplied[" + newValue.Length.ToString() + "]";
                        return false;
                    }
                    break;
                case "IS_STRING":
                    if( newValue.Length > this.s64_maxValue )
                    {   // String is too long for the value we are trying to set for this
                        Log.Record("GartelixGenericItem::SetValue(IS_STRING) - String Length Too long Max is [" + this.s64_maxValue.ToString() + "] and supplied [" + newValue.Length.ToString() + "]");
                        this.str_error = "String Length Too long Max is [" + this.s64_maxValue.ToString() + "] and supplied[" + newValue.Length.ToString() + "]";
                        return false;
                    }
                    break;
                case "IS_U32":
                case "IS_U16":
                case "IS_U8":                
                    UInt32 u32_tmp = 0;
                    // Every unsigned width is parsed as UInt32. The range is enforced only by the
                    // item's MIN/MAX, and a max above UInt32 range wraps when cast.
                    if(UInt32.TryParse(newValue, out u32_tmp) == true )
                    {   //Check our bounds
                        if( u32_tmp > (UInt32)this.s64_maxValue)
                        {
                            Log.Record("GartelixGenericItem::SetValue(" + this.str_type + ") - Value [" + newValue + "] exceeds Max [" + this.s64_maxValue.ToString() + "]");
                            this.str_error = "Value [" + newValue + "] exceeds Max [" + this.s64_maxValue.ToString() + "]";
                            return false;
                        }
                        if (u32_tmp < (UInt32)this.s64_minValue)
                        {
                            Log.Record("GartelixGenericItem::SetValue(" + this.str_type + ") - Value [" + newValue + "] is below Min [" + this.s64_minValue.ToString() + "]");
                            this.str_error = "Value [" + newValue + "] is below Min [" + this.s64_minValue.ToString() + "]";
                            return false;
                        }
                    }
                    else
                    {   // Not a valid value
                        Log.Record("GartelixGenericItem::SetValue(" + this.str_type + ") - Value [" + newValue + "] is not a valid [" + this.str_type + "]");
                        this.str_error = "Value [" + newValue + "] is not a valid [" + this.str_type + "]";
                        return false;
                    }
                    break;
                case "IS_FLAG":                    
                    // Any text other than "true" (in any case) becomes "false". A flag value never
                    // fails.
                    if( newValue.ToUpper() == "TRUE")
                    {
                        newValue = "true";
                    }
                    else
                    {   // Default to FALSE
                        newValue = "false";
                    }
                    break;
                case "IS_S32":
                case "IS_S16":
                case "IS_S8":
                    Int32 s32_tmp = 0;
                    // The signed widths share one Int32 parse. The limits are cast from Int64 to
                    // Int32, so limits outside that range wrap.
                    if (Int32.TryParse(newValue, out s32_tmp) == true)
                    {   //Check our bounds
                        if (s32_tmp > (Int32)this.s64_maxValue)
                        {
                            Log.Record("GartelixGenericItem::SetValue(" + this.str_type + ") - Value [" + newValue + "] exceeds Max [" + this.s64_maxValue.ToString() + "]");
                            this.str_error = "Value [" + newValue + "] exceeds Max [" + this.s64_maxValue.ToString() + "]";
                            return false;
                        }
                        if (s32_tmp < (Int32)this.s64_minValue)
                        {
                            Log.Record("GartelixGenericItem::SetValue(" + this.str_type + ") - Value [" + newValue + "] is below Min [" + this.s64_minValue.ToString() + "]");
                            this.str_error = "Value [" + newValue + "] is below Min [" + this.s64_minValue.ToString() + "]";
                            return false;
                        }
                    }
                    else
                    {   // Not a valid value
                        Log.Record("GartelixGenericItem::SetValue(" + this.str_type + ") - Value [" + newValue + "] is not a valid [" + this.str_type + "]");
                        this.str_error = "Value [" + newValue + "] is not a valid [" + this.str_type + "]";
                        return false;
                    }
                    break;
                default:
                    // An unknown or null type rejects every value. The error is recorded but not
                    // logged.
                    this.str_error = "Unknown Type";
                    return false;
            }

            // Only a value that passed the checks is stored. IS_FLAG stores the normalized
            // "true"/"false" text.
            this.str_value = newValue;
            this.str_error = null;
            return true;
        }   // public bool SetValue( string newValue )

        /// <summary>    
        /// Function to provide the caller with a string representation of the Data
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {   // Create our return data
            StringBuilder retVal = new StringBuilder();

            // Follow our protocols and insert our system / name right out the gate following our standard format
            retVal.Append("<SYSTEM>" + this.str_system + "</>");
            // The system and name always come first, in the same tags GetSetString uses.
            retVal.Append("<NAME>" + this.str_name + "</>");

            // Iterate through all our remaining entities and dump them into the packet
            retVal.Append("<UID>" + this.u32_uid.ToString("X8") + "</>");

            // Insert our structured data into a string format
            retVal.Append("<VALUE>" + this.str_value + "</>");
            retVal.Append("<UNITS>" + this.str_units + "</>");

            retVal.Append("<MIN>" + this.s64_minValue.ToString() + "</>");
            retVal.Append("<MAX>" + this.s64_maxValue.ToString() + "</>");
            retVal.Append("<DESC>" + this.str_description + "</>");
            retVal.Append("<TYPE>" + this.str_type + "</>");

            return retVal.ToString();
        }   // public override string ToString()

        /// <summary>
        /// Static function used to parse a received generic item string and create an object from the string.
        /// </summary>
        /// <param name="genericItemToParse"></param>
        /// <returns></returns>
        public static GartelixGenericItem Parse(string genericItemToParse)
        {   // So we follow the same standard as the Packet class and create a temporary storage of the structured data
            // in the packet as individual strings.
            GartelixGenericItem retValue = new GartelixGenericItem();
            Dictionary<string, string> items = Gartelix.DML.GartelixDML.Breakdown(genericItemToParse);
            if (items == null)
            {
                Log.Record("static GartelixGenericItem::Parse(string) - Failed to Parse [" + genericItemToParse + "]");
                return null;
            }

            // Create a working variable to pass into the dictionary as the U32, Min and MAX are not stored as strings for the final
            // items
            string str_tmp;

            // Let's start with the items that need to be numerical. First the UID
            if (items.TryGetValue("UID", out str_tmp) == true)
            {   // Try to convert the value into our internal storage
                // The UID must be hex, matching the X8 format that ToString writes.
                if (UInt32.TryParse(str_tmp, NumberStyles.HexNumber, null, out retValue.u32_uid) == false)
                {   // The value is bad
                    Log.Record("GartelixGenericItem::Parse() - The UID Value [" + str_tmp + "] is NOT a valid number");
                    return null;
                }
            }
            else
            {   // There is no UID
                Log.Record("GartelixGenericItem::Parse() - The string [" + genericItemToParse + "] is missing the UID");
                return null;
            }

            // MIN and MAX are required and must be decimal, since SetValue depends on them for its
            // bounds checks.
            if( items.TryGetValue("MIN", out str_tmp ) == true )
            {   // Try to convert the value into our internal storage
                if( Int64.TryParse(str_tmp, out retValue.s64_minValue ) == false )
                {   // The value is bad
                    Log.Record("GartelixGenericItem::Parse() - The MIN Value [" + str_tmp + "] is NOT a valid number");
                    return null;
                }
            }
            else
            {   // There is no MIN
                Log.Record("GartelixGenericItem::Parse() - The string [" + genericItemToParse + "] is missing the MINIMUM");
                return null;
            }

            if( items.TryGetValue("MAX", out str_tmp) == true )
            {   // Try to convert the value into our internal storage
                if( Int64.TryParse(str_tmp, out retValue.s64_maxValue ) == false )
                {   // The value is bad
                    Log.Record("GartelixGenericItem::Parse() - The MAX Value [" + str_tmp + "] is NOT a valid number");
                    return null;
                }
            }
            else
            {   // There is no MAX
                Log.Record("GartelixGenericItem::Parse() - The string [" + genericItemToParse + "] is missing the MAXIMUM");
                return null;
            }

            // Try to get a parsed result out for system
            if( items.TryGetValue("SYSTEM", out retValue.str_system ) == false )
            {   // Issue failed to parse the system
                Log.Record("GartelixGenericItem::Parse() - The string [" + genericItemToParse + "] is missing the SYSTEM");
                return null;
            }

            // Try to get a parsed result out for name
            if (items.TryGetValue("NAME", out retValue.str_name) == false)
            {   // Issue failed to parse the name
                Log.Record("GartelixGenericItem::Parse() - The string [" + genericItemToParse + "] is missing the NAME");
                return null;
            }

            // Try to get a parsed result out of the value
            if (items.TryGetValue("VALUE", out retValue.str_value) == false)
            {   // Issue failed to parse the value
                Log.Record("GartelixGenericItem::Parse() - The string [" + genericItemToParse + "] is missing the VALUE");
                return null;
            }

            // Try to get a parsed result out of the description
            if (items.TryGetValue("DESC", out retValue.str_description) == false)
            {   // Issue failed to parse the description
                Log.Record("GartelixGenericItem::Parse() - The string [" + genericItemToParse + "] is missing the DESCRIPTION");
                return null;
            }

            // Try to get a parsed result out of the type
            if (items.TryGetValue("TYPE", out retValue.str_type) == false)
            {   // Issue failed to parse the type
                Log.Record("GartelixGenericItem::Parse() - The string [" + genericItemToParse + "] is missing the TYPE");
                return null;
            }

            // Try to get a parsed result out for units
            if (items.TryGetValue("UNITS", out retValue.str_units) == false)
            {   // Units are optional
                Log.Record("GartelixGenericItem::Parse() - The string [" + genericItemToParse + "] is missing the UNITS, but we can keep on trucking");
                // Only UNITS is optional. A missing UNITS is stored as an empty string, never
                // null.
                retValue.str_units = "";
            }

            // Return our new object
            return retValue;
        }   // public static GartelixGenericItem Parse(string genericItemToParse)
    }   // internal class GartelixGenericItem
}   // namespace Gartelix.Embedded
