/*
 * Provides a text field built on tk2d sprites and TextMeshPro. It opens the platform touch
 * keyboard and copies the keyboard's text back once the keyboard reports done. Update polls the
 * open keyboard, can strip non-word characters, writes the result through Text and toggles the
 * placeholder. Setting Text recomputes validity against minLength, which swaps the valid and
 * invalid backgrounds and raises OnValidate.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class tk2dInputField : MonoBehaviour
{
    public delegate void OnValidateEventHandler(tk2dInputField sender);

    public enum ValidationType
    {
        Standard,
        RemoveInvalidCharacters
    }

    [SerializeField] private tk2dBaseSprite bgValidSprite;
    [SerializeField] private tk2dBaseSprite bgInvalidSprite;
    [SerializeField] private TextMeshPro nameText;
    [SerializeField] private TextMeshPro placeholderText;
    [SerializeField] private int minLength;
    [SerializeField] private InputField.LineType lineType;
    [SerializeField] private InputField.InputType inputType;
    [SerializeField] private TouchScreenKeyboardType keyboardType;
    [SerializeField] private InputField.CharacterValidation characterValidation;
    [SerializeField] private ValidationType validationType;

    private TouchScreenKeyboard keyboard;
    private bool _isValid;

    public event OnValidateEventHandler OnValidate;

    public string Text
    {
        get { return nameText.text; }
        set
        {
            nameText.text = value;

            // Valid means at least minLength characters; for example, minLength 3 rejects "ab".
            isValid = Text.Length >= minLength;
        }
    }

    public bool isValid
    {
        get { return _isValid; }
        private set
        {
            _isValid = value;

            bgValidSprite.gameObject.SetActive(value);
            bgInvalidSprite.gameObject.SetActive(!value);

            // Fires on every Text assignment, even when validity did not change.
            if (OnValidate != null)
                OnValidate(this);
        }
    }

    private void Awake()
    {
        // Shows the valid background until the first Text assignment checks the real length.
        bgValidSprite.gameObject.SetActive(true);
        bgInvalidSprite.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Checks the keyboard every frame, and clearing it afterwards means each result is applied
        // once.
        if (keyboard != null && keyboard.done)
        {
            if (validationType == ValidationType.RemoveInvalidCharacters)
            {
                switch (characterValidation)
                {
                    case InputField.CharacterValidation.Integer:
                        Text = keyboard.text;
                        break;
                    case InputField.CharacterValidation.Decimal:
                        Text = keyboard.text;
                        break;
                    case InputField.CharacterValidation.Alphanumeric:
                        // \W matches any non-word character, so only letters, digits and
                        // underscores remain; the other validation kinds keep the keyboard text
                        // unchanged.
                        Text = Regex.Replace(keyboard.text, "\\W", string.Empty);
                        break;
                    case InputField.CharacterValidation.Name:
                        Text = keyboard.text;
                        break;
                    case InputField.CharacterValidation.EmailAddress:
                        Text = keyboard.text;
                        break;
                    default:
                        Text = keyboard.text;
                        break;
                }
            }
            else
                Text = keyboard.text;

            if (placeholderText != null)
                placeholderText.gameObject.SetActive(Text.Length == 0);

            keyboard = null;
        }
    }

    private void OnInputClick()
    {
        // Requests multiline input for any line type except single line and secure input only for
        // Password, and passes the placeholder text as the keyboard hint.
        keyboard = TouchScreenKeyboard.Open(
            Text,
            keyboardType,
            inputType == InputField.InputType.AutoCorrect,
            lineType != InputField.LineType.SingleLine,
            inputType == InputField.InputType.Password,
            false,
            placeholderText != null ? placeholderText.text : string.Empty);
    }
}
