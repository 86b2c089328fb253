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
    }
}
