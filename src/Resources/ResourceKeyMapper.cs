namespace App.Resources
{
    /// <summary>
    /// Stands in for the program's hidden string table: the texts stay hidden, and each number
    /// gives a placeholder token made from the number alone.
    /// </summary>
    public static class ResourceKeyMapper
    {
        public static string JFRA5AvJ8m(int id)
        {
            return "[" + id + "]";
        }
    }
}
