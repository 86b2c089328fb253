using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The check for an update (job 25): a newer version on the server is offered, none on the shipped data set.</summary>
    public class Updates
    {
        /// <summary>A second server stand-in whose data set offers a newer app version, and the program run against it.</summary>
        static class NewerVersionServer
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

        [Fact]
        public void ANewerVersionOnTheServerOffersAnUpdate()
        {
            List<string> screen = NewerVersionServer.Run("wait 4\nscreen");
            Assert.Contains("label TitleContentBtns(Clone)/_title: 发现新版本", screen);
            Assert.Contains("label TitleContentBtns(Clone)/_content: 1.2.0版", screen);
            Assert.DoesNotContain(App.Run("wait 4\nscreen").Screen(), l => l.Contains("发现新版本"));
        }
    }
}
