/*
 * Lets the player pick one of ten avatars and enter a name, and saves both to ZPlayerPrefs on
 * confirm. Init loads the saved values, and the CurrentAvatar setter keeps the sprite in step with
 * the index. The input's validation event swaps the confirm button's sprite.
 */
using UnityEngine;

public class PlayerInfoDialog : BaseDialog
{
    private const int AvatarsCount = 10;

    [SerializeField]
    private tk2dBaseSprite avatarSprite;
    [SerializeField]
    private tk2dInputField nameInput;
    [SerializeField]
    private tk2dBaseSprite confirmButton;

    public int CurrentAvatar
    {
        get { return currentAvatar; }
        // Private, so only Init and the arrow handlers change the index, and each change updates
        // the sprite.
        private set
        {
            currentAvatar = value;
            avatarSprite.SetSprite(GetAvatarSpriteName(currentAvatar));
        }
    }

    public static string GetAvatarSpriteName(int avatar)
    {
        return "avatars/" + avatar;
    }

    private int currentAvatar;

    public override void SetMessage(string message)
    {
        // nothing
    }

    public override void SetTitle(string title)
    {
        // nothing
    }

    private void Awake()
    {
        nameInput.OnValidate += delegate (tk2dInputField sender)
        {
            confirmButton.SetSprite (sender.isValid ? "play_icon_bg/0" : "play_icon_bg/2");
        };
    }

    public void Init()
    {
        // Defaults to avatar 0 when nothing is saved.
        CurrentAvatar = ZPlayerPrefs.GetInt(Keys.KEY_PLAYER_AVATAR, 0, true);
        if (ZPlayerPrefs.HasKey (Keys.KEY_PLAYER_NAME))
        {
            nameInput.Text = ZPlayerPrefs.GetString (Keys.KEY_PLAYER_NAME, string.Empty);
        }
        confirmButton.SetSprite(nameInput.isValid ? "play_icon_bg/0" : "play_icon_bg/2");
    }

    public void OnOkPressed()
    {
        if (nameInput.isValid)
        {
            ZPlayerPrefs.SetInt(Keys.KEY_PLAYER_AVATAR, CurrentAvatar);
            ZPlayerPrefs.SetString(Keys.KEY_PLAYER_NAME, nameInput.Text);
            onClickAction(ResultState.Positive);
        }
        else
        {
            // An invalid name is not saved and the dialog stays open; the text is reassigned to
            // itself.
            nameInput.Text = nameInput.Text;
        }
    }

    public void OnLeftArrowPressed()
    {
        // Wraps around: left from 0 goes to 9, and right from 9 goes back to 0.
        if (CurrentAvatar > 0)
        {
            --CurrentAvatar;
        }
        else
        {
            CurrentAvatar = AvatarsCount - 1;
        }
    }

    public void OnRightArrowPressed()
    {
        if (CurrentAvatar < AvatarsCount - 1)
        {
            ++CurrentAvatar;
        }
        else
        {
            CurrentAvatar = 0;
        }
    }
}
