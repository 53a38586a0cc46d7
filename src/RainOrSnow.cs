/*
 * Runs scene weather as a small state machine that ForUpdate advances once per frame. StartRain
 * moves it to Init, which finds the scene's rain, snow, hail, other and ground objects, switches
 * the ground on or off from the weather flags and moves on to Update. While in Update,
 * UpdateFuntion counts down to random thunder, and each thunder brightens an additive plane in
 * front of the camera and then fades it out. SetLeaveState stops effects and sounds and queues
 * Leave, which the next frame turns into None. Rain, snow and thunder sounds come in through the
 * LoadSoundComplete loader callback and go on audio sources attached to ClientMain.
 */
using System.Text;
using UnityEngine;
public class RainOrSnow : SingletonObject<RainOrSnow>
{
	/// <summary>
	/// None is idle, Init resolves scene objects on the next frame, Update runs thunder each frame,
	/// and Leave lasts a single frame before dropping back to None.
	/// </summary>
	private enum eWeatherState
	{
		None,
		Init,
		Update,
		Leave
	}

	private eWeatherType m_weatherType;

	/// <summary>
	/// Bit flags tested against eWeatherType values. Bit 2 governs the ground object and rain or
	/// snow sound, and bit 1 governs the thunder sound.
	/// </summary>
	private int m_werthers;

	private RainManage m_rainManage;

	private RainManage m_snowManage;

	private GameObject m_cube;

	private Material m_cubeMat;

	private float m_alpha;

	private Color m_color;

	private float m_randomThunderTime;

	private float m_nowTime;

	/// <summary>
	/// Flash fade duration in seconds. Thunder sets m_speed to 1 / 0.65, about 1.54 alpha per
	/// second.
	/// </summary>
	private float m_time = 0.65f;

	/// <summary>
	/// Negative means thunder is off, and UpdateFuntion returns at once while it is zero or below.
	/// </summary>
	private float m_speed = -1f;

	private GameObject m_rain;

	private GameObject m_snow;

	private GameObject m_hail;

	private GameObject m_other;

	private GameObject m_ground;

	private AudioSource m_audioSourceRain;

	private AudioSource m_audioSourceThunder;

	private GameObject m_sceneObject;

	private CBaseScene m_baseScene;

	private Transform m_followTran;

	private Transform m_followCam;

	private string m_weatherName;

	private StringBuilder stringBuilder = new StringBuilder();

	private eWeatherState m_state;

	private int m_minRandom;

	/// <summary>
	/// Bounds passed to the integer Random.Range, which excludes the maximum, so thunder gaps are
	/// whole seconds from 0 to 9.
	/// </summary>
	private int m_maxRandom = 10;

	/// <summary>
	/// Without a scene, the state goes straight to None and the flags are cleared. The ground
	/// toggle still runs when the scene object is missing, acting on whatever m_ground already
	/// holds.
	/// </summary>
	private void Init()
	{
		if (m_baseScene == null)
		{
			m_state = eWeatherState.None;
			m_werthers = 0;
			return;
		}
		m_sceneObject = m_baseScene.GetSceneObj();
		if ((bool)m_sceneObject)
		{
			stringBuilder = new StringBuilder();
			stringBuilder.Append(m_sceneObject.name);
			stringBuilder.Append("/weather/");
			m_weatherName = stringBuilder.ToString();
			GetWerthers();
		}
		if ((m_werthers & 2) == 2)
		{
			if (m_ground != null)
			{
				m_ground.SetActive(true);
			}
		}
		else if (m_ground != null)
		{
			m_ground.SetActive(false);
		}
		m_state = eWeatherState.Update;
	}

	/// <summary>
	/// Each of the five slots prefers the object assigned on the scene and falls back to
	/// GameObject.Find on a path such as "&lt;scene&gt;/weather/rain". If the array is missing or
	/// not exactly five long, the fields keep their old values.
	/// </summary>
	private void GetWerthers()
	{
		if (m_baseScene == null)
		{
			return;
		}
		if (m_baseScene.WeatherGameobjects == null || m_baseScene.WeatherGameobjects.Length != 5)
		{
			MyLog.DebugLog("RainOrSnow GetWerthers CBaseScene::WeatherGameobjects is null or size != 5");
			return;
		}
		if (m_baseScene.WeatherGameobjects[0] == null)
		{
			stringBuilder = new StringBuilder(m_weatherName);
			stringBuilder.Append("rain");
			m_rain = GameObject.Find(stringBuilder.ToString());
		}
		else
		{
			m_rain = m_baseScene.WeatherGameobjects[0];
		}
		if (m_baseScene.WeatherGameobjects[1] == null)
		{
			stringBuilder = new StringBuilder(m_weatherName);
			stringBuilder.Append("snow");
			m_snow = GameObject.Find(stringBuilder.ToString());
		}
		else
		{
			m_snow = m_baseScene.WeatherGameobjects[1];
		}
		if (m_baseScene.WeatherGameobjects[2] == null)
		{
			stringBuilder = new StringBuilder(m_weatherName);
			stringBuilder.Append("hail");
			m_hail = GameObject.Find(stringBuilder.ToString());
		}
		else
		{
			m_hail = m_baseScene.WeatherGameobjects[2];
		}
		if (m_baseScene.WeatherGameobjects[3] == null)
		{
			stringBuilder = new StringBuilder(m_weatherName);
			stringBuilder.Append("other");
			m_other = GameObject.Find(stringBuilder.ToString());
		}
		else
		{
			m_other = m_baseScene.WeatherGameobjects[3];
		}
		if (m_baseScene.WeatherGameobjects[4] == null)
		{
			stringBuilder = new StringBuilder(m_weatherName);
			stringBuilder.Append("ground");
			m_ground = GameObject.Find(stringBuilder.ToString());
		}
		else
		{
			m_ground = m_baseScene.WeatherGameobjects[4];
		}
	}

	/// <summary>
	/// Splits a flag mask into each eWeatherType member it overlaps and switches each one through
	/// the single-type overload.
	/// </summary>
	private void OpenOrCloseWeatherType(int type, bool isopen)
	{
		eWeatherType[] array = (eWeatherType[])global::System.Enum.GetValues(typeof(eWeatherType));
		for (int i = 0; i < array.Length; i++)
		{
			if ((type & (int)array[i]) > 0)
			{
				OpenOrCloseWeatherType(array[i], isopen);
			}
		}
	}

	/// <summary>
	/// Returns true only when the matching scene object exists; THUNDER always returns false. Rain
	/// and snow reuse the RainManage already on the object or add one, then set density, speed and
	/// range before opening. Thunder, opened or not, restarts its timer with a random float delay
	/// of 2 to 10 seconds.
	/// </summary>
	private bool OpenOrCloseWeatherType(eWeatherType type, bool isopen)
	{
		bool result = false;
		switch (type)
		{
		case eWeatherType.RAIN:
			if (m_rain != null)
			{
				m_rainManage = m_rain.GetComponent<RainManage>();
				if (m_rainManage == null)
				{
					m_rainManage = m_rain.AddComponent<RainManage>();
				}
				m_rainManage.m_density = 1f;
				m_rainManage.m_speed = 10f;
				m_rainManage.m_rainRange = RainManage.eRainRange.Small;
				if (isopen)
				{
					m_rainManage.OpenRain(m_followTran, m_followCam, "resources/effect/other/weather_rain.x");
				}
				else
				{
					m_rainManage.CloseRain();
				}
				result = true;
			}
			break;
		case eWeatherType.SNOW:
			if (m_snow != null)
			{
				m_snowManage = m_snow.GetComponent<RainManage>();
				if (m_snowManage == null)
				{
					m_snowManage = m_snow.AddComponent<RainManage>();
				}
				m_snowManage.m_density = 1f;
				m_snowManage.m_speed = 5f;
				m_snowManage.m_rainRange = RainManage.eRainRange.Small;
				if (isopen)
				{
					m_snowManage.OpenRain(m_followTran, m_followCam, "resources/effect/other/weather_snow.x");
				}
				else
				{
					m_snowManage.CloseRain();
				}
				result = true;
			}
			break;
		case eWeatherType.HAIL:
			if (m_hail != null)
			{
				result = true;
				m_hail.SetActive(isopen);
			}
			break;
		case eWeatherType.OTHER:
			if ((bool)m_other)
			{
				result = true;
				m_other.SetActive(isopen);
			}
			break;
		case eWeatherType.THUNDER:
			if (isopen)
			{
				m_speed = 1f / m_time;
				CreateCameraCoverPlane();
			}
			m_nowTime = 0f;
			m_randomThunderTime = UnityEngine.Random.Range(2f, 10f);
			break;
		}
		return result;
	}

	/// <summary>
	/// Ignored outside Update. The alpha of 0.5 set here is what UpdateFuntion fades back to zero.
	/// </summary>
	public void Thunder()
	{
		if (m_state != eWeatherState.Update)
		{
			return;
		}
		if (!m_cube)
		{
			CreateCameraCoverPlane();
		}
		m_alpha = 0.5f;
		PlayWeatherSound(eWeatherType.THUNDER);
	}

	/// <summary>
	/// Does nothing without the shader or when a plane already exists, so repeated calls make only
	/// one plane. The plane is a cube parented to the camera at local z 1.55, turned 180 degrees
	/// about z and scaled 2.4 by 1.5 by 1.5, and it starts fully transparent.
	/// </summary>
	private void CreateCameraCoverPlane()
	{
		Shader shader = DynamicShader.GetShader("MyMobile/Color/Add");
		if (!shader)
		{
			return;
		}
		if (m_cube != null)
		{
			return;
		}
		m_cubeMat = new Material(shader);
		m_color = new Color(1f, 1f, 1f, 0f);
		m_alpha = 0f;
		m_cubeMat.color = m_color;
		Transform transform = SingletonObject<CCamera>.GetInst().GetCameraObj().transform;
		m_cube = SingletonObject<WeatherCommon>.GetInst().CreateUnityObject(PrimitiveType.Cube, m_cubeMat, new Vector3(0f, 0f, 1.55f), Quaternion.Euler(0f, 0f, 180f), new Vector3(2.4f, 1.5f, 1.5f), transform, Space.Self);
	}

	public void ForUpdate()
	{
		if (m_state == eWeatherState.None)
		{
			return;
		}
		switch (m_state)
		{
		case eWeatherState.Init:
			Init();
			break;
		case eWeatherState.Update:
			UpdateFuntion();
			break;
		case eWeatherState.Leave:
			LeaveFuntion();
			break;
		}
	}

	/// <summary>
	/// A delay below m_time, which the integer roll produces as 0, is rolled again on the next
	/// frame, so a flash never fires sooner than the fade allows.
	/// </summary>
	private void UpdateFuntion()
	{
		if (m_speed <= 0f)
		{
			return;
		}
		if (m_randomThunderTime < (float)m_time)
		{
			m_randomThunderTime = UnityEngine.Random.Range(m_minRandom, m_maxRandom);
			return;
		}
		// A thunder resets the timer and sets alpha to 0.5, so the fade below starts on the same
		// frame.
		m_nowTime += Time.deltaTime;
		if (m_nowTime > m_randomThunderTime)
		{
			m_nowTime = 0f;
			m_randomThunderTime = UnityEngine.Random.Range(m_minRandom, m_maxRandom);
			Thunder();
		}
		if (!m_cubeMat)
		{
			return;
		}
		if (m_alpha <= 0f)
		{
			return;
		}
		// Example: alpha 0.5, speed about 1.54 and a 0.1 s frame give about 0.35, and the plane is
		// clear again after about 0.33 s.
		m_alpha = Mathf.Clamp01(m_alpha - Time.deltaTime * m_speed);
		m_color.a = m_alpha;
		m_cubeMat.color = m_color;
	}

	private void LeaveFuntion()
	{
		m_state = eWeatherState.None;
	}

	/// <summary>
	/// After this call the state is None, so nothing runs until StartRain is called again for the
	/// new scene.
	/// </summary>
	public void ResetState(CBaseScene scene)
	{
		if (m_state != 0)
		{
			LeaveFuntion();
		}
		m_baseScene = scene;
		m_werthers = 0;
	}

	/// <summary>
	/// Setting m_speed to -1 turns off thunder, and the flash colour is cleared straight away.
	/// After that, the current weather type is closed and every flagged sound is stopped.
	/// </summary>
	public void SetLeaveState()
	{
		m_state = eWeatherState.Leave;
		m_nowTime = 0f;
		m_randomThunderTime = 0f;
		m_alpha = 0f;
		m_speed = -1f;
		m_color.a = m_alpha;
		if ((bool)m_cubeMat)
		{
			m_cubeMat.color = m_color;
		}
		if ((bool)m_ground)
		{
			m_ground.SetActive(false);
		}
		else
		{
			MyLog.Log("ground is null");
		}
		m_weatherName = string.Empty;
		OpenOrCloseWeatherType(m_weatherType, false);
		OpenOrCloseAll(false);
		m_rainManage = null;
	}

	/// <summary>
	/// Setup is deferred: Init runs on the next ForUpdate, not here.
	/// </summary>
	public void StartRain(Transform followTran, Transform cameraTran)
	{
		m_followTran = followTran;
		m_followCam = cameraTran;
		m_state = eWeatherState.Init;
	}

	/// <summary>
	/// The interim string carries the weather type as an integer. ClientMain's existing AudioSource
	/// is used only if it has no clip yet, otherwise a new one is added, so a second sound does not
	/// replace the first one's clip.
	/// </summary>
	private void LoadSoundComplete(string interim, Object asset)
	{
		int num = MyConvert_Convert.ToInt32(interim);
		AudioClip audioClip = asset as AudioClip;
		switch ((eWeatherType)num)
		{
		case eWeatherType.RAIN:
		{
			if (!m_rain)
			{
				break;
			}
			RainManage component2 = m_rain.GetComponent<RainManage>();
			if (!(component2 == null) && component2.Open && (m_werthers & 2) > 0)
			{
				m_audioSourceRain = SingletonBehaviour<ClientMain>.GetInst().GetComponent<AudioSource>();
				if (m_audioSourceRain == null || m_audioSourceRain.clip != null)
				{
					m_audioSourceRain = SingletonBehaviour<ClientMain>.GetInst().gameObject.AddComponent<AudioSource>();
				}
				m_audioSourceRain.clip = audioClip;
				m_audioSourceRain.loop = true;
				PlayWeatherSound(eWeatherType.RAIN);
			}
			break;
		}
		case eWeatherType.THUNDER:
			// The thunder clip is stored without looping and is not played here; Thunder plays it
			// on each flash.
			if ((m_werthers & 1) > 0)
			{
				m_audioSourceThunder = SingletonBehaviour<ClientMain>.GetInst().GetComponent<AudioSource>();
				if (m_audioSourceThunder == null || m_audioSourceThunder.clip != null)
				{
					m_audioSourceThunder = SingletonBehaviour<ClientMain>.GetInst().gameObject.AddComponent<AudioSource>();
				}
				m_audioSourceThunder.clip = audioClip;
				m_audioSourceThunder.loop = false;
				m_audioSourceThunder.playOnAwake = false;
			}
			break;
		case eWeatherType.SNOW:
		{
			if (!m_snow)
			{
				break;
			}
			RainManage component = m_snow.GetComponent<RainManage>();
			if (!(component == null) && component.Open && (m_werthers & 2) > 0)
			{
				m_audioSourceRain = SingletonBehaviour<ClientMain>.GetInst().GetComponent<AudioSource>();
				if (m_audioSourceRain == null || m_audioSourceRain.clip != null)
				{
					m_audioSourceRain = SingletonBehaviour<ClientMain>.GetInst().gameObject.AddComponent<AudioSource>();
				}
				m_audioSourceRain.clip = audioClip;
				m_audioSourceRain.loop = true;
				PlayWeatherSound(eWeatherType.SNOW);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Nothing plays while game sound is off. A loop that is already running is left alone, but
	/// thunder restarts on every call.
	/// </summary>
	private void PlayWeatherSound(eWeatherType type)
	{
		if (!SingletonObject<CMusicManager>.GetInst().SoundEnabled)
		{
			return;
		}
		switch (type)
		{
		case eWeatherType.RAIN:
			if ((bool)m_audioSourceRain && !m_audioSourceRain.isPlaying)
			{
				m_audioSourceRain.Play();
			}
			break;
		case eWeatherType.THUNDER:
			if ((bool)m_audioSourceThunder)
			{
				m_audioSourceThunder.Play();
			}
			break;
		case eWeatherType.SNOW:
			if ((bool)m_audioSourceRain && !m_audioSourceRain.isPlaying)
			{
				m_audioSourceRain.Play();
			}
			break;
		}
	}

	private void CloseSound(eWeatherType type)
	{
		switch (type)
		{
		case eWeatherType.RAIN:
			if ((bool)m_audioSourceRain && m_audioSourceRain.isPlaying)
			{
				m_audioSourceRain.Stop();
			}
			break;
		case eWeatherType.THUNDER:
			if ((bool)m_audioSourceThunder)
			{
				m_audioSourceThunder.Stop();
			}
			break;
		case eWeatherType.SNOW:
			if ((bool)m_audioSourceRain && m_audioSourceRain.isPlaying)
			{
				m_audioSourceRain.Stop();
			}
			break;
		}
	}

	/// <summary>
	/// Thunder is skipped when opening because it should sound only together with a flash.
	/// </summary>
	public void OpenOrCloseAll(bool open)
	{
		eWeatherType[] array = (eWeatherType[])global::System.Enum.GetValues(typeof(eWeatherType));
		for (int i = 0; i < array.Length; i++)
		{
			if ((m_werthers & (int)array[i]) <= 0)
			{
				continue;
			}
			if (open)
			{
				if (array[i] != eWeatherType.THUNDER)
				{
					PlayWeatherSound(array[i]);
				}
			}
			else
			{
				CloseSound(array[i]);
			}
		}
	}

	/// <summary>
	/// Only the rain manager is retargeted, and the follow targets are stored only when that
	/// manager exists.
	/// </summary>
	public void ResetTransform(Transform followGameObject, Transform folllowCamera)
	{
		if (m_rainManage != null)
		{
			m_followTran = followGameObject;
			m_followCam = folllowCamera;
			m_rainManage.ResetTransform(followGameObject, folllowCamera);
		}
	}
}
