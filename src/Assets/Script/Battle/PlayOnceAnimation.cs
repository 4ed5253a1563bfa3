// A one-shot effect: duration seconds after it is shown, it gives returnObj (or its own object) back to pool, or
// destroys it when no pool was given.
using System.Collections;
using UnityEngine;

public class PlayOnceAnimation : MonoBehaviour
{
    public GameObjectPool pool;
    public GameObject returnObj;
    public float duration = 1f;

    void OnEnable()
    {
        StartCoroutine(ReturnLater());
    }

    IEnumerator ReturnLater()
    {
        yield return new WaitForSeconds(duration);
        GameObject obj = returnObj != null ? returnObj : gameObject;
        if (pool != null)
            pool.Return(obj);
        else
            Destroy(obj);
    }
}
