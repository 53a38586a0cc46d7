public enum eCameraState
{
	CAMERA_STATE_LEAVE
}
