using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DetectionTool2.Bizlogic
{
    public static class ChangLanguage
    {
        /// <summary>
        /// Applies the localized resources of type to the form ($this) and to every control in
        /// it, by control Name.
        /// </summary>
        public static void SetLang(Control form, Type type)
        {
            Apply(new ComponentResourceManager(type), form, "$this");
        }

        private static void Apply(ComponentResourceManager resources, Control control, string name)
        {
            resources.ApplyResources(control, name);
            foreach (Control child in control.Controls)
            {
                Apply(resources, child, child.Name);
            }
        }
    }
}
