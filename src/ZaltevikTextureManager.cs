/*
 * Loads and unloads atlas and background textures on materials from Resources, keeping a smaller
 * set on low-memory devices. Each TextureResource ties a Resources path to a material. Loading
 * fills the main texture, plus an "_alpha" companion in a "_Mask" property when the shader has
 * one; unloading releases both and clears the slots. Awake runs the singleton base setup first and
 * ends by freeing assets that no longer have references.
 */
using System;
using UnityEngine;

public class ZaltevikTextureManager : SingletonMonoBehaviour<ZaltevikTextureManager>
{
	/// <summary>
	/// Only Awake reads this, so it must be set before Awake runs; changing it later loads or
	/// unloads nothing.
	/// </summary>
	public static bool IsUsingLowMemoryDevice = false;

	public ZaltevikTextureManager.TextureResource commonAtlas;

	public ZaltevikTextureManager.TextureResource gameOverAtlas;

	public ZaltevikTextureManager.TextureResource vanityAtlas;

	public ZaltevikTextureManager.TextureResource[] wallBackground;

	public ZaltevikTextureManager.TextureResource haloBlueBackground;

	public ZaltevikTextureManager.TextureResource miniGameBackground;

	public ZaltevikTextureManager.TextureResource miniGameWheel;

	public ZaltevikTextureManager.TextureResource animAtlas;

	public ZaltevikTextureManager.TextureResource[] introAtlasArray;

	public ZaltevikTextureManager.TextureResource[] corridorAtlasArray;

	public ZaltevikTextureManager.TextureResource[] courtyardAtlasArray;

	public ZaltevikTextureManager.TextureResource[] jailAtlasArray;

	public ZaltevikTextureManager.TextureResource[] livingRoomAtlasArray;

	public ZaltevikTextureManager.TextureResource[] treasureAtlasArray;

	public ZaltevikTextureManager.TextureResource[] walkwayAtlasArray;

	public ZaltevikTextureManager.TextureResource[] transitionAtlasArray;

	public ZaltevikTextureManager.TextureResource entityAtlas;

	public ZaltevikTextureManager.TextureResource[] dragonAtlasArray;

	public ZaltevikTextureManager.TextureResource[] runnerAtlasArray;

	public ZaltevikTextureManager()
	{
	}

	public override void Awake()
	{
		base.Awake();
		// The entity, intro and corridor atlases load on every device; the rest depends on the
		// memory flag.
		this.entityAtlas.loadTexture();
		this.loadTextureRessourceArray(this.introAtlasArray);
		this.loadTextureRessourceArray(this.corridorAtlasArray);
		this.loadTextureRessourceArray(this.wallBackground);
		this.haloBlueBackground.loadTexture();
		this.miniGameBackground.loadTexture();
		this.miniGameWheel.loadTexture();
		// On low-memory devices the wall, halo and mini-game textures loaded just above are
		// released again, and the animation, runner and transition atlases are skipped. Other
		// devices keep those and also load the three extra sets.
		if (ZaltevikTextureManager.IsUsingLowMemoryDevice)
		{
			this.unloadTextureRessourceArray(this.wallBackground);
			this.haloBlueBackground.unloadTexture();
			this.miniGameBackground.unloadTexture();
			this.miniGameWheel.unloadTexture();
		}
		else
		{
			this.animAtlas.loadTexture();
			this.loadTextureRessourceArray(this.runnerAtlasArray);
			this.loadTextureRessourceArray(this.transitionAtlasArray);
		}
		// Frees assets left without references, including textures released just above.
		Resources.UnloadUnusedAssets();
	}

	public void loadTextureRessourceArray(ZaltevikTextureManager.TextureResource[] iTextureRessourceArray)
	{
		// A null array or null element throws; an empty array does nothing.
		for (int i = 0; i < iTextureRessourceArray.Length; i++)
		{
			iTextureRessourceArray[i].loadTexture();
		}
	}

	public void unloadTextureRessourceArray(ZaltevikTextureManager.TextureResource[] iTextureRessourceArray)
	{
		for (int i = 0; i < iTextureRessourceArray.Length; i++)
		{
			iTextureRessourceArray[i].unloadTexture();
		}
	}

	[Serializable]
	public class TextureResource
	{
		public string path;

		public Material material;

		public exAtlas exAtlas;

		public TextureResource()
		{
		}

		public void unloadTexture()
		{
			// Does nothing when there is no material or no main texture, so a second unload does
			// nothing.
			if (this.material != null && this.material.mainTexture != null)
			{
				// The mask is released and cleared only on materials whose shader has the "_Mask"
				// property.
				if (this.material.HasProperty("_Mask"))
				{
					Resources.UnloadAsset(this.material.GetTexture("_Mask"));
					this.material.SetTexture("_Mask", null);
				}
				Resources.UnloadAsset(this.material.mainTexture);
				this.material.mainTexture = null;
			}
		}

		public void loadTexture()
		{
			// Loads only into an empty main texture, so calling it twice does not load again.
			if (this.material != null && this.material.mainTexture == null)
			{
				if (this.material.HasProperty("_Mask"))
				{
					// The mask is loaded from the same path with "_alpha" appended; for example
					// "atlas/common" becomes "atlas/common_alpha".
					Texture texture = (Texture2D)Resources.Load(string.Concat(this.path, "_alpha"), typeof(Texture2D));
					this.material.SetTexture("_Mask", texture);
				}
				this.material.mainTexture = this.getTextureToLoad();
			}
		}

		public Texture2D getTextureToLoad()
		{
			// Resources.Load gives null when nothing is found at the path, and the material's main
			// texture is then set to null.
			return (Texture2D)Resources.Load(this.path, typeof(Texture2D));
		}
	}
}
