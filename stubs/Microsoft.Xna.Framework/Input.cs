// Stand-in for XNA Game Studio 3.x, the input devices: written from the game's calls only.
// Keyboard reports the keys held down in the game window (Keys carry the Windows virtual-key
// numbers, as System.Windows.Forms.Keys does). No pad exists here: pad one reports none, and only
// a test's own call may connect it and set its sticks and buttons; SetVibration keeps its values.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Input
{
    public enum Keys
    {
        Tab = 9, Enter = 13, Escape = 27, PageUp = 33, PageDown = 34, Home = 36,
        Left = 37, Up = 38, Right = 39, Down = 40, Insert = 45, A = 65, X = 88, Z = 90,
        NumPad1 = 97, NumPad2 = 98, NumPad3 = 99, NumPad4 = 100, NumPad6 = 102, NumPad8 = 104,
        Add = 107, Subtract = 109, F1 = 112,
    }

    public struct KeyboardState
    {
        readonly HashSet<Keys> keys;

        internal KeyboardState(HashSet<Keys> keys) { this.keys = keys; }

        public bool IsKeyDown(Keys key) { return keys.Contains(key); }
    }

    public static class Keyboard
    {
        /// <summary>Filled by the game window's key events, and by tests.</summary>
        internal static readonly HashSet<Keys> Held = new HashSet<Keys>();

        public static KeyboardState GetState() { return new KeyboardState(new HashSet<Keys>(Held)); }
    }

    public struct MouseState
    {
        public int X { get; internal set; }
        public int Y { get; internal set; }
    }

    public static class Mouse
    {
        /// <summary>The cursor in the active window's client area.</summary>
        public static MouseState GetState()
        {
            System.Drawing.Point p = Control.MousePosition;
            if (Form.ActiveForm != null) { p = Form.ActiveForm.PointToClient(p); }
            return new MouseState { X = p.X, Y = p.Y };
        }
    }

    public enum ButtonState { Released, Pressed }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; internal set; }
        public Vector2 Right { get; internal set; }
    }

    public struct GamePadTriggers
    {
        public float Left { get; internal set; }
        public float Right { get; internal set; }
    }

    public struct GamePadButtons
    {
        public ButtonState A { get; internal set; }
        public ButtonState B { get; internal set; }
        public ButtonState Back { get; internal set; }
        public ButtonState Start { get; internal set; }
        public ButtonState LeftShoulder { get; internal set; }
        public ButtonState RightShoulder { get; internal set; }
        public ButtonState RightStick { get; internal set; }
    }

    public struct GamePadDPad
    {
        public ButtonState Up { get; internal set; }
        public ButtonState Down { get; internal set; }
    }

    public struct GamePadState
    {
        public bool IsConnected { get; internal set; }
        public GamePadThumbSticks ThumbSticks { get; internal set; }
        public GamePadTriggers Triggers { get; internal set; }
        public GamePadButtons Buttons { get; internal set; }
        public GamePadDPad DPad { get; internal set; }
    }

    public static class GamePad
    {
        /// <summary>Pad one: none until a test sets it.</summary>
        internal static GamePadState One;
        internal static float LeftMotor, RightMotor;

        public static GamePadState GetState(PlayerIndex playerIndex) { return One; }

        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            LeftMotor = leftMotor;
            RightMotor = rightMotor;
        }
    }
}
