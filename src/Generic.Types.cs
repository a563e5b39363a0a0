namespace Gartelix
{
    using System;
    using System.Collections.Generic;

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
            // Splits on both angle brackets, so "<a>1</a><b>2</b>" gives
            // "a","1","/a","b","2","/b"; consecutive tokens pair up as key then value, which
            // stores a=1, /a=b and 2=/b.
            string[] strings = str_xml.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);

            this.str_identity = id;
            this.flg_successful = success;

            this.dict_params = new Dictionary<string, string>(strings.Length / 2);
            // An odd trailing token is dropped, and a repeated key keeps the last value because
            // the indexer overwrites.
            for (int index = 0; index < strings.Length / 2; index++)
            {
                this.dict_params[strings[(index * 2) + 0]] = strings[(index * 2) + 1];
            }
        }
    }
}
