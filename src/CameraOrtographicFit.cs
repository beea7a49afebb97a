/*
 * Sets the orthographic size once at Awake so each world unit spans referenceSpriteHeight screen
 * pixels, e.g. 768 px at 64 gives size 6.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraOrtographicFit : MonoBehaviour 
{
    private Camera _camera;

    public float referenceSpriteHeight = 64;


	void Awake () 
	{
        _camera = GetComponent<Camera>();
        _camera.orthographicSize = (Screen.height / referenceSpriteHeight) / 2.0f;
	}
}
