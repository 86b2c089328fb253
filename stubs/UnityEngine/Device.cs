// Stand-in for Unity's device services: location and gyroscope (a plain machine without them) and the Android bridge (calls recorded, defaults returned; the activity answers location, album and payment from the device folder through UnitySendMessage).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }

    public partial struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    // This machine has no GPS: the user has not enabled it and starting it fails.
    public partial class LocationService
    {
        public bool isEnabledByUser { get { return false; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get { return new LocationInfo(); } }
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { status = LocationServiceStatus.Failed; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    // No gyroscope here: it reports rest.
    public partial class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get { return Quaternion.identity; } }
    }

    public static partial class Input
    {
        static readonly LocationService s_Location = new LocationService();
        static readonly Gyroscope s_Gyro = new Gyroscope();
        public static LocationService location { get { return s_Location; } }
        public static Gyroscope gyro { get { return s_Gyro; } }
    }

    public partial class AndroidJavaObject : IDisposable
    {
        // Every call made through the bridge, as "Class.member", for a reader to check.
        public static readonly List<string> Calls = new List<string>();
        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; Record("<init>"); }
        // The system's own objects (the activity): not made by the app, so no <init> is recorded.
        private protected AndroidJavaObject(string className, bool system) { m_ClassName = className; }

        void Record(string member) { lock (Calls) Calls.Add(m_ClassName + "." + member); }
        private protected virtual void Answer(string methodName) { }

        public void Call(string methodName, params object[] args) { Record(methodName); Answer(methodName); }
        public T Call<T>(string methodName, params object[] args) { Record(methodName); Answer(methodName); return default(T); }
        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName);
            // UnityPlayer.currentActivity: the app's activity, on an Android device only.
            if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && Application.platform == RuntimePlatform.Android && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)UnityPlayerActivity.Current;
            return default(T);
        }
        public void SetStatic<T>(string fieldName, T val) { Record(fieldName); }
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // The app's activity. Its native side answers as a device does, through UnitySendMessage to AddressManager's
    // object: _StartLocation with the device folder's location.json (nothing without one: location off),
    // _OpenPhotoAlbum with the path of the newest picture in Gallery/ (nothing when it is empty), _StartPay as not
    // paid. Every other method (_InstallApk, _OpenWebView, _ScanFile, printer calls...) is only recorded.
    internal sealed class UnityPlayerActivity : AndroidJavaObject
    {
        internal static readonly UnityPlayerActivity Current = new UnityPlayerActivity();
        // The object the native side names: AddressManager's, as Singleton names it.
        const string Receiver = "(singleton) AddressManager";

        UnityPlayerActivity() : base("com.unity3d.player.UnityPlayerActivity", true) { }

        private protected override void Answer(string methodName)
        {
            string folder = Application.persistentDataPath;
            if (methodName == "_StartLocation")
            {
                string file = Path.Combine(folder, "location.json");
                if (File.Exists(file)) Engine.UnitySendMessage(Receiver, "AddressCallback", File.ReadAllText(file));
            }
            else if (methodName == "_OpenPhotoAlbum")
            {
                string gallery = Path.Combine(folder, "Gallery");
                FileInfo newest = Directory.Exists(gallery) ? new DirectoryInfo(gallery).GetFiles()
                    .Where(f => new[] { ".jpg", ".jpeg", ".png" }.Contains(f.Extension.ToLowerInvariant()))
                    .OrderBy(f => f.LastWriteTimeUtc).ThenBy(f => f.Name, StringComparer.Ordinal).LastOrDefault() : null;
                if (newest != null) Engine.UnitySendMessage(Receiver, "SetPhotoAlbum", newest.FullName);
            }
            else if (methodName == "_StartPay")
            {
                Engine.UnitySendMessage(Receiver, "AndroidPayCallback", "false+未支付");
            }
        }
    }

    internal static partial class Engine
    {
        static readonly List<(string obj, string method, string text)> s_NativeMessages = new List<(string, string, string)>();

        // UnitySendMessage from the native side: the object found by name, the method called by name with the text, at the start of the next frame.
        internal static void UnitySendMessage(string objectName, string methodName, string message)
        {
            lock (s_NativeMessages) s_NativeMessages.Add((objectName, methodName, message));
        }

        static void RunNativeMessages()
        {
            (string obj, string method, string text)[] due;
            lock (s_NativeMessages) { due = s_NativeMessages.ToArray(); s_NativeMessages.Clear(); }
            foreach (var m in due)
            {
                GameObject go = GameObject.Find(m.obj);
                if (go == null || !Send(go, m.method, m.text)) Debug.LogWarning("UnitySendMessage: " + m.obj + "." + m.method + " has no receiver");
            }
        }
    }
}
