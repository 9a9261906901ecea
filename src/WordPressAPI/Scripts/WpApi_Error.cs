using UnityEngine;

/// <summary>
/// Error returned by the API.
/// </summary>
[System.Serializable]
public class WpApi_Error {
    public string code;
    public string message;
	/// <summary>
	/// JsonUtility fills code and message by field name. Other keys in the JSON are ignored.
	/// </summary>
	static public WpApi_Error CreateFromJSON(string jsonString)
	{
		return JsonUtility.FromJson<WpApi_Error>(jsonString);
	}
}
