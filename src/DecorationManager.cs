/*
 * Pools decoration objects and places them along the road. InitDecoration picks the prefab by
 * world index and must run before PrepareDecorations or any call that instantiates, since
 * CreateNew clones that prefab. CheckToShowDecoAt takes an object from the pool, moves it to a
 * road point and appends it to the active list. Update then checks every 0.75 seconds and returns
 * the oldest active decoration to the pool once it is below the player and out of sight.
 */
using Evvezo.Utils;
using UnityEngine;
using System;
using System.Collections.Generic;
using MoreMountains.Tools;

public class DecorationManager : SingletonMono<DecorationManager>
{
    public Transform player;

    private float playerSight;
    public int numberOfFirstDecos = 5;

    public List<DecorationObj> decoList = new List<DecorationObj>();

    private DecorationObj decoPrefab;

    [SerializeField] private List<DecorationObj> _objs = new List<DecorationObj>(10);
    [SerializeField] private List<DecorationObj> _objsPool = new List<DecorationObj>(10);

    /// <summary>
    /// Removal checks stay off until the first decoration is shown.
    /// </summary>
    private bool _isAbleToCheck = false;

    private float _timePerProcess = 0.75f;
    private float _currentProcessTime;

    public void InitDecoration(int worldID)
    {
        playerSight = RoadManager.Instance.playerSight;
        try
        {
            // An index outside decoList lands in the catch and leaves the prefab null, which makes
            // CheckToShowDecoAt do nothing.
            decoPrefab = decoList[worldID];

        }
        catch (Exception)
        {
            decoPrefab = null;
        }
    }

    public void PrepareDecorations()
    {
        for (var i = 0; i < numberOfFirstDecos; i++)
        {
            PushDecoBackToPool(CreateNew());
        }
    }


    public void CheckToShowDecoAt(RoadPointData data)
    {
        if (decoPrefab == null)
        {
            return;
        }

        if (data.decoration == null)
        {
            return;
        }

        _isAbleToCheck = true;

        DecorationObj obj = GetFromPool();

        obj.gameObject.SetActive(true);
        obj.gameObject.transform.position = data.position;

        obj.Create(data.decoration);

        _objs.Add(obj);
    }


    void Update()
    {
        CheckToRemoveDeco();
    }

    private void CheckToRemoveDeco()
    {
        if (!_isAbleToCheck)
        {
            return;
        }

        _currentProcessTime += Time.deltaTime;

        if (_currentProcessTime >= _timePerProcess)
        {
            CheckFirstDecoToBeRemoved();

            _currentProcessTime = 0;
        }
    }

    /// <summary>
    /// Only the first, oldest entry is tested, so at most one decoration is removed per tick; three
    /// passed decorations take about 2.25 seconds to clear.
    /// </summary>
    private void CheckFirstDecoToBeRemoved()
    {
        if (_objs.Count <= 0)
        {
            return;
        }

        Vector3 pos = _objs[0].transform.position;

        if (pos.y < player.position.y
            && !_objs[0].IsInPlayerSight(player.position, playerSight))
        {
            RemoveDeco(_objs[0]);
        }
    }

    public void RemoveAllDecos()
    {
        // Iterates backwards because RemoveDeco shrinks _objs.
        for (int i = _objs.Count - 1; i >= 0; i--)
        {
            RemoveDeco(_objs[i]);
        }
    }

    private void RemoveDeco(DecorationObj obj)
    {
        if (!_objs.Contains(obj))
        {
            return;
        }

        _objs.Remove(obj);

        PushDecoBackToPool(obj);
    }

    private void PushDecoBackToPool(DecorationObj obj)
    {
        // Guards against adding an object twice, which would let GetFromPool hand the same object
        // out to two road points.
        if (_objsPool.Contains(obj))
        {
            return;
        }

        obj.gameObject.SetActive(false);

        _objsPool.Add(obj);
    }

    private DecorationObj GetFromPool()
    {
        if (_objsPool.Count > 0)
        {
            DecorationObj cloneObj = _objsPool[0];

            _objsPool.RemoveAt(0);

            return cloneObj;
        }

        // An empty pool grows by cloning a new object.
        return CreateNew();
    }

    private DecorationObj CreateNew()
    {
        GameObject decoClone = Instantiate(decoPrefab.gameObject, transform);

        return decoClone.GetComponent<DecorationObj>();
    }
}
