/*
 * Sends a request object as JSON by HTTP POST and delivers the parsed reply. Each Post creates its
 * own GameObject to run the coroutine, which polls every 0.1 seconds, calls finished with an empty
 * error and the response or with the error text and null, and then disposes the request and
 * destroys that GameObject.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using JsonFx.Json;
using Cydetec;

public class WWWConnector : MonoBehaviour
{
	private WWWConnector(){}
	
	public static void Post<T>(string url, req_base request, Action<string, T> finished) where T : res_base
	{
		var connector = new GameObject("POST").AddComponent<WWWConnector>();
		connector.StartCoroutine(connector.PostCoroutine<T>(url, request, finished));
	}
	
	private IEnumerator PostCoroutine<T>(string url, req_base request, Action<string, T> finished) where T : res_base
	{
		string requestJson = JsonUtils.Serialize(request);
		WWWConnector.Log(request.GetType().ToString(), requestJson);
        WWW www = new WWW(url, Encoding.UTF8.GetBytes(requestJson));

        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (string.IsNullOrEmpty(www.error))
        {
			T response = JsonUtils.Deserialize<T>(www.text);
			WWWConnector.Log(response.GetType().ToString(), www.text);
            finished(string.Empty, response);
        }
        else
        {
            finished(www.error, null);
        }
		
		www.Dispose();
		Destroy(this.gameObject);
	}
	
	public static void Log(string name, string json)
	{
		// Logs only when both debug flags are on; the name argument is not printed.
		if(AppInfo.Debug && GameSettings.IsLog) Debug.Log("WWWConnector : "+json);
	}
}
