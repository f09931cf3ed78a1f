namespace GTOMP.Properties
{
    /// <summary>
    /// Resources.resx の読み出し（FormPackのプレビューで使う画像）
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GTOMP.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap FileNotFound
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("FileNotFound"); }
        }

        internal static global::System.Drawing.Bitmap FileNotFound_j
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("FileNotFound_j"); }
        }
    }
}
