// Stand-in for the GeTui push SDK's GTPushBinding: records what is asked; an unconnected device gets no client id.
using System.Collections.Generic;

namespace GTPush
{
    public partial class GTPushBinding
    {
        /// <summary>Every call made to the SDK, as "name(arguments)".</summary>
        public static readonly List<string> Calls = new List<string>();

        public static void StartSDK(string appId, string appKey, string appSecret) { Calls.Add("StartSDK(" + appId + ")"); }
        public static void setListenerGameObject(string objectName) { Calls.Add("setListenerGameObject(" + objectName + ")"); }
        public static string getClientId() { Calls.Add("getClientId()"); return null; }
        public static string getVersion() { return "stand-in"; }
        public static bool bindAlias(string alias, string sn) { Calls.Add("bindAlias(" + alias + ")"); return false; }
        public static bool unBindAlias(string alias, bool isSelf, string sn) { Calls.Add("unBindAlias(" + alias + ")"); return false; }
        public static bool setTag(string[] tags) { Calls.Add("setTag(" + string.Join(",", tags ?? new string[0]) + ")"); return false; }
        public static void turnOnPush() { Calls.Add("turnOnPush()"); }
        public static void turnOffPush() { Calls.Add("turnOffPush()"); }
    }
}
