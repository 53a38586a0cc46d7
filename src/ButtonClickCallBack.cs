/// <summary>
/// Callback that receives the PopFrameMediator.ClickType value of the clicked button.
/// </summary>
public delegate void ButtonClickCallBack(PopFrameMediator.ClickType mClickType);
