/*
 * Builds in code the objects of one scene, given its name, and fills in the script fields that
 * would otherwise come from scene files. Build clears Panels, makes a root Canvas, builds the Menu
 * or the Play layout under it, and adds the camera last. Each panel made through Panel is recorded
 * in Panels, which Commands.Show reads to list the active ones. Listers get a rows child holding
 * one Top object, and their row templates come from Assets, so Assets.Load must have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds what the scene files would hold: each scene's objects with the fields that their
    /// scripts read. The camera comes last, so its Update follows the scripts' own.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The scene names, in the order that Program passes to Engine.BuildScenes.
        /// </summary>
        public static readonly string[] BuildOrder = { "Menu", "Play", "Editor" };
        /// <summary>
        /// Shared with Commands.Show; it holds only the panels of the most recent Build.
        /// </summary>
        public static readonly List<GameObject> Panels = new List<GameObject>();

        public static void Build(string scene)
        {
            // Clearing first keeps the panels of a previous scene from being listed.
            Panels.Clear();
            Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
            // Any name other than Menu builds the play layout, and only "Editor" adds the editor
            // to it.
            if (scene == "Menu")
            {
                Menu(canvas);
            }
            else
            {
                Play(canvas, scene == "Editor");
            }
            GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(Follow));
            // The camera starts over the origin; the host camera maps its x and y to screen pixel
            // (640, 360).
            camera.transform.position = new Vector3(0, 0, -10);
            camera.GetComponent<Follow>().Z = false;
        }

        private static void Menu(Transform canvas)
        {
            MenuMaster menu = new GameObject("MenuMaster", typeof(MenuMaster)).GetComponent<MenuMaster>();
            menu.BaseMenu = Panel("BaseMenu", canvas);
            GameObject folderButton = Button("LevelFolderButton", "Open level folder", menu.BaseMenu.transform);
            GameObject downloadButton = Button("DownloadButton", "Download levels", menu.BaseMenu.transform);
            menu.EditMenu = Panel("EditMenu", canvas);
            // The edit lister and the editor's save lister both read the EditorLevels folder,
            // while the campaign lister reads Campaign.
            menu.EditLister = LevelLister("EditLister", menu.EditMenu, "EditorLevels", Assets.LevelRow);
            menu.CampaignMenu = Panel("CampaignMenu", canvas);
            menu.CampaignLister = LevelLister("CampaignLister", menu.CampaignMenu, "Campaign", Assets.LevelRow);
            Text version = Assets.Ui<Text>("VersionText", canvas);
            // VersionText is given the Text on its own object.
            version.gameObject.AddComponent<VersionText>().versiontext = version;
            // The flags tie the folder button to Windows and the download button to WebGL, with
            // Default false on every other platform.
            canvas.gameObject.AddComponent<PlatformDependent>().Depencies = new GameObjectPlatformDepency[]
            {
                new GameObjectPlatformDepency { gameObject = folderButton, Windows = true, WebGL = false, Default = false },
                new GameObjectPlatformDepency { gameObject = downloadButton, Windows = false, WebGL = true, Default = false }
            };
        }

        /// <summary>
        /// The Play scene; the Editor scene is the same with game logic off, plus the editor.
        /// </summary>
        private static void Play(Transform canvas, bool editor)
        {
            GameMaster master = new GameObject("GameMaster", typeof(GameMaster)).GetComponent<GameMaster>();
            // An empty array rather than null, so code that loops over Entities before a level
            // loads finds nothing.
            master.Entities = new TileEntity[0];
            master.DoGameLogic = !editor;
            master.PlayUI = Panel("PlayUI", canvas);
            master.PauseMenu = Panel("PauseMenu", canvas);
            master.WinMenu = Panel("WinMenu", canvas);
            master.popup = Assets.Ui<TextPopup>("Popup", canvas);
            master.popup.BackGround = master.popup.gameObject.AddComponent<Image>();
            master.popup.textComponent = Assets.Ui<Text>("PopupText", master.popup.transform);
            // The popup is built closed, so it only shows once something opens it.
            master.popup.Close();
            if (!editor)
            {
                return;
            }
            Editor edit = new GameObject("Editor", typeof(Editor)).GetComponent<Editor>();
            edit.EditorCamPoint = new GameObject("EditorCamPoint").transform;
            edit.FileMenu = Panel("FileMenu", canvas);
            edit.EditMenu = Panel("EditMenu", canvas);
            edit.SaveMenu = Panel("SaveMenu", canvas);
            TileLister place = Lister<TileLister>("PlaceLister", edit.EditMenu);
            place.ListingPrefab = Assets.PlaceRow;
            // Ten entries match the ten IDs in StaticHolder's table; a longer list would make
            // IntToTileType index past its end.
            place.TileStringsToList = new string[10];
            for (int i = 0; i < place.TileStringsToList.Length; i++)
            {
                place.TileStringsToList[i] = StaticHolder.IntToTileType(i);
            }
            edit.PlaceLister = place;
            EditLister settings = Lister<EditLister>("EditLister", edit.EditMenu);
            settings.NoTilePrefab = Assets.NoTileRow;
            settings.TileInfoPrefab = Assets.TileInfoRow;
            settings.StringPrefab = Assets.StringRow;
            settings.IntegerPrefab = Assets.IntegerRow;
            settings.DirectionPrefab = Assets.DirectionRow;
            settings.BooleanPrefab = Assets.BooleanRow;
            edit.EditLister = settings;
            edit.SaveNameField = Assets.Ui<InputField>("SaveNameField", edit.SaveMenu.transform);
            edit.SaveLister = LevelLister("SaveLister", edit.SaveMenu, "EditorLevels", Assets.SaveRow);
            // The validator watches the same field that the save menu uses for the level name.
            edit.gameObject.AddComponent<LevelNameValidator>().NameFields = new InputField[] { edit.SaveNameField };
        }

        private static GameObject Panel(string name, Transform canvas)
        {
            GameObject panel = Assets.Ui(name, canvas);
            // Every panel is registered here, which is how Show can list it.
            Panels.Add(panel);
            return panel;
        }

        private static GameObject Button(string name, string label, Transform parent)
        {
            GameObject button = Assets.Ui(name, parent, typeof(Image), typeof(Button));
            // As in Assets, the button's image is set explicitly to its own Image.
            button.GetComponent<Button>().image = button.GetComponent<Image>();
            Assets.Ui<Text>("Label", button.transform).text = label;
            return button;
        }

        /// <summary>
        /// A lister whose ListingParent starts with one child of its own, which Lister.Clear keeps.
        /// </summary>
        private static T Lister<T>(string name, GameObject panel) where T : Lister
        {
            T lister = Assets.Ui<T>(name, panel.transform);
            // The rows sit in a child named after the lister plus "Rows", such as PlaceListerRows,
            // rather than on the lister itself.
            lister.ListingParent = Assets.Ui(name + "Rows", lister.transform).GetComponent<RectTransform>();
            Assets.Ui("Top", lister.ListingParent);
            return lister;
        }

        private static LevelLister LevelLister(string name, GameObject panel, string folder, GameObject row)
        {
            LevelLister lister = Lister<LevelLister>(name, panel);
            lister.Folder = folder;
            lister.ListingPrefab = row;
            return lister;
        }
    }
}
