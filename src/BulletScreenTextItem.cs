/*
 * One scrolling text item. The constructor fills the label with the text in a random colour, sizes
 * the label to the printed text and makes the border 20 units wider. StartMove places the item and
 * sets its target and speed. The owner then calls Move each frame, which slides the item left and
 * reports when it has passed the target.
 */
using UnityEngine;

public class BulletScreenTextItem : CBaseComponent
{
    public System.Action<BulletScreenTextItem> OnMoveEnd;
    public float SendTime;
    public float RowIndex;
    public Vector3 targetPos { get; private set; }
    public float speed { get; private set; }
    private CLabel lblText;
    private CSprite spBg;

    private BulletScreenConfig config;

    public BulletScreenTextItem(CPanel cpanel, string text, BulletScreenConfig config)
    {
        this.mPanel = cpanel;
        this.config = config;
        // With a null panel the constructor returns early, leaving the label and border unset.
        if (cpanel == null)
        {
            return;
        }
        this.lblText = cpanel.GetElementBase("(Label)BulletScreenText", true) as CLabel;
        this.lblText.Text = text;
        this.lblText.SetColor(new Color(Random.Range(50F, 220F), Random.Range(50F, 220F), Random.Range(50F, 220F)));
        this.lblText.MyLabel.ResizeCollider();
        this.lblText.MyLabel.width = (int)this.lblText.MyLabel.printedSize.x;
        this.spBg = cpanel.GetElementBase("(Sprite)border", true) as CSprite;
        this.spBg.MySprite.width = this.lblText.MyLabel.width + 20;
    }

    public void ClearComponent()
    {
        // The first transform returned is the label's own, so starting at index 1 destroys only
        // its descendants.
        Transform[] ts = lblText.ElementObj.GetComponentsInChildren<Transform>();
        for (int i = 1; i < ts.Length; i++)
        {
            Object.Destroy(ts[i].gameObject);
        }
    }

    public float GetRectWidth()
    {
        return NGUIMath.CalculateRelativeWidgetBounds(lblText.ElementObj.transform).size.x;
    }

    public void StartMove(Vector3 orientPos, Vector3 targetPos, float speed)
    {
        mPanel.ElementObj.transform.localPosition = orientPos;
        this.targetPos = targetPos;
        this.speed = speed;
    }

    public bool Move()
    {
        // Moves left by speed units per second, independent of frame rate.
        mPanel.ElementObj.transform.localPosition -= new Vector3(Time.deltaTime * speed, 0, 0);
        // The end is reported only when an OnMoveEnd handler is set; without one the item keeps
        // moving and Move keeps returning false.
        if (mPanel.ElementObj.transform.localPosition.x <= targetPos.x && this.OnMoveEnd != null)
        {
            this.OnMoveEnd.Invoke(this);
            return true;
        }
        return false;
    }
}
