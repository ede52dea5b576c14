namespace zalvoLix.Utl3Manager.Properties
{
    /// <summary>Strongly typed access to the Manager's images (Resources.resx).</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("zalvoLix.Utl3Manager.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>The close button's image.</summary>
        internal static global::System.Drawing.Bitmap delete
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("delete", resourceCulture))); }
        }

        /// <summary>The marker drawn on selected samples.</summary>
        internal static global::System.Drawing.Bitmap SampleIndicator
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SampleIndicator", resourceCulture))); }
        }
    }
}
