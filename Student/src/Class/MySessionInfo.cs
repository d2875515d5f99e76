/*
 * Reads the machine's logon session identifier through WMI queries against the root\CIMV2
 * namespace. Each read of sessionSignature runs getSessionSignature again. That method asks for
 * the LogonId of logon sessions with LogonType 2 and falls back to all sessions if none come back.
 * The query helper builds a WQL SELECT from a column, a class and an optional filter, and joins
 * that column's value from every returned object into one string.
 */
using System;
using System.Management;

namespace StudentApplication.Class
{
    class MySessionInfo
    {
        //WMI has everything
        private const string scope = @"root\CIMV2";

        public MySessionInfo()
        {
        }

        private string getWmiObjectValue(string valueName, string wmiQueryTable)
        {
            return getWmiObjectValue(valueName, wmiQueryTable, null);
        }
        /// <summary>
        /// A null or empty filter gives a query without a WHERE clause. Values from all matching
        /// objects are appended without a separator, so LogonIds "1" and "2" give "12", and no
        /// match gives an empty string.
        /// </summary>
        private string getWmiObjectValue(string valueName, string wmiQueryTable, string wherePart)
        {
            string query;

            if (wherePart == null || wherePart == "")
            {
                query = string.Format("SELECT {0} FROM {1}", valueName, wmiQueryTable);
            }
            else
            {
                query = string.Format("SELECT {0} FROM {1} WHERE {2}", valueName, wmiQueryTable, wherePart);
            }
            //Connect to WMI 
            ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(scope, query);
            ManagementObjectCollection data = objSearcher.Get();
            //There could be several, but we assume there's only one
            string result = "";
            foreach (ManagementObject o in data)
            {
                result += o[valueName].ToString();
            }
            return result;
        }

        private string getSessionSignature()
        {
            //Type can for instance be a Desktop login or a Network login etc. 
            //Interactive logons are preferred; otherwise any logon type is used
            //See http://msdn2.microsoft.com/en-us/library/aa394172.aspx for valid values
            string session = getWmiObjectValue("LogonId", "Win32_LogonSession", "LogonType=2");
            // An empty result means no LogonType 2 session matched, so the second query drops the
            // filter.
            if (session.Length == 0)
            {
                session = getWmiObjectValue("LogonId", "Win32_LogonSession");
            }
            return session;
        }
        
        public string sessionSignature
        {
            get { return getSessionSignature(); }
        }

    }
}
