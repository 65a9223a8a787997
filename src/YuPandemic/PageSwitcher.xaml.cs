/*
 * Root container that shows one page at a time. Navigate replaces Content, and Title is shown
 * first if the markup sets no content.
 */
using System.Windows;
using System.Windows.Controls;

namespace YuPandemic
{
    public partial class PageSwitcher : UserControl
    {
        public PageSwitcher()
        {
            InitializeComponent();
            if (Content == null)
                Content = new Title();  // 初期画面はTitle
        }

        public void Navigate(UserControl next)
        {
            Content = next;
        }
    }
}
