using System;
using UnityEngine;
using brasatia.statistics.core;

/// <summary>
/// One floor's decor: a start gate, the blocs laid one after another behind it while the runner
/// goes on, and an end gate that closes the floor.
/// </summary>
public class DecorComponent : MonoBehaviour
{
	[Serializable]
	public class Gate
	{
		public BlocComponent bloc;
		/// <summary>
		/// Distance past the gate's left border the camera must go before the floor is out of sight.
		/// </summary>
		public float marchingOffsetEnd;

		/// <summary>
		/// Places the gate next in the layout, after the current bloc.
		/// </summary>
		public void updateBloc()
		{
			BlocLayout.PlaceNextBloc(bloc);
		}
	}

	public Gate startGate;
	public Gate endGate;
	public Stage stage;
	/// <summary>
	/// Laid in turn, each one reused once the whole array has been laid; together they must be wider
	/// than two and a half screens so a reused bloc is always off screen.
	/// </summary>
	public BlocComponent[] blocs;
	public ZaltevikTextureManager.TextureResource[] firstTextures;
	public ZaltevikTextureManager.TextureResource[] secondTextures;

	private bool m_isLaying;
	private int m_nextBloc;

	private void Awake()
	{
		startGate.bloc.init();
		endGate.bloc.init();
		for (int i = 0; i < blocs.Length; i++)
		{
			blocs[i].init();
		}
	}

	public float getStartingPosition()
	{
		return startGate.bloc.RightBorder;
	}

	public void loadDecor()
	{
		ObjectHelper.SetActive(gameObject, true);
	}

	public void loadDecorFirstTextures()
	{
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.loadTextureRessourceArray(firstTextures);
	}

	public void loadDecorSecondTextures()
	{
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.loadTextureRessourceArray(secondTextures);
	}

	/// <summary>
	/// Lays the first bloc at x, then keeps laying ahead of the runner until endFloor.
	/// </summary>
	public void startIntantiation(float x)
	{
		m_nextBloc = 0;
		m_isLaying = blocs.Length > 0;
		if (m_isLaying)
		{
			BlocLayout.PlaceBloc(blocs[0], x);
			BlocLayout.CurrentBloc = blocs[0];
			m_nextBloc = 1 % blocs.Length;
		}
	}

	private void Update()
	{
		// Keeps the layout one and a half screens ahead of the runner.
		while (m_isLaying && BlocLayout.BlocX < GameManager.Runner.position.x + UIManager.VirtualScreenSize.x * 1.5f)
		{
			BlocLayout.PlaceNextBloc(blocs[m_nextBloc]);
			m_nextBloc = (m_nextBloc + 1) % blocs.Length;
		}
	}

	/// <summary>
	/// Stops laying blocs and closes the floor with the end gate, which becomes the current bloc.
	/// </summary>
	public void endFloor()
	{
		m_isLaying = false;
		endGate.updateBloc();
	}

	public void reset()
	{
		m_isLaying = false;
		ObjectHelper.SetActive(gameObject, false);
	}

	/// <summary>
	/// The blocs carry no parallax layer: nothing to put back.
	/// </summary>
	public void resetParallax()
	{
	}
}
