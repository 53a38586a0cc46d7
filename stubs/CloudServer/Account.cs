// Stand-in for the game's cloud-save server: one cloud account as the server keeps it.
namespace CloudServer
{
    public class Account
    {
        public string Name;

        /// <summary>The password as the client sends it: lowercase hex MD5.</summary>
        public string Password;

        public string Uuid;

        /// <summary>The last save exactly as it arrived (still percent-encoded); null before the first save.</summary>
        public string Data;

        /// <summary>Unix seconds of the last save and the last load; 0 for never.</summary>
        public long UploadTime;

        public long DownloadTime;
    }
}
