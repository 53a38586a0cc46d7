using UnityEngine;

//Holder
public class MonsterHolder : BaseHolder<MonsterContent>
{
}
