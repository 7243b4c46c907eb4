/*
 * Runs a loading screen. Awake gives each chain texture its own material and starts a coroutine
 * that scrolls it. Start slides the cartouche and title in, then loads scene 1 additively.
 * finishLoadingAnimation reverses those tweens, opens the doors with timed sounds, clears
 * m_forceDraw to stop the chain coroutines, re-enables menu interactions and destroys the whole
 * screen.
 */
using UnityEngine;
using System;
using System.Collections;

public class MLoading : MonoBehaviour
{
	#region Variables
	[SerializeField]
	private TweenPosition m_tweenPositionLeftDoor;
	[SerializeField]
	private TweenPosition m_tweenPositionRightDoor;
	[SerializeField]
	private TweenPosition m_tweenPositionLoadingCartouche;
	[SerializeField]
	private TweenPosition m_tweenPositionTitle;
	[SerializeField]
	private Texture2D m_textureLoadingChain;
	[SerializeField]
	private UITexture[] m_textureLoadingChainArray;
	private bool m_forceDraw = true;
	#endregion
	
	#region Unity events
	
	private void Awake()
	{
	    // A value of -1 is SleepTimeout.NeverSleep, which keeps the display awake while loading.
	    Screen.sleepTimeout = -1;
		for (int lLoop = 0; lLoop < m_textureLoadingChainArray.Length; lLoop++)
		{
			// Each texture gets its own material, so each has its own scroll offset and direction.
			m_textureLoadingChainArray[lLoop].material = new Material(Shader.Find("Unlit/Transparent Colored"));
			m_textureLoadingChainArray[lLoop].material.mainTexture = m_textureLoadingChain;
			// The first two chains scroll with direction 1 and the rest with -1.
			StartCoroutine(animateLoadingChainCoroutine(m_textureLoadingChainArray[lLoop].material, (lLoop < 2) ? 1 : -1));
		}
	}
	
	
    // Use this for initialization
    IEnumerator Start()
    {
		// wait one frame
		yield return new WaitForEndOfFrame();
		
		AudioManager.Instance.Play(SoundEventNames.UiLoadingUpDown, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		
		// Cartouche animation
		m_tweenPositionLoadingCartouche.Play(true);
		m_tweenPositionTitle.Play(true);
		
		// The scene load starts only after the cartouche tween's duration has passed.
		yield return new WaitForSeconds(m_tweenPositionLoadingCartouche.duration);
		
		// Load game scene in parralel
        AsyncOperation async = Application.LoadLevelAdditiveAsync(1);
        
        yield return async;
    }
	
	#endregion

	#region Methods

	public IEnumerator finishLoadingAnimation()
	{
		yield return new WaitForSeconds(1.0f);
		
		Shader.WarmupAllShaders();
		System.GC.Collect();
		
		// Unload cartouche
		m_tweenPositionLoadingCartouche.Play(false);
		m_tweenPositionTitle.Play(false);
		
		AudioManager.Instance.Play(SoundEventNames.UiLoadingUpDown, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		
		// Open doors
		yield return new WaitForSeconds(0.8f);
		AudioManager.Instance.Play(SoundEventNames.UiScreenStart, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		yield return new WaitForSeconds(0.2f);
		AudioManager.Instance.Play(SoundEventNames.UiLoadingDoorsOpen, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
		m_tweenPositionLeftDoor.Play(true);
		m_tweenPositionRightDoor.Play(true);
		
		yield return new WaitForSeconds(m_tweenPositionRightDoor.duration);
		// Every chain coroutine leaves its loop on its next frame.
		m_forceDraw = false;
		
		yield return new WaitForSeconds(0.1f);
		
		// enable Game player interactions
		MenuInterfaceManager.Instance.enableInteractions(true);
		// Destroying the root object removes the whole loading hierarchy, including this
		// component.
		Destroy(transform.root.gameObject);
	}
	
	/// <summary>
	/// Animate loadingChainCoroutine
	/// </summary>
	/// <returns>The loading chain coroutine.</returns>
	private IEnumerator animateLoadingChainCoroutine(Material iMaterial, int iDirection)
	{
        float step = 0f;
		while (m_forceDraw)
		{
			// Move UVs according to time passed and speed.
			iMaterial.mainTextureOffset = new Vector2((iDirection * (step * 0.3f)) % 1, 0);
          	step += Time.fixedDeltaTime;
			yield return null;
		}
	}

	#endregion
}
