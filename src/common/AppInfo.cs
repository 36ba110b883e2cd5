namespace TianMaoTaoBao_WholePage.common
{
    /// <summary>
    /// The app's update settings, read from Config.ini.
    /// </summary>
    public class AppInfo
    {
        public string Rj_id { get; set; }
        public string UpdateUrl { get; set; }

        public static AppInfo Load()
        {
            return new AppInfo { Rj_id = INIhelp.GetValue("Rj_id"), UpdateUrl = INIhelp.GetValue("UpdateUrl") };
        }
    }
}
