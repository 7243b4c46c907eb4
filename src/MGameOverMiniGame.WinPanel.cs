using UnityEngine;

public partial class MGameOverMiniGame
{
    public partial class WinPanel
    {
        /// <summary>
        /// Shows (or, with show false, hides) the black background and scales in the result: title and icon.
        /// </summary>
        public void displayResultPanel(bool show, string title, string spriteName)
        {
            ObjectHelper.SetActive(blackBackground.gameObject, show);
            labelTitle.text = title;
            spriteIcon.spriteName = spriteName;
            elementsTweenScale.Play(show);
        }
    }
}
