/*
 * Loads one relic model for a player and attaches it to the "BP_Step" bone once the asynchronous
 * load finishes. The relic can then be spun with the mouse. Its particle effects come from one of
 * two lists, depending on whether ReliceManager reports all relics full. Only one relic and its
 * effects are owned at a time: ReloadRelice and Release destroy the previous object and queue its
 * particles for destruction. Effects finish loading later, and OnLoadComplete then points them at
 * the camera and moves them to layer 11, the relic's layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReliceLoad  {

	private CObject m_pReliceObj;
	private List<PYXParticle> mPYXParticle = new List<PYXParticle>();

	/// <summary>
	/// 重新加载法宝
	/// </summary>
	/// <param name="reliceID">Relice I.</param>
	public void ReloadRelice(int reliceID, Transform playerTrans)
	{
		// The old relic is destroyed before the lookup, so an unknown ID leaves no relic shown.
		if(m_pReliceObj != null)
			m_pReliceObj.DestroyGameObject(eObjectDestroyType.Memory);
		ReliceContent relice=HolderManager.m_ReliceHolder.GetStaticInfo(reliceID);
		if(relice==null)
			return;
		
		m_pReliceObj = new CObject(relice.path);
		m_pReliceObj.Layer = 11;
		m_pReliceObj.Name = reliceID.ToString();
		m_pReliceObj.CallBack = LoadReliceCompleted;
		// The callback reads these back by position: index 0 is the ID and index 1 is the player
		// transform.
		m_pReliceObj.Args = new object[]{reliceID, playerTrans};
		m_pReliceObj.ObjectType = eObjectType.Relice;
		m_pReliceObj.IsMemoryFactory = true;
		m_pReliceObj.LoadObject();
	}

	void LoadReliceCompleted(GameObject o, params object[] args)
	{
		int reliceID = (int)args[0];
		Transform playerTrans = (Transform)args[1];

		// Scale, rotation and position below are relative to this bone.
		o.transform.parent = Common.GetBone(playerTrans, "BP_Step");
		o.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		o.transform.localRotation = Quaternion.identity;
		o.transform.localPosition = new Vector3(-0.6f, 1.68f, 0);

		RelicsSpinWithMouse rsm = o.GetComponent<RelicsSpinWithMouse>();
		if(rsm == null)
		{
			rsm = o.AddComponent<RelicsSpinWithMouse>();
		}
		// The rotation is read after parenting, so it is the world rotation at the attach point.
		rsm.initRotation = o.transform.eulerAngles;
		rsm.target = o.transform;
		rsm.time = 5f;

		// Effects from the previous load are cleared so they do not stack on the new relic.
		ReleasePYXEffect();

		ReliceContent Relice = HolderManager.m_ReliceHolder.GetStaticInfo(reliceID);
		if(Relice != null)
		{
			if(SingletonObject<ReliceManager>.GetInst().IsAllFull())
			{
				for(int i = 0, count = Relice.nActiveEffect.Count; i < count; ++i)
				{
					PlayParticle((uint)Relice.nActiveEffect[i], o);
				}
			}
			else
			{
				for(int i = 0, count = Relice.nUnActiveEffect.Count; i < count; ++i)
				{
					PlayParticle((uint)Relice.nUnActiveEffect[i], o);
				}
			}
		}
	}

	void ReleasePYXEffect()
	{
		for(int i = 0, count = mPYXParticle.Count; i < count; ++i)
		{
			SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(mPYXParticle[i].index);
		}
		mPYXParticle.Clear();
	}

	void PlayParticle(uint id, GameObject reliceObj)
	{
		PYXParticle new1 = new PYXParticle();
		new1.id = id;
		// The returned index is stored so ReleasePYXEffect can later queue this particle for
		// destruction.
		new1.index = SingletonObject<CParticleManager>.GetInst().CreateBindEffect(id, reliceObj, false, false, new CBindParticle.OnEffectLoadComplete(OnLoadComplete), true);
		mPYXParticle.Add(new1);
	}

	void OnLoadComplete(GameObject o)
	{
		LookCamera[] lookArr = o.GetComponentsInChildren<LookCamera>();
		if(lookArr.Length > 0)
		{
			GameObject cameraObj = SingletonObject<CCamera>.GetInst().GetCameraObj();
			for(int i = 0, count = lookArr.Length; i < count; ++i)
			{
				lookArr[i].targetCameraObj = cameraObj;
			}
		}

		Common.SetObjectAlllayer(o, 11);
	}

	public void Release()
	{
		ReleasePYXEffect();
		if(m_pReliceObj != null)
			m_pReliceObj.DestroyGameObject(eObjectDestroyType.Memory);
	}
}
