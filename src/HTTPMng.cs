/*
 * Posts the device id and the locally stored star data to a score endpoint, then passes the star
 * table in the response to JModel.SaveStars. UploadScore builds the form and runs Post as a
 * coroutine, and Post hands either the response text or a failure back through the two callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HTTPMng : MonoBehaviour
{
    public static HTTPMng instance;
    public string host = "http://apis.score-server.example/uploadRotateScore";
    void Awake()
    {
        instance = this;
    }

    public void UploadScore(string did, System.Action cb)
    {
        WWWForm form = new WWWForm();
        form.AddField("did", did);
        string str = XUPorterJSON.MiniJSON.jsonEncode(JModel.GetStars());
        form.AddField("stars", str);
        Debug.LogFormat("Post:{0}, did:{1},stars:{2} ", host, did, str);
        instance.StartCoroutine(Post(form,
        (string json) =>
        {
            // If decoding or saving throws, the error is logged and cb is not called. A network
            // failure, by contrast, still calls cb.
            try
            {
                Debug.Log("UpLoad Score suc rst is: " + json);
                Hashtable h = (Hashtable)XUPorterJSON.MiniJSON.jsonDecode(json);
                JModel.SaveStars(h);
                cb();
            }
            catch (System.Exception e)
            {
                Debug.LogError("Json Decode Error " + e.Message);
            }
        },
        ()=> {
            Debug.LogError("Upload Score Failed");
            cb();
        }
        ));
    }
    IEnumerator Post(WWWForm form, System.Action<string> cb, System.Action error)
    {
        using (WWW www = new WWW(host, form))
        {

            yield return www;
            // An empty error counts as success. The using block disposes the WWW once the
            // coroutine resumes after the request.
            if (string.IsNullOrEmpty(www.error))
            {
                cb(www.text);
            }
            else
            {
                Debug.LogError(www.text);
                error();
            }
        }
    }
}
