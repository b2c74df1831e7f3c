/*
 * Sends one POST request. The caller sets url, arguments and both callbacks before Start runs, and
 * Start adds fixed fields and launches DoCallPhp. Both callbacks receive the helper itself and
 * read jsonOutput or error from it. The helper's GameObject is then destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhpHelper : MonoBehaviour
{
  #region Members
  public delegate void OnRequestComplete(PhpHelper phpHelper);
  public delegate void OnRequestFail(PhpHelper phpHelper);
  
  public string url;
  public OnRequestFail onRequestFail;
  public OnRequestComplete onRequestComplete;
  
  public Dictionary<string, string> arguments = new Dictionary<string, string>();
  public object jsonOutput;
  public string error;
  #endregion
  
  #region Monobehaviours functions
  void Start()
  {
    if(!Debug.isDebugBuild)
    {
      arguments.Add("disable_error_reporting", "1");
    }

    // Adding version or timestamp throws if the caller already put these keys in arguments.
    arguments.Add("version", ConnectionManager.instance.version.ToString());
    arguments.Add("timestamp", System.DateTime.Now.Ticks.ToString());

    StartCoroutine(DoCallPhp());
  }
  #endregion

  #region Private methods
  void LogProfile(Dictionary<string, object> dict)
  {
    foreach(Dictionary<string, object> tmp in dict.Values)
    {
      string query = tmp["Query"].ToString();
      // Duration is treated as seconds, so 0.0125 is logged as 12.5 ms.
      float duration = float.Parse(tmp["Duration"].ToString());
      
      Debug.Log((duration * 1000f).ToString() + " ms : " + query);
    }
  }
  #endregion
  
  #region Coroutines
  IEnumerator DoCallPhp()
  {
    string argsConcat = string.Empty;
    
    // Create post form with hash args
    WWWForm form = new WWWForm();
    foreach(string key in arguments.Keys)
    {
      // The checksum covers values only, taken in dictionary enumeration order and before
      // encoding: {a: "x", b: "y"} hashes "xy".
      argsConcat += arguments[key];
      form.AddField(key, CryptoHelper.EncodeString(arguments[key]));
    }
    
    form.AddField("checksum", CryptoHelper.ComputeMD5(argsConcat));
    
    if(Debug.isDebugBuild)
    {
      Debug.Log(url);
    }
    
    // Do a POST on url with form post
    WWW post = new WWW(url, form);
    yield return post;
    
    // Try to parse JSON output
    if(string.IsNullOrEmpty(post.error))
    {
      string decodedText = CryptoHelper.DecodeString(post.text);
      Dictionary<string, object> output = Torlevik.Json.Deserialize(decodedText) as Dictionary<string, object>;
      
      // If the output is no JSON object, or 'error' property exists on it --> there is an error
      if(output == null || output.ContainsKey("error"))
      {
        // A reply that is not a JSON object keeps the whole decoded text as the error.
        error = output == null ? decodedText : output["error"] as string;
        if(onRequestFail != null)
        {
          onRequestFail(this);
        }
      }
      else
      {
        // Otherwise if 'data' exists on output --> we have some output
        jsonOutput = output["data"];
        if(onRequestComplete != null)
        {
          onRequestComplete(this);
        }
      }
    }
    else
    {
      // Otherwise there is a HTTP/connection error
      error = post.error;
      if(onRequestFail != null)
      {
        onRequestFail(this);
      }
    }
    
    // This runs on every path, so one component makes exactly one request.
    Destroy(gameObject);
  }
  #endregion
}
