// Stand-in for Unity's device services: location and gyroscope (a plain machine without them) and the Android bridge (calls recorded, defaults returned).
using System;
using System.Collections.Generic;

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

        void Record(string member) { lock (Calls) Calls.Add(m_ClassName + "." + member); }

        public void Call(string methodName, params object[] args) { Record(methodName); }
        public T Call<T>(string methodName, params object[] args) { Record(methodName); return default(T); }
        public T GetStatic<T>(string fieldName) { Record(fieldName); return default(T); }
        public void SetStatic<T>(string fieldName, T val) { Record(fieldName); }
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
