/*
 * Spawns copies of a prefab around this object at start and tracks the level goal of killing them
 * and picking up drops. A batch is capped at 15, and the overflow is held back so that one more
 * spawns on each kill. Every spawned mob and dropped item gets a SpawnerHelper pointing back here.
 * Killed decrements killcount and may create one drop. It finishes the task once killcount is at
 * or below zero and no item count stays positive. GetTasks reports the remaining counts.
 */
using System;
using UnityEngine;

public class MobSpawner : LevelTask
{
	public override void Start()
	{
		base.Start();
		Spawn ();
		// Finishes right away when nothing needs killing and no drop count is pending.
		if(killcount < 1 && CheckDropFinished())
		{
			TaskFinished ();
		}
	}

	private void Update()
	{
	}

	public void Spawn()
	{
		// For example, count 20 spawns 15 now and keeps 5 in tospawn.
		if (count > 15) {
			tospawn = count - 15;
			count = 15;
		}
		for (int i = 0; i < count; i++)
		{
			var go = Instantiate(prefab);
			// Adds a point at distance range and subtracts one within half range, so with range 25
			// the spawn lies 12.5 to 37.5 units from here.
			go.transform.position = transform.position + UnityEngine.Random.onUnitSphere * range - UnityEngine.Random.insideUnitSphere * range * .5f;
			if(!noraycast)
			{
				Vector3 pos = go.transform.position;
				// Casts 200 units down from height 100 and places the mob 2 above the hit; on a
				// miss it stays at 100.
				pos.y = 100;
				RaycastHit hit;
				if(Physics.Raycast(pos,Vector3.down,out hit,200))
				{
					pos.y = hit.point.y+2;
				}
				go.transform.position = pos;
			}
			else
			{
                                Vector3 pos = go.transform.position;
				// Without the raycast, the mob keeps this spawner's height.
				pos.y = transform.position.y;
				go.transform.position = pos;
			}
			SpawnerHelper helper = go.AddComponent<SpawnerHelper>();
			helper.spawner = this;
		}
	}
        /// <summary>
        /// Places a single replacement mob the same way Spawn does.
        /// </summary>
        public void Spawnone()
        {
                var go = Instantiate(prefab);
                go.transform.position = transform.position + UnityEngine.Random.onUnitSphere * range - UnityEngine.Random.insideUnitSphere * range * .5f;
		if(!noraycast)
		{
			Vector3 pos = go.transform.position;
			pos.y = 100;
			RaycastHit hit;
			if(Physics.Raycast(pos,Vector3.down,out hit,200))
			{
				pos.y = hit.point.y+2;
			}
			go.transform.position = pos;
		}
		else
                {
                        Vector3 pos = go.transform.position;
                        pos.y = transform.position.y;
                        go.transform.position = pos;
                }


                
		SpawnerHelper helper = go.AddComponent<SpawnerHelper>();
		helper.spawner = this;
        }

	public void Killed(GameObject g)
	{


		if( tospawn > 0)
		{
		Spawnone();
		tospawn--;
		}

		
		killcount--;
		// Items are rolled in array order, each independently against its frequency, so at most
		// one drops per kill and earlier entries win ties.
		for (int i = 0; i < items.Length; i++)
		{
			DropItem dropItem = items[i];
			if (UnityEngine.Random.value <= dropItem.frequency)
			{
				var go = Instantiate(dropItem.obj);
				go.transform.position = g.transform.position;
				SpawnerHelper helper = go.AddComponent<SpawnerHelper>();
				helper.spawner = this;
				helper.dropindex = i;
				break;
			}
		}
		bool dropsfinished = true;
		foreach (var d in items)
		{
			dropsfinished &= d.count <= 0;
			if(!dropsfinished)break;
		}
		if (killcount <= 0 && dropsfinished)
		{
			base.TaskFinished ();
		}
	}

	public bool CheckDropFinished()
	{
		bool dropsfinished = true;
		foreach (var d in items)
		{
			dropsfinished &= d.count <= 0;
			if(!dropsfinished)break;
		}
		return dropsfinished;
	}

	public override System.Collections.Generic.IEnumerable<LevelManager.TQuest> GetTasks()
	{
		// The kill entry disappears at zero, but every item is always listed.
		if (killcount > 0)
		{
			yield return new LevelManager.TQuest
			{
				key = "kill",
				count = killcount,
				format = "Kill {0}x"
			};
		}
		foreach (var item in items)
		{
			yield return new LevelManager.TQuest
			{
				key = item.obj.name,
				count = item.count,
				format = "Pick {0}x"
			};
		}
	}

	public int range = 25;
	private int tospawn;

	public int count = 5;

	public int killcount = 3;
	public GameObject prefab;
	public bool noraycast;

	public DropItem[] items;
	[Serializable]
	public struct DropItem
	{
		public float frequency;
		public GameObject obj;
		public int count;
	}

}
