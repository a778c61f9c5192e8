using UnityEngine;

public class SpawnerHelper: MonoBehaviour{
	public MobSpawner spawner;

	public int dropindex = -1;

	void OnDead(){
		spawner.Killed (gameObject);
	}

	void OnTriggerEnter(){
		// -1 means not a dropped item; touching it changes nothing.
		if(dropindex != -1){
			spawner.items [dropindex].count--;
			Destroy (gameObject);
			// A pick-up can be the last goal of the task.
			if (spawner.killcount <= 0 && spawner.CheckDropFinished ())
				spawner.TaskFinished ();
		}
	}
}
