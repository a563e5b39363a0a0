namespace Gartelix
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    public class GenericEventArgs : EventArgs
    {
        private string str_identity;
        private Dictionary<string, string> dict_params;
        private Boolean flg_successful;

        public string Identity
        {
            get
            {
                return str_identity;
            }
        }

        public Dictionary<string, string> Parameters
        {
            get
            {
                return dict_params;
            }
        }

        public bool TestSuccessful
        {
            get
            {
                return flg_successful;
            }
        }

        public GenericEventArgs(string id, Boolean success, string str_xml)
        {
            // Each opening tag is a key and the text after it its value, so "<a>1</a><b>2</b>"
            // and "<a>1</><b>2</>" both store a=1 and b=2; closing tags are skipped.
            MatchCollection elements = Regex.Matches(str_xml, "<([^/>][^>]*)>([^<]*)");

            this.str_identity = id;
            this.flg_successful = success;

            this.dict_params = new Dictionary<string, string>(elements.Count);
            // A repeated key keeps the last value because the indexer overwrites.
            foreach (Match element in elements)
            {
                this.dict_params[element.Groups[1].Value] = element.Groups[2].Value;
            }
        }
    }
}
