/*
 * Shows the fever mode background and three scrolling clouds in front of a parent transform. The
 * static start method instantiates it 90 units ahead, reparents it and calls setup, which lays out
 * the clouds and hides everything. Start plays a white flash through the menu's white panel and
 * calls the boost action at the flash's peak, when the effect becomes visible. makeDisappear later
 * waits for a caller-given condition, fades out and destroys the object. Each frame, Update
 * scrolls the clouds at the runner's current speed.
 */
using System;
using System.Collections;
using UnityEngine;

public class FeverModeAnim : MonoBehaviour {

    [SerializeField]
    private ColorGradiantQuad _backgroundSprite;

    [SerializeField]
    private exSprite _cloudSprite1;
    [SerializeField]
    private exSprite _cloudSprite2;
    [SerializeField]
    private exSprite _cloudSprite3;

    private Action _activateBoostAction;

    /// <summary>
    /// The clouds sit side by side, all spaced by cloud 1's width. With width 400 they land at
    /// -200, 200 and 600.
    /// </summary>
    private void setup(Action activateBoostAction) {
        _activateBoostAction = activateBoostAction;
        DiagnosticsHelper.SetGameObjectLocalPositionX(_cloudSprite1.transform, -_cloudSprite1.width/2);
        DiagnosticsHelper.SetGameObjectLocalPositionX(_cloudSprite2.transform,  _cloudSprite1.width/2);
        DiagnosticsHelper.SetGameObjectLocalPositionX(_cloudSprite3.transform, _cloudSprite2.transform.localPosition.x + _cloudSprite1.width);
        setAlpha(0);
    }

    void Start() {
        StartCoroutine(waitBeforeFlash());
    }

    private void changeAlpha(exSprite sprite, float value) {
        Color newColor = sprite.color;
        newColor.a = value;
        sprite.color = newColor;
    }

    /// <summary>
    /// The panel fades in over 0.2 s after a 0.3 s wait. The boost starts and the effect appears
    /// while the screen is white, then the panel fades out and is hidden.
    /// </summary>
    private IEnumerator waitBeforeFlash() {
        const float FLASH_DURATION = 0.2f;
        AudioManager.Instance.Play(SoundEventNames.FxConsumableCanonBlastWhite, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
        yield return new WaitForSeconds(0.3f);

        MenuInterfaceManager.Instance.panelWhiteBackground.alpha = 0;
        ObjectHelper.SetActive(MenuInterfaceManager.Instance.panelWhiteBackground.gameObject, true);

        float remaining = FLASH_DURATION;
        while (remaining > 0) {
            remaining -= Time.deltaTime;
            MenuInterfaceManager.Instance.panelWhiteBackground.alpha = 1-(remaining/FLASH_DURATION);
            yield return null;
        }

        _activateBoostAction();
        setAlpha(1);
        remaining = FLASH_DURATION;
        while (remaining > 0) {
            remaining -= Time.deltaTime;
            MenuInterfaceManager.Instance.panelWhiteBackground.alpha = (remaining/FLASH_DURATION);
            yield return null;
        }
        ObjectHelper.SetActive(MenuInterfaceManager.Instance.panelWhiteBackground.gameObject, false);
    }

    public void makeDisappear(Func<bool> trigger) {
        StartCoroutine(makeDisappear(trigger, 0.5f));
    }

    /// <summary>
    /// The trigger is polled once per frame. After it returns true, the alpha falls linearly from 1
    /// to 0 over the duration, and then the object is destroyed.
    /// </summary>
    private IEnumerator makeDisappear(Func<bool> trigger, float duration) {
        while (!trigger()) {
            yield return null;
        }
        float remaining = duration;
        while (remaining > 0) {
            remaining -= Time.deltaTime;
            float alpha = remaining/duration;
            setAlpha(alpha);
            yield return null;
        }
        Destroy(gameObject);
    }

    private void setAlpha(float alpha)
    {
        _backgroundSprite.Alpha = alpha;
        changeAlpha(_cloudSprite1, alpha);
        changeAlpha(_cloudSprite2, alpha);
        changeAlpha(_cloudSprite3, alpha);
    }

    public static FeverModeAnim start(FeverModeAnim prefab, Transform parent, Action onFlashDone) {
        // setting position in front of the camera
        Vector3 pos = parent.TransformPoint(new Vector3(0, 0, 90));
        FeverModeAnim res = (FeverModeAnim)Instantiate(prefab, pos, Quaternion.identity);
        res.transform.parent = parent;
        res.setup(onFlashDone);
        return res;
    }

    public void Update() {
        float movement = -RunnerSingleton.Instance.ActiveRunner.SpeedComputer.getCurrentSpeed() * Time.deltaTime;
        _cloudSprite1.transform.Translate(movement, 0, 0);
        _cloudSprite2.transform.Translate(movement, 0, 0);
        _cloudSprite3.transform.Translate(movement, 0, 0);
        // When cloud 1's right edge passes the screen's left edge, it jumps three widths to follow
        // cloud 3 and the references rotate, so cloud 1 stays leftmost. With width 400 and screen
        // 800, a cloud at -601 moves to 599.
        if (_cloudSprite1.transform.localPosition.x + (_cloudSprite1.width/2) < -UIManager.VirtualScreenSize.x/2) {
            _cloudSprite1.transform.Translate(_cloudSprite1.width*3, 0, 0);
            exSprite _tmp = _cloudSprite1;
            _cloudSprite1 = _cloudSprite2;
            _cloudSprite2 = _cloudSprite3;
            _cloudSprite3 = _tmp;
        }
    }
}
