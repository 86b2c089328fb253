using System.Collections.Generic;
using System.IO;

namespace Tests
{
    /// <summary>A second server stand-in whose data set offers a newer app version, and the program run against it.</summary>
    public static class NewerVersionServer
    {
        static string s_Url;

        public static List<string> Run(string script)
        {
            if (s_Url == null)
                Server.Launch("server-newer-", data => File.WriteAllText(Path.Combine(data, "update.json"),
                    "{\"version\": \"1.2.0\", \"url\": \"/files/site/download.html\", \"desc\": \"1.2.0版\", \"force_update\": false}"), out s_Url, out _);
            return App.Run(script, serverUrl: s_Url).Output;
        }
    }
}
