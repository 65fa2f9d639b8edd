/*
 * Moves a CharacterController along an A* path toward targetPosition. Start adds a Seeker and asks
 * for the path one second later, and the callback stores a successful path and resets the waypoint
 * index. Each Update skips past the waypoints already within nextWaypointDistance, then moves
 * toward the current one at speed, slowing down near the last one.
 */
using UnityEngine;
using Pathfinding;
using System;

public class AstarAiMove : MonoBehaviour
{

    public Transform targetPosition;
    public float speed = 2;
    public float nextWaypointDistance = 3;
    Seeker seeker;
    CharacterController controller;
    public Path path;
    int currentWaypoint = 0;
    public bool reachedEndOfPath;

    void Start()
    {

        controller = GetComponent<CharacterController>();
        seeker = gameObject.AddComponent<Seeker>();
        Invoke("gotoTarget", 1);
    }

    void gotoTarget()
    {
        // The path arrives later through callback, and until then Update returns without moving.
        seeker.StartPath(transform.position, targetPosition.position, callback);
    }

    void callback(Path p)
    {
        if (p.error)
            return;
        path = p;
        currentWaypoint = 0;
    }

    public void Update()
    {
        if (path == null)
        {
            return;
        }
        reachedEndOfPath = false;
        float distanceToWaypoint;
        // Several close waypoints can be passed in one frame. The loop stops at the first waypoint
        // still far enough away, or at the end of the path.
        while (true)
        {
            distanceToWaypoint = Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]);
            if (distanceToWaypoint < nextWaypointDistance)
            {
                if (currentWaypoint + 1 < path.vectorPath.Count)
                {
                    currentWaypoint++;
                }
                else
                {
                    reachedEndOfPath = true;
                    break;
                }
            }
            else
            {
                break;
            }
        }

        // Near the end the speed scales with the square root of the remaining share. For example,
        // 0.75 left with nextWaypointDistance 3 gives sqrt(0.25) = 0.5, which is half speed.
        var speedFactor = reachedEndOfPath ? Mathf.Sqrt(distanceToWaypoint / nextWaypointDistance) : 1f;

        Vector3 dir = (path.vectorPath[currentWaypoint] - transform.position).normalized;
        Vector3 velocity = dir * speed * speedFactor;

        controller.SimpleMove(velocity);
    }
}
