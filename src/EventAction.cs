/*
 * Transition callback given the source state, the event and the target state, each as a value of
 * any enum type.
 */
using System;

using UnityEngine;

public delegate void EventAction( System.Enum fromStateValue, System.Enum eventValue, System.Enum toStateValue );
