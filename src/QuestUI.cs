/*
 * Shows quest entries on a panel and pauses the game while the panel is in use. Awake indexes the
 * items by key and hides them all, and setitems then shows and fills only those whose key comes
 * from the given quests.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class QuestUI : MonoBehaviour {

	[System.Serializable]
	public struct uiitem
	{
		public string key;
		public GameObject obj;
		[HideInInspector]
		public Text text;
		[HideInInspector]
		public Image image;
	}
	public uiitem[] items;
	Dictionary<string,uiitem> dic = new Dictionary<string, uiitem>();

	void Awake ()
	{
		foreach (var i in items)
		{
			// Add throws if two items share a key.
			dic.Add(i.key,i);
			i.obj.SetActive(false);
		}
	}
	void Start(){
		Debug.Log("questui");
		// The pause set here is undone when the panel is disabled.
		GameManager.instance.SetPause(true);
	}

	void OnDisable(){
		GameManager.instance.SetPause(false);
	}
	// Update is called once per frame
	void Update ()
	{

	}
	[ContextMenu("oto set")]
	public void set(){
		if(items.Length == 0)
		{
			items = new uiitem[transform.childCount];
			for(int i = 0; i < items.Length; i++)
			{
				items[i] = new uiitem();
				items[i].obj = transform.GetChild(i).gameObject;
				items[i].key = items[i].obj.name;
			}
		}
		for(int i = 0; i < items.Length; i++)
		{
			var k = items[i];
			if(!k.obj) continue;
			if(!k.text)
			{
				k.text = k.obj.GetComponentInChildren<Text>();
			}
			if(!k.image)
			{
				k.image = k.obj.GetComponentInChildren<Image>();
			}
			// The struct is a copy, so it must be written back for the cached references to stick.
			items[i] = k;
		}
	}


	public void setitems(LevelManager.TQuest[] q){
		foreach(var v in q){
			if(dic.ContainsKey(v.key)){
				// Quests whose key has no item are skipped.
				dic[v.key].text.text = string.Format(v.format,v.count);
				dic[v.key].obj.SetActive(true);
			}
		}
	}
}
