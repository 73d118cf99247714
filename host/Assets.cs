/*
 * Builds in code, at startup, every prefab, theme and list-row template that the game scripts
 * would otherwise take from asset files. Load must run before any scene is built, since Scenes
 * reads the row fields here and the scripts read the prefab and theme fields of StaticHolder.
 * Entity and tile prefabs are bare GameObjects holding their script and a SpriteRenderer. UI rows
 * are RectTransform objects whose child Text, Image, InputField, Toggle or Button objects are
 * wired into the row script's fields. Engine.MakingAssets stays true for the whole build and is
 * false again once Load returns.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Makes what the project's asset files would hold: the prefabs of every tile, entity and list
    /// row, and two themes with blank placeholder sprites named after their fields.
    /// </summary>
    public static class Assets
    {
        /// <summary>
        /// Row templates that Scenes hands to the listers; they stay null until Load has run.
        /// </summary>
        public static GameObject LevelRow, SaveRow, PlaceRow;
        public static GameObject NoTileRow, TileInfoRow, StringRow, IntegerRow, DirectionRow, BooleanRow;

        public static void Load()
        {
            // Stays true until the last row is built, so every object made in between is made
            // while it is set.
            Engine.MakingAssets = true;
            // The host's Application.version has a setter, so the version shown by the menu is
            // fixed here rather than by player settings.
            Application.version = "0.2.4";
            // Only indices 0 and 1 exist, so a level theme number outside that range has no theme.
            StaticHolder.Themes = new TileTheme[] { Theme("Theme 0"), Theme("Theme 1") };
            StaticHolder.TilePrefab = Prefab("Tile", typeof(Tile));
            StaticHolder.EndPrefab = Prefab("End", typeof(End));
            StaticHolder.ButtonPrefab = Prefab("Button_Tile", typeof(Button_Tile));
            StaticHolder.DoorPrefab = Prefab("Door", typeof(Door));
            StaticHolder.PlayerPrefab = Prefab("Player", typeof(Player));
            StaticHolder.BreakablePrefab = Prefab("Breakable", typeof(Breakable));
            StaticHolder.BoulderPrefab = Prefab("Boulder", typeof(Boulder));
            StaticHolder.GemPrefab = Prefab("Gem", typeof(Gem));
            StaticHolder.EnemyPrefab = Prefab("Enemy", typeof(Enemy));
            LevelRow = LevelRowPrefab("LevelRow");
            SaveRow = LevelRowPrefab("SaveRow");
            PlaceRow = Ui("PlaceRow", null, typeof(TileListing));
            // The place row's only child is its Image; it has no name Text, unlike the level rows.
            PlaceRow.GetComponent<TileListing>().TileImage = Ui<Image>("Image", PlaceRow.transform);
            NoTileRow = EditRow("NoTile", EditListingInfo.EditListingType.NoTile);
            // Only the NoTile row gets a fixed DisplayName; the other rows take their text from
            // what they list.
            NoTileRow.GetComponent<EditListing>().DisplayName = "No tile";
            TileInfoRow = EditRow("TileInfo", EditListingInfo.EditListingType.First);
            StringRow = EditRow("String", EditListingInfo.EditListingType.String);
            IntegerRow = EditRow("Integer", EditListingInfo.EditListingType.Integer);
            DirectionRow = EditRow("Direction", EditListingInfo.EditListingType.Direction);
            BooleanRow = EditRow("Boolean", EditListingInfo.EditListingType.Boolean);
            Engine.MakingAssets = false;
        }

        private static TileTheme Theme(string name)
        {
            TileTheme theme = ScriptableObject.CreateInstance<TileTheme>();
            theme.name = name;
            // Every public field gets a fresh Sprite named after the field, so each field must be
            // Sprite-typed or SetValue throws; Commands.ShowGrid maps these names, such as "Full"
            // or "DoorV_Open", to grid characters.
            foreach (FieldInfo field in typeof(TileTheme).GetFields())
            {
                field.SetValue(theme, new Sprite { name = field.Name });
            }
            return theme;
        }

        private static GameObject Prefab(string name, Type script)
        {
            // The SpriteRenderer is what Commands.ShowGrid reads to draw the object, so a prefab
            // without one never appears in the grid.
            return new GameObject(name, script, typeof(SpriteRenderer));
        }

        /// <summary>
        /// A UI object, with a RectTransform, under parent.
        /// </summary>
        public static GameObject Ui(string name, Transform parent, params Type[] types)
        {
            GameObject ui = new GameObject(name, typeof(RectTransform));
            foreach (Type type in types)
            {
                ui.AddComponent(type);
            }
            // Every UI object, whatever its type, gets the same 300 by 40 size.
            ui.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 40);
            // Passing false keeps the local position and size as set; a null parent leaves the
            // object at the root.
            ui.transform.SetParent(parent, false);
            return ui;
        }
        public static T Ui<T>(string name, Transform parent) where T : Component
        {
            return Ui(name, parent, typeof(T)).GetComponent<T>();
        }

        private static GameObject LevelRowPrefab(string name)
        {
            // Row templates have no parent, so each is a root object of its own.
            LevelListing row = Ui<LevelListing>(name, null);
            row.NameText = Ui<Text>("Name", row.transform);
            row.LevelImage = Ui<Image>("Image", row.transform);
            return row.gameObject;
        }

        /// <summary>
        /// A row of the tile settings: its name, and what its type edits with.
        /// </summary>
        private static GameObject EditRow(string name, EditListingInfo.EditListingType type)
        {
            EditListing row = Ui<EditListing>(name, null);
            row.Type = type;
            row.NameText = Ui<Text>("Name", row.transform);
            // The NoTile and First rows only show a name, so they get no restriction text and no
            // value control.
            if (type == EditListingInfo.EditListingType.NoTile || type == EditListingInfo.EditListingType.First)
            {
                return row.gameObject;
            }
            row.RestrictionText = Ui<Text>("Restriction", row.transform);
            if (type == EditListingInfo.EditListingType.String || type == EditListingInfo.EditListingType.Integer)
            {
                row.ValueInput = Ui<InputField>("Value", row.transform);
                // The handler is named as a string, so renaming SetValueFromInputField on
                // EditListing breaks the link without any compile error.
                row.ValueInput.onEndEdit.AddListener(row, "SetValueFromInputField");
            }
            else if (type == EditListingInfo.EditListingType.Direction)
            {
                row.DefaultButtonColor = new Color32(255, 255, 255, 255);
                row.HighlightButtonColor = new Color32(255, 215, 0, 255);
                // The order sets each button's index: 0 Up, 1 Right, 2 Down, 3 Left.
                string[] directions = { "Up", "Right", "Down", "Left" };
                row.Buttons = new Button[directions.Length];
                for (int i = 0; i < directions.Length; i++)
                {
                    GameObject button = Ui(directions[i], row.transform, typeof(Image), typeof(Button));
                    row.Buttons[i] = button.GetComponent<Button>();
                    // The button's image is set explicitly to the Image on the same object, so the
                    // row's colours can be applied through Button.image.
                    row.Buttons[i].image = button.GetComponent<Image>();
                }
            }
            else
            {
                // This branch takes Boolean and any other type not named above.
                row.ValueToggle = Ui<Toggle>("Toggle", row.transform);
                row.ValueToggle.onValueChanged.AddListener(row, "SetValueFromToggle");
            }
            return row.gameObject;
        }
    }
}
