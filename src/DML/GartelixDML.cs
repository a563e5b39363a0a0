/*
 * Parses a DML-encoded string into a dictionary of upper-cased keys and string values. Text before
 * the first '<' is dropped, the rest is cut at each "</>" marker, and each piece is split at its
 * first '>'. Any malformed input is logged and gives null, not a partial dictionary.
 */
using System;
using System.Collections.Generic;

namespace Gartelix.DML
{
    static class GartelixDML
    {
        public static Dictionary<string, string> Breakdown(string dmlString)
        {
            Dictionary<string, string> ret;
            string stripped;
            string[] elements;
            int indx;

            indx = dmlString.IndexOf('<');
            if (indx < 0)
            {
                Logging.Log.Record("GartelixDML::Breakdown() - The string [" + dmlString + "] does not contain a valid DML Encoded Item.\r\n    - Failed at the find of the starting '<'");
                return null;
            }
            stripped = dmlString.Substring(indx);

            ret = new Dictionary<string, string>();
            // For example "x<a>1</><b>2</>" leaves ["<a>1", "<b>2"]; RemoveEmptyEntries keeps the
            // trailing marker from adding an empty piece.
            elements = stripped.Split(new string[] { "</>" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < elements.Length; i++)
            {
                // The first '>' ends the key, so "<name>value" yields key "NAME" and value "value",
                // and a '>' in the value stays in the value.
                indx = elements[i].IndexOf('>');
                if (indx < 0)
                {
                    Logging.Log.Record("GartelixDML::Breakdown() - The Element [" + elements[i] + "] does not contain a valid DML Encoded Item.\r\n    - Failed at the find of the closing '>' of the identifier");
                    return null;
                }
                // Dictionary.Add throws on a repeated key, and because keys are upper-cased first,
                // "<a>" and "<A>" collide.
                ret.Add(elements[i].Substring(1, indx - 1).ToUpper(), elements[i].Substring(indx + 1));
            }

            return ret;
        }
    }
}
