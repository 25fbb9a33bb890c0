/*
 * Drifts a single dust sprite: StartCoefficients gives it a random place, sort order, size and
 * alpha, AddForceX lets a push move it sideways, and Update decays that push and bobs it
 * vertically.
 */
using UnityEngine;

public class DustOne : MonoBehaviour
{
	SpriteRenderer sp;
	
	public Vector3 pos;
	public int sort;
	
	Vector3 startPos;
	
	Vector3 speed;
	Vector3 size;
	
	Color color;
	
	float sinSpeed;

	float force;
	
	void Awake()
	{
		sp = gameObject.GetComponent<SpriteRenderer>();
		
		pos.z = 0;
		
		color = new Color(1,1,1,1);
	}
	
	public void StartCoefficients(float x1,float x2,float y1,float y2)
	{
		force = 0;

		sinSpeed = Random.Range(0.9f,1.1f);
		
		pos.x = Random.Range(x1,x2);
		pos.y = Random.Range(y1,y2);
		pos.z = -2;
		
		startPos = pos;
		
		sort = sp.sortingOrder = Random.Range(60,80);
		
		// Sort order 60 to 79 sets the size, so order 70 gives 0.07, and one mote in ten is
		// doubled.
		size.x = size.y = 0.05f + 0.04f*(sp.sortingOrder-60)/20.0f;
		
		if(Random.Range(0,100) < 10)
		{
			size.x *= 2;
			size.y *= 2;
		}
		
		speed.y = Random.Range(0.002f,0.005f);
		
		transform.position = pos;
		transform.localScale = size;
		
		color.a = Random.Range(0.089f,0.185f);
		
		sp.color = color;
		
	}

	public void AddForceX(float f)
	{
		// Pushes are not summed; only one stronger than the current push replaces it.
		if(Mathf.Abs(f) > Mathf.Abs(force))
		{
			force = f;
		}
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		pos.x += force;
		
		if(force > 0)
		{
			// The push moves the mote per frame and loses 0.03 per second, so 0.035 dies out in
			// about 1.2 s.
			force -= Time.deltaTime * 0.03f;
			
			if(force < 0)
			{
				force = 0;
				Start();
			}
		}
		else if(force < 0)
		{
			force += Time.deltaTime * 0.03f;
			
			
			if(force > 0)
			{
				force = 0;
				Start();
			}
		}
		
		pos.y += speed.y*Mathf.Sin(sinSpeed*Time.realtimeSinceStartup);
		
		transform.position = pos;
	}
}
