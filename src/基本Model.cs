/*
 * Holds an orientation matrix and a position shared by the model classes, and rotates the
 * orientation about one of its own rows.
 */
using System;
using Microsoft.Xna.Framework;

namespace ExClientSizeChanged
{
    class 基本Model
    {
        /// <summary>
        /// Rows 1, 2 and 3 act as the local X, Y and Z axes; unitModel moves along row 3.
        /// </summary>
        private Matrix m_単位行列 = Matrix.Identity;
        public Matrix 単位行列
        {
            get { return m_単位行列; }
            set { m_単位行列 = value; }
        }

        private Vector3 m_pos = Vector3.Zero;
        public Vector3 pos
        {
            get { return m_pos; }
            set { m_pos = value; }
        }

        public 基本Model() { }

        public void RotateX_Pitch(float angle)
        {
            Vector3 axisPole = new Vector3(
                m_単位行列.M11,
                m_単位行列.M12,
                m_単位行列.M13);

            axisPole.Normalize();
            
            Matrix rotationMatrix = Matrix.CreateFromAxisAngle(axisPole, angle);
            // Multiplying on the right rotates all rows about a world axis equal to row 1, so row
            // 1 stays fixed while rows 2 and 3 turn around it. Yaw and roll do the same with rows
            // 2 and 3.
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
