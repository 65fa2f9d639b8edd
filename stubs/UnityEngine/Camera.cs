// Stand-in for Unity's Camera: Camera.main (tagged MainCamera) and a perspective projection over the 750 x 1334 screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Vertical field of view, degrees.</summary>
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.comps)
                    if (c is Camera cam && !c.destroyed && cam.isActiveAndEnabled && c.go.tag == "MainCamera") return cam;
                return null;
            }
        }

        float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        /// <summary>Screen pixels from the lower left corner; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = p.z == 0 ? 0 : Focal / p.z;
            return new Vector3(Screen.width / 2f + p.x * f, Screen.height / 2f + p.y * f, p.z);
        }
    }
}
