/*
 * Shows a spinning loading indicator. Open hides the circle sprite and starts a 0.5 timer, and
 * Update reveals the sprite once that timer expires while rotating it every frame. OpenNoSprite
 * opens the panel but clears the show flag afterwards, so the timer expiry never reveals the
 * sprite.
 */
using UnityEngine;

public class LoadingCircleMediator : BaseMediator
{
    private Transform loadingCircle;
    private Timer m_openTimer;
    private CSprite m_circle;
    private bool m_bShowSprite;

    public LoadingCircleMediator()
        : base("panel_ui_loading_circle")
    {
    }

    /// <summary>
    /// Only looks up the circle and creates the timer; Open, Close and Update null-check these
    /// fields, so they still work before this has run.
    /// </summary>
    protected override void AddEvent()
    {
        m_circle = panel.GetElementBase("(Sprite)circle") as CSprite;
        loadingCircle = m_circle.ElementObj.transform;
        m_openTimer = new Timer();
    } 

    public override void Open(LoadUICallback callback)
    {
        // The hide and timer restart happen only when the panel is not already open, so a repeated
        // Open does not hide a circle that is already showing.
        if (!IsOpen)
        {
            if (m_circle != null)
            {
                m_circle.SetActive(false);
            }
            if (m_openTimer != null)
            {
                m_openTimer.SetTimer(0.5f);
            }
        }
        base.Open(callback);
        // Set after base.Open, so that OpenNoSprite, which calls this method first, can clear it
        // afterwards.
        m_bShowSprite = true;
    }

    public void OpenNoSprite()
    {
        Open(null);
        m_bShowSprite = false;
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (m_openTimer != null)
        {
            m_openTimer.Release();
        }
    }

    protected override void UpdatePanel()
    {
        // During battle, the base refresh is skipped until the battle scene reports game over.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            if (!SingletonObject<BattleScene>.GetInst().IsGameOver())
            {
                return;
            }
        }
        base.UpdatePanel();
    }

    public override void Update()
    {
        base.Update();
        if (loadingCircle == null)
            return;

        if (m_openTimer != null && m_openTimer.IsExpired(false))
        {
            if (m_bShowSprite)
            {
                // The timer is released once it has fired, and then the circle is switched on.
                m_openTimer.Release();
                if (m_circle != null)
                {
                    m_circle.SetActive(true);
                }
            }
        } 
        if (loadingCircle != null)
		{
			// Turns -360 degrees about z per unit of deltaTime divided by Common.TimeScale; with a
			// deltaTime of 0.02 and a TimeScale of 1, that is 7.2 degrees per frame.
			loadingCircle.Rotate(new Vector3(0f, 0f, -360f) * Time.deltaTime/Common.TimeScale);
		}
			
    }
}
