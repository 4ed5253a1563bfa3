/*
 * Base for scene objects: it saves the starting local scale and each frame sets z to y times 1000,
 * so depth follows height.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneObject : MonoBehaviour
{
    [HideInInspector]
    public Vector3 defaultlocalScale;

    protected virtual void Awake()
    {
        defaultlocalScale = transform.localScale;
    }

    protected virtual void Update()
    {
        Vector3 temp = transform.position;
        temp.z = temp.y * 1000;
        transform.position = temp;
    }

    public Dictionary<string, GameObject> _ExtraPrefab;
}
