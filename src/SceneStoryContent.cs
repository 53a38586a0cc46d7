/*
 * A scene story row; only its key is read (base.Init).
 */
using System;

[Serializable]
public class SceneStoryContent : BaseContent
{
}
