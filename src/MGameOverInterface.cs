/*
 * Base for game-over sub-panels. Showing plays a transition sound and slides the panel in from the
 * right edge of the virtual screen to x 0, then re-enables menu interactions when the slide ends.
 * Hiding slides the panel from its current position to the left edge.
 */
using UnityEngine;

public class MGameOverInterface : MInterface
{
	//members
	protected TweenPosition positionTween;

	public override void showInterface()
	{
		showInterface(true);
	}

	public void showInterface( bool iPlayShowAnimation )
	{
		base.showInterface();

		SingletonMonoBehaviour<AudioManager>.Instance.Play( SoundEventNames.UiScreenTransitionShow, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f );

		if( positionTween == null )
		{
			positionTween = this.GetComponent<TweenPosition>();
		}

		// Without animation, the panel snaps to x 0 and y 0 and interactions are re-enabled at
		// once.
		if( iPlayShowAnimation )
		{
			positionTween.from = new Vector3(UIManager.VirtualScreenSize.x, transform.localPosition.y, transform.localPosition.z);
			positionTween.to = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
			positionTween.Reset();
			positionTween.eventReceiver = this.gameObject;
			// The tween calls this method by name when it finishes, so renaming onAnimationOver
			// breaks the callback.
			positionTween.callWhenFinished = "onAnimationOver";
			positionTween.Play(true);
		}
		else
		{
			transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
			onAnimationOver();
		}
	}

	private void onAnimationOver()
	{
		SingletonMonoBehaviour<MenuInterfaceManager>.Instance.enableInteractions(true);
	}

	public override void hideInterface()
	{
		if( positionTween == null )
		{
			positionTween = this.GetComponent<TweenPosition>();
		}
		
		// Slides from wherever the panel is now, so a hide started mid-show does not jump.
		positionTween.from = transform.localPosition;
		positionTween.to = new Vector3(-UIManager.VirtualScreenSize.x, transform.localPosition.y, transform.localPosition.z);
		positionTween.Reset();
		positionTween.Play(true);
	}
}
