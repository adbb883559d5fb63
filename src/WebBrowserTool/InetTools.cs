using System;
using System.Collections.Generic;
using System.Net;
using System.Management;
using ApplicationLogger;
using SystemSettings;

namespace WebBrowserTool
{
    /// <summary>
    /// Checks reachability at three levels: one page, host name resolution, and adapter state. Each
    /// check traps its exception, logs it and reports false.
    /// </summary>
    public class InetTools
    {
        /// <summary>
        /// These hosts are tried in this order by IsInternetAvailable, and any one that resolves is
        /// enough.
        /// </summary>
        private static string ibmHostName = "www.serviceprovider.example";
        private static string evritraHostName = "www.devicevendor.example";
        private static string googleHostName = "www.google.com";
        
        /// <summary>
        /// Checks if the specified URL is reachable
        /// This verifies the actual page is available to the user not just an internet connection
        /// </summary>
        /// <param name="netAddress">net address to test</param>
        /// <returns>true if the url is available</returns>
        public static bool IsWebResourceAvailable(string netAddress)
        {
            bool isUrlAvailable = false;
            HttpWebRequest httpWebReq = null;
            HttpWebResponse httpWebResp = null;
            try
            {
                // The scheme picks the request type. A non-HTTP address fails this cast with
                // InvalidCastException, which is caught and gives false.
                httpWebReq = (HttpWebRequest)WebRequest.Create(netAddress);
                // GetResponse throws WebException for 4xx and 5xx replies, so those reach the
                // catch, not the status test below.
                httpWebResp = (HttpWebResponse)httpWebReq.GetResponse();
                httpWebReq.Abort();
                // Only 200 counts, so a reply such as 204 gives false. Redirects are followed by
                // default, so a redirect ending at a 200 page counts.
                if (httpWebResp.StatusCode == HttpStatusCode.OK)
                {
                    isUrlAvailable = true;
                }
            }
            catch (Exception e)
            {
                //the url isn't available so just log the exception
                isUrlAvailable = false;
                //log the error
                ApplicationLogger.ApplicationLogger logger = new ApplicationLogger.ApplicationLogger(RegistrySetting.LoggingRegistryPath, RegistrySetting.LogDir);
                //passing a msg that we want to be very sure we can dump to the log without exception
                logger.LogExceptionBadMsg(e.Source, e.TargetSite.ToString(), e.Message);
            }

            return isUrlAvailable;
        }

        /// <summary>
        /// Checks to see if a connection to the internet is currently available
        /// </summary>
        /// <returns>returns true if a connection is available</returns>
        /// Connected to the internet <-> IsAlive <-> have an active network adapter
        public static bool IsInternetAvailable()
        {

            //hosts to resolve to see if IsAlive
            string[] urlToTry = { evritraHostName, ibmHostName, googleHostName};

            bool isInetAlive = false;

            // A host that fails is logged and the next one is tried. The result is false only when
            // all three fail.
            foreach (string s in urlToTry)
            {
                try
                {
                    //List the IP address associated with a host name or IP address.
                    System.Net.IPHostEntry ipHostInfo = System.Net.Dns.GetHostEntry(s);

                    // A lookup that returns no addresses counts as a miss and is not logged.
                    if (!(ipHostInfo.AddressList == null) && (ipHostInfo.AddressList.Length > 0))
                    {
                        isInetAlive = true;
                        //we have an internet connection lets get out of here
                        break;
                    }
                }
                catch(Exception e)
                {
                    isInetAlive = false;
                    //log the error
                    ApplicationLogger.ApplicationLogger logger = new ApplicationLogger.ApplicationLogger(RegistrySetting.LoggingRegistryPath, RegistrySetting.LogDir);
                    //passing a msg that we want to be very sure we can dump to the log without exception
                    logger.LogExceptionBadMsg(e.Source, e.TargetSite.ToString(), e.Message);
                }
            }

            return isInetAlive;
        }

        /// <summary>
        /// Checks to see if a network adapter is present
        /// </summary>
        /// <returns>returns true if a CONNECTED network adapter is found</returns>
        public static bool IsNetworkAdapterAvailable()
        {

            bool hasAdapterWithAccess = false;

            ManagementObjectSearcher searcher;
            ManagementObject oMgmtObj;

            try
            {
                //WMI Query to determine if internet is accessible
                searcher = new ManagementObjectSearcher("SELECT NetConnectionStatus FROM Win32_NetworkAdapter");

                // The using disposes the enumerator on every exit, including the break below.
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        oMgmtObj = (ManagementObject)enumerator.Current;
                        //if we find an adapter reporting an active connection then we obviously have internet access
                        if (oMgmtObj["NetConnectionStatus"] != null)
                        {
                            // Convert.ToInt32 accepts whatever boxed integer type WMI hands back
                            // for this property.
                            if (Convert.ToInt32(oMgmtObj["NetConnectionStatus"]).Equals(2))
                            {
                                //if the status is two (connected) go ahead and return that we have an adapter available
                                hasAdapterWithAccess = true;
                                break;
                            }
                        }
                    }
                }

                searcher.Dispose();
            }
            catch (Exception e)
            {
                //log the error
                ApplicationLogger.ApplicationLogger logger = new ApplicationLogger.ApplicationLogger(RegistrySetting.LoggingRegistryPath, RegistrySetting.LogDir);
                //passing a msg that we want to be very sure we can dump to the log without exception
                logger.LogExceptionBadMsg(e.Source, e.TargetSite.ToString(), e.Message);
            }

            // False both when no adapter reports status 2 and when the query itself fails.
            return hasAdapterWithAccess;
        }

    }
}
