/*
 * Runs the whole game once per fact through a 対局 held in a using block, so the game is disposed
 * even when an assert fails, and judges it by what the stub framework records: the window title,
 * p.絵 and p.音, effect matrices and parameters, the device's draws, the audio category's volume and
 * the pad motors. Between steps a test taps or holds keys, sets the pad, changes fields of p.A and
 * p.B, or zeroes an effect's World so that a non-zero value afterwards shows the object was drawn
 * in that step. The audio and log tests move or write files under StorageContainer.TitleLocation
 * and restore or delete them when done.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace ExClientSizeChanged.Tests
{
    /// <summary>One test a job of ../shared/jobs.md, each through Game.Run.</summary>
    public class JobTests
    {
        [Fact]
        public void 起動_読み込んでポーズで待つ()
        {
            using (var p = new 対局())
            {
                p.Step();
                // The title after the first step, with no input yet: Count 0, level 1 and both HP
                // at 100.
                Assert.Equal("◆◇◇◇◇◇◇◇0.16 Count:     0 A:100 B:100 ゲームレベル   1", p.Game.Window.Title);
                Assert.True(p.Game.Window.AllowUserResizing);
                Assert.Equal(new[] { "pause" }, p.絵);
                // A zero View would mean unitB's effect never got a camera; even while paused, the
                // first step sets it.
                Assert.NotEqual(new Matrix(), p.描画("unitB").View);
            }
        }

        [Fact]
        public void ポーズとヘルプ()
        {
            using (var p = new 対局())
            {
                Assert.Equal(0, p.値("Count"));
                p.Tap(Keys.Insert);
                int c = p.値("Count");
                Assert.True(p.値("Count") > c);
                Assert.Empty(p.絵);

                p.Tap(Keys.F1);
                Assert.Equal(new[] { "help_key" }, p.絵);
                c = p.値("Count");
                // With the help shown, two reads of Count agree, so counting is held; after the
                // second F1 it rises again.
                Assert.Equal(c, p.値("Count"));

                p.Tap(Keys.F1);
                Assert.Empty(p.絵);
                Assert.True(p.値("Count") > c);

                p.Tap(Keys.Insert);
                Assert.Equal(new[] { "pause" }, p.絵);
            }
        }

        [Fact]
        public void unitAを飛ばす()
        {
            using (var p = new 対局())
            {
                p.Tap(Keys.Insert);
                p.Hold(60, Keys.X);
                // Sixty steps of X take the title's speed from 0.16 to 0.50, and sixty of Z bring
                // it back to 0.16.
                Assert.StartsWith("◆◆◆◆◆◆◆◆0.50", p.表題());
                p.Hold(60, Keys.Z);
                Assert.StartsWith("◆◇◇◇◇◇◇◇0.16", p.表題());

                Matrix w0 = p.描画("a_unitA").World;
                p.Step();
                Matrix w1 = p.描画("a_unitA").World;
                Vector3 進んだ = 行列.位置(w1) - 行列.位置(w0);
                // One step moves a_unitA by its speed, 0.16, along the forward axis it had before
                // the step (angle 0 to one decimal).
                Assert.Equal(0.16f, 進んだ.Length(), 4);
                Assert.Equal(0f, 行列.角度(進んだ, 行列.前(w0)), 1);

                p.Hold(1, Keys.NumPad8);
                // One step of NumPad8 tilts the forward axis by 1.1, as 行列.角度 measures it, to two
                // decimals.
                Assert.Equal(1.1f, 行列.角度(行列.前(w1), 行列.前(p.描画("a_unitA").World)), 2);
            }
        }

        /// <summary>
        /// The angle between unitB's forward axis and the line from unitB to unitA; smaller means
        /// unitB points more nearly at unitA.
        /// </summary>
        static float unitAへの角度(対局 p)
        {
            Matrix b = p.描画("unitB").World;
            return 行列.角度(行列.前(b), 行列.位置(p.描画("a_unitA").World) - 行列.位置(b));
        }

        [Fact]
        public void unitBの飛行_入門は追いAIは中心へ戻る()
        {
            using (var p = new 対局())
            {
                p.Tap(Keys.Insert);
                p.B.初期化(new Vector3(-100f, 0f, 0f), 0f);
                p.Step();
                float 前の角度 = unitAへの角度(p);
                p.Step(10);
                // Starting 100 away on the X axis, ten steps must cut that angle by more than 4,
                // so unitB turns toward unitA.
                Assert.True(unitAへの角度(p) < 前の角度 - 4f);

                p.Set("ゲームレベル", 16);
                p.勝つ();
                p.Hold(1, Keys.Enter);
                // A win at level 16 followed by Enter moves the level to 17.
                Assert.Equal(17, p.値("ゲームレベル"));

                // Beyond 250 from the centre, with unitA straight ahead: AI機動 turns it to the centre.
                p.B.初期化(new Vector3(300f, 0f, 0f), 0f);
                p.A.初期化(new Vector3(300f, 0f, 200f), (float)Math.PI);
                p.Step(5);
                // Row 3 of a World is the local Z axis, so M31 is its X part; starting at x = 300,
                // a value below -0.01 means unitB now heads partly toward -X.
                Assert.True(p.描画("unitB").World.M31 < -0.01f);
            }
        }

        [Fact]
        public void 戦闘_命中でHPが減り敗北が先に判定される()
        {
            using (var p = new 対局())
            {
                p.Tap(Keys.Insert);
                p.狙わせる();
                // Zeroing beamA's World first lets the check after the step show that the beam was
                // drawn again in that step.
                p.描画("beamA").World = new Matrix();
                p.Step();
                Assert.Equal(99, p.B.HP);
                Assert.Equal(100, p.A.HP);
                Assert.Equal(new[] { "cursor2" }, p.音);
                Assert.NotEqual(new Matrix(), p.描画("beamA").World);
                // AC is placed exactly at unitB's position.
                Assert.Equal(p.B.pos, 行列.位置(p.描画("AC").World));
                // 射程表示 2: both range rings of the unit sphere.
                Assert.Equal(2, p.Device.Draws.Count(d => d.Source.SizeInBytes == 33 * VertexPositionColor.SizeInBytes));

                p.A.初期化(Vector3.Zero, 0f);
                p.B.初期化(new Vector3(0f, 0f, 10f), (float)Math.PI);
                p.A.HP = 1;
                p.B.HP = 1;
                // With both at 1 HP and facing each other 10 apart, one step must show "loss1",
                // not a win, the level stays 1, and "pattern03" is the last cue played.
                p.Step();
                Assert.Equal(new[] { "loss1" }, p.絵);
                Assert.Contains("cursor3", p.音);
                Assert.Equal("pattern03", p.音.Last());
                Assert.Equal(1, p.値("ゲームレベル"));
            }
        }

        [Fact]
        public void 勝利でレベルが上がり次の試合とエンディング()
        {
            using (var p = new 対局())
            {
                p.Tap(Keys.Insert);
                p.勝つ();
                Assert.Equal(new[] { "win1" }, p.絵);
                Assert.Equal("bigshot1", p.音.Last());
                Assert.Equal(2, p.値("ゲームレベル"));

                p.Hold(1, Keys.Enter);
                // After the first win and Enter, unitB's top speed at level 2 is 0.55 and both HP
                // are back at 100.
                Assert.Equal(0.55f, p.B.最高速度, 4);
                string 表題 = p.表題();
                Assert.Contains(" A:100 B:100 ", 表題);
                // Count must be below 17 right after Enter, so it does not carry over from the won
                // match.
                Assert.True(p.値("Count") < 17);

                p.Set("ゲームレベル", 28);
                p.Set("ゲームパターン", "AI高速");
                p.勝つ();
                // At level 28 with pattern AI高速, a win shows "ending" and plays "toujyo" last.
                Assert.Equal(new[] { "ending" }, p.絵);
                Assert.Equal("toujyo", p.音.Last());
            }
        }

        /// <summary>
        /// The view maps world to camera space, so its inverse puts the camera in the world, and
        /// 行列.位置 takes the point from that.
        /// </summary>
        static Vector3 カメラ位置(対局 p) { return 行列.位置(Matrix.Invert(p.描画("unitB").View)); }

        static void 近い(Vector3 expected, Vector3 actual)
        {
            // Vectors count as equal within 1e-3; the failure message names the expected one.
            Assert.True((expected - actual).Length() < 1e-3f, expected.X + "," + expected.Y + "," + expected.Z);
        }

        [Fact]
        public void カメラ_ワールド表示と追尾表示()
        {
            using (var p = new 対局())
            {
                p.Step();
                Assert.Equal(20f, (カメラ位置(p) - p.A.pos).Length(), 3);
                p.Hold(1, Keys.PageUp);
                // In this view one step of PageUp shortens the distance from 20 to 19.375, that is
                // 20 × 31/32; Home sets it back to 20.
                Assert.Equal(19.375f, (カメラ位置(p) - p.A.pos).Length(), 3);
                p.Hold(1, Keys.Home);
                Assert.Equal(20f, (カメラ位置(p) - p.A.pos).Length(), 3);

                // The marker toward unitB, 4 from unitA.
                p.描画("unitS1_a").World = p.描画("unitS2").World = new Matrix();
                p.Step();
                Vector3 向き = p.B.pos - p.A.pos;
                向き.Normalize();
                // A World set by the game in the step has M44 non-zero, while a zeroed one has 0,
                // so this takes whichever marker was drawn.
                Matrix 印 = p.描画("unitS1_a").World.M44 != 0f ? p.描画("unitS1_a").World : p.描画("unitS2").World;
                // The marker sits 4 along the unit vector from unitA to unitB.
                近い(p.A.pos + 向き * 4f, 行列.位置(印));

                p.Tap(Keys.A);
                p.描画("a_unitA").World = new Matrix();
                p.Step();
                // After A, a_unitA is no longer drawn, so its zeroed World stays zero.
                Assert.Equal(new Matrix(), p.描画("a_unitA").World);

                p.Tap(Keys.Tab);
                Assert.Equal(10f, (float)p.値("ccc2", "g_Len"));
                // Tab gives g_Len 10 and puts the camera at (10, 0, 0).
                近い(new Vector3(10f, 0f, 0f), カメラ位置(p));
                p.Hold(1, Keys.PageUp);
                // Here PageUp lengthens the distance by 1/32 instead: 10 × 33/32 = 10.3125.
                Assert.Equal(10f * 33f / 32f, (float)p.値("ccc2", "g_Len"), 4);
                p.Hold(3, Keys.Right);
                float r = 10f * 33f / 32f, t = MathHelper.ToRadians(3f);
                // Three steps of Right turn the camera 1 degree each about the Y axis: with r =
                // 10.3125 and t = 3°, the camera is near (10.298, 0, 0.540).
                近い(new Vector3(r * (float)Math.Cos(t), 0f, r * (float)Math.Sin(t)), カメラ位置(p));
                p.Hold(1, Keys.Home);
                // Home zeroes the angle but keeps the distance r.
                近い(new Vector3(r, 0f, 0f), カメラ位置(p));
                Assert.NotEqual(new Matrix(), p.描画("a_unitA").World);
            }
        }

        [Fact]
        public void 音量は0から1の間で変わる()
        {
            using (var p = new 対局())
            {
                AudioCategory music = p.Get<AudioEngine>("audioEngine").GetCategory("Default");
                p.Hold(5, Keys.Add);
                // Five steps of Add give 0.85 and play "tenteki" once per step.
                Assert.Equal(0.85f, music.Volume, 4);
                Assert.Equal(Enumerable.Repeat("tenteki", 5), p.音);
                p.Hold(30, Keys.Add);
                Assert.Equal(1f, music.Volume);
                p.Hold(101, Keys.Subtract);
                // Exactly 1 after 30 more steps of Add, and exactly 0 after 101 of Subtract: the
                // volume stops at each end of 0..1.
                Assert.Equal(0f, music.Volume);
            }
        }

        [Fact]
        public void 音のファイルが無ければ音なしで動く()
        {
            // Moving Audio.xgs away makes the stub AudioEngine throw FileNotFoundException, so the
            // game must run with no audio engine; finally puts the file back for the other tests.
            string file = Path.Combine(StorageContainer.TitleLocation, "Content", "Audio", "Audio.xgs");
            File.Move(file, file + ".bak");
            try
            {
                using (var p = new 対局())
                {
                    p.Tap(Keys.Insert);
                    p.Hold(5, Keys.Add);
                    Assert.True(p.値("Count") > 0);
                    Assert.Null(p.Get<AudioEngine>("audioEngine"));
                }
            }
            finally { File.Move(file + ".bak", file); }
        }

        [Fact]
        public void Escapeで記録を追記して終わる()
        {
            string file = Path.Combine(StorageContainer.TitleLocation, "gamelog.txt");
            // One earlier line, written in the same default encoding the log is read with, shows
            // that Escape appends rather than overwrites.
            File.WriteAllText(file, "前回" + Environment.NewLine, Encoding.Default);
            using (var p = new 対局())
            {
                p.Tap(Keys.Insert);
                p.勝つ();
                p.Hold(1, Keys.Escape);
                Assert.True(p.Ended);
            }
            string[] lines = File.ReadAllLines(file, Encoding.Default);
            File.Delete(file);
            // After the old line come an empty line, one line not checked here, the header and one
            // record (level 1, mode 入門, any Count, unitA 100, unitB 0, ○): five lines in all.
            Assert.Equal("前回", lines[0]);
            Assert.Equal("", lines[1]);
            Assert.Equal("レベル モード   カウント  unitA  unitB  勝敗", lines[3]);
            Assert.Matches(@"^   1   入門    \s+\d+  100      0    ○$", lines[4]);
            Assert.Equal(5, lines.Length);
        }

        [Fact]
        public void 窓の大きさに合わせて投影を作り直す()
        {
            using (var p = new 対局())
            {
                p.Step();
                // The resize goes through the form's ClientSizeChanged, which in the stub Game
                // sets the viewport to the new size and raises Window.ClientSizeChanged.
                p.Step(1, () => p.Game.Window.Form.ClientSize = new Size(1000, 500));
                Matrix projection = p.描画("unitB").Projection;
                // For 1000 × 500 the aspect is 2, and a perspective matrix has M11 = M22 / aspect,
                // so the ratio is 2 only if the projection was rebuilt.
                Assert.Equal(2f, projection.M22 / projection.M11, 4);
            }
        }

        [Fact]
        public void ゲームパッドで操作し命中で振動する()
        {
            using (var p = new 対局())
            {
                // GamePad.One is static, so a pad set here stays connected for later tests in the
                // same process; with a pad, F1 shows "help_pad" instead of "help_key".
                GamePad.One = new GamePadState { IsConnected = true };
                p.Tap(Keys.F1);
                Assert.Equal(new[] { "help_pad" }, p.絵);
                p.Tap(Keys.F1);

                GamePad.One = new GamePadState { IsConnected = true, Buttons = new GamePadButtons { Start = ButtonState.Pressed } };
                p.Step();
                GamePad.One = new GamePadState { IsConnected = true };
                // The press and the release take a step each; "pause" is checked only after the
                // release.
                p.Step();
                Assert.Equal(new[] { "pause" }, p.絵);

                GamePad.One = new GamePadState { IsConnected = true, Buttons = new GamePadButtons { Back = ButtonState.Pressed } };
                p.Step();
                // Back gives the same g_Len of 10 that Tab gives.
                Assert.Equal(10f, (float)p.値("ccc2", "g_Len"));

                GamePad.One = new GamePadState { IsConnected = true, Buttons = new GamePadButtons { Start = ButtonState.Pressed, RightShoulder = ButtonState.Pressed } };
                p.Step(60);
                // Start stays pressed for all 60 steps, yet RightShoulder reaches the same 0.50
                // that 60 steps of X give.
                Assert.StartsWith("◆◆◆◆◆◆◆◆0.50", p.表題());

                GamePad.One = new GamePadState { IsConnected = true };
                p.狙わせる();
                p.Step(2);
                Assert.Equal(0.5f, GamePad.RightMotor);
                // Within two steps of the hit set up by 狙わせる, only the right motor runs, at 0.5.
                Assert.Equal(0f, GamePad.LeftMotor);
            }
        }
    }
}
