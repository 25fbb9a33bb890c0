/*
 * Keeps two point paths: SetList, reachable from subclasses, sets every point's z to -2 and copies
 * the list into the queued path, and SetNewPath copies the queued path into the active one with a
 * transform's position put in front. PlaceObjectOnPath then sets a GameObject on the active path
 * with iTween, easing progress with a sine in-out curve.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathfinderManager : MonoBehaviour {

    public class Path{
        float length;

        List<Vector3> points;

        public Path(){
            points = new List<Vector3>();
        }

        void RecalculateLenght(){
            // Fewer than two points gives length -1, so IsEmpty still reports a one-point path as
            // non-empty.
            if(points.Count < 2){
                length = -1;
                return;
            }
            length = iTween.PathLength(points.ToArray());
        }

        public void Clear(){
            length = 0;
            points.Clear();
        }

        public bool IsEmpty(){
            if(length == 0 || points.Count == 0)
                return true;
            return false;
        }

        public List<Vector3> GetPoints(){
            return points;
        }

        public float GetLength(){
            return length;
        }

        void SetStart(Vector3 start){
            points.Insert(0,start);
            RecalculateLenght();
        }

        public void SetFromRaw(List<Vector3> raw){
            points = raw.GetRange(0, raw.Count);
            RecalculateLenght();
        }

        public void SetFromPath(Path p, Vector3 start){
            points = p.points.GetRange(0, p.points.Count);
            SetStart(start);
            RecalculateLenght();
        }
    }

    Path actPath = new Path();
    Path queuePath = new Path();

    void DrawDebugPath(){
    }

    protected virtual void SetList(List<Vector3> path){
        if(path == null || path.Count == 0){
            return;
        }

        for(int i = 0 ;  i < path.Count ; i++){
            Vector3 t = path[i];
            // This rewrites the caller's list in place before it is copied.
            t.z = -2;
            path[i] = t;
        }

        queuePath.SetFromRaw(path);
    }

    public void SetNewPath(Transform t){
        actPath.SetFromPath(queuePath, t.position);
    }

    public void CancelMove(){
        actPath.Clear();
    }

    public void CancelQueueMove(){
        queuePath.Clear();
    }

    public float GetPathLength(){
        return actPath.GetLength();
    }

    public bool IsActPathUsing(){
        return !actPath.IsEmpty();
    }

    public bool IsQueuePathUsing(){
        return !queuePath.IsEmpty();
    }

    public void PlaceObjectOnPath(GameObject go, float progress){
        // The easing maps progress 0.25 to about 0.146 and 0.5 to 0.5 along the path.
        iTween.PutOnPath(go, actPath.GetPoints().ToArray(), iTween.easeInOutSine(0,1,progress));
    }

    public void FindPath(Vector3 startPosition, Vector3 endPosition){
    }

	void Start () {
        actPath.Clear();
        queuePath.Clear();
	}
	
	void Update () {
	}
}
