/*
 * Wraps one UI GameObject, with its name, index and owning CPanel, and offers null-tolerant
 * transform accessors. Activating an element refreshes the fonts of its labels. Particle effects
 * go through a single CUIEffectLoading per element, which is created on the first request and
 * reused after that. Tween controllers are also created lazily and then reused; this is how
 * BaseMediator gets its position and scale tweens.
 */
using System;
using UnityEngine;

public abstract class CElementBase    // panel base style(panel base prefab, not fixed )
	{
		
		protected GameObject m_Obj;						// Panel base prefab
        protected string m_name;						// panel base prefab(chole panel) name

        protected string m_szIndex;
		protected CPanel m_parentPanel;					// parent panel , the whole panel base prefab

		// handle Ngui Tween Control part
		protected UITweenControl<TweenAlpha> tweenAlpha = null;
		protected UITweenControl<TweenWidth> tweenWidth = null;
		protected UITweenControl<TweenHeight> tweenHeight = null;
		protected UITweenControl<TweenPosition> tweenPosition = null;
		protected UITweenControl<TweenScale> tweenScale = null;
		protected UITweenControl<TweenRotation> tweenRota = null;
		protected UITweenControl<TweenColor> tweenColor = null;

		protected CUIEffectLoading effectLoad = null;

        public CElementBase()
		{
		}
        public string ElementName
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
        }

		public virtual string Text
		{
			get
			{
				return string.Empty;
			}
			set
			{
				
			}
		}
		public GameObject ElementObj
		{
			get
			{
				return m_Obj;
			}
			set
			{
				m_Obj = value;
			}
		}
		public CPanel ParentPanel
		{
			set
			{
				m_parentPanel = value;
			}
			get
			{
				return m_parentPanel;
			}

		}
        public string Index
        {
            get
            {
                return m_szIndex;
            }
            set
            {
                m_szIndex = value;
            }
        }

		#region 特效动画


		/// <summary>
		/// The setter ignores null, so this property cannot clear the effect; ReleaceParticle is
		/// what drops it.
		/// </summary>
		public CUIEffectLoading EffectObj { get { return effectLoad; } 
			set 
			{
				if (value == null)
					return;
				effectLoad = value; 
			}
		}

		#endregion

		/// <summary>
		/// Acts only when the requested state differs from activeSelf. It refuses to activate an
		/// object whose direct parent is named "Component", though deactivating one is still
		/// allowed. Each activation reapplies the current font.
		/// </summary>
		public virtual void SetActive(bool bActive)
		{
			if (bActive != IsActive())
			{
				if (m_Obj != null)
				{

					if (bActive && m_Obj.transform.parent != null && m_Obj.transform.parent.name.Equals("Component"))
					{
						return;
					}

					m_Obj.SetActive(bActive);

					if (bActive)
					{
						InitLabelText();
					}

				}
			}
		}
        public bool IsActive()
        {
			if (null == m_Obj)
			{
				return false;
			}

            // Reports activeSelf, so an element with an inactive parent can still read as active.
            return m_Obj.activeSelf;
        }

		#region LocalPosition
		//LocalPosition
		public Vector3 LocalPosition
		{
			get
			{
				if (ElementObj == null)
					return Vector3.zero;

				return ElementObj.transform.localPosition;
			}
			set
			{
				if (ElementObj != null)
				{
					ElementObj.transform.localPosition = value;
				}
			}
		}
		#endregion
		public Vector3 LocalScale
		{
			get
			{
				if (ElementObj == null)
					return Vector3.zero;

				return ElementObj.transform.localScale;
			}
			set
			{
				if (ElementObj != null)
				{
					ElementObj.transform.localScale = value;
				}
			}
		}

		public Quaternion LocalRotation
		{
			get
			{
				if (ElementObj == null)
					return Quaternion.identity;;

				return ElementObj.transform.localRotation;
			}
			set
			{
				if (ElementObj != null)
				{
					ElementObj.transform.localRotation = value;
				}
			}
		}
        public virtual void Init()
        {
        }


		/// <summary>
		/// 查找子节点(只能查找到当前物体的第一层)
		/// </summary>
		/// <param name="objName">子物体的的名字</param>
		/// <returns>Gameobject 如果没有找到则返回NULL</returns>
		public GameObject FindChild(string objName)
		{
			if (null == m_Obj)
			{
				return null;
			}

			Transform childTrans = m_Obj.transform.Find(objName);
			if (null == childTrans)
			{
				MyLog.LogWarning("elementbase" + m_name + "can't find child:" + objName);
			}

			return null == childTrans ? null : childTrans.gameObject;
		}

        public virtual Vector2 Position
        {
            set
            {
				// Converts from a top-left 1024 by 768 space to centered local coordinates, then
				// scales only x. For a value of (612, 284), a UI scale of 1 and a width of 2048: x
				// = 100 → 100 → 200, and y = 384 − 284 = 100.
				float xPos = value.x - 512;
				float yPos = 384 - value.y;

				// modify ui scale;
				float uiScale = SingletonObject<UIManager>.GetInst().GetUIScale();
				xPos = xPos / uiScale;
				xPos = xPos * (Screen.width / 1024f);

				if (m_Obj != null)
					m_Obj.transform.localPosition = new Vector3(
						xPos, yPos,
						m_Obj.transform.localPosition.z);
            }
        }

		/// <summary>
		/// Same x scaling as Position but without the offset or y flip, so the value is treated as
		/// already centered.
		/// </summary>
		public Vector2 CenterPosition
		{
			set
			{
				float xPos = value.x;
				float yPos = value.y;

				// modify ui scale;
				float uiScale = SingletonObject<UIManager>.GetInst().GetUIScale();
				xPos = xPos / uiScale;
				xPos = xPos * (Screen.width / 1024f);

				if (m_Obj != null)
					m_Obj.transform.localPosition = new Vector3(
						xPos, yPos,
						m_Obj.transform.localPosition.z);
			}
		}

		/// <summary>
		/// Applies the UIManager font to every enabled UILabel, UIPopupList and HUDText below the
		/// object, inactive children included; disabled components keep their font.
		/// </summary>
		protected void InitLabelText()
		{
			if (null == m_Obj)
			{
				return;
			}

			Font trueTypeFont = SingletonObject<UIManager>.GetInst().GetFont();

			UILabel[] label = m_Obj.GetComponentsInChildren<UILabel>(true);
			for (int i = 0, imax = label.Length; i < imax; ++i)
			{
				if (label[i].enabled == true)
				{
					label[i].trueTypeFont = trueTypeFont;
				}
			}

			UIPopupList[] popListLabel = m_Obj.GetComponentsInChildren<UIPopupList>(true);
			for (int i = 0, imax = popListLabel.Length; i < imax; ++i)
			{
				if (popListLabel[i].enabled == true)
				{
					popListLabel[i].trueTypeFont = trueTypeFont;
				}
			}

			HUDText[] hudTexts = m_Obj.GetComponentsInChildren<HUDText>(true);
			foreach (HUDText hudText in hudTexts)
			{
				if (hudText.enabled == true)
				{
					hudText.trueTypeFont = trueTypeFont;
				}
			}
		}
        

	
		#region CreateParticle
		/// <summary>
		/// 表现面板控件上的特效
		/// </summary>
		/// <param name="id">特效ID</param>
		/// <param name="args">参数可以带入父控件gameobject</param>
		public void CreateParticle(uint id, CUIEffectLoading.EffectLoadCompleteDelegate loadComplete = null, params object[] args)	// param id as particle id
		{
			if (null == m_Obj)
			{
				return;
			}

			if (id == 0)
				return;

			if (effectLoad == null)
			{
				effectLoad = new CUIEffectLoading(id, m_Obj, loadComplete, args);
				effectLoad.LoadUIEffect(args);
			}
			else
			{
				if (effectLoad.EffectStage == CUIEffectLoading.EffectType.Loading
					|| effectLoad.EffectStage == CUIEffectLoading.EffectType.LoadComplete)
				{
					return;
				}

				if (loadComplete != null)
				{
					if (effectLoad != null)
					{
						effectLoad.OnEffectLoadComplete = loadComplete;
					}
				}
				effectLoad.LoadUIEffect(args);
			}
		}

		/// <summary>
		/// Same as the id variant, except that the callback is assigned after loading starts,
		/// including on the newly created loader.
		/// </summary>
		public void CreateParticle(string path, CUIEffectLoading.EffectLoadCompleteDelegate loadComplete = null, params object[] args)	//param path
		{

			if (string.IsNullOrEmpty(path))
				return;

			if (null == m_Obj)
			{
				return;
			}

			if (effectLoad == null)
			{
				effectLoad = new CUIEffectLoading(path, m_Obj, loadComplete, args);
				effectLoad.LoadUIEffect(args);
			}
			else
			{
				if (effectLoad.EffectStage == CUIEffectLoading.EffectType.Loading
					|| effectLoad.EffectStage == CUIEffectLoading.EffectType.LoadComplete)
					return;

				effectLoad.LoadUIEffect(args);
			}

			if (loadComplete != null)
			{
				effectLoad.OnEffectLoadComplete = loadComplete;
			}
		}

        /// <summary>
        /// Does nothing when the effect is already UnLoad; otherwise it releases it and clears the
        /// field, so the next CreateParticle builds a new loader.
        /// </summary>
        public void ReleaceParticle(eObjectDestroyType destroyType = eObjectDestroyType.Memory)
		{
			if (effectLoad != null)
			{
				if (effectLoad.EffectStage == CUIEffectLoading.EffectType.UnLoad)
					return;
				effectLoad.Release(destroyType);
				effectLoad = null;
			}
			
		}
		#endregion

		#region EventDelegate
		/// <summary>
		/// Each getter creates its controller on the first request and returns the same instance
		/// afterwards, so callers that cache it share state with later callers.
		/// </summary>
		public UITweenControl<TweenScale> GetTweenScale()
		{
			if (tweenScale == null)
			{
				tweenScale = new UITweenControl<TweenScale>();
			}

			return tweenScale;
		}

		public UITweenControl<TweenAlpha> GetTweenAlpha()
		{
			if (tweenAlpha == null)
			{
				tweenAlpha = new UITweenControl<TweenAlpha>();
			}

			return tweenAlpha;
		}

		public UITweenControl<TweenPosition> GetTweenPosition()
		{
			if (tweenPosition == null)
			{
				tweenPosition = new UITweenControl<TweenPosition>();
			}

			return tweenPosition;
		}

		public UITweenControl<TweenRotation> GetTweenRotation()
		{
			if (tweenRota == null)
			{
				tweenRota = new UITweenControl<TweenRotation>();
			}

			return tweenRota;
		}

		public UITweenControl<TweenHeight> GetTweenHeight()
		{
			if (tweenHeight == null)
			{
				tweenHeight = new UITweenControl<TweenHeight>();
			}

			return tweenHeight;
		}

		public UITweenControl<TweenWidth> GetTweenWidth()
		{
			if (tweenWidth == null)
			{
				tweenWidth = new UITweenControl<TweenWidth>();
			}

			return tweenWidth;
		}

		public UITweenControl<TweenColor> GetTweenTweenColor()
		{
			if (tweenColor == null)
			{
				tweenColor = new UITweenControl<TweenColor>();
			}

			return tweenColor;
		}
		#endregion

		public Action<CElementBase> OnceClick;
	}
