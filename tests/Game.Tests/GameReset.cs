using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Sdk;

// The game keeps its state in statics (singletons) and the engine stand-in in one player loop: tests
// run one at a time, and each starts from a fresh game (TestHarness.Fresh).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: GameReset]

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
public class GameResetAttribute : BeforeAfterTestAttribute
{
    public override void Before(MethodInfo methodUnderTest)
    {
        TestHarness.Fresh();
    }

    /// <summary>Forgets every SingletonObject and SingletonBehaviour instance of the game.</summary>
    public static void ResetSingletons()
    {
        Type[] holders = { typeof(SingletonObject<>), typeof(SingletonBehaviour<>) };
        foreach (Type t in typeof(ClientMain).Assembly.GetTypes())
        {
            if (t.IsAbstract || t.IsGenericTypeDefinition || t.GetConstructor(Type.EmptyTypes) == null)
                continue;
            foreach (Type h in holders)
            {
                Type closed;
                try { closed = h.MakeGenericType(t); }
                catch (ArgumentException) { continue; }
                foreach (FieldInfo f in closed.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                    f.SetValue(null, null);
            }
        }
    }
}
