// Stand-in for the game's cloud-save and time server: an HttpListener on 127.0.0.1 serving user.php (register, login, save, load) and time.php.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace CloudServer
{
    /// <summary>
    /// user.php takes a form body (cmd=...&amp;name=value...) whose values arrive as the client wrote them
    /// (only the save data is percent-encoded, and it is kept that way) and answers a UTF-8 BOM then JSON
    /// with an int "ret" (0 = done). time.php answers the Unix seconds as plain text.
    /// </summary>
    public class CloudService : IDisposable
    {
        /// <summary>The salt of the save's sign, as the client names it.</summary>
        public const string DefaultSignSalt = "SIGN_SALT_PLACEHOLDER";

        // ret codes
        public const int Ok = 0;
        public const int NoAccount = 1;      // login, load: no such account; register: the name is taken or empty; save: no such uuid
        public const int WrongPassword = 2;  // login, load: the password does not match; save: the sign does not match
        public const int NoDevice = 3;       // load: the request names no device (mac)

        static readonly byte[] Bom = { 0xEF, 0xBB, 0xBF };

        readonly HttpListener m_Listener = new HttpListener();
        readonly Dictionary<string, Account> m_Accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, Account> m_ByUuid = new Dictionary<string, Account>();
        readonly object m_Lock = new object();

        /// <summary>The server's clock in Unix seconds.</summary>
        public Func<long> Clock = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public string Prefix { get; private set; }

        public CloudService(int port)
        {
            Prefix = "http://127.0.0.1:" + port + "/";
            m_Listener.Prefixes.Add(Prefix);
        }

        public void Start()
        {
            m_Listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            if (m_Listener.IsListening)
                m_Listener.Stop();
            m_Listener.Close();
        }

        async Task Listen()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_Listener.GetContextAsync();
                }
                catch (Exception)
                {
                    break;
                }
                try
                {
                    Serve(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }

        void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            if (body.Length == 0 && request.Url.Query.Length > 1)
                body = request.Url.Query.Substring(1);

            byte[] reply;
            switch (request.Url.AbsolutePath.ToLowerInvariant())
            {
                case "/time.php":
                    reply = Encoding.ASCII.GetBytes(Clock() + "\n");
                    break;
                case "/user.php":
                    byte[] json = Encoding.UTF8.GetBytes(User(ParseForm(body)));
                    reply = new byte[Bom.Length + json.Length];
                    Bom.CopyTo(reply, 0);
                    json.CopyTo(reply, Bom.Length);
                    break;
                default:
                    context.Response.StatusCode = 404;
                    reply = new byte[0];
                    break;
            }
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.OutputStream.Close();
        }

        /// <summary>Splits a form body on '&amp;' and the first '=' of each pair; values are kept as sent.</summary>
        public static Dictionary<string, string> ParseForm(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                if (eq < 0)
                    form[pair] = string.Empty;
                else
                    form[pair.Substring(0, eq)] = pair.Substring(eq + 1);
            }
            return form;
        }

        /// <summary>Answers one user.php request (without the BOM).</summary>
        public string User(Dictionary<string, string> form)
        {
            lock (m_Lock)
            {
                switch (Get(form, "cmd"))
                {
                    case "register": return Register(form);
                    case "login": return Login(form);
                    case "save": return Save(form);
                    case "load": return Load(form);
                    default: return Ret(-1);
                }
            }
        }

        string Register(Dictionary<string, string> form)
        {
            string name = Get(form, "account");
            string pwd = Get(form, "pwd");
            if (name.Length == 0 || pwd.Length == 0 || m_Accounts.ContainsKey(name))
                return Ret(NoAccount);

            Account account = new Account();
            account.Name = name;
            account.Password = pwd;
            account.Uuid = Guid.NewGuid().ToString("N");
            m_Accounts[name] = account;
            m_ByUuid[account.Uuid] = account;
            return Ret(Ok);
        }

        string Login(Dictionary<string, string> form)
        {
            Account account;
            int ret = Check(form, out account);
            if (ret != Ok)
                return Ret(ret);

            Dictionary<string, object> reply = new Dictionary<string, object>();
            reply["ret"] = Ok;
            reply["uuid"] = account.Uuid;
            reply["time"] = (int)Clock();
            reply["uploadtime"] = account.UploadTime.ToString();
            reply["downloadtime"] = account.DownloadTime.ToString();
            return JsonSerializer.Serialize(reply);
        }

        string Save(Dictionary<string, string> form)
        {
            string uuid = Get(form, "uuid");
            Account account;
            if (!m_ByUuid.TryGetValue(uuid, out account))
                return Ret(NoAccount);
            if (Get(form, "sign") != Md5(uuid + DefaultSignSalt))
                return Ret(WrongPassword);

            account.Data = Get(form, "data");
            account.UploadTime = Clock();
            return Ret(Ok);
        }

        string Load(Dictionary<string, string> form)
        {
            Account account;
            int ret = Check(form, out account);
            if (ret == Ok && Get(form, "mac").Length == 0)
                ret = NoDevice;
            if (ret != Ok)
                return Ret(ret);

            account.DownloadTime = Clock();
            Dictionary<string, object> reply = new Dictionary<string, object>();
            reply["ret"] = Ok;
            reply["data"] = account.Data;
            return JsonSerializer.Serialize(reply);
        }

        int Check(Dictionary<string, string> form, out Account account)
        {
            if (!m_Accounts.TryGetValue(Get(form, "account"), out account))
                return NoAccount;
            if (account.Password != Get(form, "pwd"))
                return WrongPassword;
            return Ok;
        }

        static string Get(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : string.Empty;
        }

        static string Ret(int ret)
        {
            return "{\"ret\":" + ret + "}";
        }

        /// <summary>Lowercase hex MD5 of the ASCII text, as the client signs.</summary>
        static string Md5(string text)
        {
            byte[] hash = MD5.HashData(Encoding.ASCII.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
