/*
 * Callback given the state being entered; as a System.Enum it accepts any enum type.
 */
using System;

using UnityEngine;

public delegate void EntryAction( System.Enum stateToEnter );
