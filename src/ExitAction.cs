/*
 * Callback given the state being left; as a System.Enum it accepts any enum type.
 */
using System;

using UnityEngine;

public delegate void ExitAction( System.Enum stateToLeave );
