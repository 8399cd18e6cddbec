using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Queue based pool: objects are handed out in FIFO order and must be given back through
/// returnObject.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    // the prefab to pool
    public GameObject pooledObject;

    // queue of containing pooled objects
    private Queue<GameObject> pooledObjects;

    // the number of gos to create on start
    public int initPoolSize = 20;

    // whether or not the pool should add a new gameobject if all pooled objects are queued already
    public bool isGrow = true;

    public void initPool(GameObject pooledObject)
    {
        this.pooledObject = pooledObject;
        pooledObjects = new Queue<GameObject>();
        // Objects start inactive; callers activate what they take.
        for (int i = 0; i < initPoolSize; i++)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.SetActive(false);
            pooledObjects.Enqueue(obj);
        }
    }

    public GameObject getAObject()
    {
        // Dequeue throws if the queue is empty, which happens when isGrow is false and every
        // object is out, or before initPool has run.
        GameObject obj = pooledObjects.Dequeue();
        // Growth adds one spare only when the last queued object is taken, so with isGrow on the
        // queue is never left empty.
        if (isGrow && pooledObjects.Count == 0)
        {
            // The spare starts inactive, like the initial objects.
            GameObject newObj = Instantiate(pooledObject);
            newObj.SetActive(false);
            pooledObjects.Enqueue(newObj);
            Debug.Log("add new gameobject for gameObject pool, size:" + pooledObjects.Count);
        }
        return obj;
    }

    public void returnObject(GameObject objToEnqueue)
    {
        objToEnqueue.SetActive(false);
        pooledObjects.Enqueue(objToEnqueue);
    }
}
