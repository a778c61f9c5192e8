/*
 * A QuestUI subclass whose own Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragonQuest : QuestUI {

	void Start () {
	}
	
	void Update () {
	}
}
