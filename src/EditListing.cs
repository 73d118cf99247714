/*
 * Binds one editable attribute to a UI row. Value holds the setting as text, Type picks which
 * controls show it, and Restrictions limits what Value may hold. An edit moves Value through
 * ApplyRestrictions, then through Set to refresh the controls, then to the owning EditLister's
 * ApplyToTile; the toggle path skips the restriction step. ToDataEntry turns the current Value
 * into a named DataEntry, and Copy and Paste hand off to the owning EditLister.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class EditListing : Listing
{
    public string DisplayName = "";
    public string AttributeName = "";
    /// <summary>
    /// Read per type: for String the allowed characters, for Integer a "min, max" pair split on ",
    /// " such as "0, 20", for Direction the allowed digits, and for Boolean text that is shown as
    /// it is.
    /// </summary>
    public string Restrictions = "";
    public EditListingInfo.EditListingType Type;
    [Space]
    public string Value;
    [Space]
    public Text NameText;
    public Text RestrictionText;
    public InputField ValueInput; //Exists on all prefabs
    public Toggle ValueToggle;//Only on toggle types
    public Button[] Buttons; //Only on toggle types
    public Color32 DefaultButtonColor;
    public Color32 HighlightButtonColor;
    /// <summary>
    /// Refreshes the row's controls from DisplayName, Restrictions and Value and leaves Value
    /// unchanged; the setters call it after Value changes.
    /// </summary>
    public override void Set()
    {
        NameText.text = DisplayName;
        if (RestrictionText != null && Restrictions != "")
        {
            if (Type == EditListingInfo.EditListingType.String)
            {
                RestrictionText.text = "Limited to following characters: " + Restrictions;
            }
            else if (Type == EditListingInfo.EditListingType.Integer)
            {
                // For "0, 20" this gives min 0 and max 20, shown as "Limited to: 0-20". int.Parse
                // throws if either part is not an integer, and a Restrictions string with no ", "
                // has no rests[1].
                string[] rests = Restrictions.Split(new string[] { ", " }, System.StringSplitOptions.None);
                int min = int.Parse(rests[0]);
                int max = int.Parse(rests[1]);

                RestrictionText.text = "Limited to: " + min + "-" + max;
            }
            else if (Type == EditListingInfo.EditListingType.Boolean)
            {
                RestrictionText.text = Restrictions;
            }
            else if (Type != EditListingInfo.EditListingType.First)
            {
                Debug.LogWarning("Set was called for an EditListing of a type that hasn't been setup for this. It should be added at the location of this warning.");
            }
        }


        if (Type == EditListingInfo.EditListingType.String || Type == EditListingInfo.EditListingType.Integer)
        {
            ValueInput.text = Value;
        }
        else if (Type == EditListingInfo.EditListingType.Direction)
        {
            // If Value is not an integer, TryParse leaves 0 and the first button is highlighted; a
            // value past the last index highlights no button.
            int selected = 0;
            int.TryParse(Value, out selected);

            for (int i = 0; i < Buttons.Length; i++)
            {
                if (i == selected)
                {
                    Buttons[i].image.color = HighlightButtonColor;
                }
                else
                {
                    Buttons[i].image.color = DefaultButtonColor;
                }
            }
        }
        else if (Type == EditListingInfo.EditListingType.Boolean)
        {
            bool conv = false;
            if (bool.TryParse(Value, out conv))
            {
                ValueToggle.isOn = conv;
            }
        }
        else if (Type != EditListingInfo.EditListingType.First && Type != default(EditListingInfo.EditListingType))
        {
            Debug.LogWarning("Set was called for an EditListing of a type that hasn't been setup for this. It should probably be added at the location of this warning.");
        }

    }

    /// <summary>
    /// Casts the lister to EditLister, so a listing owned by any other Lister type throws
    /// InvalidCastException here.
    /// </summary>
    public void ApplyToTile()
    {
        ((EditLister)lister).ApplyToTile();
    }

    /// <summary>
    /// Restrictions run before Set so the controls show the corrected value, and ApplyToTile runs
    /// last so the tile gets that value as well.
    /// </summary>
    public void SetValue(string NewValue)
    {
        Value = NewValue;
        ApplyRestrictions();
        Set();
        ApplyToTile();
    }
    public void SetValueFromInputField()
    {
        Value = ValueInput.text;
        ApplyRestrictions();
        Set();
        ApplyToTile();
    }
    public void SetValueFromToggle()
    {
        // A toggle only yields "True" or "False", and ApplyRestrictions has no Boolean branch, so
        // the restriction step is left out.
        Value = ValueToggle.isOn.ToString();
        Set();
        ApplyToTile();
    }

    /// <summary>
    /// Rewrites Value in place to fit Type and Restrictions. An empty Restrictions leaves String
    /// and Integer values untouched.
    /// </summary>
    public void ApplyRestrictions()
    {
        if (Type == EditListingInfo.EditListingType.String)
        {
            if (Restrictions != "")
            {
                string newCon = "";

                // Keeps, in order, only the characters that occur in Restrictions: with "abc",
                // "cab1d" becomes "cab".
                for (int i = 0; i < Value.Length; i++)
                {
                    if (Restrictions.Contains(Value[i] +""))
                    {
                        newCon += Value[i];
                    }
                }

                Value = newCon;
            }
        }
        else if (Type == EditListingInfo.EditListingType.Integer)
        {
            if (Restrictions != "")
            { //The input should always be an int - example format: 0, 20

                int input;
                if (int.TryParse(Value, out input))
                {
                    string[] rests = Restrictions.Split(new string[] {", "}, System.StringSplitOptions.None);
                    int min = int.Parse(rests[0]);
                    int max = int.Parse(rests[1]);
                    // With "0, 20", an input of 35 becomes "20" and -4 becomes "0".
                    Value = Mathf.Clamp(input, min, max)+"";
                }
                else
                {
                    Debug.LogWarning("ApplyRestrictions was called for an EditListing of \"Integer\"-type and the input isn't a proper integer. Maybe there is an inputfield that is not set to string?");

                    //Cut out all the letters except the numbers. Trusting the programmer.
                    string newCon = "";
                    // Digits are kept anywhere, but the minus sign only as the first character:
                    // "a-1b2" becomes "12" and "-5x" becomes "-5". The result is not clamped and
                    // can be "" or "-".
                    string valid = "-0123456789";

                    for (int i = 0; i < Value.Length; i++)
                    {
                        if (valid.Contains(Value[i] + ""))
                        {
                            newCon += Value[i];
                        }
                        if (i==0)
                        {
                            valid = valid.Substring(1); //Setting that only the first char can be a minus sign
                        }
                    }

                    Value = newCon;

                }
            }
        }
        else if (Type == EditListingInfo.EditListingType.Direction)
        {
            // int.Parse throws on a non-integer Value. Otherwise 7 becomes "3" and -2 becomes "0".
            Value = Mathf.Clamp(int.Parse(Value), 0, 3) +"";

            if (Restrictions != "")
            {//Trusts the restrictions doesn't prevent 0-3 to be used.
                string newCon = "";

                // A digit is kept only if Restrictions contains it, so a direction that is not
                // listed there leaves Value empty.
                for (int i = 0; i < Value.Length; i++)
                {
                    if (Restrictions.Contains(Value[i] + ""))
                    {
                        newCon += Value[i];
                    }
                }

                Value = newCon;
            }
        }
        else if (Type == EditListingInfo.EditListingType.First)
        {
            Debug.LogWarning("ApplyRestrictions was called for an EditListing of the \"First\"-type. This makes no sense and shouldn't happen. Maybe There is an error or possibly an EditListing is marked as the \"First\"-type when it shouldn't be.");
        }
        else
        {
            Debug.LogWarning("ApplyRestrictions was called for an EditListing of a type that hasn't been setup for this. It should be added at the location of this warning.");
        }
    }

    /// <summary>
    /// Builds the saved form of the attribute under AttributeName. An Integer or Direction value
    /// that does not parse, such as an empty string left by the filters, is written as "0".
    /// </summary>
    public DataEntry ToDataEntry()
    {
        Debug.Log("To data entry: "+gameObject.name);
        if (Type == EditListingInfo.EditListingType.String || Type == EditListingInfo.EditListingType.Boolean)
        {
            return new DataEntry(AttributeName, Value);
        }
        else if (Type == EditListingInfo.EditListingType.Integer || Type == EditListingInfo.EditListingType.Direction)
        {
            int test;
            if (int.TryParse(Value, out test))
            {
                return new DataEntry(AttributeName, Value);
            }
            else
            {
                return new DataEntry(AttributeName, "0");
            }
        }
        else
        {
            return new DataEntry(AttributeName, Value);
        }
    }

    public void Copy()
    {
        ((EditLister)lister).Copy();
    }

    /// <summary>
    /// After pasting, calls the lister's list() so the listings are built again.
    /// </summary>
    public void Paste()
    {
        ((EditLister)lister).Paste();
        lister.list();
    }

}
