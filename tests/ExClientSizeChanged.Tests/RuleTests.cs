/*
 * Checks unit combat, movement and set-up, model rotation, camera placement, wire-sphere and trail
 * drawing, and the grid that follows a unit, mostly one part at a time. 局所 turns an offset in a
 * unit's own axes into a world offset. 装置 creates a device without running the game, and 線分 reads
 * back, as vertex pairs, the segments the device was asked to draw. The grid test instead steps
 * the whole game through 対局, one frame at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ExClientSizeChanged.Tests
{
    /// <summary>The rules the jobs rest on, part by part.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Multiplies the row vector (x,y,z) by the 3×3 rotation part of m and ignores M41..M43, so
        /// z lands along the unit's forward row M31..M33.
        /// </summary>
        static Vector3 局所(Matrix m, float x, float y, float z)
        {
            return new Vector3(m.M11 * x + m.M21 * y + m.M31 * z, m.M12 * x + m.M22 * y + m.M32 * z, m.M13 * x + m.M23 * y + m.M33 * z);
        }

        /// <summary>
        /// b is placed in a's own frame, so z is the distance straight ahead; 30 and 35 sit either
        /// side of 1.2 × 26.5 = 31.8, where 26.5 is the last argument both units get.
        /// </summary>
        [Theory]
        [InlineData(0f, 0f, -10f, 0, false)]  // behind
        [InlineData(0f, 0f, 35f, 0, false)]   // beyond 1.2 × range
        [InlineData(0f, 0f, 30f, 1, false)]   // within 1.2 × range
        [InlineData(3f, 0f, 20f, 2, false)]   // in range, beside by the target's AC
        [InlineData(0f, 2.9f, 20f, 2, true)]  // in range, within the AC
        public void 攻撃判定_射程表示とAC(float x, float y, float z, int 表示, bool 命中)
        {
            unitModel a = new unitModel(), b = new unitModel();
            a.性能設定unitA(new Vector3(1f, 1f, 1f), 0.5f, 100, 2f, 26.5f);
            b.性能設定unitB(0.5f, 0.5f, 100, 3f, 26.5f);
            a.初期化(new Vector3(5f, 0f, 0f), MathHelper.PiOver2);
            b.初期化(a.pos + 局所(a.単位行列, x, y, z), 0f);
            // Starts at -1, so each case shows that 攻撃判定 wrote the ref value.
            int 射程表示 = -1;

            Assert.Equal(命中, a.攻撃判定(ref b, ref 射程表示));
            Assert.Equal(表示, 射程表示);
            // A hit takes exactly one HP from 100; a miss leaves b untouched.
            Assert.Equal(命中 ? 99 : 100, b.HP);
            Assert.Equal(命中, a.m_bビーム);
            Assert.Equal(命中, b.m_bAC);
        }

        [Fact]
        public void MovePos_目標へ向きを変え曲がる間は減速する()
        {
            using (Game game = new Game())
            {
                unitModel b = new unitModel();
                b.性能設定unitB(0.5f, 1f, 100, 3f, 26.5f);
                b.軌跡Initialize(装置(game), Color.Red);

                // 90° off: the turn is clamped to 0.5°, and the unit slows.
                b.初期化(Vector3.Zero, 0f);
                // 0.8 makes the slowdown visible: 0.8 − 0.02 = 0.78, the same 2% of a top speed of
                // 1 that takes 10 to 9.8 in the set-up test.
                b.速度 = 0.8f;
                b.MovePos(new Vector3(100f, 0f, 0f), 1);
                Vector3 前 = 行列.前(b.単位行列);
                Assert.Equal(0.5f, 行列.角度(前, new Vector3(0f, 0f, 1f)), 3);
                Assert.True(前.X > 0f);
                Assert.Equal(0.78f, b.速度, 4);
                // From the origin, the distance moved equals the speed after the slowdown, so the
                // step uses the reduced speed.
                Assert.Equal(0.78f, b.pos.Length(), 4);

                // Less than the limit off: closed fully in one step.
                b.初期化(Vector3.Zero, 0f);
                // The target is sqrt(0.3² + 0.4²) = 0.5 off the +Z axis at 100 ahead, about 0.29°,
                // under the 0.5° limit.
                Vector3 目標 = new Vector3(0.3f, -0.4f, 100f);
                b.MovePos(目標, 1);
                Assert.Equal(0f, 行列.角度(行列.前(b.単位行列), 目標), 1);

                // Straight ahead: it speeds up.
                b.初期化(Vector3.Zero, 0f);
                b.MovePos(new Vector3(0f, 0f, 100f), 1);
                // From 0.64 of the top speed 1, one step of acceleration adds 1.6% of it: 0.64 +
                // 0.016 = 0.656.
                Assert.Equal(0.656f, b.速度, 4);
            }
        }

        [Fact]
        public void 性能設定と初期化()
        {
            unitModel a = new unitModel(), b = new unitModel();
            a.性能設定unitA(new Vector3(2f, 1f, 4f), 10f, 50, 2f, 26.5f);
            b.性能設定unitB(1f, 10f, 50, 2f, 26.5f);
            // With a top speed of 10, unitA starts at 32% of it and unitB at 64%.
            Assert.Equal(3.2f, a.速度, 4);
            Assert.Equal(6.4f, b.速度, 4);
            // angZ is taken in degrees from the Z of the first vector and stored in radians.
            Assert.Equal(MathHelper.ToRadians(4f), a.angZ, 5);

            a.加速();
            Assert.Equal(3.36f, a.速度, 4);
            // 50 steps of +0.16 would pass 10, so reaching exactly 10 shows the speed is capped.
            for (int i = 0; i < 50; i++) { a.加速(); }
            Assert.Equal(10f, a.速度);
            a.減速();
            Assert.Equal(9.8f, a.速度, 4);
            for (int i = 0; i < 50; i++) { a.減速(); }
            // Slowing down stops at the starting speed 3.2, not at zero.
            Assert.Equal(3.2f, a.速度, 4);

            a.HP = 3;
            a.速度 = 5f;
            a.m_bビーム = true;
            // 初期化 restores HP and speed, clears the beam flag and sets both position and heading;
            // -PiOver2 faces -X.
            a.初期化(new Vector3(1f, 2f, 3f), -MathHelper.PiOver2);
            Assert.Equal(50, a.HP);
            Assert.Equal(3.2f, a.速度, 4);
            Assert.False(a.m_bビーム);
            Assert.Equal(new Vector3(1f, 2f, 3f), a.pos);
            Assert.Equal(0f, 行列.角度(行列.前(a.単位行列), new Vector3(-1f, 0f, 0f)), 2);
        }

        [Fact]
        public void 基本Model_自分の軸で回る()
        {
            基本Model m = new 基本Model();
            m.RotateY_Yaw(MathHelper.PiOver2);
            Assert.Equal(0f, 行列.角度(行列.前(m.単位行列), new Vector3(1f, 0f, 0f)), 2);

            // Pitch turns about the unit's own X, now world -Z, so the nose goes down.
            m.RotateX_Pitch(MathHelper.PiOver2);
            // The first row M11..M13 is the model's own X axis.
            Assert.Equal(0f, 行列.角度(new Vector3(m.単位行列.M11, m.単位行列.M12, m.単位行列.M13), new Vector3(0f, 0f, -1f)), 2);
            Assert.Equal(0f, 行列.角度(行列.前(m.単位行列), new Vector3(0f, -1f, 0f)), 2);

            // Roll turns about its own Z, so the nose stays.
            m.RotateZ_Roll(0.3f);
            Assert.Equal(0f, 行列.角度(行列.前(m.単位行列), new Vector3(0f, -1f, 0f)), 2);
        }

        [Theory]
        [InlineData(0f, 0f, 10f, 0f, 0f, 1f)]
        [InlineData(90f, 180f, 0f, 0f, -10f, -1f)]   // over a pole: up flips
        [InlineData(0f, -450f, 0f, -10f, 0f, -1f)]   // -450 is -90
        [InlineData(0f, 270f, 0f, -10f, 0f, 1f)]     // past the second pole: up again
        public void TmpCamera_カメラ座標と上向き(float theta, float phi, float x, float y, float z, float up)
        {
            TmpCamera camera = new TmpCamera();
            camera._lensPosTheta = theta;
            camera._lensPosPhi = phi;
            Vector3 pos = camera.カメラ座標();
            // A 1e-3 tolerance absorbs float error in the trigonometry; up is compared exactly, so
            // it must come out as ±1.
            Assert.True((pos - new Vector3(x, y, z)).Length() < 1e-3f);
            Assert.Equal(up, camera.cameraUpVector.Y);
        }

        static GraphicsDeviceManager 装置(Game game)
        {
            // The device is created at 800×600 directly, so tests can draw without Game.Run.
            GraphicsDeviceManager graphics = new GraphicsDeviceManager(game);
            graphics.CreateDevice(new System.Drawing.Size(800, 600));
            return graphics;
        }

        /// <summary>The segments the last draws joined, as pairs of vertices.</summary>
        static List<Vector3[]> 線分(GraphicsDevice device)
        {
            List<Vector3[]> list = new List<Vector3[]>();
            foreach (GraphicsDevice.DrawCall d in device.Draws)
            {
                // The cast throws for any source that is not VertexPositionColor.
                VertexPositionColor[] v = (VertexPositionColor[])d.Source.Data;
                // A line list uses two vertices per segment; otherwise consecutive segments share
                // one, e.g. Start 0, Count 3 gives (v0,v1),(v1,v2),(v2,v3).
                int step = d.Type == PrimitiveType.LineList ? 2 : 1;
                for (int k = 0; k < d.Count; k++)
                {
                    list.Add(new[] { v[d.Start + k * step].Position, v[d.Start + k * step + 1].Position });
                }
            }
            return list;
        }

        [Fact]
        public void 線球xna_分割数は16に戻り線は球の上に留まる()
        {
            using (Game game = new Game())
            {
                GraphicsDeviceManager graphics = 装置(game);
                線球xna 球 = new 線球xna(5f, 10, false, Color.White, Color.Red);
                球.Initialize(graphics);
                球.Draw(graphics, new BasicEffect(), Matrix.Identity, Matrix.Identity);

                // 16 divisions: 7 rings and 8 meridians of two half arcs.
                Assert.Equal(7 + 16, graphics.GraphicsDevice.Draws.Count);
                foreach (Vector3[] s in 線分(graphics.GraphicsDevice))
                {
                    Assert.Equal(5f, s[0].Length(), 3);
                    Assert.Equal(5f, s[1].Length(), 3);
                    // A chord under 0.25 on radius 5 spans under about 2.9°, so each circle is
                    // drawn as more than 125 short pieces.
                    Assert.True((s[1] - s[0]).Length() < 0.25f);
                }

                // Meridians take the colour 0.1 less red.
                GraphicsDevice.DrawCall 子午線 = graphics.GraphicsDevice.Draws.Last();
                Color c = ((VertexPositionColor[])子午線.Source.Data)[子午線.Start].Color;
                // 255 × 0.9 = 229.5, so either rounding is accepted.
                Assert.InRange(c.R, 229, 230);
                Assert.Equal(255, c.G);
            }
        }

        [Fact]
        public void 軌跡_折り返しの前と跨ぎ()
        {
            using (Game game = new Game())
            {
                GraphicsDeviceManager graphics = 装置(game);
                軌跡 t = new 軌跡();
                t.Initialize(graphics);
                t.初期化(Vector3.Zero);
                // Point c sits at x = c, so the x of a drawn vertex gives back its index.
                for (int c = 1; c <= 4100; c++) { t.設定(new Vector3(c, 0f, 0f), c); }

                foreach (int count in new[] { 4000, 4099 })
                {
                    graphics.GraphicsDevice.Clear(Color.White);
                    t.Draw(graphics, new BasicEffect(), Matrix.Identity, Matrix.Identity, count, 10);
                    // Sorting by start x makes the result independent of how the segments are
                    // split across draw calls.
                    float[][] 区間 = 線分(graphics.GraphicsDevice).Select(s => new[] { s[0].X, s[1].X }).OrderBy(s => s[0]).ToArray();
                    // For count 4000 the segments run from [3989,3990] to [3998,3999]: the ten
                    // just before count - 1.
                    Assert.Equal(Enumerable.Range(count - 11, 10).Select(x => new[] { (float)x, x + 1f }), 区間);
                }
            }
        }

        [Fact]
        public void 追尾表示のグリッドは半間隔を超えたら一間隔寄る()
        {
            using (var p = new 対局())
            {
                // Three frames let Game1 set the grid before it is read.
                p.Step(3);
                Vector3 g0 = p.Get<Vector3>("グリッドpos");
                // Offsets of 49 stay under half of a 100 spacing, so the grid must not move.
                p.A.初期化(g0 + new Vector3(49f, -49f, 0f), 0f);
                p.Step(3);
                Assert.Equal(g0, p.Get<Vector3>("グリッドpos"));

                p.A.初期化(g0 + new Vector3(60f, 0f, -70f), 0f);
                p.Step();
                // 60 and -70 each pass 50, so the grid moves one spacing on each axis: +100 and
                // -100.
                Assert.Equal(g0 + new Vector3(100f, 0f, -100f), p.Get<Vector3>("グリッドpos"));
                p.Step(3);
                Assert.Equal(g0 + new Vector3(100f, 0f, -100f), p.Get<Vector3>("グリッドpos"));
            }
        }
    }
}
