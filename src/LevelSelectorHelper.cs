/*
 * Makes one level button usable only when PlayerPrefs holds lvl plus level set to 1, read once in
 * Start; clicks then go to selector.LoadLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelSelectorHelper : MonoBehaviour, IPointerClickHandler {

    public LevelSelector selector;
    public int level;

    bool inter = true;
    void Start()
    {
        inter = PlayerPrefs.GetInt("lvl" + level, -1) == 1;
        gameObject.GetComponent<Button>().interactable = inter;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if(inter)
            selector.LoadLevel(level);
    }
}
