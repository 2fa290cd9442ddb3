/*
 * Moves a pooled track forward along local z each frame. Past z 100 it deactivates and has
 * TrafficPool respawn a track in the same lane, carrying the overshoot.
 */
using UnityEngine;

public class PooledTrack : MonoBehaviour
{
    public int trackSpeed;
    public float moveDelta;

    void Start()
    {
    }

    void Update()
    {
        transform.Translate(0, 0, trackSpeed * Time.deltaTime);

        if (transform.localPosition.z >= 100)
        {
            // Example: at z 103.2 the overshoot is 3.2, so the next track starts at z 3.2 and the
            // spacing is kept.
            moveDelta = transform.localPosition.z - 100;
            gameObject.SetActive(false);

            TrafficPool.SharedInstance.Shoot(moveDelta, transform.localPosition.x);
            
        }
    }
}
