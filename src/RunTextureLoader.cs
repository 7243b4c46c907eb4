/*
 * Loads the animation, runner and transition atlases at run start, but only when the texture
 * manager reports a low-memory device.
 */
using UnityEngine;

public class RunTextureLoader
{
	public RunTextureLoader()
	{
	}

	public void Release()
	{
	}

	public void LoadLowMemoryTextures()
	{
		if (ZaltevikTextureManager.IsUsingLowMemoryDevice)
		{
			ZaltevikTextureManager.Instance.animAtlas.loadTexture();
			ZaltevikTextureManager.Instance.loadTextureRessourceArray(ZaltevikTextureManager.Instance.runnerAtlasArray);
			ZaltevikTextureManager.Instance.loadTextureRessourceArray(ZaltevikTextureManager.Instance.transitionAtlasArray);
		}
	}
}
