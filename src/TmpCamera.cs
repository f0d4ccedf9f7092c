/*
 * Keeps an orbiting camera's state as two angles in degrees and a distance from the origin. カメラ座標
 * turns them into a position and also picks the up vector. The Rotate methods separately
 * accumulate axis rotations into a private matrix, each turning it about one of its own rows.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace ExClientSizeChanged
{
    class TmpCamera
    {
        Matrix m_単位行列 = Matrix.Identity;
        public float m_視点距離 = 10f;

        public Vector3 cameraUpVector = Vector3.Up;
        public float _lensPosTheta = 0.0f;
        public float _lensPosPhi = 0.0f;

        public TmpCamera()
        {
        }

        public Vector3 カメラ座標()
        {
            // C# % keeps the sign, so -450 becomes -90, which is why the range test below compares
            // absolute values.
            _lensPosTheta %= 360;
            _lensPosPhi %= 360;

            // Past the pole, for example phi 120 or -200, up becomes Down so it follows the camera
            // over the top of the sphere.
            if (Math.Abs(_lensPosPhi) >= 90 && Math.Abs(_lensPosPhi) < 270)
            {
                cameraUpVector = Vector3.Down;
            }
            else
            {
                cameraUpVector = Vector3.Up;
            }

            float r = m_視点距離;
            float theta = MathHelper.ToRadians(_lensPosTheta);
            float phi = MathHelper.ToRadians(_lensPosPhi);

            // Spherical to Cartesian around the origin: theta 0 and phi 0 give (r, 0, 0), and
            // theta 90 with phi 0 gives (0, 0, r).
            Vector3 pos = new Vector3(
                (float)(r * Math.Cos(theta) * Math.Cos(phi)),
                (float)(r * Math.Sin(phi)),
                (float)(r * Math.Sin(theta) * Math.Cos(phi))
            );

            return pos;
        }

        public void RotateX_Pitch(float angle)
        {
            Vector3 axisPole = new Vector3(
                m_単位行列.M11,
                m_単位行列.M12,
                m_単位行列.M13);

            axisPole.Normalize();

            Matrix rotationMatrix = Matrix.CreateFromAxisAngle(axisPole, angle);
            m_単位行列 *= rotationMatrix;
        }

        public void RotateY_Yaw(float angle)
        {
            Vector3 axisPole = new Vector3(
                m_単位行列.M21,
                m_単位行列.M22,
                m_単位行列.M23);

            axisPole.Normalize();

            Matrix rotationMatrix = Matrix.CreateFromAxisAngle(axisPole, angle);
            m_単位行列 *= rotationMatrix;
        }

        public void RotateZ_Roll(float angle)
        {
            Vector3 axisPole = new Vector3(
                m_単位行列.M31,
                m_単位行列.M32,
                m_単位行列.M33);

            axisPole.Normalize();

            Matrix rotationMatrix = Matrix.CreateFromAxisAngle(axisPole, angle);
            m_単位行列 *= rotationMatrix;
        }
    }
}
