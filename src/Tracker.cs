/*
 * Reports device, session and gameplay statistics to a web API as GET requests. Each query string
 * carries the parameters plus the device identifier. Instance creates a Tracker that persists
 * across scenes on first use. StartSession registers the device and then opens a session, and
 * quitting the application ends the session with a blocking request.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;

public class Tracker : MonoBehaviour {
	private static Tracker _tracker;
	
	public static Tracker Instance {
		get {
			// AddComponent runs Awake at once, which sets _tracker, so the getter does not return
			// null.
			if(_tracker == null) {
				GameObject go = new GameObject("Tracker");
				go.AddComponent<Tracker>();
			}
			
			return _tracker;
		}
	}
	
	public string Url = "http://www.gamestats.example/API/v0.1/";
	
	private void Awake () {
		_tracker = this;
		DontDestroyOnLoad(this);
	}
	
	private void OnApplicationQuit ()
	{
		EndSession();
	}
	
	public void StartSession() {
		Hashtable parameters = new Hashtable();
		parameters.Add("generation", iPhoneSettings.generation.ToString());
		parameters.Add("internet_connection", Application.internetReachability.ToString());
		parameters.Add("model", SystemInfo.deviceModel);
		parameters.Add("system_name", SystemInfo.deviceName);
		parameters.Add("system_version", SystemInfo.operatingSystem);
		parameters.Add("creation_time", mysqlDatetime);
		parameters.Add("software_version", Config.Version);
		
		makeRequest("Device", "registerdevice", parameters);
		
		// makeRequest added device_id to this table, so it is cleared before reuse; a second Add
		// of the same key would throw.
		parameters.Clear();
		parameters.Add("start_datetime", mysqlDatetime);
		
		makeRequest("Session", "startsession", parameters);
	}
	
	public void EndSession() {
		Hashtable parameters = new Hashtable();
		parameters.Add("end_datetime", mysqlDatetime);
		parameters.Add("is_crashed", bool.FalseString);
		
		// Blocks until the request completes, because it is called from OnApplicationQuit.
		makeRequestImmediate("Session", "endsession", parameters);
	}
	
	public void RegisterGameplay(DateTime startDatetime, DateTime endDatetime, int score, string gameover_scenario, int difficulty) {
		Hashtable parameters = new Hashtable();
		
		parameters.Add("start_datetime", startDatetime.ToString("s"));
		parameters.Add("end_datetime", endDatetime.ToString("s"));
		parameters.Add("score", score);
		parameters.Add("gameover_scenario", gameover_scenario);
		parameters.Add("difficulty", difficulty);
		
		makeRequest("Gameplay", "registergameplay", parameters);
	}
	
	private void makeRequest(string controller, string method, Hashtable args) {
		// Changes the caller's table, which must not already hold device_id, or Hashtable.Add
		// throws.
		args.Add("device_id", SystemInfo.deviceUniqueIdentifier);
		string reqStr = Url + controller + "/" + method + "/" + getArgs(args);
		StartCoroutine(doRequest(reqStr));
	}
	
	private void makeRequestImmediate(string controller, string method, Hashtable args) {
		args.Add("device_id", SystemInfo.deviceUniqueIdentifier);
		string reqStr = Url + controller + "/" + method + "/" + getArgs(args);
		WWW webReq = new WWW(reqStr);
		
		while(!webReq.isDone) {}
		webReq.Dispose();
	}
	
	private IEnumerator doRequest(string url) {
		WWW webReq = new WWW(url);
		
		yield return webReq;
		webReq.Dispose();
	}
	
	private string getArgs(Hashtable args) {
		// Only values are URL-escaped. For example, score 5 with device_id D gives
		// "?score=5&device_id=D&" in the table's order, with the trailing & kept.
		StringBuilder argsBuilder = new StringBuilder("?");
		
		foreach(string key in args.Keys) {
			string value = args[key].ToString();
			
			argsBuilder.Append(string.Format("{0}={1}&", key, WWW.EscapeURL(value)));
		}
		
		return argsBuilder.ToString();
	}
	
	private string mysqlDatetime {
		// Local time in the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, with no offset.
		get { return DateTime.Now.ToString("s"); }
	}
}
