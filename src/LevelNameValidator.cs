/*
 * Restricts the given InputFields to letters, digits, space and a few punctuation marks. It does
 * this by returning '\0' from onValidateInput, which makes the field drop the typed character.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNameValidator : MonoBehaviour
{
    public InputField[] NameFields;
    
    public void Start()
    {
        foreach (InputField field in NameFields) { field.onValidateInput += delegate (string text, int charPos, char addedChar) { return NameValidateChar(addedChar); }; }
    }

    /// <summary>
    /// Matches the onValidateInput signature so it can be assigned directly; only the added
    /// character is checked.
    /// </summary>
    public static char NameValidateChar(string text, int charPos, char addedChar)
    {
        return NameValidateChar(addedChar);
    }
    public static char NameValidateChar(char addedChar)
    {
        char[] allowedChars = "!.,-_ '".ToCharArray();
        if (!char.IsLetter(addedChar) && !char.IsNumber(addedChar) && System.Array.IndexOf(allowedChars, addedChar) == -1)
        {
            return '\0';
        }
        else { return addedChar; }
    }
}
