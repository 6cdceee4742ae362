// Stand-in for PolyNav's PolyNavAgent (global namespace), written from the calls in
// src/LevelLogic/L000016.cs. There is no navigation mesh: the agent moves its transform straight
// toward the destination at maxSpeed world units a second.
using System;
using UnityEngine;

public class PolyNavAgent : MonoBehaviour
{
    public float maxSpeed = 3.5f;

    public event Action OnDestinationReached;
    public event Action OnNavigationStarted;

    bool moving;
    Vector2 destination;
    Action<bool> callback;

    /// <summary>
    /// A new destination replaces the one being moved to; its callback is dropped uncalled.
    /// </summary>
    public bool SetDestination(Vector2 goal, Action<bool> callback = null)
    {
        destination = goal;
        this.callback = callback;
        moving = true;
        if (OnNavigationStarted != null) OnNavigationStarted();
        return true;
    }

    /// <summary>
    /// Stops where the agent is; the callback is told false (not arrived).
    /// </summary>
    public void Stop()
    {
        if (!moving) return;
        moving = false;
        Action<bool> done = callback;
        callback = null;
        if (done != null) done(false);
    }

    void Update()
    {
        if (!moving) return;
        Vector3 position = transform.position;
        float distance = Vector2.Distance(position, destination);
        float step = maxSpeed * Time.deltaTime;
        if (distance > step)
        {
            float t = step / distance;
            transform.position = new Vector3(position.x + (destination.x - position.x) * t, position.y + (destination.y - position.y) * t, position.z);
            return;
        }
        transform.position = new Vector3(destination.x, destination.y, position.z);
        moving = false;
        Action<bool> done = callback;
        callback = null;
        if (OnDestinationReached != null) OnDestinationReached();
        if (done != null) done(true);
    }
}
