namespace DetectionTool2.SkinClass
{
    public enum RoundStyle
    {
        None,
        All
    }
}
