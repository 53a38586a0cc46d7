/*
 * Panel table kinds: the UIType values of a panel row that put the panel under a perspective UI
 * camera. They are the camera indexes of those cameras.
 */
public class Holder_Panel
{
    public enum ePanelType
    {
        Perspective = eUICameraType.PerspectiveOne,
        Perspective_Fixed = eUICameraType.PerspectiveFixed
    }
}
