/*
 * Binds BaseHolder to HomeNPCContent rows; lookup comes entirely from the base class.
 */
using UnityEngine;

public class HomeNPCHolder : BaseHolder<HomeNPCContent>
{
}
