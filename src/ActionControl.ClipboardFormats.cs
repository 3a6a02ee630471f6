using System.Windows.Forms;

namespace Rags
{
    public sealed partial class ActionControl : UserControl
    {
        /// <summary>
        /// DataFormats.GetFormat registers the name with the Windows clipboard on first use. Any
        /// process that registers the same string gets the same format id, so an item copied in one
        /// instance can be pasted in another. Static initialisation runs once per process.
        /// </summary>
        public static DataFormats.Format ActionFormat = DataFormats.GetFormat ("A5A16069ABFC4ca8887C5504D3B20D12");
        public static DataFormats.Format ConditionFormat = DataFormats.GetFormat ("EF3263200EB348dba61AAFE4BE1BEF9B");
        public static DataFormats.Format CommandFormat = DataFormats.GetFormat ("CE33526E6FA047188F2B569931C0A7B2");
    }
}
