using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExClientSizeChanged.Tests
{
    /// <summary>
    /// Game1 run by Game.Run on a thread of its own, as the program runs it, one step at a time:
    /// before each step the game waits until Step lets it go. Keys are held in the stand-in
    /// keyboard; results are read from the title and from what the stand-in was asked to draw and
    /// play.
    /// </summary>
    sealed class 対局 : IDisposable
    {
        internal Game1 Game;
        internal bool Ended;
        readonly Thread thread;
        readonly SemaphoreSlim 進め = new SemaphoreSlim(0), 待機 = new SemaphoreSlim(0);
        Action 前;
        Exception error;

        internal 対局()
        {
            Keyboard.Held.Clear();
            GamePad.One = new GamePadState();
            GamePad.LeftMotor = GamePad.RightMotor = 0f;
            thread = new Thread(() =>
            {
                try
                {
                    using (Game = new Game1())
                    {
                        Game.IsFixedTimeStep = false;
                        Game.BeforeStep = n =>
                        {
                            待機.Release();
                            進め.Wait();
                            if (前 != null) { 前(); 前 = null; }
                        };
                        Game.Run();
                    }
                }
                catch (Exception e) { error = e; }
                Ended = true;
                待機.Release();
            });
            thread.Start();
            Wait();
        }

        /// <summary>Runs frames; 前 runs on the game's thread before the first.</summary>
        internal void Step(int frames = 1, Action 前 = null)
        {
            this.前 = 前;
            for (int i = 0; i < frames && !Ended; i++)
            {
                進め.Release();
                Wait();
            }
        }

        void Wait()
        {
            Assert.True(待機.Wait(TimeSpan.FromMinutes(1)), "the game did not step");
            if (error != null) { throw new InvalidOperationException("Game.Run threw", error); }
        }

        internal void Hold(int frames, params Keys[] keys)
        {
            Keyboard.Held.UnionWith(keys);
            Step(frames);
            Keyboard.Held.ExceptWith(keys);
        }

        /// <summary>One frame held, one frame released.</summary>
        internal void Tap(Keys key)
        {
            Hold(1, key);
            Step();
        }

        /// <summary>The title after 8 frames, the time it takes to be refreshed.</summary>
        internal string 表題()
        {
            Step(8);
            return Game.Window.Title;
        }

        /// <summary>Count, A, B or ゲームレベル as the title shows it.</summary>
        internal int 値(string name)
        {
            return int.Parse(Regex.Match(表題(), " " + name + @":?\s*(\d+)").Groups[1].Value);
        }

        internal GraphicsDevice Device { get { return Game.graphicsManager.GraphicsDevice; } }

        /// <summary>The pictures drawn in the last frame.</summary>
        internal string[] 絵 { get { return Device.Sprites.Select(t => t.Name).ToArray(); } }

        internal System.Collections.Generic.List<string> 音 { get { return Get<AudioEngine>("audioEngine").PlayedCues; } }

        ContentManager Content { get { return Get<ContentManager>("content"); } }

        /// <summary>The effect a model was last drawn with.</summary>
        internal BasicEffect 描画(string model)
        {
            return (BasicEffect)Content.Load<Model>("Content\\" + model).Meshes[0].Effects[0];
        }

        internal object 値(string effect, string parameter)
        {
            return Content.Load<Effect>("Content\\" + effect).Parameters[parameter].Value;
        }

        // Game1's private fields, by reflection, only to set up a case or read what nothing shows.
        static FieldInfo Field(string name)
        {
            return typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        internal T Get<T>(string name) { return (T)Field(name).GetValue(Game); }

        internal void Set(string name, object value)
        {
            FieldInfo f = Field(name);
            f.SetValue(Game, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, (string)value) : value);
        }

        internal unitModel A { get { return Get<unitModel>("unitA"); } }
        internal unitModel B { get { return Get<unitModel>("unitB"); } }

        /// <summary>unitA at the origin facing +Z, unitB 10 ahead of it facing away: A hits B.</summary>
        internal void 狙わせる()
        {
            A.初期化(Vector3.Zero, 0f);
            B.初期化(new Vector3(0f, 0f, 10f), 0f);
        }

        /// <summary>Wins the running round with one hit.</summary>
        internal void 勝つ()
        {
            狙わせる();
            B.HP = 1;
            Step();
        }

        public void Dispose()
        {
            if (!Ended)
            {
                Game.Exit();
                Step();
            }
            thread.Join();
        }
    }

    static class 行列
    {
        internal static Vector3 前(Matrix m) { return new Vector3(m.M31, m.M32, m.M33); }
        internal static Vector3 位置(Matrix m) { return new Vector3(m.M41, m.M42, m.M43); }

        internal static float 角度(Vector3 a, Vector3 b)
        {
            a.Normalize();
            b.Normalize();
            return MathHelper.ToDegrees((float)Math.Acos(Math.Min(1f, a.X * b.X + a.Y * b.Y + a.Z * b.Z)));
        }
    }
}
