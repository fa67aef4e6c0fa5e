using UnityEngine;
using System.IO;
using System.Threading;
using System.Collections.Generic;

/// <summary>
/// Writes downloaded songs to persistentDataPath as id.mp3 on a background thread.
/// </summary>
public class FileTool : MonoBehaviour {
    static FileTool _instance;

    string basePath;

    Thread _thread;

    Dictionary<string, byte[]> dic;

    void Awake() {
        dic = new Dictionary<string, byte[]>();
        basePath = Application.persistentDataPath;
        _instance = this;

    }

    /// <summary>
    /// Iterates over a snapshot so entries can be removed during the loop, and takes a new one
    /// until the queue is empty. An existing file is deleted first, so it is replaced entirely.
    /// An entry replaced while its old bytes were written stays queued.
    /// </summary>
    void _Run() {
        bool more = true;
        while (more) {
            List<KeyValuePair<string, byte[]>> list;
            lock (dic) {
                list = new List<KeyValuePair<string, byte[]>>(dic);
            }
            foreach (KeyValuePair<string, byte[]> kvp in list) {
                FileInfo info = new FileInfo(basePath + "//" + kvp.Key + ".mp3");
                if (info.Exists) {
                    info.Delete();
                }
                Stream sw = info.Create();
                sw.Write(kvp.Value, 0, kvp.Value.Length);
                sw.Close();
                sw.Dispose();
                lock (dic) {
                    if (dic[kvp.Key] == kvp.Value) {
                        dic.Remove(kvp.Key);
                    }
                    more = dic.Count > 0;
                }
            }
        }
    }

    public void SaveSone(string id, byte[] bt) {
        lock (dic) {
            if (dic.ContainsKey(id)) {
                dic[id] = bt;
            }
            else {
                dic.Add(id, bt);
                // A thread starts only when the queue goes from empty to one entry; the running
                // thread ends only once it has emptied the queue.
                if(dic.Count<2) {
                    if (_thread != null) {
                        _thread = null;
                    }
                    _thread = new Thread(new ThreadStart(_Run));
                    _thread.Start();
                }
            }
        }
    }

    public bool Exists(string id) {
        FileInfo info = new FileInfo(basePath + "//" + id + ".mp3");
        return info.Exists;
    }

    public static FileTool instance {
        get {
            return _instance;
        }
    }
}
