// Stand-in for the Unity engine (UnityEngine.Camera): nothing renders; holds the clear colour and flags.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2
    }

    public class Camera : Behaviour
    {
        [field: SerializeField] public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        [field: SerializeField] public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;

        // The first active camera (the stand-in does not check the "MainCamera" tag)
        public static Camera main
        {
            get { return FindObjectOfType(typeof(Camera)) as Camera; }
        }

        // Orthographic view of Screen.width x Screen.height pixels centred on the camera; z is the distance
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            return new Vector3(Screen.width * 0.5f + d.x * pixelsPerUnit, Screen.height * 0.5f + d.y * pixelsPerUnit, d.z);
        }
    }
}
