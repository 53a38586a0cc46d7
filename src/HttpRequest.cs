using System;
using System.Net;
using System.Text;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using UnityEngine;

public class HttpRequest
{
    /// <summary>
    /// http post
    /// </summary>
    public static void Post(string url, string postData, Action<string, string> action, bool ServerCertificateValidation)
    {
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (ServerCertificateValidation)
            {
                request.ServerCertificateValidationCallback = delegate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
                {
                    return true;
                };
            }
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = Encoding.UTF8.GetByteCount(postData);

            HttpData httpData = new HttpData();
            httpData.request = request;
            httpData.action = action;
            httpData.arg = postData;
            httpData.size = 0;

            request.BeginGetRequestStream(RequestProceed, httpData);
        }
        catch (Exception e)
        {
			MyLog.LogError("从CDN上获取文件出错：" + e.ToString());
        }
    }

    private static void RequestProceed(IAsyncResult asyncResult)
    {
        HttpData httpData = (HttpData)asyncResult.AsyncState;
        if (httpData == null)
        {
            return;
        }
        try
        {
            HttpWebRequest request = httpData.request;
            Stream stream = request.EndGetRequestStream(asyncResult);
            byte[] data = Encoding.UTF8.GetBytes(httpData.arg);
            stream.Write(data, 0, data.Length);
            stream.Close();

            request.BeginGetResponse(ResponesProceed, httpData);
        }
        catch (Exception e)
        {
            Debug.LogError("RequestProceed Exception:" + e);
        }
    }

    private static void ResponesProceed(IAsyncResult asyncResult)
    {
        HttpData httpData = (HttpData)asyncResult.AsyncState;
        if (httpData == null)
        {
            return;
        }
        HttpWebResponse response = null;
        StreamReader sr = null;
        bool invoked = false;
        try
        {
            HttpWebRequest request = httpData.request;
            response = (HttpWebResponse)request.EndGetResponse(asyncResult);
            sr = new StreamReader(response.GetResponseStream());
            string str = sr.ReadToEnd();
            if (httpData.action != null)
            {
                invoked = true;
                httpData.action.Invoke(str, string.Empty);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("ResponesProceed Exception:" + e);
            if (!invoked && httpData.action != null)
            {
                httpData.action.Invoke(string.Empty, e.Message);
            }
        }
        finally
        {
            if (sr != null) sr.Close();
            if (response != null) response.Close();
        }
    }    

    /// <summary>
    /// http request
    /// </summary>
    public static void Request(string url, string arg, Action<string, string> action, bool ServerCertificateValidation, int size = 65536)
    {
        try
        {
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (ServerCertificateValidation)
            {
                request.ServerCertificateValidationCallback = delegate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors policyErrors)
                {
                    return true;
                };
            }
			request.ProtocolVersion = HttpVersion.Version10;
            HttpData httpData = new HttpData();
            httpData.request = request;
            httpData.action = action;
            httpData.arg = arg;
            httpData.size = size;
#if UNITY_IPHONE
			request.BeginGetResponse (EndGetRequest, httpData);
#else
            request.BeginGetResponse(EndGetRequest, httpData);
#endif
        }
        catch (Exception e)
        {
            MyLog.LogError("从CDN上获取文件出错：" + e.ToString());
        }
    }

    private static bool RemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        if (sslPolicyErrors == SslPolicyErrors.None)
            return true;

        bool result = true;
        System.Text.StringBuilder errorMessage = new System.Text.StringBuilder("The server could not be validated for the following reason(s):\r\n");

        if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) == SslPolicyErrors.RemoteCertificateNotAvailable) // 0x00000001
        {
            errorMessage.Append("\r\n    -The server did not present a certificate.\r\n");
            result = false;
        }
        else
        {
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) == SslPolicyErrors.RemoteCertificateNameMismatch) // 0x00000002
            {
                errorMessage.Append("\r\n    -The certificate name does not match the authenticated name.\r\n");
                result = false;
            }

            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.RemoteCertificateChainErrors) // 0x00000004
            {
                foreach (X509ChainStatus scStatus in chain.ChainStatus)
                {
                    if (scStatus.Status != X509ChainStatusFlags.RevocationStatusUnknown &&
                        scStatus.Status != X509ChainStatusFlags.OfflineRevocation)
                    {
                        break; // out of foreach loop
                    }

                    if (scStatus.Status != X509ChainStatusFlags.NoError)
                    {
                        errorMessage.Append("\r\n    -" + scStatus.StatusInformation);
                        result = false;
                    }
                }
            }
        }

        if (!result)
        {
            errorMessage.Append("\r\nDo you wish to override the security check?");
            result = true;
        }

        return result;
    }

	private static void EndGetRequest(System.IAsyncResult ar)
	{
		HttpData httpData = (HttpData)ar.AsyncState;
		if (httpData == null)
		{
			return;
		}
		HttpWebRequest request = httpData.request;
		if (request != null)
		{
			WebResponse webResponse = null;
			try
			{
				Stream responseStream = null;
				webResponse = request.EndGetResponse(ar);
				if (webResponse != null)
				{
					responseStream = webResponse.GetResponseStream();
				}
				if (responseStream != null)
				{
					MemoryStream memoryStream = new MemoryStream();
					byte[] buffer = new byte[httpData.size]; 
					int count;
					while ((count = responseStream.Read(buffer, 0, buffer.Length)) > 0)
					{    
						memoryStream.Write(buffer, 0, count);   
					}    

					if (httpData.action != null)
					{
						httpData.action.Invoke(Encoding.UTF8.GetString(memoryStream.ToArray()), httpData.arg);
					}
					memoryStream.Close();
					responseStream.Close();
					request.Abort();
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError("e:" + e);
			}
			finally
			{
				if (webResponse != null) webResponse.Close();
			}

		}
	}
}
