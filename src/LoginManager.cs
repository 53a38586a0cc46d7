/*
 * Talks to a cloud account and save service. Each request is a form-encoded POST command
 * (register, login, save or load) sent through HttpMgr to one URL. Each reply's JSON "ret" value
 * becomes an integer passed to the caller's callback. Every request stores its callback in one
 * shared field, so a request started before the previous reply arrives replaces the callback that
 * reply will call. Login stores the credentials, the uuid and the server times in ForverData;
 * UpLoad reads that uuid, so it relies on an earlier successful login. DownLoad decodes the
 * returned save and hands it to CCloundManager.
 */
using System;
using System.Web;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using LitJson;

public class LoginManager : SingletonObject<LoginManager>
{
    /// <summary>
    /// The address is passed through CDNData.CloudUrl again on each access.
    /// </summary>
    private static string URL { get { return CDNData.CloudUrl("https://game-cloud.example/user.php"); } }

    /// <summary>
    /// These hold the account and password from the latest RegistAccount or Login call;
    /// LoginSuccess copies them into ForverData only on success.
    /// </summary>
    private string m_account;
    private string m_password;

    /// <summary>
    /// Shared by all four requests; each request overwrites it.
    /// </summary>
    private Action<int> m_completeCallback;
    /// <summary>
    /// Only DownLoad sets this, and it is passed straight on to CCloundManager.
    /// </summary>
    private Action<float> m_processCallback;

    /// <summary>
    /// Sends the account, the MD5.Convert of the password and the fixed platform code "3" as a
    /// register command.
    /// </summary>
    public void RegistAccount(string account, string password, Action<int> completeCallback)
    {
        m_account = account;
        m_password = password;
        m_completeCallback = completeCallback;

        string platform = string.Empty;
        platform = "3";

        string data = "cmd=register&";
        data += "account=" + account + "&";
        data += "pwd=" + MD5.Convert(password) + "&";
        data += "platform=" + platform;

        HttpMgr.RequestUrl(URL,
                           data,
                           RegistSuccess,
                           eHttpType.Post, false);
    }

    /// <summary>
    /// Reports 0 when ret is 0, and -1 for any other ret or when the HTTP state is not Complete.
    /// </summary>
    public void RegistSuccess(int id, eHttpState state, string arg)
    {
        if (state == eHttpState.Complete)
        {
            JsonData jsonRes = JsonMapper.ToObject(arg);
            // The reply must carry an integer "ret"; the other branches here and below rely on it.
            int ret = (int)jsonRes["ret"];
            if (ret == 0)
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(0);
                }
            }
            else
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(-1);
                }
            }
        }
        else
        {
            if (m_completeCallback != null)
            {
                m_completeCallback(-1);
            }
        }
    }

    /// <summary>
    /// Builds the same form as RegistAccount but with the login command, and LoginSuccess handles
    /// the reply.
    /// </summary>
    public void Login(string account, string password, Action<int> completeCallback)
    {
        m_account = account;
        m_password = password;
        m_completeCallback = completeCallback;

        string platform = string.Empty;
        platform = "3";

        string data = "cmd=login&";
        data += "account=" + account + "&";
        data += "pwd=" + MD5.Convert(password) + "&";
        data += "platform=" + platform;

        HttpMgr.RequestUrl(URL,
                           data,
                           LoginSuccess,
                           eHttpType.Post, false);
    }

    /// <summary>
    /// Codes: 0 means logged in, -2 means ret 2, and -1 means ret 1, any other ret, or a failed
    /// request.
    /// </summary>
    void LoginSuccess(int id, eHttpState state, string arg)
    {
        if (state == eHttpState.Complete)
        {
            JsonData jsonRes = JsonMapper.ToObject(arg);
            int ret = (int)jsonRes["ret"];
            if (ret == 0)
            {
                // uploadtime and downloadtime come as strings, while time comes as a number. All
                // three are seconds since 1970-01-01 and are shifted by eight hours. For example,
                // 3600 becomes 1970-01-01 09:00.
                long u = Convert.ToInt64((string)jsonRes["uploadtime"]);
                long d = Convert.ToInt64((string)jsonRes["downloadtime"]);
                long t = (int)jsonRes["time"];

                DateTime tmpU = new DateTime(1970, 1, 1).AddSeconds(u).AddHours(8);
                // The upload and download times are stored as DateTime tick counts written as
                // strings.
                SingletonObject<AvatarDataManager>.GetInst().ForverData.LastUploadTime = tmpU.Ticks.ToString();

                DateTime tmpD = new DateTime(1970, 1, 1).AddSeconds(d).AddHours(8);
                SingletonObject<AvatarDataManager>.GetInst().ForverData.LastDownTime = tmpD.Ticks.ToString();

                DateTime nowDt = new DateTime(1970, 1, 1).AddSeconds(t).AddHours(8);
                // The server's current time becomes the client's NetTime.
                SingletonBehaviour<ClientMain>.GetInst().NetTime = nowDt;

                SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundAccount = m_account;
                SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundPassword = m_password;
                // The uuid saved here is what UpLoad later sends and signs.
                SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundUUID = (string)jsonRes["uuid"];

                if (m_completeCallback != null)
                {
                    m_completeCallback(0);
                } 
            }
            else if (ret == 1)
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(-1);
                }
            }
            else if (ret == 2)
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(-2);
                }
            }
            else
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(-1);
                }
            }
        }
        else
        {
            if (m_completeCallback != null)
            {
                m_completeCallback(-1);
            }
        }
    }

    /// <summary>
    /// Sends the save data keyed by the stored uuid. The data is Base64-encoded and then
    /// URL-encoded as UTF-8, so Base64's '+', '/' and '=' characters survive in the form body.
    /// </summary>
    public void UpLoad(string data, Action<int> completeCallback)
    {
        m_completeCallback = completeCallback;

        string uuid = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundUUID;
        string encodeData = Base64Encode.EncodeBase64(data);
        encodeData = HttpUtility.UrlEncode(encodeData, Encoding.UTF8);
        string macId = string.Empty;
        macId = ExternalInterface.GetInst().GetID();

        string sendData = "cmd=save&";
        sendData += "uuid=" + uuid + "&";
        sendData += "data=" + encodeData + "&";
        // The sign is the MD5.Convert of the uuid followed by a fixed suffix; the mac field comes
        // from ExternalInterface.GetID.
        sendData += "sign=" + MD5.Convert(uuid + "SIGN_SALT_PLACEHOLDER") + "&";
        sendData += "mac=" + macId;

        HttpMgr.RequestUrl(URL,
                           sendData,
                           UpLoadSuccess,
                           eHttpType.Post, false);
    }

    /// <summary>
    /// Reports 0 when ret is 0, and -1 for any other ret or when the HTTP state is not Complete.
    /// </summary>
    void UpLoadSuccess(int id, eHttpState state, string arg)
    {
        if (state == eHttpState.Complete)
        {
            JsonData jsonRes = JsonMapper.ToObject(arg);
            int ret = (int)jsonRes["ret"];
            if (ret == 0)
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(0);
                }
            }
            else
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(-1);
                }
            }
        }
        else
        {
            if (m_completeCallback != null)
            {
                m_completeCallback(-1);
            }
        }
    }

    /// <summary>
    /// Loads by account and password rather than by the stored uuid, and sends the device ID as
    /// mac.
    /// </summary>
    public void DownLoad(string account, string password, Action<float> processCallback, Action<int> completeCallback)
    {
        m_processCallback = processCallback;
        m_completeCallback = completeCallback;

        string macId = string.Empty;
        macId = ExternalInterface.GetInst().GetID();

        string sendData = "cmd=load&";
        sendData += "account=" + account + "&";
        sendData += "pwd=" + MD5.Convert(password) + "&";
        sendData += "mac=" + macId;

        HttpMgr.RequestUrl(URL,
                           sendData,
                           DownLoadSuccess,
                           eHttpType.Post, false);
    }

    /// <summary>
    /// Codes: ret 0 with data goes on to CCloundManager with both callbacks. ret 0 without data
    /// gives -2, ret 2 gives -3 and ret 3 gives -4. ret 1, any other ret, or a failed request gives
    /// -1.
    /// </summary>
    void DownLoadSuccess(int id, eHttpState state, string arg)
    {
        if (state == eHttpState.Complete)
        {
            JsonData jsonRes = JsonMapper.ToObject(arg);
            int ret = (int)jsonRes["ret"];
            if (ret == 0)
            {
                if (jsonRes["data"] != null)
                {
                    string encodeData = (string)jsonRes["data"];
                    // Decoding runs UpLoad's encoding in reverse, URL-decoding first and then
                    // Base64. The result is then passed through Decompress.
                    encodeData = HttpUtility.UrlDecode(encodeData, Encoding.UTF8);
                    string decodeData = Base64Encode.DecodeBase64(encodeData);
                    string data = Base64Encode.Decompress(decodeData);

                    // CCloundManager now owns both callbacks; this method does not call them
                    // itself on this path.
                    CCloundManager.DownLoad(data, m_processCallback, m_completeCallback);
                }
                else
                {
                    if (m_completeCallback != null)
                    {
                        m_completeCallback(-2);
                    }
                }
            }
            else if (ret == 1)
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(-1);
                }
            }
            else if (ret == 2)
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(-3);
                }
            }
            else if (ret == 3)
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(-4);
                }
            }
            else
            {
                if (m_completeCallback != null)
                {
                    m_completeCallback(-1);
                }
            }
        }
        else
        {
            if (m_completeCallback != null)
            {
                m_completeCallback(-1);
            }
        }
    }
}
