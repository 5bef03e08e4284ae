using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace RenbeTo.Input
{
    /// <summary>
    /// A static keyboard, the companion of CMouse.
    /// </summary>
    public static class CKeyboard
    {
        private static KeyboardState m_keyboardState;
        private static KeyboardState m_lastKeyboardState;

        /// <summary>
        /// The current state of the keyboard
        /// </summary>
        public static KeyboardState State { get { return m_keyboardState; } }

        /// <summary>
        /// The last state of the keyboard. Used for changes
        /// </summary>
        public static KeyboardState LastState { get { return m_lastKeyboardState; } }

        /// <summary>
        /// Reads the current keyboard state. Call once per frame.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            m_lastKeyboardState = m_keyboardState;
            m_keyboardState = Keyboard.GetState();
        }
    }
}
