/*
 * Binds BaseHolder to ExtraAIContent rows; all lookup behaviour comes from the base class.
 */
using UnityEngine;

public class ExtraAIHolder : BaseHolder<ExtraAIContent>
{

}
