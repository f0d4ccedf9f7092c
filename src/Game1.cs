/*
 * Runs a two-craft 3D duel in which the player steers unitA by keyboard or pad while unitB is
 * steered toward unitA directly or by one of two decision routines. Each round ends when an HP
 * falls to zero or below. Initialize brings up audio, the log header, the matrices and a paused
 * first round, and LoadContent loads the effects, models and overlay images. Each Update reads the
 * pad and then the keyboard, moves both units, calls each unit's 攻撃判定 against the other, decides
 * win or loss and advances the level on a win, then recomputes the chase-view data. Draw renders
 * in one of two camera modes and overlays a pause, help or result picture while play is stopped.
 * The view and projection matrices, cameraState and the running and result flags are shared by all
 * of these steps. The log text grows by one row per finished round and is written to disk on
 * Escape.
 */
#region using
using System;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;


#endregion

namespace ExClientSizeChanged
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        // ウィンドウサイズ変更可
        // Lenズーム変更可

        #region フィールド
        #region 基本的な設定
        private GraphicsDeviceManager graphics;
        /// <summary>
        /// All loads go through this manager on the game's Services, with paths built from
        /// ContentPath; UnloadContent empties it.
        /// </summary>
        private ContentManager content;

        /// <summary>
        /// Prefix for every effect, model, texture and audio path below, joined with backslash
        /// separators.
        /// </summary>
        private string ContentPath = "Content\\";

        /// <summary>
        /// Cleared by Initialize if the audio engine or a bank cannot be created; every cue, volume
        /// call and audioEngine.Update checks it, so the game then runs silent instead of stopping.
        /// </summary>
        bool m_bSoundUse = true;

        #endregion

        #region サウンドオブジェクト
        /// <summary>
        /// Created together in Initialize and used only while m_bSoundUse is true.
        /// </summary>
        private AudioEngine audioEngine;
        private WaveBank waveBank;
        private SoundBank soundBank;

        /// <summary>
        /// The "Default" audio category; the + and - keys set its volume from musicVolume.
        /// </summary>
        private AudioCategory music;
        /// <summary>
        /// Stepped by 0.01 on each frame that + or - is held and clamped to 0..1, so from 0.8 it
        /// takes 20 frames of + to reach 1.0.
        /// </summary>
        private float musicVolume = 0.8f;

        #endregion

        #region 共通設定 ここからカメラ位置に適用

        /// <summary>
        /// Accumulated log text: Initialize writes a header, and Log書込み adds one row per decided
        /// round. Log出力 writes it to disk only when Escape is pressed.
        /// </summary>
        private string Log = null;

        /// <summary>
        /// Orbit camera for cameraState 0. Arrow keys, PageUp, PageDown, Home and the right stick
        /// change it, and view is rebuilt from it afterward.
        /// </summary>
        private TmpCamera camera = new TmpCamera();

        /// <summary>
        /// Shared by every draw call. view is rewritten each frame by カメラ切り替え for the active mode,
        /// and projection is rebuilt only in InitializeTransform and on window resize.
        /// </summary>
        Matrix view;
        Matrix projection;
        /// <summary>
        /// Product of view and projection computed once in InitializeTransform and pushed into both
        /// effects; later camera moves do not refresh it, and Draw gives effect2 view * projection
        /// directly in the chase view.
        /// </summary>
        Matrix worldViewProjection;

        /// <summary>
        /// effect is passed to the grid and trail draws; effect2 is passed to the sphere draws and
        /// is given g_Len, the current viewing distance.
        /// </summary>
        Effect effect;
        Effect effect2;

        private SpriteBatch spBatch;

        /// <summary>
        /// Frames of active play in this round; ゲーム初期化 resets it. It is passed to movement and
        /// trail drawing and is shown in the title and in the log.
        /// </summary>
        int GameCount = 0;
        /// <summary>
        /// True only while the round runs; when false, Update skips movement and attacks and Draw
        /// overlays a full-screen picture.
        /// </summary>
        bool bゲーム進行 = false;
        /// <summary>
        /// Edge latch for Insert and F1: it is set while a key is held and acted on at release, so
        /// one press toggles only once.
        /// </summary>
        bool bゲーム進行KeyDown = false;

        /// <summary>
        /// Records that F1 was among the keys held, so the release opens or closes help instead of
        /// simply pausing.
        /// </summary>
        bool b_HelpKeyDown = false;
        bool b_Help表示 = false;

        // 設定状態を作成する定数
        private enum ゲームパターン種別
        {
            /// <summary>
            /// Mode selected by level number. AI and AI高速 steer unitB with AI機動 and AI高速機動; the
            /// other two steer it straight at unitA's position.
            /// </summary>
            入門, 高速, AI, AI高速,
        }
        private enum 結果種別
        {
            /// <summary>
            /// 進行中 covers both running and paused; win or loss holds the round until Enter or pad B
            /// starts the next one.
            /// </summary>
            進行中, win, loss,
        }

        /// <summary>
        /// Used here only for its grid: drawn on the origin in the world view and on グリッドpos in the
        /// chase view.
        /// </summary>
        正4面体 正4面体 = new 正4面体();
        /// <summary>
        /// Set to 100 in LoadContent; the half value, 50, is the offset from unitA at which the
        /// chase-view grid shifts.
        /// </summary>
        float グリッド間隔;
        float グリッド間隔半分;
        /// <summary>
        /// Chase-view grid origin. It is seeded from unitA.pos in LoadContent and then moves in
        /// whole 100-unit steps toward unitA.
        /// </summary>
        Vector3 グリッドpos = Vector3.Zero;
        /// <summary>
        /// Sphere of radius 半径unit球 that follows unitA in the chase view; Draw passes it m_射程表示A.
        /// </summary>
        unit球 unit球 = new unit球();

        /// <summary>
        /// unitA takes player input and unitB is steered by 移動目標B; both are re-placed by ゲーム初期化 and
        /// re-tuned by the unit設定 methods.
        /// </summary>
        unitModel unitA = new unitModel();
        unitModel unitB = new unitModel();

        /// <summary>
        /// unitS1 and unitS2 are the two models for unitB's direction marker, and Update_Graphics
        /// decides which one Draw shows. unitBall follows unitA and is drawn translucent.
        /// </summary>
        xModel unitS1 = new xModel();
        xModel unitS2 = new xModel();
        xModel unitBall = new xModel();

        // カラー線球の色入れ替え 2017/02/28
        線球xna ワールド線球 = new 線球xna(280f, 32, false, Color.White, Color.Orange);

        // カラー線球の色入れ替え 2017/02/28
        線球xna コア線球 = new 線球xna(53.5f, 32, false, Color.Red, Color.Orange);


        /// <summary>
        /// 0 is the world orbit view and 1 is the chase view around unitA. Tab (on release) or pad
        /// Back moves it by one, modulo 2.
        /// </summary>
        int cameraState = 1;
        bool cameraStateKeyDown = false;
        bool b_unitA表示 = true;
        bool b_unitA表示KeyDown = false;

        /// <summary>
        /// Pad state saved at the end of each connected frame; comparing against it makes buttons
        /// act only on the frame they change from released to pressed.
        /// </summary>
        GamePadState 前GPState;

        /// <summary>
        /// Rumble strengths. Update_ゲームパッド sends them, Update zeroes them, and a successful 攻撃判定
        /// sets one to 0.5, so the value goes out on the next frame.
        /// </summary>
        float 振動L = 0;
        float 振動R = 0;

        /// <summary>
        /// Also the distance from unitA at which Update_Graphics places unitB's direction marker.
        /// </summary>
        float 半径unit球 = 4f;// unit長1050cm の半径以下で設定する！

        /// <summary>
        /// Chase-view orbit angles in degrees. Update_CameraUnit表示 wraps them with %, which keeps
        /// them strictly between -360 and 360.
        /// </summary>
        float UnitAngX = 0f, UnitAngY = 0f;

        /// <summary>
        /// Distance of the chase camera behind unitA. Zoom input scales it by 1/32 per frame, and
        /// Home or a right-stick click restores 20.
        /// </summary>
        float Unit視点距離 = 20f;
        Matrix mUnit表示;

        private float 増分FPSTime = 999f;// FPS時間増分


        #endregion

        #region Debug表示用
        /// <summary>
        /// Degrees added per frame to the camera angles while an arrow key is held; stick input
        /// multiplies it by the stick's deflection.
        /// </summary>
        float ang = 1f;                  //カメラの回転角度

        int mouseX = 0, mouseY = 0;
        float tmpF = 0f;
        string AI機動表示 = null;
        #endregion

        /// <summary>
        /// True when unitB's direction marker is deeper in view than the chase distance, in which
        /// case Draw shows unitS2; otherwise it shows unitS1.
        /// </summary>
        bool b_unitS表示判定 = true;

        // スピード表示
        string[] 速度表示 = new string[8];
        /// <summary>
        /// Thresholds for the eight-step speed bar. [0] holds unitA.最低速度 and [7] holds unitA.最高速度,
        /// while [1]..[6] divide the span into six equal steps, so [6] also equals the maximum.
        /// </summary>
        float[] 速度表示レベル = new float[8];

        #region ゲームパターン
        /// <summary>
        /// Set to win or loss in Update when an HP reaches zero or below; ゲーム初期化 sets it back to
        /// 進行中 only after reading it.
        /// </summary>
        結果種別 GAME結果 = 結果種別.進行中;

        // ゲーム設定
        int ゲームレベル = 0;
        ゲームパターン種別 ゲームパターン = ゲームパターン種別.入門;
        /// <summary>
        /// Level numbers at which the mode changes: 1 to 8 play 入門, 9 to 16 高速, 17 to 23 AI and 24
        /// and up AI高速, and arriving at 29 plays the ending cue. Between these numbers ゲームパターン
        /// keeps its last value.
        /// </summary>
        int i入門 = 1;
        int i高速 = 9;
        int iAI = 17;
        int iAI高速 = 24;
        int iエンディング = 29;
        #endregion

        #region ゲーム中のデータ
        /// <summary>
        /// Full-screen overlays drawn at (0,0) while play is stopped: pause, ending, a win and a
        /// loss picture for each mode, and help for pad or keyboard.
        /// </summary>
        Texture2D textureポーズ, textureエンディング;
        Texture2D textureWin1, textureWin2, textureWin3, textureWin4;
        Texture2D textureLoss1, textureLoss2, textureLoss3, textureLoss4;
        Texture2D textureHelpPad;
        Texture2D textureHelpKey;

        /// <summary>
        /// Passed by ref to each unit's 攻撃判定 and reset to 0 when a round starts; m_射程表示A is also
        /// passed to unit球.Draw.
        /// </summary>
        int m_射程表示A = 0; // エフェクト切り替え用
        int m_射程表示B = 0; // エフェクト切り替え用

        /// <summary>
        /// unitB's base stats are kept in fields so a win can raise the angle and speed and then
        /// reapply all of them through 性能設定unitB.
        /// </summary>
        float unitB角度 = 0f;
        float unitB速度 = 0f;
        float unitBAC = 0f;
        float unitB射程 = 0f;
        /// <summary>
        /// X is the per-mode start offset along the X axis; Y and Z are random and are applied to
        /// unitB only.
        /// </summary>
        Vector3 unit初期座標 = Vector3.Zero;

        /// <summary>
        /// Index 0..7 into 速度表示, chosen by 表示速度設定.
        /// </summary>
        int i速度 = 0;

        /// <summary>
        /// Length of the chase camera's position vector from the world origin; it becomes effect2's
        /// g_Len for the world sphere in the chase view.
        /// </summary>
        float unit表示カメラ距離 = 0f;

        /// <summary>
        /// 移動目標B is the point given to unitB.MovePos this frame.
        /// </summary>
        Vector3 移動目標A = Vector3.Zero;
        Vector3 移動目標B = Vector3.Zero;
        #endregion

        int タイトル更新カウント = 99;

        #endregion

        #region Internal Methods (5)

        /// <summary>
        /// Game1 の新しいインスタンスを初期化します。
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // Loads go through this manager, not the base Content property, so every asset path
            // includes ContentPath.
            content = new ContentManager(Services);

            // Update runs at a fixed time step, so per-frame steps such as ang, the 1/32 zoom and
            // the 0.01 volume change stay steady in time.
            IsFixedTimeStep = true;

            // Because the window can be resized, projection is rebuilt in the handler below so the
            // aspect ratio keeps matching the viewport.
            Window.AllowUserResizing = true;
            Window.ClientSizeChanged += new System.EventHandler(Window_ClientSizeChanged);

            IsMouseVisible = true;

        }

        /// <summary>
        /// Rebuilds only projection, using the same 45° field of view and the same near and far
        /// planes as InitializeTransform; view and the WorldViewProj values stored in the effects
        /// are left as they are.
        /// </summary>
        void Window_ClientSizeChanged(object sender, System.EventArgs e)
        {
            // 画面のアスペクト比からProjectionMatrixを再構成する
            projection = Matrix.CreatePerspectiveFieldOfView(
          MathHelper.PiOver4,
          (float)graphics.GraphicsDevice.Viewport.Width / graphics.GraphicsDevice.Viewport.Height,
          0.1f, 10000000.0f);

        }
        /// <summary>
        /// このゲームで必要とするグラフィック以外のリソースをすべてロードします。
        /// </summary>
        protected override void Initialize()
        {
            // A failure while creating the engine or either bank turns sound off for the whole
            // session; objects created before the failure stay assigned but are never used.
            try
            {
                audioEngine = new AudioEngine(ContentPath + "Audio\\Audio.xgs");
                soundBank = new SoundBank(audioEngine, ContentPath + "Audio\\Sound Bank.xsb");
                waveBank = new WaveBank(audioEngine, ContentPath + "Audio\\Wave Bank.xwb");
            }
            catch (Exception)
            {
                //  サウンド再生可能なデバイスがないとき is Exception:
                //  Failed to initialize Vista/XP audio devices (hr=0x8982002).
                m_bSoundUse = false;
            }

            // music is fetched only when audio started, so the volume keys, which check the same
            // flag, never touch it otherwise.
            if (m_bSoundUse)
            {
                music = audioEngine.GetCategory("Default");
            }

            // base.Initialize runs LoadContent, so the graphics device and the effects exist
            // before the transform and effect setup below.
            base.Initialize();

            System.DateTime d時間 = System.DateTime.Now;

            // Header block: a blank line, a timestamp line and column titles that line up with the
            // fixed-width fields written by Log書込み.
            Log = Environment.NewLine;
            Log += d時間.ToString("yyyy/MM/dd HH:mm:ss");
            Log += Environment.NewLine;
            Log += "レベル モード   カウント  unitA  unitB  勝敗";
            Log += Environment.NewLine;

            // LoadContent already called InitializeEffect before worldViewProjection was computed,
            // so the effects are set up again here with the real matrix.
            InitializeTransform();
            InitializeEffect();

            // スピード表示の設定
            速度表示[0] = "◆◇◇◇◇◇◇◇";
            速度表示[1] = "◆◆◇◇◇◇◇◇";
            速度表示[2] = "◆◆◆◇◇◇◇◇";
            速度表示[3] = "◆◆◆◆◇◇◇◇";
            速度表示[4] = "◆◆◆◆◆◇◇◇";
            速度表示[5] = "◆◆◆◆◆◆◇◇";
            速度表示[6] = "◆◆◆◆◆◆◆◇";
            速度表示[7] = "◆◆◆◆◆◆◆◆";

            // Play starts at level 1. The chain maps the level to its mode in the same way Update
            // does after a win.
            ゲームレベル = i入門;
            if (i入門 == ゲームレベル) { ゲームパターン = ゲームパターン種別.入門; }
            else if (i高速 == ゲームレベル) { ゲームパターン = ゲームパターン種別.高速; }
            else if (iAI == ゲームレベル) { ゲームパターン = ゲームパターン種別.AI; }
            else if (iAI高速 == ゲームレベル) { ゲームパターン = ゲームパターン種別.AI高速; }

            // ゲーム初期環境設定
            ゲーム初期化();

            // ゲーム初期化 leaves play running, so it is switched off here and the first round waits on
            // the pause picture until Insert or Start.
            bゲーム進行 = false;
        }

        /// <summary>
        /// Starts a new round. After a win, unitB's angle and speed are raised and reapplied first;
        /// then, if the level equals a mode threshold, that mode's base stats replace the raised
        /// ones. For example, a win at level 8 gives level 9 and the 高速 settings. Positions, range
        /// selectors, speed bar and counters are then reset, and play is set running.
        /// </summary>
        private void ゲーム初期化()
        {
            #region unitB設定更新
            if (結果種別.win == GAME結果)
            {
                if (ゲームパターン種別.高速 == ゲームパターン || ゲームパターン種別.AI高速 == ゲームパターン)
                {
                    // In the fast modes each win adds 0.36 to unitB's speed. From 高速's base of
                    // 3.6, level 12 starts at 3.6 + 3 × 0.36 = 4.68 after wins at 9, 10 and 11.
                    unitB角度 += 0.05f;
                    unitB速度 += 0.36f;
                }
                else
                {
                    unitB角度 += 0.05f;
                    unitB速度 += 0.05f;
                }

                // The AC and 射程 fields are unchanged, so only the angle and speed differ from the
                // previous round.
                unitB.性能設定unitB(unitB角度, unitB速度, 100, unitBAC, unitB射程);
            }
            #endregion

            // ゲームレベル別設定
            if (i入門 == ゲームレベル)
            {
                unit設定_入門パターン();
                unit初期座標.X = 100f;
            }
            if (i高速 == ゲームレベル)
            {
                unit設定_高速パターン();
                unit初期座標.X = 300f;
            }
            if (iAI == ゲームレベル)
            {
                unit設定_AIパターン();
                unit初期座標.X = 150f;
            }
            if (iAI高速 == ゲームレベル)
            {
                // AI高速 reuses the 高速 stats, so the only difference from 高速 is the steering routine
                // chosen in Update.
                unit設定_高速パターン();
                unit初期座標.X = 300f;
            }

            // Unit初期座標
            int itmp = System.Environment.TickCount;
            Random r = new Random(itmp);
            unit初期座標.Y = r.Next(-100, 100);
            itmp += 3;
            r = new Random(itmp);
            unit初期座標.Z = r.Next(-100, 100);

            // unitA starts at (+X, 0, 0) and unitB at (-X, Y, Z), with angle arguments -π/2 and
            // +π/2. In 入門 the X offset is 100, so the two start 200 apart along X plus unitB's
            // random Y and Z.
            unitA.初期化(new Vector3(unit初期座標.X, 0, 0), -MathHelper.PiOver2);
            unitB.初期化(new Vector3(-unit初期座標.X, unit初期座標.Y, unit初期座標.Z), MathHelper.PiOver2);

            //  射程表示
            m_射程表示A = 0;
            m_射程表示B = 0;

            // Recomputes the speed bar index from unitA's speed as it stands after the reset.
            表示速度設定();

            GameCount = 0;
            bゲーム進行 = true;
            // The result is cleared last because the win test at the top of this method reads the
            // previous round's outcome.
            GAME結果 = 結果種別.進行中;
        }

        /// <summary>
        /// Applies the 入門 stats. The speed thresholds are read from unitA only after 性能設定unitA, so
        /// they match the new speed range, and the same threshold code appears in the two other
        /// setup methods.
        /// </summary>
        private void unit設定_入門パターン()
        {
            unitA.性能設定unitA(
                new Vector3(1.1f, 0.25f, 2.5f), //Vector3 角度
                0.5f,   //float 速度
                100,    //int 最大HP
                2f,     //float AC
                26.5f   //float 射程
                );

            速度表示レベル[0] = unitA.最低速度;
            速度表示レベル[7] = unitA.最高速度;

            // One sixth of the speed span. For example, a minimum of 0.5 and a maximum of 3.5 give
            // 0.5, so thresholds [1]..[6] are 1.0, 1.5, 2.0, 2.5, 3.0 and 3.5.
            float ftmps = (unitA.最高速度 - unitA.最低速度) / 6f;

            for (int i = 1; i < 7; i++)
            {
                速度表示レベル[i] = unitA.最低速度 + (ftmps * i);
            }

            // Stored in fields so that wins in later rounds can raise them before they are
            // reapplied.
            unitB角度 = 0.5f;
            unitB速度 = 0.5f;
            unitBAC = 3f;
            unitB射程 = 26.5f;

            unitB.性能設定unitB(
                unitB角度, //Vector3 角度
                unitB速度, //float 速度
                100, //int 最大HP
                unitBAC, //float AC
                unitB射程  //float 射程
                );
        }

        private void unit設定_高速パターン()
        {
            // unitA's angle vector (1, 0.25, 2.5) scaled by 0.7 becomes (0.7, 0.175, 1.75), with
            // speed 5.0 and 射程 212; unitB gets a 0.12 angle but speed 3.6 and 射程 212.
            unitA.性能設定unitA(
                new Vector3(1f, 0.25f, 2.5f) * 0.7f, //Vector3 角度
                5.0f,   //float 速度
                100,    //int 最大HP
                6f,     //float AC
                212f    //float 射程
                );
            速度表示レベル[0] = unitA.最低速度;
            速度表示レベル[7] = unitA.最高速度;

            float ftmps = (unitA.最高速度 - unitA.最低速度) / 6f;

            for (int i = 1; i < 7; i++)
            {
                速度表示レベル[i] = unitA.最低速度 + (ftmps * i);
            }

            unitB角度 = 0.12f;
            unitB速度 = 3.6f;
            unitBAC = 7f;
            unitB射程 = 212f;

            unitB.性能設定unitB(
                unitB角度, //Vector3 角度
                unitB速度, //float 速度
                100, //int 最大HP
                unitBAC, //float AC
                unitB射程  //float 射程
                );
        }

        private void unit設定_AIパターン()
        {
            // Same unitA stats as 入門 except that the first angle component is 1 instead of 1.1;
            // unitB gets 0.4 for angle and speed instead of 0.5.
            unitA.性能設定unitA(
                new Vector3(1f, 0.25f, 2.5f), //Vector3 角度
                0.5f,   //float 速度
                100,    //int 最大HP
                2f,     //float AC
                26.5f   //float 射程
                );

            速度表示レベル[0] = unitA.最低速度;
            速度表示レベル[7] = unitA.最高速度;

            float ftmps = (unitA.最高速度 - unitA.最低速度) / 6f;

            for (int i = 1; i < 7; i++)
            {
                速度表示レベル[i] = unitA.最低速度 + (ftmps * i);
            }

            unitB角度 = 0.4f;
            unitB速度 = 0.4f;
            unitBAC = 3f;
            unitB射程 = 26.5f;

            unitB.性能設定unitB(
               unitB角度, //Vector3 角度
               unitB速度, //float 速度
               100, //int 最大HP
               unitBAC, //float AC
               unitB射程  //float 射程
             );

        }

        /// <summary>
        /// Builds view from the orbit camera looking at the origin and projection from the current
        /// viewport aspect, then stores their product. It needs the graphics device, so it runs
        /// after base.Initialize.
        /// </summary>
        private void InitializeTransform()
        {
            // カメラ
            view = Matrix.CreateLookAt(camera.カメラ座標()
              , Vector3.Zero, camera.cameraUpVector);
            // 画面のアスペクト比からProjectionMatrixを作る
            projection = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.PiOver4,
                (float)graphics.GraphicsDevice.Viewport.Width / graphics.GraphicsDevice.Viewport.Height,
                0.1f, 10000000.0f);

            worldViewProjection = view * projection;
        }

        /// <summary>
        /// Loads both effects, selects their techniques and pushes the stored worldViewProjection;
        /// effect2 also receives the orbit distance as g_Len. The parameter names must exist in the
        /// compiled effects.
        /// </summary>
        private void InitializeEffect()
        {
            effect = content.Load<Effect>(ContentPath + @"ReallySimpleEffect");
            effect.CurrentTechnique = effect.Techniques["TransformTechnique"];
            effect.Parameters["WorldViewProj"].SetValue(worldViewProjection);

            effect2 = content.Load<Effect>(ContentPath + @"ccc2");
            effect2.CurrentTechnique = effect2.Techniques["RenderSphere"];
            effect2.Parameters["WorldViewProj"].SetValue(worldViewProjection);
            effect2.Parameters["g_Len"].SetValue(camera.m_視点距離);
        }

        /// <summary>
        /// カメラの視点値変更時の処理
        /// </summary>
        private void Update_Camera()
        {
            // ビュー行列を求めます
            view = Matrix.CreateLookAt(camera.カメラ座標()
                , Vector3.Zero, camera.cameraUpVector);
        }

        #endregion
        #region Draw メソッド

        /// <summary>
        /// Empty overrides of the older load and unload hooks; all loading happens in LoadContent.
        /// </summary>
        [Obsolete("xna2.0以降では、LoadContentを使用してください")]
        protected override void LoadGraphicsContent(bool loadAllContent)
        {
        }

        [Obsolete("xna2.0以降では、UnloadContentを使用してください")]
        protected override void UnloadGraphicsContent(bool unloadAllContent)
        {
        }

        /// <summary>
        /// すべてのグラフィックリソースをロードします。
        /// </summary>
        protected override void LoadContent()
        {
            // Runs inside base.Initialize, before InitializeTransform, so the matrix pushed here
            // is replaced when Initialize calls InitializeEffect again.
            InitializeEffect();

            正4面体.Initialize(graphics, 2f);

            unit球.Initialize(graphics, 半径unit球);

            unitBall.Initialize(content, ContentPath + @"a_ball");

            ワールド線球.Initialize(graphics);
            ワールド線球.pos = Vector3.Zero;

            コア線球.Initialize(graphics);
            コア線球.pos = Vector3.Zero;

            unitA.Initialize(content, ContentPath + @"a_unitA");
            unitA.軌跡Initialize(graphics, Color.Blue);
            unitA.ビームInitialize(content, ContentPath + @"beamA");
            unitA.acInitialize(content, ContentPath + @"AC");

            unitB.Initialize(content, ContentPath + @"unitB");
            unitB.軌跡Initialize(graphics, Color.Red);
            unitB.ビームInitialize(content, ContentPath + @"beamB");
            unitB.acInitialize(content, ContentPath + @"AC");

            // unitA.pos is read before the first ゲーム初期化 has placed unitA. After that, the
            // chase-view grid moves one 100-unit step per axis per frame until it is within 50 of
            // unitA.
            グリッドpos = unitA.pos;
            グリッド間隔 = 100;
            グリッド間隔半分 = グリッド間隔 / 2f;

            unitS1.Initialize(content, ContentPath + @"unitS1_a");

            unitS2.Initialize(content, ContentPath + @"unitS2");

            // Used only for the full-screen overlays in Draw.
            spBatch = new SpriteBatch(graphics.GraphicsDevice);

            textureポーズ = content.Load<Texture2D>(ContentPath + @"pause");
            textureHelpPad = content.Load<Texture2D>(ContentPath + @"help_pad");
            textureHelpKey = content.Load<Texture2D>(ContentPath + @"help_key");

            textureエンディング = content.Load<Texture2D>(ContentPath + @"ending");

            textureWin1 = content.Load<Texture2D>(ContentPath + @"win1");
            textureWin2 = content.Load<Texture2D>(ContentPath + @"win2");
            textureWin3 = content.Load<Texture2D>(ContentPath + @"win3");
            textureWin4 = content.Load<Texture2D>(ContentPath + @"win4");

            textureLoss1 = content.Load<Texture2D>(ContentPath + @"loss1");
            textureLoss2 = content.Load<Texture2D>(ContentPath + @"loss2");
            textureLoss3 = content.Load<Texture2D>(ContentPath + @"loss3");
            textureLoss4 = content.Load<Texture2D>(ContentPath + @"loss4");
        }

        /// <summary>
        /// すべてのグラフィック以外のリソースをアンロードします。
        /// </summary>
        protected override void UnloadContent()
        {
            // Releases everything loaded through content, including the effects, models and
            // textures loaded above.
            content.Unload();
        }

        /// <summary>
        /// カメラ切り替えコントロール
        /// </summary>
        private void カメラ切り替え()
        {
            // Tab switches the camera on key release. This runs at the end of Update_キーボード, so
            // view and g_Len are rebuilt every frame for whichever mode is active.
            if (Keyboard.GetState().IsKeyDown(Keys.Tab))
            {
                cameraStateKeyDown = true;
            }
            else if (cameraStateKeyDown)
            {
                cameraStateKeyDown = false;
                // Increment followed by modulo 2 alternates between 0 and 1.
                cameraState++; cameraState %= 2;
            }


            switch (cameraState)
            {
                case 0:
                    // ワールド（空間）表示

                    effect2.Parameters["g_Len"].SetValue(camera.m_視点距離);
                    Drawワールド表示();
                    break;

                case 1:
                    // ビーク表示 ビーク距離１ｍ
                    effect2.Parameters["g_Len"].SetValue(Unit視点距離);

                    // The orbit rotation is refreshed before DrawUnit表示 uses it to place the
                    // camera.
                    Update_CameraUnit表示();
                    DrawUnit表示();

                    break;
            }

        }

        /// <summary>
        /// Maps unitA's speed to a bar index: exactly the minimum gives 0, exactly the maximum
        /// gives 7, and otherwise the first threshold from [1] to [6] that is at least the speed is
        /// used. With thresholds 0.5, 1.0, …, 3.5, a speed of 1.2 stops at [2] = 1.5 and shows
        /// three filled diamonds. A speed below the minimum gets 1, and one above the maximum
        /// matches nothing and keeps the previous index.
        /// </summary>
        private void 表示速度設定()
        {
            if (unitA.速度 == 速度表示レベル[0]) //最低速度
            { i速度 = 0; }
            else if (unitA.速度 == 速度表示レベル[7]) //最高速度
            { i速度 = 7; }
            else
            {
                for (int i = 1; i < 7; i++)
                {
                    if (unitA.速度 <= 速度表示レベル[i])
                    {
                        i速度 = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Although it is called each frame from カメラ切り替え, it draws nothing; it only rebuilds view
        /// from the orbit camera.
        /// </summary>
        private void Drawワールド表示()
        {
            view = Matrix.CreateLookAt(camera.カメラ座標()
         , Vector3.Zero, camera.cameraUpVector);
        }

        /// <summary>
        /// Wraps the chase angles (361 becomes 1, -370 becomes -10) and builds the orbit rotation
        /// as an X rotation followed by a Y rotation, converted from degrees.
        /// </summary>
        private void Update_CameraUnit表示()
        {
            UnitAngX %= 360f;
            UnitAngY %= 360f;

            // ビーク行列を求めます
            mUnit表示 =
                Matrix.CreateRotationX(MathHelper.ToRadians(UnitAngX)) *
                Matrix.CreateRotationY(MathHelper.ToRadians(UnitAngY));
        }

        /// <summary>
        /// Places the chase camera Unit視点距離 from unitA along the negative third row of the orbit
        /// rotation combined with unitA's orientation. That is opposite to the direction the AI
        /// routines treat as straight ahead. The camera looks at unitA, with the second row as up.
        /// With identity orientation, unitA at (100,0,0) and a distance of 20, the camera sits at
        /// (100,0,-20).
        /// </summary>
        private void DrawUnit表示()
        {
            // ビューマトリックスを求めます
            Matrix mU行列 = mUnit表示 * unitA.単位行列;

            Vector3 v3Unit表示 = new Vector3(
              unitA.pos.X + (-mU行列.M31 * Unit視点距離),
              unitA.pos.Y + (-mU行列.M32 * Unit視点距離),
              unitA.pos.Z + (-mU行列.M33 * Unit視点距離)
              );

            // Measured from the world origin, not from unitA: in the example above it is √(100² +
            // 20²) ≈ 101.98.
            unit表示カメラ距離 = v3Unit表示.Length();

            Vector3 v3upVector = new Vector3(mU行列.M21, mU行列.M22, mU行列.M23);
            view = Matrix.CreateLookAt(
                v3Unit表示         // camera location
                , unitA.pos        // target
                , v3upVector        // cameraUpVector
                );
        }

        /// <summary>
        /// Appends one fixed-width row: the level right-aligned in 4 columns, a padded mode label,
        /// GameCount in 9, unitA.HP in 5 and unitB.HP in 7, then four spaces and the mark passed in
        /// (● for a loss, ○ for a win). The :d format requires integer HP values.
        /// </summary>
        private void Log書込み(string st)
        {
            string stMode = null;

            switch (ゲームパターン)
            {
                case ゲームパターン種別.入門:
                    stMode = "   入門    ";
                    break;
                case ゲームパターン種別.高速:
                    stMode = "   高速    ";
                    break;
                case ゲームパターン種別.AI:
                    stMode = "   AI      ";
                    break;
                case ゲームパターン種別.AI高速:
                    stMode = "   AI高速  ";
                    break;
                default:
                    break;
            }

            Log = Log
                + String.Format("{0,4:d}", ゲームレベル)
                + stMode
                + String.Format("{0,9:d}", GameCount)
                + String.Format("{0,5:d}", unitA.HP)
                + String.Format("{0,7:d}", unitB.HP)
                + "    " + st + Environment.NewLine;
        }
        /// <summary>
        /// Appends the whole accumulated text to gamelog.txt in the title folder, encoded with the
        /// system's default code page. Within this class it runs only from the Escape key, and it
        /// returns at once if the log is null.
        /// </summary>
        private void Log出力()
        {
            // 配下に保存 Microsoft.Xna.Framework.Storage.StorageContainer.TitleLocation
            if (null == Log) return;

            string fileName = Path.Combine(StorageContainer.TitleLocation, "gamelog.txt");
            byte[] ByteString = Encoding.Default.GetBytes(Log);
            FileStream ostream = null;

            // FileMode.Append creates the file if it is missing and otherwise writes after the
            // existing content, so each session adds its own timestamped block.
            ostream = File.Open(fileName, FileMode.Append, FileAccess.Write);
            ostream.Write(ByteString, 0, ByteString.Length);
            ostream.Close();
        }
        /// <summary>
        /// Handles every keyboard input each frame: exit, volume, pause and help, camera adjustment
        /// for the active view, steering and speed while running, and restart after a result. It
        /// then hands over to カメラ切り替え. It runs after Update_ゲームパッド, so keyboard changes to shared
        /// fields are applied last.
        /// </summary>
        private void Update_キーボード()
        {
            KeyboardState ks = Keyboard.GetState();

            // The log is written before Exit is called; Exit returns normally, so the rest of this
            // frame still runs.
            if (ks.IsKeyDown(Keys.Escape))
            {
                Log出力();
                Exit();
            }

            #region サウンド 音量コントロール
            // Volume changes and the click cue repeat on every frame the key is held, not once per
            // press.
            if (ks.IsKeyDown(Keys.Subtract))
            {
                if (m_bSoundUse)
                {
                    musicVolume = MathHelper.Clamp(musicVolume - 0.01f, 0.0f, 1.0f);
                    music.SetVolume(musicVolume);

                    soundBank.PlayCue("tenteki");
                }
            }
            if (ks.IsKeyDown(Keys.Add))
            {
                if (m_bSoundUse)
                {
                    musicVolume = MathHelper.Clamp(musicVolume + 0.01f, 0.0f, 1.0f);
                    music.SetVolume(musicVolume);

                    soundBank.PlayCue("tenteki");
                }
            }
            #endregion

            // ゲーム進行状態切り替え
            if (結果種別.進行中 == GAME結果)
            {
                // Pause and help can be toggled only while the round is undecided. On release
                // after F1: from running, help opens and play pauses; from help, play resumes;
                // from a plain pause, help opens. Releasing Insert alone clears help and flips the
                // running flag.
                if (ks.IsKeyDown(Keys.Insert) || ks.IsKeyDown(Keys.F1))
                {
                    bゲーム進行KeyDown = true;
                    if (ks.IsKeyDown(Keys.F1))
                    {
                        b_HelpKeyDown = true;//ヘルプ用
                    }
                }
                else if (bゲーム進行KeyDown)
                {
                    bゲーム進行KeyDown = false;
                    if (b_HelpKeyDown)
                    {
                        b_HelpKeyDown = false;
                        if (true == bゲーム進行)
                        {
                            b_Help表示 = true;
                            bゲーム進行 = false;
                        }
                        else
                        {
                            if (true == b_Help表示)
                            {
                                b_Help表示 = false;
                                bゲーム進行 = true;
                            }
                            else
                            {
                                b_Help表示 = true;
                                bゲーム進行 = false;
                            }
                        }

                    }
                    else
                    {
                        b_Help表示 = false;
                        bゲーム進行 = !bゲーム進行;
                    }
                }
            }

            // カメラ調整
            if (0 == cameraState)
            {
                // カメラ調整 ワールド表示
                if (ks.IsKeyDown(Keys.Left))
                {
                    // Each held arrow key turns the orbit by ang degrees per frame, and view is
                    // rebuilt immediately.
                    camera._lensPosTheta -= ang;
                    Update_Camera();
                }
                else if (ks.IsKeyDown(Keys.Right))
                {
                    camera._lensPosTheta += ang;
                    Update_Camera();
                }

                if (ks.IsKeyDown(Keys.Up))
                {
                    camera._lensPosPhi -= ang;
                    Update_Camera();
                }
                else if (ks.IsKeyDown(Keys.Down))
                {
                    camera._lensPosPhi += ang;
                    Update_Camera();
                }

                if (ks.IsKeyDown(Keys.PageUp))
                {
                    // PageUp moves the camera out by 1/32 and PageDown moves it in by 1/32, so
                    // zooming is geometric (1000 becomes 1031.25 or 968.75) and the distance never
                    // reaches zero. effect2's g_Len is updated to match.
                    camera.m_視点距離 += camera.m_視点距離 / 32f;
                    Update_Camera();

                    effect2.Parameters["g_Len"].SetValue(camera.m_視点距離);
                }
                else if (ks.IsKeyDown(Keys.PageDown))
                {
                    camera.m_視点距離 -= camera.m_視点距離 / 32f;
                    Update_Camera();

                    effect2.Parameters["g_Len"].SetValue(camera.m_視点距離);
                }
                else if (ks.IsKeyDown(Keys.Home))
                {
                    // Home resets the orbit angles but keeps the distance.
                    camera._lensPosTheta = 0f;
                    camera._lensPosPhi = 0f;
                    Update_Camera();
                }


            }
            else if (1 == cameraState)
            {
                // A toggles whether unitA's translucent model is drawn in the chase view, on key
                // release.
                if (ks.IsKeyDown(Keys.A))
                {
                    b_unitA表示KeyDown = true;
                }
                else if (b_unitA表示KeyDown)
                {
                    b_unitA表示KeyDown = false;
                    b_unitA表示 = !b_unitA表示;
                }


                // カメラ調整 Unit注視点
                if (ks.IsKeyDown(Keys.Left))
                {
                    UnitAngY -= ang;
                    Update_CameraUnit表示();
                }
                else if (ks.IsKeyDown(Keys.Right))
                {
                    UnitAngY += ang;
                    Update_CameraUnit表示();
                }

                if (ks.IsKeyDown(Keys.Up))
                {
                    UnitAngX += ang;
                    Update_CameraUnit表示();
                }
                else if (ks.IsKeyDown(Keys.Down))
                {
                    UnitAngX -= ang;
                    Update_CameraUnit表示();
                }

                if (ks.IsKeyDown(Keys.PageUp))
                {
                    // In the chase view the zoom keys are reversed compared with the world view:
                    // PageUp brings the camera closer, taking 20 to 19.375 in one frame.
                    Unit視点距離 -= Unit視点距離 / 32f;
                    Update_CameraUnit表示();
                }
                else if (ks.IsKeyDown(Keys.PageDown))
                {
                    Unit視点距離 += Unit視点距離 / 32f;
                    Update_CameraUnit表示();
                }
                else if (ks.IsKeyDown(Keys.Home))
                {
                    // Home restores the default chase angles and the 20-unit distance.
                    UnitAngX = 0f;
                    UnitAngY = 0f;
                    Unit視点距離 = 20f;
                    Update_CameraUnit表示();
                }
            }

            // ゲーム中unitA姿勢変更
            if (bゲーム進行)
            {
                // Numpad keys rotate unitA by its own per-axis rates each frame they are held; 2
                // and 8 pitch, 4 and 6 roll, 1 and 3 yaw.
                if (ks.IsKeyDown(Keys.NumPad2))
                {
                    unitA.RotateX_Pitch(-unitA.angX);
                }
                if (ks.IsKeyDown(Keys.NumPad8))
                {
                    unitA.RotateX_Pitch(unitA.angX);
                }

                if (ks.IsKeyDown(Keys.NumPad4))
                {
                    unitA.RotateZ_Roll(-unitA.angZ);
                }
                if (ks.IsKeyDown(Keys.NumPad6))
                {
                    unitA.RotateZ_Roll(unitA.angZ);
                }

                if (ks.IsKeyDown(Keys.NumPad1))
                {
                    unitA.RotateY_Yaw(unitA.angY);
                }
                if (ks.IsKeyDown(Keys.NumPad3))
                {
                    unitA.RotateY_Yaw(-unitA.angY);
                }

                if (ks.IsKeyDown(Keys.Z))
                {
                    // Z calls 減速 and X calls 加速 every frame the key is held, and the speed bar
                    // index is refreshed after each call.
                    unitA.減速();

                    表示速度設定();
                }
                if (ks.IsKeyDown(Keys.X))
                {
                    unitA.加速();

                    表示速度設定();
                }
            }
            else
            {
                // After a decided round Enter starts the next one. ゲーム初期化 sets play running, so
                // holding Enter restarts only once.
                if (GAME結果 == 結果種別.win || GAME結果 == 結果種別.loss)
                {
                    if (ks.IsKeyDown(Keys.Enter))
                    {
                        ゲーム初期化();
                    }
                }
            }

            // Camera switching and the view rebuild run last, after all of this frame's angle and
            // distance changes.
            カメラ切り替え();
        }

        private void Update_マウス()
        {
            MouseState ms = Mouse.GetState();
            mouseX = ms.X;
            mouseY = ms.Y;
        }

        /// <summary>
        /// Gives player one's pad the keyboard's controls. Right stick orbits the active camera,
        /// the D-pad zooms and a right-stick click resets the view. Left stick and triggers steer,
        /// the shoulders call 減速 and 加速, Start pauses, B restarts and Back switches the camera.
        /// While the pad is disconnected nothing here runs, including rumble and saving 前GPState.
        /// </summary>
        private void Update_ゲームパッド()
        {
            GamePadState gState = GamePad.GetState(PlayerIndex.One);

            if (gState.IsConnected)
            {
                Vector2 v2Thumb = gState.ThumbSticks.Right;

                // Stick deflection scales ang, so a half-tilted stick turns at half rate; view is
                // rebuilt every frame even when the stick is centred.
                if (0 == cameraState)
                {
                    // カメラ調整 ワールド表示
                    camera._lensPosTheta += ang * v2Thumb.X;
                    camera._lensPosPhi += ang * v2Thumb.Y;

                    Update_Camera();

                    // The click is compared against the previous frame, so holding it resets only
                    // once.
                    if (gState.Buttons.RightStick == ButtonState.Pressed
                        && 前GPState.Buttons.RightStick == ButtonState.Released)
                    {
                        camera._lensPosTheta = 0f;
                        camera._lensPosPhi = 0f;

                        Update_Camera();
                    }

                    // D-pad Up moves the world camera closer, the reverse of the keyboard's
                    // PageUp.
                    if (gState.DPad.Up == ButtonState.Pressed)
                    {
                        camera.m_視点距離 -= camera.m_視点距離 / 32f;
                        Update_Camera();

                        effect2.Parameters["g_Len"].SetValue(camera.m_視点距離);
                    }
                    if (gState.DPad.Down == ButtonState.Pressed)
                    {
                        camera.m_視点距離 += camera.m_視点距離 / 32f;
                        Update_Camera();

                        effect2.Parameters["g_Len"].SetValue(camera.m_視点距離);
                    }
                }
                else if (1 == cameraState)
                {
                    // カメラ調整 Unit注視点
                    UnitAngX += ang * v2Thumb.Y;
                    UnitAngY += ang * v2Thumb.X;

                    Update_CameraUnit表示();

                    if (gState.Buttons.RightStick == ButtonState.Pressed
                        && 前GPState.Buttons.RightStick == ButtonState.Released)
                    {
                        UnitAngX = 0f;
                        UnitAngY = 0f;
                        Unit視点距離 = 20f;

                        Update_CameraUnit表示();
                    }

                    if (gState.Buttons.A == ButtonState.Pressed
                        && 前GPState.Buttons.A == ButtonState.Released)
                    {
                        b_unitA表示 = !b_unitA表示;
                    }

                    if (gState.DPad.Up == ButtonState.Pressed)
                    {
                        Unit視点距離 -= Unit視点距離 / 32f;
                        Update_CameraUnit表示();
                    }
                    if (gState.DPad.Down == ButtonState.Pressed)
                    {
                        Unit視点距離 += Unit視点距離 / 32f;
                        Update_CameraUnit表示();
                    }
                }

                // ゲームパッド 振動設定
                GamePad.SetVibration(PlayerIndex.One, 振動L, 振動R);

                // ゲーム中unitA姿勢変更
                if (bゲーム進行)
                {
                    // Stick deflection scales unitA's roll and pitch rates, so the stick is
                    // proportional where the numpad is all-or-nothing.
                    unitA.RotateZ_Roll(unitA.angZ * gState.ThumbSticks.Left.X);

                    unitA.RotateX_Pitch(unitA.angX * gState.ThumbSticks.Left.Y);

                    // Triggers below 0.1 are ignored; above that, yaw scales with how far the
                    // trigger is pressed, and left and right turn in opposite directions.
                    if (0.1f < gState.Triggers.Left)
                    {
                        unitA.RotateY_Yaw(unitA.angY * gState.Triggers.Left);
                    }
                    if (0.1f < gState.Triggers.Right)
                    {
                        unitA.RotateY_Yaw(-unitA.angY * gState.Triggers.Right);
                    }

                    // Shoulder buttons act on every frame they are held, the same as Z and X.
                    if (gState.Buttons.LeftShoulder == ButtonState.Pressed)
                    {
                        unitA.減速();

                        表示速度設定();
                    }
                    if (gState.Buttons.RightShoulder == ButtonState.Pressed)
                    {
                        unitA.加速();

                        表示速度設定();
                    }
                }
                else
                {
                    if (GAME結果 == 結果種別.win || GAME結果 == 結果種別.loss)
                    {
                        // B starts the next round on the frame it is first pressed, only after a
                        // win or loss.
                        if (gState.Buttons.B == ButtonState.Pressed
                            && 前GPState.Buttons.B == ButtonState.Released)
                        {
                            ゲーム初期化();
                        }
                    }
                }

                // ゲーム中状態
                if (gState.Buttons.Start == ButtonState.Pressed
                    && 前GPState.Buttons.Start == ButtonState.Released)
                {
                    // Start toggles play only while the round is undecided; it does not change the
                    // help flag.
                    if (結果種別.進行中 == GAME結果)
                    {
                        bゲーム進行 = !bゲーム進行;
                    }
                }

                if (gState.Buttons.Back == ButtonState.Pressed
                            && 前GPState.Buttons.Back == ButtonState.Released)
                {
                    // Back switches the camera and rebuilds the view immediately. The keyboard's
                    // カメラ切り替え then runs the same per-mode setup again later in this frame.
                    cameraState++;
                    cameraState %= 2;

                    switch (cameraState)
                    {
                        case 0:
                            // ワールド（空間）表示
                            effect2.Parameters["g_Len"].SetValue(camera.m_視点距離);
                            Drawワールド表示();
                            break;

                        case 1:
                            // ビーク表示 ビーク距離１ｍ
                            effect2.Parameters["g_Len"].SetValue(Unit視点距離);

                            Update_CameraUnit表示();
                            DrawUnit表示();
                            break;
                    }
                }

                // Saved only while the pad is connected, so after a reconnect the first comparison
                // is made against the last state seen before the disconnect.
                前GPState = gState;
            }
        }

        #endregion

        /// <summary>
        /// Update関数はいわゆるメインループです。
        /// 全てのゲームロジックはここに記述します。
        /// </summary>
        /// <param name="gameTime">ゲーム時間情報を提供するスナップショット</param>
        protected override void Update(GameTime gameTime)
        {
            // This check runs before タイトル更新カウント++, so the refresh happens when it has
            // reached 8.
            if (7 < タイトル更新カウント)
            {
                // The title bar is rebuilt only once every 8 frames: タイトル更新カウント starts at 99
                // so the first frame refreshes it, then it counts 1..8 and refreshes again when it
                // passes 7.
                Window.Title = 速度表示[i速度] + unitA.速度.ToString("0.00")
                    + String.Format(" Count:{0,6:d} A:{1,3:d} B:{2,3:d} ゲームレベル{3,4:d}"
                        , GameCount, unitA.HP, unitB.HP, ゲームレベル);

                増分FPSTime = 0f;
                タイトル更新カウント = 0;
            }

            タイトル更新カウント++;

            // The pad is read before the keyboard, so both can change the same fields in one frame
            // and the keyboard's camera switch runs last.
            Update_ゲームパッド();
            Update_キーボード();

            // Cleared right after Update_ゲームパッド has sent them, and set again below only if a 攻撃判定
            // succeeds this frame.
            振動L = 0f;
            振動R = 0f;

            if (bゲーム進行)
            {
                GameCount++;
                // The AI routines overwrite this label with the move they chose; in the other
                // modes it stays as dashes.
                AI機動表示 = "   ---   ";

                // 基本設定
                if (ゲームパターン種別.AI == ゲームパターン)
                {
                    移動目標B = AI機動(unitB, unitA);
                }
                else if (ゲームパターン種別.AI高速 == ゲームパターン)
                {
                    移動目標B = AI高速機動(unitB, unitA);
                }
                else
                {
                    // 入門 and 高速 steer unitB straight at unitA's current position.
                    移動目標B = unitA.pos;
                }

                // unitB移動
                unitB.MovePos(移動目標B, GameCount);

                // unitA移動
                unitA.直進(unitA.速度, GameCount);

                // Each 攻撃判定 gets the opposing unit and its own range selector by ref. A true
                // result from unitA plays a cue and sets the right rumble motor, and one from
                // unitB sets the left.
                if (unitA.攻撃判定(ref unitB, ref m_射程表示A))
                {
                    if (m_bSoundUse)
                    {
                        soundBank.PlayCue("cursor2");
                    }
                    振動R = 0.5f;
                }
                if (unitB.攻撃判定(ref unitA, ref m_射程表示B))
                {
                    if (m_bSoundUse)
                    {
                        soundBank.PlayCue("cursor3");
                    }
                    振動L = 0.5f;
                }

                // Loss is tested first, so if both HP fall to zero or below in the same frame the
                // round counts as lost.
                if (0 >= unitA.HP)
                {
                    bゲーム進行 = false;
                    GAME結果 = 結果種別.loss;

                    Log書込み("●");

                    if (m_bSoundUse)
                    {
                        soundBank.PlayCue("pattern03");
                    }
                }
                else if (0 >= unitB.HP)
                {
                    bゲーム進行 = false;
                    GAME結果 = 結果種別.win;

                    Log書込み("○");

                    if (m_bSoundUse)
                    {
                        soundBank.PlayCue("bigshot1");
                    }

                    // A win advances the level, and the mode changes only when the new level hits
                    // a threshold. Reaching 29 keeps AI高速 and plays the ending cue, and Draw then
                    // shows the ending picture. The next round's stats are applied by ゲーム初期化 on
                    // restart.
                    ゲームレベル++;
                    if (i入門 == ゲームレベル) { ゲームパターン = ゲームパターン種別.入門; }
                    else if (i高速 == ゲームレベル) { ゲームパターン = ゲームパターン種別.高速; }
                    else if (iAI == ゲームレベル) { ゲームパターン = ゲームパターン種別.AI; }
                    else if (iAI高速 == ゲームレベル) { ゲームパターン = ゲームパターン種別.AI高速; }
                    else if (iエンディング == ゲームレベル)
                    {
                        if (m_bSoundUse)
                        {
                            soundBank.PlayCue("toujyo");
                        }//コングラッチレーション!!
                    }
                }
            }

            // Runs whether or not play is running, so the chase camera and the markers follow
            // camera input during a pause.
            Update_Graphics();

            if (m_bSoundUse)
            {
                // The XNA audio engine is updated once per frame so that cues play and volume
                // changes take effect.
                audioEngine.Update();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Chooses unitB's steer target in AI高速 from each unit's bearing to the other (from 方位測定)
        /// and their distance. The result is a point one unit along our own third row, a point 8
        /// units along the enemy's third row, or a point 64 units to one side of the enemy along
        /// its first row. The choice is stored in AI機動表示. Compared with AI機動 it has no
        /// return-to-centre rule and leads by 8 instead of 4.
        /// </summary>
        private Vector3 AI高速機動(unitModel 自unit, unitModel 敵unit)
        {
            // unitAの射程 ： unitB弾丸速度
            // unitB移動速度：unitA = 4 ： 1
            Vector3 v3T = 敵unit.pos;

            float fAngle自unit = 自unit.方位測定(敵unit.pos);
            float fAngle敵unit = 敵unit.方位測定(自unit.pos);

            Vector3 v3EA = 敵unit.pos - 自unit.pos;
            float f距離EA = v3EA.Length();

            // The angles from 方位測定 are compared in degrees. Above 90 the enemy is outside our
            // forward half. Going straight is chosen only when near the enemy's range (within
            // 110%), nearly in its forward cone (under 8°), faster than it, and still outside its
            // range, so we run out of reach.
            if (fAngle自unit > 90)
            {
                if (f距離EA < 敵unit.射程 * 1.1f)
                {
                    if (fAngle敵unit < 8f)
                    {
                        if (自unit.最高速度 > 敵unit.最高速度 && f距離EA > 敵unit.射程)
                        {
                            // A target one unit along unitB's own third row, the direction this
                            // code treats as straight ahead, keeps unitB on its current line.
                            v3T = 自unit.pos + new Vector3(自unit.単位行列.M31, 自unit.単位行列.M32, 自unit.単位行列.M33);

                            AI機動表示 = "直進";

                            return v3T;
                        }
                    }
                }
            }
            else
            {
                // 相手の後方回り込み

                if (fAngle敵unit > 30f)
                {
                    // Reached when the enemy lies within 90° of our heading but we are more than
                    // 30° off its nose. The target is 8 units along the enemy's third row, cutting
                    // across the path ahead of it.
                    Vector3 v3XF;
                    v3XF = new Vector3(敵unit.単位行列.M31, 敵unit.単位行列.M32, 敵unit.単位行列.M33);
                    v3XF = v3XF * 8f;
                    v3T = 敵unit.pos + v3XF;

                    AI機動表示 = "前方に";

                    return v3T;
                }
            }

            // Fallback flank move using candidate points 64 units out along the enemy's first row,
            // one on each side. Adding the enemy-minus-self vector and comparing lengths picks the
            // side whose first row points back toward us. For example, with the enemy at the
            // origin, its first row (1,0,0) and us at (10,0,0), the lengths are 9 and 11, so
            // (64,0,0) is chosen.
            Vector3 v3YF = new Vector3(敵unit.単位行列.M11, 敵unit.単位行列.M12, 敵unit.単位行列.M13);

            Vector3 v3YF2 = -v3YF;
            Vector3 v3Pos = (v3YF * 64f) + 敵unit.pos;
            Vector3 v3Pos2 = (v3YF2 * 64f) + 敵unit.pos;

            v3YF += v3EA;
            v3YF2 += v3EA;

            if (v3YF.Length() < v3YF2.Length())
            {
                AI機動表示 = "     >>>";

                v3T = v3Pos;
            }
            else
            {
                AI機動表示 = "<<<";

                v3T = v3Pos2;
            }

            return v3T;
        }
        /// <summary>
        /// Chooses unitB's steer target in AI mode using the same tree as AI高速機動, with two
        /// differences. A return-to-centre rule comes first, and the cut-across point leads the
        /// enemy by 4 instead of 8.
        /// </summary>
        private Vector3 AI機動(unitModel 自unit, unitModel 敵unit)
        {
            Vector3 v3T = 敵unit.pos;
            // unitAの射程 ： unitB弾丸速度
            // unitB移動速度：unitA = 4 ： 1

            float fAngle自unit = 自unit.方位測定(敵unit.pos);
            float fAngle敵unit = 敵unit.方位測定(自unit.pos);

            float f自unit位置Len = 自unit.pos.Length();
            Vector3 v3EA = 敵unit.pos - 自unit.pos;
            float f距離EA = v3EA.Length();

            // Distance from the world origin overrides every other choice. (200,150,0) has length
            // exactly 250 and does not trigger it; anything farther steers unitB back to the
            // origin.
            if (f自unit位置Len > 250f)
            {
                // 中心に戻る
                AI機動表示 = "中心へ";
                return Vector3.Zero;
            }

            // Straight ahead is chosen only in a narrow band. For an enemy 射程 of 26.5, the
            // distance must lie between 26.5 and 29.15, and the other bearing and speed tests must
            // also hold.
            if (fAngle自unit > 90)
            {
                if (f距離EA < 敵unit.射程 * 1.1f)
                {
                    if (fAngle敵unit < 8f)
                    {
                        if (自unit.最高速度 > 敵unit.最高速度 && f距離EA > 敵unit.射程)
                        {
                            v3T = 自unit.pos + new Vector3(自unit.単位行列.M31, 自unit.単位行列.M32, 自unit.単位行列.M33);

                            AI機動表示 = "直進";

                            return v3T;
                        }
                    }
                }
            }
            else
            {
                // 相手の後方回り込み

                if (fAngle敵unit > 30f)
                {
                    // A lead of 4 units along the enemy's third row, half of AI高速機動's 8.
                    Vector3 v3XF;
                    v3XF = new Vector3(敵unit.単位行列.M31, 敵unit.単位行列.M32, 敵unit.単位行列.M33);
                    v3XF = v3XF * 4f;
                    v3T = 敵unit.pos + v3XF;

                    AI機動表示 = "前方に";

                    return v3T;
                }
            }


            // Same side choice as in AI高速機動: the 64-unit flank point whose side faces us.
            Vector3 v3YF = new Vector3(敵unit.単位行列.M11, 敵unit.単位行列.M12, 敵unit.単位行列.M13);

            Vector3 v3YF2 = -v3YF;
            Vector3 v3Pos = (v3YF * 64f) + 敵unit.pos;
            Vector3 v3Pos2 = (v3YF2 * 64f) + 敵unit.pos;

            v3YF += v3EA;
            v3YF2 += v3EA;

            if (v3YF.Length() < v3YF2.Length())
            {
                AI機動表示 = "     >>>";

                v3T = v3Pos;
            }
            else
            {
                AI機動表示 = "<<<";

                v3T = v3Pos2;
            }

            return v3T;
        }

        /// <summary>
        /// Chase-view bookkeeping done every frame. It rebuilds view, places unitB's direction
        /// marker and chooses which marker model to show, shifts the grid and puts unit球 and
        /// unitBall on unitA. In the world view it does nothing, so these objects keep their last
        /// values.
        /// </summary>
        private void Update_Graphics()
        {
            if (1 == cameraState)
            {
                // 現在地算出
                DrawUnit表示();

                // unitB方向点 is a point on the 4-unit sphere around unitA, in the direction of
                // unitB. If the two positions coincide, Normalize gives NaN.
                Vector3 unitB方向点 = unitB.pos - unitA.pos;
                unitB方向点.Normalize();
                unitB方向点 *= 半径unit球;
                unitB方向点 += unitA.pos;

                // unit球 takes both unitA's position and orientation so that it turns with the
                // craft.
                unit球.pos = unitA.pos;
                unit球.単位行列 = unitA.単位行列;

                Matrix 球試算 = Matrix.CreateTranslation(unitB方向点) * view * projection;
                // M43 of the translation times view times projection is the clip-space w of
                // unitB方向点, which is its view depth. If the depth exceeds Unit視点距離, unitB's
                // marker lies beyond the chase distance and unitS2 is shown. Otherwise unitS1 is
                // shown.
                if (0f > Unit視点距離 - 球試算.M43)
                {
                    b_unitS表示判定 = true;

                    // Whichever marker is shown takes unitB's orientation as well as the marker
                    // point.
                    unitS2.pos = unitB方向点;
                    unitS2.単位行列 = unitB.単位行列;
                }
                else
                {
                    b_unitS表示判定 = false;

                    unitS1.pos = unitB方向点;
                    unitS1.単位行列 = unitB.単位行列;
                }

                // Only one grid step per axis is taken each frame. With the grid at the origin and
                // unitA at (60, -20, 130), X and Z move to 100 and Y stays, and a jump of more
                // than 150 on an axis takes several frames to catch up.
                Vector3 vA_unitGrid = unitA.pos - グリッドpos;

                // The grid origin steps one spacing (100) toward unitA on an axis once unitA is more
                // than half a spacing away on it, so the grid follows the craft.
                if (グリッド間隔半分 < vA_unitGrid.X)
                { グリッドpos.X += グリッド間隔; }
                else if (-グリッド間隔半分 > vA_unitGrid.X)
                { グリッドpos.X -= グリッド間隔; }

                if (グリッド間隔半分 < vA_unitGrid.Y)
                { グリッドpos.Y += グリッド間隔; }
                else if (-グリッド間隔半分 > vA_unitGrid.Y)
                { グリッドpos.Y -= グリッド間隔; }

                if (グリッド間隔半分 < vA_unitGrid.Z)
                { グリッドpos.Z += グリッド間隔; }
                else if (-グリッド間隔半分 > vA_unitGrid.Z)
                { グリッドpos.Z -= グリッド間隔; }

                // unitBall follows unitA's position and orientation and is drawn translucent at
                // the end of the chase-view pass.
                unitBall.pos = unitA.pos;
                unitBall.単位行列 = unitA.単位行列;
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
            // 基本的に呼び順は　不透明、半透明の奥→半透明の手前、ＵＩの順

            unitA.ビームDraw(graphics, view, projection);
            // Both units' beams and AC, and unitB's model, are drawn in both modes; unitA's own
            // model is drawn in the mode branches below.
            unitA.acDraw(graphics, view, projection);
            unitB.Draw(graphics, view, projection);
            unitB.ビームDraw(graphics, view, projection);
            unitB.acDraw(graphics, view, projection);

            #region 必要なら不透明のDraw
            switch (cameraState)
            {
                case 0:
                    // World view: the grid is fixed on the origin and unitA is drawn opaque. Both
                    // trails are drawn with a last argument of 200 while running and 4000 when
                    // stopped.
                    正4面体.Drawグリッド(graphics, effect, view, projection, 6, グリッド間隔, Vector3.Zero);
                    unitA.Draw(graphics, view, projection);


                    if (bゲーム進行)
                    {
                        unitA.軌跡Draw(graphics, effect, view, projection, GameCount, 200);
                        unitB.軌跡Draw(graphics, effect, view, projection, GameCount, 200);

                    }
                    else
                    {
                        unitA.軌跡Draw(graphics, effect, view, projection, GameCount, 4000);
                        unitB.軌跡Draw(graphics, effect, view, projection, GameCount, 4000);
                    }



                    // Drawn with effect2, whose g_Len was set from the orbit distance earlier this
                    // frame.
                    ワールド線球.Draw(graphics, effect2, view, projection);
                    break;
                case 1:
                    // ビーク表示 ビーク距離１ｍ

                    正4面体.Drawグリッド(graphics, effect, view, projection, 6, グリッド間隔, グリッドpos);

                    // Only the marker chosen by Update_Graphics is drawn.
                    if (b_unitS表示判定)
                    {
                        unitS2.Draw(graphics, view, projection);
                    }
                    else
                    {
                        unitS1.Draw(graphics, view, projection);
                    }

                    // Chase-view trails: both use 4000 when stopped and 200 while running with the
                    // camera beyond 120. Closer in while running, only unitB's trail is drawn.
                    if (!bゲーム進行)
                    {
                        unitA.軌跡Draw(graphics, effect, view, projection, GameCount, 4000);
                        unitB.軌跡Draw(graphics, effect, view, projection, GameCount, 4000);
                    }
                    else if (bゲーム進行 && 120f < Unit視点距離)
                    {
                        unitA.軌跡Draw(graphics, effect, view, projection, GameCount, 200);
                        unitB.軌跡Draw(graphics, effect, view, projection, GameCount, 200);
                    }
                    else
                    {
                        unitB.軌跡Draw(graphics, effect, view, projection, GameCount, 200);
                    }


                    // g_Len is changed between the two sphere draws: the chase distance for unit球,
                    // then the camera's distance from the origin for the world sphere, with
                    // effect2's matrix replaced by this frame's view * projection.
                    effect2.Parameters["g_Len"].SetValue(Unit視点距離);
                    unit球.Draw(graphics, effect, effect2, view, projection, m_射程表示A);
                    effect2.Parameters["WorldViewProj"].SetValue(view * projection);
                    effect2.Parameters["g_Len"].SetValue(unit表示カメラ距離);
                    ワールド線球.Draw2(graphics, effect2);

                    #region 透明物体は最後に Draw

                    // 透明物体は最後に Draw

                    if (b_unitA表示)
                    {
                        // Translucent objects come last; unitA can be hidden with the A key or pad
                        // A.
                        unitA.DrawAlpha(graphics, view, projection);
                    }

                    unitBall.DrawAlpha(graphics, view, projection);

                    break;
                    #endregion
            }
            #endregion

            // Overlays appear only while play is stopped. Help shows the pad or keyboard picture
            // depending on whether a pad is connected. Otherwise an undecided round shows the
            // pause picture and a decided one shows the win or loss picture for its mode.
            if (false == bゲーム進行)
            {
                // SaveStateMode.SaveState restores the device state at End, so the sprite pass
                // does not change the render states used by the next frame's 3D drawing.
                spBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.SaveState);

                Vector2 v2 = new Vector2(0, 0);

                if (b_Help表示)
                {
                    if (GamePad.GetState(PlayerIndex.One).IsConnected)
                    {
                        spBatch.Draw(textureHelpPad, v2, Color.White);
                    }
                    else
                    {
                        spBatch.Draw(textureHelpKey, v2, Color.White);
                    }
                }
                else
                {
                    switch (GAME結果)
                    {
                        case 結果種別.進行中:
                            spBatch.Draw(textureポーズ, v2, Color.White);
                            break;
                        case 結果種別.win:
                            switch (ゲームパターン)
                            {
                                case ゲームパターン種別.入門:
                                    spBatch.Draw(textureWin1, v2, Color.White);
                                    break;
                                case ゲームパターン種別.高速:
                                    spBatch.Draw(textureWin2, v2, Color.White);
                                    break;
                                case ゲームパターン種別.AI:
                                    spBatch.Draw(textureWin3, v2, Color.White);
                                    break;
                                case ゲームパターン種別.AI高速:
                                    // The ending picture appears only when this win took the level
                                    // to 29; later AI高速 wins show win4.
                                    if (iエンディング == ゲームレベル)
                                    {
                                        spBatch.Draw(textureエンディング, v2, Color.White);
                                    }
                                    else
                                    {
                                        spBatch.Draw(textureWin4, v2, Color.White);
                                    }

                                    break;
                            }
                            break;
                        case 結果種別.loss:
                            switch (ゲームパターン)
                            {
                                case ゲームパターン種別.入門:
                                    spBatch.Draw(textureLoss1, v2, Color.White);
                                    break;
                                case ゲームパターン種別.高速:
                                    spBatch.Draw(textureLoss2, v2, Color.White);
                                    break;
                                case ゲームパターン種別.AI:
                                    spBatch.Draw(textureLoss3, v2, Color.White);
                                    break;
                                case ゲームパターン種別.AI高速:
                                    spBatch.Draw(textureLoss4, v2, Color.White);
                                    break;
                            }
                            break;
                    }
                }

                spBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
