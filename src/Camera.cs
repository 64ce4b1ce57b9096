/*
 * The view onto the current map. center is the world point shown in the middle of the 1280x720
 * canvas; StartUpdate eases it toward a target object (its rectangle centre, or its position when
 * it has no size) and keeps the view inside the map rectangle. Transform draws the world,
 * GetTransform draws parallax layers that scroll by a share of it, and StaticTransform only
 * scales the virtual canvas to the window. Shakes, short zoom punches on hits and vertical locks
 * are layered on top, and the sound listener follows the view.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Camera
    {
        public Vector2 center;
        public Vector2 centerTarget;
        public float zoom = 1f;
        /// <summary>
        /// Vector2.Zero means off; otherwise the camera centres on this point instead of the target.
        /// </summary>
        public Vector2 playerCameraOverride;

        int shakeTime;
        float shakeMagnitude;
        Vector2 shakeOffset;
        float hitZoom;
        int hitZoomTime;
        float? lockedCenterY;
        int lockedFrames;

        public Vector2 Center { get { return center; } set { center = value; } }

        public Camera()
        {
        }

        Vector2 WindowScale
        {
            get
            {
                Viewport v = Game1.g.GraphicsDevice.Viewport;
                return new Vector2(v.Width / Game1.virtualResolution.X, v.Height / Game1.virtualResolution.Y);
            }
        }

        public Matrix StaticTransform
        {
            get
            {
                Vector2 scale = WindowScale;
                return Matrix.CreateScale(scale.X, scale.Y, 1);
            }
        }

        public Matrix Transform
        {
            get { return BuildTransform(center + shakeOffset, zoom + hitZoom); }
        }

        Matrix BuildTransform(Vector2 look, float z)
        {
            Vector2 scale = WindowScale;
            return Matrix.CreateTranslation(-look.X, -look.Y, 0) * Matrix.CreateScale(z, z, 1)
                * Matrix.CreateTranslation(Game1.virtualResolution.X / 2, Game1.virtualResolution.Y / 2, 0)
                * Matrix.CreateScale(scale.X, scale.Y, 1);
        }

        /// <summary>
        /// A layer drawn with this moves by the given share of the camera's horizontal travel from
        /// the map's left edge: 0 stays fixed, 1 scrolls with the world.
        /// </summary>
        public Matrix GetTransform(float parallax, MapClass map, Game1 g)
        {
            return GetTransformWithVertParallax(parallax, 1f, map, g);
        }

        public Matrix GetTransformWithVertParallax(float parallaxX, float parallaxY, MapClass map, Game1 g)
        {
            float z = zoom + hitZoom;
            Vector2 look = center + shakeOffset;
            float left = map.mapRec.X + Game1.virtualResolution.X / 2 / z;
            float bottom = map.mapRec.Bottom - Game1.virtualResolution.Y / 2 / z;
            look.X = left + (look.X - left) * parallaxX;
            look.Y = bottom + (look.Y - bottom) * parallaxY;
            return BuildTransform(look, z);
        }

        public void StartUpdate(GameObject target, Game1 g, MapClass map)
        {
            Update(target, g, map);
        }

        public void Update(GameObject target, Game1 g, MapClass map)
        {
            Vector2 goal;
            if (playerCameraOverride != Vector2.Zero)
                goal = playerCameraOverride;
            else
                goal = new Vector2(target.PositionX + target.Rec.Width / 2, target.PositionY + target.Rec.Height / 2);
            goal += map.cameraOffset;

            float halfW = Game1.virtualResolution.X / 2 / zoom;
            float halfH = Game1.virtualResolution.Y / 2 / zoom;
            if (!target.YScroll)
                goal.Y = map.mapRec.Bottom - halfH;
            if (lockedFrames > 0)
            {
                goal.Y = lockedCenterY.Value;
                lockedFrames--;
            }
            centerTarget = Clamp(goal, map, halfW, halfH);

            center += (centerTarget - center) * .15f;
            if (Math.Abs(centerTarget.X - center.X) < .5f && Math.Abs(centerTarget.Y - center.Y) < .5f)
                center = centerTarget;

            UpdateShakeAndZoom();
            Sound.SetCameraListenerPosition(center.X, center.Y);
        }

        Vector2 Clamp(Vector2 p, MapClass map, float halfW, float halfH)
        {
            float left = map.mapRec.X + halfW, right = map.mapRec.X + map.MapWidth - halfW;
            p.X = right < left ? map.mapRec.X + map.MapWidth / 2f : MathHelper.Clamp(p.X, left, right);
            float top = map.mapRec.Top + halfH, bottom = map.mapRec.Bottom - halfH;
            p.Y = bottom < top ? map.mapRec.Center.Y : MathHelper.Clamp(p.Y, top, bottom);
            return p;
        }

        void UpdateShakeAndZoom()
        {
            if (shakeTime > 0)
            {
                shakeTime--;
                shakeOffset = new Vector2((float)(Game1.randomNumberGen.NextDouble() * 2 - 1), (float)(Game1.randomNumberGen.NextDouble() * 2 - 1)) * shakeMagnitude;
            }
            else
            {
                shakeOffset = Vector2.Zero;
                shakeMagnitude = 0;
            }

            if (hitZoomTime > 0)
                hitZoomTime--;
            else
                hitZoom *= .8f;
        }

        public void SetCenterInstantly(GameObject target)
        {
            SetCenterInstantly(target.PositionX + target.Rec.Width / 2, target.PositionY + target.Rec.Height / 2);
        }

        public void SetCenterInstantly(float x, float y)
        {
            centerTarget = new Vector2(x, y);
            center = centerTarget;
        }

        /// <summary>
        /// Holds the vertical centre at y; callers repeat it every frame for as long as the lock
        /// should last.
        /// </summary>
        public void LockCameraCenterY(float y)
        {
            lockedCenterY = y;
            lockedFrames = 2;
            center.Y = y;
            centerTarget.Y = y;
        }

        public void SetZoomInstantly(float z)
        {
            zoom = z;
            hitZoom = 0;
        }

        /// <summary>
        /// A short zoom-in punch whose size grows with the hit strength.
        /// </summary>
        public void ZoomCameraDuringHits(float strength)
        {
            hitZoom = MathHelper.Clamp(strength / 200f, 0, .1f);
            hitZoomTime = 3;
        }

        /// <summary>
        /// Shakes for duration frames by up to magnitude pixels. Unless replace is set, a weaker
        /// shake does not cut short a stronger one that is still running.
        /// </summary>
        public void ShakeCamera(int duration, float magnitude, bool replace = true)
        {
            if (replace || shakeTime <= 0 || magnitude >= shakeMagnitude)
            {
                shakeTime = duration;
                shakeMagnitude = magnitude;
            }
        }
    }
}
