/*
 * Builds a wireframe sphere from latitude rings and meridian arcs. The points are computed into
 * two arrays and then packed into one vertex buffer for line-strip drawing. The constructor fixes
 * the radius, the division count, the colours and whether the axes are turned so that Z is
 * vertical. Initialize must run next to compute the points and fill the buffers. Draw or Draw2
 * then issue one strip per ring and two per meridian. Draw sets WorldViewProj from the inherited
 * pos and 単位行列, while Draw2 uses whatever matrix the effect already holds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExClientSizeChanged {
    class 線球xna: 基本Model {
        /// <summary>
        /// Holds 129 points per ring, so the last point repeats the first and closes the loop.
        /// </summary>
        Vector3[,] m_水平線;
        /// <summary>
        /// Only 114 of the 129 slots per meridian are filled, as two 57-point arcs.
        /// </summary>
        Vector3[,] m_垂直線;
        float m_半径;
        int m_円周分割数;
        int m_水平数;
        int m_垂直数;
        float PI = (float)Math.PI;

        /// <summary>
        /// This is the buffer capacity. The largest accepted count, 256, uses 127·129 + 128·114 =
        /// 30975 vertices, well within it.
        /// </summary>
        int m_SphereSize = 128 * 128 * 8;

        VertexBuffer m_SphereBuffer = null;
        VertexBuffer m_EquatorBuffer = null;
        VertexPositionColor[] verts = null;
        VertexPositionColor[] verts赤道 = null;

        bool m_b初期回転 = false;

        Color m_col = new Color(new Vector4(0f, 0f, 0f, 1f));

        Color m_col赤道 = new Color(new Vector4(0f, 0f, 0f, 1f));

        VertexDeclaration decl = null;

        public 線球xna(float 半径, int 円周分割数, bool b初期回転, Color col, Color col赤道) {
            this.m_半径 = 半径;
            this.m_円周分割数 = 円周分割数;

            // Any count other than a power of two from 2 to 256 falls back to 16.
            if (2 != this.m_円周分割数)
                if (4 != this.m_円周分割数)
                    if (8 != this.m_円周分割数)
                        if (16 != this.m_円周分割数)
                            if (32 != this.m_円周分割数)
                                if (64 != this.m_円周分割数)
                                    if (128 != this.m_円周分割数)
                                        if (256 != this.m_円周分割数) {
                                            this.m_円周分割数 = 16;
                                        }

            // There is always one ring fewer than meridians; for example, 16 gives 7 rings and 8
            // meridians. Draw relies on this to find where the meridian data starts.
            this.m_水平数 = m_円周分割数 / 2 - 1;
            this.m_垂直数 = m_円周分割数 / 2;

            this.m_水平線 = new Vector3[m_水平数, 129];
            this.m_垂直線 = new Vector3[m_垂直数, 129];

            this.m_b初期回転 = b初期回転;

            this.m_col = col;
            this.m_col赤道 = col赤道;
        }


        public void Initialize(GraphicsDeviceManager graphics) {
            decl = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionColor.VertexElements);

            m_SphereBuffer = new VertexBuffer(graphics.GraphicsDevice, typeof(VertexPositionColor), m_SphereSize, BufferUsage.WriteOnly);

            m_EquatorBuffer = new VertexBuffer(graphics.GraphicsDevice, typeof(VertexPositionColor), 129, BufferUsage.WriteOnly);

            verts = new VertexPositionColor[m_SphereSize];
            verts赤道 = new VertexPositionColor[129];

            float x, y, z;
            float x2;
            float sx, sy, cx, cy;

            float kx = 0f;
            float ky = m_半径;
            float kz = 0f;

            float px2, py2;

            //水平線
            for (int j = 0; j < m_水平数; ++j) {
                // Ring j sits at polar angle θ = π(j+1)/(rings+1), so the rings are evenly spaced
                // and skip both poles; with 7 rings the angles step by π/8. Since kx is 0, px2 is
                // -r·sinθ, which sets the ring radius, and py2 is r·cosθ, which sets its height.
                sy = (float)Math.Sin(PI / (m_水平数 + 1) * (j + 1));
                cy = (float)Math.Cos(PI / (m_水平数 + 1) * (j + 1));

                px2 = kx * cy - ky * sy;
                py2 = kx * sy + ky * cy;

                for (int i = 0; i <= 128; ++i) {
                    // Running i from 0 to 128 covers the full circle in steps of π/64.
                    sx = (float)Math.Sin(PI / 64f * i);
                    cx = (float)Math.Cos(PI / 64f * i);

                    x = px2 * cx;
                    y = px2 * sx;
                    // With the flag set, the height goes to Z and the ring lies in the XY plane.
                    // Without it, the height is Y and the ring lies in XZ.
                    if (m_b初期回転) {
                        m_水平線[j, i].X = x;
                        m_水平線[j, i].Y = -y;
                        m_水平線[j, i].Z = py2;
                    } else {
                        m_水平線[j, i].X = x;
                        m_水平線[j, i].Y = py2;
                        m_水平線[j, i].Z = y;
                    }
                }//for i
            }//for j

            //垂直線
            for (int j = 0; j < m_垂直数; ++j) {
                // This arc covers polar angles 4π/64 to 60π/64, stopping 4 steps short of each
                // pole, and is stored in slots 0–56.
                for (int i = 4; i <= 60; ++i) {
                    sy = (float)Math.Sin(PI / 64f * i);
                    cy = (float)Math.Cos(PI / 64f * i);
                    px2 = kx * cy - ky * sy;
                    py2 = kx * sy + ky * cy;

                    // Meridian j is turned about the vertical axis by πj/meridians, so together
                    // the meridians split a half turn. Each meridian is a full great circle made
                    // from two arcs.
                    sy = (float)Math.Sin(PI / m_垂直数 * j);
                    cy = (float)Math.Cos(PI / m_垂直数 * j);
                    x2 = px2 * cy + kz * sy;
                    z = kz * cy - px2 * sy;

                    // The flag adds a further π/4 turn about the vertical axis, then moves the
                    // height into Z as the rings do.
                    if (m_b初期回転) {
                        sy = (float)Math.Sin(PI / 4f);
                        cy = (float)Math.Cos(PI / 4f);
                        float x3, z3;
                        x3 = x2 * cy + z * sy;
                        z3 = z * cy - x2 * sy;
                        x2 = x3;
                        z = z3;

                        m_垂直線[j, i - 4].X = x2;
                        m_垂直線[j, i - 4].Y = -z;
                        m_垂直線[j, i - 4].Z = py2;

                    } else {
                        m_垂直線[j, i - 4].X = x2;
                        m_垂直線[j, i - 4].Y = py2;
                        m_垂直線[j, i - 4].Z = z;
                    }
                }//for i
                // The second arc covers the far side, angles 68π/64 to 124π/64, again stopping 4
                // steps short of the poles. Subtracting 11 from i puts it in slots 57–113, right
                // after the first arc.
                for (int i = 68; i <= 124; ++i) {
                    sy = (float)Math.Sin(PI / 64f * i);
                    cy = (float)Math.Cos(PI / 64f * i);
                    px2 = kx * cy - ky * sy;
                    py2 = kx * sy + ky * cy;

                    sy = (float)Math.Sin(PI / m_垂直数 * j);
                    cy = (float)Math.Cos(PI / m_垂直数 * j);
                    x2 = px2 * cy + kz * sy;
                    z = kz * cy - px2 * sy;

                    if (m_b初期回転) {
                        sy = (float)Math.Sin(PI / 4f);
                        cy = (float)Math.Cos(PI / 4f);
                        float x3, z3;
                        x3 = x2 * cy + z * sy;
                        z3 = z * cy - x2 * sy;
                        x2 = x3;
                        z = z3;

                        m_垂直線[j, i - 11].X = x2;
                        m_垂直線[j, i - 11].Y = -z;
                        m_垂直線[j, i - 11].Z = py2;

                    } else {
                        m_垂直線[j, i - 11].X = x2;
                        m_垂直線[j, i - 11].Y = py2;
                        m_垂直線[j, i - 11].Z = z;
                    }
                }//for i
            }//for j
            // index walks verts continuously: all rings first, then all meridians.
            int index = 0;
            // The middle ring is the equator whenever the ring count is odd, which is true for
            // every accepted division count from 4 up. For example, 7 rings gives m = 3 at angle
            // π/2. That ring takes the equator colour and is also copied into verts赤道.
            int m = m_水平数 / 2;

            for (int j = 0; j < m_水平数; ++j) {
                for (int i = 0; i <= 128; ++i) {
                    verts[index].Position = m_水平線[j, i];
                    if (m == j) {
                        verts[index].Color = m_col赤道;
                        verts赤道[i].Position = m_水平線[j, i];
                        verts赤道[i].Color = m_col赤道;
                    } else {
                        verts[index].Color = m_col;
                    }
                    ++index;
                }//for i
            }//for j

            // Meridians follow the rings at 114 vertices each. Their colour is m_col with red
            // lowered by 0.1, so white becomes red 0.9.
            for (int j = 0; j < m_垂直数; ++j) {
                for (int i = 0; i <= 113; ++i) {
                    verts[index].Position = m_垂直線[j, i];
                    verts[index].Color = new Color(new Vector4(m_col.R / 255f - 0.1f, m_col.G / 255f, m_col.B / 255f, m_col.A / 255f));
                    ++index;
                }//for i
            }//for j

            m_SphereBuffer.SetData<VertexPositionColor>(verts);
            m_EquatorBuffer.SetData<VertexPositionColor>(verts赤道);
        }

        public void Draw(GraphicsDeviceManager graphics,
                         Effect effect,
                         Matrix view,
                         Matrix projection) {

            Matrix world = 単位行列 * Matrix.CreateTranslation(this.pos);
            effect.Parameters["WorldViewProj"].SetValue(world * view * projection);

            //プリミティブ描画
            graphics.GraphicsDevice.VertexDeclaration = decl;
            graphics.GraphicsDevice.Vertices[0].SetSource(m_SphereBuffer, 0, VertexPositionColor.SizeInBytes);

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes) {
                pass.Begin();

                for (int i = 0; i < m_水平数; ++i) {

                    // Ring i starts at i·129 and draws 128 segments, using all 129 of its points.
                    graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineStrip, i * 129, 128);
                }

                for (int i = 0; i < m_垂直数 * 2; ++i) {
                    // (meridians − 1)·129 equals rings·129, which is the first meridian vertex.
                    // Each meridian's two arcs are consecutive 57-point blocks, hence 2·meridians
                    // strips of 56 segments each.
                    graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineStrip, i * 57 + (m_垂直数 - 1) * 129, 56);
                }

                pass.End();
            }
            effect.End();
        }

        /// <summary>
        /// Draws the same lines as Draw, but does not set WorldViewProj, so the caller must set it
        /// on effect beforehand.
        /// </summary>
        public void Draw2(GraphicsDeviceManager graphics,
                 Effect effect) {

            //プリミティブ描画
            graphics.GraphicsDevice.VertexDeclaration = decl;
            graphics.GraphicsDevice.Vertices[0].SetSource(m_SphereBuffer, 0, VertexPositionColor.SizeInBytes);

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes) {
                pass.Begin();

                for (int i = 0; i < m_水平数; ++i) {

                    graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineStrip, i * 129, 128);
                }

                for (int i = 0; i < m_垂直数 * 2; ++i) {
                    graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineStrip, i * 57 + (m_垂直数 - 1) * 129, 56);
                }

                pass.End();
            }
            effect.End();
        }
    }
}
