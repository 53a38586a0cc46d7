/*
 * Battle variant of RoleMediator that adds nothing beyond the base constructor.
 */
using UnityEngine;


public class BattleRoleMediator : RoleMediator
{
    public BattleRoleMediator():base() { }
}
