/// <summary>
/// Called when a pop frame is closed.
/// </summary>
public delegate void PopFrameCallBack();
