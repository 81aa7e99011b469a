// Stand-in for Unity's Camera, written for this project: an orthographic view (a 2D game) with
// screen/world conversion through Screen.width/height; Camera.main is found by the "MainCamera" tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        private float aspectOverride;

        /// <summary>
        /// Width over height of the screen, unless set.
        /// </summary>
        public float aspect
        {
            get { return aspectOverride > 0 ? aspectOverride : (float)Screen.width / Screen.height; }
            set { aspectOverride = value; }
        }

        /// <summary>
        /// The first enabled, active, live camera tagged "MainCamera"; null when there is none.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var cam in cameras)
                {
                    if (!cam.isDestroyed && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.IsLive
                        && cam.gameObject.CompareTag("MainCamera")) return cam;
                }
                return null;
            }
        }

        internal override void OnAttached() { cameras.Add(this); }

        internal override void OnRemoved() { cameras.Remove(this); }

        /// <summary>
        /// Half the screen height is orthographicSize world units; z is the camera's z plus the
        /// given depth.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float unitsPerPixel = orthographicSize / (Screen.height / 2f);
            return new Vector3(
                cam.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                cam.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float pixelsPerUnit = (Screen.height / 2f) / orthographicSize;
            return new Vector3(
                Screen.width / 2f + (position.x - cam.x) * pixelsPerUnit,
                Screen.height / 2f + (position.y - cam.y) * pixelsPerUnit,
                position.z - cam.z);
        }

        /// <summary>
        /// Starts on the near plane under the screen point and runs along the camera's forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane)), transform.forward);
        }
    }
}
