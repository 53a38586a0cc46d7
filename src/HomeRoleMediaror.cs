/*
 * A RoleMediator subclass whose constructor only calls the base constructor.
 */
using UnityEngine;

public class HomeRoleMediaror : RoleMediator
{
    public HomeRoleMediaror() : base() { }
}
