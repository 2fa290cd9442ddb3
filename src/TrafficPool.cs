/*
 * Object pool for moving track pieces. Start creates amountToPool inactive copies, cycling through
 * objectsToPool in order, and parents them under this object. GetPooledObject returns the first
 * inactive copy, or null when all are active. Shoot places that copy at a given lane x and forward
 * offset, at poolStartPos's height, then activates it. SharedInstance is set in Awake so
 * PooledTrack can call Shoot without a reference, and the last pool to wake holds it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficPool : MonoBehaviour
{
    public static TrafficPool SharedInstance;
    public List<GameObject> pooledObjects;
    public GameObject[] objectsToPool;
    public int amountToPool;
    public GameObject poolStartPos;
    int nextPrefabIndex;

    void Awake()
    {
        SharedInstance = this;
    }
    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < amountToPool; i++)
        {
            // Example: with three prefabs and amountToPool 7, the pool holds prefabs 0, 1, 2, 0,
            // 1, 2, 0.
            GameObject obj = Instantiate(objectsToPool[nextPrefabIndex], transform.position, transform.rotation);
            nextPrefabIndex++;
            if(nextPrefabIndex >= objectsToPool.Length)
            {
                nextPrefabIndex = 0;
            }
            // Parenting makes the localPosition written in Shoot relative to this pool.
            obj.transform.parent = transform;
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {
        // Scans in creation order, so the earliest-created inactive track is reused first.
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        return null;
    }

    public void Shoot(float moveDelta, float lanePosition)
    {
        GameObject track = GetPooledObject();

        if (track != null)
        {

            track.transform.localPosition = new Vector3(lanePosition,
            transform.InverseTransformPoint(poolStartPos.transform.position).y, moveDelta);
            track.SetActive(true);
            
        }
    }

    public void InitialTracks()
    {
        // Activates up to six free tracks, moving each along world x from its current spot by 50
        // times its place in the batch: 50, 100 and so on up to 300.
        for (int i = 0; i < 6; i++)
        {
            GameObject track = GetPooledObject();

            if (track != null)
            {
                track.transform.position = new Vector3(track.transform.position.x + ((i + 1) * 50),
                    track.transform.position.y, track.transform.position.z);
                track.SetActive(true);
                
            }
        }
    }
}
