/*
 * Holds one straight-line walk: GoToWalk records a start and end with both z set to -2 and their
 * distance, and PlaceObjectOnPath puts a GameObject at a point between them by progress from 0 to
 * 1.
 */
using UnityEngine;

public class WalkingManager : MonoBehaviour {

    public class Walk{
        Vector3 start;
        Vector3 end;
        float length;
        bool inUse;

        public Walk(){
            inUse = false;
        }

        public bool InUse(){
            return inUse;
        }

        public float GetLength(){
            return length;
        }

        public void CancelWalk(){
            // Cancelling only clears the flag; end and length stay readable.
            inUse = false;
        }

        public Vector3 GetEnd(){
            return end;
        }

        public Vector3 GetPoint(float progress){
            // Progress outside 0..1 is clamped, so 1.5 returns the end and 0.5 the midpoint.
            progress = Mathf.Clamp01(progress);
            return (start + ((end - start) * progress));
        }

        public void Create(Vector3 s, Vector3 e){
            inUse = true;
            s.z = e.z = -2;
            start = s;
            end = e;
            // Since z is pinned first, (0,0,5) to (3,4,0) gives length 5.
            length = Vector3.Distance(s,e);
        }

        public void CopyFrom(Walk w){
            start = w.start;
            end = w.end;
            length = w.length;
            inUse = w.inUse;
        }
    };

    Walk actWalk = new Walk();

	// Use this for initialization
	void Start () {
	}

    public bool IsActWalkInUse(){
        return actWalk.InUse();
    }

    public void CancelActWalk(){
        actWalk.CancelWalk();
    }

    public Vector3 GetActEnd(){
        return actWalk.GetEnd();
    }

    public float GetActWalkLength(){
        return actWalk.GetLength();
    }

    public void PlaceObjectOnPath(GameObject go, float progress){
        go.transform.position = actWalk.GetPoint(progress);
    }

    public void GoToWalk(Vector3 s, Vector3 e){
        actWalk.Create(s, e);
    }

	
	// Update is called once per frame
	void Update () {
	
	}
}
