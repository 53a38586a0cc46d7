using UnityEngine;

public class NpcNameUpdatePos : MonoBehaviour {

    public Camera worldCamera;

    //存储名字控件
    public CPanel panel;

    //NPC名字高度控制,需要调整，默认将为0f
    public float npcHightFix = 0f;

    public bool bSaveFrist;

    //NPC 所在位置
    public Vector3 npcPos = new Vector3();

    // Use this for initialization
    void Start () 
	{

    }

    // Update is called once per frame
    void Update () 
	{
        if (panel == null)
        {
            return;
        }

        if (null == worldCamera)
        {
            return;
        }

        UpdatePosition();
    }

    // Update the 2D GUI position using the 3D target position
    void UpdatePosition()
    {
        if (npcHightFix == 0f)
        {
            npcHightFix = 3f;
        }

        Vector3 cur = new Vector3(npcPos.x, npcPos.y + npcHightFix, npcPos.z);
        Vector3 pos = worldCamera.WorldToScreenPoint(cur);

        Vector3 tarScreenPos = new Vector3(pos.x, Screen.height - pos.y, pos.z);
        float X = tarScreenPos.x / Screen.width;
        float Y = tarScreenPos.y / Screen.height;

        Vector2 loc = new Vector2(X * 1024f, Y * 768f);
        panel.Position = loc;
    }

}
