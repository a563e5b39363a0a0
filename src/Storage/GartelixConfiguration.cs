/*
 * Keeps settings as key/value strings in memory, read from a text file whose lines look like
 * "key==value". The constructor loads the file, or creates an empty one if it is missing.
 * GetConfig, AddConfig and Exists work on memory only, and nothing is written until Update merges
 * the in-memory values back into the file's current lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Gartelix.Logging;

namespace Gartelix.Storage
{
    class GartelixConfiguration
    {
        private Dictionary<string, string> dict_str_config;
        private string str_filename;

        public GartelixConfiguration(string path, string name)
        {
            dict_str_config = new Dictionary<string, string>();
            str_filename = path + "\\" + name;
            
            // LoadConfig returns false only when the file is missing, so the new empty file makes
            // the static Exists true from then on.
            if (!this.LoadConfig(str_filename))
                File.Create(str_filename).Close();
        }

        public string GetConfig(string name)
        {
            if (dict_str_config.Keys.Contains(name))
                return dict_str_config[name];

            return null;
        }

        public bool AddConfig(string name, string value)
        {
            try
            {
                // The indexer overwrites an existing key; a null name throws, and that is logged
                // and reported as false.
                dict_str_config[name] = value;
                return true;
            }
            catch (Exception ex)
            {
                Log.Record("GartelixConfiguration.AddConfig() - Exception when Adding [" + name + "] with value [" + value + "] to the Configuration, Exception as follows : " + Environment.NewLine + ex.Message);
                return false;
            }

        }

        public bool Update()
        {
            return SaveConfig(str_filename);
        }

        public bool Exists(string id) { return dict_str_config.ContainsKey(id); }
        public static bool Exists(string path, string name) { return File.Exists(path + "\\" + name); }

        private bool LoadConfig(string filename)
        {
            if(!File.Exists(filename))
            {
                return false;
            }

            string[] strs_config = File.ReadAllLines(filename);

            for (int count = 0; count < strs_config.Length; count++)
            {
                if (strs_config[count].Contains(@"//"))
                    continue;

                if (strs_config[count].Contains("=="))
                {
                    // "a==b==c" splits into three parts and "a==" into one, so both are logged and
                    // skipped. A key that appears again later overwrites the earlier value.
                    string[] halves = strs_config[count].Split(new string[] { "==" }, StringSplitOptions.RemoveEmptyEntries);

                    if (halves.Length != 2)
                    {
                        Log.Record("GartelixConfiguration.LoadConfig() - Found config error on line [" + count.ToString() + "] in entry [" + strs_config[count] + "]");
                        continue;
                    }

                    dict_str_config[halves[0]] = halves[1];
                }
            }

            return true;
        }

        private bool SaveConfig(string filename)
        {
            string[] str_sourceConfig;
            List<string> lst_finalConfig = new List<string>();
            List<string> lst_inNeed = new List<string>();

            // The file is read again so that its comment lines and the order of its entries
            // survive the rewrite.
            if (File.Exists(filename))
            {
                str_sourceConfig = File.ReadAllLines(filename);
            }
            else
            {
                str_sourceConfig = new string[1];
                str_sourceConfig[0] = "// File created on [" + DateTime.Now.ToString("HHmmss:ddMMyy") + "]" + Environment.NewLine  + "// Version 1.0";
            }

            lst_inNeed.AddRange(dict_str_config.Keys);

            for (int count = 0; count < str_sourceConfig.Length; count++)
            {
                if (str_sourceConfig[count].Contains(@"//"))
                {
                    lst_finalConfig.Add(str_sourceConfig[count]);
                    // A key whose value holds "//" was saved as this line, so it is not appended again.
                    lst_inNeed.RemoveAll(key => str_sourceConfig[count] == key + "==" + dict_str_config[key]);
                    continue;
                }

                // Lines without "==" are left out of the rewritten file.
                if (!str_sourceConfig[count].Contains("=="))
                    continue; // Must be a no-op command

                string[] halves = str_sourceConfig[count].Split(new string[] { "==" }, StringSplitOptions.RemoveEmptyEntries);

                if (halves.Length != 2)
                {
                    Log.Record("GartelixConfiguration.SaveConfig() - Found config error on existing config items at line [" + count.ToString() + "] in entry [" + str_sourceConfig[count] + "]");
                    continue;
                }

                // The disabling prefix contains "//", so later loads ignore the line and later
                // saves copy it unchanged.
                if (!dict_str_config.ContainsKey(halves[0])) // User doesnt need it.. so comment/disable it
                    lst_finalConfig.Add(@"// - UNUSED-- //" + halves[0] + "==" + halves[1] + Environment.NewLine);
                else
                {
                    lst_inNeed.Remove(halves[0]); // User needed, so add it to the updated list
                    // WriteAllLines adds its own line ending after this one, so each entry is
                    // followed by a blank line, which a later load skips.
                    lst_finalConfig.Add(halves[0] + "==" + dict_str_config[halves[0]] + Environment.NewLine);
                }
            }

            // Keys not found in the file are appended after all existing lines.
            for (int count = 0; count < lst_inNeed.Count; count++)
                    lst_finalConfig.Add(lst_inNeed[count] + "==" + dict_str_config[lst_inNeed[count]] + Environment.NewLine);

            // The whole file is rewritten. I/O exceptions are not caught, so the method either
            // returns true or throws.
            File.Delete(filename);
            File.WriteAllLines(filename, lst_finalConfig.ToArray());

            return true;
        }
    }
}
