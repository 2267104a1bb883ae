/*
 * Holds one history entry as it is read from and written to the JSON file: two names, three
 * numeric version parts and a message.
 */
using System;

namespace GenVersion
{
    class Version
    {
        public string itemname
        {
            get;
            set;
        }
        public string projectname
        {
            get;
            set;
        }   
        public int first
        {
            get;
            set;
        }
        public int second
        {
            get;
            set;
        }
        public int third
        {
            get;
            set;
        }       
        public string message
        {
            get;
            set;
        }
        /// <summary>
        /// Example: first 1, second 2 and third 4 give "v1.2.4".
        /// </summary>
        public String getVersionString()
        {
            return "v" + first + "." + second + "." + third;
        }
    }
}
