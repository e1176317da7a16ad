/*
 * Keeps reusable copies of one prefab: an object counts as free while it is inactive. The
 * constructor builds the starting copies, inactive and under an optional parent. Each request
 * hands out the first free one, or makes a new copy when none are free and growth is allowed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler
{
    private GameObject pooledObject;
    private bool willGrow = true;
    private List<GameObject> pooledObjects = new List<GameObject>();

    public ObjectPooler(GameObject pooledObject, int pooledAmount = 10, bool willGrow = true, Transform parent = null)
    {
        this.pooledObject = pooledObject;
        this.willGrow = willGrow;

        for (var i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Object.Instantiate(pooledObject);
            if (parent != null)
            {
                obj.transform.SetParent(parent);
            }

            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject PooledObject()
    {
        GameObject obj = null;

        // Entries whose objects were destroyed elsewhere show as null and are removed from the
        // list.
        for (var i = 0; i < pooledObjects.Count; i++)
        {
            if (pooledObjects[i] == null)
            {
                pooledObjects.RemoveAt(i);
                continue;
            }

            if (!pooledObjects[i].activeInHierarchy)
            {
                obj = pooledObjects[i];
                break;
            }
        }

        // Copies made by growth are not placed under the constructor's parent.
        if (obj == null && willGrow)
        {
            obj = Object.Instantiate(pooledObject);
            pooledObjects.Add(obj);
        }

        // The object is handed back inactive; the caller activates it, which keeps it out of later
        // requests until it is deactivated again. The result is null when the pool is full and
        // cannot grow.
        if (obj != null) obj.SetActive(false);
        return obj;
    }
}
