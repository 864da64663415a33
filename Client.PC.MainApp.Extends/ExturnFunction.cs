/*
 * Adds a TextBox extension that pushes the current Text into its bound source right away.
 */
using System.Windows.Controls;

namespace System
{
    public static class ExturnFunction
    {
        /// <summary>
        ///     绑定源UpDate更新，让双向绑定数据从ui界面提交到数据对象正确更新
        /// </summary>
        /// <param name="textbox"></param>
        public static void UpdateSource(this TextBox textbox)
        {
            // Text must be data-bound, since GetBindingExpression returns null otherwise.
            textbox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
