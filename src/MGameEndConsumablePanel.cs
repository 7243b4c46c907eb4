/*
 * Game-end panel with cannon-blast and resurrection buttons. showButtons stores the listener,
 * slides the panel in and sets up each button from its provider's display info, recording whether
 * a press means buy or use. The press handlers then call the matching listener method, so
 * showButtons must run before any press. disableDeadBonusButtons turns off both colliders and
 * slides the panel out.
 */
using UnityEngine;
using brasatia.ui.game;

[AddComponentMenu("BrasaTia/UI/Consumable Panel - Game end")]
public class MGameEndConsumablePanel : MonoBehaviour
{
	private enum ClickAction
	{
		BUY,
		USE
	}

	[SerializeField]
	private TweenPosition m_tweenPositionConsumable;

	[SerializeField]
	private ConsumableButton m_buttonCanonBlast;

	[SerializeField]
	private ConsumableButton m_buttonResurrect;

	[SerializeField]
	private ButtonAnchoringHelper m_buttonAnchoringHelper;

	public GameObject m_processTransaction;

	private GameEndButtonsListener m_listener;

	private ClickAction m_cannonClickAction;

	private ClickAction m_resurrectClickAction;

	internal void disableDeadBonusButtons()
	{
		m_buttonCanonBlast.buttonCollider.enabled = false;
		m_buttonResurrect.buttonCollider.enabled = false;
		m_tweenPositionConsumable.Play(forward: false);
	}

	public void showButtons(ConsumableButtonDisplayInfoProvider canonButtonDisplayInfoProvider, ConsumableButtonDisplayInfoProvider resurrectButtonDisplayInfoProvider, GameEndButtonsListener listener)
	{
		m_listener = listener;
		m_tweenPositionConsumable.Play(true);
		ButtonDisplayInfo canonDisplayInfo = canonButtonDisplayInfoProvider.getButtonDisplayInfo();
		// Only the BUY type maps to buying; every other type is treated as use.
		m_cannonClickAction = ((canonDisplayInfo.type == ButtonDisplayInfo.GameEndButtonType.BUY) ? ClickAction.BUY : ClickAction.USE);
		m_buttonCanonBlast.setup(canonDisplayInfo);
		ButtonDisplayInfo resurrectDisplayInfo = resurrectButtonDisplayInfoProvider.getButtonDisplayInfo();
		m_resurrectClickAction = ((resurrectDisplayInfo.type == ButtonDisplayInfo.GameEndButtonType.BUY) ? ClickAction.BUY : ClickAction.USE);
		m_buttonResurrect.setup(resurrectDisplayInfo);
		// Visibility is read after setup, so the anchoring helper sees the active state that setup
		// left on each button.
		bool canonVisible = m_buttonCanonBlast.gameObject.activeSelf;
		bool resurrectVisible = m_buttonResurrect.gameObject.activeSelf;
		m_buttonAnchoringHelper.setup(m_buttonCanonBlast.transform, m_buttonResurrect.transform, canonVisible, resurrectVisible);
	}

	private void onCannonButtonPressed()
	{
		if (m_cannonClickAction == ClickAction.USE)
		{
			m_listener.onCanonUseRequested();
		}
		else
		{
			m_listener.onBuyCanonRequested();
		}
	}

	private void onLifeButtonPressed()
	{
		if (m_resurrectClickAction == ClickAction.USE)
		{
			m_listener.onResurrectUseRequested();
		}
		else
		{
			m_listener.onBuyResurrectRequested();
		}
	}
}
