/*
 * Holds two independent halves. Add builds an ampersand-joined key=value string with escaped
 * values, which ToString returns. Load parses such a string into a dictionary, which TryGetValue
 * and ToDictionary read.
 */
using System.Collections.Generic;

public class URLEncodedData
{
	private Dictionary<string, string> dictionary;
	private bool first = true;
	private string fileText = string.Empty;
	
	public URLEncodedData()
	{
		dictionary = new Dictionary<string, string>();
	}
	
	public void Add(string key, string val)
	{
		fileText += first ? string.Empty : "&";
		fileText += key + "=" + UnityEngine.WWW.EscapeURL(val);
		first = false;
	}
	
	public bool TryGetValue(string key, out string val)
	{
		return dictionary.TryGetValue(key,out val);
	}
	
	public bool Load(string data)
	{
		string[] dictionaryStrs = data.Split('&');
		
		foreach(string s in dictionaryStrs)
		{
			string[] parts = s.Split('=');

			// Any pair without exactly one '=' or with an empty key clears every pair and fails
			// the whole load; a repeated key keeps its last value.
			if (parts.Length != 2)
			{
				UnityEngine.Debug.LogError("Url encoded data malformed @ "+s);
				dictionary.Clear();
				return false;
			}
			if (parts[0].Length == 0)
			{
				UnityEngine.Debug.LogError("Url encoded data malformed @ "+s);
				dictionary.Clear();
				return false;
			}
			parts[1] = UnityEngine.WWW.UnEscapeURL(parts[1]);
			dictionary[parts[0]] = parts[1];
		}
	
		return true;
	}
	
	public Dictionary<string, string> ToDictionary()
	{
		return new Dictionary<string,string>(dictionary);
	}
	
	public override string ToString ()
	{
		return fileText;
	}
	
}
