/*
 * Creates a square ARGB32 render texture without mipmaps and makes it the given camera's render
 * target. Release undoes that binding and frees the GPU and managed objects.
 */
using UnityEngine;

public class ProjectorTexture 
{
    private RenderTexture _RenderTexture;
    private Camera _Camera;

    public ProjectorTexture(Camera camera,int size)
    {
        _RenderTexture = null;

        _RenderTexture = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		// The texture is created first and its anisotropy, filtering and mipmap settings are
		// applied afterwards.
		_RenderTexture.Create();
        _RenderTexture.anisoLevel = 0;
        _RenderTexture.filterMode = FilterMode.Bilinear;
        _RenderTexture.useMipMap = false;

        camera.targetTexture = _RenderTexture; 
        _Camera = camera;
    }

    public Texture GetTexture()
    {
        return _RenderTexture;
    }

    public RenderTexture GetRenderTexture()
    {
        return _RenderTexture;
    }

    public void Release()
    { 
        if (_RenderTexture != null)
        {
            // The camera is detached only if it still points at this texture, so a camera already
            // retargeted to a newer texture is left alone.
            if (_Camera != null && _Camera.targetTexture == _RenderTexture)
                _Camera.targetTexture = null;
            _RenderTexture.Release();
            Object.Destroy(_RenderTexture);
        }
        _Camera = null;
        _RenderTexture = null;
    }

}
