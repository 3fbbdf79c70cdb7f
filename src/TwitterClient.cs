using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Net;

/// <summary>
/// The following script will allow Unity to Update your Twitter Status
/// 
/// To Use this script you just need to attach it to a GameObject, 
/// provide your Twitter username and Password and send a string to update your Status.
/// </summary>


public class TwitterClient : MonoBehaviour {	
	
	// Api URL for updating your status
	static string twitterApiUrl = "https://api.twitter.com/1/statuses/update.xml";
	
	public static WWW UpdateStatus(string username,string password,string message)
    {  
		// Only the message is escaped; the field name is fixed.
		byte[] formData = stringToByteArray("status=" + WWW.EscapeURL(message));
		
		Hashtable header = new Hashtable();
		
		// Hashtable variable is now required for providing the Twitter username and password for Basic Authentication
		header.Add("Authorization", "Basic " + encodeTo64(username + ":" + password));
		
		// Stores the username and removes any stored password key.
		PlayerPrefs.SetString("twitter_username", username);
		PlayerPrefs.DeleteKey("twitter_password");
		
		return new WWW(twitterApiUrl, formData, header); 
   }
	
	//This function converts string to byte array
	private static byte[] stringToByteArray(string str)
    {         
        // A parameterless UTF8Encoding writes no byte order mark, so the bytes are only the
        // encoded text.
        UTF8Encoding encoding = new UTF8Encoding();             
        return encoding.GetBytes(str);     
    }
	
	//This function encode your Username and Password using Base64Encoding to support Basic Authentication 
	private static string encodeTo64(string toEncode)
    {
		byte[] toEncodeAsBytes = stringToByteArray(toEncode); 
		// The Basic auth value is Base64 of user:password; for example "a:b" becomes YTpi.
		return System.Convert.ToBase64String(toEncodeAsBytes);
    }
	
	
	void Start () 
	{
		// Persists across scene loads so the request coroutine is not cut off. The object destroys
		// itself afterwards.
		DontDestroyOnLoad(gameObject);
	}
	
	public void MakeRequest( string Username, string Password, string Message )
	{
		WWW w = UpdateStatus( Username, Password, Message );
		
		StartCoroutine(waitForTweetRequestToFinish(w));
	}
	
	IEnumerator waitForTweetRequestToFinish(WWW tweetRequest)
	{
		yield return tweetRequest;
		
		// Destroyed whether or not the request succeeded, so each instance serves exactly one
		// request.
		Destroy(gameObject);
	}
}
