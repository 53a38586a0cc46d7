/*
 * Home variant of RoleMediator that adds nothing beyond the base constructor.
 */
using UnityEngine;

public class HomeRoleMediator : RoleMediator
{
    public HomeRoleMediator() : base() { }
}
