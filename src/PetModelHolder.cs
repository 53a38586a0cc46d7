/*
 * Binds BaseHolder to PetModelContent rows; lookup comes from the base class.
 */
using UnityEngine;

public class PetModelHolder : BaseHolder<PetModelContent>
{
}
