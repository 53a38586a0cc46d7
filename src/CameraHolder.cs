using UnityEngine;

//Holder
public class CameraHolder : BaseHolder<CameraContent>
{
}
