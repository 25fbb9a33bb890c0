/*
 * Places a shadow copy at 55% opacity one unit behind this object. Each frame it pushes the shadow
 * 0.3 units away from the light source, scaled by the character's light scale, and shifts it left
 * by the camera offset.
 */
using UnityEngine;

public class ao2d : MonoBehaviour 
{
	public GameObject lightSource;
	public GameObject shadowObject;
	private BulbBoy sBulbBoy;

	private float distance = 0.3f;
	private Vector3 offset = Vector3.zero;

	private Vector3 orginalPos = Vector3.zero;
	
	void Start()
	{
		sBulbBoy = GameObject.Find("BulbBoy").GetComponent<BulbBoy>();
		Color color = new Color(1.0f, 1.0f, 1.0f, 0.55f);
		shadowObject.renderer.material.color = color;
		Vector3 shadowPosition = transform.position;
		shadowPosition.z += 1;
		shadowObject.transform.position = shadowPosition;
		shadowObject.transform.localScale = transform.localScale;
		orginalPos = shadowObject.transform.position;
	}
	
	void Update()
	{
		offset.x = orginalPos.x - lightSource.transform.position.x;
		offset.z = 0.0f;
		offset.y = orginalPos.y - lightSource.transform.position.y;
		// Normalising makes the push depend only on the direction to the light and not on its
		// distance. The vertical part is then flattened to 40%.
		offset.Normalize();
		offset.y *= 0.4f;
		Vector3 pos = orginalPos;
		pos.x -= sBulbBoy.cameraOffsetX;
		shadowObject.transform.position = pos + distance * offset * sBulbBoy.lightScale.x;
	}
}
