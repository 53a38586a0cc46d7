/*
 * Plays the level-up display. ShowLevelUp opens the panel once, lays out up to four digit sprites
 * for the player's level, and starts particle 10001503 on the first digit. When the particle is
 * ready, CreateParticleFinsih sets its render depth and schedules two callbacks from the effect's
 * configured time. ShowLevel plays a sound and reveals the level-up object; PlayParticleFinsih
 * closes the panel, and Close releases the particle again.
 */
using UnityEngine;
public class LevelUpMediator : BaseMediator
{
    private GameObject mLevelUp;
    /// <summary>
    /// Digit sprites in display order; index 0 also carries the particle effect.
    /// </summary>
    private CSprite[] mLevel = new CSprite[4];
    /// <summary>
    /// Handles returned by UnityCallBackManager; each scheduled callback removes its own handle
    /// when it runs.
    /// </summary>
    private uint callBackIndex1 = 0;
    private uint callBackIndex2 = 0;

    public LevelUpMediator()
        : base("panel_ui_levelup")
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        mLevel[0] = panel.GetElementBase("(Sprite)num1") as CSprite;
        mLevel[1] = panel.GetElementBase("(Sprite)num2") as CSprite;
        mLevel[2] = panel.GetElementBase("(Sprite)num3") as CSprite;
        mLevel[3] = panel.GetElementBase("(Sprite)num4") as CSprite;

        mLevelUp = panel.FindChild("levelup");
    }
    private void OnClose(CButton source)
    {
        Close(source);
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        // The effect lives on the first digit sprite, so closing releases it there.
        mLevel[0].ReleaceParticle(eObjectDestroyType.Memory);
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Runs once the particle on the first digit exists. It offsets the effect by minus that
    /// digit's local position and gives it render depth 5. The schedule comes from the content of
    /// effect 10001503: with Time 7, ShowLevel is set at (7 - 2) / 5 = 1 and PlayParticleFinsih at
    /// 7 - 1 = 6. Without that content, nothing is scheduled here.
    /// </summary>
    private void CreateParticleFinsih(params object[] args)
    {
        if (mLevel[0].EffectObj != null && null != mLevel[0].EffectObj.EffectObj)
        {
            mLevel[0].EffectObj.EffectObj.transform.localPosition = Vector3.zero - mLevel[0].LocalPosition;
            UIParticleRenderQuquq mUI = mLevel[0].EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (mUI == null)
            {
                mUI = mLevel[0].EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            mUI.Depth = 5;
        }
        UIEffectContent content = HolderManager.m_UIEffectHolder.GetStaticInfo(10001503);
        if (content != null)
        {
            callBackIndex1 = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack((content.Time - 2.0f) / 5.0f, ShowLevel);
            callBackIndex2 = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(content.Time - 1.0f, PlayParticleFinsih);
        }
    }

    /// <summary>
    /// Plays UI sound 1142, drops its own scheduled callback and reveals the level-up object that
    /// ShowLevelUp had hidden.
    /// </summary>
    private void ShowLevel(params object[] args)
    {
        SingletonObject<CMusicManager>.GetInst().CreateUISound(1142);
        SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(callBackIndex1);
        mLevelUp.SetActive(true);
    }

    private void PlayParticleFinsih(params object[] args)
    {
        SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(callBackIndex2);
        Close();
    }

    /// <summary>
    /// Does nothing while the panel is already open. Inside the open callback, one sprite
    /// "number_level_" plus the digit is loaded per character of the level, all at y 225. One digit
    /// sits at x 0, two at -40 and 40, three at -80, 0 and 80, and four at -80, 0, 80 and 160. For
    /// level 37, sprites 3 and 7 go to -40 and 40. A level string longer than four characters
    /// matches no branch and leaves the sprites as they were.
    /// </summary>
    public void ShowLevelUp()
    {
        if (IsOpen)
            return;
        Open(
            () => {
                mLevelUp.SetActive(false);
                string levelStr = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level.ToString();
                if (levelStr.Length == 1)
                {
                    mLevel[0].SetActive(true);
                    mLevel[1].SetActive(false);
                    mLevel[2].SetActive(false);
                    mLevel[3].SetActive(false);
                    UITool.LoadSprite(mLevel[0], "atlas_ui_singlegame", "number_level_" + levelStr[0], true);
                    mLevel[0].LocalPosition = new Vector3(0, 225, 0);
                }
                else if (levelStr.Length == 2)
                {
                    mLevel[0].SetActive(true);
                    mLevel[1].SetActive(true);
                    mLevel[2].SetActive(false);
                    mLevel[3].SetActive(false);
                    UITool.LoadSprite(mLevel[0], "atlas_ui_singlegame", "number_level_" + levelStr[0], true);
                    UITool.LoadSprite(mLevel[1], "atlas_ui_singlegame", "number_level_" + levelStr[1], true);
                    mLevel[0].LocalPosition = new Vector3(-40, 225, 0);
                    mLevel[1].LocalPosition = new Vector3(40, 225, 0);
                }
                else if (levelStr.Length == 3)
                {
                    mLevel[0].SetActive(true);
                    mLevel[1].SetActive(true);
                    mLevel[2].SetActive(true);
                    mLevel[3].SetActive(false);
                    UITool.LoadSprite(mLevel[0], "atlas_ui_singlegame", "number_level_" + levelStr[0], true);
                    UITool.LoadSprite(mLevel[1], "atlas_ui_singlegame", "number_level_" + levelStr[1], true);
                    UITool.LoadSprite(mLevel[2], "atlas_ui_singlegame", "number_level_" + levelStr[2], true);
                    mLevel[0].LocalPosition = new Vector3(-80, 225, 0);
                    mLevel[1].LocalPosition = new Vector3(0, 225, 0);
                    mLevel[2].LocalPosition = new Vector3(80, 225, 0);
                }
                else if (levelStr.Length == 4)
                {
                    mLevel[0].SetActive(true);
                    mLevel[1].SetActive(true);
                    mLevel[2].SetActive(true);
                    mLevel[3].SetActive(true);
                    UITool.LoadSprite(mLevel[0], "atlas_ui_singlegame", "number_level_" + levelStr[0], true);
                    UITool.LoadSprite(mLevel[1], "atlas_ui_singlegame", "number_level_" + levelStr[1], true);
                    UITool.LoadSprite(mLevel[2], "atlas_ui_singlegame", "number_level_" + levelStr[2], true);
                    UITool.LoadSprite(mLevel[3], "atlas_ui_singlegame", "number_level_" + levelStr[3], true);
                    mLevel[0].LocalPosition = new Vector3(-80, 225, 0);
                    mLevel[1].LocalPosition = new Vector3(0, 225, 0);
                    mLevel[2].LocalPosition = new Vector3(80, 225, 0);
                    mLevel[3].LocalPosition = new Vector3(160, 225, 0);
                }
                mLevel[0].CreateParticle(10001503, CreateParticleFinsih);
            }
        );
    }
}
