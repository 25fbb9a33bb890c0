/*
 * Spawns 75 dust motes under Room and pushes those near the bulb sideways in proportion to the
 * bulb's horizontal speed, fed by SetBulbPosition each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class DustManager : MonoBehaviour
{
	Vector3 bbPos, bbPosOld;
	float force;
	int bulbSortOrder;
	
	List<DustOne> dustList = new List<DustOne>();
	
	public GameObject dustPrefab;
	
	void Start()
	{
		GameObject parent = GameObject.Find("Room");
		
		bbPosOld = bbPos = Vector3.zero;
		
		force = 0;
		
		for(int i = 0; i < 75; i++)
		{
			GameObject go = (GameObject) GameObject.Instantiate(dustPrefab);
			
			go.transform.parent = parent.transform;
			
			DustOne d = go.GetComponent<DustOne>();
			
			dustList.Add(d);
			
			// The upper y bound climbs with i, from -3.5 for the first mote to about 0.69 for the
			// last.
			d.StartCoefficients(-10,10,-5.5f,-3.5f + (8.5f*(i/150.0f)));
		}
	}
	
	public void SetBulbPosition(Vector3 p,int o)
	{
		p.y += 1;
		
		bbPosOld = bbPos;
		bbPos = p;
		
		// Moving 0.1 units in a 0.02 s frame gives a force of 0.035.
		force = (0.007f*(bbPos.x - bbPosOld.x))/Time.deltaTime;
		
		bulbSortOrder = o;
	}
	
	void Update()
	{
		if(Vector3.Distance(bbPos,bbPosOld) > 0.001f)
		{
			for(int i = 0; i < dustList.Count; i++)
			{
				float sortDist = Mathf.Abs(bulbSortOrder - dustList[i].sort);
				
				if(sortDist <= 20)
				{
					if(Vector3.Distance(bbPos,dustList[i].pos) < 1.5f)
					{
						// Strongest at equal sort order, 1.3 times force, falling to about 0.68
						// times at sort distance 20.
						float f = force*(0.4f + 0.9f*Mathf.Sin(Mathf.PI*0.5f + Mathf.PI * (sortDist/50.0f)));
						dustList[i].AddForceX(f);
					}
				}
			}
		}
	}
}
