/*
 * Drives a settings dialog. On enable it loads the vibrate and voice states from SoundManager into
 * two switches, shows the version with a "v" prefix, and then plays the dialog's show action. Each
 * switch click passes the switch a callback that toggles the matching sound state.
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingDlg : MonoBehaviour
{
    public SwitchUI voiceSwitch;
    public SwitchUI vibrateSwitch;
    public Text versionText;

    void OnEnable()
    {
        Refresh();
        this.gameObject.GetComponent<DlgAction>().Show();
    }

    void Refresh()
    {
        bool isVibrate = SoundManager.Instance.GetCurVibrateState();
        vibrateSwitch.InitData(isVibrate);
        bool isVoice = SoundManager.Instance.GetCurVoiceState();
        voiceSwitch.InitData(isVoice);
        versionText.text = "v" + VersionMgr.Instance.curVersion;

    }
    public void Btn_OnVibrateSwitchClick()
    {
        vibrateSwitch.OnHandleClick(() =>
        {
            SoundManager.Instance.SetVibrateStatus();
        });
    }

    public void Btn_OnVoiceSwitchClick()
    {
        voiceSwitch.OnHandleClick(() =>
        {
            // Voice covers both background music and sound effects, so both are toggled and
            // SoundSys is then refreshed.
            SoundManager.Instance.SetBgMusicStatus();
            SoundManager.Instance.SetSoundEffectStatus();
            SoundSys.Instance.refresh();
        });
    }
}
