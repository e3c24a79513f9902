/*
 * Downloads URLs one at a time through Unity's WWW and shares each download with every caller that
 * asks for the same URL. AddDownRequest records one WWWRequest per URL in m_WWWMap and attaches
 * the caller's callback. It queues the URL only the first time that URL is seen. Each frame,
 * Update starts the head of the queue when nothing is in flight, raises onStartDown and logs
 * progress. Once the WWW is done, Update has the matching WWWRequest run its callbacks. The single
 * instance sits on a _Helper GameObject obtained through GetInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceDownloadManager : MonoBehaviour
{
    // 开始下载事件
    public delegate void DownStartDelegate(WWW wwwObj);
    public event DownStartDelegate onStartDown = null;
    

    public delegate void DownFinishDelegate(WWW wwwObj, object customParam);

    /// <summary>
    /// Pairs one caller's callback with the value passed back to it as customParam.
    /// </summary>
    public class WWWRequestChild
    {
        public DownFinishDelegate calbackFun = null;
        public object                cparam   = null;

        public WWWRequestChild(DownFinishDelegate cbFun, object customParam)
        {
            calbackFun = cbFun;
            cparam     = customParam;
        }
    }
    
    /// <summary>
    /// State for one URL: its WWW, its pending callbacks, and whether they have already been
    /// dispatched.
    /// </summary>
    public class WWWRequest
    {
        private string                    m_requestURl  = null;
        private WWW                       m_wwwObject   = null;
        private bool                      m_bDownloaded = false;
        private List<WWWRequestChild>    m_requests    = new List<WWWRequestChild>();

        //以下这两个是需要的
        private bool                      m_bTxtFile    = false;
        /// <summary>
        /// Cache version for LoadFromCacheOrDownload; text-file requests do not use it.
        /// </summary>
        private float                     m_version;

        public WWWRequest(string URL, float version, bool bTxtFile)
        {
            m_wwwObject   = null;
            m_bDownloaded = false;
            m_requests    = new List<WWWRequestChild>();

            m_bTxtFile    = bTxtFile;
            m_requestURl  = URL;
            m_version     = version;
            
        }

        public WWW WwwObject
        {
            get { return m_wwwObject; }
            set { m_wwwObject = value; }
        }

        public bool BDownloaded
        {
            get { return m_bDownloaded; }
        }

        public List<WWWRequestChild> Requests
        {
            get { return m_requests; }
        }

        // Async
        public void StartDownLoad()
        {
            if (m_bTxtFile)
            {
                m_wwwObject = new WWW(m_requestURl);
            }
            else
            {
                m_wwwObject = WWW.LoadFromCacheOrDownload(m_requestURl, (int)(1000 * m_version));
            }
        }

        public void AddRequest(WWWRequestChild request)
        {
            m_requests.Add(request);
        }

        /// <summary>
        /// Callbacks run in the order they were added, then the list is cleared. A throwing
        /// callback is logged and the rest still run. Marking the request downloaded makes later
        /// AddDownRequest calls answer immediately.
        /// </summary>
        public void DispatchDownLoadedMsg()
        {
            foreach (WWWRequestChild req in m_requests)
            {
                try
                {
                    req.calbackFun(m_wwwObject, req.cparam);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.Message);
                }
            }
            m_requests.Clear();

            m_bDownloaded = true;
        }
    }

    // -----------------------------------------------------------------

    private Dictionary<string, WWWRequest> m_WWWMap          = new Dictionary<string, WWWRequest>();
    /// <summary>
    /// The WWW in flight, or null when Update may start the next queued URL.
    /// </summary>
    private WWW                          m_currnetDownloadingWWW;
    /// <summary>
    /// URLs waiting to start, in request order. Each URL appears once, because AddDownRequest
    /// queues a URL only when it first enters m_WWWMap.
    /// </summary>
    List<string> m_waitingDownLoadUrls = new List<string>();

    private ResourceDownloadManager(){}
    private static ResourceDownloadManager n_instance = null;
    /// <summary>
    /// Reuses the component on an existing _Helper object or adds one. Only a _Helper created here
    /// is marked DontDestroyOnLoad.
    /// </summary>
    public static ResourceDownloadManager GetInstance()
    {
        if (n_instance == null)
        {
            GameObject helper = GameObject.Find("_Helper");
            if (helper == null)
            {
                helper = new GameObject("_Helper");
                DontDestroyOnLoad(helper);
                n_instance = helper.AddComponent<ResourceDownloadManager>();
            }
            else
            {
                n_instance = helper.GetComponent<ResourceDownloadManager>();

                if (n_instance == null)
                {
                    n_instance = helper.AddComponent<ResourceDownloadManager>();
                }

            }
        }
        return n_instance;
    }

    public void Update()
    {
        if (m_waitingDownLoadUrls.Count < 1)
        {
            return;
        }
        // Starts the head of the queue only when nothing is in flight. The URL is removed whether
        // or not its request was found, so a URL with no map entry is logged once and dropped.
        if (m_waitingDownLoadUrls.Count > 0 && m_currnetDownloadingWWW == null)
        {

            string url = m_waitingDownLoadUrls[0];
			WWWRequest request = null;
            if (m_WWWMap.TryGetValue(url, out request))
            {
                request.StartDownLoad();
                m_currnetDownloadingWWW = request.WwwObject;
                if (onStartDown != null)
                {
                    try
                    {
                        onStartDown(m_currnetDownloadingWWW);
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(e.Message);
                    }
                }
            }
            else
            {
                Debug.Log("downLoad Error");
            }
            m_waitingDownLoadUrls.Remove(url);
        }

        if (m_currnetDownloadingWWW != null)
        {
            Debug.Log(m_currnetDownloadingWWW.url + "   " + m_currnetDownloadingWWW.progress);
            // When the WWW is done, the request that owns it is found by reference and dispatched,
            // which also marks it downloaded. Clearing the field lets the next frame start another
            // URL.
            if (m_currnetDownloadingWWW.isDone)
            {
                foreach (var wwwrequest in m_WWWMap)
                {
                    if (wwwrequest.Value.WwwObject != m_currnetDownloadingWWW)
                    {
                        continue;
                    }
                    wwwrequest.Value.DispatchDownLoadedMsg();
                    break;
                }

                m_currnetDownloadingWWW = null;
            }
        }
    }

    public void AddDownRequest(string url, DownFinishDelegate callBackFun, float version)
    {
        AddDownRequest(url, callBackFun, version, false);
    }
    
    /// <summary>
    /// If the URL has already been downloaded, the callback runs at once and synchronously, with
    /// the stored WWW and a null customParam; otherwise it waits in the request's list. version and
    /// bTxtFile take effect only on the first request for a URL, because later calls reuse the
    /// existing WWWRequest.
    /// </summary>
    public void AddDownRequest(string url, DownFinishDelegate callBackFun, float version, bool bTxtFile)
    {
        Debug.Log(url);

        WWWRequest oldRequest = null;
        if (m_WWWMap.TryGetValue(url, out oldRequest))
        {
            if (oldRequest.BDownloaded)
            {
                try
                {
                    callBackFun(oldRequest.WwwObject, null);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
            else
            {
                oldRequest.AddRequest(new WWWRequestChild(callBackFun, null));
            }
        }
        else
        {
            oldRequest                = new WWWRequest(url, version, bTxtFile);
            m_WWWMap[url]             = oldRequest;
            oldRequest.AddRequest(new WWWRequestChild(callBackFun, null));
            m_waitingDownLoadUrls.Add(url);
            Debug.Log(url);
        }
    }
}
