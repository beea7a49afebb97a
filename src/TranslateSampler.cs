/*
 * Moves its object each frame along translationAxis, scaled by speed per second, in local space;
 * the zero default keeps it still.
 */
using UnityEngine;

public class TranslateSampler : MonoBehaviour 
{
    private Transform _cachedTransform;

    public float speed = 1.0f;
    public Vector3 translationAxis = Vector3.zero;

    void Awake()
    {
        _cachedTransform = transform;
    }

    void Update()
    {
        _cachedTransform.Translate(translationAxis * Time.deltaTime * speed);
    }
}
