/*
 * Keeps a 3 by 3 grid of tiles on the XZ plane centred on the target's tile, so ground appears to
 * continue as the target moves. Start sums the frequency weights and builds the first grid, then a
 * coroutine wakes every 0.25 seconds and, if the target's tile index changed, shifts the grid,
 * disposes of tiles that fell off and fills empty cells with new weighted random tiles. The tile
 * at world index (0,0) is always parts[0].part itself, reused and toggled rather than
 * instantiated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//generate parts
public class PartGenerator : MonoBehaviour {
	[System.Serializable]
	public struct Part
	{
		public GameObject part;
		public float frequency;
		public float depth;
	}
	public Transform target;
	public Part[] parts;
	public float PartSize;
	/// <summary>
	/// Sum of all frequency weights, the upper bound for the draw in GetRandomPart.
	/// </summary>
	float TotalFreq;
	public bool rotateparts = true;
	/// <summary>
	/// Indexed [x+1, y+1] for grid offsets x, y in -1..1 from the centre tile.
	/// </summary>
	GameObject[,] _parts = new GameObject[3,3];
	
	void Start () {
		foreach(var p in parts)
		{
			TotalFreq += p.frequency;
		}

		CreateParts();
		StartCoroutine(CheckParts());

	}

	// Update is called once per frame
	void Update () {
	
	}

	Vector3 lpos;



	/// <summary>
	/// Tile index of the centre cell when the grid was last built or shifted.
	/// </summary>
	int odx,ody;
	IEnumerator CheckParts(){
		yield return new WaitForSeconds(0.25f);
		float px = target.position.x / PartSize;
		float py = target.position.z / PartSize;

		int dx = Mathf.RoundToInt(px);
		int dy = Mathf.RoundToInt(py);


		lpos = target.position;

		if(dx == odx && dy == ody){
		}
		else {
				// The copy keeps the old layout readable while _parts is overwritten in place.
				GameObject[,] tmpparts = (GameObject[,])_parts.Clone();
				
				int ox = (dx - odx);
				int oy = (dy - ody);
				
				
				//maintain
				for(int i = -1; i < 2; i++)
				{
					for(int j = -1; j < 2; j++)
					{
						// A move of ox=1 puts old cell (1,j) into new cell (0,j), and new cell
						// (1,j) gets null because offset 2 is off the grid.
						SetPart (i,j,GetPart(i + ox,j + oy,tmpparts)); //die back
					}
				}


				
				for(int i = -1; i < 2; i++)
				{
					for(int j = -1; j < 2; j++)
					{
						var curr = GetPart(i,j);
						if(!curr) //i  to disable
						{
							// With a one-tile move, an empty new cell (1,j) matches old cell
							// (-1,j), the tile now left behind.
							var go = GetPart(-i,-j,tmpparts); //this part
							if(go)
							{
								// The shared start tile is only deactivated, since destroying it
								// would leave parts[0].part null for the next time index (0,0)
								// comes into view.
								if(go == parts[0].part ){//should not be destroyed
									go.SetActive(false);
								}
								else Destroy(go);
							}
						}
					}
				}
				
				for(int i = -1; i < 2; i++)
				{
					for(int j = -1; j < 2; j++)
					{
						if(GetPart(i,j) == null)
						{
							if(dx + i == 0 && dy + j == 0 )
							{
								parts[0].part.SetActive(true);
								SetPart(i,j,parts[0].part);
							}
							else {
								var g = Instantiate(GetRandomPart(i+dx,j+dy).part);
								if(rotateparts)
									g.transform.rotation = Quaternion.Euler(0,90*Random.Range(0,4),0);
								// Each tile is placed at its world index times PartSize, so index
								// (3,-1) with PartSize 10 sits at x=30, z=-10.
								g.transform.position = new Vector3(dx * PartSize + (PartSize * i),0,dy * PartSize + (j  * PartSize));
								SetPart(i,j,g);
							}
						}
					}
				}
				odx = dx;
				ody = dy;
		}
		StartCoroutine(CheckParts());
	}


	public struct Cpart
	{
		public GameObject obj;
		int x; int y;
		public Cpart(GameObject obj,int x,int y)
		{
			this.obj = obj;
			this.x = x;
			this.y = y;
		}
	}






	public void CreateParts()
	{


		// Cast truncation gives the starting index, while CheckParts uses rounding.
		int x = (int)(target.position.x / PartSize);
		int y = (int)(target.position.z / PartSize);
		
		
		for(int i = -1; i < 2; i++)
		{
			for(int j = -1; j < 2; j++)
			{
				if(x + i == 0 && y + j == 0 )
				{
					parts[0].part.SetActive(true);
					SetPart(i,j,parts[0].part);
				}
				else
				{
					var g = Instantiate(GetRandomPart(i+x,j+y).part);
					if(rotateparts)
						g.transform.rotation = Quaternion.Euler(0,90*Random.Range(0,4),0);
					g.transform.position = new Vector3(x * PartSize + (PartSize * i),0,y * PartSize + (j  * PartSize));
					SetPart(i,j,g);
				}
				
			}
		}
		odx = x;ody = y;
	}
	
	//mid gen parts from current part

	public int Getdx(){
		float cx = target.position.x / PartSize;
		
		int dx = Mathf.FloorToInt(cx);
		float dif = cx - dx;

		//part can only be at a certain distance
		//then the other part 
		if(dif > 0.7f){
			return dx + 1;
		}
		else if(dif > 0.3f) {
			return dx;
		}
		else {
		
			return dx - 1;
			}


	}
	//mid gen parts from current part
	public int Getdy(){

		float cy = target.position.z / PartSize;
		int dy = Mathf.FloorToInt(cy);
		float dif = cy - dy;
		// A fraction above 0.7 gives floor+2, below 0.3 the floor, otherwise floor-1; cy=2.8
		// returns 4.
		if(dif > 0.7f){
				return dy + 2;
		}
		else if( dif < 0.3f){
			return dy;
		}
		else {

			return dy - 1;
		}
	}

	public GameObject GetPart(int x,int y)
	{
		// Off-grid offsets return null, which the shift in CheckParts relies on to leave cells
		// empty.
		if(x < -1 || y < -1 || x > 1 || y > 1){
			return null;
		} else
		return _parts[x + 1,y + 1];
	}
	
	public GameObject GetPart(int x,int y,GameObject[,] f)
	{
		if(x < -1 || y < -1 || x > 1 || y > 1){
			return null;
		} else
		return f[x + 1,y + 1];
	}

	/// <summary>
	/// Offsets must be in -1..1, since there is no range check here.
	/// </summary>
	public void SetPart(int x,int y,GameObject g)
	{
		_parts[x + 1,y + 1] = g;
	}
	
	public Part GetRandomPart(float x,float y)
	{
		// Weighted draw: with frequencies {1,3}, TotalFreq is 4; q in [1,4) returns parts[1]
		// (three quarters of the time), and q in [0,1) falls through to parts[0].
		float q = Random.Range(0,TotalFreq);
		float tq = TotalFreq;
		
		for(int i = parts.Length - 1; i > -1; i--)
		{
			tq-=parts[i].frequency;
			if(q>=tq) return parts[i];
		}
		return parts[0];
	}
}
