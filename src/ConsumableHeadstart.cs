/*
 * Plays the head start effect: a background and ray particles that ride with the camera, plus a
 * cone and two trail sprites moved onto the runner. Their opacity follows the runner's x position
 * through the phases of a DistanceSpeedComputer. The static start method instantiates the prefab
 * and calls setup before the first frame, so Update can rely on the speed computer and the
 * background flag. Update fades everything in during acceleration, holds it, then fades it and the
 * sound out during deceleration, and destroys the object past the end; the nested TrailUpdater
 * pulses the cone and alternates the trails.
 */
using UnityEngine;

public class ConsumableHeadstart : MonoBehaviour {

    private float disappearanceSpeed;

    public const float DEFAULT_DISAPPEARANCE_LENGTH = 3750;

    [SerializeField]
    private exSprite m_spriteBackground;
    [SerializeField]
    private exSprite m_spriteBackground2;

    [SerializeField]
    private ParticleEmitter m_yellowRays;

    [SerializeField]
    private ParticleEmitter m_orangeRays;
    [SerializeField]
    private ParticleEmitter m_whiteRays;
    [SerializeField]
    private exSprite m_spriteCone;
    [SerializeField]
    private exSprite m_spriteTrail1;
    [SerializeField]
    private exSprite m_spriteTrail2;

    private enum ConeExpandingMode {
        EXPANDING, RETRACTING
    }

    private TrailUpdater trailUpdater;

    /// <summary>
    /// Awake runs inside Instantiate, before setup. All children start hidden, and Update turns the
    /// cone and trail 1 back on. The cone and trails go under the runner so they move with it,
    /// which is why OnDestroy must destroy them itself. The backgrounds start at alpha 0 so their
    /// fade-in begins invisible.
    /// </summary>
    void Awake() {
        ObjectHelper.SetActiveChildren(gameObject, false);
        ObjectHelper.SetActiveSelf(gameObject, true);
        transform.parent = GameManager.CameraFollow.transform;

        m_spriteCone.transform.parent = GameManager.Runner;
        m_spriteTrail1.transform.parent = GameManager.Runner;
        m_spriteTrail2.transform.parent = GameManager.Runner;
        m_spriteCone.transform.localPosition = new Vector3(0, -16, m_spriteCone.transform.localPosition.z);
        m_spriteTrail1.transform.localPosition = new Vector3(-485, -16, m_spriteTrail1.transform.localPosition.z);
        m_spriteTrail2.transform.localPosition = new Vector3(-485, -16, m_spriteTrail2.transform.localPosition.z);

        m_spriteBackground.color = new Color(m_spriteBackground.color.r, m_spriteBackground.color.g, m_spriteBackground.color.b, 0);
        m_spriteBackground2.color = new Color(m_spriteBackground2.color.r, m_spriteBackground2.color.g, m_spriteBackground2.color.b, 0);

        trailUpdater = new TrailUpdater(m_spriteCone, m_spriteTrail1, m_spriteTrail2);
    }

    /// <summary>
    /// Keeps the per-frame animation of the sprites placed on the runner. Its only state is the
    /// cone amplitude and its direction.
    /// </summary>
    private class TrailUpdater {
        private exSprite _spriteCone;
        private exSprite _spriteTrail1;
        private exSprite _spriteTrail2;

        private float _coneAmplitude;

        private ConeExpandingMode _expandingMode = ConeExpandingMode.RETRACTING;

        private const float TRAIL_SWAP_PERIOD = 0.1F;
        private const float CONE_SPEED = 10;

        public TrailUpdater(exSprite spriteCone, exSprite spriteTrail1, exSprite spriteTrail2) {
            _spriteCone = spriteCone;
            _spriteTrail1 = spriteTrail1;
            _spriteTrail2 = spriteTrail2;
        }

        private static Vector3 MIN_SCALE = new Vector3(0.95F, 0.85F, 1);
        private static Vector3 MAX_SCALE = Vector3.one;

        public void update() {
            updateConeScale();
            // Trails are swapped only once something has turned one of them on; after Awake both
            // stay hidden.
            if (_spriteTrail1.gameObject.activeSelf || _spriteTrail2.gameObject.activeSelf) {
                swapTrailSprites();
            }
        }

        private void swapTrailSprites() {
            // Counts whole 0.1 s periods and takes them modulo 2: at Time.time 0.25 the count is
            // 2, so trail 1 shows; at 0.35 it is 3, so trail 2 shows.
            int swapMode = (int)(Time.time / TRAIL_SWAP_PERIOD) % 2;
            if (swapMode == 0) {
                _spriteTrail1.gameObject.SetActive(true);
                _spriteTrail2.gameObject.SetActive(false);
            }
            else {
                _spriteTrail1.gameObject.SetActive(false);
                _spriteTrail2.gameObject.SetActive(true);
            }
        }

        private void updateConeScale() {
            switch (_expandingMode) {
                case ConeExpandingMode.EXPANDING:
                    // Each call moves the amplitude by CONE_SPEED times the fixed timestep, so
                    // with a 0.02 s step one sweep from 0 to 1 takes five calls.
                    _coneAmplitude += CONE_SPEED * Time.fixedDeltaTime;
                    if (_coneAmplitude > 1) {
                        _coneAmplitude = 1;
                        _expandingMode = ConeExpandingMode.RETRACTING;
                    }
                    break;
                case ConeExpandingMode.RETRACTING:
                    _coneAmplitude -= CONE_SPEED * Time.fixedDeltaTime;
                    if (_coneAmplitude < 0) {
                        _coneAmplitude = 0;
                        _expandingMode = ConeExpandingMode.EXPANDING;
                    }
                    break;
            }
            _spriteCone.transform.localScale = Vector3.Lerp(MIN_SCALE, MAX_SCALE, _coneAmplitude);
        }
    }

    /// <summary>
    /// The runner-parented sprites would outlive this object, so they are destroyed here. The sound
    /// is stopped if still playing, since deceleration only lowers its volume.
    /// </summary>
    void OnDestroy() {
        Destroy(m_spriteCone.gameObject);
        Destroy(m_spriteTrail1.gameObject);
        Destroy(m_spriteTrail2.gameObject);

        if (AudioManager.Instance.IsPlaying(SoundEventNames.FxConsumableHeadStart))
        {
            AudioManager.Instance.Stop(SoundEventNames.FxConsumableHeadStart);
        }
    }


    /// <summary>
    /// Start runs after setup, so _mustUseBackground is already known. Clearing _rayEffectActive
    /// lets the deceleration branch stop the emitters once.
    /// </summary>
    void Start() {

        AudioManager.Instance.Play(SoundEventNames.FxConsumableHeadStart, AudioManager.AudioClipMode.NORMAL, AudioManager.AudioClipType.SOUND, 1f);
        if (_mustUseBackground) {
            ObjectHelper.SetActive(m_spriteBackground.gameObject, true);
            ObjectHelper.SetActive(m_spriteBackground2.gameObject, true);
        }
        ObjectHelper.SetActive(m_whiteRays.gameObject, true);
        ObjectHelper.SetActive(m_yellowRays.gameObject, true);
        ObjectHelper.SetActive(m_orangeRays.gameObject, true);
        m_whiteRays.emit = true;
        m_yellowRays.emit = true;
        m_orangeRays.emit = true;
        _rayEffectActive = false;
    }


    private DistanceSpeedComputer _speedComputer;
    private bool _mustUseBackground;

    /// <summary>
    /// When the background is not wanted the sprites are removed, and _mustUseBackground keeps
    /// Start and Update from touching them.
    /// </summary>
    private void setup(DistanceSpeedComputer speedComputer, bool useBackground) {
        _speedComputer = speedComputer;
        _mustUseBackground = useBackground;
        if (!useBackground) {
            Destroy(m_spriteBackground);
            Destroy(m_spriteBackground2);
        }
    }

    /// <summary>
    /// The actual headstart logic.
    /// </summary>
    void Update () {
        float distance = GameManager.Runner.position.x;
        // The swap runs before the acceleration branch forces trail 1 on, so during acceleration
        // trail 1 stays visible while trail 2 alternates.
        trailUpdater.update();
        float opacityBackground, opacityTrail, opacityCone;
        // while before the end of the acceleration
        if (distance < _speedComputer.accelerationEndX) {
            m_spriteCone.gameObject.SetActive(true);
            m_spriteTrail1.gameObject.SetActive(true);

            float totalDist = _speedComputer.accelerationEndX - _speedComputer.startX;
            // This is the fraction of the acceleration covered. The background stays at 0 for the
            // first 10% and the trail and cone for the first 20%, then they rise linearly to 1: at
            // 0.55 the background is 1 - 0.45/0.9 = 0.5.
            float composer = ((distance - _speedComputer.startX)/totalDist);
            opacityBackground = Mathf.Max(0, 1 - (1 - composer)/0.9F);
            opacityTrail = Mathf.Max(0, 1 - (1 - composer)/0.8F);
            opacityCone = opacityTrail;
        }
        // after disappearance position
        else if (distance > _speedComputer.totalEndX) { 
            // we destroy the object
            Object.Destroy(gameObject);
            return;
        }
        // if between the start of the deceleration and the end of the headstart
        else if (distance > _speedComputer.decelerationStartX) {
            // This branch is tested after totalEndX, so past the end the object is destroyed
            // rather than faded. The emitters stop on the first deceleration frame only.
            if (!_rayEffectActive) {
                _rayEffectActive = true;
                m_whiteRays.emit = false;
                m_yellowRays.emit = false;
                m_orangeRays.emit = false;
            }

            // mul falls linearly from 1 at decelerationStartX to 0 at totalEndX and sets the
            // volume directly. The opacities use its square root: at mul 0.25 the volume is 0.25,
            // the trail and background 0.5, and the cone 0.25.
            float mul = 1 - ((distance - _speedComputer.decelerationStartX)/(_speedComputer.totalEndX - _speedComputer.decelerationStartX));
            if (AudioManager.Instance.IsPlaying(SoundEventNames.FxConsumableHeadStart)) {
                AudioManager.Instance.Find(SoundEventNames.FxConsumableHeadStart).audioSource.volume = mul;
            }

            mul = Mathf.Sqrt(mul);

            opacityTrail = mul;
            opacityBackground = mul;
            opacityCone = mul/2;
        }
        else {
            opacityTrail = 1;
            opacityBackground = 1;
            opacityCone = 1;
        }
        // we usually don't want the background of the headstart on recover headstart
        if (_mustUseBackground) {
            changeAlpha(m_spriteBackground, opacityBackground);
            changeAlpha(m_spriteBackground2, opacityBackground);
        }
        changeAlpha(m_spriteCone, opacityCone);
        changeAlpha(m_spriteTrail1, opacityTrail);
        changeAlpha(m_spriteTrail2, opacityTrail);
    }

    private void changeAlpha(exSprite sprite, float alpha) {
        // Color is a struct, so it is copied, changed and assigned back.
        Color color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }



    /// <summary>
    /// Spawns the headstart effect in front of the camera, driven by the given speed computer.
    /// </summary>
    /// <returns></returns>
    public static ConsumableHeadstart start(GameObject headStartPrefab, DistanceSpeedComputer speedComputer, bool isHeadStart) {
        // setting position in front of the camera
        Vector3 pos = GameManager.CameraFollow.transform.TransformPoint(new Vector3(0, 0, 80));

        // The instance is placed 80 units ahead along the camera's local z. Awake runs here; setup
        // then stores isHeadStart as the background flag before Start.
        GameObject tmp = (GameObject)Instantiate(headStartPrefab, pos, Quaternion.identity);
        ConsumableHeadstart ch = tmp.GetComponent<ConsumableHeadstart>();
        ch.setup(speedComputer, isHeadStart);
        return ch;
    }

    private bool _rayEffectActive;
}
