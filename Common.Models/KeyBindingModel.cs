namespace Common.Models
{
    /// <summary>
    /// Holds only the two nested types; the outer class has no members of its own.
    /// </summary>
    public class KeyBindingModel
    {
        public class KeyModel
        {
            /// <summary>
            /// 按键的值
            /// </summary>
            public string Key { set; get; }

            /// <summary>
            /// 按键的名称
            /// </summary>
            public string Name { set; get; }
        }

        /// <summary>
        /// Uses Value where KeyModel uses Key, so the two are not interchangeable in bindings.
        /// </summary>
        public class FunctionModel
        {
            /// <summary>
            /// 按键的值
            /// </summary>
            public string Value { set; get; }

            /// <summary>
            /// 按键的名称
            /// </summary>
            public string Name { set; get; }
        }
    }
}
