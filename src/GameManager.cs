/*
 * Holds the scene's single GameManager: on wake it resets time, audio and input state, applies the
 * saved quality level and registers pause with GameGUI. Other code queues work in the static make
 * delegate, which Start runs once and then clears. The player object is kept on the instance, and
 * SetPlayer announces each change through PlayerChanged. pause toggles the paused state while
 * SetPause sets it, and both switch the disableOnPause objects, time scale and audio together.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    public static GameManager instance;

    public GameObject player;

    public GameObject[] disableOnPause;

    public delegate void OnPlayerChanged(GameObject Player);

    public static OnPlayerChanged PlayerChanged;

    /// <summary>
    /// id of level
    /// </summary>
    public static int level = -1;

    // Use this for initialization
    void Awake () {
        Debug.Log("GameManager begin");

        // Level 1 is always marked unlocked, so LevelSelectorHelper enables its button.
        PlayerPrefs.SetInt("lvl1", 1);
        instance = this;
        Application.targetFrameRate = 40;

        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality",QualitySettings.GetQualityLevel()));

        GameGUI.RegisterP("pause", pause);

        Time.timeScale = 1;
        AudioListener.pause = false;

        CrossInput.axis.Clear();
        CrossInput.button.Clear();
    }

    public delegate void QueuedAction();


    public static QueuedAction make;

    void Start ()
    {
        if (make != null)
            make();
        make = null;
    }
    // Update is called once per frame
    void Update () {
	}

    public static void SetPlayer(GameObject g, bool destroyold = false)
    {
        if(destroyold)
            Destroy(instance.player);
        instance.player = g;
        // PlayerChanged is invoked without a null check, so a listener must be subscribed before
        // SetPlayer is called.
        PlayerChanged(g);
    }

    public static GameObject GetPlayer()
    {
        return instance.player;
    }

    bool paused = false;
    public void pause(object[] obj)
    {
        paused = !paused;
        if (paused)
        {
            foreach (var t in disableOnPause)
                t.SetActive(false);
            Time.timeScale = 0;
            AudioListener.pause = true;
        }
        else
        {
            foreach (var t in disableOnPause)
                t.SetActive(true);
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
    }
    public void SetPause(bool val)
    {
        paused = val;
        if (paused)
        {
            foreach (var t in disableOnPause)
                t.SetActive(false);
            Time.timeScale = 0;
            AudioListener.pause = true;
        }
        else
        {
            foreach (var t in disableOnPause)
                t.SetActive(true);
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
    }
}
