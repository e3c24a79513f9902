// Stand-in for the Unity engine's WWW (a real HTTP GET or POST through HttpClient, and file://;
// a host named in Hosts is asked at the address given there, as a hosts file would point it),
// its AssetBundles (the bundles hold art, which is not written: a blank placeholder, or its
// component when LoadAsync asks a component type), and the Android Java bridge (this machine is
// no device: calls answer with the values the host sets, or nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        /// <summary>Host names answered at another address (host:port), a setting of the host.</summary>
        public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>();
        readonly string m_url;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        AssetBundle m_bundle;

        public WWW(string url) : this(url, (byte[])null) { }

        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }

        public WWW(string url, byte[] postData)
        {
            m_url = url;
            Task.Run(() => Fetch(postData));
        }

        void Fetch(byte[] postData)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(m_url, UriKind.Absolute, out uri)) { m_error = "Malformed URL"; return; }
                if (uri.IsFile) { m_bytes = File.ReadAllBytes(uri.LocalPath); return; }
                string to;
                if (Hosts.TryGetValue(uri.Host, out to)) uri = new Uri(uri.Scheme + "://" + to + uri.PathAndQuery);
                HttpResponseMessage r = postData == null
                    ? s_http.GetAsync(uri).Result
                    : s_http.PostAsync(uri, new ByteArrayContent(postData)).Result;
                m_bytes = r.Content.ReadAsByteArrayAsync().Result;
                if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception ex)
            {
                Exception e = ex is AggregateException && ex.InnerException != null ? ex.InnerException : ex;
                m_error = e.Message;
            }
            finally { m_done = true; }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        public float progress { get { return m_done ? 1f : 0f; } }
        public string error { get { return m_done ? m_error : null; } }
        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_bundle == null && m_done && m_error == null) m_bundle = new AssetBundle { name = m_url };
                return m_bundle;
            }
        }

        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<string> m_fields = new List<string>();
        public void AddField(string name, string value) { m_fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
        public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", m_fields)); } }
    }

    /// <summary>A downloaded bundle: its art is not written, so it holds a blank placeholder.</summary>
    public class AssetBundle : Object
    {
        GameObject m_main;

        public Object mainAsset
        {
            get
            {
                if (m_main == null)
                {
                    string n = name.Substring(name.LastIndexOf('/') + 1);
                    if (n.EndsWith(".unity3d")) n = n.Substring(0, n.Length - 8);
                    m_main = Resources.Placeholder(n);
                }
                return m_main;
            }
        }

        public Object[] LoadAll() { return new Object[] { mainAsset }; }
        public Object Load(string n) { return mainAsset; }
        public Object Load(string n, Type t) { return mainAsset; }

        /// <summary>The placeholder, or its component when a component type is asked.</summary>
        public AssetBundleRequest LoadAsync(string n, Type t)
        {
            Object asset = mainAsset;
            if (typeof(Component).IsAssignableFrom(t)) asset = m_main.GetComponent(t) ?? m_main.AddComponent(t);
            AssetBundleRequest r = new AssetBundleRequest(asset);
            r.Finish();
            return r;
        }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object m_asset;
        internal AssetBundleRequest(Object asset) { m_asset = asset; }
        public Object asset { get { return m_asset; } }
    }

    /// <summary>
    /// The Android bridge. This machine is no device: a call answers with the value the host set
    /// for that method name in <see cref="Values"/>, or with nothing.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Answers by Java method or field name (e.g. a version code and name from a setting).</summary>
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        readonly string m_className;

        public AndroidJavaObject(string className, params object[] args) { m_className = className; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android call " + m_className + "." + methodName);
        }

        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_className + "." + fieldName);
            return Answer<T>(fieldName);
        }

        static T Answer<T>(string name)
        {
            object v;
            if (Values.TryGetValue(name, out v)) return (T)Convert.ChangeType(v, typeof(T));
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
