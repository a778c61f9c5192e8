/*
 * Runs one level: Awake takes the level id from GameManager.level unless debug is set, activates
 * the matching child (level 1 is child 0) and collects its LevelTask components. Each TaskFinished
 * removes a task, and when none remain the Complete object is shown and the next level is unlocked
 * in PlayerPrefs. LevelFailed and completion share the done flag, so only the first outcome is
 * shown. LoadNextLevel and RestartLevel only set GameManager.level and queue a view switch in
 * GameManager.make for the next GameManager Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
    public static LevelManager instance;

    /// <summary>
    /// id of level
    /// </summary>
    public int level = 1;

    List<LevelTask> tasks = new List<LevelTask>();

    public Player player;

    public Text Timer;

    public QuestUI ui;

    public GameObject Complete;

    public GameObject Failed;

    // Use this for initialization
	void Awake () {
        PlayerPrefs.SetInt("lvl1", 1);
        if (!debug)
        {
            level = GameManager.level;
        }
        Debug.Log("level " + level);
        instance = this;
        player = FindObjectOfType<Player>();        
        // Level ids are 1-based, so level must lie between 1 and the number of children.
        var c = transform.GetChild(level-1);
        c.gameObject.SetActive(true);
        tasks.AddRange(c.GetComponentsInChildren<LevelTask>());
        
	}

    
    
    [System.Serializable]
    public struct TQuest
    {
        public string key;
        public string format;
        public int count;
    }

    [System.Serializable]
    public struct LQuest
    {
                public TQuest[] tasks;
    }

    public LQuest[] LevelQuests;

    // Use this for initialization
    void Start()
    {
        // LevelQuests is indexed the same 1-based way, so it needs one entry per level.
        ui.setitems(LevelQuests[level - 1].tasks);
    }


    public void EnableTimer(float seconds)
    {
        Timer.gameObject.SetActive(true);
        // The 000 format rounds and zero-pads, e.g. 7.6 seconds shows as 008.
        Timer.text = seconds.ToString("000");
    }
    public void SetTimer(float seconds)
    {
        Timer.text = seconds.ToString("000");
    }
    // Update is called once per frame
    void Update () {

    }

    bool done;

    public bool debug = false;

    public static void LevelFailed()
    {
        if (!instance.done)
        {
            instance.Failed.SetActive(true);
            instance.done = true;
        }
    }
    

    public static void TaskFinished(LevelTask task)
    {
        instance.tasks.Remove(task);

        if (instance.tasks.Count == 0 && !instance.done)
        {
            if(instance.Complete != null)
                instance.Complete.SetActive(true);
            instance.done = true;
            // Unlocks the following level, e.g. finishing level 3 writes lvl4 = 1, which
            // LevelSelectorHelper reads.
            PlayerPrefs.SetInt("lvl" + (instance.level + 1), 1);
            PlayerPrefs.Save();
        }
    }

    static GameManager.QueuedAction dl;

    static GameManager.QueuedAction dm;

    public void LoadNextLevel()
    {
        GameManager.level = level + 1;
        GameManager.make = ()=> {
            NavigationManager.SetActive("Starter", false);
            NavigationManager.SetActive("Game", true);
        };
    }
    public void RestartLevel()
    {
        GameManager.level = level;
        GameManager.make = () => {
            NavigationManager.SetActive("Starter", false);
            NavigationManager.SetActive("Game", true);
        };
    }

    [ContextMenu("Clear Preferences")]
    public void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
