/*
 * Shows a stage intro that holds the player until it is tapped, reusing TitleStartButton's
 * blinking text and press scale. Awake destroys the intro at once unless FadeManager reports that
 * the stage intro should be shown and a Player with PlayerAutoWalk exists. When the intro stays,
 * Start pauses the game and hides the player. OnPushed restores the player, unpauses the game and
 * destroys the intro.
 */
using Beltelio.ObteBex.TimeAdventure;
using UnityEngine;

public class UIStageIntro : TitleStartButton {

    private GameObject player;
    private PlayerAutoWalk autoWalk;

    [SerializeField]
    private GameObject[] destroyList;

    public override void Awake()
    {
        // Without the show-stage flag from FadeManager, the intro and its listed objects are
        // destroyed.
        if (!FadeManager.Instance.GetAndResetShowStage())
        {
            DestroyObjects();
            return;
        }

        player = GameObject.Find("Player");

        if (player == null)
        {
            DestroyObjects();
            return;
        }

        autoWalk = player.GetComponent<PlayerAutoWalk>();

        if (autoWalk == null)
        {
            DestroyObjects();
            return;
        }

        // base.Awake runs only on the path where the intro stays, so the label lookup and the
        // blink start only then.
        base.Awake();

        autoWalk.enabled = false;
    }

    public override void Start()
    {
        base.Start();

        // Pauses the game while the intro is up; OnPushed unpauses it.
        GameManager.Instance.SetPausing(true);

        player.SetActive(false);
    }
    public override void OnPushed()
    {
        player.SetActive(true);
        autoWalk.enabled = true;

        GameManager.Instance.SetPausing(false);


        DestroyObjects();
    }

    private void DestroyObjects()
    {
        foreach(GameObject obj in destroyList)
        {
            // Destroy takes effect at the end of the frame, so this object's remaining code in the
            // current call still runs.
            Destroy(obj);
        }

        Destroy(gameObject);
    }
}
