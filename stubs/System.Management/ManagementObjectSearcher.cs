// Stand-in for WMI (System.Management; under Mono ManagementObjectSearcher.Get throws
// NotImplementedException), built where the OS is not Windows. It answers
// "SELECT * FROM Win32_PnPEntity [where <property> Like "<pattern>"]" from the entries in the
// device folder: one file a device, with DeviceID=, Description= and Caption= lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Gartelix.Stubs;

namespace System.Management
{
    internal class ManagementObjectSearcher : IDisposable
    {
        private static readonly Regex regex_query = new Regex(
            @"^\s*SELECT\s+\*\s+FROM\s+Win32_PnPEntity(\s+WHERE\s+(?<property>\w+)\s+LIKE\s+""(?<pattern>[^""]*)"")?\s*$",
            RegexOptions.IgnoreCase);

        private readonly string str_query;

        public ManagementObjectSearcher(string queryString)
        {
            this.str_query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementBaseObject> lst_found = new List<ManagementBaseObject>();
            Match match = regex_query.Match(this.str_query);
            string str_folder = DeviceFolder.Path;

            // Any query other than these forms, including other classes or WHERE clauses, gives an
            // empty collection here, where WMI would answer it or throw ManagementException.
            if (!match.Success || str_folder == null || !Directory.Exists(str_folder))
                return new ManagementObjectCollection(lst_found);

            // WQL LIKE: % is any run of characters, _ is one character, case is ignored.
            Regex regex_like = new Regex("^" + Regex.Escape(match.Groups["pattern"].Value).Replace("%", ".*").Replace("_", ".") + "$",
                                         RegexOptions.IgnoreCase | RegexOptions.Singleline);

            foreach (string str_entry in Directory.GetFiles(str_folder, "*" + DeviceFolder.EntryExtension).OrderBy(name => name))
            {
                ManagementBaseObject device = new ManagementBaseObject(File.ReadAllLines(str_entry));
                if (!match.Groups["property"].Success || regex_like.IsMatch(Convert.ToString(device.GetPropertyValue(match.Groups["property"].Value))))
                    lst_found.Add(device);
            }

            return new ManagementObjectCollection(lst_found);
        }

        /// <summary>
        /// Does nothing here; the real searcher releases its WMI resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    internal class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> lst_objects;

        public ManagementObjectCollection(List<ManagementBaseObject> objects)
        {
            this.lst_objects = objects;
        }

        public IEnumerator<ManagementBaseObject> GetEnumerator()
        {
            return this.lst_objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    internal class ManagementBaseObject
    {
        public ManagementBaseObject(IEnumerable<string> lines)
        {
            foreach (string str_line in lines)
            {
                int s32_equals = str_line.IndexOf('=');
                if (s32_equals > 0)
                    this.Properties.Add(new PropertyData(str_line.Substring(0, s32_equals).Trim(), str_line.Substring(s32_equals + 1).Trim()));
            }
        }

        public List<PropertyData> Properties { get; } = new List<PropertyData>();

        /// <summary>
        /// A name the class does not define at all throws ManagementException in WMI, but gives
        /// null in this stub.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            // A property the entry does not set reads as null, as an unset WMI property does.
            return this.Properties.FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase))?.Value;
        }
    }

    internal class PropertyData
    {
        public PropertyData(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; }
        /// <summary>
        /// Values are always the trimmed strings of the entry file, whereas WMI gives typed values
        /// such as numbers or arrays.
        /// </summary>
        public object Value { get; }
    }
}
