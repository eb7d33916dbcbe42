namespace SMUIBaseLib.Properties
{
    /// <summary>
    /// The library's resources (Resources.resx): the wizard's header image.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("SMUIBaseLib.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap SMWzHeader
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SMWzHeader");
            }
        }
    }
}
