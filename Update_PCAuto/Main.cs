/*
 * Talks to an update server over HTTP: one method fetches a version text and returns it, the other
 * reports client details as a GET query string. Both swallow any exception and close what they
 * opened in finally.
 */
using System.Net;
using System.IO;
using System.Text;

namespace Update_PCAuto
{
    public class Main
    {
        private static string urlVersion = "http://updates.example/SoftLog/version.txt";
        private static string urlInformations = "http://updates.example/SoftLog/InfosWtre.php";

        public string Get_LastVersion()
        {
            HttpWebResponse objResponse = null;
            StreamReader strmResponse = null;
            string strData = null;
            try
            {
                HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(urlVersion);
                objResponse = (HttpWebResponse)objRequest.GetResponse();
                // The body is decoded as ISO-8859-1 whatever charset the server declares.
                strmResponse = new StreamReader(objResponse.GetResponseStream(), Encoding.GetEncoding("iso-8859-1"));
                strData = strmResponse.ReadToEnd();
            }
            catch
            {
                // Any failure, including an HTTP error status that GetResponse raises, makes the
                // method return null.
                strData = null;
            }
            finally
            {
                if (objResponse != null)
                    objResponse.Close();
                if (strmResponse != null)
                    strmResponse.Close();
            }
            return strData;
        }

        public void Set_Informations(string PCamVersion,string OS,  string Architecture, string PCName)
        {
            HttpWebResponse objResponse = null;
            // Values are appended exactly as given.
            string requestUrl = urlInformations + "?PCAMVersion=" + PCamVersion + "&OS=" + OS + "&Architecture=" + Architecture + "&PCName=" + PCName;

            try
            {
                HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(requestUrl);
                // The server is reached only for the request's effect; the response body is never
                // read, and any failure is silently ignored.
                objResponse = (HttpWebResponse)objRequest.GetResponse();
            }
            catch
            {
                
            }
            finally
            {
                if (objResponse != null)
                    objResponse.Close();
            }
        }
    }
}
