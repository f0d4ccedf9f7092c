// Stand-in for XNA Game Studio 3.x, its math: written from the game's calls only. The arithmetic
// is handed on to System.Numerics, which keeps the same row-vector layout: v' = v * M, and rows
// 1-3 of an orientation are its local X, Y and Z axes.
using System;
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public float Length() { return new N.Vector2(X, Y).Length(); }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero { get { return new Vector3(); } }
        public static Vector3 Up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 Down { get { return new Vector3(0f, -1f, 0f); } }

        internal N.Vector3 ToNumerics() { return new N.Vector3(X, Y, Z); }
        static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return From(a.ToNumerics() + b.ToNumerics()); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return From(a.ToNumerics() - b.ToNumerics()); }
        public static Vector3 operator -(Vector3 v) { return From(-v.ToNumerics()); }
        public static Vector3 operator *(Vector3 v, float scale) { return From(v.ToNumerics() * scale); }

        public float Length() { return ToNumerics().Length(); }

        /// <summary>A zero vector becomes NaN, as the game's comments expect.</summary>
        public void Normalize() { this = From(N.Vector3.Normalize(ToNumerics())); }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        Matrix(N.Matrix4x4 m)
        {
            M11 = m.M11; M12 = m.M12; M13 = m.M13; M14 = m.M14;
            M21 = m.M21; M22 = m.M22; M23 = m.M23; M24 = m.M24;
            M31 = m.M31; M32 = m.M32; M33 = m.M33; M34 = m.M34;
            M41 = m.M41; M42 = m.M42; M43 = m.M43; M44 = m.M44;
        }

        N.Matrix4x4 ToNumerics()
        {
            return new N.Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24,
                M31, M32, M33, M34, M41, M42, M43, M44);
        }

        public static Matrix Identity { get { return new Matrix(N.Matrix4x4.Identity); } }

        public static Matrix operator *(Matrix a, Matrix b) { return new Matrix(a.ToNumerics() * b.ToNumerics()); }

        /// <summary>A singular matrix gives NaN in every element.</summary>
        public static Matrix Invert(Matrix matrix)
        {
            N.Matrix4x4 result;
            N.Matrix4x4.Invert(matrix.ToNumerics(), out result);
            return new Matrix(result);
        }

        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle)
        {
            return new Matrix(N.Matrix4x4.CreateFromAxisAngle(axis.ToNumerics(), angle));
        }

        public static Matrix CreateRotationX(float radians) { return new Matrix(N.Matrix4x4.CreateRotationX(radians)); }
        public static Matrix CreateRotationY(float radians) { return new Matrix(N.Matrix4x4.CreateRotationY(radians)); }
        public static Matrix CreateRotationZ(float radians) { return new Matrix(N.Matrix4x4.CreateRotationZ(radians)); }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return new Matrix(N.Matrix4x4.CreateTranslation(position.ToNumerics()));
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return new Matrix(N.Matrix4x4.CreateLookAt(
                cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            return new Matrix(N.Matrix4x4.CreatePerspectiveFieldOfView(
                fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
        }
    }

    public static class MathHelper
    {
        public const float PiOver2 = (float)(Math.PI / 2.0);
        public const float PiOver4 = (float)(Math.PI / 4.0);

        public static float ToRadians(float degrees) { return (float)(degrees * Math.PI / 180.0); }
        public static float ToDegrees(float radians) { return (float)(radians * 180.0 / Math.PI); }

        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
    }
}
