using UnityEngine;

//Holder
public class MonsterModelHolder : BaseHolder<MonsterModelContent>
{
}
