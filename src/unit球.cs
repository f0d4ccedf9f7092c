/*
 * Builds and draws a unit marker made of three parts. The first is a wireframe sphere of the given
 * radius: a 線球xna with four divisions, white lines and a red equator. The second is a set of short
 * axis lines, and the third is up to two flat rings. Initialize must run once before Draw, because
 * it creates the child sphere, the vertex declaration and the three vertex buffers that Draw
 * binds. Draw places everything at the inherited pos and 単位行列. It draws the sphere and axes with
 * effect2, and the rings with effect depending on 射程表示.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExClientSizeChanged {
    class unit球 : 基本Model {
        /// <summary>
        /// Holds the twelve axis-line vertices; the two buffers below each hold one 33-point ring.
        /// </summary>
        VertexBuffer vbUnit;
        VertexBuffer vb射程1;
        VertexBuffer vb射程2;
        線球xna unit線球;

        VertexDeclaration decl = null;
        VertexPositionColor[] vpcUnit = null;
        VertexPositionColor[] vpc射程1 = null;
        VertexPositionColor[] vpc射程2 = null;

        public unit球() {

        }
        /// <summary>
        /// 半径 sets three things: the sphere radius, the axis half-length (half of 半径) and the Z
        /// height of both rings. The ring radii are fixed at 1.5 and 1 and do not scale with 半径.
        /// </summary>
        public void Initialize(GraphicsDeviceManager graphics, float 半径) {
            float v = 半径;

            // A division count of 4 with the rotation flag set gives one ring and two meridians,
            // laid out with Z as the vertical axis.
            unit線球 = new 線球xna(v, 4, true,
                Color.White,
                Color.Red);
            unit線球.Initialize(graphics);

            decl = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionColor.VertexElements);

            // The axis lines use half the radius, so with 半径 = 2 they reach 1 unit from the
            // centre, inside the sphere.
            v = 半径 / 2f;
            vbUnit = new VertexBuffer(graphics.GraphicsDevice, typeof(VertexPositionColor), 12, BufferUsage.WriteOnly);
            // The twelve vertices are read in pairs as six separate lines. They are red X from -v
            // to v, green Y from the centre to +v, and blue Z from -v to v. Then come three slate
            // lines from +X, +Y and -X to the +Z tip.
            vpcUnit = new VertexPositionColor[12];
          {
            int i = 0;

            vpcUnit[i].Position = new Vector3(-v, 0, 0);
            vpcUnit[i].Color = Color.Red;
            ++i;

            vpcUnit[i].Position = new Vector3(v, 0, 0);
            vpcUnit[i].Color = Color.Red;
            ++i;

            vpcUnit[i].Position = new Vector3(0, 0, 0);
            vpcUnit[i].Color = Color.Green;
            ++i;

            vpcUnit[i].Position = new Vector3(0, v, 0);
            vpcUnit[i].Color = Color.Green;
            ++i;

            vpcUnit[i].Position = new Vector3(0, 0, -v);
            vpcUnit[i].Color = Color.Blue;
            ++i;

            vpcUnit[i].Position = new Vector3(0, 0, v);
            vpcUnit[i].Color = Color.Blue;
            ++i;

            vpcUnit[i].Position = new Vector3(v, 0, 0);
            vpcUnit[i].Color = Color.DarkSlateBlue;
            ++i;
            vpcUnit[i].Position = new Vector3(0, 0, v);
            vpcUnit[i].Color = Color.DarkSlateBlue;
            ++i;
            vpcUnit[i].Position = new Vector3(0, v, 0);
            vpcUnit[i].Color = Color.DarkSlateBlue;
            ++i;
            vpcUnit[i].Position = new Vector3(0, 0, v);
            vpcUnit[i].Color = Color.DarkSlateBlue;
            ++i;
            vpcUnit[i].Position = new Vector3(-v, 0, 0);
            vpcUnit[i].Color = Color.DarkSlateBlue;
            ++i;
            vpcUnit[i].Position = new Vector3(0, 0, v);
            vpcUnit[i].Color = Color.DarkSlateBlue;
            ++i;
            }
            vbUnit.SetData<VertexPositionColor>(vpcUnit);

            v = 半径;
            // There are 33 points for 32 segments. Point 32 lands at angle 2π and repeats point 0,
            // so the line strip closes into a full circle.
            vb射程1 = new VertexBuffer(graphics.GraphicsDevice, typeof(VertexPositionColor), (32 + 1), BufferUsage.WriteOnly);
            vpc射程1 = new VertexPositionColor[32 + 1];

            // The ring lies in the XY plane at z = 半径 with radius 1.5, so point 8 (angle π/2) is
            // (0, 1.5, 半径).
            float k = 1.5f;
            for (int i = 0; i < (32 + 1); ++i) {
                float y = (float)Math.Sin((Math.PI * 2 / 32) * i);
                float x = (float)Math.Cos((Math.PI * 2 / 32) * i);
                float x1 = k * x;
                float y1 = k * y;

                vpc射程1[i].Position = new Vector3(x1, y1, v);
                vpc射程1[i].Color = Color.Yellow;
            }
            vb射程1.SetData<VertexPositionColor>(vpc射程1);

            vb射程2 = new VertexBuffer(graphics.GraphicsDevice, typeof(VertexPositionColor), (32 + 1), BufferUsage.WriteOnly);
            vpc射程2 = new VertexPositionColor[32 + 1];

            // The second ring reuses the same loop with radius 1 and a blue colour.
            k = 1;
            for (int i = 0; i < (32 + 1); ++i) {
                float y = (float)Math.Sin((Math.PI * 2 / 32) * i);
                float x = (float)Math.Cos((Math.PI * 2 / 32) * i);
                float x1 = k * x;
                float y1 = k * y;

                vpc射程2[i].Position = new Vector3(x1, y1, v);
                vpc射程2[i].Color = Color.Blue;
            }
            vb射程2.SetData<VertexPositionColor>(vpc射程2);
        }

        public void Draw(GraphicsDeviceManager graphics,
                 Effect effect,
                 Effect effect2,
                 Matrix view,
                 Matrix projection,
                 int 射程表示) {

            // Only a translation is applied on top of 単位行列, so the marker keeps that orientation
            // and moves with pos.
            Matrix world = 単位行列 * Matrix.CreateTranslation(this.pos);

            Matrix m = world * view * projection;

            // Both effects get the same matrix: effect2 for the sphere and axes, and effect for
            // the rings.
            effect2.Parameters["WorldViewProj"].SetValue(m);
            effect.Parameters["WorldViewProj"].SetValue(m);

            graphics.GraphicsDevice.RenderState.CullMode = CullMode.CullClockwiseFace;

            {
                //プリミティブ描画
                graphics.GraphicsDevice.VertexDeclaration = decl;

                // The child sphere has its own pos and 単位行列, so they are copied in before its
                // Draw. Its Draw writes WorldViewProj into effect2 again from these same values,
                // which leaves effect2 holding m for the axes below.
                unit線球.pos = this.pos;
                unit線球.単位行列 = this.単位行列;
                unit線球.Draw(graphics,
                    effect2, view, projection);
            }
            {
                // Binding vbUnit here replaces the sphere buffer that the child Draw left on
                // stream 0.
                graphics.GraphicsDevice.Vertices[0].SetSource(vbUnit, 0, VertexPositionColor.SizeInBytes);

                effect2.Begin();
                foreach (EffectPass pass in effect2.CurrentTechnique.Passes) {
                    pass.Begin();

                    // Six line primitives use all twelve vertices.
                    graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineList, 0, 6);

                    pass.End();
                }
                effect2.End();
            }

            // A value of 0 or less shows no ring, 1 shows the yellow outer ring, and 2 or more
            // also adds the blue inner ring.
            if (射程表示 >= 1)
            {
                graphics.GraphicsDevice.Vertices[0].SetSource(vb射程1, 0, VertexPositionColor.SizeInBytes);

                effect.Begin();
                foreach (EffectPass pass in effect.CurrentTechnique.Passes) {
                    pass.Begin();

                    // The 32 strip segments use all 33 ring vertices.
                    graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineStrip, 0, 32);

                    pass.End();
                }
                effect.End();
            }

            if (射程表示 >= 2) {
                graphics.GraphicsDevice.Vertices[0].SetSource(vb射程2, 0, VertexPositionColor.SizeInBytes);

                effect.Begin();
                foreach (EffectPass pass in effect.CurrentTechnique.Passes) {
                    pass.Begin();

                    graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineStrip, 0, 32);

                    pass.End();
                }
                effect.End();
            }
        }
    }
}
