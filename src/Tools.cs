/*
 * Checks whether a URL answers by sending one HTTP request with the given timeout and reading up
 * to the first 8192 bytes of the reply. Any exception, including a timeout or an error status,
 * counts as offline.
 */
using System.IO;

namespace SoftwareActivation
{
    public class Tools
    {

        public static bool CheckOnline(string Url, int TimeOut)
        {
            byte[] buffer = new byte[8192];
            try
            {
                System.Net.HttpWebRequest Webrequest = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(Url);
                Webrequest.Timeout = TimeOut;
                using (System.Net.HttpWebResponse WebResponse = (System.Net.HttpWebResponse)Webrequest.GetResponse())
                using (System.IO.Stream Answer = WebResponse.GetResponseStream())
                {
                    // The bytes read are never used; getting this far without an exception is what
                    // counts as online. TimeOut is in milliseconds, as HttpWebRequest.Timeout
                    // expects.
                    Answer.Read(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        
    }
}
