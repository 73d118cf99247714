/*
 * Serializable description of one editable attribute. It holds the label, the DataEntry name it
 * maps to, the current value as text, a restriction hint and the editor row type that shows it.
 */
using UnityEngine;




[System.Serializable]
public class EditListingInfo
{
    /// <summary>
    /// Defaults describe an integer Signal with the "0, 99" range hint.
    /// </summary>
    public string DisplayName = "Default display name", AttributeName = "Signal", Value = "0", Restrictions = "0, 99";
    public EditListingType Type = EditListingType.Integer;

    public EditListingInfo(string displayName, string attributeName, string value, string restrictions, EditListingType type)
    {
        DisplayName = displayName;
        AttributeName = attributeName;
        Value = value;
        Restrictions = restrictions;
        Type = type;
    }

    public EditListingInfo(string displayName, string attributeName, string value, EditListingType type)
    {
        DisplayName = displayName;
        AttributeName = attributeName;
        Value = value;
        Restrictions = "";
        Type = type;
    }

    public EditListingInfo()
    {

    }

    /// <summary>
    /// EditLister builds rows for String, Integer, Direction and Boolean; other values get the
    /// string row.
    /// </summary>
    public enum EditListingType
    {
        NoTile,
        First,
        String,
        Integer,
        Direction,
        Boolean
    }
}
