/*
 * Runs one donjon run as a decor section. prepare computes the run's start and end x, clones the
 * DonjonRun object under this section, gets its entity spawn iterator and reloads the decor. Each
 * frame, Update switches Intro to Play once the runner passes the start. It ends the run once the
 * runner passes the end during Play, and spawns entities lying within 2000 units ahead. clear
 * destroys the clone and this component.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("BrasaTia/Donjon/")]
internal class DonjonRunSection : DecorSection {
    private DecorComponent decorComponent;
    public const float DELAY_BEFORE_COUNT_DOWN = 1f;
    public const float COUNT_DOWN_DURATION = 3f;
    /// <summary>
    /// Used in Update as an x distance ahead of the runner, within which pending entities are
    /// spawned.
    /// </summary>
    private const float DELAY_POOL_LOAD = 2000f;
    private float runStartX;
    private float runEndX;
    private DonjonRun donjonRun;
    private GameObject donjonRunGO;
    private SpawnDataReader entityGroupIterator;
    private bool bGameIsOver;
    private int startOffset;

    public void setup(DecorComponent decorComponent, DonjonRun donjonRun, int startOffset) {
        this.decorComponent = decorComponent;
        this.donjonRun = donjonRun;
        this.startOffset = startOffset;
    }

    public override void prepare(DecorSection previousSection) {
        // Example: speed 500 and startOffset 0 give runStartX = 500 * 4 + 0 = 2000.
        this.runStartX = (float)this.donjonRun.getSpeedForCurrentScreen() * 4f + (float)this.startOffset;
        // width is in meters; the end lies that far past the start once converted to pixels.
        this.runEndX = this.runStartX + DistanceConverter.DistanceMetersToPixels(this.donjonRun.width);
        this.donjonRunGO = this.instantiateDonjonRun();
        this.entityGroupIterator = this.donjonRun.transform.Find("Entities").GetComponent<EntityGroupParameters>().getSerializedPoolObjectIterator();
        this.decorComponent.reset();
        this.decorComponent.resetParallax();
        this.decorComponent.loadDecor();
        this.decorComponent.loadDecorFirstTextures();
        this.decorComponent.loadDecorSecondTextures();
        this.bGameIsOver = false;
    }

    private GameObject instantiateDonjonRun() {
        // The clone is parented to this section and placed at runStartX, so run content is laid
        // out relative to the start.
        var instance = (GameObject)UnityEngine.Object.Instantiate(this.donjonRun.gameObject);
        instance.transform.parent = base.transform;
        instance.transform.localPosition = new Vector3(this.runStartX, 0f, 0f);
        var distance = instance.transform.FindChild("Distance");
        // localPosition is a struct copy, so it is changed and written back to set only z.
        var localPosition = distance.localPosition;
        localPosition.z = 6f;
        distance.localPosition = localPosition;
        return instance;
    }

    public override void clear() {
        UnityEngine.Object.Destroy(this.donjonRunGO);
        // Destroy takes effect at the end of the frame, so the decor resets below still run.
        UnityEngine.Object.Destroy(this);
        this.decorComponent.reset();
        this.decorComponent.resetParallax();
    }

    public override float getStartX() {
        return 0f;
    }

    public void Update() {
        if (this.bGameIsOver) {
            return;
        }
        var position = GameManager.Runner.position;
        // Only the Intro state switches to Play, so passing runStartX in any other state changes
        // nothing.
        if (RunnerStateManager.CurrentState == RunnerStates.Intro && position.x > this.runStartX) {
            RunnerStateManager.SetState(RunnerStates.Play);
        } else if (position.x > this.runEndX && RunnerStateManager.CurrentState == RunnerStates.Play) {
            this.StartCoroutine(waitBeforeEndingGame());
            // The flag makes the ending coroutine start once; from then on Update returns early
            // and spawns nothing more.
            this.bGameIsOver = true;
        }
        // Entry x values are relative to runStartX. Every entry whose absolute x is under the
        // runner's x + 2000 is spawned, possibly several in one frame.
        while (this.entityGroupIterator.HasMoreEntries() && this.entityGroupIterator.GetPosition().x + this.runStartX < position.x + DELAY_POOL_LOAD) {
            this.entityGroupIterator.Spawn(new Vector3(this.runStartX, 0f, -10f));
        }
    }

    private IEnumerator waitBeforeEndingGame() {
        // RunFinished is set at once, the success screen shows, and after 1.5 seconds LevelManager
        // raises its run-ended event.
        RunnerStateManager.SetState(RunnerStates.RunFinished);
        SingletonMonoBehaviour<MenuInterfaceManager>.Instance.menuInterfaceGame.showDonjonRunSuccess();
        yield return new WaitForSeconds(1.5f);
        SingletonMonoBehaviour<LevelManager>.Instance.onGameFinished();
    }
}
