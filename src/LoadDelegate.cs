/// <summary>
/// Called when an asset has loaded, with the caller's interim key and the asset.
/// </summary>
public delegate void LoadDelegate(string interim, UnityEngine.Object asset);
