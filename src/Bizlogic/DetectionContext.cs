using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace DetectionTool2.Bizlogic
{
    /// <summary>
    /// The settings of this run, read once from App.config.
    /// </summary>
    public class DetectionContext
    {
        public static readonly DetectionContext Instance = new DetectionContext();

        /// <summary>
        /// The hardware key's device number; "" when unset.
        /// </summary>
        public string DeviceNum = ConfigurationManager.AppSettings["DeviceNum"] ?? "";

        /// <summary>
        /// The comma-separated list of App.config's SpecialControls.
        /// </summary>
        public List<string> SpecialControls = (ConfigurationManager.AppSettings["SpecialControls"] ?? "").Split(',').ToList();
    }
}
