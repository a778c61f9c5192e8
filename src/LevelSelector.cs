/*
 * Starts a chosen level: LoadLevel stores the id in GameManager.level, then hides the Starter view
 * and shows Game. On start, a parent ScrollRect is scrolled to its top-right corner.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour {

    [Range(1,50)]
    public int levelcount;

    // Use this for initialization
    void Start () {
        if(transform.parent.GetComponent<ScrollRect>())
        {
            transform.parent.GetComponent<ScrollRect>().normalizedPosition = Vector3.one;
        }
    }
    public void LoadLevel(int level)
    {
        GameManager.level = level;
        Debug.Log("Loading level " + level);
        NavigationManager.SetActive("Starter", false);
        NavigationManager.SetActive("Game", true);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
