/*
 * Loads Unity levels additively through coroutines on one lazily created GameObject. LoadCount
 * rises when a load is queued and falls one frame after it finishes, just before the optional
 * callback, so IsLoading stays true while any load is pending.
 */
using System;
using System.Collections;
using UnityEngine;
using Cydetec;

public class ResourceLoader : MonoBehaviour
{
	private static ResourceLoader instance;
	
	private static int LoadCount {get;set;}
	
	public static bool IsLoading
	{
		get { return LoadCount > 0; }
	}
	
	
	private static ResourceLoader Instance
	{
		get
		{
			if(instance == null) instance = new GameObject("ResourceLoader").AddComponent<ResourceLoader>();
			return instance;
		}
	}
	
	public static void LoadLevel(string level, Action<string> loaded = null)
	{
		++LoadCount;
		Instance.StartCoroutine(LoadLevelAsync(level, loaded));
	}
	
	private static IEnumerator LoadLevelAsync(string level, Action<string> loaded = null)
	{
		// Asynchronous loading is used only with a Pro license; otherwise the level loads
		// synchronously.
		if(Application.HasProLicense())
		{
			var async = Application.LoadLevelAdditiveAsync(level);
			while(! async.isDone) yield return 0;
		}
		else
		{
			Application.LoadLevelAdditive(level);
		}
		
		yield return 0;
		
		--LoadCount;
		if(loaded != null)loaded(level);
	}
}
