/*
 * Sets the clock hands from the system time while the room is in StartMove or Main.
 */
using UnityEngine;
using System;

public class Room1CattyClock : MonoBehaviour
{
    private Transform minutes;
    private Transform hours;

    // Use this for initialization
    void Start()
    {
        minutes = GameObject.Find("wskazowka_m").transform;
        hours = GameObject.Find("wskazowka_h").transform;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Room1.GetState() != Room1.State.Main && Room1.GetState() != Room1.State.StartMove)
            return;

        float minute = DateTime.Now.Minute;
        float hour = DateTime.Now.Hour;
        // Minutes turn the hand 6 degrees each and hours 30, with the hour hand on whole hours
        // only: at 15:40 the minute hand sits at -240 and the hour hand, with hour 3, at -90.
        if (hour > 12)
            hour -= 12;

        Vector3 euler = Vector3.zero;
        euler.z = -90 * minute / 15.0f;

        minutes.localRotation = Quaternion.Euler(euler);

        euler.z = -90 * hour / 3.0f;
        hours.localRotation = Quaternion.Euler(euler);
    }
}
