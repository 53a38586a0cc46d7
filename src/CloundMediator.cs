/*
 * Drives a cloud-save panel with four child views: main, register, login and a shared progress
 * view. SetState switches the views and records m_state, which the back button uses to decide what
 * to do. AddEvent must run before anything else, because it looks up the elements and binds the
 * click handlers. UpdatePanel enters Main, which may log in with the stored account and then fill
 * the cooldown labels through SetUpDownTime. Upload and download check the stored cloud data,
 * network time and a cooldown, then ask for confirmation. They report progress through SetProcess
 * and end in a completion popup that returns to Main. Update counts the cooldown labels down every
 * frame.
 */
using System;
using UnityEngine;

public class CloundMediator : BaseMediator
{
    private CButton btn_back;
    private GameObject obj_regist;
    private GameObject obj_clound;
    private GameObject obj_process;
    private GameObject obj_login;
 
    private CInput input_username;
    private CInput input_password;
    private CInput input_repeatpassword;
    private CButton btn_regist;
    private CButton btn_registClound;
    private CButton btn_loginClound;
    private CButton btn_upload;
    private CButton btn_download;
    private CLabel lab_lastUpTime;
    private CLabel lab_lastDownTime;
    private CButton btn_clear;
    private CLabel lab_cloundTip;

    private CProgressBar bar_process;
    private CLabel lab_process;

    private CInput input_login_username;
    private CInput input_login_password;
    private CButton btn_login;

    /// <summary>
    /// The current view. OnClickBack reads it to choose between closing the panel and returning to
    /// Main.
    /// </summary>
    private eCloundPanelState m_state;
    /// <summary>
    /// Created in AddEvent and armed for 10 seconds on every UpdatePanel call.
    /// </summary>
    private Timer m_pNetTimer = null;
    /// <summary>
    /// m_upTimer and m_downTimer are non-null only while a cooldown is running. SetUpDownTime
    /// creates them, and Update drops them once no time is left.
    /// </summary>
    private Timer m_upTimer = null;
    private Timer m_downTimer = null;

    public CloundMediator()
        : base("panel_ui_clound", null)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        // Element lookups use `as` casts. A missing or mistyped element therefore leaves a null
        // field, and for buttons the next SetClickDelegate call fails at once.
        obj_regist = panel.FindChild("regist");
        obj_clound = panel.FindChild("clound");
        obj_process = panel.FindChild("process");
        obj_login = panel.FindChild("login");

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        input_username = panel.GetElementBase("(Input)username") as CInput;
        input_password = panel.GetElementBase("(Input)password") as CInput;
        input_repeatpassword = panel.GetElementBase("(Input)repeatpassword") as CInput;
        btn_regist = panel.GetElementBase("(Button)regist") as CButton;
        btn_regist.SetClickDelegate(OnClickRegist);

        btn_registClound = panel.GetElementBase("(Button)registclound") as CButton;
        btn_registClound.SetClickDelegate(OnClickRegistClound);

        btn_loginClound = panel.GetElementBase("(Button)loginclound") as CButton;
        btn_loginClound.SetClickDelegate(OnClickLoginClound);

        btn_upload = panel.GetElementBase("(Button)upload") as CButton;
        btn_upload.SetClickDelegate(OnClickUpload);
        btn_download = panel.GetElementBase("(Button)download") as CButton;
        btn_download.SetClickDelegate(OnClickDownload);

        btn_clear = panel.GetElementBase("(Button)clear") as CButton;
        btn_clear.SetClickDelegate(OnClearClick);
        // The clear button starts hidden and is never shown again here. Clearing stays reachable
        // through the public ClearRubbish.
        btn_clear.SetActive(false);

        lab_lastUpTime = panel.GetElementBase("(Label)lastuptime") as CLabel;
        lab_lastDownTime = panel.GetElementBase("(Label)lastdowntime") as CLabel;

        bar_process = panel.GetElementBase("(ProgressBar)process") as CProgressBar;
        lab_process = panel.GetElementBase("(Label)process") as CLabel;

        input_login_username = panel.GetElementBase("(Input)login_username") as CInput;
        input_login_password = panel.GetElementBase("(Input)login_password") as CInput;
        btn_login = panel.GetElementBase("(Button)login") as CButton;
        btn_login.SetClickDelegate(OnClickLogin);
        // Created here so that UpdatePanel can call SetTimer on it without a null check.
        m_pNetTimer = new Timer();
        lab_cloundTip = panel.GetElementBase("(Label)cloundtip") as CLabel;

    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        // The login form reuses the same username and password captions as the register form.
        Common.SetStaticLabel(panel, "(Label)username", 6600001);
        Common.SetStaticLabel(panel, "(Label)usernametip", 6600004);
        Common.SetStaticLabel(panel, "(Label)password", 6600002);
        Common.SetStaticLabel(panel, "(Label)passwordtip", 6600005);
        Common.SetStaticLabel(panel, "(Label)repeatpasswordtip", 6600006);
        Common.SetStaticLabel(panel, "(Label)repeatpassword", 6600003);
        Common.SetStaticLabel(panel, "(Label)registtip", 6600007);
        Common.SetStaticLabel(panel, "(Label)login_username", 6600001);
        Common.SetStaticLabel(panel, "(Label)login_password", 6600002);
        btn_clear.Text = Common.GetText(6600040);
        btn_regist.Text = Common.GetText(6600008);

        btn_registClound.Text = Common.GetText(6600008);
        btn_upload.Text = Common.GetText(6600010);
        btn_download.Text = Common.GetText(6600011);
        btn_login.Text = Common.GetText(6600009);
    }

    /// <summary>
    /// From Main, back closes the panel. From Regist or Login, it returns to Main without
    /// auto-login. The progress states have no case here, and SetState hides the back button in
    /// them.
    /// </summary>
    private void OnClickBack(CButton button)
    {
        switch (m_state)
        {
            case eCloundPanelState.Main:
                Close(null);
                break;
            case eCloundPanelState.Regist:
            case eCloundPanelState.Login:
                SetState(eCloundPanelState.Main, allowLogin:false);
                break;
        }
    }

    private void OnClickRegist(CButton button)
    {
        // Validation order is: name pattern, name length 6 to 18, password length 6 to 16, then a
        // repeated-password match. The first failure shows its tip and stops. For example, a
        // seven-character password fails the match check only if the repeat differs.
        var regex = new System.Text.RegularExpressions.Regex(DEFINE.NameRegexString);
        if (!regex.IsMatch(input_username.Text))
        {
            Common.ShowTip(6600016, Color.red);
            return;
        }
        if(input_username.Text.Length > 18 || input_username.Text.Length < 6)
        {
            Common.ShowTip(6600015, Color.red);
            return;
        }
        if(input_password.Text.Length > 16 || input_password.Text.Length < 6)
        {
            Common.ShowTip(6600018, Color.red);
            return;
        }
        if (!input_password.Text.Equals(input_repeatpassword.Text))
        {
            Common.ShowTip(6600017, Color.red);
            return;
        }
        // A result of 0 counts as success. Any other value shows a failure popup and leaves the
        // register form as it was, so the user can retry.
        SingletonObject<LoginManager>.GetInst().RegistAccount(input_username.Text, input_password.Text, result =>
        {
            if(result == 0)
            {
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600026),
                    clickType =>
                    {
                        if(clickType == PopFrameMediator.ClickType.clickOk)
                        {
                            // Only the OK choice returns to Main. allowLogin is false, so no login
                            // starts with the stored account.
                            SetState(eCloundPanelState.Main, allowLogin:false);
                        }
                    });
            }
            else
            {
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600025), null, itemCancel:true);
            }
        });
    }

    private void OnClickRegistClound(CButton button)
    {
        SetState(eCloundPanelState.Regist);
    }

    private void OnClickLoginClound(CButton button)
    {
        SetState(eCloundPanelState.Login);
    }

    private void OnClickUpload(CButton button)
    {
        // An upload needs a cloud UUID saved in the persistent data.
        string uuid = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundUUID;
        if (string.IsNullOrEmpty(uuid))
        {
            Common.ShowTip(6600028, Color.red);
            return;
        }
        string lastUuid = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundUploadUUID;
        // A previous upload made under a different UUID blocks this one. An empty lastUuid,
        // meaning no upload has been recorded, passes.
        if(!uuid.Equals(lastUuid) && !string.IsNullOrEmpty(lastUuid))
        {
            Common.ShowTip(6600029, Color.red);
            return;
        }
        DateTime nowTime = SingletonBehaviour<ClientMain>.GetInst().NetTime;
        // A tick count of zero or less means network time is not available, so the cooldown cannot
        // be checked and the action is refused.
        if(nowTime.Ticks <= 0)
        {
            Common.ShowTip(6600030, Color.red);
            return;
        }
        string lastTimeStr = SingletonObject<AvatarDataManager>.GetInst().ForverData.LastUploadTime;
        if(!string.IsNullOrEmpty(lastTimeStr))
        {
            // The last upload time is stored as a DateTime tick count in string form.
            // CloundUpInterval is compared as hours. For example, with an interval of 24 and a
            // last upload 20 hours ago, 20 is less than 24, so the upload is refused.
            DateTime lastTime = new DateTime(Convert.ToInt64(lastTimeStr));
            if((nowTime - lastTime).TotalHours < CDNData.CloundUpInterval)
            {
                Common.ShowTip(Common.GetTextS(6600031, CDNData.CloundUpInterval), Color.red);
                return;
            }
        }


        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(6600020), clickType =>
        {
            if(clickType == PopFrameMediator.ClickType.clickOk)
            {
                // The bar is reset before the progress view appears, so it does not start at the
                // full value left by an earlier run.
                bar_process.SetValue(0);

                SetState(eCloundPanelState.Upload);

                // CCloundManager reports progress through the first callback and the final result
                // through UploadCompleted.
                CCloundManager.Upload(process =>
                {
                    SetProcess(process);
                }, UploadCompleted);
            }
        });
        
    }

    private void UploadCompleted(int result)
    {
        // The bar is set to full whatever the result, before the popup appears.
        bar_process.SetValue(1f);

        if (result == 0)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600022), clickType =>
            {
                // allowLogin is true on both outcomes. A stored account is therefore logged in
                // again before SetUpDownTime refills the cooldown labels.
                SetState(eCloundPanelState.Main, allowLogin:true);
            });

        }
        else
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600035), clickType =>
            {
                SetState(eCloundPanelState.Main,  allowLogin:true);
            });

        }

        
    }


    /// <summary>
    /// Download repeats the upload guards except the UUID match check. It uses its own stored time
    /// and its own interval.
    /// </summary>
    private void OnClickDownload(CButton button)
    {
        string uuid = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundUUID;
        if (string.IsNullOrEmpty(uuid))
        {
            Common.ShowTip(6600028, Color.red);
            return;
        }

        DateTime nowTime = SingletonBehaviour<ClientMain>.GetInst().NetTime;
        if (nowTime.Ticks <= 0)
        {
            Common.ShowTip(6600030, Color.red);
            return;
        }
        string lastTimeStr = SingletonObject<AvatarDataManager>.GetInst().ForverData.LastDownTime;
        if (!string.IsNullOrEmpty(lastTimeStr))
        {
            DateTime lastTime = new DateTime(Convert.ToInt64(lastTimeStr));
            if ((nowTime - lastTime).TotalHours < CDNData.CloundDownInterval)
            {
                // The interval is compared in hours but shown divided by 24, as days. For example,
                // 72 hours shows as 3.
                Common.ShowTip(Common.GetTextS(6600032, (CDNData.CloundDownInterval / 24)), Color.red);
                return;
            }
        }

        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(6600021), clickType =>
        {
            if(clickType == PopFrameMediator.ClickType.clickOk)
            {
                bar_process.SetValue(0);

                SetState(eCloundPanelState.Download);

                // The download request sends the stored account and password, not the UUID.
                string account = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundAccount;
                string pwd = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundPassword;

                SingletonObject<LoginManager>.GetInst().DownLoad(account, pwd, process =>
                {
                    SetProcess(process);
                }, DownloadCompleted);
            }
        });
    }

    /// <summary>
    /// Results 0 and -1 return to Main with auto-login. Results -2, -3 and -4 each show their own
    /// popup and return without auto-login.
    /// </summary>
    private void DownloadCompleted(int result)
    {
        bar_process.SetValue(1f);
       
        if (result == 0)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600023), clickType =>
            {
                SetState(eCloundPanelState.Main,  allowLogin:true);
            });

        }
        else if(result == -1)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600036), clickType =>
            {
                SetState(eCloundPanelState.Main, allowLogin:true);
            });
        }
        else if (result == -2)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600037), clickType =>
            {
                SetState(eCloundPanelState.Main, allowLogin:false);
            });
        }
        else if (result == -3)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600039), clickType =>
            {
                SetState(eCloundPanelState.Main, allowLogin: false);
            });
        }
        else if (result == -4)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600046), clickType =>
            {
                SetState(eCloundPanelState.Main, allowLogin: false);
            });
        }
    }

    private void OnClickLogin(CButton button)
    {
        // Both fields must be non-empty. No length or pattern check is applied here, unlike
        // registration.
        if(string.IsNullOrEmpty(input_login_username.Text)
            || string.IsNullOrEmpty(input_login_password.Text))
        {
            Common.ShowTip(6600019, Color.red);
            return;
        }

        SingletonObject<LoginManager>.GetInst().Login(input_login_username.Text, input_login_password.Text, result =>
        {
            if(result == 0)
            {
                // allowLogin is false because the login has just succeeded, and a second Login
                // call would repeat it. Main still fills the cooldown labels directly.
                SetState(eCloundPanelState.Main, allowLogin: false);
            }
            else if (result == -1)
            {
                // -1 and -2 show different popups and keep the login form open for another try.
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600027), null, itemCancel: true);
            }
            else if (result == -2)
            {
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600038), null, itemCancel: true);
            }
        });
    }

    /// <summary>
    /// Asks for confirmation first, then runs the same steps as ClearRubbish while the panel is
    /// already open.
    /// </summary>
    private void OnClearClick(CButton btn)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(6600041), clickType =>
      {
          if(clickType == PopFrameMediator.ClickType.clickOk)
          {
              SetState(eCloundPanelState.Clear);

              CCloundManager.ClearRubbish(process =>
              {
                  SetProcess(process);
              },ClearCompleted);
          }
      });
    }

    /// <summary>
    /// A public entry point that starts clearing without a confirmation. The state change and the
    /// clear start inside the Open callback, not at once.
    /// </summary>
    public void ClearRubbish()
    {
        Open(() =>
        {
            SetState(eCloundPanelState.Clear);

            CCloundManager.ClearRubbish(process =>
            {
                SetProcess(process);
            }, ClearCompleted);
        });
    }

    /// <summary>
    /// The result value is not checked. Every outcome shows the same popup, and OK closes the
    /// panel.
    /// </summary>
    private void ClearCompleted(int result)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6600043), clickType =>
          {
              if (clickType == PopFrameMediator.ClickType.clickOk)
              {
                  Close(null);
              }
          });
    }

    /// <summary>
    /// Progress is treated as a fraction. For example, 0.4567 becomes 45.67 and is shown as
    /// "45.67%".
    /// </summary>
    private void SetProcess(float process)
    {
        bar_process.SetValue(process);

        lab_process.Text = (process *100).ToString("f2") + "%";
    }

    /// <summary>
    /// Each case turns on exactly one of the four containers. The upload, download and clear states
    /// hide the back button. allowLogin only has an effect in Main.
    /// </summary>
    private void SetState(eCloundPanelState state, bool allowLogin = true)
    {
        m_state = state;
        switch (state)
        {
            case eCloundPanelState.Main:
                {
                    obj_clound.SetActive(true);
                    obj_login.SetActive(false);
                    obj_process.SetActive(false);
                    obj_regist.SetActive(false);
                    btn_back.SetActive(true);
                    // The labels are cleared first because, with auto-login, SetUpDownTime runs
                    // only after Login returns 0. A failed login leaves them empty.
                    lab_lastUpTime.Text = string.Empty;
                    lab_lastDownTime.Text = string.Empty;
                    string account = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundAccount;
                    string pwd = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundPassword;
                    if (string.IsNullOrEmpty(account))
                    {
                        // The login button shows the stored account name in parentheses when one
                        // is saved.
                        btn_loginClound.Text = Common.GetText(6600009);
                    }
                    else
                    {
                        btn_loginClound.Text = Common.GetText(6600009) + "(" + account + ")";
                    }
                    // With auto-login allowed and an account stored, the cooldown labels wait for
                    // a successful login. Otherwise they are filled at once.
                    if (allowLogin && !string.IsNullOrEmpty(account))
                    {
                        SingletonObject<LoginManager>.GetInst().Login(account, pwd, result =>
                              {
                                  if (result == 0)
                                  {
                                      SetUpDownTime();
                                  }
                              });
                    }
                    else
                    {
                        SetUpDownTime();
                    }
                }
                break;
            case eCloundPanelState.Regist:
                {
                    obj_clound.SetActive(false);
                    obj_login.SetActive(false);
                    obj_process.SetActive(false);
                    obj_regist.SetActive(true);
                    btn_back.SetActive(true);

                    input_username.Text = string.Empty;
                    input_password.Text = string.Empty;
                    input_repeatpassword.Text = string.Empty;

                }
                break;
            case eCloundPanelState.Login:
                {
                    obj_clound.SetActive(false);
                    obj_login.SetActive(true);
                    obj_process.SetActive(false);
                    obj_regist.SetActive(false);
                    btn_back.SetActive(true);

                    // The login form is prefilled with the stored credentials, so that Login can
                    // be resubmitted.
                    input_login_username.Text = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundAccount;
                    input_login_password.Text = SingletonObject<AvatarDataManager>.GetInst().ForverData.CloundPassword;
                }
                break;
            case eCloundPanelState.Upload:
                {
                    obj_clound.SetActive(false);
                    obj_login.SetActive(false);
                    obj_process.SetActive(true);
                    obj_regist.SetActive(false);
                    // The three progress states share one container. Only the caption text differs
                    // between them.
                    Common.SetStaticLabel(panel, "(Label)clearprocess", 6600013);
                    btn_back.SetActive(false);
                }
                break;
            case eCloundPanelState.Download:
                {
                    obj_clound.SetActive(false);
                    obj_login.SetActive(false);
                    obj_process.SetActive(true);
                    obj_regist.SetActive(false);
                    Common.SetStaticLabel(panel, "(Label)clearprocess", 6600014);
                    btn_back.SetActive(false);
                }
                break;
            case eCloundPanelState.Clear:
                {
                    obj_clound.SetActive(false);
                    obj_login.SetActive(false);
                    obj_process.SetActive(true);
                    obj_regist.SetActive(false);
                    Common.SetStaticLabel(panel, "(Label)clearprocess", 6600042);
                    btn_back.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Without network time, this shows a tip and leaves both labels as Main cleared them. The
    /// upload half and the download half follow the same steps.
    /// </summary>
    private void SetUpDownTime()
    {
        DateTime nowTime = SingletonBehaviour<ClientMain>.GetInst().NetTime;
        if (nowTime.Ticks <= 0)
        {
            Common.ShowTip(6600030, Color.red);
            return;
        }

        string lastUpTimeStr = SingletonObject<AvatarDataManager>.GetInst().ForverData.LastUploadTime;
        if (string.IsNullOrEmpty(lastUpTimeStr))
        {
            lab_lastUpTime.Text = string.Empty;
        }
        else
        {
            long lastUpTimeNum = Convert.ToInt64(lastUpTimeStr);
            DateTime lastUpTime = new DateTime(lastUpTimeNum);
            double timeLength = (nowTime - lastUpTime).TotalSeconds;
            // The interval in hours is multiplied by 3600 so it can be compared with the elapsed
            // seconds. For example, with an interval of 24 and 10 hours elapsed, 36000 is less
            // than 86400, so 50400 seconds remain and a timer starts.
            if (timeLength < CDNData.CloundUpInterval*3600)
            {
                // The cast truncates the fractional seconds.
                int upTimeLength = (int)(CDNData.CloundUpInterval * 3600 - timeLength);
                // Each call creates a new timer that replaces the previous one. Update then counts
                // it down.
                m_upTimer = new Timer();
                m_upTimer.SetTimer(upTimeLength);
                lab_lastUpTime.Text = "[ff2222]" + Common.GetText(6600033) + Common.TimeToString(upTimeLength) + "[-]";
            }
            else
            {
                // With no cooldown left, the timer is dropped so that Update stops rewriting this
                // label.
                m_upTimer = null;
                lab_lastUpTime.Text = Common.GetText(6600044);
            }
        }

        string lastDownTimeStr = SingletonObject<AvatarDataManager>.GetInst().ForverData.LastDownTime;
        if (string.IsNullOrEmpty(lastDownTimeStr))
        {
            lab_lastDownTime.Text = string.Empty;
        }
        else
        {
            long lastDownTimeNum = Convert.ToInt64(lastDownTimeStr);
            DateTime lastDownTime = new DateTime(lastDownTimeNum);
            double timeLength = (nowTime - lastDownTime).TotalSeconds;
            if (timeLength < CDNData.CloundDownInterval*3600)
            {
                // This mirrors the upload branch with CloundDownInterval. For example, an interval
                // of 72 with 70 hours elapsed leaves 7200 seconds.
                int downTimeLength = (int)(CDNData.CloundDownInterval * 3600 - timeLength);

                m_downTimer = new Timer();
                m_downTimer.SetTimer(downTimeLength);
                lab_lastDownTime.Text = "[ff2222]" + Common.GetText(6600034) + Common.TimeToString(downTimeLength) + "[-]";
            }
            else
            {
                m_downTimer = null;
                lab_lastDownTime.Text = Common.GetText(6600045);
            }
        }

    }

    /// <summary>
    /// Every refresh enters Main with auto-login allowed, so a stored account logs in each time the
    /// panel updates.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        SetState(eCloundPanelState.Main);

        m_pNetTimer.SetTimer(10f);

        // The tip receives the upload interval in hours and the download interval divided by 24.
        lab_cloundTip.Text = Common.GetTextS(6600012, CDNData.CloundUpInterval, (CDNData.CloundDownInterval / 24));

    }

    /// <summary>
    /// Each frame rewrites a running cooldown label with its remaining whole seconds. When the left
    /// time reaches zero or less, the timer is dropped and the label switches to its ready text.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (m_upTimer != null)
        {
            if (m_upTimer.GetLeftTime() <= 0)
            {
                m_upTimer = null;
                lab_lastUpTime.Text = Common.GetText(6600044);
            }
            else
            {
                // Uses the same text format that SetUpDownTime used when it started this timer.
                lab_lastUpTime.Text = "[ff2222]" + Common.GetText(6600033) + Common.TimeToString((int)m_upTimer.GetLeftTime()) + "[-]";
            }
        }
        if(m_downTimer != null)
        {
            if (m_downTimer.GetLeftTime() <= 0)
            {
                m_downTimer = null;
                lab_lastDownTime.Text = Common.GetText(6600045);
            }
            else
            {
                lab_lastDownTime.Text = "[ff2222]" + Common.GetText(6600034) + Common.TimeToString((int)m_downTimer.GetLeftTime()) + "[-]";
            }
        }
    }
}
