/*
 * Queues HTTP requests, runs at most C_REQ_LIMIT of them at once, and moves each one through a
 * polled state machine until its callback fires. Request creates an Http object in the waiting
 * table, keyed by its uid. Update must be called repeatedly, usually through ForUpdate. It first
 * advances every working request and drops the finished ones, then moves waiting requests into the
 * working table while there is room. Each Http starts an asynchronous WebClient upload (for Post)
 * or download (for any other type), and the completion handlers set the state that the next Update
 * reads. Errors and timeouts are retried C_RE_CONNECT_TIME times before Finish reports to the
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine;

/// <summary>
/// Http管理器
/// </summary>
public class HttpMgr
{
    /// <summary>
    /// 超时时间
    /// </summary>
    public const int C_TIME_OUT = 30;

    /// <summary>
    /// 重连次数
    /// </summary>
    public const int C_RE_CONNECT_TIME = 5;

    /// <summary>
    /// 请求上限
    /// </summary>
    public const int C_REQ_LIMIT = 10;

    private static HttpMgr _instance;
    /// <summary>
    /// Requests that have been accepted but not started, keyed by Http.uid; Update moves them into
    /// _works. Both tables are static, so every HttpMgr instance shares them.
    /// </summary>
    private static readonly Dictionary<int, Http> _waits = new Dictionary<int, Http>();
    /// <summary>
    /// Requests whose transfer has been started. Its size stays within C_REQ_LIMIT only because
    /// Update checks the count before admitting a request.
    /// </summary>
    private static readonly Dictionary<int, Http> _works = new Dictionary<int, Http>();
    /// <summary>
    /// Reassigned in each pass to a snapshot of one table's values, so a pass iterates the copy
    /// instead of the live dictionary.
    /// </summary>
    private static Queue<Http> _tempQueue = new Queue<Http>();
    /// <summary>
    /// Uids collected during a pass and removed after the loop, because removing from a Dictionary
    /// while enumerating it throws.
    /// </summary>
    private static readonly List<int> _overs = new List<int>();

    /// <summary>
    /// 作为单例使用
    /// </summary>
    /// <returns></returns>
    public static HttpMgr GetInstance()
    {
        if (_instance == null)
        {
            // Created on first use; it holds no state of its own, since the tables are static.
            _instance = new HttpMgr();
        }
        return _instance;
    }


    #region 外部接口
    /// <summary>
    /// 发送请求
    /// </summary>
    /// <param name="url"></param>
    /// <param name="data"></param>
    /// <param name="call"></param>
    /// <param name="type"></param>
    /// <param name="onlyOnce"></param>
    /// <param name="isJson"></param>
    /// <returns></returns>
    public int Request(string url, string data, Action<int, eHttpState, string> call = null, eHttpType type = eHttpType.Get, bool onlyOnce = false, bool isJson = true)
    {
        // A null or empty url returns 0, the same value returned for a rejected duplicate, so
        // callers get 0 when nothing was queued.
        if (!string.IsNullOrEmpty(url))
        {
            // With onlyOnce, a request is refused while another request for the same url is still
            // waiting or working and is not yet Complete or Finish.
            if (onlyOnce && GetHttpByUrl(url) != null)
            {
                return 0;
            }
            var http = new Http();
            // Only stores the arguments and sets the Start state; the transfer begins on a later
            // Update, after the request has been admitted to _works.
            http.Request(url, data, isJson, call, type, C_RE_CONNECT_TIME);
            _waits.Add(http.uid, http);
            return http.uid;
        }
        return 0;
    }

    /// <summary>
    /// 取消请求
    /// </summary>
    /// <param name="httpID"></param>
    public void Cancel(int httpID)
    {
        if (_waits.ContainsKey(httpID))
        {
            // Http.Cancel calls Finish at once, so the callback runs now with the Cancel state.
            // The entry stays in its table until the next Update finds it in Finish and removes
            // it. Unknown ids are ignored.
            _waits[httpID].Cancel();
        }
        else if (_works.ContainsKey(httpID))
        {
            _works[httpID].Cancel();
        }
    }

    /// <summary>
    /// 循环
    /// </summary>
    public void Update()
    {
        _overs.Clear();
        if (_works.Count > 0)
        {
            // Snapshot of the working requests; each one is advanced once in this pass.
            _tempQueue = new Queue<Http>(_works.Values);
            while (_tempQueue.Count > 0)
            {
                var http = _tempQueue.Dequeue();
                // This may call Finish synchronously, and Finish invokes the callback and sets the
                // Finish state during this same call.
                http.Update();
                if (http.state == eHttpState.Finish)
                {
                    _overs.Add(http.uid);
                }
            }
            if (_overs.Count > 0)
            {
                foreach (var i in _overs)
                {
                    if (_works.ContainsKey(i))
                    {
                        _works.Remove(i);
                    }
                }
            }
            _overs.Clear();
        }

        if (_waits.Count > 0)
        {
            // Runs after the working pass, so slots freed this frame are refilled at once.
            // Example: with 10 working and 3 finishing, up to 3 waiting requests are admitted.
            _tempQueue = new Queue<Http>(_waits.Values);
            while (_tempQueue.Count > 0)
            {
                var http = _tempQueue.Dequeue();
                // A request cancelled while it was waiting is already Finish; it is dropped
                // without ever starting.
                if (http.state == eHttpState.Finish)
                {
                    _overs.Add(http.uid);
                    continue;
                }
                if (_works.Count >= C_REQ_LIMIT)
                {
                    // The request stays waiting. The loop uses continue rather than break, so
                    // finished entries later in the snapshot are still cleaned out.
                    continue;
                }
                _works.Add(http.uid, http);
                // Marked for removal from _waits, since the request now lives in _works.
                _overs.Add(http.uid);
                // The first Update on a Start request calls Process, so the transfer starts in
                // this same frame.
                http.Update();
            }
            if (_overs.Count > 0)
            {
                foreach (var i in _overs)
                {
                    if (_waits.ContainsKey(i))
                    {
                        _waits.Remove(i);
                    }
                }
            }
            _overs.Clear();
        }
    }

    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {
        if (_works != null)
        {
            foreach (var http in _works)
            {
                // Each cancel runs the callback with the Cancel state and sets the Finish state.
                // The entries stay in the tables until the next Update removes them.
                http.Value.Cancel();
            }
        }
        if (_waits != null)
        {
            foreach (var http in _waits)
            {
                http.Value.Cancel();
            }
        }
    }
    #endregion

    /// <summary>
    /// Returns the first match in _waits, or failing that the first in _works. A match in Complete
    /// or Finish counts as no match. Finish also sets url to null, so finished requests match
    /// nothing.
    /// </summary>
    private Http GetHttpByUrl(string url)
    {
        Http http = null;
        if (!string.IsNullOrEmpty(url))
        {
            if (_waits.Count > 0)
            {
                foreach (var kv in _waits)
                {
                    if (url.Equals(kv.Value.url))
                    {
                        http = kv.Value;
                        break;
                    }
                }
            }

            if (http == null && _works.Count > 0)
            {
                foreach (var kv in _works)
                {
                    if (url.Equals(kv.Value.url))
                    {
                        http = kv.Value;
                        break;
                    }
                }
            }

            if (http != null)
            {
                if (http.state == eHttpState.Complete || http.state == eHttpState.Finish)
                {
                    http = null;
                }
            }
        }

        return http;
    }

    #region 对外接口
    /// <summary>
    /// 发起URL请求
    /// </summary>
    /// <param name="url"></param>
    /// <param name="call"></param>
    public static int RequestUrl(string url, string data, Action<int, eHttpState, string> call = null, eHttpType type = eHttpType.Get, bool onlyOnce = false, bool isJson = true)
    {
        // Static shortcut to the shared instance; the same return rules as Request apply, with 0
        // meaning nothing was queued.
        return GetInstance().Request(url, data, call, type, onlyOnce, isJson);
    }

    /// <summary>
    /// 取消HTTP请求
    /// </summary>
    /// <param name="httpID"></param>
    public static void CancelUrl(int httpID)
    {
        GetInstance().Cancel(httpID);
    }

    /// <summary>
    /// 循环
    /// </summary>
    public static void ForUpdate()
    {
        // Requests only progress through these calls, so this must be called repeatedly, for
        // example once per frame.
        GetInstance().Update();
    }
    #endregion

    /// <summary>
    /// HTTP对象
    /// </summary>
    private class Http
    {
        public int uid { get; protected set; }
        public string url { get; protected set; }
        public string data { get; protected set; }
        public eHttpState state { get; protected set; }
        public eHttpType type { get; protected set; }

        /// <summary>
        /// 重连次数
        /// </summary>
        public int reConnectTime { get; protected set; }

        /// <summary>
        /// 时间
        /// </summary>
        public long time { get; protected set; }

        /// <summary>
        /// 回调
        /// </summary>
        private Action<int, eHttpState, string> _callBack;

        /// <summary>
        /// 下载客端
        /// </summary>
        private WebClient _client;

        /// <summary>
        /// 错误
        /// </summary>
        private string _error;

        /// <summary>
        /// 是否是josn格式
        /// </summary>
        private bool _isJson;

        public Http()
        {
            // uid is the object's hash code, assigned once at construction and used as the key in
            // both tables.
            uid = GetHashCode();
        }

        public void Request(string url, string data, bool isJson, Action<int, eHttpState, string> callBack = null, eHttpType type = eHttpType.Post, int reConnectTime = C_RE_CONNECT_TIME)
        {
            this.url = url;
            // A Get request never sends a body, and a null body becomes empty. After completion
            // the same property holds the response text.
            this.data = (type == eHttpType.Get || data == null) ? string.Empty : data;
            _callBack = callBack;
            this.reConnectTime = reConnectTime;
            this.type = type;
            _isJson = isJson;

            state = eHttpState.Start;

            // Assigns the process-wide ServicePointManager callback on every request, so it
            // governs every HTTPS connection made through that class.
            ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
        }

        /// <summary>
        /// Accepts when there are no policy errors and rejects when the server sent no certificate.
        /// Otherwise it rejects on a name mismatch. On chain errors it rejects when the chain is
        /// null, or when any chain status is not NoError and is not one of the two revocation
        /// statuses skipped below.
        /// </summary>
        private static bool RemoteCertificateValidationCallback(System.Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            //If the SSL policy errors ==0 then we do not care and just approve it.
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }

            bool acceptCertificate = true;
            string msg = "The server could not be validated for the following reason(s):\r\n";

            //The server did not present a certificate
            if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable) == System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable)
            {
                msg = msg + "\r\n    -The server did not present a certificate.\r\n";
                acceptCertificate = false;
            }
            else
            {
                //The certificate does not match the server name
                if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch) == System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch)
                {
                    msg = msg + "\r\n    -The certificate name does not match the authenticated name.\r\n";
                    acceptCertificate = false;
                }

                //There is some other problem with the certificate
                if ((sslPolicyErrors & System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) == System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
                {
                    if (chain == null)
                    {
                        acceptCertificate = false;
                    }
                    else
                    {
                        foreach (System.Security.Cryptography.X509Certificates.X509ChainStatus item in chain.ChainStatus)
                        {
                            // Revocation that could not be checked, or was checked offline, is
                            // skipped, so those statuses alone do not cause a rejection.
                            if (item.Status == System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.RevocationStatusUnknown || item.Status == System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.OfflineRevocation)
                            {
                                continue;
                            }
                            if (item.Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.NoError)
                            {
                                msg = msg + "\r\n    -" + item.StatusInformation;
                                acceptCertificate = false;
                            }
                        }
                    }
                }
            }

            return acceptCertificate;
        }

        /// <summary>
        /// 传输
        /// </summary>
        protected void Process()
        {
            if (string.IsNullOrEmpty(url))
            {
                // reConnectTime is set to zero, so the next Update does not retry and Finish
                // reports this message.
                state = eHttpState.Error;
                _error = "url地址为空";
                reConnectTime = 0;
                return;
            }


            try
            {
                if (_client != null)
                {
                    // Before a retry, the old client is detached from the handlers. Without this,
                    // its late completion could overwrite the state of the new attempt.
                    _client.UploadDataCompleted -= client_UploadDataCompleted;
                    _client.UploadProgressChanged -= client_UploadProgressChanged;
                    _client.DownloadDataCompleted -= _client_DownloadDataCompleted;
                    _client.CancelAsync();
                    _client.Dispose();
                }
                _client = new WebClient();
                _client.Encoding = Encoding.UTF8;
                // Marks the start of this attempt, so Check measures the timeout per attempt
                // rather than from the first request.
                time = DateTime.Now.Ticks;
                state = eHttpState.Process;


                byte[] buffer = string.IsNullOrEmpty(data) ? new byte[] {} : Encoding.UTF8.GetBytes(data);
                if (type == eHttpType.Post)
                {
                    _client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                    _client.Headers.Add("ContentLength", buffer.Length.ToString());
                    _client.UploadDataCompleted += client_UploadDataCompleted;
                    _client.UploadProgressChanged += client_UploadProgressChanged;
                    // The upload result arrives later in client_UploadDataCompleted, which sets
                    // Complete or Error for the next Update.
                    _client.UploadDataAsync(new Uri(url), buffer);
                }
                else
                {
                    // A GET request only downloads; the result is read in
                    // _client_DownloadDataCompleted.
                    _client.DownloadDataAsync(new Uri(url));
                    _client.DownloadDataCompleted += _client_DownloadDataCompleted;
                }
            }
            catch (Exception e)
            {
                state = eHttpState.Error;
                _error = e.Message + "|" + e.StackTrace;
                // Synchronous failures, such as new Uri throwing on a malformed url, are not
                // retried because reConnectTime is zeroed.
                reConnectTime = 0;
            }
        }

        /// <summary>
        /// 重链
        /// </summary>
        /// <returns></returns>
        protected bool ReConnect()
        {
            // Example: with reConnectTime 5, the request can make six attempts in all, the first
            // plus five retries. Process resets the state to Process, or to Error with no retries
            // left if it throws.
            if (reConnectTime > 0)
            {
                reConnectTime--;
                Process();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查
        /// </summary>
        protected void Check()
        {
            if (state == eHttpState.Process)
            {
                // Ticks are in 100 ns units. With C_TIME_OUT at 30, an attempt still running after
                // more than 30 seconds becomes TimeOut, and the next Update retries it or finishes
                // it.
                if (TimeSpan.FromTicks(DateTime.Now.Ticks - time).TotalSeconds > C_TIME_OUT)
                {
                    state = eHttpState.TimeOut;
                    _error = "请求超时";
                }
            }
        }

        /// <summary>
        /// 完成
        /// </summary>
        protected void Finish()
        {
            if (_callBack != null)
            {
                // On Error or TimeOut the callback receives _error. Otherwise it receives data:
                // the response text on Complete, or null on Cancel.
                _callBack(uid, state, (state == eHttpState.Error || state == eHttpState.TimeOut) ? _error : data);
            }
            if (_client != null)
            {
                _client.Dispose();
                _client = null;
            }
            data = null;
            url = null;
            // Finish is terminal: Update returns early from now on, and HttpMgr.Update removes the
            // entry.
            state = eHttpState.Finish;

            _client = null;
        }

        /// <summary>
        /// 循环
        /// </summary>
        public void Update()
        {
            if (state == eHttpState.Finish)
            {
                return;
            }

            switch (state)
            {
                case eHttpState.Start:
                    Process();
                    break;
                case eHttpState.Process:
                    Check();
                    break;
                case eHttpState.Error:
                // Both failure states share one path: retry while attempts remain, then report the
                // failure.
                case eHttpState.TimeOut:
                    if (!ReConnect())
                    {
                        Finish();
                    }
                    break;
                case eHttpState.Complete:
                    // Complete is set by a completion handler, and reporting happens here on the
                    // polling side rather than inside the handler.
                    Finish();
                    break;
            }
        }

        /// <summary>
        /// 取消请求
        /// </summary>
        public void Cancel()
        {
            if (_client != null)
            {
                _client.UploadDataCompleted -= client_UploadDataCompleted;
                _client.UploadProgressChanged -= client_UploadProgressChanged;
                _client.DownloadDataCompleted -= _client_DownloadDataCompleted;
                _client.CancelAsync();
            }
            data = null;
            // The Cancel state lasts only while Finish runs the callback; Finish then replaces it
            // with Finish.
            state = eHttpState.Cancel;
            Finish();
        }



        private void client_UploadDataCompleted(System.Object sender, UploadDataCompletedEventArgs e)
        {
            if (e != null)
            {
                if (e.Error == null)
                {
                    byte[] bt = e.Result;
                    // Strips the three-byte UTF-8 byte order mark, but only for JSON responses on
                    // this upload path. The download handler keeps it.
                    if (_isJson && bt.Length >= 3 && bt[0] == 0xEF && bt[1] == 0xBB && bt[2] == 0xBF)
                    {
                        data = Encoding.UTF8.GetString(bt, 3, bt.Length - 3);
                    }
                    else
                    {
                        data = Encoding.UTF8.GetString(bt);
                    }
                    state = eHttpState.Complete;
                }
                else
                {
                    _error = e.Error.Message;
                    state = eHttpState.Error;
                }
            }
        }

        private void client_UploadProgressChanged(System.Object sender, UploadProgressChangedEventArgs e)
        {
            if (e != null)
                Console.WriteLine(e.ProgressPercentage);
        }

        private void _client_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            // Complete is set first, so a null argument counts as success and leaves data
            // unchanged.
            state = eHttpState.Complete;
            if (e != null)
            {
                if (e.Error == null)
                {
                    byte[] bt = e.Result;
                    data = Encoding.UTF8.GetString(bt);
                    state = eHttpState.Complete;
                }
                else
                {
                    _error = e.Error.Message;
                    state = eHttpState.Error;
                }
            }
        }
    }
}

/// <summary>
/// Holds a request, a callback taking two strings, an argument and a size. It has no behavior of
/// its own.
/// </summary>
public class HttpData
{
    public HttpWebRequest request;
    public Action<string, string> action;
	public string arg;
	public int size;
}
