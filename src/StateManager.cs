using UnityEngine;
using System.Collections.Generic;

public class StateManager : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by all instances and outlives scene loads.
    /// </summary>
    static Dictionary<string , string> states = new Dictionary<string, string>();

	// Use this for initialization
	void Start () {
	
	}
	
    public static void SetState(string key, string value){
        states[key] = value;
    }

    /// <summary>
    /// An unknown key returns an empty string, the same as a key stored with an empty value.
    /// </summary>
    public static string GetState(string key){
        if(states.ContainsKey(key))
            return states[key];
        return string.Empty;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
