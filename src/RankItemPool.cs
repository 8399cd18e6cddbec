using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


/// <summary>
/// List pool: an object counts as free while inactive in the hierarchy, so callers release by
/// deactivating.
/// </summary>
public class RankItemPool : MonoBehaviour
{
    // the prefab to pool
    public GameObject pooledObject;

    // the list containing pooled objects
    private List<GameObject> pooledObjects;
    
    // the number of gos to create on start
    public int pooledAmount = 10;

    // whether or not the pool should add a new gameobject if all pooled objects are active already
    public bool willGrow = true;

    // here we initialize the pool of gameobjects
    void Start()
    {
        // create the list of pooled objects
        pooledObjects = new List<GameObject>();

        // instantiate the gameobjects we'll need for the pool
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject getPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // Returns the first inactive object without activating it; calling twice before
            // activating gives the same object.
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        if (willGrow)
        {
            GameObject obj = Instantiate(pooledObject);
            pooledObjects.Add(obj);
            return obj;
        }

        // Null means every object is in use and growth is off.
        return null;
    }
}
