/*
 * Two DonjonChallenger implementations supply the display name and profile for each side of a
 * challenge. MDonjonChallenger uses one of them to fill an avatar and name, then shows either a
 * score or a waiting indicator. The local player is labelled with a fixed localized text, while
 * the opponent uses the profile's own display name.
 */
using UnityEngine;

internal class LocalPlayerChallenger : DonjonChallenger
{
    FacebookProfile _facebookProfile;
    public FacebookProfile facebookProfile => _facebookProfile;

    public LocalPlayerChallenger(FacebookProfile facebookProfile)
    {
        _facebookProfile = facebookProfile;
    }

    public string getDisplayName()
	{
		// Ignores the profile and shows the same localized label for the local player.
		return Localizer.Get ("gameover.donjon.localPlayer.name");
	}
}

internal class OpponentChallenger : DonjonChallenger
{
    FacebookProfile _facebookProfile;
    public FacebookProfile facebookProfile => _facebookProfile;

    public OpponentChallenger(FacebookProfile facebookProfile)
    {
        _facebookProfile = facebookProfile;
    }

    public string getDisplayName()
    {
        return _facebookProfile.GetDisplayName();
    }
}

[AddComponentMenu("BrasaTia/UI/Donjon/Donjon Challenger")]
public class MDonjonChallenger : MonoBehaviour
{
	public UISprite mDefaultAvatar;
	public UITexture mAvatarTexture;
	public UILabel mName;
	public UILabel mScore;
	public UILabel mStatus;
	public GameObject mWaitingForIcon;

    private DonjonChallenger _challenger;

    public DonjonChallenger Challenger => this._challenger;

    /// <summary>
    /// A negative score means "not played yet": the score label is hidden and the waiting icon and
    /// status are shown instead, as when MDonjonProgress passes -1. The label text is only
    /// rewritten for non-negative scores, so it may keep an older value while hidden.
    /// </summary>
    public void setup(DonjonChallenger challenger, int score)
    {
        this._challenger = challenger;
		
		if (score >= 0)
		{
			this.mScore.text = score.ToString();
		}
		
        this.mScore.gameObject.SetActiveSelf(score >= 0);
        this.mWaitingForIcon.gameObject.SetActiveSelf(score < 0);

        this.mStatus.gameObject.SetActiveSelf(score < 0);

        this.setupAvatarAndName(challenger);
    }

    private void setupAvatarAndName(DonjonChallenger challenger)
    {
        LabelUtility.SetText(this.mName, challenger.getDisplayName(), true);

        // The avatar is loaded from the profile picture URL, and mDefaultAvatar serves as the
        // spinner while it loads.
        MenuInterfaceManager.avatarCache.LoadWithSpinner(challenger.facebookProfile.PictureUrl, this.mAvatarTexture, this.mDefaultAvatar);
    }

	/// <summary>
	/// Name and avatar only; the score, waiting icon and status are all hidden whatever was shown
	/// before.
	/// </summary>
	public void setupMinimal(DonjonChallenger challenger)
	{
        this.setupAvatarAndName(challenger);

        this.mScore.gameObject.SetActiveSelf(false);
        this.mWaitingForIcon.SetActiveSelf(false);

        this.mStatus.gameObject.SetActiveSelf(false);
    }
}
