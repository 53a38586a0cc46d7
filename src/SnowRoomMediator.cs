/*
 * Shows the snow room, where a search costs friendship points and opens the search panel. Each
 * open refreshes the friendship total and the cost text, and loads a background that is sized to
 * the screen width once loading completes. PreloadUI loads the same background in advance, and
 * Close releases it.
 */
using UnityEngine;

public class SnowRoomMediator : BaseMediator
{
    CLabel lab_friendship;        //友情点数
    CButton btn_back;
    CButton btn_search;
    CLabel lab_heartReduce;     //搜索消耗
    CUITexture tex_heart;
    CUITexture tex_heart2;
    CUITexture tex_bg;

    public SnowRoomMediator()
        : base("panel_ui_snowroom", new string[0])
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        lab_friendship = panel.GetElementBase("(Label)friendship") as CLabel;
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_heart = panel.GetElementBase("(Texture)heart") as CUITexture;
        tex_heart2 = panel.GetElementBase("(Texture)heart2") as CUITexture;
        btn_search = panel.GetElementBase("(Button)search") as CButton;
        btn_search.SetClickDelegate(OnClickSearch);
        lab_heartReduce = panel.GetElementBase("(Label)reduce") as CLabel;
        tex_bg = panel.GetElementBase("(Texture)bg") as CUITexture;
    }

    public override void PreloadUI()
    {
        base.PreloadUI();
        UITool.PreloadIconTexture("shengdanbg", eResType.Public);
    }

    private void OnClickBack(CButton button)
    {
        Close();
        SingletonObject<SnowMainMediator>.GetInst().Open();
    }

    private void OnClickSearch(CButton button)
    {
        int friendship = SingletonObject<AvatarDataManager>.GetInst().ForverData.Friendship;
        // The check uses the unreduced cost of 100, so at least 100 points are needed even when
        // the reduction attribute lowers the charge.
        if(friendship < 100)
        {
            Common.ShowTip(7400002, Color.white);
            return;
        }

        // No second charge while the search panel is already open.
        if (SingletonObject<SnowRoomSearchMediator>.GetInst().IsOpen)
        {
            return;
        }

        #region ------物品减耗
        int needNum = 100;
        double reduce = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_ITEM_REDUCE);
        // The cost is scaled by the reduction attribute and rounded up; for example, a reduce of
        // 0.125 gives 87.5, charged as 88.
        needNum = UnityEngine.Mathf.CeilToInt((float)(needNum * (1 - reduce)));

        friendship -= needNum;
        SingletonObject<AvatarDataManager>.GetInst().ForverData.Friendship = friendship;
        InitData();

        SingletonObject<SnowRoomSearchMediator>.GetInst().Open();
        #endregion
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)search", 7400001);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        InitData();
        UITool.LoadIconTexture(tex_bg, "shengdanbg", eResType.Public, LoadBgCompleted);
    }

    private void LoadBgCompleted(params object[] args)
    {
        float widthFactor = 0;
        if (tex_bg != null)
        {
            tex_bg.MyTexture.MakePixelPerfect();

            // Scales a 1024 by 768 layout by the screen width over 1024; for example, a width of
            // 1280 gives a factor of 1.25 and a size of 1280 by 960.
            widthFactor = GetScreenSize().x / 1024;

            int width = UnityEngine.Mathf.RoundToInt(1024 * widthFactor);
            int height = UnityEngine.Mathf.RoundToInt(768 * widthFactor);

            tex_bg.MyTexture.width = width;
            tex_bg.MyTexture.height = height;
        }
    }

    /// <summary>
    /// Reads the full-screen scale from the AnchorCamera on the root's UICamera child and converts
    /// it into the panel's local space. When that component is missing, it returns Vector2.one.
    /// </summary>
    private Vector2 GetScreenSize()
    {
        GameObject go = panel.ElementObj.transform.root.gameObject;
        Vector2 size = Vector2.one;
        AnchorCamera ac = go.transform.Find("UICamera").GetComponent<AnchorCamera>();
        if (ac != null)
        {
            Vector3 scale = ac.GetFullScreenScale();
            scale = ac.WorldScaleToLoaclScale(panel.ElementObj.transform, scale);
            size = new Vector2(scale.x, scale.y);
        }

        return size;
    }

    void InitData()
    {
        lab_friendship.Text = Common.GetText(6800003) + SingletonObject<AvatarDataManager>.GetInst().ForverData.Friendship;        //友情点数：
        // Uses the same formula as OnClickSearch, so the shown cost matches what a search takes.
        lab_heartReduce.Text = "-" + UnityEngine.Mathf.CeilToInt((float)(100 * (1 - SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_ITEM_REDUCE))));  //搜索消耗

        UITool.LoadIconTexture(tex_heart, "item_energy", eResType.Public);
        UITool.LoadIconTexture(tex_heart2, "item_energy", eResType.Public);
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        UITool.ReleaseTexture("shengdanbg", eResType.Public);
    }
}
