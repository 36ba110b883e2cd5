namespace TianMaoTaoBao_WholePage
{
    public static class GlobalParams
    {
        /// <summary>
        /// The update server's answer split on '|': [0] the newest version, [1] the zip's URL.
        /// </summary>
        public static string[] banben_Array;
    }
}
