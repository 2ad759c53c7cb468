//Sustituto sencillo del motor de Unity: vectores, colores, Mathf, Random y atributos del inspector.
using System;

namespace UnityEngine
{
    //solo campos publicos, para que el JSON quede x/y/z
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 MoveTowards(Vector3 actual, Vector3 destino, float maximo)
        {
            float distancia = Distance(actual, destino);
            if (distancia <= maximo || distancia == 0f)
            {
                return destino;
            }
            return actual + (destino - actual) * (maximo / distancia);
        }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float valor, float min, float max) => Math.Clamp(valor, min, max);
        public static int Clamp(int valor, int min, int max) => Math.Clamp(valor, min, max);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float MoveTowards(float actual, float destino, float maximo) =>
            Math.Abs(destino - actual) <= maximo ? destino : actual + Math.Sign(destino - actual) * maximo;
    }

    public static class Random
    {
        static readonly System.Random azar = new System.Random();
        public static float Range(float min, float max) => min + (float)azar.NextDouble() * (max - min);
    }

    public enum KeyCode
    {
        Q
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string texto)
        {
        }
    }
    public class SerializeField : Attribute
    {
    }
    public class HideInInspector : Attribute
    {
    }
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
