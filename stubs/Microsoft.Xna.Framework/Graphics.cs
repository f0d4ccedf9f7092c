// Stand-in for XNA Game Studio 3.x, the renderer: written from the game's calls only, it draws
// nothing. For tests it keeps what the game asks for: the draws asked of the device in the current
// frame (Clear starts a frame), the last value set on each effect parameter, the data set on each
// vertex buffer, and the textures drawn by SpriteBatch in the frame.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        readonly byte r, g, b, a;

        public Color(byte r, byte g, byte b) : this(r, g, b, 255) { }

        /// <summary>Components from 0 to 1, clamped.</summary>
        public Color(Vector4 vector)
            : this(ToByte(vector.X), ToByte(vector.Y), ToByte(vector.Z), ToByte(vector.W)) { }

        Color(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        static byte ToByte(float value) { return (byte)Math.Round(MathHelper.Clamp(value, 0f, 1f) * 255f); }

        static Color Named(System.Drawing.Color c) { return new Color(c.R, c.G, c.B, c.A); }

        public byte R { get { return r; } }
        public byte G { get { return g; } }
        public byte B { get { return b; } }
        public byte A { get { return a; } }

        public static Color Red { get { return Named(System.Drawing.Color.Red); } }
        public static Color Orange { get { return Named(System.Drawing.Color.Orange); } }
        public static Color Yellow { get { return Named(System.Drawing.Color.Yellow); } }
        public static Color Purple { get { return Named(System.Drawing.Color.Purple); } }
        public static Color Blue { get { return Named(System.Drawing.Color.Blue); } }
        public static Color Green { get { return Named(System.Drawing.Color.Green); } }
        public static Color DarkSlateBlue { get { return Named(System.Drawing.Color.DarkSlateBlue); } }
        public static Color CornflowerBlue { get { return Named(System.Drawing.Color.CornflowerBlue); } }
        public static Color White { get { return Named(System.Drawing.Color.White); } }
    }

    public enum CullMode { None, CullClockwiseFace, CullCounterClockwiseFace }
    public enum Blend { SourceAlpha, InverseSourceAlpha }
    public enum BufferUsage { None, WriteOnly }
    public enum IndexElementSize { SixteenBits }
    public enum PrimitiveType { TriangleList, LineStrip, LineList }
    public enum SpriteBlendMode { AlphaBlend }
    public enum SpriteSortMode { BackToFront }
    public enum SaveStateMode { SaveState }

    public struct Viewport
    {
        internal Viewport(System.Drawing.Size size) : this() { Width = size.Width; Height = size.Height; }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class RenderState
    {
        public CullMode CullMode { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
    }

    public class GraphicsDevice
    {
        internal struct DrawCall
        {
            public PrimitiveType Type;
            public int Start, Count;
            public VertexBuffer Source;
        }

        internal readonly List<DrawCall> Draws = new List<DrawCall>();
        internal readonly List<Texture2D> Sprites = new List<Texture2D>();

        internal GraphicsDevice(System.Drawing.Size clientSize)
        {
            Viewport = new Viewport(clientSize);
            RenderState = new RenderState();
            Vertices = new[] { new VertexStream() };
        }

        public Viewport Viewport { get; internal set; }
        public RenderState RenderState { get; private set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public VertexStream[] Vertices { get; private set; }

        /// <summary>
        /// The colour is ignored: where XNA fills the render target, this stub only empties the
        /// draws and sprites kept for the frame.
        /// </summary>
        public void Clear(Color color)
        {
            Draws.Clear();
            Sprites.Clear();
        }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
            Draws.Add(new DrawCall { Type = primitiveType, Start = startVertex, Count = primitiveCount, Source = Vertices[0].Source });
        }

        /// <summary>
        /// Empty in this stub: XNA draws the indexed primitives, but here nothing is drawn or
        /// recorded, so Draws never lists them.
        /// </summary>
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount) { }
    }

    public class VertexStream
    {
        internal VertexBuffer Source;

        public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride) { Source = vertexBuffer; }
    }

    public struct VertexElement { }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { }
    }

    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;

        public VertexPositionColor(Vector3 position, Color color) { Position = position; Color = color; }

        public static readonly VertexElement[] VertexElements = new VertexElement[2];
        public const int SizeInBytes = 16;
    }

    public class VertexBuffer
    {
        internal readonly int SizeInBytes;
        internal Array Data;

        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage) { SizeInBytes = sizeInBytes; }

        public VertexBuffer(GraphicsDevice graphicsDevice, Type vertexType, int elementCount, BufferUsage usage)
            : this(graphicsDevice, elementCount * Marshal.SizeOf(vertexType), usage) { }

        public void SetData<T>(T[] data) where T : struct { Data = (T[])data.Clone(); }
    }

    public class IndexBuffer
    {
        public IndexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage, IndexElementSize elementSize) { }

        public void SetData<T>(T[] data) where T : struct { }
    }

    /// <summary>Items by name, made on first use.</summary>
    public class NamedCollection<T> where T : new()
    {
        readonly Dictionary<string, T> items = new Dictionary<string, T>();

        public T this[string name]
        {
            get
            {
                T item;
                if (!items.TryGetValue(name, out item)) { items[name] = item = new T(); }
                return item;
            }
        }
    }

    public class EffectParameter
    {
        internal object Value;

        public void SetValue(Matrix value) { Value = value; }
        public void SetValue(float value) { Value = value; }
    }

    public class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public class EffectTechnique
    {
        public EffectTechnique() { Passes = new[] { new EffectPass() }; }

        public EffectPass[] Passes { get; private set; }
    }

    public class Effect
    {
        internal Effect()
        {
            Parameters = new NamedCollection<EffectParameter>();
            Techniques = new NamedCollection<EffectTechnique>();
            CurrentTechnique = new EffectTechnique();
        }

        public NamedCollection<EffectParameter> Parameters { get; private set; }
        public NamedCollection<EffectTechnique> Techniques { get; private set; }
        public EffectTechnique CurrentTechnique { get; set; }

        public void Begin() { }
        public void End() { }
    }

    public class BasicEffect : Effect
    {
        public void EnableDefaultLighting() { }

        public Vector3 AmbientLightColor { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Matrix World { get; set; }
    }

    public class ModelBone
    {
        /// <summary>
        /// Always the identity and read-only in this stub, whereas in XNA each bone has its own
        /// settable transform loaded with the model.
        /// </summary>
        public Matrix Transform { get { return Matrix.Identity; } }
    }

    public class ModelMesh
    {
        internal ModelMesh()
        {
            Effects = new Effect[] { new BasicEffect() };
            ParentBone = new ModelBone();
        }

        public Effect[] Effects { get; private set; }
        public ModelBone ParentBone { get; private set; }

        /// <summary>
        /// Does nothing here, while XNA draws the mesh with its effects.
        /// </summary>
        public void Draw() { }
    }

    /// <summary>Only ContentManager makes one: a loaded model has one mesh.</summary>
    public class Model
    {
        internal Model(ModelMesh mesh) { Meshes = new[] { mesh }; }

        public ModelMesh[] Meshes { get; private set; }
    }

    public class Texture2D
    {
        internal readonly string Name;

        internal Texture2D(string name) { Name = name; }
    }

    public class SpriteBatch
    {
        readonly GraphicsDevice device;

        public SpriteBatch(GraphicsDevice graphicsDevice) { device = graphicsDevice; }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { }

        /// <summary>
        /// Only the texture is kept: position and colour are ignored, and nothing is drawn as XNA's
        /// SpriteBatch would.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Color color) { device.Sprites.Add(texture); }

        public void End() { }
    }
}
