/*
 * Runs a connectivity check at startup. GetHtmlFromUri fetches the first 80 characters of a web
 * page, and Start sorts the outcome into three logged cases: no network, a page without the
 * expected marker text, or a working connection. It then logs the date and time parts returned by
 * NetworkTime.GetNetworkTime.
 */
using UnityEngine;
using System.Net;
using System.IO;
using System;

public class CheckMyConnection : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        string result = GetHtmlFromUri("http://google.com");

        if (result == string.Empty)
        {
            Debug.Log("Khong co mang");
        }
        else if (!result.Contains("schema.org/WebPage"))
        {
            Debug.Log("Mang co van de");
        }
        else
        {
            Debug.Log("Mang ngon luon");
        }


        var dt = NetworkTime.GetNetworkTime();

        Debug.Log("nam " + dt.Year + " thang " +  dt.Month + " ngay " + dt.Day + " gio " + dt.Hour + " phut " + dt.Minute + " giay " + dt.Second);
    }

    public static string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);

        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                // Only status codes 200 through 298 count as success; any other code leaves html
                // empty.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are limiting the array to 80 so we don't have
                        //to parse the entire html document
                        char[] cs = new char[80];
                        // If the stream yields fewer than 80 characters, the unread slots stay
                        // '\0' and are still appended below.
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            // Any exception from the request or the read yields an empty string, which Start
            // treats as no network.
            return string.Empty;
        }
        return html;
    }
}
