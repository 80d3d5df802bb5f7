namespace App.Resources
{
    /// <summary>
    /// Stands in for the program's hidden localized layout values: the numbers InputForm's
    /// designer code sets.
    /// </summary>
    public static class ResourceStrings
    {
        public static string LocalizedText04()
        {
            return "143";
        }

        public static string LocalizedText05()
        {
            return "193";
        }

        public static string LocalizedText06()
        {
            return "183";
        }

        public static string LocalizedText07()
        {
            return "138";
        }
    }
}
