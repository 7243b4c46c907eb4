/*
 * Downloads textures over HTTP as coroutines run on a caller-supplied MonoBehaviour, and puts the
 * results into NGUI UITexture widgets, optionally toggling a spinner. Load and LoadWithSpinner
 * keep up to 20 successful downloads in an LRU cache keyed by URL; the other helpers always
 * download. A failed download hands null to the callback and is not cached.
 */
using UnityEngine;
using System;
using System.Collections;
using brasatia.utils;
using System.Collections.Generic;

public class TextureLoader
{
	private const int MAX_TEXTURE_CACHED = 20;
	private LRUCache<string, Texture2D> _textureCache = new LRUCache<string, Texture2D>(MAX_TEXTURE_CACHED);
	
	public void Load(
		string url,
		Action<Texture2D> handler,
		MonoBehaviour monoBehaviour)
	{		
		// A null or empty URL calls the handler at once with null.
		if (string.IsNullOrEmpty(url))
		{
			handler(null);
			return;
		}
		
		Texture2D texture = _textureCache.get(url);
		if (texture != null)
		{
			handler(texture);
			return;
		}

		// The texture is cached only when the download finishes, so two loads of the same URL
		// before then both download it.
		IEnumerator iterator = _downloadTexture(url, (downloadedTexture) => OnTextureDownloaded(url, downloadedTexture, handler));
		monoBehaviour.StartCoroutine(iterator);
	}
	
	private void OnTextureDownloaded(string url, Texture2D texture2D, Action<Texture2D> handler)
	{
		if (texture2D != null)
		{
			_textureCache.add(url, texture2D);
		}
		handler(texture2D);
	}
	
	private static IEnumerator _downloadTexture(string url, Action<Texture2D> callback)
	{
		HttpRequest webRequest = new HttpRequest("GET", url);
		
		webRequest.canCacheOnFileSystem = false;
		webRequest.canCacheOnMemory = false;

		webRequest.Send();
		
		// The request's state is checked once per frame, at the end of the frame.
		while (!(webRequest.isDone))
		{
			yield return new WaitForEndOfFrame();
		}
		
		// On failure the callback receives null.
		if (webRequest.result == null ||
			webRequest.errorMessage != null)
		{
			Debug.LogWarning("download error : " + url + " ==> " + webRequest.result + " - " + webRequest.errorMessage);
			callback(null);
		}
		else
		{
			// 100 by 100 is only the starting size; LoadImage resizes the texture to the decoded
			// image.
			Texture2D texture = new Texture2D(100, 100);
			texture.LoadImage(webRequest.result.bytes);
			callback(texture);
		}
	}


	
	/***********************
	 * 		To NGUI GUI		) 
	 ***********************/
	
	public void LoadIntoTexture(string url, UITexture uiTexture)
	{
		Load(url, delegate(Texture2D texture) { uiTexture.mainTexture = texture; }, uiTexture);
	}
	
	public void LoadIntoTextureNoSpinner(string url, UITexture uiTexture)
	{
		// This path skips the cache and shows no spinner.
		uiTexture.StartCoroutine(_downloadTexture(url, delegate(Texture2D texture) { uiTexture.mainTexture = texture; }));
	}
	
	public void LoadIntoTextureWithSpinner(string url, UITexture uiTexture, UISprite spinner)
	{				
		// Only a null URL takes the shortcut, which hides the spinner and leaves the texture as it
		// was.
		if (url == null)
		{
			OnNGUITextureDownloaded(null, uiTexture, spinner);
			return;
		}
		
		OnNGUITextureLoading(uiTexture, spinner);
		uiTexture.StartCoroutine(_downloadTexture(url, delegate(Texture2D texture) { OnNGUITextureDownloaded(texture, uiTexture, spinner); }));
	}

	public void LoadWithSpinner(string url, UITexture uiTexture, UISprite spinner)
	{
		// The spinner is shown before Load. On a cache hit, the handler runs inside Load and hides
		// the spinner again in the same call.
		OnNGUITextureLoading(uiTexture, spinner);
		Load(url, delegate(Texture2D texture) { OnNGUITextureDownloaded(texture, uiTexture, spinner); }, uiTexture);
	}
	
	private void OnNGUITextureLoading(UITexture uiTexture, UISprite spinner)
	{
		ObjectHelper.SetActive(spinner.gameObject, true);
		uiTexture.enabled = false;
	}

	void OnNGUITextureDownloaded(Texture2D texture, UITexture uiTexture, UISprite spinner)
	{
		// On failure the texture stays disabled and only the spinner is hidden.
		if (texture != null)
		{
			uiTexture.mainTexture = texture;
			uiTexture.enabled = true;
		}
		
		ObjectHelper.SetActive(spinner.gameObject, false);
	}
}
