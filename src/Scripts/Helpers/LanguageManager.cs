/*
 * Holds one loaded language's text snippets in static state and calls the registered callbacks
 * after each load. Load reads a comma-separated resource for that language, or for English if it
 * is missing, and appends the shared languages resource. It then pairs the tokens as id followed
 * by text. GetSnippet turns '|' back into commas and returns an empty string before any load or
 * for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;


public class LanguageManager{
	private static string languageCode;
	private static Dictionary<string, string> lookup;
	private static List<LanguageLoadCallback> listeners;
	private static SystemLanguage currentLanguage;
	
	public static void Load(SystemLanguage language){
		if(lookup != null && currentLanguage == language)return; // don't load the same language twice

		TextAsset file = Resources.Load("language/"+language.ToString()) as TextAsset;
		if(file == null){
			file =  Resources.Load("language/"+SystemLanguage.English.ToString()) as TextAsset;
		}
		List<string> snippetList = new List<string>(file.text.Split(','));
		file =  Resources.Load("language/languages") as TextAsset;
		snippetList.AddRange(file.text.Split(','));
		
		string nextToken = string.Empty;
		bool next = true;
		Dictionary<string, string> container = new Dictionary<string, string>();
		char[] toTrim = new char[]{'\r','\n'};

		// Tokens at even positions are ids with line breaks trimmed, and the following tokens are
		// their text. A later duplicate id overwrites the earlier one, and a trailing id with no
		// text is dropped.
		for(int i=0; i<snippetList.Count; i++){
			if(next){
				nextToken = snippetList[i];
				nextToken = nextToken.Trim(toTrim);
				next = false;
			}else{
				container[nextToken] = snippetList[i];
				Debug.Log("added snippet "+nextToken+" == "+snippetList[i]);
				next = true;
			}
		}
		lookup = container;
		currentLanguage = language;
		if(listeners != null){
			foreach(LanguageLoadCallback cb in listeners){
				cb();
			}
		}
	}

	private static void TryCreateList(){
		if(listeners == null){
			listeners = new List<LanguageLoadCallback>();
		}
	}
	public static void AddListener(LanguageLoadCallback cb){
		TryCreateList();
		// Removing the callback first means each one is registered only once.
		RemoveListener(cb);
		listeners.Add(cb);
	}
	public static void RemoveListener(LanguageLoadCallback cb){
		TryCreateList();
		listeners.Remove(cb);
	}
	public static string GetSnippet(string id){
		string snippet = string.Empty;
		if(lookup != null && lookup.ContainsKey(id)){
			snippet = lookup[id];
			snippet = snippet.Replace('|',',');
		}
		return snippet;
	}
	public static SystemLanguage GetLoadedLanguage(){
		return currentLanguage;
	}
}
