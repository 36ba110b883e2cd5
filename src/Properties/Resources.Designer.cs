namespace TianMaoTaoBao_WholePage.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("TianMaoTaoBao_WholePage.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon _4882
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("_4882"); }
        }
    }
}
