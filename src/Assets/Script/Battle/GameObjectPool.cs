/*
 * Reuses instances of one prefab. Borrow activates and hands out the first free slot,
 * instantiating one more slot first when the lent count has reached the list size. Return
 * deactivates the matching instance and frees its slot. Instances destroyed outside the pool are
 * recreated when a free slot is borrowed, or have their slot freed and uncounted during a Return
 * scan.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class represents a simple game object pool. if no object to borrow, then a new object is created automatically.
/// Notice: Will never return an object with a null reference.
/// </summary>
public class GameObjectPool
{
    /// <summary>
    /// Pairs an instance with whether it is free to lend.
    /// </summary>
    private class Poolable
    {
        public GameObject obj;
        public bool borrowable;
    }

    public GameObject _prefab;
    private int _borrowedCount = 0;
    private List<Poolable> _poolables = new List<Poolable>();

    /// <summary>
    /// Loads the prefab from Resources; a bad path only logs an error and leaves _prefab null.
    /// </summary>
    public GameObjectPool(string prefabPath)
    {
        Util.ShowTime(string.Empty);
        _prefab = Resources.Load<GameObject>(prefabPath);
        Util.ShowTime(prefabPath);
        
        if (_prefab == null)
        {
            Debug.LogError("Can't load prefab at:" + prefabPath);
        }
    }

    public GameObjectPool(GameObject prefab)
    {
        _prefab = prefab;
    }

    public int BorrowedCount { get { return _borrowedCount; } }

    private Poolable CreateObject()
    {
        return new Poolable
        {
            obj = Object.Instantiate(_prefab) as GameObject,
            borrowable = true
        };
    }

    public GameObject Borrow()
    {
        Util.ShowTime(string.Empty);
        // The list grows only when every slot counts as lent. With 3 slots all out, a fourth is
        // instantiated before the scan, so the scan finds a free slot.
        if (_borrowedCount >= _poolables.Count)
        {
            _poolables.Add(CreateObject());
        }

        foreach (Poolable poolable in _poolables)
        {
            if (poolable.borrowable)
            {
                _borrowedCount++;
                // An instance destroyed while free in the pool compares equal to null and is
                // recreated in place.
                if (poolable.obj == null)
                {
					poolable.obj = Object.Instantiate(_prefab) as GameObject;
                }
                poolable.obj.SetActive(true);
                poolable.borrowable = false;
                // Strips "(Clone)" so the instance carries its prefab's name.
                poolable.obj.name = poolable.obj.name.Replace("(Clone)", string.Empty);
                Util.ShowTime("Borrow:" + poolable.obj.name);
				return poolable.obj;
            }
        }
        return null;
    }

    public void Return(GameObject obj)
    {
        foreach (Poolable poolable in _poolables)
        {
            
            // Any slot whose instance was destroyed is freed and uncounted during the scan, even
            // when obj is a different object.
            if (poolable.obj == null)
            {
                if (!poolable.borrowable)
                {
                    poolable.borrowable = true;
                    _borrowedCount--;
                }
                continue;
            }
            if (poolable.obj.Equals(obj))
            {
                // Returning an already-free instance does nothing, so a double return leaves the
                // count unchanged.
                if (poolable.borrowable)
                {
                    return;
                }
                
                poolable.obj.SetActive(false);
                poolable.borrowable = true;
                _borrowedCount--;
                return;
            }
        }

        // Objects from other pools are only logged, not deactivated.
        if (obj != null)
        {
            Debug.LogWarning("Returning object does not below the pool:" + obj.name);
        }
    }

    public int GetShowingCount()
    {
        return _borrowedCount;
    }

    /// <summary>
    /// Destroys every instance, lent ones included, and forgets all slots.
    /// </summary>
    public void Clear()
    {
        foreach (Poolable poolable in _poolables)
        {
            Object.Destroy(poolable.obj);
        }
        _poolables.Clear();
        _borrowedCount = 0;
    }
}
