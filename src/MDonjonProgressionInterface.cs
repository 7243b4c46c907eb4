/*
 * Hosts the donjon game-over flow: a progress panel first, then a reward panel. showInterface
 * loads textures, activates and tweens the container in, and restarts the halo fade. It hides both
 * child panels, shows the win or lost background, then opens the progress panel. showReward
 * activates the reward panel while the progress panel slides left. hideInterface plays the
 * entrance tween backwards and deactivates the container when it ends, or deactivates at once
 * without animation.
 */
using UnityEngine;

[AddComponentMenu("BrasaTia/UI/Donjon/Donjon Progression Interface")]
public class MDonjonProgressionInterface : MonoBehaviour
{
	[SerializeField] MDonjonProgress mDonjonProgress;

	[SerializeField] MDonjonReward mDonjonReward;

	[SerializeField] Transform m_backgroundWin;
	[SerializeField] Transform m_backgroundLost;
	[SerializeField] TweenAlpha m_tweenAlphaHalo;

	[SerializeField] TweenPosition m_tweenPosition;

	public void showInterface(DonjonChallengeResult donjonChallenge, MDonjonProgressController controller)
	{
		SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.miniGameBackground.loadTexture();
        SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.miniGameWheel.loadTexture();
        SingletonMonoBehaviour<ZaltevikTextureManager>.Instance.haloBlueBackground.loadTexture();
        
		ObjectHelper.SetActive(this.gameObject, true);

		// Clears the finish receiver left by an animated hide, so finishing this forward tween
		// does not call onHideFinished and deactivate the panel.
		m_tweenPosition.eventReceiver = null;
		m_tweenPosition.Play(true);

		this.m_tweenAlphaHalo.Reset();
		this.m_tweenAlphaHalo.Play(true);

		ObjectHelper.SetActive(this.mDonjonProgress.gameObject, false);
		ObjectHelper.SetActive(this.mDonjonReward.gameObject, false);

        // The two backgrounds use complementary conditions, so exactly one is active; a pending
        // challenge counts as a win.
        ObjectHelper.SetActive(this.m_backgroundLost.gameObject, donjonChallenge.hasGuestPlayed() && !donjonChallenge.isSuccessful());
        ObjectHelper.SetActive(this.m_backgroundWin.gameObject, !donjonChallenge.hasGuestPlayed() || donjonChallenge.isSuccessful());

		this.showProgress(donjonChallenge, controller);
	}

	public void hideInterface(bool iUseAnimation)
	{
		if (iUseAnimation)
		{
			ObjectHelper.SetActive(m_tweenAlphaHalo.gameObject, false);
			m_tweenPosition.Play(false);

			// The receiver and callback name are set after Play, and the reverse tween calls
			// onHideFinished by name when it ends.
			m_tweenPosition.eventReceiver = this.gameObject;
			m_tweenPosition.callWhenFinished = "onHideFinished";
		}
		else
		{
			onHideFinished();
		}
	}

	private void onHideFinished()
	{
		ObjectHelper.SetActive(this.gameObject, false);
	}
	
	private void showProgress(DonjonChallengeResult donjonChallenge, MDonjonProgressController controller)
	{
		ObjectHelper.SetActive(this.mDonjonProgress.gameObject, true);

		mDonjonProgress.showInterface(donjonChallenge, controller);
	}

	/// <summary>
	/// Showing the reward panel before moving progress lets both tweens run together, the progress
	/// panel leaving left as the reward panel enters from the right.
	/// </summary>
	public void showReward(DonjonChallengeResult donjonChallenge, MDonjonProgressController controller)
	{
		ObjectHelper.SetActive(this.mDonjonReward.gameObject, true);

		this.mDonjonProgress.moveInterfaceToLeft();
		mDonjonReward.showInterface(donjonChallenge, controller);
	}
}
