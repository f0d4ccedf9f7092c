// Stand-in for XNA Game Studio 3.x, the game loop and its window: written from the game's calls
// only. Run opens the window, a System.Windows.Forms Form, creates the device with the client size
// as viewport, calls Initialize, then Update and Draw 60 times a second (as fast as it can when
// IsFixedTimeStep is false) until Exit() or the window is closed, then UnloadContent.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One }

    public class GameTime { }

    /// <summary>The game adds no services, so none is found.</summary>
    public class GameServiceContainer : IServiceProvider
    {
        public object GetService(Type serviceType) { return null; }
    }

    /// <summary>The window's key events fill Keyboard's keys held down.</summary>
    class GameForm : Form
    {
        protected override bool IsInputKey(System.Windows.Forms.Keys keyData) { return true; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Keyboard.Held.Add((Input.Keys)e.KeyCode);
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            Keyboard.Held.Remove((Input.Keys)e.KeyCode);
            base.OnKeyUp(e);
        }
    }

    public class GameWindow
    {
        internal readonly Form Form = new GameForm
        {
            ClientSize = new Size(800, 600),
            FormBorderStyle = FormBorderStyle.FixedSingle,
        };

        public string Title
        {
            get { return Form.Text; }
            set { Form.Text = value; }
        }

        public bool AllowUserResizing
        {
            get { return Form.FormBorderStyle == FormBorderStyle.Sizable; }
            set { Form.FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }

        public event EventHandler ClientSizeChanged;

        internal void OnClientSizeChanged()
        {
            if (ClientSizeChanged != null) { ClientSizeChanged(this, EventArgs.Empty); }
        }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game) { game.graphicsManager = this; }

        public GraphicsDevice GraphicsDevice { get; private set; }

        internal void CreateDevice(Size clientSize) { GraphicsDevice = new GraphicsDevice(clientSize); }
    }

    public class Game : IDisposable
    {
        readonly GameServiceContainer services = new GameServiceContainer();
        readonly GameWindow window = new GameWindow();
        internal GraphicsDeviceManager graphicsManager;
        bool exiting;

        /// <summary>For tests: called before each step with its number, to hold keys or Exit.</summary>
        internal Action<int> BeforeStep;

        public Game()
        {
            IsFixedTimeStep = true;
            window.Form.FormClosed += delegate { exiting = true; };
            window.Form.ClientSizeChanged += delegate
            {
                // Raised only once the device exists, with its viewport at the new size.
                if (graphicsManager == null || graphicsManager.GraphicsDevice == null) { return; }
                graphicsManager.GraphicsDevice.Viewport = new Viewport(window.Form.ClientSize);
                window.OnClientSizeChanged();
            };
        }

        public GameServiceContainer Services { get { return services; } }
        public GameWindow Window { get { return window; } }
        public bool IsFixedTimeStep { get; set; }
        public bool IsMouseVisible { get; set; }

        public void Run()
        {
            graphicsManager.CreateDevice(window.Form.ClientSize);
            window.Form.Show();
            Initialize();

            GameTime gameTime = new GameTime();
            Stopwatch clock = Stopwatch.StartNew();
            for (int step = 0; ; step++)
            {
                Application.DoEvents();
                if (exiting) { break; }
                if (BeforeStep != null) { BeforeStep(step); }
                if (exiting) { break; }

                Update(gameTime);
                Draw(gameTime);

                int wait = (int)((step + 1) * 1000L / 60 - clock.ElapsedMilliseconds);
                if (IsFixedTimeStep && wait > 0) { Thread.Sleep(wait); }
            }
            UnloadContent();
        }

        public void Exit() { exiting = true; }

        public void Dispose() { window.Form.Dispose(); }

#pragma warning disable 618
        protected virtual void Initialize()
        {
            LoadGraphicsContent(true);
            LoadContent();
        }
#pragma warning restore 618

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }

        [Obsolete("LoadContent")]
        protected virtual void LoadGraphicsContent(bool loadAllContent) { }

        [Obsolete("UnloadContent")]
        protected virtual void UnloadGraphicsContent(bool unloadAllContent) { }

        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }
    }
}
