/*
 * A unit that steers toward a target point, changes speed within limits, moves along its forward
 * axis and leaves a trail, plus a firing check against another unit. Orientation and position come
 * from the base class, and row 3 of 単位行列 is the forward direction used for moving, aiming and
 * range tests. A 性能設定 method must set the performance values before 初期化 resets state from them,
 * and 軌跡Initialize must run before any movement that records the trail. The beam and ac models are
 * drawn at the unit's own pose only while their flags, set by 攻撃判定, are true.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ExClientSizeChanged
{
    class unitModel : xModel
    {
        軌跡 軌跡 = new 軌跡();

        float m_可能角度rad = 0;

        float m_最高速度 = 0;
        float m_最低速度 = 0;
        float m_速度加速量 = 0;
        float m_速度減速量 = 0;

        float m_速度 = 0;

        int m_HPmax = 0;
        int m_HP = 0;
        float m_AC = 0;
        float m_射程 = 0f;
        float m_射程2 = 0f;

        public bool m_bビーム = false;
        public bool m_bAC = false;

        public float 速度
        {
            get { return m_速度; }
            set { m_速度 = value; }
        }

        public float 最高速度
        {
            get { return m_最高速度; }
        }

        public float 最低速度
        {
            get { return m_最低速度; }
        }

        xModel beam = new xModel();
        xModel ac = new xModel();

        private float m_angX = 0;
        public float angX
        {
            get { return m_angX; }
        }

        private float m_angY = 0;
        public float angY
        {
            get { return m_angY; }
        }

        private float m_angZ = 0;
        public float angZ
        {
            get { return m_angZ; }
        }

        public float AC
        {
            get { return m_AC; }
            set { m_AC = value; }
        }

        public int HP
        {
            get { return m_HP; }
            set { m_HP = value; }
        }

        public float 射程
        {
            get { return m_射程; }
        }

        public unitModel() { }

        public void 軌跡Initialize(GraphicsDeviceManager graphics, Color 軌跡カラー)
        {
            this.軌跡.Initialize(graphics);
            this.軌跡.col軌跡 = 軌跡カラー;
        }

        public void 軌跡初期化(Vector3 pos)
        {
            this.軌跡.初期化(pos);
        }

        public void 軌跡Draw(GraphicsDeviceManager graphics, Effect effect, Matrix view, Matrix projection, int GameCount, int 軌跡長)
        {
            this.軌跡.Draw(graphics, effect, view, projection, GameCount, 軌跡長);
        }


        public void ビームInitialize(ContentManager content, String assetName)
        {
            beam.Initialize(content, assetName);
        }

        public void ビームDraw(GraphicsDeviceManager graphics, Matrix view, Matrix projection) 
        {
            if (this.m_bビーム)
            {
                beam.pos = this.pos;
                beam.単位行列 = this.単位行列;
                beam.Draw(graphics, view, projection, new Vector3(0.8f, 0.8f, 0.8f));
            }
        }

        public void acInitialize(ContentManager content, String assetName)
        {
            ac.Initialize(content, assetName);
        }

        public void acDraw(GraphicsDeviceManager graphics, Matrix view, Matrix projection)
        {
            if (this.m_bAC)
            {
                ac.pos = this.pos;
                ac.単位行列 = this.単位行列;
                ac.Draw(graphics, view, projection, new Vector3(0.8f, 0.8f, 0.8f));
            }
        }

        public void 直進(float 移動量)
        {
            // Moves along row 3 with no time scaling, so one call moves 移動量 times that row's
            // length.
            pos += new Vector3(単位行列.M31 * 移動量, 単位行列.M32 * 移動量, 単位行列.M33 * 移動量);
        }

        public void 直進(float 移動量, int GameCount)
        {
            pos += new Vector3(単位行列.M31 * 移動量, 単位行列.M32 * 移動量, 単位行列.M33 * 移動量);
            this.軌跡.設定(this.pos, GameCount);
        }

        public void 加速()
        {
            m_速度 += m_速度加速量;
            if (m_速度 > m_最高速度) { m_速度 = m_最高速度; }
        }

        public void 減速()
        {
            m_速度 -= m_速度減速量;
            if (m_速度 < m_最低速度) { m_速度 = m_最低速度; }
        }

        //目標の方を向く
        public void MovePos(Vector3 目標, int GameCount)
        {
            Matrix wk = Matrix.Identity;
            wk.M21 = 目標.X - pos.X;
            wk.M22 = 目標.Y - pos.Y;
            wk.M23 = 目標.Z - pos.Z;

            // Turns the world offset into the unit's local frame: row 2 of the result is the
            // offset times the inverse orientation, and the other rows are not read.
            wk *= Matrix.Invert(単位行列);

            Vector3 vec;
            vec.X = wk.M21;
            vec.Y = wk.M22;
            vec.Z = wk.M23;
            vec.Normalize();

            float theta = (float)Math.Atan2(vec.X, vec.Y);

            //回転した座標系の（Z軸回りの）をY軸として考える
            //Z軸回りの回転だけが掛けられるので　vec.X の成分はなし

            Vector3 vecR = new Vector3();
            float sin = (float)Math.Sin(-theta);
            float cos = (float)Math.Cos(-theta);
            // Rotating by -theta moves the XY part onto the Y axis, so vecR.Y equals its length
            // and is never negative; for example vec (0.6, 0, 0.8) gives theta 90 degrees and
            // vecR.Y 0.6.
            vecR.Y = vec.Y * cos - vec.X * sin;
            vecR.Z = vec.Z;

            // Angle between forward (local Z) and the target, from 0 to pi because vecR.Y is not
            // negative; the example above gives about 37 degrees.
            float angleA = (float)Math.Atan2(vecR.Y, vecR.Z);
            float angle = Math.Abs(angleA);

            // Being off target by more than about 0.05 degrees slows the unit down, otherwise it
            // speeds up, clamped to the speed limits either way.
            if (angle > 0.000873f)
            {
                m_速度 -= m_速度減速量;
                if (m_速度 < m_最低速度) { m_速度 = m_最低速度; }
            }
            else
            {
                m_速度 += m_速度加速量;
                if (m_速度 > m_最高速度) { m_速度 = m_最高速度; }
            }

            float angChg = 0;
            // The turn is capped at m_可能角度rad; with a 5 degree cap, a target 37 degrees off is
            // approached 5 degrees per call.
            if (m_可能角度rad < angle)
            {
                angChg = -m_可能角度rad;
            }
            else
            {
                angChg = -angleA;
            }

            Matrix wk2 = Matrix.CreateRotationZ(-theta);
            // Row 1 of a Z rotation by -theta is (cos theta, -sin theta, 0), which is
            // perpendicular both to forward and to the target's XY direction, so turning about it
            // swings forward toward the target.
            Vector3 vecAxis = new Vector3(wk2.M11, wk2.M12, wk2.M13);
            vecAxis.Normalize();

            Matrix mw回転 = Matrix.CreateFromAxisAngle(vecAxis, angChg);
            // Pre-multiplying applies the turn in local coordinates, whereas the base Rotate
            // methods multiply on the right.
            単位行列 = mw回転 * 単位行列;

            直進(m_速度, GameCount);

        }

        public void 性能設定unitB(float 可能角度, float 最高速度, int HPmax, float AC, float 射程)
        {
            m_可能角度rad = (float)(可能角度 * Math.PI / 180f);
            m_最高速度 = 最高速度;
            // Speeds are percentages of the maximum: with 最高速度 50, the minimum is 32, acceleration
            // 0.8 and deceleration 1 per call.
            m_最低速度 = m_最高速度 / 100f * 64f;
            m_速度加速量 = m_最高速度 / 100f * 1.6f;
            m_速度減速量 = m_最高速度 / 100f * 2f;
            m_速度 = m_最低速度;
            m_HPmax = HPmax;
            m_HP = m_HPmax;
            m_AC = AC;
            m_射程 = 射程;
            m_射程2 = m_射程 * 1.2f;
        }

        public void 性能設定unitA(Vector3 可能角度, float 最高速度, int HPmax, float AC, float 射程)
        {
            m_angX = MathHelper.ToRadians(可能角度.X);
            m_angY = MathHelper.ToRadians(可能角度.Y);
            m_angZ = MathHelper.ToRadians(可能角度.Z);

            // Only half of the X limit becomes the turn rate, and the minimum speed here is 32
            // percent; all three limits are also kept in radians for the angX, angY and angZ
            // getters.
            m_可能角度rad = MathHelper.ToRadians(可能角度.X) / 2f;
            m_最高速度 = 最高速度;
            m_最低速度 = m_最高速度 / 100f * 32f;
            m_速度加速量 = m_最高速度 / 100f * 1.6f;
            m_速度減速量 = m_最高速度 / 100f * 2f;
            m_速度 = m_最低速度;
            m_HPmax = HPmax;
            m_HP = m_HPmax;
            m_AC = AC;
            m_射程 = 射程;
            m_射程2 = m_射程 * 1.2f;
        }

        public bool 攻撃判定(ref unitModel 敵Unit, ref int 射程表示)
        {
            Vector3 v3 = 敵Unit.pos;

            Matrix wk;
            wk = new Matrix();
            wk.M11 = v3.X - pos.X;
            wk.M12 = v3.Y - pos.Y;
            wk.M13 = v3.Z - pos.Z;
            wk.M44 = 1f;

            // Row 1 has w 0, so the inverse's translation is not added and vec is the enemy's
            // offset in this unit's local frame.
            wk *= Matrix.Invert(this.単位行列);

            Vector3 vec;
            vec.X = wk.M11;
            vec.Y = wk.M12;
            vec.Z = wk.M13;

            // Both flags are cleared on every call, so they stay true only until the next check.
            敵Unit.m_bAC = false;
            this.m_bビーム = false;

            射程表示 = 0; 
            // Only targets ahead, at positive local Z, count. 射程表示 is 0 otherwise, 1 within 1.2
            // times range, and 2 within range.
            if (0 < vec.Z)
            {
                if (this.m_射程2 > vec.Length())
                {
                    射程表示 = 1; 
                }

                if (this.m_射程 > vec.Length())
                {
                    射程表示 = 2; 

                    Vector2 pos2D;
                    pos2D.X = vec.X;
                    pos2D.Y = vec.Y;

                    // The hit test uses the distance from the forward axis: offset (3, 4, 90) with
                    // 射程 100 is in range, and its sideways distance of 5 hits when the enemy's AC
                    // is above 5.
                    if (pos2D.Length() < 敵Unit.AC)
                    {
                        敵Unit.m_bAC = true;
                        this.m_bビーム = true;
                        敵Unit.HP = 敵Unit.HP - 1;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads m_HPmax and m_最低速度, so a 性能設定 method must come first; the orientation is rebuilt
        /// from identity with only a yaw of Yang radians.
        /// </summary>
        public void 初期化(Vector3 pos, float Yang)
        {
            this.単位行列 = Matrix.Identity;
            this.pos = pos;
            this.RotateY_Yaw(Yang);
            this.m_HP = this.m_HPmax;
            this.m_速度 = this.m_最低速度;
            this.m_bビーム = false;
            this.m_bAC = false;

            this.軌跡初期化(this.pos);

        }

        /// <summary>
        /// Same local-angle calculation as MovePos, without turning or moving. Returns the angle
        /// between forward and the target in degrees, from 0 to 180.
        /// </summary>
        public float 方位測定(Vector3 目標)
        {
            Matrix wk = Matrix.Identity;
            wk.M21 = 目標.X - pos.X;
            wk.M22 = 目標.Y - pos.Y;
            wk.M23 = 目標.Z - pos.Z;

            wk *= Matrix.Invert(単位行列);

            Vector3 vec;
            vec.X = wk.M21;
            vec.Y = wk.M22;
            vec.Z = wk.M23;
            vec.Normalize();

            float theta = (float)Math.Atan2(vec.X, vec.Y);

            //回転した座標系の（Z軸回りの）をY軸として考える
            //Z軸回りの回転だけが掛けられるので　vec.X の成分はなし

            Vector3 vecR = new Vector3();
            float sin = (float)Math.Sin(-theta);
            float cos = (float)Math.Cos(-theta);
            vecR.Y = vec.Y * cos - vec.X * sin;
            vecR.Z = vec.Z;

            float angleA = (float)Math.Atan2(vecR.Y, vecR.Z);
            float angle = Math.Abs(angleA);

            return MathHelper.ToDegrees(angle);

        }

    }
}
