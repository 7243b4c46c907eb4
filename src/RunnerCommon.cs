/*
 * Holds inspector references to the objects and effects around one runner, so other scripts, such
 * as the knight manager's smoke calls, reach them through a single component. It has no behaviour
 * of its own.
 */
using UnityEngine;

public class RunnerCommon : MonoBehaviour
{
    public Transform followRunner;
    public GameObject runnerGround;
    public exSprite spriteRunner;
    public GameObject resurrectionPrefab;
    public GameObject canonPrefab;
    public GameObject headStartPrefab;
    public GameObject potionXPPrefab;
    public FeverModeAnim feverModePrefab;
    public RunnerInvicibility runnerInvicibility;
    public ParticleEmitter coinParticleEmitter;
    public SmokeParticleDeath smokeParticleDeath;
    public SmokeParticleRun smokeParticleRun;
    public SmokeParticleJump smokeParticleJump;
    public SmokeParticleReception smokeParticleReception;
    public RunnerDeathStars deathStars;
    public GameObject guardHitSparkEffectPrefab;
    public CharacterShadow characterShadow;
    public ProtectionShieldVisual protectionShieldVisual;
    public CoinMagnetAnim coinMagnetAnim;
    public CircleShape coinMagnetCollider;
    public RunnerCollisionDetector runnerCollisionDetector;
    public float velocityThresholdGameOver = 0.1f;
}
