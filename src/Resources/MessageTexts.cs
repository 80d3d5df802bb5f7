namespace App.Resources
{
    /// <summary>
    /// Stands in for the program's hidden message texts: each member returns its own name.
    /// </summary>
    public static class MessageTexts
    {
        public static string 提示
        {
            get { return nameof(提示); }
        }

        public static string 确定
        {
            get { return nameof(确定); }
        }

        public static string zLhjDqxhgl()
        {
            return nameof(zLhjDqxhgl);
        }

        public static string VWsjVVq9Ol()
        {
            return nameof(VWsjVVq9Ol);
        }

        public static string iVJjAQ3TWH()
        {
            return nameof(iVJjAQ3TWH);
        }

        public static string bBHjcSQT10()
        {
            return nameof(bBHjcSQT10);
        }
    }
}
