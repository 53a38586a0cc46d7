/*
 * Builds collider-free primitive objects and drives alpha fades on them for screen overlays.
 * CreateCameraFadeObject makes an inactive, fully transparent black primitive parented to the
 * camera, which AlphaFadeTo can later show and fade. The second AlphaFadeTo overload starts a
 * chain: fade to one alpha, wait, fade to another, then destroy the object. The chain's state
 * travels only in object arrays passed between the callbacks, so the packing order must match the
 * unpacking indices.
 */
using UnityEngine;

public class WeatherCommon : 
    SingletonObject<WeatherCommon>
{
	public WeatherCommon()
	{
	}

    // 创建Unity基本对象
    public GameObject CreateUnityObject(PrimitiveType objType, Material material, Vector3 position, Quaternion rotation, Vector3 scale, Transform parent = null, Space space = Space.World)
    {
        GameObject obj = null;
        if (material == null)
        {
            return obj;
        }
        obj = GameObject.CreatePrimitive(objType);
        // The collider is destroyed so the overlay never blocks raycasts or physics.
        Collider collider = obj.GetComponent<Collider>();
        if (collider != null)
        {
            Object.Destroy(collider);
        }
        if (space == Space.World)
        {
            obj.transform.localScale = scale;
        }
        obj.GetComponent<Renderer>().material = material;
        obj.transform.parent = parent;
        if (space == Space.World)
        {
            obj.transform.position = position;
            obj.transform.rotation = rotation;
        }
        else
        {
            obj.transform.localPosition = position;
            obj.transform.localRotation = rotation;
            obj.transform.localScale = scale;
        }
        return obj;
    }

    // 创建摄像头渐变Cube
    public void CreateCameraFadeObject(out GameObject obj, PrimitiveType type, Transform parent = null, string shaderName = null)
    {
        if (shaderName == null)
        {
            shaderName = "MyMobile/Color/Blend_Late";
        }
        Shader shader = DynamicShader.GetShader(shaderName);
        if (shader == null)
        {
            obj = null;
            return;
        }
        Material material = new Material(shader);
        material.color = new Color(0, 0, 0, 0);

        Transform parentObj = parent;
        if (parentObj == null)
        {
            // With no parent given, the object is attached to the camera, so its local placement
            // below keeps it in front of the view.
            parentObj = SingletonObject<CCamera>.GetInst().GetCameraObj().transform;
        }
        obj = this.CreateUnityObject(type, material, new Vector3(0, 0, 0.751f), Quaternion.Euler(0, 0, 180), new Vector3(2.4f, 1.5f, 1.5f), parentObj, Space.Self);
        // It stays inactive until AlphaFadeTo activates it.
        obj.SetActive(false);
    }

    /// <summary>
    /// The callback always runs, even when obj is missing, so a caller waiting on it still
    /// continues.
    /// </summary>
    public void AlphaFadeTo(GameObject obj, float time, float fadeTo, bool effecttimescale, OnCallBack callback, params object[] args)
    {
        if (!obj)
        {
            if (callback != null)
            {
                callback(args);
            }
            return;
        }

        obj.SetActive(true);
        // A zero time skips iTween and sets black at fadeTo's alpha at once.
        if (time == 0)
        {
            obj.GetComponent<Renderer>().material.color = new Color(0, 0, 0, fadeTo);
            if (callback != null)
            {
                callback(args);
            }
        }
        else
        {
            // iTween calls callback with args when the tween ends.
            iTween.FadeTo(obj, iTween.Hash(
                "amount", fadeTo,
                "includechildren", false,
                "time", time,
                "effecttimescale", effecttimescale,
                "oncomplete", callback,
                "oncompleteparams", args
                ));
        }
    }

    // 淡入+淡出
    public void AlphaFadeTo(GameObject obj, Color color, float time, float start, float end, float delayTime)
    {
        obj.GetComponent<Renderer>().material.color = color;
        obj.SetActive(true);
        iTween.FadeTo(obj, iTween.Hash(
            "amount", start,
            "includechildren", false,
            "time", time,
            "effecttimescale", false,
            "oncomplete", new OnCallBack(this.OnFadeEnd),
            "oncompleteparams", new object[] { obj, time, end, delayTime }));
    }

    // 淡入+淡出
    private void OnFadeEnd(params object[] args)
    {
        GameObject obj = args[0] as GameObject;
        if (obj == null)
        {
            return;
        }

        float time = (float)args[1];
        float end = (float)args[2];
        float delayTime = (float)args[3];
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(delayTime, new RegisterEvent(this.FadeBack), new object[] { obj, time, end });
    }

    // 淡入+淡出
    private void FadeBack(params object[] args)
    {
        GameObject obj = args[0] as GameObject;
        if (obj == null)
        {
            return;
        }
        float time = (float)args[1];
        float end = (float)args[2];
        iTween.FadeTo(obj, iTween.Hash(
            "amount", end,
            "includechildren", false,
            "time", time,
            "looptype", iTween.LoopType.none,
            "oncomplete", new OnCallBack(this.OnComplete),
            "oncompleteparams", new object[] { obj }));
    }

    private void OnComplete(params object[] args)
    {
        GameObject obj = args[0] as GameObject;
        if (obj != null)
        {
            Object.Destroy(obj);
        }
    }
}
