/*
 * Builds a six-colored cube as GPU vertex and index buffers, then draws it either once at the
 * inherited position or as a cubic grid of copies. Initialize must run first, because it creates
 * the vertex declaration and both buffers that the draw methods bind to the device. Both draw
 * methods multiply 単位行列, a translation and the caller's world, view and projection matrices into
 * the effect's WorldViewProj parameter. They then draw 12 indexed triangles in each effect pass.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExClientSizeChanged
{
    internal class Box : 基本Model
    {
        /// <summary>
        /// Describes position-plus-color vertices to the device and is bound before every draw.
        /// </summary>
        private VertexDeclaration cubeVertexDeclaration;
        /// <summary>
        /// Holds four vertices per face so each face keeps its own color; faces share corner
        /// positions but not vertices.
        /// </summary>
        private VertexPositionColor[] cubeVertices;
        private short[] cubeIndices;
        private VertexBuffer vertexBuffer;
        private IndexBuffer indexBuffer;

        public Box()
        {
        }

        /// <summary>
        /// size is the half-edge length: corners sit at plus or minus size on each axis, so size 1
        /// gives a cube with edges of 2.
        /// </summary>
        public void Initialize(GraphicsDeviceManager graphics, float size)
        {
            /* 初期化 */
            this.cubeVertexDeclaration = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionColor.VertexElements);
            // 6 faces times 4 corners gives 24 vertices; indices 0-3 form the red face, 4-7 the
            // orange one, and so on in blocks of four.
            this.cubeVertices = new VertexPositionColor[24];
            Vector3 v0 = new Vector3(-size, size, size);
            Vector3 v1 = new Vector3(-size, -size, size);
            Vector3 v2 = new Vector3(size, size, size);
            Vector3 v3 = new Vector3(size, -size, size);
            Vector3 v4 = new Vector3(-size, size, -size);
            Vector3 v5 = new Vector3(size, size, -size);
            Vector3 v6 = new Vector3(-size, -size, -size);
            Vector3 v7 = new Vector3(size, -size, -size);

            this.cubeVertices[0] = new VertexPositionColor(v0, Color.Red);
            this.cubeVertices[1] = new VertexPositionColor(v1, Color.Red);
            this.cubeVertices[2] = new VertexPositionColor(v2, Color.Red);
            this.cubeVertices[3] = new VertexPositionColor(v3, Color.Red);
            this.cubeVertices[4] = new VertexPositionColor(v4, Color.Orange);
            this.cubeVertices[5] = new VertexPositionColor(v5, Color.Orange);
            this.cubeVertices[6] = new VertexPositionColor(v6, Color.Orange);
            this.cubeVertices[7] = new VertexPositionColor(v7, Color.Orange);
            this.cubeVertices[8] = new VertexPositionColor(v0, Color.Yellow);
            this.cubeVertices[9] = new VertexPositionColor(v5, Color.Yellow);
            this.cubeVertices[10] = new VertexPositionColor(v4, Color.Yellow);
            this.cubeVertices[11] = new VertexPositionColor(v2, Color.Yellow);
            this.cubeVertices[12] = new VertexPositionColor(v1, Color.Purple);
            this.cubeVertices[13] = new VertexPositionColor(v6, Color.Purple);
            this.cubeVertices[14] = new VertexPositionColor(v7, Color.Purple);
            this.cubeVertices[15] = new VertexPositionColor(v3, Color.Purple);
            this.cubeVertices[16] = new VertexPositionColor(v0, Color.Blue);
            this.cubeVertices[17] = new VertexPositionColor(v6, Color.Blue);
            this.cubeVertices[18] = new VertexPositionColor(v1, Color.Blue);
            this.cubeVertices[19] = new VertexPositionColor(v4, Color.Blue);
            this.cubeVertices[20] = new VertexPositionColor(v2, Color.Green);
            this.cubeVertices[21] = new VertexPositionColor(v3, Color.Green);
            this.cubeVertices[22] = new VertexPositionColor(v7, Color.Green);
            this.cubeVertices[23] = new VertexPositionColor(v5, Color.Green);

            // Two triangles per face, each using only that face's four vertices, give 36 indices
            // and 12 triangles.
            this.cubeIndices = new short[]
			{
				0,1,2,
				1,3,2,
				4,5,6,
				6,5,7,
				8,9,10,
				8,11,9,
				12,13,14,
				12,14,15,
				16,17,18,
				19,17,16,
				20,21,22,
				23,20,22
			};

            // The byte size is the vertex count times the stride: 24 times
            // VertexPositionColor.SizeInBytes.
            this.vertexBuffer = new VertexBuffer(graphics.GraphicsDevice, cubeVertices.Length * VertexPositionColor.SizeInBytes, BufferUsage.None);
            this.vertexBuffer.SetData<VertexPositionColor>(this.cubeVertices);
            // 36 sixteen-bit indices take 72 bytes, and the element size must match the short
            // array.
            this.indexBuffer = new IndexBuffer(graphics.GraphicsDevice, cubeIndices.Length * sizeof(short), BufferUsage.None, IndexElementSize.SixteenBits);
            this.indexBuffer.SetData<short>(this.cubeIndices);
        }

        public void Draw(GraphicsDeviceManager graphics, Effect effect, Matrix world, Matrix view, Matrix projection)
        {
            // pos and 単位行列 come from 基本Model; the cube is moved to pos before the caller's world
            // transform applies.
            Matrix wvp = 単位行列 * Matrix.CreateTranslation(pos) * world;
            effect.Parameters["WorldViewProj"].SetValue(wvp * view * projection); // 3DCGを画面に投影するための座標変換行列を渡す。
            // Clockwise-wound triangles are discarded, so a face shows only when its index order
            // appears counterclockwise on screen.
            graphics.GraphicsDevice.RenderState.CullMode = CullMode.CullClockwiseFace;
            graphics.GraphicsDevice.VertexDeclaration = cubeVertexDeclaration;
            graphics.GraphicsDevice.Indices = indexBuffer;
            // Stream 0 reads from offset 0 with a stride of one vertex.
            graphics.GraphicsDevice.Vertices[0].SetSource(vertexBuffer, 0, VertexPositionColor.SizeInBytes);
            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                // 三角形を描く
                graphics.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, cubeVertices.Length, 0, 12);
                pass.End();
            }
            effect.End();
        }

        public void Drawグリッド(GraphicsDeviceManager graphics, Effect effect, Matrix world, Matrix view, Matrix projection, int size, float グリッド間隔)
        {
            graphics.GraphicsDevice.RenderState.CullMode = CullMode.CullClockwiseFace;
            graphics.GraphicsDevice.VertexDeclaration = cubeVertexDeclaration;
            graphics.GraphicsDevice.Indices = indexBuffer;
            graphics.GraphicsDevice.Vertices[0].SetSource(vertexBuffer, 0, VertexPositionColor.SizeInBytes);

			Matrix wvp;
			Vector3 pos;

			// half centers the grid on the origin: with size 3 and spacing 2, half is 2, so each
			// axis gets -2, 0 and 2.
			float half = グリッド間隔 * ((size - 1) * 0.5f);
			// Draws size cubed cubes; a size of 0 or less draws nothing, though the device state
			// is still set.
			for (int x = 0; x < size; x++) {
				for (int y = 0; y < size; y++) {
					for (int z = 0; z < size; z++) {
						// This local pos hides the inherited one, so the grid ignores the model's
						// own position.
						pos =  new Vector3(グリッド間隔 * x - half, グリッド間隔 * y - half, グリッド間隔 * z - half);
						wvp = 単位行列 * Matrix.CreateTranslation(pos) * world;
						effect.Parameters["WorldViewProj"].SetValue(wvp * view * projection); // 3DCGを画面に投影するための座標変換行列を渡す。
						// WorldViewProj is set before Begin for each cube, so every copy starts
						// its passes with its own matrix.
						effect.Begin();
						foreach (EffectPass pass in effect.CurrentTechnique.Passes)
						{
							pass.Begin();
							// 三角形を描く
							graphics.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, cubeVertices.Length, 0, 12);
							pass.End();
						}
						effect.End();
					}
				}
			}
        }
    }
}
