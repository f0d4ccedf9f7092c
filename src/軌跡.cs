/*
 * Records a unit's path as a ring of 4096 colored vertices indexed by GameCount and draws its most
 * recent part as lines. 設定 stores one position per call and uploads the whole array. A separate
 * two-vertex buffer holds the last slot and slot 0, so the line across the wrap point can be
 * drawn. Initialize must run first to create the buffers, 初期化 collapses the whole trail onto one
 * point, and Draw needs an effect with a WorldViewProj parameter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExClientSizeChanged
{
    class 軌跡
    {
        /// <summary>
        /// Affects only vertices written after it is set.
        /// </summary>
        public Color col軌跡
        {
            set { this.m_col軌跡 = value; }
        }

        VertexDeclaration decl = null;

        VertexBuffer vb軌跡;
        VertexPositionColor[] vpc軌跡 = null;
        VertexBuffer vb接続;
        VertexPositionColor[] vpc接続 = null;

        Color m_col軌跡 = Color.Red;
        int vb軌跡size = 1024 * 4;

        public 軌跡() {}

        public void Initialize(GraphicsDeviceManager graphics)
        {
            decl = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionColor.VertexElements);

            vb軌跡 = new VertexBuffer(graphics.GraphicsDevice, typeof(VertexPositionColor), vb軌跡size, BufferUsage.None);
            vpc軌跡 = new VertexPositionColor[vb軌跡size];

            vb接続 = new VertexBuffer(graphics.GraphicsDevice, typeof(VertexPositionColor), 2, BufferUsage.None);
            vpc接続 = new VertexPositionColor[2];
        }

        public void 設定(Vector3 pos, int GameCount)
        {
            // GameCount must not be negative, since % would then give a negative index.
            int i = GameCount % vb軌跡size;

            vpc軌跡[i].Position = pos;
            vpc軌跡[i].Color = m_col軌跡;
            vb軌跡.SetData(vpc軌跡);

            // Slot 4095 and slot 0 are copied into the bridge buffer as they are written.
            if (i == (vb軌跡size - 1))
            {
                vpc接続[0].Position = pos;
                vpc接続[0].Color = m_col軌跡;
                vb接続.SetData(vpc接続);
            }

            if (i == 0)
            {
                vpc接続[1].Position = pos;
                vpc接続[1].Color = m_col軌跡;
                vb接続.SetData(vpc接続);
            }

        }

        public void 初期化(Vector3 pos)
        {
            // Before Initialize the buffers are null, and the call does nothing.
            if (null == vb軌跡)
            {
                return;
            }

            for (int c = 0; c < vpc軌跡.Length; c++)
            {
                vpc軌跡[c].Position = pos;
                vpc軌跡[c].Color = m_col軌跡;
            }
            vb軌跡.SetData(vpc軌跡);

            vpc接続[0].Position = pos;
            vpc接続[0].Color = m_col軌跡;
            vpc接続[1].Position = pos;
            vpc接続[1].Color = m_col軌跡;
            vb接続.SetData(vpc接続);

        }

        public void Draw(GraphicsDeviceManager graphics, Effect effect, Matrix view, Matrix projection, int GameCount, int 軌跡長)
        {
            // Positions are stored in world space, so only view and projection are applied.
            effect.Parameters["WorldViewProj"].SetValue(view * projection);

            graphics.GraphicsDevice.VertexDeclaration = this.decl;

            int startVertex = 0;
            int primitiveCount = 0;

            int i = GameCount % vb軌跡size;

            graphics.GraphicsDevice.Vertices[0].SetSource(vb軌跡, 0, VertexPositionColor.SizeInBytes);

            // Unwrapped case: with i 100 and 軌跡長 30, this draws 30 segments over vertices 69 to
            // 99.
            if (i > 軌跡長)
            {
                startVertex = i - (軌跡長 + 1);
                primitiveCount = 軌跡長;
            }
            else
            {
                // Wrapped case: with i 10 and 軌跡長 30, this first draws 20 segments over vertices
                // 4075 to 4095, then 9 over 0 to 9, then the bridge line, 30 in all.
                startVertex = vb軌跡size - 1 - (軌跡長 - i);
                primitiveCount = 軌跡長 - i;

                if (primitiveCount > 0)
                {
                    effect.Begin();

                    foreach (EffectPass e in effect.CurrentTechnique.Passes)
                    {
                        e.Begin();

                        graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineStrip, startVertex, primitiveCount);

                        e.End();
                    }

                    effect.End();
                }

                startVertex = 0;
                // With i 0 or 1 this count is not positive, and the head part is skipped.
                primitiveCount = i - 1;
            }

            if (primitiveCount > 0)
            {
                effect.Begin();

                foreach (EffectPass e in effect.CurrentTechnique.Passes)
                {
                    e.Begin();

                    graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineStrip, startVertex, primitiveCount);

                    e.End();
                }

                effect.End();
            }

            // Same condition as the wrapped case; draws one line from slot 4095 to slot 0.
            if (i <= 軌跡長)
            {
                graphics.GraphicsDevice.Vertices[0].SetSource(vb接続, 0, VertexPositionColor.SizeInBytes);

                effect.Begin();

                foreach (EffectPass e in effect.CurrentTechnique.Passes)
                {
                    e.Begin();

                    graphics.GraphicsDevice.DrawPrimitives(PrimitiveType.LineList, 0, 1);

                    e.End();
                }

                effect.End();
            }

        }
    }
}
