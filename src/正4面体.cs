/*
 * Builds a regular tetrahedron as twelve coloured vertices and draws it in one of two ways: once
 * at the inherited pos and orientation, or repeatedly on a cubic grid. Initialize must be called
 * first, because both draw methods bind the buffer and declaration it creates. Each face carries
 * the same three grey levels on its corners, giving a shaded gradient across it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExClientSizeChanged {
    class 正4面体 : 基本Model {
        VertexBuffer vb;

        VertexDeclaration decl = null;
        VertexPositionColor[] vpc = null;

        public 正4面体() {

        }
        public void Initialize(GraphicsDeviceManager graphics, float size) {
            decl = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionColor.VertexElements);

            vb = new VertexBuffer(graphics.GraphicsDevice, typeof(VertexPositionColor), 12, BufferUsage.WriteOnly);
            vpc = new VertexPositionColor[12];

            // With a = size/2 and b = a·√2/2, every pair of corners is 2a apart, so the edge
            // length equals size. For size 2, a = 1 and b ≈ 0.707, and v1 to v3 is √(1 + 2 + 1) =
            // 2.
            float a = size / 2f;
            float b = (float)Math.Sqrt(2.0) / 2f * a;

            // The top edge v1–v2 runs along X at y = +b and the bottom edge v3–v4 runs along Z at
            // y = -b. The corners sum to zero on every axis, so the solid is centred on the
            // origin.
            Vector3 v1 = new Vector3(-a, b, 0);
            Vector3 v2 = new Vector3(a, b, 0);
            Vector3 v3 = new Vector3(0, -b, -a);
            Vector3 v4 = new Vector3(0, -b, +a);

            // Each group of three vertices is one face. With clockwise culling, the corner order
            // decides which side of a face is drawn, so swapping two corners in a group makes that
            // face visible only from the other side.
            vpc[0].Position = v1;
            vpc[1].Position = v2;
            vpc[2].Position = v3;

            vpc[3].Position = v2;
            vpc[4].Position = v1;
            vpc[5].Position = v4;

            vpc[6].Position = v2;
            vpc[7].Position = v4;
            vpc[8].Position = v3;

            vpc[9].Position = v1;
            vpc[10].Position = v3;
            vpc[11].Position = v4;

            // Corners 0, 1 and 2 of every face get grey levels 128, 73 and 23 in that order.
            vpc[0].Color = new Color(128, 128, 128);
            vpc[1].Color = new Color(73, 73, 73);
            vpc[2].Color = new Color(23, 23, 23);
            vpc[3].Color = new Color(128, 128, 128);
            vpc[4].Color = new Color(73, 73, 73);
            vpc[5].Color = new Color(23, 23, 23);
            vpc[6].Color = new Color(128, 128, 128);
            vpc[7].Color = new Color(73, 73, 73);
            vpc[8].Color = new Color(23, 23, 23);
            vpc[9].Color = new Color(128, 128, 128);
            vpc[10].Color = new Color(73, 73, 73);
            vpc[11].Color = new Color(23, 23, 23);
            vb.SetData<VertexPositionColor>(vpc);
        }

        public void Draw(GraphicsDeviceManager graphics,
                 Effect effect,
                 Matrix view,
                 Matrix projection) {

            // The world matrix is 単位行列 followed by a move to pos.
            Matrix world = 単位行列 * Matrix.CreateTranslation(this.pos);

            effect.Parameters["WorldViewProj"].SetValue(world * view * projection);

            graphics.GraphicsDevice.RenderState.CullMode = CullMode.CullClockwiseFace;

            //プリミティブ描画
            graphics.GraphicsDevice.VertexDeclaration = decl;
            graphics.GraphicsDevice.Vertices[0].SetSource(vb, 0, VertexPositionColor.SizeInBytes);

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes) {
                pass.Begin();

                // Four triangles use all twelve vertices.
                graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 4);

                pass.End();
            }
            effect.End();
        }

        /// <summary>
        /// Draws one tetrahedron at each point of a size × size × size grid, spaced グリッド間隔 apart
        /// and centred on グリッドpos. pos and 単位行列 are ignored here, and a size of 0 or less draws
        /// nothing.
        /// </summary>
        public void Drawグリッド(GraphicsDeviceManager graphics,
                 Effect effect,
                 Matrix view,
                 Matrix projection,
                 int size,
                 float グリッド間隔,
                 Vector3 グリッドpos)
        {
            Matrix world;
            // view × projection is formed once, and each cell only prepends its own translation.
            Matrix viewProjection = view * projection;
            graphics.GraphicsDevice.RenderState.CullMode = CullMode.CullClockwiseFace;
            graphics.GraphicsDevice.VertexDeclaration = decl;
            graphics.GraphicsDevice.Vertices[0].SetSource(vb, 0, VertexPositionColor.SizeInBytes);
            Vector3 v1;
            // half is the distance from the grid centre to the outermost point. For example, size
            // 3 with spacing 10 gives half = 10 and offsets of -10, 0 and 10 on each axis.
            float half = グリッド間隔 * ((size-1) * 0.5f);
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    for (int z = 0; z < size; z++)
                    {
                        v1 = new Vector3(グリッド間隔*x-half, グリッド間隔*y-half, グリッド間隔*z-half);
                        v1 += グリッドpos;
                        world = Matrix.CreateTranslation(v1);
                        // The matrix changes per cell, so the effect is begun and ended once per
                        // cell. That makes size³ draw calls, for example 1000 for size 10.
                        effect.Parameters["WorldViewProj"].SetValue(world * viewProjection);
                        effect.Begin();
                        foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                        {
                            pass.Begin();
                            graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, 4);
                            pass.End();
                        }
                        effect.End();
                    }//end of for z
                }//end of for y
            }//end of for x
        }
    }
}
