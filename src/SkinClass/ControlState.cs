namespace DetectionTool2.SkinClass
{
    public enum ControlState
    {
        Normal,
        Hover,
        Pressed
    }
}
