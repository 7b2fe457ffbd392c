namespace DashConfig.Properties
{
    /// <summary>
    /// Typed access to the images in Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("DashConfig.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap sw_on => (global::System.Drawing.Bitmap)ResourceManager.GetObject("sw_on");
        internal static global::System.Drawing.Bitmap sw_off => (global::System.Drawing.Bitmap)ResourceManager.GetObject("sw_off");
        internal static global::System.Drawing.Bitmap sw_dis => (global::System.Drawing.Bitmap)ResourceManager.GetObject("sw_dis");
        internal static global::System.Drawing.Bitmap connected => (global::System.Drawing.Bitmap)ResourceManager.GetObject("connected");
        internal static global::System.Drawing.Bitmap disconnected => (global::System.Drawing.Bitmap)ResourceManager.GetObject("disconnected");
        internal static global::System.Drawing.Bitmap initializing => (global::System.Drawing.Bitmap)ResourceManager.GetObject("initializing");
        internal static global::System.Drawing.Bitmap monitor => (global::System.Drawing.Bitmap)ResourceManager.GetObject("monitor");
        internal static global::System.Drawing.Bitmap @get => (global::System.Drawing.Bitmap)ResourceManager.GetObject("get");
        internal static global::System.Drawing.Bitmap send => (global::System.Drawing.Bitmap)ResourceManager.GetObject("send");
        internal static global::System.Drawing.Bitmap gear => (global::System.Drawing.Bitmap)ResourceManager.GetObject("gear");
        internal static global::System.Drawing.Bitmap dashboard => (global::System.Drawing.Bitmap)ResourceManager.GetObject("dashboard");
        internal static global::System.Drawing.Bitmap setting2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("setting2");
        internal static global::System.Drawing.Bitmap dash => (global::System.Drawing.Bitmap)ResourceManager.GetObject("dash");
        internal static global::System.Drawing.Bitmap dash_time => (global::System.Drawing.Bitmap)ResourceManager.GetObject("dash_time");
        internal static global::System.Drawing.Bitmap CorteMotor => (global::System.Drawing.Bitmap)ResourceManager.GetObject("CorteMotor");
    }
}
