/*
 * Creates the Game1 instance and runs it. If Run throws, shows the exception message in a message
 * box. The using block disposes the game either way.
 */
using System;
using System.Windows.Forms;

namespace ExClientSizeChanged
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                try
                {
                    game.Run();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("すみません。このPCでは動かないようです。\n" + ex.Message);
                }
            }

            
        }
    }
}
