using UnityEngine;

//Holder
public class EquipModelHolder : BaseHolder<EquipModelContent>
{
}
