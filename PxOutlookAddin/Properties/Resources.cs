namespace PxOutlookAddin.Properties
{
    /// <summary>
    /// The add-in's resources: icon1 is the toolbar button's picture (a blank placeholder).
    /// </summary>
    internal class Resources
    {
        internal static System.Drawing.Bitmap icon1
        {
            get
            {
                return new System.Drawing.Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("PxOutlookAddin.Resources.icon1.png"));
            }
        }
    }
}
