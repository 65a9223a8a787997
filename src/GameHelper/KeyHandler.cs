/*
 * Tracks which keys are held on one element: KeyDown adds a key only if it is absent, KeyUp
 * removes it, so each held key appears once in the list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace GameHelper
{
    /// <summary>
    /// ゲームを載せた要素のキー入力を受け取り、押されているキーを保持するクラス
    /// </summary>
    public class KeyHandler
    {
        private List<Key> pressedKeys = new List<Key>();//押されているキー

        public KeyHandler(FrameworkElement target)
        {
            target.KeyDown += new KeyEventHandler(target_KeyDown);
            target.KeyUp += new KeyEventHandler(target_KeyUp);
        }

        private void target_KeyDown(object sender, KeyEventArgs e)
        {
            // Key repeat raises KeyDown again, so each key is kept once.
            if (!pressedKeys.Contains(e.Key))
            {
                pressedKeys.Add(e.Key);
            }
        }

        private void target_KeyUp(object sender, KeyEventArgs e)
        {
            // List.Remove drops the single copy the KeyDown guard allows, and does nothing for a
            // key whose KeyDown this handler never saw.
            pressedKeys.Remove(e.Key);
        }
    }
}
