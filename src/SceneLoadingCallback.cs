/// <summary>
/// Called for a scene loading step.
/// </summary>
public delegate void SceneLoadingCallback();
