/*
 * Handler given an event value of any enum type; it returns nothing.
 */
using System;

using UnityEngine;

public delegate void FSMEventHandler( System.Enum eventValue );
