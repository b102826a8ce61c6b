/*
 * Persistent singleton that uploads and downloads voice data with WWW coroutines and reports
 * through delegates supplied by the caller. The first instance to wake becomes the one Singleton
 * returns and survives scene loads; later ones destroy their GameObjects. Uploads post the bytes
 * as a form field named by fileName to UploadVoiceTargetURL, which must be set first. Each
 * transfer first passes the live WWW to an optional progress delegate and, when it finishes, calls
 * the completion delegate with either the error or the result, plus the caller's extraData.
 */
using UnityEngine;
using System.Collections;

namespace altavex
{
    public class VoiceDataManager : MonoBehaviour
    {
        public delegate void VoiceFileUploadingDelegate(WWW www, object extraData);
        public delegate void VoiceFileUploadedDelegate(string fileName, string error, object extraData);
        public delegate void VoiceFileDownloadingDelegate(WWW www, object extraData);
        public delegate void VoiceFileDownloadedDelegate(byte[] voiceData, string error, object extraData);

        /// <summary>
        /// Other code cannot construct it with new; instances come from Unity adding the component.
        /// </summary>
        private VoiceDataManager()  
        {

        }
        private string mUploadVoiceTargetURL;

        /// <summary>
        /// Null until an instance's Awake has run.
        /// </summary>
        private static VoiceDataManager msInstance = null;
        public static VoiceDataManager Singleton()
        {
            return msInstance;
        }

        public string UploadVoiceTargetURL
        {
            get
            {
                return mUploadVoiceTargetURL;
            }
            set
            {
                mUploadVoiceTargetURL = value;
            }
        }

        /// <summary>
        /// A null name or null bytes return silently, and no delegate is called.
        /// </summary>
        public void StartUploadFile(string fileName, byte[] contents, VoiceFileUploadingDelegate uploadingDelegate, VoiceFileUploadedDelegate uploadedDelegate, object extraData)
        {
            if (fileName == null || contents == null)
            {
                return;
            }

            StartCoroutine(UploadFile(fileName, contents, uploadingDelegate, uploadedDelegate, extraData));
        }

        IEnumerator UploadFile(string fileName, byte[] contents, VoiceFileUploadingDelegate uploadingDelegate, VoiceFileUploadedDelegate uploadedDelegate, object extraData)
        {
            WWWForm form = new WWWForm();
            // The field is named by fileName; VoiceRecord passes "Voice".
            form.AddBinaryData(fileName, contents);
            WWW w = new WWW(mUploadVoiceTargetURL, form);

            if (uploadingDelegate != null)
            {
                uploadingDelegate(w, extraData);
            }

            yield return w;

            // On error the first delegate argument is null and the error text is passed.
            if (w.error != null)
            {
                Debug.LogError("error: " + w.error);
                if (uploadedDelegate != null)
                {
                    uploadedDelegate(null, w.error, extraData);
                }
            }
            else
            {
                // Success is reported only when uploadProgress reads exactly 1 and the request is
                // done; otherwise neither delegate fires.
                if (w.uploadProgress == 1.0f && w.isDone)
                {
                    if (uploadedDelegate != null)
                    {
                        uploadedDelegate(w.text, null, extraData);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the URL; on success the bytes go to the delegate, and on failure null and the
        /// error do.
        /// </summary>
        IEnumerator DownloadFile(string url, VoiceFileDownloadingDelegate downloadingDelegate, VoiceFileDownloadedDelegate downloadedDelegate, object extraData,
            ulong byteCount)
        {
            WWW w = new WWW(url);

            if (downloadingDelegate != null)
            {
                downloadingDelegate(w, extraData);
            }

            yield return w;
            if (w.error != null)
            {
                Debug.LogError("error: " + w.error + "\tWhen downloading:" + url);
                if (downloadedDelegate != null)
                {
                    downloadedDelegate(null, w.error, extraData);
                }
            }
            else
            {
                // The same uploadProgress and isDone check gates the download callback.
                if (w.uploadProgress == 1.0f && w.isDone)
                {
                    if (downloadedDelegate != null)
                    {
                        downloadedDelegate(w.bytes, null, extraData);
                    }
                }
            }
        }

        public void StartDownloadFile(string url, VoiceFileDownloadingDelegate downloadingDelegate, VoiceFileDownloadedDelegate downloadedDelegate, object extraData,
            ulong byteCount)
        {
            StartCoroutine(DownloadFile(url, downloadingDelegate, downloadedDelegate, extraData, byteCount));
        }

        private void Awake()
        {
            // A later manager destroys its whole GameObject, not just this component, so only one
            // instance stays alive.
            if (msInstance == null)
            {
                msInstance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
