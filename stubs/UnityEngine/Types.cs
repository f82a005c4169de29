// Stands in for Unity's engine: its value types, and the renderer, camera and sound as plain holders of what the scripts set.
using System;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);

        public static implicit operator Vector2(Vector3 vector) => new Vector2(vector.x, vector.y);

        public static implicit operator Vector3(Vector2 vector) => new Vector3(vector.x, vector.y);
    }

    public record struct Vector3(float x, float y, float z = 0)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(float factor, Vector3 vector) => new Vector3(factor * vector.x, factor * vector.y, factor * vector.z);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // An orthographic camera over a fixed screen in pixels, origin at the bottom left
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800;
        public int pixelHeight = 600;

        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera") is { Length: > 0 } found ? found[0].GetComponent<Camera>() : null;

        /// <summary>
        /// Ignores point.z and the camera's rotation and always gives z 0, unlike Unity, where
        /// point.z sets the distance in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float unitsPerPixel = 2 * orthographicSize / pixelHeight;
            Vector3 center = transform.position;
            return new Vector3(center.x + (point.x - pixelWidth / 2f) * unitsPerPixel, center.y + (point.y - pixelHeight / 2f) * unitsPerPixel);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            float pixelsPerUnit = pixelHeight / (2 * orthographicSize);
            Vector3 center = transform.position;
            return new Vector3(pixelWidth / 2f + (point.x - center.x) * pixelsPerUnit, pixelHeight / 2f + (point.y - center.y) * pixelsPerUnit);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called, unlike Unity, where it turns false once the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    // Draws nothing
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The alpha of a UI graphic; a cross fade reaches its target over its time
    public class CanvasRenderer
    {
        float from = 1;
        float to = 1;
        float start;
        float duration;

        public float GetAlpha() => duration <= 0 ? to : from + (to - from) * Math.Min(1, (Time.time - start) / duration);

        public void SetAlpha(float alpha)
        {
            from = to = alpha;
            duration = 0;
        }

        internal void Fade(float alpha, float time)
        {
            from = GetAlpha();
            to = alpha;
            start = Time.time;
            duration = time;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}
