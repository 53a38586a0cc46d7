/*
 * Shows floating combat text (damage, critical, heal, miss and immune numbers) and also handles
 * gold pickups, dropped items and the battle result hand-off. preload fills m_flywordDict with one
 * texture per digit, sign and word. CreateFlyword and CreateWordType pick a FlyWordType and get a
 * pooled object from FlywordFactory through GetFlyWord. GetFlywordObj splits the number into
 * digits in the shared m_indexList and writes the matching textures into that object's mesh
 * materials. Each word then gets an animation component whose callback hands the object back to
 * the factory. Digit textures not yet in the dictionary are logged, and missing sign or word
 * textures are skipped, so preload should run before words are created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlywordMediator:BillboardMediator
{
    public delegate void OnFlywordTypeDelegate ( FlyWordType tpye = FlyWordType.None );
    
    /// <summary>
    /// Returned unchanged by GetSpriteName, and CreateGetGold stores that result back here.
    /// </summary>
    private string spriteName = string.Empty;
    private UIAtlas wordAtlas;
    private FlyWordControl control;
    private CSprite hitType;
    private CSprite resultSprite;
    private CSprite m_csLoseSprite;
    private CSprite goldSprite;
    private CLabel goldText;
    private bool m_bIsWon;
    private GameObject rusultComponent;
    private GameObject m_goLoseComponent;
    /// <summary>
    /// Textures keyed by name, filled by LoadTexCompleted. GetFlywordObj rebuilds names such as
    /// "flyword_crit" plus a digit to find each glyph.
    /// </summary>
    private Dictionary<string, Texture2D> m_flywordDict = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Digit buffer reused by every GetFlyWord call. GetFlyWord clears it, GetIndexList fills it
    /// most significant digit first, and GetFlywordObj reads it within the same call.
    /// </summary>
    private List<int> m_indexList = new List<int>();
    private List<EquipComponent> equipComponentList = new List<EquipComponent>();
    /// <summary>
    /// Created lazily by RoleCirtedTyp with a one second duration.
    /// </summary>
    public Timer cirtParticle;
    public OnFlywordTypeDelegate flywordDelegate;
    
    /// <summary>
    /// Copied into the Show flag of every word animation component. AddEvent sets it true.
    /// </summary>
    private bool m_bShowFlyWord;
    private bool m_bStartUpdate;
    /// <summary>
    /// Container for dropped-item entries. AddEvent binds it, CreateDropItem fills it and
    /// ReleaseAll empties it.
    /// </summary>
    private CDynamicComponent m_equipDynamic;

    /// <summary>
    /// Hands the base mediator the panel name, the dynamic component name and the component prefab
    /// names this panel may instantiate.
    /// </summary>
    public FlywordMediator():base("panel_ui_flyword", "(DynamicComponent)flyword", new string[]{"component_battlepickgold", "(Button)equipcomponent"})
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        // The result and lose sprites are looked up only so their parent containers can be hidden,
        // so the panel opens with neither shown.
        resultSprite = panel.GetElementBase("(Sprite)result") as CSprite;
        m_csLoseSprite = panel.GetElementBase("(Sprite)lose") as CSprite;
        m_goLoseComponent = m_csLoseSprite.ElementObj.transform.parent.gameObject;
        m_goLoseComponent.SetActive(false);
        rusultComponent = resultSprite.ElementObj.transform.parent.gameObject;
        rusultComponent.SetActive(false);
        m_equipDynamic = panel.GetElementBase("(DynamicComponent)dropitem") as CDynamicComponent;
        m_bShowFlyWord = true;
        m_bStartUpdate = false;
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        if(IsOpen)
        {
            m_bStartUpdate = false;
        }
    }

    public void preload()
    {
        // The guard tests Count, so once any texture has arrived later calls do nothing. A second
        // call made before the first texture lands queues every load again, and LoadTexCompleted
        // drops the duplicates.
        if(m_flywordDict.Count > 0)
        {
            return;
        }
        // Each numeric family loads one sign glyph and digits 0 to 9, named by appending the digit
        // (e.g. "flyword_role_damage7"). GetFlywordObj rebuilds exactly these names from
        // m_indexList and the type.
        LoadHelp.LoadObject("flyword_role_damage-", "resources/other/flyword_avatarhit/avatarhit_-.tex", ThreadPriority.Normal, LoadTexCompleted);
        for(int i = 0; i < 10; ++i)
        {
            LoadHelp.LoadObject("flyword_role_damage" + i.ToString(), "resources/other/flyword_avatarhit/avatarhit_" + i.ToString() + ".tex", ThreadPriority.Normal, LoadTexCompleted);
        }
        
        LoadHelp.LoadObject("flyword_monster_damage-", "resources/other/flyword_monsterhit/monsterhit_-.tex", ThreadPriority.Normal, LoadTexCompleted);
        for(int i = 0; i < 10; ++i)
        {
            LoadHelp.LoadObject("flyword_monster_damage" + i.ToString(), "resources/other/flyword_monsterhit/monsterhit_" + i.ToString() + ".tex", ThreadPriority.Normal, LoadTexCompleted);
        }
        
        // Heal uses a plus glyph under "flyword_heading+", the same key GetFlywordObj uses for the
        // RoleHeading sign.
        LoadHelp.LoadObject("flyword_heading+", "resources/other/flyword_heal/heal_+.tex", ThreadPriority.Normal, LoadTexCompleted);
        for(int i = 0; i < 10; ++i)
        {
            LoadHelp.LoadObject("flyword_heading" + i.ToString(), "resources/other/flyword_heal/heal_" + i.ToString() + ".tex", ThreadPriority.Normal, LoadTexCompleted);
        }
        
        // The critical family also loads a state badge, which GetFlywordObj puts on a fourth mesh
        // when the prefab has one.
        LoadHelp.LoadObject("flyword_crit_state", "resources/other/flyword_critical/critical_state.tex", ThreadPriority.Normal, LoadTexCompleted);
        LoadHelp.LoadObject("flyword_crit-", "resources/other/flyword_critical/critical_-.tex", ThreadPriority.Normal, LoadTexCompleted);
        for(int i = 0; i < 10; ++i)
        {
            LoadHelp.LoadObject("flyword_crit" + i.ToString(), "resources/other/flyword_critical/critical_" + i.ToString() + ".tex", ThreadPriority.Normal, LoadTexCompleted);
        }
        
        // Miss and immune are whole-word textures with no digits.
        LoadHelp.LoadObject("flyword_miss", "resources/other/flyword_miss/miss.tex", ThreadPriority.Normal, LoadTexCompleted);
        LoadHelp.LoadObject("flyword_immune", "resources/other/flyword_miss/immune.tex", ThreadPriority.Normal, LoadTexCompleted);
    }
    
    /// <summary>
    /// Only the first texture stored for a name is kept, and later ones for the same name are
    /// ignored. The asset is cast to Texture2D, so a non-texture asset throws InvalidCastException.
    /// </summary>
    private void LoadTexCompleted(string interim, UnityEngine.Object asset)
    {
        if(!m_flywordDict.ContainsKey(interim))
        {
            m_flywordDict.Add(interim, (Texture2D)asset);
        }
    }

    /// <summary>
    /// Only the numeric types fill digits. Dodge and immune leave the list empty, and that empty
    /// list is what sends GetFlywordObj into its whole-word branch.
    /// </summary>
    private FactoryObject GetFlyWord( long damage, FlyWordType type )
    {
        m_indexList.Clear();
        switch (type)
        {
        case FlyWordType.RoleDamage:
        case FlyWordType.MonsterDamage:
        case FlyWordType.RoleCritDamage:
        case FlyWordType.MonsterCritDamage:
        case FlyWordType.RoleHeading:
            GetIndexList(m_indexList, damage);
                break;
        }
        FactoryObject fo = GetFlywordObj(type, m_indexList);
        return fo;
    }
    
    /// <summary>
    /// Peels digits off the low end and then reverses them. For example, 1234 adds 4, 3, 2, 1 and
    /// Reverse gives 1, 2, 3, 4. Zero adds nothing. A negative value never enters the loop because
    /// i &gt; 0 fails, which is why SetFlyword passes the absolute value.
    /// </summary>
    private void GetIndexList(List<int> indexList, long damage)
    {
        if(damage == 0)
        {
            return;
        }
        if(null == indexList)
        {
            indexList = new List<int>();
        }
        for(long i = damage; i > 0; i /= 10)
        {
            indexList.Add((int)(i % 10));
        }
        indexList.Reverse();
    }
    
    /// <summary>
    /// Takes a pooled prefab chosen by type and lays it out. A whole word uses the first mesh. A
    /// number needs at least three meshes: [0] the sign, [1] up to five digits, [2] the overflow
    /// digits and, if present, [3] a critical badge. Returns null when the object has no
    /// MeshRenderer. A number on a prefab with only one or two meshes is returned untouched.
    /// </summary>
    private FactoryObject GetFlywordObj( FlyWordType type, List<int> indexList )
    {
        string path = string.Empty;
        switch (type)
        {
        case FlyWordType.RoleDamage:
        case FlyWordType.MonsterDamage:
            path = "Flyword_damage";
            break;
        case FlyWordType.RoleHeading:
            path = "Flyword_heal";
            break;
        case FlyWordType.RoleDodgeWord:
        case FlyWordType.MonsterDodgeWord:
            path = "Flyword_miss";
            break;
        case FlyWordType.ImmuneWord:
            path = "Flyword_immune";
            break;
        case FlyWordType.RoleCritDamage:
        case FlyWordType.MonsterCritDamage:
            path = "Flyword_crit";
            break;
        }
        
        // Objects come from FlywordFactory.GetMemoryObj and are handed back through
        // RemoveMemoryObj by OnWordComplete or OnDamageAlphaComplete.
        FlywordFactory factory = SingletonObject<FlywordFactory>.GetInst();
        FactoryObject fo = factory.GetMemoryObj(path);
        GameObject go = fo.obj;
        // Inactive children are included, so the overflow mesh switched off by SetActive(false) on
        // an earlier use is still found. This keeps the mesh indexes stable across reuse.
        MeshRenderer[] meshRenderers = go.GetComponentsInChildren<MeshRenderer>(true);
        if(meshRenderers.Length <= 0)
        {
            return null;
        }
        string key = string.Empty;
        if(indexList.Count == 0)//miss immune
        {
            switch (type)
            {
            case FlyWordType.RoleDodgeWord:
            case FlyWordType.MonsterDodgeWord:
            {
                // Renderer.material gives this renderer its own material instance, so the textures
                // and word count set here don't change other words sharing the prefab.
                Material mat = meshRenderers[0].material;
                GameObject uvobj = meshRenderers[0].gameObject;
                if(null != uvobj)
                {
                    uvobj.transform.localPosition = Vector3.zero;
                    mat.SetInt("_WordCount", 1);
                    //miss
                    key = "flyword_miss";
                    if(m_flywordDict.ContainsKey(key))
                    {
                        mat.SetTexture("_WordTex1", m_flywordDict[key]);
                        float scale = 0.5f;
                        // Height is fixed at 0.5 and width keeps the texture's aspect. A 128x64
                        // texture gives a scale of 1.0 by 0.5.
                        uvobj.transform.localScale = new Vector3((float)m_flywordDict[key].width * scale / (float)m_flywordDict[key].height, scale, 1f);
                    }
                }
            }
                break;
            case FlyWordType.ImmuneWord:
            {
                Material mat = meshRenderers[0].material;
                GameObject uvobj = meshRenderers[0].gameObject;
                if(null != uvobj)
                {
                    uvobj.transform.localPosition = Vector3.zero;
                    mat.SetInt("_WordCount", 1);
                    //immune
                    key = "flyword_immune";
                    if(m_flywordDict.ContainsKey(key))
                    {
                        mat.SetTexture("_WordTex1", m_flywordDict[key]);
                        float scale = 0.5f;
                        uvobj.transform.localScale = new Vector3((float)m_flywordDict[key].width * scale / (float)m_flywordDict[key].height, scale, 1f);
                    }
                }
            }
                break;
            }
        }
        else if(meshRenderers.Length >= 3)
        {
            Material matA = meshRenderers[0].material;
            Material matB = meshRenderers[1].material;
            Material matC = meshRenderers[2].material;
            
            GameObject uvobjA = meshRenderers[0].gameObject;
            GameObject uvobjB = meshRenderers[1].gameObject;
            GameObject uvobjC = meshRenderers[2].gameObject;
            
            // Each glyph is 0.2 units wide. One digit mesh is given at most five glyphs (_WordTex1
            // to _WordTex5), and longer numbers spill into the second digit mesh.
            float oneWordLen = 0.2f;
            int stepWordLen = 5;
            
            if(null != uvobjB && null != uvobjC)
            {
                // Picks the family prefix. Each digit is appended to it below to form the texture
                // name.
                switch (type)
                {
                case FlyWordType.RoleDamage:
                    key = "flyword_role_damage";
                    break;
                case FlyWordType.MonsterDamage:
                    key = "flyword_monster_damage";
                    break;
                case FlyWordType.RoleCritDamage:
                case FlyWordType.MonsterCritDamage:
                    key = "flyword_crit";
                    break;
                case FlyWordType.RoleHeading:
                    key = "flyword_heading";
                    break;
                }
                
                // Example with 1234567 (seven digits): mesh B gets 1 to 5 with width 5*0.2 = 1.0
                // at the origin. Mesh C is switched on with 6 and 7, width 2*0.2 = 0.4, placed at
                // x = -7*0.2/2 = -0.7.
                if(indexList.Count > stepWordLen)
                {
                    matB.SetInt("_WordCount", stepWordLen);
                    Texture2D tex = null;
                    for(int i=0, icnt = stepWordLen; i<icnt; ++i)
                    {
                        string key2 = key + indexList[i].ToString();
                        tex = null;
                        if(m_flywordDict.ContainsKey(key2))
                        {
                            tex = m_flywordDict[key2];
                        }
                        if(null == tex)
                        {
                            // A missing digit texture is logged and that slot's texture is left as
                            // it was.
                            MyLog.LogError("flyworld mediator SetTexture error texture is null:" + key2);
                        }
                        else
                        {
                            matB.SetTexture("_WordTex"+(i+1).ToString(), tex);
                        }
                    }
                    uvobjB.transform.localScale = new Vector3(stepWordLen * oneWordLen, oneWordLen, 1f);
                    
                    uvobjB.transform.localPosition = Vector3.zero;
                    uvobjC.SetActive(true);
                    // Slot numbers restart at 1 in mesh C: digit index 5 goes to _WordTex1.
                    matC.SetInt("_WordCount", indexList.Count - stepWordLen);
                    for(int i = stepWordLen, icnt = indexList.Count; i < icnt; ++i)
                    {
                        string key2 = key + indexList[i].ToString();
                        tex = null;
                        if(m_flywordDict.ContainsKey(key2))
                        {
                            tex = m_flywordDict[key2];
                        }
                        if(null == tex)
                        {
                            MyLog.LogError("flyworld mediator SetTexture error texture is null:" + key2);
                        }
                        else
                        {
                            matC.SetTexture("_WordTex"+(i-stepWordLen+1).ToString(), tex);
                        }
                    }
                    uvobjC.transform.localScale = new Vector3((indexList.Count - stepWordLen) * oneWordLen, oneWordLen, 1f);
                    uvobjC.transform.localPosition = new Vector3(-indexList.Count * oneWordLen / 2f, 0, 0);
                    
                }
                else
                {
                    // Five digits or fewer: mesh C is hidden and mesh B is centred with width
                    // count*0.2, so three digits give 0.6.
                    uvobjB.transform.localPosition = Vector3.zero;
                    
                    matB.SetInt("_WordCount", indexList.Count);
                    uvobjC.SetActive(false);
                    Texture2D tex = null;
                    for(int i = 0, icnt = indexList.Count; i < icnt; ++i)
                    {
                        string key2 = key + indexList[i].ToString();
                        tex = null;
                        if(m_flywordDict.ContainsKey(key2))
                        {
                            tex = m_flywordDict[key2];
                        }
                        if(null == tex)
                        {
                            MyLog.LogError("flyworld mediator SetTexture error texture is null:" + key2);
                        }
                        else
                        {
                            matB.SetTexture("_WordTex"+(i+1).ToString(), tex);
                        }
                    }
                    uvobjB.transform.localScale = new Vector3(indexList.Count * oneWordLen, oneWordLen, 1f);
                }
            }
            
            if(null != uvobjA)
            {
                // Picks the sign glyph for the type. Damage families use a minus name and heal
                // uses a plus name.
                switch (type)
                {
                case FlyWordType.RoleDamage:
                    key = "flyword_role_damage-";
                    break;
                case FlyWordType.MonsterDamage:
                    key = "flyword_monster_damage-";
                    break;
                case FlyWordType.RoleCritDamage:
                case FlyWordType.MonsterCritDamage:
                    key = "flyword_crit-";
                    break;
                case FlyWordType.RoleHeading:
                    key = "flyword_heading+";
                    break;
                }
                
                // The sign sits at x = (digits+1)*0.1 with digits capped at five: three digits
                // give 0.4, and seven digits give 0.6. Its width is one glyph and its height keeps
                // the texture's aspect.
                if(indexList.Count > stepWordLen)
                {
                    uvobjA.transform.localPosition = new Vector3((stepWordLen + 1) * oneWordLen / 2f, 0, 0);
                }
                else
                {
                    uvobjA.transform.localPosition = new Vector3((indexList.Count + 1) * oneWordLen / 2f, 0, 0);
                }
                matA.SetInt("_WordCount", 1);
                if(m_flywordDict.ContainsKey(key))
                {
                    matA.SetTexture("_WordTex1", m_flywordDict[key]);
                    uvobjA.transform.localScale = new Vector3(oneWordLen, (float)m_flywordDict[key].height*oneWordLen/(float)m_flywordDict[key].width, 1f);
                }
            }
            
            //暴击
            if(meshRenderers.Length >= 4)
            {
                // The badge is placed whenever the prefab has a fourth mesh, without a type check.
                // It is three glyphs wide, and its x is the sign position plus 0.2 plus 0.3, so
                // three digits give 0.4 + 0.2 + 0.3 = 0.9.
                Material matD = meshRenderers[3].material;
                GameObject uvobjD = meshRenderers[3].gameObject;
                float crit_scale = 3f;
                
                if(indexList.Count > stepWordLen)
                {
                    uvobjD.transform.localPosition = new Vector3((stepWordLen + 1) * oneWordLen / 2f + oneWordLen + oneWordLen * crit_scale / 2f, 0, 0);
                }
                else
                {
                    uvobjD.transform.localPosition = new Vector3((indexList.Count + 1) * oneWordLen / 2f + oneWordLen + oneWordLen * crit_scale / 2f, 0, 0);
                }
                
                matD.SetInt("_WordCount", 1);
                key = "flyword_crit_state";
                if(m_flywordDict.ContainsKey(key))
                {
                    matD.SetTexture("_WordTex1", m_flywordDict[key]);
                    uvobjD.transform.localScale = new Vector3(oneWordLen * crit_scale, (float)m_flywordDict[key].height * oneWordLen * crit_scale / (float)m_flywordDict[key].width, 1f);
                }
            }
        }
        
        return fo;
    }
    
    //创建xxxx伤害、回血
    public void CreateFlyword( long damage, bool critical, CBaseNpc pTarget, GameObject go = default(GameObject) )
    {
        // The sign of damage picks the word. A positive value is a heal, shown only over the owner
        // player. A negative value is damage, typed Role or Monster by whether the target is in
        // the owner player group, with Crit variants when critical is set. Zero, or ShowFlyWord
        // off, shows nothing.
        if(damage == 0)
            return ;
        else if(SingletonObject<CGameConfig>.GetInst().ShowFlyWord == false)
            return ;
        
        if(damage > 0)
        {
            if(pTarget.NpcGroup != NpcAtt.NpcGroup_OwnerPlayer)
                return ;
            
            SetFlyword(pTarget, damage, critical, FlyWordType.RoleHeading);
            return;
        }
        if(critical)
        {
            if(pTarget.NpcGroup != NpcAtt.NpcGroup_OwnerPlayer)
                SetFlyword(pTarget, damage, critical, FlyWordType.MonsterCritDamage);
            else
                SetFlyword(pTarget, damage, critical, FlyWordType.RoleCritDamage);
        }
        else
        {
            if(pTarget.NpcGroup != NpcAtt.NpcGroup_OwnerPlayer)
                SetFlyword(pTarget, damage, critical, FlyWordType.MonsterDamage);
            else
                SetFlyword(pTarget, damage, critical, FlyWordType.RoleDamage);
        }
    }
    
    /// <summary>
    /// Despite its name, the result is whatever Common.GetRayPosition returns for the camera
    /// position, the target position and 10. Callers use it directly as the word's world position.
    /// </summary>
    private Vector3 WorldToScreenPos(Vector3 worldPos)
    {
        Camera uiCamera = SingletonObject<CCamera>.GetInst().GetCamera();
        Vector3 screenPos = Common.GetRayPosition(uiCamera.transform.position, worldPos, 10);
        return screenPos;
    }
    
    //闪避、免疫
    public void CreateWordType( Vector3 npcPos, FlyWordType Type )
    {
        if(SingletonObject<CGameConfig>.GetInst().ShowFlyWord == false)
        {
            return;
        }
        
        // Damage 0 leaves m_indexList empty, so GetFlywordObj takes its whole-word branch for
        // dodge and immune.
        FactoryObject fo = GetFlyWord(0, Type);
        GameObject obj = fo.obj;
        if(Type == FlyWordType.MonsterDodgeWord || Type == FlyWordType.RoleDodgeWord)
        {
            // Placed one unit above npcPos, then turned toward the camera object.
            obj.transform.position = WorldToScreenPos(npcPos + new Vector3(0, 1.0f, 0));
            //飘字始终面向相机
            obj.transform.LookAt(SingletonObject<CCamera>.GetInst().GetCameraObj().transform);
            
            // The component stays on the pooled object between uses, so it is looked up first and
            // added only once. Reset runs before the callback and fo are set.
            Flyword_miss fw = obj.GetComponent<Flyword_miss>();
            if(null == fw)
            {
                fw = obj.AddComponent<Flyword_miss>();
            }
            fw.Reset();
            fw.callback = OnWordComplete;
            fw.fo = fo;
            fw.Show = m_bShowFlyWord;
            // Role dodge and immune drift with moveDir -1, and monster dodge with +1.
            if(Type == FlyWordType.RoleDodgeWord)
            {
                fw.moveDir = -1;
            }
            else if(Type == FlyWordType.MonsterDodgeWord)
            {
                fw.moveDir = 1;
            }
        }
        else if(Type == FlyWordType.ImmuneWord)
        {
            obj.transform.position = WorldToScreenPos(npcPos + new Vector3(0, 1.0f, 0));
            //飘字始终面向相机
            obj.transform.LookAt(SingletonObject<CCamera>.GetInst().GetCameraObj().transform);
            
            // A Flyword_immune is stored in a Flyword_miss variable, so it derives from
            // Flyword_miss and is set up through the same fields.
            Flyword_miss fw = obj.GetComponent<Flyword_immune>();
            if(null == fw)
            {
                fw = obj.AddComponent<Flyword_immune>();
            }
            fw.Reset();
            fw.callback = OnWordComplete;
            fw.fo = fo;
            fw.Show = m_bShowFlyWord;
            fw.moveDir = -1;
        }
    }
    private void OnWordComplete( FactoryObject fo )
    {
        SingletonObject<FlywordFactory>.GetInst().RemoveMemoryObj(fo);
    }
    //暗雷拾取飘金
    public void CreateGetGold( Vector3 npcPos, uint gold, FlyWordType Type = FlyWordType.GoldItem )
    {
        // Each call adds a new gold entry to m_pDymComponent.
        CPanel eleComponent =  m_pDymComponent.AddItem("component_battlepickgold", true);
        eleComponent.LocalPosition = Vector3.zero;
        control = eleComponent.ElementObj.GetComponent<FlyWordControl>();
        if(null == control)
        {
            control = eleComponent.ElementObj.AddComponent<FlyWordControl>();
        }
        goldSprite = eleComponent.GetElementBase("(Sprite)pickgold") as CSprite;
        goldText = eleComponent.GetElementBase("(Label)picknumber") as CLabel;
        // Alpha is set to 1 on both elements and the sprite scale to 0.6 before the entry is
        // handed to its control.
        goldSprite.SetAlpha(1f);
        
        goldText.SetAlpha = 1f;
        goldSprite.LocalScale = new Vector3(0.6f,0.6f,1f);
        goldText.Text = "X" + gold.ToString();
        // GetSpriteName must run after this, because GetGoldItem reads the control, goldSprite and
        // goldText fields just assigned here.
        control.SetFlyword(eleComponent, this, npcPos);
        spriteName = GetSpriteName(Type);
        // Opens the panel if needed so the entry becomes visible.
        if(!IsOpen)
        {
            Open();
        }

    }

    public void CreateDropItem(Vector3 npcPosition, ItemData data)
    {
        // Each drop gets its own EquipComponent in m_equipDynamic and starts rising from the NPC's
        // position.
        EquipComponent component = new EquipComponent(this, m_equipDynamic, eEquipType.None, eEquipPos.None);
        component.SetEquipInfo(data);
        component.Rise(npcPosition);
    }
    
    public void CreateComboWord( int combo, FlyWordType Type = FlyWordType.ComboWord )
    {
        string str = combo.ToString();
        if(combo >= 9999)
        {
            combo = 9999;
        }
    }
    /// <summary>
    /// Creates a one second timer on first call. Later calls rearm it only once it has expired, and
    /// calls while it runs leave it alone.
    /// </summary>
    public void RoleCirtedTyp()
    {
        if (cirtParticle == null)
        {
            cirtParticle = new Timer();
            cirtParticle.SetTimer(1.0f);
        }
        if (cirtParticle.IsExpired(false))
        {
            cirtParticle.SetTimer(1.0f);
        }        
    }
    
    /// <summary>
    /// Both parameters are ignored and control goes straight to OnResultShowFinish.
    /// </summary>
    public void ResultGame( bool result, FlyWordType Type = FlyWordType.ResultWord )
    {
		OnResultShowFinish();
    }
    
    public override void Update()
    {
        base.Update();
        
        if(m_bStartUpdate)
        {
        }
    }
    
    //其余飘字
    private void SetFlyword( CBaseNpc pTarget, long word, bool critical, FlyWordType wordType = FlyWordType.None )
    {
        Vector3 position = pTarget.GetPosition();
        // The absolute value is passed because GetIndexList produces no digits for a negative
        // number.
        FactoryObject fo = GetFlyWord((word < 0 ? -word : word), wordType);
        GameObject obj = fo.obj;
        obj.transform.position = WorldToScreenPos(position);
        //飘字始终面向相机
        obj.transform.LookAt(SingletonObject<CCamera>.GetInst().GetCameraObj().transform);
        // Animation by case: critical uses Flyword_bingo (a critical heal too), a positive value
        // uses Flyword_heal, and anything else uses Flyword_damage. In each case Reset runs after
        // callback, Show and fo are set.
        if(critical)
        {
            Flyword_bingo fw = obj.GetComponent<Flyword_bingo>();
            if(null == fw)
            {
                fw = obj.AddComponent<Flyword_bingo>();
            }
            fw.callback = OnDamageAlphaComplete;
            fw.Show = m_bShowFlyWord;
            fw.fo = fo;
            fw.Reset();
        }
        else
        {
            if(word > 0)
            {
                Flyword_heal fw = obj.GetComponent<Flyword_heal>();
                if(null == fw)
                {
                    fw = obj.AddComponent<Flyword_heal>();
                }
                fw.callback = OnDamageAlphaComplete;
                fw.Show = m_bShowFlyWord;
                fw.fo = fo;
                fw.m_bEnemy = false;
                fw.Reset();
            }
            else
            {
                Flyword_damage fw = obj.GetComponent<Flyword_damage>();
                if(null == fw)
                {
                    fw = obj.AddComponent<Flyword_damage>();
                }
                fw.callback = OnDamageAlphaComplete;
                fw.Show = m_bShowFlyWord;
                fw.fo = fo;
                if(wordType == FlyWordType.MonsterDamage)
                {
                    fw.m_bEnemy = true;
                    // Monster damage is scaled to half the target's body height, while player
                    // damage uses a scale of 1.
                    fw.EnemyScale = pTarget.FBodyHeight/2;//高一半
                }
                else
                {
                    fw.m_bEnemy = false;
                    fw.EnemyScale = 1f;
                }
                fw.Reset();
            }
        }
    }
    private void OnDamageAlphaComplete( FactoryObject fo )
    {
        SingletonObject<FlywordFactory>.GetInst().RemoveMemoryObj(fo);
    }
    /// <summary>
    /// For GoldItem, registers the gold sprite and label with the control, then calls
    /// control.GetGoldItem. Other types do nothing. Returns spriteName unchanged.
    /// </summary>
    private string GetSpriteName( FlyWordType type )
    {
        switch (type)
        {
        case FlyWordType.GoldItem:
        {
            GetGoldItem();
            control.GetGoldItem(FlyWordType.GoldItem);
        }
            break;       
        }
        
        return spriteName;
    }
    
    private void GetGoldItem()
    {
        // The list is cleared first so the control holds only this entry's two elements.
        control.ClearWordList();
        control.SetWordArray(goldSprite.ElementObj);
        control.SetWordArray(goldText.ElementObj);
    }
    
    /// <summary>
    /// Closes every UI window, restores the avatar's vertex alpha to 1 and shows it, then starts
    /// the BattleScene booty display.
    /// </summary>
    private void OnResultShowFinish()
    {
        SingletonObject<UIManager>.GetInst().CloseAllWnd(false);
		SingletonObject<Avatar>.GetInst().SetAlphaVertexColorOn(1f);
		SingletonObject<Avatar>.GetInst().ShowNpc(true);

		SingletonObject<BattleScene>.GetInst().BootyShow();
    }

        public void DelayPlayerSound(params object[] args)
        {
        }
        
    /// <summary>
    /// Only the dropped-item container is emptied. Gold entries and pooled words are left alone.
    /// </summary>
    public void ReleaseAll()
    {
    	if (m_equipDynamic != null)
    	{
    		m_equipDynamic.ClearItem();
    	}
    }
}
